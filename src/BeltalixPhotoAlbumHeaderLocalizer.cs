using UnityEngine;

public class BeltalixPhotoAlbumHeaderLocalizer : MonoBehaviour {

    // Change the language setting
    public BaseComponentsSettings.Language myLang;

    public Font koreanFont;
    public Font europeanFont;

    public TextAsset koreanText;

    TextAnchor ta;

    void Start () {

        // Copied so Update can notice a later change to the global language and relocalize.
        myLang = BaseComponentsSettings.languageUsed;
        ta = gameObject.GetComponent<TextMesh>().anchor;

        LocalizeMyText(myLang);
    }

    private void LocalizeMyText(BaseComponentsSettings.Language lang)
    {

        string newText = string.Empty;

        Font _f = europeanFont;
        TextAnchor _t = ta;
        

        // Matches by substring of the enum name, so order matters; the first matching code wins
        // and unmatched languages fall back to English.
        if (lang.ToString().Contains("sv"))
        {
            newText = "Observera: endast 12 bilder sparas i albumet.\nOm du sparar en ny bild skrivs den äldsta över.";
        }
        else if (lang.ToString().Contains("es"))
        {           
            newText = "Atención: solo las últimas 12 fotos se guardan en el álbum.\nDespués la más antigua se borrará";
        }
        else if (lang.ToString().Contains("it"))
        {
            newText = "Notare prego: solamente le ultime 12 foto sono salvate nell' album.\nDopo di quella la più vecchia verrà cancellata.";
        }
        else if (lang.ToString().Contains("fr"))
        {
            newText = "NB: seulement les douze dernières photos sont incluses dans l'album.\nAprès cela, la plus ancienne sera supprimée.";
        }
        else if (lang.ToString().Contains("de"))
        {
            newText = "Bitte beachten Sie: Nur die letzten 12 Bilder werden gespeichert.\nDanach wird das älteste gelöscht.";
        }
        // Use this one for korean, cause we need to nav to the proper textfile with the linebreak script on it
        else if (lang.ToString().Contains("kr"))
        {
            // Korean takes text, font and material from assets, and its material must follow the
            // font or glyphs render wrongly.
            newText = "korean";
            newText = koreanText.text;
            _f = koreanFont;
        }
        else
        {
            newText = "Please note: only the last 12 pictures are stored in the album.\nAfter that the oldest will be deleted.";
        }

        // Every language sets its font, so the European font comes back after Korean.
        if (_f != null)
        {
            gameObject.GetComponent<TextMesh>().font = _f;
            gameObject.GetComponent<TextMesh>().renderer.material = _f.material;
            gameObject.GetComponent<TextMesh>().anchor = _t;
        }

        gameObject.GetComponent<TextMesh>().text = newText;

    }

    void Update () {

        // Polls the global language each frame and redraws only when it has changed.
        if (myLang != BaseComponentsSettings.languageUsed)
        {
            myLang = BaseComponentsSettings.languageUsed;
            LocalizeMyText(myLang);
        }

    }
}
