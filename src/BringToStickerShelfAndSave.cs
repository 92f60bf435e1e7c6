using UnityEngine;

/// <summary>
/// Sends the second piece of a cut to the custom sticker shelf when both pieces are too small, as
/// CutMain does for the first. It waits for Start, so the first piece already holds its shelf slot
/// and this one is placed below it.
/// </summary>
public class BringToStickerShelfAndSave : MonoBehaviour
{
	void Start()
	{
		DestroyImmediate(gameObject.GetComponent<Collider>());
		gameObject.renderer.material.renderQueue = 30017;
		gameObject.transform.GetChild(0).gameObject.renderer.material.renderQueue = 30016;
		Camera.main.gameObject.GetComponent<CustomStickerHandler>().SaveSticker(gameObject);
		Destroy(this);
	}
}
