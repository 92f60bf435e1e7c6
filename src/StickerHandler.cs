/*
 * Builds the sticker shelf when the scene starts. It picks one sticker set prefab from
 * Main.lastProductName, instantiates it, moves Main's custom stickers into it and gives the set a
 * StickerGroup. Start then gives every child of the set a fresh BoxCollider and a StickerScript,
 * and stacks the stickers top to bottom in allStickers order. The public lists are read and
 * extended from outside: StickerScript adds each copy it spawns to allMultiTouchStickers. Update
 * keeps the camera's StrokeRendererMain off while any sticker is held.
 */
using System.Collections;
using UnityEngine;
public class StickerHandler : MonoBehaviour
{
    //stickersets to be put in stickergroups.
    private GameObject[] stickerSetPrefabs;

    private GameObject stickerGroup;

    //R/O (public access)
    public ArrayList stickerSets;
    public ArrayList allStickers;
    public ArrayList allMultiTouchStickers;

    //sticker positioning
    private GameObject stickerShelf;

    //reference trashbin if needed
    private GameObject trash;


    //this is added if the state of the main cutter is activated

    private GameObject additionalStickerFromCutterState;

    private ArrayList customStickers;

    public bool slide;
    public bool inSliderPhase;
    private ArrayList toBeRemoved;
    private void Start()
    {
        stickerSetPrefabs = new GameObject[1];


        // The product name picks the set; a name matching none takes the standard set, as
        // ProductParsing does.
        if(Camera.main.gameObject.GetComponent<Main>().lastProductName.Contains("pippi")) 
        {
            stickerSetPrefabs[0] = (GameObject)Resources.Load(SetSizeDependingOnIphoneGeneration("PippiContent/Stickers/PippiStickerSet"));
        }
        else if(Camera.main.gameObject.GetComponent<Main>().lastProductName.Contains("pettson")) 
        {
            stickerSetPrefabs[0] = (GameObject)Resources.Load(SetSizeDependingOnIphoneGeneration("PettsonContent/Stickers/PettsonStickerSet"));
        }
        else if(Camera.main.gameObject.GetComponent<Main>().lastProductName.Contains("streetart")) 
        {
            stickerSetPrefabs[0] = (GameObject)Resources.Load(SetSizeDependingOnIphoneGeneration("StreetartContent/Stickers/StreetartStickerSet"));
        }
        else
        {
            stickerSetPrefabs[0] = (GameObject)Resources.Load(SetSizeDependingOnIphoneGeneration("StandardContent/Stickers/StandardStickerSet"));
        }


        
        
        toBeRemoved = new ArrayList();
        customStickers = Camera.main.gameObject.GetComponent<Main>().customStickers;
        if(customStickers != null)
        {
            for(int i = 0; i < customStickers.Count; i++)
            {
                GameObject tmp = (GameObject)customStickers[i];
                // A destroyed custom sticker is dropped from the list shared with Main.
                if(tmp == null)
                {
                    // The i-- offsets the loop's i++, so the element that slid into slot i is not
                    // skipped. Example: for [a, null, b], the null at 1 is removed and b is then
                    // checked at 1.
                    customStickers.RemoveAt(i--);
                }
                else if(tmp.GetComponent<CutModeSliderStickerScript>() != null)
                {
                    Destroy(tmp.GetComponent<CutModeSliderStickerScript>()); //due to it not being recognized in the sticker flow checker
                }
            }
        }
        
        stickerShelf = GameObject.Find("Sticker_shelf");

        // The object named stickerSet is removed immediately, before the new set is instantiated.
        // PopulateStickerSets must run before the next three calls, which read the lists it
        // creates.
        RemoveTrash(GameObject.Find("stickerSet"));//remove the leftover sticker set
        PopulateStickerSets();
        SetCollidersOnAllStickerSets(stickerSets);
        AddStickerScriptsOnAllStickerSets(stickerSets);
        SortPlacementOnStickers(allStickers);
    }

    
    /// <summary>
    /// Returns the path unchanged.
    /// </summary>
    private string SetSizeDependingOnIphoneGeneration(string original)
    {
        string ret = string.Empty;
		ret = original;
        return ret;
    }
    
    
    private void RemoveTrash(GameObject trash)
    {
        if(trash != null)
        {
            DestroyImmediate(trash);
        }
    }

