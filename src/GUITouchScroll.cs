/*
 * Runs a touch-scrolled store screen with two tabs, one listing consumable shop items and one
 * listing one-time upgrades, both drawn with immediate-mode GUI in a 1280 by 800 design space.
 * Update turns single-finger touches into row taps, drags and a decaying fling by writing
 * scrollPosition, which the window callbacks DoWindow or DoWindowOne feed into their scroll views.
 * OnGUI picks the callback from selectedWindow and recomputes listSize, which Update reads for hit
 * tests and bounce limits. Purchases take gems straight from the stored gem count, while shop item
 * counts live in shopAvailableItems, loaded from PlayerPrefs in Start and written back and saved
 * only when the object is destroyed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUITouchScroll : MonoBehaviour
{
    
    #region variables
    [SerializeField] private Texture vaultBarTexture;
    [SerializeField] private Texture WindowTexture;
    [SerializeField] private Texture buyTexture;
    [SerializeField] private Texture soldTexture;

    private Texture  shopTexture;
    private Texture  upgradeTexture;
    [SerializeField]private Texture  shopTextureActive;
    [SerializeField]private Texture  upgradeTextureActive;
    [SerializeField]private Texture  shopTextureInActive;
    [SerializeField]private Texture  upgradeTextureInActive;


    [SerializeField] private Texture backTexture;
    [SerializeField] private Texture textBoardTexture;
    /// <summary>
    /// Indexed by row; both window callbacks also read element 0 for their rect sizes, so this
    /// array must not be empty.
    /// </summary>
    [SerializeField] private Texture[] shopItemTextures;
    [SerializeField] private Texture[] upgradeItemTextures;
    [SerializeField] private Texture lockTexture;
    [SerializeField] private Texture gemTexture;
    [SerializeField] private Texture BGTexture;

    public GUISkin optionsSkin;
    public GUIStyle rowSelectedStyle;
    private float native_width = 1280f; //This is the native width/height of the design resolution
	private float native_height = 800f;
    /// <summary>
    /// Row under the current touch, or -1 for none; set when a touch begins in the list and cleared
    /// by any move, cancel, exit from the list or loss of the single touch.
    /// </summary>
    private int selected = -1; 
    /// <summary>
    /// Fling speed along y; zero means no inertia is running.
    /// </summary>
    private float scrollVelocity;
    private float timeTouchPhaseEnded;
    public float inertiaDuration = 0.75f;
    public Vector2 scrollPosition;
    /// <summary>
    /// Row counts for the shop and upgrade tabs; the matching cost, name, description, texture and
    /// key arrays must hold at least this many entries.
    /// </summary>
    public int numRows_1;
    public int numRows_2;
    public Vector2 rowSize;
    public Vector2 windowMargin;
    public Vector2 listMargin;
    public Rect windowRect;
    private Vector2 listSize;


    [SerializeField]private int[] shopItemsCost;
    [SerializeField]private int[] upgradeItemsCost;
    [SerializeField]private string[] shopItemsName;
    [SerializeField]private string[] upgradeItemsName;
    /// <summary>
    /// Per-upgrade PlayerPrefs keys; a stored 0, which is also what a missing key reads as, shows
    /// the upgrade as locked, and any other value shows it as owned.
    /// </summary>
    [SerializeField]private string[] upgradePlayerPrefsName;
    [SerializeField]private string[] shopItemsDescription;
    [SerializeField]private string[] upgradeItemsDescription;
    [SerializeField]private GUIStyle costTextStyle;
    [SerializeField] private GUIStyle stashTextStyle;
    [SerializeField]private GUIStyle itemNameTextStyle;
    [SerializeField]private GUIStyle itemDescriptionTextStyle;
    public GUIContent windowContent;
    public GUIStyle defaultStyle;
    public GUIStyle blueButtonStyle;

   
    /// <summary>
    /// Owned count per shop item; indices 0 to 6 map to fixed PlayerPrefs keys in InitializeVault
    /// and ShutDownVault, so it needs at least seven elements.
    /// </summary>
    [SerializeField] private int[] shopAvailableItems;
    [SerializeField] private int[] upgradesAvailableUnlocks;
    /// <summary>
    /// 0 shows the shop tab and 1 the upgrade tab; it also picks which row count bounds scrolling
    /// and row hits.
    /// </summary>
    private int selectedWindow;
    private Rect BGrect;
    private SoundManager soundMan;
    #endregion
    
    void Update()
    {
        // No touch or several touches: drop any selection and let a fling coast.
        if (Input.touchCount != 1)
        {
            selected = -1;
            if(scrollVelocity != 0.0f)
            {
                // slow down over time
                float t = (Time.time - timeTouchPhaseEnded)/ inertiaDuration;
                // At either end of the content the direction flips so the list bounces back. The
                // far end is the open tab's content height (rows * rowSize.y) minus the visible
                // height. For example, 7 shop rows of 114 = 798.
                if(scrollPosition.y <= 0f || scrollPosition.y >= (selectedWindow == 0 ? numRows_1 : numRows_2)*rowSize.y - listSize.y )
                    scrollVelocity = -scrollVelocity;
                // Speed eases linearly from the release speed to zero over inertiaDuration; with
                // 0.75 s, at 0.375 s after release the list moves at half the release speed.
                float frameVelocity = Mathf.Lerp(scrollVelocity,0,t);
                scrollPosition.y +=  frameVelocity * Time.deltaTime;
                if(t >= 1.0f)
                    scrollVelocity = 0.0f;
            }
            return;
        }
        
        Touch touch = Input.touches[0];
        bool inList = IsTouchInsideList(touch.position);
        // Branch order matters: a touch outside the list is caught by the cancel branch before
        // Moved or Ended, so a drag outside the list does not scroll and a release outside starts
        // no fling.
        if (touch.phase == TouchPhase.Began && inList )
        {
            selected = TouchToRowIndex(touch.position);
            scrollVelocity = 0f;
        }
        else if (touch.phase == TouchPhase.Canceled || !inList )
        {
            selected = -1;
        }
        else if (touch.phase == TouchPhase.Moved && inList )
        {
            selected = -1;
            // Any movement cancels the pending row tap, so the release of a drag goes to the fling
            // branch.
            scrollPosition.y += touch.deltaPosition.y;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            // Only a touch that began in the list and never moved still holds a row here.
            if(selected > -1 && inList )
            {            
                Debug.Log("Player selected row " + selected);
            }
            else
            {
                // A release with less than 10 pixels of last-frame movement keeps the old
                // velocity, which is zero after a drag because Began reset it. For example 20
                // pixels over 0.02 s gives 1000, doubled to 2000.
                if(Mathf.Abs(touch.deltaPosition.y) >= 10.0f)
                    scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime)*2;
                // Start time for the easing in the no-touch branch.
                timeTouchPhaseEnded = Time.time;
                
            }
        }
    }

    void Start()
    {
        
        selectedWindow = 0; // which window to display 0 = ShopWindow, 1 = upgradeWindow
        soundMan = SoundManager.Instance;
        // initialize the background
        BGrect.x = 0f;
        BGrect.y = 0f;
        // Background covers the raw screen size; OnGUI draws it before setting the scaling matrix,
        // so it is not scaled.
        BGrect.width = Screen.width;
        BGrect.height = Screen.height;
        // Tab textures start in the shop-active state to match selectedWindow 0.
        shopTexture = shopTextureActive;
        upgradeTexture = upgradeTextureInActive;
        // Owned counts must be loaded before the first OnGUI draws them.
        InitializeVault();
    }

    void OnGUI()
    {
        // define the background and test area
        GUI.DrawTexture(BGrect, BGTexture);

        float rx = Screen.width / native_width;  //Calculate the ratios from current resolution to native resolution
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1)); //Modify the GUI Matrix before GUI is called. This ensures that the GUI is scaled based on the current screen size.
        // Window and row sizes are reset every frame in design units, so Inspector values for
        // windowRect and rowSize are overwritten once OnGUI runs.
        windowRect = new Rect(66.5f, 150, 1147, 613);
        rowSize = new Vector2(1067f,114f);
        
   
        // Loading another scene destroys this object, and OnDestroy then saves the vault.
        if(GUI.Button(new Rect(backTexture.width/6, backTexture.height/6, backTexture.width, backTexture.height), backTexture, defaultStyle))
        {
            soundMan.PlayButtonSound();
            Application.LoadLevel("MainMenu");
        }
        GUI.DrawTexture(new Rect(570, 95, gemTexture.width/2, gemTexture.height/2), gemTexture);
        // Reads the stored gem count each frame, so a purchase shows up on the next frame.
        GUI.Label(new Rect(620,15,500,200),string.Empty + PlayerPrefs.GetInt("gemCount"), stashTextStyle);
         // create the window
        GUI.skin =optionsSkin;
        windowContent.image = WindowTexture; //Set the window background texture
        // clamp list area to window
        listSize = new Vector2(windowRect.width - listMargin.x*2f, windowRect.height - listMargin.y*2f);

        // Only the open tab's window is drawn, so only its buy buttons can fire.
        if(selectedWindow == 0)
        {
            GUI.Window(0, windowRect, DoWindow, windowContent, defaultStyle);         
        }
        else if(selectedWindow == 1)
        {
             GUI.Window(1, windowRect, DoWindowOne, windowContent, defaultStyle);         
        }
        
        // The else-if handles at most one tab button per event; switching tabs returns the scroll
        // to the top so the other list does not open midway.
        if(GUI.Button(new Rect(128, 150/2, 294, 72), shopTexture, defaultStyle))
        {
             soundMan.PlayButtonSound();
            upgradeTexture = upgradeTextureInActive;
            shopTexture = shopTextureActive;
            selectedWindow = 0;
            scrollPosition = new Vector2(0f,0f);
        }
        else if(GUI.Button(new Rect(128 + 740, 150/2, 294, 72), upgradeTexture, defaultStyle))
        {
            soundMan.PlayButtonSound();
            upgradeTexture = upgradeTextureActive;
            shopTexture = shopTextureInActive;
            selectedWindow = 1;
            scrollPosition = new Vector2(0f,0f);
        }
        
    }

    /// <summary>
    /// Draws the shop tab; rects here are relative to the window, and inside the scroll view they
    /// are relative to the top of the content.
    /// </summary>
    void DoWindow(int windowID)
    {
		
        // define the list area
        Rect listRect = new Rect(listMargin.x,listMargin.y,listSize.x, listSize.y);
         
        // define scrollable area
        Rect contentRect = new Rect(0f,0f,rowSize.x, numRows_1 * rowSize.y);
 
        // Assigning the returned position back keeps the field shared with Update in step with
        // what the scroll view shows.
        scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, contentRect, false,false); 
        // by default false,true - no horz scrollbar but a vertical one
        
        Rect rowRect = new Rect(50f, 25f,rowSize.x,rowSize.y);
        // Buy button sits at 80% of the row width plus 70, so with width 1067 that is x 923.6,
        // centred on the row height and then lowered by 20.
        Rect buyRect = new Rect((rowSize.x * 0.8f) + 70  , (rowSize.y * 0.5f) - buyTexture.height/2 + 20, buyTexture.width, buyTexture.height);

        Rect imageRect = new Rect(90,40,shopItemTextures[0].width, shopItemTextures[0].height);
        Rect gemRect = new Rect(220,40,shopItemTextures[0].width, shopItemTextures[0].height);
        Rect itemNameRect = new Rect(370,10,200,100);
        Rect descriptionRect = new Rect(370,65,600,50);
        Rect ownedRect = new Rect(100, 50, 50, 50);

        for(int i = 0; i < numRows_1; i++)
        {
            // Only rows overlapping the visible band are drawn; with scroll 200 and a 500-high
            // list that band runs from 200 to 700 in content space.
            if (rowRect.yMax >= scrollPosition.y && rowRect.yMin <= scrollPosition.y + listRect.height)
            {
                imageRect.width = shopItemTextures[i].width;
                imageRect.height = shopItemTextures[i].height;
                 
                GUI.DrawTexture(rowRect,vaultBarTexture);
                // Shows the in-memory count, so it rises right after a purchase, before it is
                // saved.
                GUI.Label(ownedRect, string.Empty + shopAvailableItems[i], costTextStyle);
                GUI.Label(gemRect, string.Empty + shopItemsCost[i], costTextStyle);
                GUI.Label(itemNameRect, string.Empty + shopItemsName[i], itemNameTextStyle);
                GUI.Label(descriptionRect, string.Empty + shopItemsDescription[i], itemDescriptionTextStyle);
                if(GUI.Button(buyRect, buyTexture, blueButtonStyle))
                {
                    soundMan.PlayButtonSound();
                    // When the gem count is short, nothing changes.
                    PurchaseItem(i);
                }
            }
            // update only row
            rowRect.y+= rowSize.y;
            // All rects advance even for skipped rows, so later rows keep their positions.
            buyRect.y += rowSize.y;
            imageRect.y+= rowSize.y;
            gemRect.y += rowSize.y;
            itemNameRect.y += rowSize.y;
            descriptionRect.y += rowSize.y;
            ownedRect.y += rowSize.y;
        }
        GUI.EndScrollView();
    }

    /// <summary>
    /// Draws the upgrade tab with the same layout and culling as DoWindow, but ownership comes from
    /// PlayerPrefs instead of a counter.
    /// </summary>
    void DoWindowOne(int windowID)
    {
		
        // define the list area
        Rect listRect = new Rect(listMargin.x,listMargin.y,listSize.x, listSize.y);
         
        // define scrollable area
        Rect contentRect = new Rect(0f,0f,rowSize.x, numRows_2 * rowSize.y);
 
        scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, contentRect, false,false); 
        // by default false,true - no horz scrollbar but a vertical one
        
        Rect rowRect = new Rect(50f, 25f,rowSize.x,rowSize.y);
        Rect buyRect = new Rect((rowSize.x * 0.8f) + 70  , (rowSize.y * 0.5f) - buyTexture.height/2 + 20, buyTexture.width, buyTexture.height);

        Rect imageRect = new Rect(90,40,shopItemTextures[0].width, shopItemTextures[0].height);
        Rect gemRect = new Rect(220,40,shopItemTextures[0].width, shopItemTextures[0].height);
        Rect itemNameRect = new Rect(370,10,200,100);
        Rect descriptionRect = new Rect(370,65,600,50);

        for(int i = 0; i < numRows_2; i++)
        {
            if (rowRect.yMax >= scrollPosition.y && rowRect.yMin <= scrollPosition.y + listRect.height)
            {
                GUI.DrawTexture(rowRect,vaultBarTexture);
                GUI.Label(gemRect, string.Empty + upgradeItemsCost[i], costTextStyle);
                GUI.Label(itemNameRect, string.Empty + upgradeItemsName[i], itemNameTextStyle);
                GUI.Label(descriptionRect, string.Empty + upgradeItemsDescription[i], itemDescriptionTextStyle);
                GUI.DrawTexture(imageRect, upgradeItemTextures[i]);

                // A locked upgrade gets a buy button and a lock over its image; once unlocked, the
                // row shows only the image.
                if(PlayerPrefs.GetInt(upgradePlayerPrefsName[i]) == 0)
                {
                    if(GUI.Button(buyRect, buyTexture, blueButtonStyle))
                    {
                        soundMan.PlayButtonSound();
                        UnlockUpgrade(i);
                    }

                    // Drawn after the item image so the lock covers it.
                    GUI.DrawTexture(imageRect, lockTexture);
            
                }
            }
              // update only row
            rowRect.y+= rowSize.y;
            buyRect.y += rowSize.y;
            imageRect.y+= rowSize.y;
            gemRect.y += rowSize.y;
            itemNameRect.y += rowSize.y;
            descriptionRect.y += rowSize.y;
        }
        
        GUI.EndScrollView();
    }

    // helper functions

    int TouchToRowIndex(Vector2 touchPos)
    {
        // Touch y counts up from the bottom and GUI y counts down from the top, and the touch is
        // scaled to design units. For example, on an 800-high screen a touch at 500 becomes 300,
        // plus a scroll of 100 gives 400, then the margins come off and the result is divided by 114.
        float mouseTouchY = (Screen.height - touchPos.y) * native_height / Screen.height;
        mouseTouchY += scrollPosition.y;
        mouseTouchY -= windowMargin.y;
        mouseTouchY -= listMargin.y;
        // The cast truncates toward zero, so a touch slightly above the first row, for example -50
        // / 114, still maps to row 0.
        int i = (int)(mouseTouchY / rowSize.y);
        // Capped at the open tab's last row. The selection is only logged, never used as an index.
        i =  Mathf.Min(i,(selectedWindow == 0 ? numRows_1 : numRows_2) - 1);
        return i;
    }

    bool IsTouchInsideList(Vector2 touchPos)
    {
        
        // Flip y and scale to design units, then offset the list rect by the window origin before testing.
        Vector2 invertTouch = new Vector2(touchPos.x * native_width / Screen.width,(Screen.height - touchPos.y) * native_height / Screen.height);
        return new Rect(listMargin.x + windowRect.x,listMargin.y + windowRect.y,listSize.x,listSize.y).Contains(invertTouch);
    
    }


    // persistent data functions

    void InitializeVault()
    {
        
        // Missing keys read as 0; the order of keys must match ShutDownVault.
        shopAvailableItems[0] = PlayerPrefs.GetInt("ScoreMultiplier");
        shopAvailableItems[1] = PlayerPrefs.GetInt("GemMultiplier");
        shopAvailableItems[2] = PlayerPrefs.GetInt("5KickStart");
        shopAvailableItems[3] = PlayerPrefs.GetInt("10KickStart");
        shopAvailableItems[4] = PlayerPrefs.GetInt("15KickStart");
        shopAvailableItems[5] = PlayerPrefs.GetInt("20KickStart");
        shopAvailableItems[6] = PlayerPrefs.GetInt("25KickStart");

    }

    bool PurchaseItem(int itemId)
    {
        int tempGemCount = PlayerPrefs.GetInt("gemCount");
        // An equal balance is enough: 100 gems against a cost of 100 leaves 0.
        if(tempGemCount >= shopItemsCost[itemId])
        {
            // The count stays in memory until ShutDownVault, while the gem deduction goes to
            // PlayerPrefs at once.
            shopAvailableItems[itemId]++;
            tempGemCount -= shopItemsCost[itemId];
            PlayerPrefs.SetInt("gemCount", tempGemCount);
            return true;
        }
        else 
        {
            return false;
        }

    }

    bool UnlockUpgrade(int itemId)
    { 
        
        int tempGemCount = PlayerPrefs.GetInt("gemCount");
        if(tempGemCount >= upgradeItemsCost[itemId])
        {
            // Stored as 1, which DoWindowOne treats as unlocked, so the buy button disappears on
            // the next frame.
            PlayerPrefs.SetInt(upgradePlayerPrefsName[itemId], 1);


            tempGemCount -= upgradeItemsCost[itemId];
            PlayerPrefs.SetInt("gemCount", tempGemCount);
            return true;
        }
        else 
        {
            return false;
        }
        
    }

    void ShutDownVault()
    {
        //write back no matter what
        PlayerPrefs.SetInt("ScoreMultiplier", shopAvailableItems[0]);
        PlayerPrefs.SetInt("GemMultiplier", shopAvailableItems[1]);
        PlayerPrefs.SetInt("5KickStart", shopAvailableItems[2]);
        PlayerPrefs.SetInt("10KickStart", shopAvailableItems[3]);
        PlayerPrefs.SetInt("15KickStart", shopAvailableItems[4]);
        PlayerPrefs.SetInt("20KickStart", shopAvailableItems[5]);
        PlayerPrefs.SetInt("25KickStart", shopAvailableItems[6]);
        // Save flushes these counts together with the gem and upgrade values set earlier with
        // SetInt.
        PlayerPrefs.Save();
    }


    void WritePrefsValue(string key, int value)
    {
        shopAvailableItems[0] = PlayerPrefs.GetInt("ScoreMultiplier");
    }

    void OnDestroy()
    {
        ShutDownVault();
        //save to player prefs
    }

}
