/// <summary>
/// The social page button of the info screen; GoToFacebook comes from OldFacebookButton.
/// </summary>
public class FacebookButton : OldFacebookButton
{
}