	/*
		Removes all the stickers in the scene, except the custom ones
    */
    public void RemoveAllStickers()
    {
        // Custom stickers stay alive but still drop out of allStickers, since every list is
        // cleared. Destroy removes the other stickers at the end of the frame.
        for(int i = 0; i < allStickers.Count; i++)
        {
			GameObject tmp = (GameObject)allStickers[i];
            if(customStickers == null)
            {
                Destroy(tmp);
            }
            else if(!customStickers.Contains(tmp))
            {
                Destroy(tmp);
                
            }
        }
        stickerSets.Clear();
        allStickers.Clear();
        allMultiTouchStickers.Clear();
        
    }

	
    /// <summary>
    /// Expects additionalStickerFromCutterState to be set. The sticker joins both lists and gets a
    /// MultiTouch component.
    /// </summary>
    private void AddAnyAdditionalSticker()
    {
        allStickers.Add(additionalStickerFromCutterState);
        allMultiTouchStickers.Add(additionalStickerFromCutterState);
        additionalStickerFromCutterState.AddComponent<MultiTouch>();
    }


    private void ManualyAdjustStickerPlacementInToStickerShelf()
    {

    }
    
    
    //Only triggered from inside this class...
    private void RemoveStickersDependingOnProduct(Transform s)
    {
        ArrayList tmpRemoveStickers = new ArrayList(); 
        string productName = Camera.main.gameObject.GetComponent<Main>().lastProductName;
        
        
        for(int i = 0; i < s.GetChildCount(); i++)
        {
            // Each child is renamed to StandardSticker plus its index, so the third child becomes
            // StandardSticker2 and names within the set are unique.
            s.GetChild(i).gameObject.name = "StandardSticker" + i;
            if(s.GetChild(i).gameObject.name.Contains(ProductParsing(productName)))
            {
                continue;
            }
        }

        
        for(int i = 0; i < tmpRemoveStickers.Count; i++)
        {
            GameObject tmp = (GameObject)tmpRemoveStickers[i];
            Destroy(tmp);
        }
    }


    //Used in the prefilter of stickers depending on product. 
    private string ProductParsing(string str)
    {
        string returnString = string.Empty;
        if(str.Contains("pippi"))
        {
            returnString = "Pippi";
        }
        else if(str.Contains("pettson"))
        {
            returnString = "Pettson";
        }
        else if(str.Contains("streetart"))
        {
            returnString = "Streetart";
        }
        else
        {
            returnString = "Standard";
        }
        
        return returnString;
    }

	/*
        Instantiate all stickers in itself...
    */
    private void PopulateStickerSets()
    {

        // The three lists are rebuilt here, replacing any earlier ones.
        stickerSets = new ArrayList(); //initiate array list
        allStickers = new ArrayList();
        allMultiTouchStickers = new ArrayList();
        
        //iterate over all the stickersets
        for(int i = 0; i < stickerSetPrefabs.Length; i++)
        {
            GameObject tmpSS = (GameObject)Instantiate(stickerSetPrefabs[i]);
            
            RemoveStickersDependingOnProduct(tmpSS.transform);
            
            stickerSets.Add(tmpSS);
        }
        
        //CustomStickers are already instantiated
        if(customStickers != null)
        {
            // Custom stickers all go into the first set and start at its origin. They enter
            // allStickers before the set's own stickers, so sorting stacks them first.
            GameObject newStickersInStickerSet = (GameObject)stickerSets[0];
            for(int i = 0; i < customStickers.Count; i++)
            {
                GameObject cs = (GameObject)customStickers[i];
                cs.transform.parent = null;
                cs.transform.parent = newStickersInStickerSet.transform;
                cs.transform.position = newStickersInStickerSet.transform.position;
                
                allStickers.Add(cs);
            }
        }
 
        // Only the first set becomes the scrolling group.
        stickerGroup = (GameObject)stickerSets[0];
        stickerGroup.AddComponent<StickerGroup>();


        
        for(int i = 0; i < stickerSets.Count; i++)
        {
            GameObject stickerSet = (GameObject)stickerSets[i];
            for(int j = 0; j < stickerSet.transform.GetChildCount(); j++)
            {
				// Custom stickers are children of the set by now, so they are skipped here to
				// avoid a second entry.
				if(customStickers != null)
				{
					if(!customStickers.Contains(stickerSet.transform.GetChild(j).gameObject))
					{
						allStickers.Add(stickerSet.transform.GetChild(j).gameObject);
					}
				}
				else
				{
					allStickers.Add(stickerSet.transform.GetChild(j).gameObject);
				}
                    
            }
        }
    }


