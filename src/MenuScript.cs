/*
 * Drives the main menu screen. It shows or hides buttons, labels and sub-panels according to the
 * connection and user state held on the GameRoot singleton. It also builds a horizontal row of
 * level panels that the player swipes and that snaps to one level, whose index ClickStartBtn
 * loads. PanelMenuStart is the central refresh: the panel switches call it, and it ends by
 * rebuilding the level row. Update polls connectivity on a timer, retries building the row until
 * levels exist, moves the row with mouse or touch drags, and updates the gem counter and its
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour {
	public GameObject PanelMenu;
	public GameObject AccountPanel;
	public GameObject AccountEditPanel;
	public GameObject AddFriendPanel;
	public GameObject NoGemPanel;
	public GameObject LVLSView;

	public Text tUserName;
	public Text tNBGem;
	public Text tNextGem;

	public Button BtnPlayOnline;
	public Button BtnSettings;
	public Button BtnLoading;
	public Button BtnTutorial;
	public Button BtnAddFriends;
	public Button BtnWatchAdd;
	public Button BtnTheDev;

	public Text TxtLoadLvlPCT;
	
	public GameObject AvatarOldMan;
	public GameObject AvatarSkeleton;
	public GameObject AvatarCowboy;

	/// <summary>
	/// Horizontal distance between neighbouring level panels in LVLSView's local space. It is set
	/// once in Awake to 600 and is also the base width of a snap tile in Update.
	/// </summary>
	private float SpaceBetweenPanel;
	/// <summary>
	/// Level index the row last snapped to, 0 for the leftmost panel; ClickStartBtn passes it to
	/// loadLevelNB.
	/// </summary>
	private int CurrentLvL;
	private bool waitingForLevelsList;
	
	/// <summary>
	/// Highest index the snap can choose, LevelList.Count - 1; with an empty list it is -1.
	/// </summary>
	private int totalLvl;
	/// <summary>
	/// Seconds until the next connectivity poll in Update: 3 after Awake, then 30 while connected
	/// or 5 while offline.
	/// </summary>
	private float timeCheckInternet;

	//--------------- SWIPE
	//mouse
	private bool mouseIsDown;
	private float mousePrevX;
	private float mouseTotalSwipeX;
	//touch
	private bool touching;
	private float touchPrevX;
	private float touchTotalSwipeX;

	private static float prev_time;

	/// <summary>
	/// Destroys every active RectTransform under LVLSView but keeps LVLSView itself, which
	/// GetComponentsInChildren also returns. Destroy takes effect at the end of the frame, so the
	/// old panels still exist for the rest of it.
	/// </summary>
	private void removePanelLvls(){
		foreach (RectTransform rTransf in LVLSView.GetComponentsInChildren<RectTransform>()){
			if(rTransf.gameObject != LVLSView){
				Destroy(rTransf.gameObject);
			}
		}
	}

	/// <summary>
	/// PanelMenuStart already rebuilds the row when PanelMenu is active, so the extra build here
	/// matters only when it is not.
	/// </summary>
	public void SwitchToPlayOffline(){
		PanelMenuStart();
		fillWithDefaultList();
	}

	/// <summary>
	/// Rebuilds the level row from scratch: one prefab panel per LevelList entry at x =
	/// SpaceBetweenPanel * lvlNB, then a closing panel one step past totalLvl. With levels numbered
	/// 0, 1 and 2, the panels sit at 0, 600 and 1200 and the closing panel at 1800.
	/// </summary>
	private void fillWithLevels(){
		removePanelLvls();
		
		totalLvl = Singleton<GameRoot>.Instance.LVL.LevelList.Count - 1;
		// Persists the count in PlayerPrefs; nothing in this class reads it back.
		PlayerPrefs.SetInt("NBTotalLevel",totalLvl);
		
		foreach (Level level in Singleton<GameRoot>.Instance.LVL.LevelList){
			GameObject nLVL = Instantiate(Resources.Load("PanelLvl2", typeof (GameObject))) as GameObject;
			nLVL.GetComponent<PanelLvlScript>().setLvlNb(level.lvlNB);
			nLVL.transform.SetParent(LVLSView.transform);
			nLVL.transform.position = Vector3.zero;
			// SetParent keeps the world scale by default, so the scale is reset to one relative to
			// LVLSView.
			nLVL.transform.localScale = Vector3.one;
			nLVL.transform.localPosition = new Vector3(SpaceBetweenPanel*level.lvlNB,0,0);
		}

		//the last one is the "more levels soon"
		GameObject nLVLlast = Instantiate(Resources.Load("PanelMoreSoon", typeof (GameObject))) as GameObject;
		nLVLlast.transform.SetParent(LVLSView.transform);
		nLVLlast.transform.position = Vector3.zero;
		nLVLlast.transform.localScale = Vector3.one;
		// Placed one step past the last level, so with totalLvl = 4 it sits at 5 * 600 = 3000.
		nLVLlast.transform.localPosition = new Vector3(SpaceBetweenPanel*(totalLvl+1),0,0);

		// Clearing this once levels are shown stops Update from rebuilding the row every frame; an
		// empty list keeps it set, so Update rebuilds when levels arrive.
		waitingForLevelsList = Singleton<GameRoot>.Instance.LVL.LevelList.Count == 0;
	}

	private void fillWithDefaultList(){
		fillWithLevels();
	}
	
	public void ClickPlayOnline(){
		// Login is only opened when a connection exists.
		Singleton<GameRoot>.Instance.NoInternet=Singleton<GameRoot>.Instance.NoInternetConnection();
		
		if (!Singleton<GameRoot>.Instance.NoInternet){
			SwitchToLogin();
		}
	}
	
	public void SwitchToMenu(){
		AccountPanel.SetActive(false);
		LVLSView.SetActive(true);
		PanelMenuStart();
	}
	
	/// <summary>
	/// While NoInternet is set, PanelMenuStart hides AccountPanel again and shows the row, so the
	/// login panel cannot stay open offline.
	/// </summary>
	public void SwitchToLogin(){
		LVLSView.SetActive(false);
		AccountPanel.SetActive(true);
		PanelMenuStart();
	}

	/// <summary>
	/// GameRoot's Include runs before anything else here uses the singleton.
	/// </summary>
	private void Awake(){
		Singleton<GameRoot>.Instance.Include();
		
		timeCheckInternet=3.0f;
		
		float tmp = 500.0f;
		// 500 + (800 - 500) / 2 - 500 / 10 = 500 + 150 - 50 = 600. It must be set before
		// PanelMenuStart below, which lays out the row with this spacing.
		SpaceBetweenPanel= tmp +(800.0f-tmp)/2.0f - tmp/10.0f;
		
		// PanelMenu is activated first because PanelMenuStart only sets the buttons and builds the
		// row when PanelMenu is active in the hierarchy.
		PanelMenu.SetActive(true);
		PanelMenuStart();
	}
	
	private void Start(){
		// Restores normal time after a paused game. Update takes its delta from Time.time, which
		// stops while timeScale is 0.
		if(Singleton<GameRoot>.Instance.gamePaused){
			Singleton<GameRoot>.Instance.gamePaused=false;
			Time.timeScale=1;
		}
		
		// A stored User_UID or an offline session goes straight to the level menu; otherwise the
		// login panel is shown.
		if(PlayerPrefs.GetString("User_UID")!=string.Empty || (Singleton<GameRoot>.Instance!=null && Singleton<GameRoot>.Instance.USR!=null && Singleton<GameRoot>.Instance.USR.isPlayingOffline())){
			SwitchToMenu();
		}else{		
			SwitchToLogin();
		}

		AvatarOldMan.GetComponent<Animator>().SetBool("Guitar", true);
		AvatarCowboy.GetComponent<Animator>().SetBool("Guitar", true);
	}
	
	/// <summary>
	/// Picks one of four button layouts, checked in order: no connection, online user, offline
	/// play, or anything else such as a connection still in progress. An open add-friend, account
	/// or account-edit panel then hides the action buttons. The dev button also requires level 2 to
	/// be unlocked. Last, the level row is rebuilt.
	/// </summary>
	private void PanelMenuStart(){
		if(Singleton<GameRoot>.Instance!=null && Singleton<GameRoot>.Instance.TLN!=null){
			BtnLoading.GetComponentInChildren<Text>().text=Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_LOADING);
		}

		// Having no connection overrides whichever sub-panel was open and forces the plain menu
		// with the level row.
		if(Singleton<GameRoot>.Instance.NoInternet){
			AddFriendPanel.SetActive(false);
			AccountPanel.SetActive(false);
			AccountEditPanel.SetActive(false);
			PanelMenu.SetActive(true);
			LVLSView.SetActive(true);
		}

		if(PanelMenu.activeInHierarchy){
			if(Singleton<GameRoot>.Instance.NoInternet){
				tUserName.text=Singleton<GameRoot>.Instance.USR.getUserNickName();
				BtnPlayOnline.gameObject.SetActive(true);
				tUserName.gameObject.SetActive(false);
				BtnLoading.gameObject.SetActive(false);
				BtnAddFriends.gameObject.SetActive(false);
				BtnTutorial.gameObject.SetActive(false);
				BtnSettings.gameObject.SetActive(false);
				tNBGem.gameObject.SetActive(false);
				tNextGem.gameObject.SetActive(false);
				BtnWatchAdd.gameObject.SetActive(false);
				TxtLoadLvlPCT.gameObject.SetActive(false);
				// Without a connection and with no levels yet, a built-in list is loaded so that
				// the row has something to show.
				if(Singleton<GameRoot>.Instance.LVL.LevelList.Count==0){
					Singleton<GameRoot>.Instance.LVL.LoadLocalLevelList("\n0:0:0\n1:1:10000\n2:2:5000\n3:2:2500\n4:0:5000\n");
				}
				BtnTheDev.gameObject.SetActive(true);
			}else if(Singleton<GameRoot>.Instance.USR.isOnline()){
				tUserName.text=Singleton<GameRoot>.Instance.USR.getUserNickName();
				BtnPlayOnline.gameObject.SetActive(false);
				tUserName.gameObject.SetActive(true);
				BtnLoading.gameObject.SetActive(false);
				BtnAddFriends.gameObject.SetActive(true);
				BtnTutorial.gameObject.SetActive(true);
				BtnSettings.gameObject.SetActive(true);
				tNBGem.gameObject.SetActive(true);
				tNextGem.gameObject.SetActive(true);
				BtnWatchAdd.gameObject.SetActive(true);
				TxtLoadLvlPCT.gameObject.SetActive(false);
				BtnTheDev.gameObject.SetActive(true);
			}else if(Singleton<GameRoot>.Instance.USR.isPlayingOffline()){
				tUserName.text=string.Empty;
				BtnPlayOnline.gameObject.SetActive(true);
				tUserName.gameObject.SetActive(false);
				BtnLoading.gameObject.SetActive(false);
				BtnAddFriends.gameObject.SetActive(false);
				BtnTutorial.gameObject.SetActive(true);
				BtnSettings.gameObject.SetActive(false);
				tNBGem.gameObject.SetActive(true);
				tNextGem.gameObject.SetActive(true);
				BtnWatchAdd.gameObject.SetActive(true);
				TxtLoadLvlPCT.gameObject.SetActive(false);
				BtnTheDev.gameObject.SetActive(true);
			}else{
				BtnPlayOnline.gameObject.SetActive(false);
				// The loading button shows only while a connection attempt is in progress.
				if(Singleton<GameRoot>.Instance.USR.isConnecting()){
					BtnLoading.gameObject.SetActive(true);
				}else{
					BtnLoading.gameObject.SetActive(false);
				}
				tUserName.text=Singleton<GameRoot>.Instance.USR.getUserNickName();
				tUserName.gameObject.SetActive(true);
				BtnAddFriends.gameObject.SetActive(false);
				BtnTutorial.gameObject.SetActive(false);
				BtnSettings.gameObject.SetActive(false);
				tNBGem.gameObject.SetActive(true);
				tNextGem.gameObject.SetActive(true);
				BtnWatchAdd.gameObject.SetActive(true);
				TxtLoadLvlPCT.gameObject.SetActive(false);
				BtnTheDev.gameObject.SetActive(true);
			}
			
			// Runs after the state branches so that an open overlay overrides them; BtnTheDev
			// switched off here also skips the unlock check below.
			if(AddFriendPanel.activeInHierarchy || AccountPanel.activeInHierarchy || AccountEditPanel.activeInHierarchy){
				BtnAddFriends.gameObject.SetActive(false);
				BtnTutorial.gameObject.SetActive(false);
				BtnSettings.gameObject.SetActive(false);
				BtnLoading.gameObject.SetActive(false);
				BtnPlayOnline.gameObject.SetActive(false);
				tNBGem.gameObject.SetActive(false);
				tNextGem.gameObject.SetActive(false);
				BtnWatchAdd.gameObject.SetActive(false);
				TxtLoadLvlPCT.gameObject.SetActive(false);
				BtnTheDev.gameObject.SetActive(false);
			}

			if(BtnTheDev.gameObject.activeInHierarchy){
				// BtnTheDev stays visible only once level 2 is unlocked, whatever the state branch
				// chose.
				if(!Singleton<GameRoot>.Instance.LVL.levelUnlockedStatus(2)){
					BtnTheDev.gameObject.SetActive(false);
				}
			}

			waitingForLevelsList=true;
			if(Singleton<GameRoot>.Instance.LVL.LevelList.Count==0){
				fillWithDefaultList();
			}else{
				fillWithLevels();
			}
		}
	}
	
	public void SwitchedOnline(){
		PanelMenuStart();
	}
	
	public void SwitchedOffline(){
		PanelMenuStart();
	}

	/// <summary>
	/// Does nothing while the menu panel is hidden.
	/// </summary>
	public void UpdateUserNickName(){
		if(PanelMenu.activeInHierarchy && tUserName!=null){
			tUserName.text=Singleton<GameRoot>.Instance.USR.getUserNickName();
		}
	}

	/// <summary>
	/// Reloads every panel in the scene tagged MenuPanelLVL. GetComponent returns null on a tagged
	/// object without PanelLvlScript, and the call would then throw.
	/// </summary>
	public void UpdateLVLPanelsData(){
		GameObject[] PanelMenuLVL= GameObject.FindGameObjectsWithTag("MenuPanelLVL");
		foreach(GameObject i in PanelMenuLVL){
			i.GetComponent<PanelLvlScript>().reload();
		}
	}

	private void Update(){
		// Delta is taken from Time.time rather than Time.deltaTime; prev_time is static, so the first
		// Menu frame counts the time since startup and a later Menu only the time since the last
		// Menu frame.
		float delta_time = Time.time - prev_time;
		prev_time = Time.time;

		timeCheckInternet -=delta_time;
		if(timeCheckInternet<=0){
			// The previous state is kept so that only a change of connection triggers the actions
			// below, not every poll.
			bool oldNoInternet=Singleton<GameRoot>.Instance.NoInternet;
			Singleton<GameRoot>.Instance.NoInternet=Singleton<GameRoot>.Instance.NoInternetConnection();
			if(!Singleton<GameRoot>.Instance.NoInternet){
				timeCheckInternet=30.0f;
			}else{
				timeCheckInternet=5.0f;
			}
			// On regaining a connection, the server time is refreshed and a stored user
			// re-authenticated once.
			if(!Singleton<GameRoot>.Instance.NoInternet && oldNoInternet){
				if(PlayerPrefs.GetString("User_UID")!=string.Empty){
					Singleton<GameRoot>.Instance.USR.AuthenticateUser();
				}
				Singleton<GameRoot>.Instance.GT.refreshServerTime();
			}

			// Losing the connection switches the user to offline play once, at the moment of
			// change.
			if(Singleton<GameRoot>.Instance.NoInternet && !oldNoInternet){
				Singleton<GameRoot>.Instance.USR.PlayOffline();
			}
		}

		if(PanelMenu.activeInHierarchy){
			// Retries the build each frame while the flag is set, as soon as LevelList has
			// entries.
			if(waitingForLevelsList && Singleton<GameRoot>.Instance.LVL.LevelList.Count>0){
				fillWithLevels();
			}

			float dX_mouse=0;
			float dX_touch=0;
				//Launch when click and moving, it's a drag motion
				if(SystemInfo.deviceType == DeviceType.Desktop){
					// The first frame the left button is down only records the start x and plays
					// the cock sound. Later held frames and the release frame move the row by the
					// x change since the previous frame, and frames with the button up reset the
					// totals.
					if(!mouseIsDown && Input.GetMouseButton(0)){
						mousePrevX = Input.mousePosition.x;
						mouseTotalSwipeX=0;
						dX_mouse=0;
						mouseIsDown=true;
						Singleton<GameRoot>.Instance.SND.PlayRevolverCockSound();
					}else if (mouseIsDown && Input.GetMouseButtonUp(0)){
						dX_mouse = Input.mousePosition.x - mousePrevX;
						mouseTotalSwipeX += dX_mouse;
						mousePrevX = Input.mousePosition.x;
						mouseIsDown=false;
					}else if (mouseIsDown && Input.GetMouseButton(0)){
						dX_mouse = Input.mousePosition.x - mousePrevX;
						mouseTotalSwipeX += dX_mouse;
						mousePrevX = Input.mousePosition.x;
					}else if (!mouseIsDown){
						dX_mouse=0;
						mouseTotalSwipeX=0;
					}
				}
				// Only the first touch is followed. The frame a touch appears records its x and
				// plays the sound without moving, each further frame moves the row by the x
				// change, and lifting every finger ends the drag without a final move.
				if(SystemInfo.deviceType == DeviceType.Handheld){
					if(!touching && Input.touchCount>0){
						touchPrevX = Input.GetTouch(0).position.x;
						touchTotalSwipeX=0;
						dX_touch=0;
						touching=true;
						Singleton<GameRoot>.Instance.SND.PlayRevolverCockSound();
					}else if (touching && Input.touchCount>0){
						dX_touch = Input.GetTouch(0).position.x - touchPrevX;
						touchTotalSwipeX += dX_touch;
						touchPrevX = Input.GetTouch(0).position.x;
					}else if (touching && Input.touchCount==0){
						dX_touch=0;
						touchTotalSwipeX=0;
						touching=false;
					}else if (!touching){
						dX_touch=0;
						touchTotalSwipeX=0;
					}
				}
				// Both deltas are added to the row's world x; on any one device type only one of
				// them can be non-zero.
				LVLSView.transform.position += new Vector3(dX_mouse+dX_touch,0,0);
			//Snap to center
			if(!touching && !mouseIsDown){//not touching nor moving
				// Turns the row's offset from screen centre into a panel index. With scale 1,
				// screen width 1000 and row x = -400: tileX = -900, and -900 / 600 = -1.5
				// truncates to -1. The remainder -0.5 reaches half, so the index becomes -2. Then
				// xMove = -900 + 1200 = 300, buzz = -100, and the row moves -10 this frame,
				// drifting toward x = -700, where level 2 is centred.
				float tileW = SpaceBetweenPanel*this.gameObject.transform.localScale.x;
				float tileX = LVLSView.transform.position.x - Screen.width/2f;
				float curCol = (int)(tileX / tileW);
				//remainder
				float dCol = tileX / tileW - curCol;
				//snap up if past halfway
				if(Mathf.Abs(dCol) >= 0.5f) curCol--;
				//not past 0
				if(curCol>0){curCol = 0;}
				
				// The chosen index is clamped to 0..totalLvl, so the closing panel past the last
				// level is never selected.
				if(curCol<-totalLvl){curCol = -totalLvl;}
				
				//x position to go
				float xMove = tileX - curCol * tileW;
				//Buzz to left or right
				float buzz=Screen.width/10f;
				// The step is 10% of the remaining distance, capped at Screen.width / 10, so the
				// row eases in and stops once aligned: an xMove of 0 gives a step of 0.
				if(Mathf.Abs(xMove)<buzz){buzz = Mathf.Abs(xMove);}
				if(xMove>0){buzz*=-1;}
				//wiggle
				LVLSView.transform.position  += new Vector3(buzz * 0.1f, 0, 0);
				
				
				// Negating the clamped index gives the level number. It only updates while nothing
				// is held, so a drag keeps the last snapped level.
				CurrentLvL=(int)(curCol*-1);
			}
			tNBGem.text = ""+Singleton<GameRoot>.Instance.GT.nbGem;
			// At or above GC.GEMS_LIMIT no countdown shows. Below it, the wait for the next gem
			// appears as +1 (MM:SS) with two-digit fields.
			if(Singleton<GameRoot>.Instance.GT.nbGem>=GC.GEMS_LIMIT){
				tNextGem.text = "" ;
			}else{
				tNextGem.text = "+1 ("+Singleton<GameRoot>.Instance.GT.GleftMin.ToString("00")+":"+Singleton<GameRoot>.Instance.GT.GleftSec.ToString("00")+")";
			}
			// The gem timer advances only while the menu panel is active, by the same
			// Time.time-based delta.
			Singleton<GameRoot>.Instance.GT.updateGCurTime(delta_time);
		}

		// Friend ranks are updated every frame, even while PanelMenu is hidden, but only for an
		// online user with at least one friend.
		if(Singleton<GameRoot>.Instance!=null && Singleton<GameRoot>.Instance.USR.isOnline() && Singleton<GameRoot>.Instance.USR.Friends.Count>0){
			GameObject[] PanelMenuLVL= GameObject.FindGameObjectsWithTag("MenuPanelLVL");
			foreach(GameObject i in PanelMenuLVL){
				i.GetComponent<PanelLvlScript>().UpdateFriendRankDisplay(delta_time);
			}
		}

		if(TxtLoadLvlPCT.gameObject.activeInHierarchy){
			// Printed with two decimals and a percent sign while the loading text is visible,
			// which LoadingLevelMode turns on.
			TxtLoadLvlPCT.text = Singleton<GameRoot>.Instance.LVL.getAsyncProgress().ToString("f2") +"%";
		}
	}

	public void ClickMeetTheDev(){
		Singleton<GameRoot>.Instance.LVL.loadLevelNB(94);
	}
	
	public void ClickStartBtn(){
		// A gem count of zero blocks play only while connected; without a connection the chosen
		// level loads regardless of gems.
		if(!Singleton<GameRoot>.Instance.NoInternet && Singleton<GameRoot>.Instance.GT.nbGem==0){
			ShowNoGem();
		}else{
			Singleton<GameRoot>.Instance.LVL.loadLevelNB(CurrentLvL);
		}
	}

	public void ClickWatchAdForGem(){
		Singleton<GameRoot>.Instance.watchAdForGems();
	}

	public void ClickSettingsBtn(){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("EnterSettings");
		LVLSView.SetActive(false);
		AccountEditPanel.SetActive(true);
		PanelMenuStart();
	}

	public void ClickBtnTutorial(){
		Singleton<GameRoot>.Instance.LVL.loadLevelNB(-3);
	}


	/// <summary>
	/// Unlike the other panel switches, this does not call PanelMenuStart, so the buttons keep
	/// their current state.
	/// </summary>
	public void ShowNoGem(){
		LVLSView.SetActive(false);
		NoGemPanel.SetActive(true);
	}

	public void BackFromNoGem(){
		NoGemPanel.SetActive(false);
		LVLSView.SetActive(true);
	}

	public void BackFromSettings(){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BackFromSettings");
		AccountEditPanel.SetActive(false);
		LVLSView.SetActive(true);
		PanelMenuStart();
	}
	
	public void BackFromAddFriend(){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BackFromAddFriend");
		AddFriendPanel.SetActive(false);
		LVLSView.SetActive(true);
		PanelMenuStart();
	}
	
	public void ShowAddFriend(){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("EnterAddFriend");
		LVLSView.SetActive(false);
		AddFriendPanel.SetActive(true);
		PanelMenuStart();
	}


	/// <summary>
	/// Hides the whole menu and shows the load percentage, which Update then fills in each frame.
	/// </summary>
	public void LoadingLevelMode(){
		if(PanelMenu!=null){
			PanelMenu.SetActive(false);
		}
		if(TxtLoadLvlPCT!=null){
			TxtLoadLvlPCT.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The event is always logged, but the result reaches the add-friend panel only while that
	/// panel is open.
	/// </summary>
	public void FriendAdded(){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AddFriendManually:Success");
		if(AddFriendPanel.activeInHierarchy){
			AddFriendPanel.GetComponent<AddFriendPanelScript>().FriendAdded();
		}
	}
	
	public void CantAddFriend(){
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AddFriendManually:Fail");
		if(AddFriendPanel.activeInHierarchy){
			AddFriendPanel.GetComponent<AddFriendPanelScript>().CantAddFriend();
		}
	}
}
