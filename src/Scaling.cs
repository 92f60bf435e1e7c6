/*
 * On Awake, reloads the texture of each child GUITexture from the GUI resource folder and scales
 * every child's pixel inset by Utils.Scale.
 */
using UnityEngine;

public class Scaling : MonoBehaviour
{
    void Awake() {
        LoadTextures();
        ScaleUI();
    }

    void LoadTextures() {
        foreach (Transform guiTrans in transform) {
            GUITexture guiTex = guiTrans.guiTexture;
            if (guiTex && guiTex.texture) {
                string texName = guiTex.texture.name;
				// A name with at most one dash is reloaded by its first part: btn-small loads
				// GUI/btn, and plain btn loads GUI/btn. Names with two or more dashes keep their
				// texture.
				string[] parts = texName.Split(new char[] {'-'});
				if (parts.Length <= 2) {
					guiTex.texture = Utils.LoadTexture("GUI/"+parts[0]);
				}
            }
        }
    }

    void ScaleUI() {
        foreach (Transform guiTrans in transform) {
            GUITexture guiTex = guiTrans.guiTexture;
            if (guiTex) {
                guiTex.pixelInset = Utils.ScaleRect(guiTex.pixelInset, Utils.Scale);
            }
        }
    }
}
