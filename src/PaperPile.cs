using UnityEngine;
using System.Collections;

public class PaperPile : MonoBehaviour
{
    private GameObject myGameObject;
    private Transform myTransform;
    private Material myMaterial;

    private System.Collections.ArrayList textures;

    private bool oneIsClicked;

    private void Awake()
    {
        textures = new ArrayList();
#if UNITY_ANDROID && !UNITY_EDITOR
        Object[] tempArray = Resources.LoadAll("CutterGui/CutpaperTextures");
        for (int i = 0; i < tempArray.Length; i++)
        {
            textures.Add((Texture2D)tempArray[i]);
        }
#else
        Object [] tempArray = Resources.LoadAll("CutterGui/CutpaperTextures");
        for (int i = 0; i < tempArray.Length; i++)
        {
            textures.Add((Texture2D)tempArray[i]);
        }
#endif
        myTransform = transform;
        myGameObject = gameObject;
        SetupMaterial();
        SetupPile();
        Camera.main.gameObject.GetComponent<Main>().SetCutPaperPositionGameObject(myGameObject);
    }

    /// <summary>
    /// Returns a random texture from the list in the argument,
    /// and removes it from the list
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    private Texture2D GetRandomDraftFrom(ArrayList a)
    {
        int t = Random.Range(0, a.Count);
        Texture2D tex = (Texture2D)a[t];
        a.RemoveAt(t);

        return tex;
    }

    /// <summary>
    /// Hardcoded material setup
    /// </summary>
    private void SetupMaterial()
    {
        myMaterial = new Material(Shader.Find("Transparent/Diffuse"));
        myMaterial.color = Color.white;
    }

    /// <summary>
    /// Hardcoded method to place the pile of paper in the center,
    /// as well as applying the texture, renderqueue and adding
    /// components pilepieces
    /// </summary>
    private void SetupPile()
    {
        Vector3 tempScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, Camera.main.near));
        myTransform.position = new Vector3(tempScreen.x + 14, tempScreen.y + 10, myTransform.position.z);

        for (int i = 0; i < myTransform.GetChildCount(); i++)
        {
            GameObject t = myTransform.GetChild(i).gameObject;
            t.AddComponent<BoxCollider>();
            t.renderer.material = myMaterial;
            PilePiece p = t.AddComponent<PilePiece>();
            p.pp = this;
            // Special case with renderqueue.
            // The z position is basically representing the order it should be now
            t.renderer.material.renderQueue = 30000 + (int)t.transform.position.z * -1;
            t.renderer.material.mainTexture = GetRandomDraftFrom(textures);

        }
    }

    /// <summary>
    /// Since it's the pilepieces that hold the story about clicks,
    /// this method helps steer things around
    /// </summary>
    /// <returns></returns>
    public bool Clicked()
    {
        for (int i = 0; i < myTransform.GetChildCount(); i++)
        {
            if (myTransform.GetChild(i).gameObject.GetComponent<PilePiece>() != null && myTransform.GetChild(i).gameObject.GetComponent<PilePiece>().clicked)
            {
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// When one pilepiece is chosen, the rest is destroyed
    /// </summary>
    public void ChooseThis(GameObject g)
    {
        for (int i = 0; i < myTransform.GetChildCount(); i++)
        {
            if (g != myTransform.GetChild(i).gameObject)
            {
                if (myTransform.GetChild(i).gameObject.GetComponent<PilePiece>() != null)
                    myTransform.GetChild(i).gameObject.GetComponent<PilePiece>().EasyDestroy();
            }
        }

        Destroy(g.GetComponent<PilePiece>());
        ForceTweenToMid f = g.AddComponent<ForceTweenToMid>();
        f.pp = this;
        g.transform.parent = null;
    }

    public void PauseAllPaperPileColliderActions()
    {
        for (int i = 0; i < myTransform.GetChildCount(); i++)
        {
            if (myTransform.GetChild(i).gameObject.GetComponent<PilePiece>() != null)
                myTransform.GetChild(i).gameObject.collider.enabled = false;
        }
    }
    public void UnPauseAllPaperPileColliderActions()
    {
        for (int i = 0; i < myTransform.GetChildCount(); i++)
        {
            if (myTransform.GetChild(i).gameObject.GetComponent<PilePiece>() != null)
                myTransform.GetChild(i).gameObject.collider.enabled = true;
        }
    }


    private void Update()
    {
    }

}
