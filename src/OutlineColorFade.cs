/*
 * Cycles this object's colour between light grey (0.9) and black, half a second each way with
 * ease-out, by having each iTween call name the other method as its onComplete.
 */
using UnityEngine;
using ComplexA5;
using ComplexA5.PolyBoolean;

public class OutlineColorFade : MonoBehaviour
{
    private void Start()
    {
        FadeWhite();
    }

    /// <summary>
    /// Tween method
    /// </summary>
    private void FadeWhite()
    {
        // iTween looks up the onComplete name on this object, so renaming FadeBlack or FadeWhite
        // breaks the loop.
        iTween.ColorTo(gameObject,
            iTween.Hash(
                "r", 0.9f,
                "g", 0.9f,
                "b", 0.9f,
                "a", 1,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutSine,
                "onComplete", "FadeBlack")
            );
    }

    /// <summary>
    /// Tween method
    /// </summary>
    private void FadeBlack()
    {
        iTween.ColorTo(gameObject,
            iTween.Hash(
                "r", 0.0f,
                "g", 0.0f,
                "b", 0.0f,
                "a", 1,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutSine,
                "onComplete", "FadeWhite")
            );
    }

    private void Update()
    {
    }

    protected void OnDestroy()
    {
    }
}
