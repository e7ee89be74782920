/*
 * Runs the pre-game loadout screen. It shows a scrollable list of consumable shop items, a list of
 * unlockable upgrades, three equip slots, and buttons to go back or start play. Start loads item
 * stock from PlayerPrefs into shopAvailableItems. The list windows call EquipItem and UnEquipItem,
 * which move item ids between that stock, the three slots and unequipEnabledIndex. Shop items use
 * ids 0–6 and upgrades use 7 plus their index, and selectedWindow decides which scheme the equip
 * methods use. On destroy, each slot's id becomes a gameplay PlayerPrefs value, and the remaining
 * stock is written back and saved.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LoadoutScript : MonoBehaviour {
    [SerializeField]
    private Texture vaultBarTexture;
	[SerializeField]
    private Texture WindowTexture;
	[SerializeField]
    private Texture equipTexture;
	[SerializeField]
    private Texture equipTextureOn;
	[SerializeField]
    private Texture equipTextureOff;

	[SerializeField]
    private Texture unequipTexture;
	private Texture shopTexture;
	private Texture upgradeTexture;
	[SerializeField]
	private Texture shopTextureActive;
	[SerializeField]
	private Texture upgradeTextureActive;
	[SerializeField]
	private Texture shopTextureInActive;
	[SerializeField]
	private Texture upgradeTextureInActive;
	[SerializeField]
    private Texture backTexture;

    [SerializeField]
	private Texture[] shopItemTextures;
    [SerializeField]
	private Texture[] upgradeItemTextures;
	[SerializeField]
    private Texture lockTexture;
    [SerializeField]
	private Texture gemTexture;
	[SerializeField]
    private Texture BGTexture;
	[SerializeField]
    private Texture loadOutBoxTexture;
	[SerializeField]
	private Texture playTexture;

	/// <summary>
	/// Pixels per second of inertial scroll left after a flick; zero means no inertia is running.
	/// </summary>
	float scrollVelocity = 0.0f;
	/// <summary>
	/// Time the flick ended; Update measures inertia progress from it.
	/// </summary>
	float timeTouchPhaseEnded = 0.0f;
	/// <summary>
	/// Row under a touch that began in the list, or -1 when no row is selected.
	/// </summary>
	int selected = -1;
	[SerializeField]
	int[] loadOutSlots;
	Vector2 scrollPosition = new Vector2(0, 0);
	/// <summary>
	/// Row counts for the shop and upgrade lists; the matching name, description, texture and stock
	/// arrays must hold at least this many entries.
	/// </summary>
	[SerializeField]
	int numRows_1 = 0;		// default number of rows, ensures we do get one from the inspector
	[SerializeField]
	int numRows_2 = 0;

	
	/// <summary>
	/// Design resolution: all GUI rects are in these units, and OnGUI scales them to the real
	/// screen.
	/// </summary>
	float native_width= 1280f;
	float native_height= 800f;
	
	Vector2 rowSize;		// size of each row in the list
	Vector2 windowMargin;	// margin between window edge and list border
	Vector2 listMargin;		// margin between list border and list items
	Rect windowRect;		// rect that defines the position of the window
	Vector2 listSize;
	GUISkin optionsSkin;
	public float inertiaDuration = 0.75f; 		// Physics variables	
	
    [SerializeField]
	int[] shopItemsCost;
    [SerializeField]
    int[] upgradeItemsCost;
	
	[SerializeField]
	string[] shopItemsName;
	[SerializeField]
	string[] upgradeItemsName;
    [SerializeField]
    string[] upgradePlayerPrefsName;
    [SerializeField]
    string[] shopItemsDescription;
    [SerializeField]
    string[] upgradeItemsDescription;
	[SerializeField]
	GUIStyle costTextStyle;
	[SerializeField]
	GUIStyle stashTextStyle;
	[SerializeField]
	GUIStyle itemNameTextStyle;
	[SerializeField]
	GUIStyle itemDescriptionTextStyle;
	
	public GUIContent windowContent;
	
	public GUIStyle defaultStyle;
	public GUIStyle blueButtonStyle;
	
	[SerializeField]
	GUIStyle playButtonStyle;	
	
	GUIStyle rowSelectedStyle;
	
    /// <summary>
    /// Owned count for each of the seven shop items, loaded in InitializeVault and saved in
    /// ShutDownVault.
    /// </summary>
    [SerializeField]
	int[] shopAvailableItems;
	static bool firstTime = false;
	
    [SerializeField]
	int [] upgradesAvailableUnlocks;
    /// <summary>
    /// Screen rects of the three equip slots in design units, overwritten in Start.
    /// </summary>
    [SerializeField]
	Rect[] slotRect;

    /// <summary>
    /// Whether each of the three slots holds an item.
    /// </summary>
    [SerializeField]
	bool[] slotState;
    [SerializeField]
	Texture[] loadoutTextures;
    /// <summary>
    /// Item id in each slot: 0–6 for shop items, 7 plus the upgrade index for upgrades, -1 when
    /// empty. It also indexes loadoutTextures.
    /// </summary>
    [SerializeField]
	int[]slotTextureIndex;
	/// <summary>
	/// Ids, in the same scheme, of every equipped item; a row whose id is here shows an unequip
	/// button instead of equip.
	/// </summary>
	[SerializeField]
	List<int> unequipEnabledIndex= new List<int>();
	/// <summary>
	/// Shop ids that share a category; checkEquippedCategory keeps only one of them in the slots at
	/// a time.
	/// </summary>
	[SerializeField]
	List<int> comboCategoryIndex= new List<int>();
	/// <summary>
	/// Slot ids (7 and up) of arrow upgrades, which are cleared the same way when an upgrade is
	/// equipped.
	/// </summary>
	[SerializeField]
	List<int> arrowCategoryIndex= new List<int>();
	
	[SerializeField]
	Texture slotBoxBG;
	[SerializeField]
	Rect slotBoxBGRect;
	
	/// <summary>
	/// 0 shows the shop list and 1 the upgrade list; the equip methods read it to pick their id
	/// scheme.
	/// </summary>
	int selectedWindow ;
	
	
	
	/// <summary>
	/// Turns a single touch into row selection, drag scrolling and flick inertia; with no touch,
	/// the inertia decays to zero over inertiaDuration.
	/// </summary>
	void Update()
	{
		if (Input.touchCount == 1) 
		{
		    var touch = Input.touches[0];
		    var inList = IsTouchInsideList(touch.position);
			if(touch.phase == TouchPhase.Began && inList)
		    {
				// A touch that starts in the list selects the row under it and stops any running
				// inertia.
				selected = TouchToRowIndex(touch.position);
				scrollVelocity = 0;
		    }
			else if(touch.phase == TouchPhase.Canceled || !inList)
			{
				selected = -1;
		    }
		    else if (touch.phase == TouchPhase.Moved && inList)
		    {
		        // Dragging clears the selection and moves the list by the finger's vertical
		        // movement.
		        selected = -1;
		        scrollPosition.y += touch.deltaPosition.y;
		    }
		    else if(touch.phase == TouchPhase.Ended)
		    {
		        if(selected > -1 && inList)
		        {
			        Debug.Log("Player selected row " + selected);
		        }
		        else
		        {
					// A release that was not a row tap starts inertia when the last move was at
					// least 10 units. Example: 20 units over 0.02 s gives (int)1000 × 2 = 2000
					// units per second.
					if(Mathf.Abs(touch.deltaPosition.y) >= 10.0f)
					{
						scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime)* 2;
					}
			        timeTouchPhaseEnded = Time.time;
		        }
		    }
		}
		else
		{
			selected = -1;
			if(scrollVelocity!= 0)
			{
				// t runs from 0 when the flick ends to 1 after inertiaDuration seconds.
				float t = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
				// At either end of the content (its height minus the visible list height), the
				// velocity flips sign so the list bounces back.
				if(scrollPosition.y <= 0 || scrollPosition.y >= ((selectedWindow == 0 ? numRows_1 : numRows_2)*rowSize.y - listSize.y))
					scrollVelocity = -scrollVelocity;
				
				// The speed falls linearly: with a velocity of 2000 and t of 0.5, the list moves
				// 1000 units per second.
				float lerpedValue =  Mathf.Lerp(scrollVelocity, 0 , t);
				scrollPosition.y +=  lerpedValue * Time.deltaTime;		
				
				// Once the inertia period is over, the velocity is cleared so this branch stops
				// running.
				if(t >=1)
					scrollVelocity=0;
			}
		}
	}
	
	SoundManager soundMan;
	void Start()
    {
		firstTime = true;
		selectedWindow = 0;
		
		soundMan = SoundManager.Instance;
		
		// The background covers the whole screen in real pixels, because it is drawn before OnGUI
		// sets its scaling matrix.
		BGrect.x = 0;
		BGrect.y = 0;
		BGrect.width = Screen.width;
		BGrect.height = Screen.height;
		// Three slots in design units, spaced about 220 apart along the bottom.
		slotRect[0]= new Rect(100, 700, 118, 85);
		slotRect[1]= new Rect(321, 700, 118, 85);
		slotRect[2]= new Rect(541, 700, 118, 85);

		// The shop tab starts active to match selectedWindow 0.
		shopTexture = shopTextureActive;
		upgradeTexture = upgradeTextureInActive;
		// Stock must be loaded before the first OnGUI draws the shop rows.
		InitializeVault();
		
	    // The coin total starts at 20000 and keeps its saved balance after that. The active score
	    // multiplier is reset every time this screen starts.
	    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 20000));
		PlayerPrefs.SetInt("scoreMultiplier", 1);
		
    }
	
	Rect BGrect;
	
	void OnGUI()
	{
		
	    // Drawn before the matrix below, so it uses the real-pixel BGrect.
	    GUI.DrawTexture(BGrect, BGTexture);
		
		// Scale factors from design units to the screen; on a 2560×1600 screen both are 2.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));
		
		GUI.DrawTexture(slotBoxBGRect, slotBoxBG);
		
		for(int i =0; i< 3; i++)
		{
			GUI.DrawTexture( slotRect[i],loadOutBoxTexture);
			// Only filled slots get item art, so slotTextureIndex is not read for empty slots,
			// where it can be -1.
			if(slotState[i])
			{
				GUI.DrawTexture(slotRect[i],loadoutTextures[slotTextureIndex[i]]);
			}
		}
		// Set every frame; Update's inertia bounds also read rowSize, so it is zero until the
		// first OnGUI.
		windowRect = new Rect(66.5f, 150, 1171, 513);
		rowSize = new Vector2(1067f, 114);
				
		if (GUI.Button(new Rect(backTexture.width/6, backTexture.height/6,backTexture.width, backTexture.height ),backTexture,defaultStyle))
		{
			// UnEquipItem picks its id scheme from selectedWindow, so the window is switched to
			// clear shop ids 0–6 and upgrade indexes 0–1 from the slots, then restored. Shop items
			// go back to stock before the scene unloads, and OnDestroy saves that stock.
			int tempSelectedWindow = selectedWindow;
			selectedWindow =0;
			for(int i = 0;i < 7; i++)
			{
				UnEquipItem(i);
			}
			selectedWindow =1;
			for(int i = 0;i < 2; i++)
			{
				UnEquipItem(i);
			}
			selectedWindow = tempSelectedWindow;
			soundMan.PlayButtonSound();
			Application.LoadLevel("MainMenu");
		}
		if (GUI.Button(new Rect(native_width - (playTexture.width)-(playTexture.width/1.5f), native_height-(playTexture.height)- (playTexture.height/8), playTexture.width, playTexture.height),playTexture,playButtonStyle))
		{
			soundMan.PlayButtonSound();
			// The tutorial runs once, then the story once, because tutorialPlayed and storySeen are
			// set as each loads. Only after both does play go to the main level.
			if(PlayerPrefs.GetInt("tutorialPlayed",0)==0)
			{
				LoadingScene.LevelToLoad = "tutorial";
				firstTime =true;
				Application.LoadLevel("LoadingScene");
				PlayerPrefs.SetInt("tutorialPlayed", 1);
			}
			else if(PlayerPrefs.GetInt("storySeen",0)==0)
			{
				LoadingScene.LevelToLoad = "StoryScene";
				Application.LoadLevel("LoadingScene");
				firstTime = true;
				PlayerPrefs.SetInt("storySeen", 1);
			}
			else
			{
				LoadingScene.LevelToLoad = "main";
				Application.LoadLevel("LoadingScene");
			}
		}
		
		GUI.skin = optionsSkin;
		windowContent.image= WindowTexture;
		
		// The list area is the window minus a list margin on each side.
		listSize = new Vector2(windowRect.width - 2f * listMargin.x, windowRect.height - 2f * listMargin.y);
		// Only the active tab's window is drawn: DoWindow for the shop and DoWindowOne for
		// upgrades.
		if(selectedWindow == 0)
			GUI.Window(0, windowRect, DoWindow, windowContent, defaultStyle);
		else if(selectedWindow == 1)
			GUI.Window(1, windowRect, DoWindowOne, windowContent, defaultStyle);
		
		// Switching tabs swaps the tab textures and resets scrolling so the new list starts at the
		// top.
		if (GUI.Button(new Rect(218-90,75, 294, 72),shopTexture, defaultStyle))
		{
			soundMan.PlayButtonSound();
			upgradeTexture = upgradeTextureInActive;
			shopTexture = shopTextureActive;
			selectedWindow = 0;
			scrollPosition = new Vector2(0, 0);
		}
		else if (GUI.Button(new Rect(868, 75, 294, 72),upgradeTexture, defaultStyle))
		{
			soundMan.PlayButtonSound();
			upgradeTexture = upgradeTextureActive;
			shopTexture = shopTextureInActive;
			selectedWindow = 1;
			scrollPosition = new Vector2(0, 0);
		}
	
	}
	
	/// <summary>
	/// Draws the shop rows inside a scroll view, one rowSize.y apart. Each row shows its owned
	/// count, name, description, and an equip, unequip or greyed-out equip button.
	/// </summary>
	void DoWindow(int windowID)
	{
		Rect listRect = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
		Rect contentRect = new Rect(0, 0, rowSize.x, numRows_1 * rowSize.y);
		scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, contentRect);
		
		Rect itemRowRect = new Rect(50, 25, rowSize.x, rowSize.y);
		// The equip button sits at 80% of the row width plus 70, centred vertically and then moved
		// down 20.
		Rect itemEquipRect = new Rect( rowSize.x*0.8f + 70, rowSize.y*0.5f - equipTexture.height/2+20, equipTexture.width, equipTexture.height);
		
		Rect itemImageRect = new Rect(90, 40, shopItemTextures[0].width, shopItemTextures[0].height);
		Rect itemNameRect = new Rect(220, 10, 200, 100);
		Rect itemDescRect = new Rect(220, 65, 600, 50);
		Rect ownedRect = new Rect(100, 50, 50, 50);
        
		for(int i = 0; i < numRows_1; i++)
		{
		
			itemImageRect.width = shopItemTextures[i].width;
			itemImageRect.height = shopItemTextures[i].height;
			GUI.DrawTexture(itemRowRect, vaultBarTexture);
			GUI.Label(ownedRect, "" + shopAvailableItems[i],costTextStyle);
			GUI.Label(itemNameRect, string.Empty + shopItemsName[i], itemNameTextStyle);
			
			GUI.Label(itemDescRect, string.Empty + shopItemsDescription[i], itemDescriptionTextStyle);
			
			// A row whose id is equipped shows unequip; otherwise equip is live only while stock
			// remains.
			if(!unequipEnabledIndex.Contains(i))
			{
				if(shopAvailableItems[i] > 0)
				{
					if (GUI.Button(itemEquipRect, equipTexture, blueButtonStyle))
					{
						soundMan.PlayButtonSound();
						EquipItem(i);
					}
				}
				else
				{
					// Drawn as a button, but its click is ignored, so out-of-stock items cannot be
					// equipped.
					GUI.Button(itemEquipRect, equipTextureOff, defaultStyle);
				}
			}
			else
			{
				if (GUI.Button(itemEquipRect, unequipTexture, blueButtonStyle))
				{
					soundMan.PlayButtonSound();
					UnEquipItem(i);
				}
			}
			// Every rect moves down one row so the next item lands below this one.
			itemRowRect.y     += rowSize.y;
			itemEquipRect.y   += rowSize.y;
		
			itemImageRect.y    += rowSize.y;
			itemNameRect.y += rowSize.y;
			
			itemDescRect.y += rowSize.y;
			ownedRect.y += rowSize.y;
 		}
		
		// need to call this at the end to end the scroll view
		GUI.EndScrollView();
		
	}
	
	/// <summary>
	/// Draws the upgrade rows like DoWindow. It puts a lock over items whose PlayerPrefs key is
	/// still 0, and checks equipped state under id 7 plus the row index.
	/// </summary>
	void DoWindowOne(int windowID)
	{
	
		 
		Rect listRect = new Rect(listMargin.x, listMargin.y, listSize.x, listSize.y);
		Rect contentRect = new Rect(0, 0, rowSize.x, numRows_2 * rowSize.y);
		scrollPosition = GUI.BeginScrollView(listRect, scrollPosition, contentRect);
		
		Rect itemRowRect = new Rect(50, 25, rowSize.x, rowSize.y);
		Rect itemEquipRect = new Rect( rowSize.x*0.8f + 70, rowSize.y*0.5f - equipTexture.height/2+20, equipTexture.width, equipTexture.height);
		
		Rect itemImageRect = new Rect(90, 40, shopItemTextures[0].width, shopItemTextures[0].height);
		Rect itemNameRect = new Rect(220, 10, 200, 100);
		Rect itemDescRect = new Rect(220, 65, 600, 50);
		
		for(int i = 0; i < numRows_2; i++)
		{
			{
				GUI.DrawTexture(itemRowRect, vaultBarTexture);
				GUI.Label(itemNameRect, string.Empty + upgradeItemsName[i], itemNameTextStyle);
				
				GUI.Label(itemDescRect, string.Empty + upgradeItemsDescription[i], itemDescriptionTextStyle);
				GUI.DrawTexture(itemImageRect, upgradeItemTextures[i]);
				// An upgrade counts as unlocked only when its key holds 1, which UnlockUpgrade
				// sets.
				if(PlayerPrefs.GetInt(upgradePlayerPrefsName[i])==0)
				{
					GUI.DrawTexture(itemImageRect, lockTexture);
				}
			}

	
			if (!unequipEnabledIndex.Contains(7+i) )
			{
				if( (PlayerPrefs.GetInt(upgradePlayerPrefsName[i])) == 1 )
				{
					if (GUI.Button(itemEquipRect,equipTexture, blueButtonStyle))
					{
						soundMan.PlayButtonSound();
						EquipItem(i);
					}
				}
				else
				{
					GUI.Button(itemEquipRect,equipTextureOff, defaultStyle);
				}
			}
			else
			{
				if (GUI.Button(itemEquipRect,unequipTexture, blueButtonStyle))
				{
					soundMan.PlayButtonSound();
					UnEquipItem(i);
				}
			}
			itemRowRect.y     += rowSize.y;
			itemEquipRect.y   += rowSize.y;
		
			itemImageRect.y    += rowSize.y;
			itemNameRect.y += rowSize.y;
			
			itemDescRect.y += rowSize.y;
 		}
		
		// need to call this at the end to end the scroll view
		GUI.EndScrollView();
		
	}
	
	/// <summary>
	/// Maps a screen touch to a list row by flipping to top-left design units, adding the scroll
	/// offset and removing the margins. Example: on an 800-high screen, a touch at y 500 flips to
	/// 300; with scroll 100 and zero margins, 400 / 114 gives row 3.
	/// </summary>
	int TouchToRowIndex(Vector2 touchPos)
	{
		// note we convert the touch position in screen space(origin bottom left) to our list space (origin top left), in design units
		float flippedTouch = (Screen.height - touchPos.y) * native_height / Screen.height;
		
		// now that we've got a more conventional local touch location y, account for the current scroll offset
		flippedTouch += scrollPosition.y;	
		
		flippedTouch -= windowMargin.y;
		flippedTouch -= listMargin.y;
		
		// Integer division to make life easier
		
		int selected = (int)(flippedTouch / rowSize.y);
		
		
		// Ensure we never select a value outside of the list
		selected = Mathf.Min(selected, (selectedWindow == 0 ? numRows_1 : numRows_2) - 1);
		
		return selected;
		
	}

/// <summary>
/// Turns one slot id into the gameplay PlayerPrefs value it grants. Id 0 doubles score, 1 doubles
/// gems, 2–6 start the combo at 5 to 25, and upgrade ids 7 and 8 set arrowUpgrade to 1 or 2. Any
/// other id, such as -1 for an empty slot, only prints a message.
/// </summary>
void UpdatePlayerPrefsForEquip(int powerNumber)
{
   switch(powerNumber)
   {
      case 0:
	  PlayerPrefs.SetInt("scoreMultiplier", 2);
      break;
      case 1:
	  PlayerPrefs.SetInt("gemMultiplier", 2);
      break;
      case 2:
	  PlayerPrefs.SetInt("kickStartCombo", 5);
      break;
      case 3:
	  PlayerPrefs.SetInt("kickStartCombo", 10);
      break;
      case 4:
	  PlayerPrefs.SetInt("kickStartCombo", 15);
      break;
      case 5:
	  PlayerPrefs.SetInt("kickStartCombo", 20);
      break;
      case 6:
	  PlayerPrefs.SetInt("kickStartCombo", 25);
      break;
	  case 7:
	  PlayerPrefs.SetInt("arrowUpgrade", 1);
      break;
      case 8:
      PlayerPrefs.SetInt("arrowUpgrade", 2);
      break;
      default:
      print("No Powerups equipped");
      break;
}
}
	/// <summary>
	/// Checks a touch against the list area, placed at the window's position plus the list margin,
	/// in design units.
	/// </summary>
	bool IsTouchInsideList(Vector2 touchPos)
	{
		// NOTE: We need to convert the touch to a screen space position that takes it's origin
		// from the TOP left corner AND only takes into account the bottom toolbar and our window
		// margin. Otherwise the wrong touch position will be looked up. Information about these
		// edge cases has been removed for clarity
		
		// Convert touchY from screen space with origin bottom-left to GUI space, with origin top-left, in design units
		Vector2 touchPosGuiSpace =  new Vector2(touchPos.x * native_width / Screen.width, (Screen.height - touchPos.y) * native_height / Screen.height);

		Rect listRect = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
		return listRect.Contains(touchPosGuiSpace);
	}
	
	
	/// <summary>
	/// Clears same-category items before an equip. In the shop, equipping a combo item first
	/// unequips any combo item in the slots. In the upgrade tab, any arrow upgrade in the slots is
	/// unequipped whatever item is being equipped.
	/// </summary>
	void checkEquippedCategory (int itemID)
	{
	if((selectedWindow == 0 ) && (comboCategoryIndex.Contains(itemID)))
		{
			for(int i=0;i<slotTextureIndex.Length;i++)
			{
				if(comboCategoryIndex.Contains(slotTextureIndex[i]))
				{
					UnEquipItem(slotTextureIndex[i]);
				}
			}
		}
		if(selectedWindow == 1)
		{
			for(int i=0;i<slotTextureIndex.Length;i++)
			{
				if(arrowCategoryIndex.Contains(slotTextureIndex[i]))
				{
					// Slot ids store upgrades as 7 plus the index, and UnEquipItem adds 7 back in
					// this window, so 7 is taken off here. Example: slot id 8 becomes index 1.
					UnEquipItem(slotTextureIndex[i]-7);
				}
			}
		}
	}
	//Shop Stuff

	void InitializeVault()
	{
		// Keys not yet saved read as 0, so a new player owns none of these items. The order
		// matches the shop rows and ShutDownVault.
		shopAvailableItems[0] = PlayerPrefs.GetInt("ScoreMultiplier");
	    shopAvailableItems[1] = PlayerPrefs.GetInt("GemMultiplier");
	    shopAvailableItems[2] = PlayerPrefs.GetInt("5KickStart");
	    shopAvailableItems[3] = PlayerPrefs.GetInt("10KickStart");
	    shopAvailableItems[4] = PlayerPrefs.GetInt("15KickStart");
	    shopAvailableItems[5] = PlayerPrefs.GetInt("20KickStart");
	    shopAvailableItems[6] = PlayerPrefs.GetInt("25KickStart");


	}
	/// <summary>
	/// Spends coins on one more of a shop item if the balance covers the cost; for example, 20000
	/// coins and a cost of 500 leaves 19500. With too few coins, nothing changes and false is
	/// returned.
	/// </summary>
	bool PurchaseItem(int itemId)
	{
	    int playerCoins = PlayerPrefs.GetInt("TotalCoins");
	    
	    if (playerCoins >= shopItemsCost[itemId])
	    {
	        shopAvailableItems[itemId]+=1;
	        playerCoins-=shopItemsCost[itemId];
	        PlayerPrefs.SetInt("TotalCoins", playerCoins);
	       return true;
	    }
	    return false;
	}
	/// <summary>
	/// Same coin check for an upgrade; success writes 1 to its key, which unlocks its row in
	/// DoWindowOne and lets EquipItem place it.
	/// </summary>
	bool UnlockUpgrade(int itemId)
	{
	    int playerCoins = PlayerPrefs.GetInt("TotalCoins");
		
	    if (playerCoins >= upgradeItemsCost[itemId])
	    {
			
	 		PlayerPrefs.SetInt(upgradePlayerPrefsName[itemId], 1);
	        playerCoins-=upgradeItemsCost[itemId];
	        PlayerPrefs.SetInt("TotalCoins", playerCoins);
	       	return true;
	    }
	    return false;
	}
	/// <summary>
	/// Puts an item in the first empty slot of the three. Shop items need stock and use one up;
	/// upgrades need their key at 1 and take id 7 plus the index. checkEquippedCategory runs first,
	/// so a replaced item's slot can be reused; with all three slots still full, nothing is
	/// equipped.
	/// </summary>
	void EquipItem(int itemID)
	{
		//Check for Category if there is already an equipped one then replace it with
		this.checkEquippedCategory(itemID);
		//Subtract Item
		if(selectedWindow == 1)
		{//LockEquip
			if(PlayerPrefs.GetInt(upgradePlayerPrefsName[itemID])==1)
			{
				for(int i =0;i < 3; i++)
				{
					if(!slotState[i])
					{
						slotState[i]= true;
					    slotTextureIndex[i] = 7+itemID;
						unequipEnabledIndex.Add(7+itemID);
				    	return;	
					}
				}
			}
			
		}
		else if(selectedWindow == 0)
		{
			if(shopAvailableItems[itemID] > 0 )
			{
				for(int i =0;i < 3; i++)
				{
					if(!slotState[i])
					{
						unequipEnabledIndex.Add(itemID);
						slotState[i]= true;
					    slotTextureIndex[i] = itemID;
						shopAvailableItems[itemID]--;
				    	return;	
					}
				}
			}
		}
	}
	/// <summary>
	/// Clears the first slot holding the item's id, setting it to -1 and dropping the id from
	/// unequipEnabledIndex; shop items return to stock. If no slot holds the id, nothing changes.
	/// </summary>
	void UnEquipItem(int itemID)
	{
		if(selectedWindow == 1 )
		{
			for(int i =0;i < 3; i++)
			{
				if(slotState[i] && (slotTextureIndex[i]==7+itemID))
				{
					slotTextureIndex[i] = -1;
					slotState[i]= false;
					unequipEnabledIndex.Remove(7+itemID);
				    return;	
				}
			}
		}
		else if(selectedWindow == 0)
		{
			for(int i =0;i < 3; i++)
			{
				if(slotState[i] && (slotTextureIndex[i]==itemID))
				{
					unequipEnabledIndex.Remove(itemID);
					slotState[i]= false;
					slotTextureIndex[i] = -1;
					//Add back to vault
					shopAvailableItems[itemID]++;
				    return;	
				}
			}
		}
	}
	/// <summary>
	/// Writes the stock back under the same keys InitializeVault read, then forces a save to disk.
	/// </summary>
	void ShutDownVault()
	{
			PlayerPrefs.SetInt("ScoreMultiplier", shopAvailableItems[0]);
		    PlayerPrefs.SetInt("GemMultiplier", shopAvailableItems[1]);
		    PlayerPrefs.SetInt("5KickStart", shopAvailableItems[2]);
		    PlayerPrefs.SetInt("10KickStart", shopAvailableItems[3]);
		    PlayerPrefs.SetInt("15KickStart", shopAvailableItems[4]);
		    PlayerPrefs.SetInt("20KickStart", shopAvailableItems[5]);
		    PlayerPrefs.SetInt("25KickStart", shopAvailableItems[6]);
			
			PlayerPrefs.Save();
	}
	void WritePrefsValue(string key, int value)
	{
		shopAvailableItems[0] = PlayerPrefs.GetInt("ScoreMultiplier");
	}
	/// <summary>
	/// Applies each slot's effect before saving stock, so equipped shop items, already taken from
	/// stock, stay spent.
	/// </summary>
	void OnDestroy()
	{
		//ShutDownTheVault
		UpdatePlayerPrefsForEquip(slotTextureIndex[0]);
		UpdatePlayerPrefsForEquip(slotTextureIndex[1]);
		UpdatePlayerPrefsForEquip(slotTextureIndex[2]);
		ShutDownVault();
	}
}