    private void SortPlacementOnStickers(ArrayList allStickers)
    {
        Vector3 fixedPosition = new Vector3(119,60.5f,0); //magic numbers
        
        
        float yCamera = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0,Screen.height,Camera.mainCamera.near)).y;
        float xCamera = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width,0,Camera.mainCamera.near)).x;        
            
        //Set so that the shelf is behind all other object :)
        stickerShelf.transform.FindChild("ShelfBG").gameObject.renderer.material.renderQueue = 10001;
            
        
        // Relies on allStickers holding at least one entry, since element 0's parent is the set
        // that gets moved.
        GameObject firstObjInTale = (GameObject)allStickers[0];
        Transform tmpTransform = firstObjInTale.transform.parent; //We want to move the STICKERSET grouping and not the single resources thats under it
        tmpTransform.transform.position = stickerShelf.transform.position;

        tmpTransform.transform.position = fixedPosition;
        
        Vector3 lastObjVector = Vector3.zero;
        GameObject lastobjectInList = null;
        GameObject previousSticker = null;


        ArrayList tmpStickers = new ArrayList();
        for(int i = 0; i < allStickers.Count; i++)
        {
            GameObject tmpO = (GameObject)allStickers[i];
            // Stickers whose name is listed in toBeRemoved are left out of the stacking and keep
            // their position.
            if(!toBeRemoved.Contains(tmpO.name))
            {
                tmpStickers.Add(tmpO);
            }
        }
        
        
        for(int i = 0; i < tmpStickers.Count; i++)
        {
            GameObject tmp = (GameObject)tmpStickers[i];
            // Each sticker draws one queue below ShelfOutline.
            tmp.renderer.material.renderQueue = stickerShelf.transform.FindChild("ShelfOutline").gameObject.renderer.material.renderQueue - 1;
            
            if(lastobjectInList != null)
            {
                    // The new local y is the previous sticker's local y minus both full heights,
                    // taken from world-space renderer bounds. x and z come from the first
                    // sticker's local position. Example: a previous sticker at 0 that is 20 high,
                    // followed by one 30 high, gives -50.
                    lastObjVector.y = previousSticker.transform.localPosition.y - ((previousSticker.renderer.bounds.max.y - previousSticker.renderer.bounds.min.y) + (tmp.renderer.bounds.max.y - tmp.renderer.bounds.min.y));
                    tmp.transform.localPosition = lastObjVector;

            }
            else
            {
                // The first sticker keeps its local position and seeds lastObjVector;
                // lastobjectInList only marks that it has been seen.
                lastobjectInList = (GameObject)tmpStickers[i];
                lastObjVector = lastobjectInList.transform.localPosition;
            }  
            

            previousSticker = (GameObject)tmpStickers[i];            
        }
        // The helper returns the same coordinates, so the set stays where it is.
        tmpTransform.transform.position = SetXAdjustmentDependingOnIphoneGeneration(tmpTransform.transform.position, 128.9606f);
    }





    private Vector3 SetXAdjustmentDependingOnIphoneGeneration(Vector3 original, float iphone)
    {
        float offSet = 0;
        Vector3 position = new Vector3(original.x, original.y, original.z);
        return position;

    }
    
    

    /// <summary>
    /// Each direct child's collider is replaced by a BoxCollider, and DestroyImmediate removes the
    /// old one before the add. StickerScript.Start later replaces this box with an enlarged one.
    /// </summary>
    private void SetCollidersOnAllStickerSets(ArrayList allStickerSets)
    {
        for(int i = 0; i < allStickerSets.Count; i++)
        {
            GameObject tmp = (GameObject)allStickerSets[i];
            for(int j = 0; j < tmp.transform.GetChildCount(); j++)
            {
                if(tmp.transform.GetChild(j).gameObject.GetComponent<Collider>() != null)
                {
                    DestroyImmediate(tmp.transform.GetChild(j).gameObject.GetComponent<Collider>());
                }

                tmp.transform.GetChild(j).gameObject.AddComponent<BoxCollider>();

            }
        }
    }
    //add the stickerscripts on each sticker..
    private void AddStickerScriptsOnAllStickerSets(ArrayList allStickerSets)
    {
        // Custom stickers, now children of the set, get a StickerScript too. Its Start then strips
        // any CutModeSliderStickerScript from them.
        for(int i = 0; i < allStickerSets.Count; i++)
        {
            GameObject tmp = (GameObject)allStickerSets[i];
            for(int j = 0; j < tmp.transform.GetChildCount(); j++)
            {
                tmp.transform.GetChild(j).gameObject.AddComponent<StickerScript>();

            }
        }
    }

    /// <summary>
    /// Returns false until PopulateStickerSets has built the list. Entries that are destroyed or
    /// carry no StickerScript are skipped.
    /// </summary>
    public bool AStickerIsClicked()
    {
        if(allStickers == null)
        {
            return false;
        }
        for(int i = 0; i < allStickers.Count; i++)
        {
            GameObject tmp = (GameObject)allStickers[i];
            if(tmp != null)
            {
                if(tmp.GetComponent<StickerScript>() != null)
                {
                    if(tmp.GetComponent<StickerScript>().clicked)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    

    /// <summary>
    /// Unlike AStickerIsClicked, this expects every entry to be live and to carry a MultiTouch. A
    /// sticker counts while it is clicked or while IsEditing() is true.
    /// </summary>
    public bool AMultiTouchStickerIsClicked()
    {
        for(int i = 0; i < allMultiTouchStickers.Count; i++)
        {
            GameObject tmp = (GameObject)allMultiTouchStickers[i];
            if(tmp.GetComponent<MultiTouch>().clicked || tmp.GetComponent<MultiTouch>().IsEditing())
            {
                return true;
            }
            
            
        }
        return false;
    }

    /// <summary>
    /// Only each sticker's collider and MultiTouch are destroyed, at the end of the frame. The
    /// objects stay in the scene, and allMultiTouchStickers is replaced by a new empty list.
    /// </summary>
    public void RemoveAllMultiTouchLogicFromStickers()
    {
        ArrayList stickersCopy = new ArrayList();
        for(int j = 0; j < allMultiTouchStickers.Count; j++)
        {
            stickersCopy.Add(allMultiTouchStickers[j]);
        }
        for(int j = 0; j < stickersCopy.Count; j++)
        {
            GameObject tmp = (GameObject)stickersCopy[j];
            Destroy(tmp.GetComponent<Collider>());
            Destroy(tmp.GetComponent<MultiTouch>());

        }
        allMultiTouchStickers = new ArrayList();
    }

    private void MultiTouchStickersEnabled(bool enable)
    {
        for(int i = 0; i < allMultiTouchStickers.Count; i++)
        {
            GameObject obj = (GameObject)allMultiTouchStickers[i];
            obj.GetComponent<MultiTouch>().enabled = enable;
        }
    }




    /// <summary>
    /// Checked every frame: stroke rendering on the camera stays off for as long as any sticker
    /// reports clicked.
    /// </summary>
    void Update()
    {
        if(AStickerIsClicked())
        {
            Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().enabled = false;
        }
        else
        {
            // Turned back on when the camera has a StrokeRendererMain (none in the cutter).
            if(Camera.main.GetComponent<StrokeRendererMain>() != null)
            {
                Camera.mainCamera.gameObject.GetComponent<StrokeRendererMain>().enabled = true;
            }
        }
    }
}
