/*
 * Runs one round of a ring-stacking board game. It sets up the board and the player's tray, lets
 * the player drag a tray group onto a board cell, scores colour matches and saves progress. Create
 * resets the UI for the current mode, fills the ring pool and rebuilds both groups. It then runs
 * the scripted tutorial, deals fresh trays, or restores the saved map and score. Each frame Update
 * calls DragRing, which on a successful drop eliminates colours, animates the score, deals the
 * next trays or advances the tutorial, checks for a dead board and saves. A dead board either
 * spends the one-time erase or shows the end alert, and ShowEndView records the best score and
 * hands off to EndView.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using System;

public class GameView : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and read through the static instance property, so the last GameView to
	/// wake is the one returned.
	/// </summary>
	private static GameView _instance; 

	public GameGroup gameGroup;
	public PlayerGroup playerGroup;

	public Hand hand;
	public Mask mask;
	public Material SpriteDefault_Mat;
	public Material blend_Mat;
	public Button backInGuide_btn;

	public GameObject game_bg;
	public GameObject guide_bg;
	public Image mask_top;
	public Image mask_bottom;
	Material time_bg_mat;
	public Transform pool;
	public GameObject fx_ElimTrail;

	public Text time_t;
	public Image watch;
	public Button earse_btn;

	GameObject Prefab_GRing;
    GameObject Prefab_PRing;
    GameObject Prefab_ring;

	public Sprite[] dot_skin;

	public GameObject top_bar;
	public GameObject guide_bar;
	public Text guide_t;

	public Transform[] guideStep0_arrows;
	public Transform[] guideStep1_arrows;
	public Text guide_text1;
	public Text guide_text2;

	public GameObject videoAlert;
	public EndView EndView;
	/// <summary>
	/// While true, DragRing ignores all touches. ShowEndView and CloseVideo2End set it, and Create
	/// clears it.
	/// </summary>
	bool isGameover = false;

    [Header("EndAlert")]
    public GameObject EndAlert;
    public Button end_btn;
    public Text end_t;

    /// <summary>
    /// The tray group being dragged and its rings container. Both are null when nothing is held.
    /// They are set on touch begin, cleared on touch end, and returned to the tray by ShowEndView
    /// if a drag is cut short.
    /// </summary>
    RingGroup movRg;
    Transform movRing;

    /// <summary>
    /// Nothing in this class writes it; while true, DragRing ignores touches just as it does after
    /// game over.
    /// </summary>
    public bool isAlert;

    public Transform gView;

    public GameObject combineT_prefab;

    public Transform[] mainView;
    public Transform[] gameView;

    public Button back_btn;

    public Text curScore_t;
    public Text bestScore_t;

    public Text endAlert_t;

    /// <summary>
    /// Indexed by skinId / 4 in LoadRes, so skins 0–3 use the first path, 4–7 the second and 8–11
    /// the third. A skinId of 12 or more falls outside the array.
    /// </summary>
    string[] texPaths = new string[] { GameConfig.Tex_Shape0, GameConfig.Tex_Shape1, GameConfig.Tex_Shape2 };
    string[] guide_tip = new string[] { "Place the rings on the field.", "Nice! Keep it going.", "Match the colors to score.", "Rings can be stacked.", "You lose when the board is full!", "Good Luck!" };

	void Awake ()
	{
		_instance = this;
	}

	#region Property

	public static GameView instance
	{
		get
		{
			return _instance;
		}
	}

	#endregion

	public void Start ()
	{
		BindView ();
		// Subscribes only while the event has no handlers, so a second Start does not attach
		// ShowEndView twice.
		if (TimeMgr.instance.gameoverAc == null)
		{
			TimeMgr.instance.gameoverAc += ShowEndView;
		}
	}

    public void Create()
    {
        guide_text1.gameObject.SetActive(false);
        guide_text2.gameObject.SetActive(false);

        // Each guide text keeps its own x and takes a y computed from Screen.height. For a
        // 1080-high screen that differs from the default height, text1 sits at 540 + 1080*0.8/6 =
        // 684 and text2 at 540 - 1080*0.2/6 = 504.
        var gtPos = guide_text1.transform.position.x;
        guide_text1.transform.position = Util.Screen2WrdPos(-80, (int)(Screen.height / 2 + Screen.height*((Screen.height == AppUtils.DEFAULTSCREENHEIGHT720) ? 0.9 : 0.8) / 6));
        guide_text1.transform.position = new Vector3(gtPos, guide_text1.transform.position.y);


        gtPos = guide_text2.transform.position.x;
        guide_text2.transform.position = Util.Screen2WrdPos(-80, (int)(Screen.height / 2 + Screen.height * -((Screen.height == AppUtils.DEFAULTSCREENHEIGHT720) ? 0.1 : 0.2) / 6));
        guide_text2.transform.position = new Vector3(gtPos, guide_text2.transform.position.y);

        EndAlert.SetActive(false);

        // When playedVideoComplete is set, the chosen skinId is kept for this round and the flag
        // is consumed. Otherwise the skin falls back to 0.
        if (GameConfig.playedVideoComplete)
        {
            GameConfig.playedVideoComplete = false;
        }
        else
        {
            GameConfig.skinId = 0;
        }

		// Time mode shows the timer and hides the erase button. Other modes offer the erase
		// button, still subject to the stored erase state.
		if (GameConfig.Mode_Game.Equals(EMode.Time))
		{
			this.watch.gameObject.SetActive(true);
			ShowEarseBtn(false);
		}
		else
		{
			this.watch.gameObject.SetActive(false);
			ShowEarseBtn(true);
		}

        isGameover = false;
        // Order matters. LoadRes must load Prefab_ring before PrepareRings instantiates it, and
        // both groups are cleared and rebuilt before SetNew, LoadMap or DoGuide fill them.
        LoadRes();
        PrepareRings();
        gameGroup.ClearAll();
        gameGroup.Create();
        playerGroup.ClearAll();
        playerGroup.Create();

        // The tutorial path forces the first placement target, hides every board dot until step 1
        // shows them again, and sets up step 0 through DoGuide.
        if (DataMgr.GetGuideState().Equals("true"))
        {
            game_bg.SetActive(false);
            guide_bg.SetActive(true);
            DataMgr.SetEarseState("true");

            GameConfig.forcePutIdx = new Vector2(0, 0);
            GameConfig.isGuiding = true;
            GameConfig.guideStep = 0;
            this.guide_t.text = string.Empty;
            guideStep0_arrows[0].parent.gameObject.SetActive(true);
            guideStep1_arrows[0].parent.gameObject.SetActive(false);
            DoGuide();

            for (int i = 0; i < gameGroup.transform.childCount; i++)
            {
                gameGroup.transform.GetChild(i).Find("dot").gameObject.SetActive(false);
            }

            this.backInGuide_btn.gameObject.SetActive(false);
        }
        else
        {
            game_bg.SetActive(true);
            guide_bg.SetActive(false);

            // Fresh trays are dealt when the mode flag reads "true" or nothing was stored under
            // the mode's name. Otherwise the saved map and score are restored.
            if (DataMgr.GetModeState().Equals("true") || !PlayerPrefs.HasKey(GameConfig.Mode_Game.ToString()))
            {
                if (GameConfig.Mode_Game.Equals(EMode.Basic))
                {
                    DataMgr.SetEarseState("true");
                    ShowEarseBtn(true);
                }
                playerGroup.New();
            }
            else
            {
                LoadMap();
                playerGroup.curScore = DataMgr.GetModeCurScore();

                // This runs the same placement scan as CheckDead. If no non-empty tray group fits
                // any board cell, the restored board cannot be played, so both groups are rebuilt
                // and new trays dealt.
                bool isFull = true;
                var ggs = gameGroup.ringGroups;
                var pgs = playerGroup.ringGroups;
                for (int i = 0; i < ggs.Count; i++)
                {
                    for (int j = 0; j < pgs.Length; j++)
                    {
                        if (pgs[j].CheckFullEmpty())
                        {
                            continue;
                        }
                        if (ggs[i].TryPut(pgs[j]))
                        {
                            //有空位放得下
                            isFull = false;
                        }
                    }
                }

                if (isFull)
                {
                    gameGroup.ClearAll();
                    playerGroup.ClearAll();

                    gameGroup.Create();
                    playerGroup.Create();
                    playerGroup.New();
                }

                Debug.Log("isFull " + isFull);
            }
        }

        DataMgr.Inited();

        curScore_t.text = playerGroup.curScore.ToString();
        bestScore_t.text = Util.GetBestScore(GameConfig.Mode_Game).ToString();

        // The back button exists only in Basic mode.
        back_btn.gameObject.SetActive(GameConfig.Mode_Game.Equals(EMode.Basic) ? true : false);

        AppUtils.Instance.LoadVedio();
    }

    public void AddScore(int score)
    {
        // Update also rewrites this label every frame, so it stays correct while DragRing's tween
        // changes curScore.
        playerGroup.curScore += score;
        curScore_t.text = playerGroup.curScore.ToString();
    }

	public void ShowEarseBtn (bool isShow)
	{
        // The button is shown only when requested and the stored erase state is the string "true".
        // Once the erase is spent and the state is "false", it stays hidden even when isShow is
        // true.
        this.earse_btn.gameObject.SetActive(isShow && DataMgr.GetEarseState() == "true");
	}

	/// <summary>
	/// Removes red rings from the board through gameGroup, drawing the trail effect, then marks the
	/// erase as spent. It is called from the erase button, from CheckDead on a dead board and from
	/// the A key.
	/// </summary>
	public void RandomElimByPlayedVideo()
	{
		gameGroup.RandomElimRingBySingleColor (ERingColors.Red, fx_ElimTrail);
		DataMgr.SetEarseState ("false");
		ShowEarseBtn (false);
	}

	/// <summary>
	/// Saves the map and score before emptying and redealing the tray, so the saved map holds the
	/// tray as it was before the redeal.
	/// </summary>
	public void SaveAndNewAfterRandomElimByColor()
	{
		DataMgr.SaveMap (playerGroup, gameGroup);
		DataMgr.SetModeCurScore (playerGroup.curScore);
		playerGroup.ClearChild ();
		playerGroup.New ();
	}

	void Update ()
	{
		AppUtils.Instance.MobileInput();

		if (GameConfig.Mode_Game.Equals(EMode.Time))
		{
			// The remaining time is truncated for display, so 12.9 seconds shows as "12".
			time_t.text = ((int)TimeMgr.instance.GetTime()).ToString();
		}

		DragRing ();
        curScore_t.text = playerGroup.curScore.ToString();
		// The A key makes the same erase-or-alert choice as CheckDead. The S key redeals the tray.
		// The D key rebuilds both groups and reloads the saved map.
		if (Input.GetKeyDown(KeyCode.A))
        {
			if (DataMgr.GetVideoState().Equals("false") && DataMgr.GetEarseState() == "true") 
			{
				DataMgr.SetVideoState ("true");
				RandomElimByPlayedVideo();
			}
			else 
			{
				EndAlert.SetActive(true);
			}
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            playerGroup.ClearChild();
            playerGroup.New();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            gameGroup.ClearAll();
            playerGroup.ClearAll();

            gameGroup.Create();
            playerGroup.Create();
            LoadMap();
        }
	}

	#region Game

	void LoadRes ()
	{
		// These loads change the prefab assets themselves, so objects instantiated from
		// Prefab_GRing afterwards carry its dot sprite. The sprite is named skinId + "_dot" under
		// texPaths[skinId / 4]; for example, skin 5 loads "5_dot" from the second path.
		Prefab_GRing = Resources.Load (GameConfig.Prefab_GRing) as GameObject;
		Prefab_PRing = Resources.Load (GameConfig.Prefab_PRing) as GameObject;
		Prefab_ring = Resources.Load (GameConfig.Prefab_Ring) as GameObject;
		(Prefab_GRing.transform.Find ("dot")).GetComponent<SpriteRenderer> ().sprite = QSprite.Load (texPaths[GameConfig.skinId/4], GameConfig.skinId + "_dot");
		if (GameConfig.Mode_Game.Equals(EMode.Time))
		{
			ChangeUiColor (GameConfig.Mode_Bright ? 1 : 0);
		}
		else
		{
			ChangeUiColor (GameConfig.Mode_Bright ? 1 : 0);
		}
	}

	/// <summary>
	/// bright_id must be 0 or 1 because it indexes UI_Colors. The board-cell prefab dot and the HUD
	/// elements share one colour, and bestScore_t's first child must carry an Image.
	/// </summary>
	void ChangeUiColor (int bright_id)
	{
		(Prefab_GRing.transform.Find ("dot")).GetComponent<SpriteRenderer> ().color = GameConfig.UI_Colors [bright_id];
        this.curScore_t.color = GameConfig.UI_Colors[bright_id];
        this.back_btn.image.color = GameConfig.UI_Colors[bright_id];
        this.bestScore_t.color = GameConfig.UI_Colors[bright_id];
        this.bestScore_t.transform.GetChild(0).GetComponent<Image>().color = GameConfig.UI_Colors[bright_id];
        this.backInGuide_btn.image.color = GameConfig.UI_Colors[bright_id];
		this.time_t.color = GameConfig.UI_Colors [bright_id];
		this.end_t.color = GameConfig.UI_Colors [bright_id];
		this.earse_btn.image.color = GameConfig.UI_Colors [bright_id];
	}

    /// <summary>
    /// Pre-creates cnt rings for each of the three sizes and hands them to QPool under RingSize[i].
    /// Diamond mode makes 16 per size and other modes 12, giving 48 or 36 in total, and a non-zero
    /// cnt overrides both.
    /// </summary>
    void PrepareRings (int cnt = 0)
    {
        if (cnt == 0)
        {
            cnt = GameConfig.Mode_Game.Equals (EMode.Diamond)?16:12;
        }
        for (int i = 0; i < 3; i++)
        {
			for (int j = 0; j < cnt; j++) {
				var go = GameObject.Instantiate (Prefab_ring);
				go.GetComponent<Ring>().SetSize (i);
				QPool.instance.To(go, GameConfig.RingSize[i]);
			}
        }
    }

	/// <summary>
	/// Saved rows are read with index 0 for the tray and 1 for the board, or from the previous map
	/// when revert is set. Each row holds three strings, one per ring slot j, where "-1" leaves the
	/// slot empty. For example, {"2","-1","0"} fills slots 0 and 2 with the colours for indices 2
	/// and 0. A non-numeric entry makes int.Parse throw.
	/// </summary>
	void LoadMap (bool revert = false)
	{
		List<string[]> players = revert ? DataMgr.ReadPrevMap(0) : DataMgr.Read (GameConfig.Mode_Game, 0);
		for (int i = 0; i < players.Count; i++)
		{	
			Dictionary<int, ERingColors> colors = new Dictionary<int, ERingColors> ();
			for (int j = 0; j < 3; j++)
			{
				if (int.Parse (players [i] [j]) != -1)
				{
					colors.Add (j, Util.GetERingColorByIdx (int.Parse (players [i] [j])));
				}
			}
			// Row i maps to tray group i. The loop below does the same for board cell i.
			playerGroup.SetNew (i, colors);
		}

		List<string[]> games = revert ? DataMgr.ReadPrevMap(1) : DataMgr.Read (GameConfig.Mode_Game, 1);
		for (int i = 0; i < games.Count; i++)
		{	
			Dictionary<int, ERingColors> colors = new Dictionary<int, ERingColors> ();
			for (int j = 0; j < 3; j++)
			{
				if (int.Parse (games [i] [j]) != -1)
				{
					colors.Add (j, Util.GetERingColorByIdx (int.Parse (games [i] [j])));
				}
			}
			gameGroup.SetNew (i, colors);
		}
	}

	/// <summary>
	/// Does nothing until all three tray groups are empty, meaning the scripted piece has been
	/// placed. Each call sets up the step named by guideStep and then increments it, so afterwards
	/// guideStep is one past the step on screen. Create triggers step 0, and each successful drop
	/// in DragRing triggers the next.
	/// </summary>
	void DoGuide ()
	{
		List<RingGroup> list = playerGroup.GetAllGroups();
		if (list[0].rings.childCount != 0 || list[1].rings.childCount != 0 || list[2].rings.childCount != 0)
		{
			return;
		}

		GameConfig.forcePutIdx = Vector2.zero;

		Dictionary<int, ERingColors> dic = new Dictionary<int, ERingColors>();
		switch (GameConfig.guideStep)
		{
		// On the board, cell 4 gets a blue ring in slot 1, and tray group 1 gets blue rings in
		// slots 0 and 2. Dropping that group on cell 4 completes the blue set. The chain counter
		// restarts here.
		case 0:
			this.top_bar.SetActive (false);
            playerGroup.elimChan = 0;
            print("elimChan reset=" + playerGroup.elimChan);
			ShowEarseBtn (false);
			dic.Clear();
			dic.Add(1, ERingColors.Blue); 
			gameGroup.SetNew(4, dic); 
			dic.Clear();
			dic.Add(0, ERingColors.Blue);
			dic.Add(2, ERingColors.Blue);
			playerGroup.SetNew(1, dic); 
			break;

		// Reveals the normal HUD, mask and board dots. It adds red rings to cells 3 and 4, blue
		// rings to cell 1, and a red slot-0 ring to tray group 2, then points the hand at target 1
		// and dims the step-0 arrows.
		case 1:
			this.top_bar.SetActive (true);
			this.back_btn.gameObject.SetActive(false);
			this.mask.CreateMask ();
			game_bg.SetActive (true);
			guide_bg.SetActive (false);
			if (!DataMgr.GetFirstGuideState().Equals("true"))
			{
				this.backInGuide_btn.gameObject.SetActive (true);
			}

			dic.Clear ();
			dic.Add (0, ERingColors.Red);
			playerGroup.SetNew (2, dic);


			for (int i = 0; i < gameGroup.transform.childCount; i++)
			{
				gameGroup.transform.GetChild(i).Find("dot").gameObject.SetActive(true);
			}

			dic.Clear ();
			dic.Add(1, ERingColors.Red);
			gameGroup.SetNew(3, dic); 

			dic.Clear ();
			dic.Add(2, ERingColors.Red);
			gameGroup.SetNew(4, dic);

			dic.Clear ();
			dic.Add(1, ERingColors.Blue);
			dic.Add(2, ERingColors.Blue);
			gameGroup.SetNew(1, dic);

			hand.SetNew (1);
			this.guide_text1.gameObject.SetActive (true);
            for (int i = 0; i < guideStep0_arrows.Length; i++)
            {
				guideStep0_arrows[i].GetComponent<Image>().DOFade(230 / 255f, 0);
            }

			guideStep0_arrows [0].parent.gameObject.SetActive (false);
			break;

		// Offers a single blue slot-0 ring in tray group 1, which fits cell 1's blue slots 1 and
		// 2. It then swaps the guide text.
		case 2:
			hand.HideObject ();
			dic.Clear ();
			dic.Add(0, ERingColors.Blue);
			playerGroup.SetNew (1, dic);
			hand.SetNew (2);
			this.guide_text1.gameObject.SetActive (false);
			this.guide_text2.gameObject.SetActive (true);
			break;

		// Closes the tutorial: it restores the back button, removes the hand and mask, deals
		// ordinary trays, re-offers the erase button and records the tutorial as finished.
		case 3:
			this.back_btn.gameObject.SetActive(true);
			if (!DataMgr.GetFirstGuideState().Equals("true"))
			{
				this.backInGuide_btn.gameObject.SetActive (false);
			}
			hand.DestroyObject ();
			mask.DestroyMask ();
			playerGroup.New ();
			ShowEarseBtn (true);
			this.guide_text2.gameObject.SetActive (false);
			GameConfig.isGuiding = false;
			DataMgr.FinishGuide ();
			break;
		}

		// After step 3 guideStep becomes 4, which matches neither of DragRing's forced-drop
		// checks.
		GameConfig.guideStep++;
	}

    /// <summary>
    /// Returns false at the first non-empty tray group that fits any board cell. On a dead board,
    /// the test flag or Time mode shows the end alert, pausing the timer in Time mode. Otherwise
    /// the one unused erase is spent if the video state is "false" and erase is "true", and failing
    /// that the alert appears. Every dead case returns true, even when the erase has just freed
    /// space.
    /// </summary>
    public bool CheckDead(bool test = false)
    {
        var ggs = gameGroup.ringGroups;
        var pgs = playerGroup.ringGroups;
        for (int i = 0; i < ggs.Count; i++)
        {
            for (int j = 0; j < pgs.Length; j++)
            {
                if (pgs[j].CheckFullEmpty())
                {
                    continue;
                }
                if (ggs[i].TryPut(pgs[j]))
                {
                    //有空位放得下
                    return false;
                }
            }
        }

		if (test || GameConfig.Mode_Game.Equals(EMode.Time))
		{
			EndAlert.SetActive(true);
			if (GameConfig.Mode_Game.Equals(EMode.Time)) TimeMgr.instance.TimePause();
			return true;
		}

		if (Application.platform.Equals(RuntimePlatform.WindowsEditor))
		{
			if (DataMgr.GetVideoState().Equals("false") && DataMgr.GetEarseState() == "true") 
			{
				DataMgr.SetVideoState ("true");
				RandomElimByPlayedVideo();
			}

			else
			{
                EndAlert.SetActive(true);
			}
		}
		else
		{
			if (DataMgr.GetVideoState().Equals("false") && DataMgr.GetEarseState() == "true") 
			{
				DataMgr.SetVideoState ("true");
				RandomElimByPlayedVideo();
			}
			else
			{
			    EndAlert.SetActive(true);
			}
		}

		return true;
	}

	/// <summary>
	/// Stops further drags and shows the end alert without running ShowEndView.
	/// </summary>
	public void CloseVideo2End()
	{
		isGameover = true;
		this.EndAlert.SetActive(true);
	}

	/// <summary>
	/// Reached from the timer's game-over event and the end button. A group still held is returned
	/// to the tray first, then stored data is cleared, the best score updated and the game views
	/// replaced by EndView.
	/// </summary>
	void ShowEndView ()
	{
		if (null != movRg)
		{
			playerGroup.Reset (movRg);
		}

		isGameover = true;

		DataMgr.Clear();
		SaveBestScore(playerGroup.curScore);

        for (int i = 0; i < gameView.Length; i++)
        {
            gameView[i].gameObject.SetActive(false);
        }
        this.EndView.Show(playerGroup.curScore);
	}

    /// <summary>
    /// Each mode keeps its own key and the stored value only ever rises. A stored 120 against a
    /// score of 90 stays 120. A mode not listed here is not recorded.
    /// </summary>
    public void SaveBestScore(int curScore) 
	{
		switch(GameConfig.Mode_Game)
		{
		case EMode.Basic:
			var prevScore = PlayerPrefs.GetInt("Best_Basic", 0);
			if (curScore > prevScore)
			{
				PlayerPrefs.SetInt("Best_Basic", curScore);
			}
			break;
		case EMode.Diamond:
			prevScore = PlayerPrefs.GetInt("Best_Diamond", 0);
			if (curScore > prevScore)
			{
				PlayerPrefs.SetInt("Best_Diamond", curScore);
			}
			break;
		case EMode.Time:
			prevScore = PlayerPrefs.GetInt("Best_Time", 0);
			if (curScore > prevScore)
			{
				PlayerPrefs.SetInt("Best_Time", curScore);
			}
			break;
		case EMode.One:
			prevScore = PlayerPrefs.GetInt("Best_One", 0);
			if (curScore > prevScore)
			{
				PlayerPrefs.SetInt("Best_One", curScore);
			}
			break;
		}
	}

    #endregion

    #region Mouse Event
    List<RingGroup> gameoverRgs = new List<RingGroup>();

    /// <summary>
    /// Handles pick-up, drag and drop in one pass per frame, but only when the game is not over and
    /// no alert is flagged.
    /// </summary>
    void DragRing()
    {
        if (isGameover || isAlert)
        {
            return;
        }

        if (QTouch.TouchBegin())
        {
            Vector2 mousePos = Util.Screen2WrdPos(Input.mousePosition);
            RingGroup rg = null;
            // Picks a tray group within 0.7 world units of the touch that still holds rings. The
            // loop does not stop early, so if several qualify the last one wins. Sort layer 10
            // draws it above the board.
            for (int i = 0; i < 3; ++i)
            {
                rg = playerGroup.ringGroups[i];
                if (Vector2.Distance(mousePos, rg.transform.position) < 0.7f)
                {
                    if (rg.rings.childCount != 0)
                    {
                        movRg = rg;
                        movRing = movRg.rings;
                        movRg.SetSortLayer(10);
                    }
                }
            }
        }

        //拿起棋子
        if (QTouch.TouchIng())
        {
            if (null == movRing)
            {
                return;
            }
            // Applying MovOffset in screen space keeps the held rings offset from the touch point.
            movRing.transform.position = Util.Screen2WrdPos(Input.mousePosition + GameConfig.MovOffset);
        }

        //放下棋子(尝试放下)
        if (QTouch.TouchEnd())
        {
            if (null == movRing)
            {
                return;
            }
            Vector2 mousePos = Util.Screen2WrdPos(Input.mousePosition + GameConfig.MovOffset);
            //强制点击位置
            if ((GameConfig.guideStep == 2 && Vector2.Distance(mousePos, GameGroup.instance.ringGroups[5].transform.position) >= 0.8f) ||
                (GameConfig.guideStep == 3 && Vector2.Distance(mousePos, GameGroup.instance.ringGroups[1].transform.position) >= 0.8f))
            {
                playerGroup.Reset(movRg);
                movRg = null;
                movRing = null;
                return;
            }

            // A null cell means the drop missed the board or did not fit. Execution then falls
            // through to the reset below with no score and no save.
            RingGroup rg = gameGroup.TryPut(mousePos);
            if (null != rg)
            {
                //放下
                List<Ring> succs = rg.Put(movRg);
                bool added = false;

                // Put returns the rings actually placed, and an empty or null list is treated like
                // a miss.
                if (succs != null && succs.Count != 0)
                {
					SoundMgr.instance.PlaySound(Sound.ringPut);

                    int add = 0;
                    // Distinct colours are collected so each colour is eliminated only once per
                    // drop.
                    List<ERingColors> colorList = new List<ERingColors>();
                    for (int i = 0; i < succs.Count; i++)
                    {
                        if (!colorList.Contains(succs[i].color))
                        {
                            colorList.Add(succs[i].color);
                        }
                    }

                    for (int i = 0; i < colorList.Count; i++)
                    {
                        // elimChan rises by one per drop that clears at least one colour. A colour
                        // that clears nothing before any has cleared resets it to 0. For example,
                        // if the first colour clears nothing and the second clears, elimChan ends
                        // at 1.
                        int elimScore = gameGroup.Eliminate(rg, colorList[i]);
                        add += elimScore;
                        if (elimScore != 0)
                        {
                            if (!added)
                            {
                                this.playerGroup.elimChan++;
                                added = true;
                            }
                            if (GameConfig.Mode_Game.Equals(EMode.Time))
                            {
                                // Each clearing colour adds three seconds in Time mode.
                                TimeMgr.instance.TimeAdd(3f);
                            }
                            SoundMgr.instance.PlaySound(Sound.destroy);
							SoundMgr.instance.PlaySound(Sound.chan);
                        }
                        else
                        {
                            if (!added)
                                this.playerGroup.elimChan = 0;
                        }
                    }

                    //成功放下后
                    int newScore = playerGroup.curScore + add * this.playerGroup.elimChan;
                    // The gain is the summed elimination score times the chain, so add 30 with
                    // elimChan 2 takes 100 to 160. With no clear elimChan is 0 and the score stays
                    // the same. The tween moves curScore there over 0.35 s, while the saved score
                    // gets newScore at once.
                    DOTween.To(
                        () => { return playerGroup.curScore; },
                        x => { playerGroup.curScore = x; },
                        newScore,
                        0.35f);
                    playerGroup.RefreshColorMax();

                    // During the tutorial the next scripted step replaces the usual random deal.
                    if (GameConfig.isGuiding)
                    {
                        DoGuide();
                    }
                    else
                    {
                        playerGroup.New();
                    }
                    // Runs after the next trays are dealt so the scan sees the coming pieces. The
                    // map and score are saved whatever it returns.
                    CheckDead();
                    DataMgr.SaveMap(playerGroup, gameGroup);
                    DataMgr.SetModeCurScore(newScore);
                    // A chain of two or more spawns a "Combine X n" label that floats to world y
                    // 0.8 over 0.8 s and destroys itself.
                    if (this.playerGroup.elimChan >= 2)
                    {
                        var com_t = GameObject.Instantiate(combineT_prefab);
                        com_t.transform.SetParent(gView);
                        com_t.transform.localScale = Vector3.one;
                        com_t.GetComponent<Text>().text = "Combine X " + playerGroup.elimChan;
                        com_t.GetComponent<Text>().color = GameConfig.UI_Colors[GameConfig.Mode_Bright ? 1 : 0];
                        com_t.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                        com_t.transform.DOMoveY(0.8f, 0.8f).OnComplete(() =>
                        {
                            UnityEngine.Object.Destroy(com_t);
                        });
                    }
                }
            }
            // Runs after both successful and failed drops, then clears the drag state so the next
            // touch starts fresh.
            playerGroup.Reset(movRg);
            movRg = null;
            movRing = null;
        }
    }

    #endregion

	#region Event

	/// <summary>
	/// Called from Start. Each call adds another listener to every button.
	/// </summary>
	void BindView ()
	{
        endAlert_t.text = LangMgr.EndAlertContext;

		this.earse_btn.onClick.AddListener (() => 
		{
			// The erase is spent only when the board has at least one ring.
			if (!gameGroup.CheckAllEmpty())
			{
				RandomElimByPlayedVideo();

				AppUtils.Instance.uploadStatistic("", "使用橡皮", "", AppUtils.CLICK, "", "", "");
			}
		}
		);

		this.end_btn.onClick.AddListener (() => 
		{
			ShowEndView();

			AppUtils.Instance.uploadStatistic("", "下一局", "", AppUtils.CLICK, "", "", "");
		}
		);

        this.back_btn.onClick.AddListener(() =>
        {
            SoundMgr.instance.PlaySound(Sound.click);
            // Saves the map and score before switching to the main view, so a later Create can
            // restore this round when the mode flag is not "true".
            DataMgr.SaveMap(playerGroup, gameGroup);
            DataMgr.SetModeCurScore(playerGroup.curScore);

            for (int i = 0; i < gameView.Length; i++)
            {
                gameView[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < mainView.Length; i++)
            {
                mainView[i].gameObject.SetActive(true);
            }

            AppUtils.Instance.uploadStatistic("", "左上角返回", "", AppUtils.CLICK, "", "", "");
        });

		this.backInGuide_btn.onClick.AddListener (() => 
		{
			// Leaving the tutorial clears stored data, marks the guide finished so the next Create
			// skips it, resets the step counter and removes the tutorial visuals.
			DataMgr.Clear();
			GameConfig.isGuiding = false;
			DataMgr.FinishGuide ();
			GameConfig.guideStep = 0;
			hand.DestroyObject ();
			mask.DestroyMask ();
			this.backInGuide_btn.gameObject.SetActive (false);

            for (int i = 0; i < gameView.Length; i++)
            {
                gameView[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < mainView.Length; i++)
            {
                mainView[i].gameObject.SetActive(true);
            }

			AppUtils.Instance.uploadStatistic("", "退出引导", "", AppUtils.CLICK, "", "", "");
		}
		);
	}

	#endregion
}
