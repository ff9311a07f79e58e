/*
 * Runs a lucky-draw popup with a board of up to 16 reward cells and a normal or premium mode.
 * Show(TAB) sets the mode's labels and sprites, then asks BP2Net for the board. onLotteryBoardList
 * passes the reply to updateBoard(JSONNode), which fills each cell through setCell, starts the
 * refresh countdown and builds a shuffled cell order. A draw goes onClick_Lucky → showLotteryAlert
 * → OnClickLottery → requestLottery → CBuyManager.Lottery → onLotteryBoard → corutinePlayAnimation
 * → onRefreshUserData → PlayAnimation. Setting Lucky makes OnUpdate sweep an animation across the
 * cells and then spawn a box, whose tween calls ExitAni. ExitAni clears Lucky and unlocks the
 * buttons, and OnUpdate then returns to cycling the idle highlight through Rnd_Ani.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniPlug;
using UniPlug.Asset;
using SimpleJSON;

public partial class CLucky_Pannel : CPopupManager.CPopupBase {
    /// <summary>
    /// (int)tab is used as the row index into static_tbl_lottery_config, so NORMAL must stay 0 and
    /// PREMIUM 1; onClick_Renewal and getLotteryPrice hard-code the same 0/1 rows.
    /// </summary>
    public enum TAB
    {
        NORMAL,
        PREMIUM
    }

    /// <summary>
    /// UI references for one board cell. An active Check marks a cell as already drawn, Check2 is
    /// the idle highlight moved by Rnd_Ani, and ani is the sweep animation that OnUpdate plays
    /// while Lucky is set.
    /// </summary>
    public class ItemProduct
    {
        public GameObject root;
        public GameObject Check;
        public GameObject Check2;
        public UISprite getTitle;
        public UISprite Type;
		public PingPongUISpriteAnimationWithCallback ani;
		public UILabel Item_Name;
		public UISprite Item_Img;
		public UISprite Item_BG;
    }

	/// <summary>
	/// Set by Show and read by almost every request, both to choose "P"/"N" (or 'P'/'N') and to
	/// pick the config row.
	/// </summary>
	private TAB tab;
	/// <summary>
	/// The sweep advances when frame % limit1 == limit2, and frame is reset to 0 each time. With 3
	/// and 2, frame goes 1, 2, the step fires at 2, and so the sweep moves one cell every second
	/// frame.
	/// </summary>
	private int limit1 = 3;
	private int limit2 = 2;

	private UILabel _Time, Title, Title_Desc;
	private UIButton Btn_Renewal_Now, Btn_Close, Btn_Lucky;
	private UISprite Key_Img2, Key_Img1;
	private UILabel m_lblKeyCount;

	/// <summary>
	/// Filled in onInit with 16 entries in "Item_1".."Item_16" order, so list index n is cell n + 1
	/// in the prefab and matches the board index used by setCell.
	/// </summary>
	private List<ItemProduct> ItemList = new List<ItemProduct>();
    public GameObject Box;
    public Transform BoxPos;
    /// <summary>
    /// True from corutinePlayAnimation until ExitAni. While it is true OnUpdate runs the sweep
    /// instead of the idle highlight.
    /// </summary>
    public bool Lucky = false;

    /// <summary>
    /// DateTime.MinValue means that no countdown is running. TimeUpdate and OnUpdate only count
    /// down when the value is later than MinValue.
    /// </summary>
    private DateTime restTime = DateTime.MinValue;
    /// <summary>
    /// Draws left on the current board. It is loaded from "cnt_max" and decremented by
    /// PlayAnimation; 0 stops the idle highlight in Rnd_Ani.
    /// </summary>
    public int restCount = 0;
    /// <summary>
    /// Number of cells already drawn. setCell counts it from the server flags, and PlayAnimation
    /// raises it by one after each draw. It selects the buy_info price entry and is sent with every
    /// Lottery request.
    /// </summary>
    public int lotteryTimes = 0;

	public bool isLottery = false;

	/// <summary>
	/// The most recently constructed panel; requestReTryLottery reads restCount and lotteryTimes
	/// through it.
	/// </summary>
	public static CLucky_Pannel current;

	/// <summary>
	/// Holds the draw reply between corutinePlayAnimation and onRefreshUserData, which clears it
	/// after use.
	/// </summary>
	private JSONNode m_resultData;
	/// <summary>
	/// The reply's "resultData" array. Only element 0 is read, by onRefreshUserData and
	/// sendMessageData.
	/// </summary>
	private JSONArray m_resultArray;

    public CLucky_Pannel()
	{
		// Each construction overwrites the static current, so the last panel built is the one that
		// requestReTryLottery reads.
		Init("BP2UI/Prefabs/Lucky_Pannel");
		current = this;			
	}

	/// <summary>
	/// Caches every widget the panel uses and wires the button handlers. BoxPos is found by a
	/// scene-wide GameObject.Find, not under m_goWindow.
	/// </summary>
	protected override void onInit ()
	{
		BoxPos = GameObject.Find ("BoxPos").transform;
		Transform _Tab1 = m_goWindow.transform.Find ("01_Renewal");
		Title_Desc 				= _Tab1.Find ("Title_Desc").gameObject.GetComponent<UILabel> ();
		_Time				= _Tab1.Find ("Time").gameObject.GetComponent<UILabel> ();
		Btn_Renewal_Now		= _Tab1.Find ("Btn_Renewal_Now").gameObject.GetComponent<UIButton> ();		
        Btn_Renewal_Now.onClick.Add(new EventDelegate(onClick_Renewal));
		
		_Tab1 = m_goWindow.transform.Find ("02_BG_Box");
		// The board is fixed at 16 cells. OnUpdate (count < 16) and Show (i < 16) rely on the same
		// size.
		for(int i = 0; i < 16; ++i){
            ItemProduct _obj = new ItemProduct();
            _obj.root        = _Tab1.Find("Item_" + ( i + 1 )).gameObject;
            _obj.ani       = _Tab1.Find("Item_" + (i + 1)).Find("ANI").gameObject.GetComponent<PingPongUISpriteAnimationWithCallback>();
            _obj.Check = _Tab1.Find("Item_" + (i + 1)).Find("Frame").gameObject;
            _obj.Check2 = _Tab1.Find("Item_" + (i + 1)).Find("Frame2").gameObject;
            _obj.getTitle = _Tab1.Find("Item_" + (i + 1)).Find("Frame/Title").gameObject.GetComponent<UISprite>();
            _obj.Type = _Tab1.Find("Item_" + (i + 1)).Find("Type").gameObject.GetComponent<UISprite>();
			_obj.Item_Img = _Tab1.Find ("Item_" + (i + 1)).Find ("Item_Img").gameObject.GetComponent<UISprite> ();
			_obj.Item_BG = _Tab1.Find ("Item_" + (i + 1)).Find ("BG/Box").gameObject.GetComponent<UISprite> ();
			_obj.Item_Name = _Tab1.Find ("Item_" + (i + 1)).Find ("Item_Name").gameObject.GetComponent<UILabel> ();
			ItemList.Add (_obj);
			// Every cell starts hidden; setCell re-activates the root only for cells present in
			// the server's item list.
			_obj.root.SetActive (false);
		}
		// Clears all per-cell overlays so that no cell appears drawn or highlighted before the
		// first board arrives.
		foreach(ItemProduct i in ItemList){
			i.getTitle.spriteName = Localization.Get("txt_slot_got_");
			i.ani.gameObject.SetActive(false);
			i.Check.SetActive(false);
			i.Check2.SetActive(false);
			i.Type.gameObject.SetActive(false);
		}

		Transform _Title = m_goWindow.transform.Find ("BGPanel").Find ("Title");
		Title				= _Title.Find ("Label").GetComponent<UILabel> ();
		Btn_Close			= _Title.Find ("BtnClose").GetComponent<UIButton> ();
		Btn_Close.onClick.Add (new EventDelegate (onClickBtnCancel));


		Btn_Lucky			= m_goWindow.transform.Find ("Btn_Lucky").GetComponent<UIButton> ();
        Btn_Lucky.onClick.Add(new EventDelegate(onClick_Lucky));

		Key_Img2		= Btn_Lucky.transform.Find ("Key_Img").GetComponent<UISprite> ();
		Key_Img1		= m_goWindow.transform.Find ("KeyBox/Key_Img").GetComponent<UISprite> ();
		m_lblKeyCount	= m_goWindow.transform.Find ("KeyBox/Count").gameObject.GetComponent<UILabel> ();
		// Enables closing by the back key before base.onInit runs; Btn_Active later toggles this
		// flag during draws.
		backToClose = true;
		base.onInit ();
	}

	/// <summary>
	/// mDelta accumulates real time for the countdown. frame paces the sweep while Lucky is set,
	/// and idleFrame paces the idle highlight while it is not.
	/// </summary>
	float mDelta = 0.0f;
	int frame = 0;
	int idleFrame = 0;
	/// <summary>
	/// Sweep position. Values 0–15 animate cells, 16–34 only add delay, 35 spawns the box, and 101
	/// parks the sweep until Lucky is cleared.
	/// </summary>
	int count = 0;

	public override void OnUpdate ()
	{
		mDelta	+= RealTime.deltaTime;
		// Subtracting 0.5 instead of zeroing keeps leftover time, so TimeUpdate runs about twice
		// per second.
		if(0.5f < mDelta && restTime > DateTime.MinValue)
		{
			mDelta -= 0.5f;
			TimeUpdate();
		}

        if(Lucky)
        {
            frame++;
            if(frame % limit1 == limit2)
            {
                frame = 0;
                // Drawn cells (Check active) are skipped, so the sweep only lights cells that can
                // still be won.
                if(count < 16 && !ItemList[count].Check.activeSelf)
                {
					// Restarts the cell animation once at 100 FPS with ping-pong off and no
					// completion callback, so each step is a single pass.
					ItemList[count].ani.mFPS = 100;

                    ItemList[count].ani.gameObject.SetActive(true);
                    ItemList[count].ani.mPingPong = false;
                    ItemList[count].ani.AnimationComplete = null;
                    ItemList[count].ani.Reset();
                }
                
                // count climbs from 0 to 35, which is 36 steps or about 72 frames at the default
                // pacing; only the first 16 steps touch cells.
                if(count < 35)
                {
                    count++;
                }
                else if(count == 35)
                {
					CUniPlug.DebugLog("CLucky_Pannel::OnUpdate() - count = "+count);
					foreach(ItemProduct i in ItemList) {
						i.ani.mPingPong = false;
					}
                    // Jumping to 101 makes both count checks fail, so the box is spawned only once
                    // per draw; the idle branch resets count to 0 once Lucky is false.
                    count = 101;

					// Restores the sweep pacing to its defaults before the box animation plays.
					limit1 = 3;
					limit2 = 2;
					// Spawns the tab's box prefab under BoxPos. The tween's OnFinished callback is
					// ExitAni, which ends the draw sequence.
					if(tab == TAB.PREMIUM) {
						Box = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BP2UI/Prefabs/gold_box")) as GameObject;
						Box.transform.parent = BoxPos;
						Box.transform.localPosition = Vector3.zero;

						Box.GetComponent<Animation>().Play("gold_Box_All");
						Box.GetComponent<UITweener>().AddOnFinished(ExitAni);
					}
					else {
						Box = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BP2UI/Prefabs/nomal_box")) as GameObject;
						Box.transform.parent = BoxPos;
						Box.transform.localPosition = Vector3.zero;

						Box.GetComponent<Animation>().Play("normal_Box_All");
						Box.GetComponent<UITweener>().AddOnFinished(ExitAni);
					}
                }
            }
        }
        else
        {
            // Every 10 idle frames (idleFrame % 10 == 9) the cell animations are hidden and
            // Rnd_Ani is started to move the highlight one cell on.
            count = 0;
            idleFrame++;
			if(idleFrame % 10 == 9){
                idleFrame = 0;
                foreach (ItemProduct i in ItemList)
                {
                    i.ani.gameObject.SetActive(false);
                }
                // The coroutine runs on CPopupManager.Instance, not on this panel.
                CPopupManager.Instance.StartCoroutine(Rnd_Ani());
            }
        }

		base.OnUpdate ();
	}

	/// <summary>
	/// A permutation of 0..count−1 built by updateBoard; Rnd_Ani walks it so the highlight jumps in
	/// random order.
	/// </summary>
	int[] m_shuffledCells = null;
	int m_nHighlightPos = 0;
	/// <summary>
	/// Moves the Check2 highlight to the next undrawn cell in the shuffled m_shuffledCells order, wrapping to
	/// the front. m_nHighlightPos holds the current position in m_shuffledCells.
	/// </summary>
	IEnumerator Rnd_Ani()
	{
		yield return new WaitForSeconds (0.1f);
		// When no draws are left, the highlight is neither cleared nor moved.
		if (restCount == 0)
		{
			yield break;
		}
		if (ItemList [m_shuffledCells[m_nHighlightPos]].Check2.activeSelf) {
			ItemList [m_shuffledCells[m_nHighlightPos]].Check2.SetActive (false);
		}

		bool found = false;
		// The start position wraps modulo restCount + lotteryTimes. For example, with restCount 5,
		// lotteryTimes 3 and m_nHighlightPos 7, the search starts at (7 + 1) % 8 = 0.
		for(int i = (m_nHighlightPos + 1)%(restCount + lotteryTimes); i < m_shuffledCells.Length; ++i)
		{
			if(ItemList[m_shuffledCells[i]].Check.activeSelf == false)
			{
				m_nHighlightPos = i;
				found = true;
				break;
			}
		}

		// Second pass. It searches the positions before m_nHighlightPos. If every cell is drawn, m_nHighlightPos stays the
		// same and the check below shows nothing.
		if(found == false)
		{
			for(int i = 0; i < m_nHighlightPos; ++i)
			{
				if(ItemList[m_shuffledCells[i]].Check.activeSelf == false)
				{
					m_nHighlightPos = i;
					break;
				}
			}
		}
		// With one draw left the highlight waits an extra 0.1 seconds before it shows.
		if(restCount == 1)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// This check covers the case where every cell is drawn: m_nHighlightPos then still points
		// at a drawn cell, and no highlight is shown.
		if(ItemList[m_shuffledCells[m_nHighlightPos]].Check.activeSelf == false)
		{
			ItemList[m_shuffledCells[m_nHighlightPos]].Check2.SetActive(true);
		}
    }

	/// <summary>
	/// Prepares the panel for one mode and opens it. The board content comes later, from the
	/// LotteryBoardList callback.
	/// </summary>
	public void Show(TAB t)
	{
		// Clearing restTime first makes TimeUpdate show "00:00:00" until the new board supplies
		// limit_time.
		restTime = DateTime.MinValue;
		TimeUpdate ();
		if (t == TAB.NORMAL)
		{
			Title.text = Localization.Get ("LS_LBL_NORMAL_LUCKY");
			Key_Img2.spriteName = "icon_key_001";
			Key_Img1.spriteName = "icon_key_001";
			m_lblKeyCount.text = BP2NetUser.Instance.silverKey.ToString();
			Title_Desc.text = Localization.Get("LP_LBL_DESC1");
			// Sets the first frame and the frame-name prefix of every cell animation, E_ for
			// normal and G_ for premium, so the sweep plays the mode's frames.
			for(int i = 0; i < 16; ++i)
			{
				ItemList[i].ani.gameObject.GetComponent<UISprite>().spriteName = "E_"+(i + 1).ToString();
				ItemList[i].ani.namePrefix = "E_";
			}
		}
		else
		{						
			Title.text = Localization.Get ("LS_LBL_PREMIUM_LUCKY");
			Key_Img2.spriteName = "icon_key_002";
			Key_Img1.spriteName = "icon_key_002";
			m_lblKeyCount.text = BP2NetUser.Instance.goldKey.ToString();
			Title_Desc.text = Localization.Get("LP_LBL_DESC2");
			for(int i = 0; i < 16; ++i)
			{
				ItemList[i].ani.gameObject.GetComponent<UISprite>().spriteName = "G_"+(i + 1).ToString();
				ItemList[i].ani.namePrefix = "G_";
			}
		}
		// tab must be stored before updateBoard, which reads it to choose between "P" and "N".
		tab = t;
		updateBoard (false, true);
		this.Show ();
	}

    /// <summary>
    /// Called by the box tween's OnFinished. It removes the box, leaves the draw state and unlocks
    /// the controls, after which OnUpdate returns to the idle highlight.
    /// </summary>
    public void ExitAni()
    {
        UnityEngine.Object.Destroy(Box);
        Box = null;
        Lucky = false;

        // Restarts the idle highlight from the front of m_shuffledCells.
        m_nHighlightPos = 0;

        foreach (ItemProduct i in ItemList)
        {
            i.ani.gameObject.SetActive(false);
        }

        onPlayAnimation();
        Btn_Renewal_Now.enabled = true;
        Btn_Close.enabled = true;
        backToClose = true;

		(Btn_Lucky.GetComponent<BoxCollider> ()).enabled = true;

		// Btn_Active(true) also re-enables the Lucky button collider and backToClose, the same as
		// the lines above.
		Btn_Active (true);
    }

	/// <summary>
	/// Requests the current board for the tab. Clearing restTime first pauses the countdown, so
	/// TimeUpdate cannot fire another request while this one is pending.
	/// </summary>
	public void updateBoard(bool isForceUpdate, bool isMain = false)
	{
		restTime = DateTime.MinValue;

		if(tab == TAB.PREMIUM)
		{
			BP2Net.Instance.LotteryBoardList("P", isForceUpdate, isMain, onLotteryBoardList);
		}
		else
		{
			BP2Net.Instance.LotteryBoardList("N", isForceUpdate, isMain, onLotteryBoardList);
		}
	}

	/// <summary>
	/// A retCode of 1 is success and rebuilds the board. Gold or jewel shortages open the matching
	/// store popup; other codes are ignored here.
	/// </summary>
	void onLotteryBoardList(int retCode, JSONNode data)
	{
		if(retCode == 1)
		{
			updateBoard(data);
		}
		else if(retCode == (int)BP2Net.ERRORCODE.NOT_ENOUGH_GOLD)
		{
			CBuyManager.Instance.showStorePopup(CBuyManager.BUYTYPE.GOLD);
		}
		else if(retCode == (int)BP2Net.ERRORCODE.NOT_ENOUGH_JEWEL)
		{
			CBuyManager.Instance.showStorePopup(CBuyManager.BUYTYPE.JEWEL);
		}
	}

	/// <summary>
	/// Rebuilds the board from the server reply, recounts drawn cells, restarts the countdown and
	/// reshuffles the highlight order.
	/// </summary>
	void updateBoard(JSONNode data)
	{		
		int 	n;
		int		x;
		int		y;
		int		count;
		int		i;
        char[]  divider;
        char[]  divider2;
		string[]	displayType;
		string[]	tokens = null;

		divider = new char[]{'*', ','};
		divider2 = new char[]{'^'};
		// "display_type" is split on '*' or ',' into x (cells per row) and y (rows). For example,
		// "4*4" gives x = 4 and y = 4, up to 16 cells.
		displayType = ((string)data["display_type"]).Split(divider);
		x = int.Parse(displayType[0]);
		y = int.Parse(displayType[1]);

		// "item_list" uses the same separators, and each token holds '^'-separated fields for one
		// cell.
		tokens = ((string)data["item_list"]).Split(divider);
        // Reset here because setCell increments it for each cell the server flags as drawn.
        lotteryTimes = 0;

		int sum = 0;
		count = 0;
		i = 0;
		// Cells are filled row by row. i and count advance together, so token k goes to cell k,
		// and filling stops once the tokens run out.
		for(n = 0; n < y; ++n)
		{
			for(int m = 0; m < x; ++m)
			{
				if(count < tokens.Length)
				{
					ItemList[count].ani.gameObject.SetActive(false);
					ItemList[count].Check.SetActive(false);
					ItemList[count].Check2.SetActive(false);

					ItemList[count].Type.gameObject.SetActive(false);

					// The column and row are passed in, but setCell places the cell only by its
					// index.
					setCell(m, n, count++, tokens[i++].Split(divider2));
				}
			}
		}

        // The countdown ends limit_time seconds from now; TimeUpdate requests a new board when it
        // passes.
        restTime = DateTime.Now.AddSeconds((double)data["limit_time"].AsInt);

		restCount 	= data["cnt_max"].AsInt;
        // m_shuffledCells is sized to the board's cell count, and resized when that count changes.
        if (m_shuffledCells == null || m_shuffledCells.Length != count)
        {
            m_shuffledCells = new int[count];
            m_nHighlightPos = 0;
        }

        for (n = 0; n < count; ++n)
        {
            m_shuffledCells[n] = -1;
        }

        // Builds the permutation by rejection: draw a value in [0, count) and retry this slot
        // (n--) if an earlier slot holds it. For example, with count 3 the draws 2, 2, 0, 1 give
        // [2, 0, 1].
        for (n = 0; n < count; ++n)
        {
            m_shuffledCells[n] = UnityEngine.Random.Range(0, count);
            sum = 0;
            for (i = 0; i < n; ++i)
            {
                if (m_shuffledCells[i] == m_shuffledCells[n])
                {
                    sum = 1;
                    break;
                }
            }

            if (sum == 1)
            {
                n--;
            }
        }
	}

	/// <summary>
	/// Fills board cell m from one '^'-split token. The fields are [0] item type, [1] item index,
	/// [2] amount, [4] pet weapon (0 shot, 1 laser) and [5] drawn flag (1 = drawn); field [3] is
	/// not read.
	/// </summary>
	void setCell(int x, int y, int m, string[] tokens)
	{
        int n = 0;
		int		itemType, itemIdx, amount;

		itemType = int.Parse(tokens[0]);
		itemIdx = int.Parse(tokens[1]);
		amount = int.Parse(tokens[2]);

		n = int.Parse(tokens[4]);

		UIAtlas	ati = null;
		string sprit = string.Empty;
		string nameText = string.Empty;
		// Default image size, used by the minipet case; other cases set their own.
		int width = 92;
		int height = 109;
		JSONArray rcd = null;

		// A drawn cell is dimmed, marked with Check and counted into lotteryTimes, which later
		// selects the price entry.
		if(int.Parse(tokens[5]) == 1)
		{
			ItemList[m].Item_Img.color = new Vector4(0.2f, 0.2f, 0.2f, 0.6f);
			ItemList[m].Item_BG.color = new Vector4(0.5f, 0.5f, 0.5f, 0.4f);
			ItemList[m].Check.SetActive(true);
			ItemList[m].Check2.SetActive(false);
			lotteryTimes++;
		}
		else
		{
			ItemList[m].Item_Img.color = Vector4.one;
			ItemList[m].Item_BG.color = Vector4.one;
			ItemList[m].Check.SetActive(false);
			ItemList[m].Check2.SetActive(false);
		}
		
		// A character already at max level is shown as the tab's replacement reward instead. In
		// that case itemIdx becomes -1 and the amount comes from the lottery config.
		if(itemType == Definesure.ITEM_TYPE_CHARACTER || itemType == Definesure.ITEM_TYPE_CARD)
		{
			rcd = BP2Net.FindCharacter(itemIdx);
			BP2NetUser.Character ch = BP2NetUser.Instance.FindCharacterInInventory(rcd[0]["chIdx"].AsInt);
			// A character counts as maxed when its level equals the number of entries in its
			// "data" array; for example, 10 entries means level 10 is the top.
			if (ch != null && ch.level == rcd[0]["data"].AsArray.Count)
			{
                // 최대 레벨, 환불
				itemType = BP2Net.Instance.baseData["static_tbl_lottery_config"][(int)tab]["replaceBuyType"].AsInt;
				itemIdx = -1;
				amount = BP2Net.Instance.baseData["static_tbl_lottery_config"][(int)tab]["replaceBuyValue"].AsInt;
			}
		}
		else if(itemType == Definesure.ITEM_TYPE_PET || itemType == Definesure.ITEM_TYPE_CARD_PET)
		{
			rcd = BP2Net.FindPet(itemIdx);
			BP2NetUser.Pet pt = BP2NetUser.Instance.FindPetInInventory(rcd[0]["petIdx"].AsInt);
			if(pt != null)
            {
                // A pet weapon counts as maxed at (data count − 1) / 2. For example, 11 data
                // entries put the cap at 5 for whichever weapon field [4] names.
                if (n == 0 && pt.shotLevel == (rcd[0]["data"].AsArray.Count - 1) / 2)
                {
                    itemType = BP2Net.Instance.baseData["static_tbl_lottery_config"][(int)tab]["replaceBuyType"].AsInt;
                    itemIdx = -1;
                    amount = BP2Net.Instance.baseData["static_tbl_lottery_config"][(int)tab]["replaceBuyValue"].AsInt;
                }
                else if (n == 1 && pt.laserLevel == (rcd[0]["data"].AsArray.Count - 1) / 2)
                {
                    itemType = BP2Net.Instance.baseData["static_tbl_lottery_config"][(int)tab]["replaceBuyType"].AsInt;
                    itemIdx = -1;
                    amount = BP2Net.Instance.baseData["static_tbl_lottery_config"][(int)tab]["replaceBuyValue"].AsInt;
                }
            }
		}

		// This uses itemType after any replacement above. If the replacement type is 4, 5, 11 or 12,
		// rcd would still point to the original record.
		switch(itemType)
		{
		case Definesure.ITEM_TYPE_CHARACTER:
		case Definesure.ITEM_TYPE_CARD:	// 캐릭터
			// Character and card cells use the record found above, with the "S_" sprite prefix.
			sprit = "S_" + (string)rcd[0]["ename"];
			nameText = (string)rcd[0]["name"+BP2NetUser.Instance.LanguagePostfix];
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Char_1");
			width = 109;
			height = 95;
			break;
		case Definesure.ITEM_TYPE_PET:
		case Definesure.ITEM_TYPE_CARD_PET:	// 펫
			sprit = "S_" + (string)rcd[0]["ename"];
			nameText = (string)rcd[0]["name"+BP2NetUser.Instance.LanguagePostfix];
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Pet_1");
			width = 109;
			height = 95;
			// Only pet cells show the Type badge, chosen by weapon field [4]: 0 shows shot,
			// anything else shows laser.
			ItemList[m].Type.gameObject.SetActive(true);
			if(n == 0)
			{
				ItemList[m].Type.spriteName = "icon_text_shot";
			}
			else
			{
				ItemList[m].Type.spriteName = "icon_text_laser";
			}
			CUniPlug.DebugLog ("CLucky_Pannel::setCell() - pet name = "+nameText+", weaponType = "+n);
			break;
		case Definesure.ITEM_TYPE_MINIPET:		// 미니펫
			// Minipets look up their own record here, since the earlier lookups only cover
			// characters and pets.
			rcd = BP2Net.FindMiniPet(itemIdx);
			sprit = "H_" + (string)rcd[0]["ename"];
			nameText = (string)rcd[0]["name"+BP2NetUser.Instance.LanguagePostfix];
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Pet_1");
			width = 92;
			height = 109;
			break;
		case Definesure.ITEM_TYPE_GOLD:		// 골드
			sprit = "gift_1";
			// English puts the amount before the label ("500 Gold"); other languages put the label
			// first. The same pattern repeats below.
			if("EN".Equals(BP2NetUser.Instance.Language.ToUpper()))
			{
				nameText = amount+" "+Localization.Get("LBL_GOLD");
			}
			else
			{
				nameText = Localization.Get("LBL_GOLD")+" "+amount;
			}
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 98;
			height = 94;
			break;
		case Definesure.ITEM_TYPE_JEWEL:		// 젬
			sprit = "gift_2";
			if("EN".Equals(BP2NetUser.Instance.Language.ToUpper()))
			{
				nameText = amount+" "+Localization.Get("LBL_JEWEL");
			}
			else
			{
				nameText = Localization.Get("LBL_JEWEL")+" "+amount;
			}
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 98;
			height = 94;
			break;
		case Definesure.ITEM_TYPE_LARVA:		// 럭키 부화기
			sprit = "item_Larva03";
			if("EN".Equals(BP2NetUser.Instance.Language.ToUpper()))
			{
				nameText = amount+" "+Localization.Get("LR_LBL_LARVA");
			}
			else
			{
				nameText = Localization.Get("LR_LBL_LARVA")+" "+amount;
			}
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 98;
			height = 110;
			break;
		case Definesure.ITEM_TYPE_SPIRIT:		// 펫 정수
			sprit = "icon_jungsu_on";
			// itemIdx here is used directly as an index into static_tbl_pet.
			nameText = string.Format(Localization.Get("SS_LBL_OWN_SPIRIT"), BP2Net.Instance.baseData["static_tbl_pet"][itemIdx]["name"+BP2NetUser.Instance.LanguagePostfix]);
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 84;
			height = 109;
			break;
        case Definesure.ITEM_TYPE_ITEM:        // 부스터
            sprit = "Boost_" + itemIdx;
            // Booster ids start at 1, so the item table is indexed with itemIdx - 1.
            nameText = (string)BP2Net.Instance.baseData["static_tbl_item"][itemIdx-1]["name" + BP2NetUser.Instance.LanguagePostfix];
            ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
            width = 107;
            height = 109;
            break;
		case Definesure.ITEM_TYPE_GOLDKEY:		// 추출 열쇠 골드
			sprit = "pullout_key_gold";
			if("EN".Equals(BP2NetUser.Instance.Language.ToUpper()))
			{
				nameText = amount+" "+Localization.Get("LR_LBL_GOLDKEY");
			}
			else
			{
				nameText = Localization.Get("LR_LBL_GOLDKEY")+" "+amount;
			}
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
			width = 109;
			height = 100;
			break;
		case Definesure.ITEM_TYPE_SILVERKEY:		// 추출 열쇠 실버
			sprit = "pullout_key_silver";
			if("EN".Equals(BP2NetUser.Instance.Language.ToUpper()))
			{
				nameText = amount+" "+Localization.Get("LR_LBL_SILVERKEY");
			}
			else
			{
				nameText = Localization.Get("LR_LBL_SILVERKEY")+" "+amount;
			}
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
			width = 109;
			height = 100;
			break;
		case Definesure.ITEM_TYPE_SPECIALMATCH:		// 특수전용권
			sprit = "gift_special";
			nameText = Localization.Get("STORE_LBL_SPECIALMATCH")+" "+amount;
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
			width = 109;
			height = 50;
			break;
		case Definesure.ITEM_TYPE_PACKAGE:
			ati = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
			sprit = "gift_6";
			nameText = string.Empty;
			width = 121;
			height = 107;
			// Package names come from a linear search of static_tbl_settable by "idx"; if no entry
			// matches, the name stays empty.
			JSONNode st_rcd = BP2Net.Instance.baseData["static_tbl_settable"];
			for(int i = 0; i < st_rcd.Count; ++i)
			{
				if(st_rcd[i]["idx"].AsInt == itemIdx)
				{
					nameText = (string)st_rcd[i]["name"+BP2NetUser.Instance.LanguagePostfix];
					break;
				}
			}
			break;
		// Unknown types get an empty sprite and name, with atlas still null.
		default :
			sprit = string.Empty;
			nameText = string.Empty;
			break;
		}

		ItemList[m].Item_Img.atlas = ati;
		ItemList[m].Item_Img.spriteName = sprit;
		ItemList[m].Item_Img.width = width;
		ItemList[m].Item_Img.height = height;
		ItemList[m].Item_Name.text = nameText;

		// The cell becomes visible only once it is filled, so cells past the token count stay
		// hidden.
		ItemList[m].root.SetActive (true);
	}
    
	/// <summary>
	/// Called from OnUpdate about every 0.5 seconds. It shows the remaining time as hh:mm:ss and,
	/// once the time has passed, requests a new board.
	/// </summary>
	void TimeUpdate()
	{
		if(restTime > DateTime.MinValue)
		{
			TimeSpan ts = restTime - DateTime.Now;
			if(ts.Ticks < 0)
			{
				// updateBoard resets restTime to MinValue, so this request fires once and not on
				// every tick.
				updateBoard(false, false);
				return;
			}
			// For example, 3725 seconds left shows as "01:02:05".
			_Time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
		}
		else
		{
			_Time.text = "00:00:00";
		}
	}
    #region Message
    /// <summary>
    /// Asks the player to confirm an immediate board refresh at the configured price; the reply
    /// arrives in onForceRefreshSuccess.
    /// </summary>
    private void onClick_Renewal()
    {
        int n;
        if(tab == TAB.PREMIUM)
        {
            n = 1;
        }
        else
        {
            n = 0;
        }

		int price = BP2Net.Instance.baseData["static_tbl_lottery_config"][n]["rightNowRenewBuyValue"].AsInt;
        // A negative configured price is shown and passed as 0.
        if (price < 0)
        {
            price = 0;
        }

		// n is reused here: it now holds the buy type instead of the config row.
		n = BP2Net.Instance.baseData["static_tbl_lottery_config"][n]["rightNowRenewBuyType"].AsInt;
        string icon, msg;
        if (n == (int)CBuyManager.BUYTYPE.JEWEL)
        {
            icon = "icon_jewel";
            msg = string.Format(Localization.Get("STR_REFRESH_BOARD"), Localization.Get("LBL_JEWEL"), price);
        }
        else if (n == (int)CBuyManager.BUYTYPE.GOLD)
        {
            icon = "icon_gold";
            msg = string.Format(Localization.Get("STR_REFRESH_BOARD"), Localization.Get("LBL_GOLD"), price);
        }
        else
        {
            icon = string.Empty;
            msg = string.Empty;
        }

        CAlert alert = new CAlert();
        alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_REFRESH, icon, price);
        alert.OnHide += onForceRefreshSuccess;
        alert.Show(Localization.Get("LS_LBL_LUCKY_RENEWAL"), msg);
    }

    /// <summary>
    /// closeReason 2 is the only outcome that refreshes. It then requests the board with
    /// isForceUpdate true.
    /// </summary>
    public void onForceRefreshSuccess(CPopupManager.CPopupBase p)
    {
        if (p != null)
        {
            p.OnHide -= onForceRefreshSuccess;
            if (((CAlert)p).closeReason == 2)
            {
                restTime = DateTime.MinValue;

                if (tab == TAB.PREMIUM)
                {
                    BP2Net.Instance.LotteryBoardList("P", true, false, onLotteryBoardList);
                }
                else
                {
                    BP2Net.Instance.LotteryBoardList("N", true, false, onLotteryBoardList);
                }
            }
        }
    }

    /// <summary>
    /// If the player holds a key for the tab, the draw costs one key. Otherwise it costs gold
    /// (normal) or jewels (premium) at the price for the current draw count.
    /// </summary>
    void onClick_Lucky()
	{
		string strMent = null;
		string strIcon = null;
		int nPrice = 0;

		if (tab == TAB.PREMIUM)
		{
			if(BP2NetUser.Instance.goldKey > 0)
			{
				strMent = string.Format(Localization.Get("LA_LBL_LUCKY_DESC2"), Localization.Get("LR_LBL_GOLDKEY"));
				strIcon = "icon_key_002";
				nPrice = 1;
				showLotteryAlert(strMent, strIcon, nPrice);
			}
			else
			{
				strMent = string.Format(Localization.Get("LA_LBL_LUCKY_DESC1"), Localization.Get("LR_LBL_GOLDKEY"));
				strIcon = "icon_jewel";
                nPrice = getLotteryPrice(tab);
                showLotteryAlert(strMent, strIcon, nPrice);
			}
		}
		else
		{
			if(BP2NetUser.Instance.silverKey > 0)
			{
				strMent = string.Format(Localization.Get("LA_LBL_LUCKY_DESC2"), Localization.Get("LR_LBL_SILVERKEY"));
				strIcon = "icon_key_001";
				nPrice = 1;
                showLotteryAlert(strMent, strIcon, nPrice);
            }
			else
			{
				strMent = string.Format(Localization.Get("LA_LBL_LUCKY_DESC1"), Localization.Get("LR_LBL_SILVERKEY"));
				strIcon = "icon_gold";
                nPrice = getLotteryPrice(tab);
                showLotteryAlert(strMent, strIcon, nPrice);
			}
		}
	}

	/// <summary>
	/// The icon string selects the payment path. An icon containing "key" keeps the alert alive so
	/// requestLottery can play the key effect and hide it. Any other icon stores the currency type
	/// and amount as extras for OnClickLottery.
	/// </summary>
	public void showLotteryAlert (string strMent, string strIcon, int nPrice)
	{
		string pTitle;
		if (tab == TAB.PREMIUM)
		{
			pTitle = Localization.Get("LS_LBL_PREMIUM_LUCKY");
		}
		else
		{			
			pTitle = Localization.Get("LS_LBL_NORMAL_LUCKY");
		}

		CAlert alert = new CAlert();
		alert.OnSuccess += OnClickLottery;
		if(strIcon.Contains("key"))
		{
			alert.setHandlerNotDestroy(true);
		}
        else
        {
			CBuyManager.BUYTYPE type;
			// "icon_gold" maps to GOLD; any other non-key icon, such as "icon_jewel", maps to
			// JEWEL.
			if(strIcon.Contains("gold"))
			{
				type = CBuyManager.BUYTYPE.GOLD;
			}
			else
			{
				type = CBuyManager.BUYTYPE.JEWEL;
			}
			alert.setExtra("type", (int)type);
			alert.setExtra("amount", nPrice);
		}
		alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_LOTTERY, strIcon, nPrice);
		alert.Show(pTitle, strMent);
		alert = null;
	}

    /// <summary>
    /// "buy_info" is a ','-separated list with one entry per draw, and each entry is '^'-separated
    /// with the price in field 2. For example, "a^b^100,a^b^150" with lotteryTimes 1 gives 150.
    /// </summary>
    public int getLotteryPrice(TAB selTab)
    {
        int nPrice = 0;
        char[]  divider = new char[]{','};
		char[]	divider2 = new char[]{'^'};
		string[]	tokens = null;
		string[]	tokens2;
        if(selTab == TAB.PREMIUM)
        {
            tokens = ((string)BP2Net.Instance.baseData["static_tbl_lottery_config"][1]["buy_info"]).Split(divider);
        }
        else
        {
			tokens = ((string)BP2Net.Instance.baseData["static_tbl_lottery_config"][0]["buy_info"]).Split(divider);
        }
        tokens2 = tokens[lotteryTimes].Split(divider2);
        nPrice = System.Convert.ToInt32(tokens2[2]);

        return nPrice;
    }

    /// <summary>
    /// Locks the controls, then takes one of two paths. Extras present means a currency draw, which
    /// checks funds first. Extras absent means a key draw, which passes the popup on for the key
    /// effect.
    /// </summary>
    public void OnClickLottery(CAlert popup)
	{
		popup.OnSuccess -= OnClickLottery;
		Btn_Active (false);

		object oType = popup.getExtra("type");
		if(oType != null)
        {
			int price_type = (int)oType;
			int price = (int)popup.getExtra("amount");
			CPopupManager.Instance.StartCoroutine(onCheckEnoughAsset(price_type, price));
        }
        else
        {
            CUniPlug.DebugLog("CLucky_Pannel::OnClickLottery() - 뽑기 클릭시 : 열쇠로 뽑기");
			CPopupManager.Instance.StartCoroutine(requestLottery(popup));
        }
	}

	/// <summary>
	/// After a 0.3-second wait the controls are unlocked before the funds check, so they stay
	/// usable if the check fails. If it passes they are locked again and the draw is requested
	/// without a popup.
	/// </summary>
	IEnumerator onCheckEnoughAsset(int buyType, int nPrice)
	{
		yield return new WaitForSeconds(0.3f);
		Btn_Active (true);
		if(CBuyManager.Instance.checkEnoughAsset((CBuyManager.BUYTYPE)buyType, nPrice))
		{
			Btn_Active (false);
			CPopupManager.Instance.StartCoroutine(requestLottery(null));
		}
    }

    /// <summary>
    /// Starts another draw without the first confirmation. With no draws left it shows a count-over
    /// notice that reloads the board when closed. With a key it calls Lottery directly, skipping
    /// the key effect; without one it shows the same currency prompt as onClick_Lucky.
    /// </summary>
    public void requestReTryLottery()
    {
        CUniPlug.DebugLog("CLucky_Pannel::requestReTryLottery() - 한번 더 뽑기!!!!!!!!!!");
        string strMent = null;
        string strIcon = null;
        int nPrice = 0;

        if (current.restCount <= 0)
        {
            CAlert alert = CPopupManager.Instance.CreateAlert();
            alert.OnHide += onHideCloseRefresh;
            alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("STR_COUNT_OVER"));
        }
        else if (tab == CLucky_Pannel.TAB.NORMAL)
        {
            CUniPlug.DebugLog("CLucky_Pannel::requestReTryLottery() ---------BP2NetUser.Instance.silverKey : " + BP2NetUser.Instance.silverKey);
            if (BP2NetUser.Instance.silverKey > 0)
            {
                CBuyManager.Instance.Lottery('N', current.lotteryTimes, onLotteryBoard);
            }
            else
            {
                strMent = string.Format(Localization.Get("LA_LBL_LUCKY_DESC1"), Localization.Get("LR_LBL_SILVERKEY"));
                strIcon = "icon_gold";
                nPrice = current.getLotteryPrice(TAB.NORMAL);
                showLotteryAlert(strMent, strIcon, nPrice);
            }
        }
        else if (tab == CLucky_Pannel.TAB.PREMIUM)
        {
            CUniPlug.DebugLog("CLucky_Pannel::requestReTryLottery() ------ BP2NetUser.Instance.goldKey : " + BP2NetUser.Instance.goldKey);
            if (BP2NetUser.Instance.goldKey > 0)
            {
                CBuyManager.Instance.Lottery('P', current.lotteryTimes, onLotteryBoard);
            }
            else
            {
                strMent = string.Format(Localization.Get("LA_LBL_LUCKY_DESC1"), Localization.Get("LR_LBL_GOLDKEY"));
                strIcon = "icon_jewel";
                nPrice = current.getLotteryPrice(TAB.PREMIUM);
                showLotteryAlert(strMent, strIcon, nPrice);
            }
        }
    }

    /// <summary>
    /// With no draws left it shows the count-over notice; otherwise it reloads the board and clears
    /// all cell overlays until the reply arrives.
    /// </summary>
    private void onHideCheckRefresh(CPopupManager.CPopupBase p)
    {
        p.OnHide -= onHideCheckRefresh;

        if (restCount == 0)
        {
            CAlert alert = CPopupManager.Instance.CreateAlert();
            alert.OnHide += onHideCloseRefresh;
            alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("STR_COUNT_OVER"));
        }
        else
        {
            updateBoard(false);
            foreach (ItemProduct i in ItemList)
            {
                i.ani.gameObject.SetActive(false);
                i.Check.SetActive(false);
                i.Check2.SetActive(false);
                i.Type.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reloads the board after the count-over notice closes and clears all cell overlays until
    /// setCell redraws them.
    /// </summary>
    private void onHideCloseRefresh(CPopupManager.CPopupBase p)
    {
        p.OnHide -= onHideCloseRefresh;
        updateBoard(false);

        foreach (ItemProduct i in ItemList)
        {
            i.ani.gameObject.SetActive(false);
            i.Check.SetActive(false);
            i.Check2.SetActive(false);
            i.Type.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Blocks closing the alert and the panel, then shows the gold or silver key effect for 1.5
    /// seconds, chosen by the OK button's icon sprite.
    /// </summary>
    IEnumerator keyAnimation(CAlert popup)
    {
        CUniPlug.DebugLog("CLucky_Pannel::keyAnimation() - ###### keyAnimation ########");
        if (popup == null)
        {
            yield return null;
        }

        popup.btnClose.GetComponent<BoxCollider>().enabled = false;
        popup.backToClose = false;
        Btn_Active(false);

        if (popup.m_goBtnOkIcon.transform.Find("Icon").GetComponent<UISprite>().spriteName == "icon_key_002")
        {
            popup.m_goBtnOkIcon.transform.Find("Effect_GoldKey").gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            popup.m_goBtnOkIcon.transform.Find("Effect_GoldKey").gameObject.SetActive(false);
        }
        else
        {
            popup.m_goBtnOkIcon.transform.Find("Effect_SilverKey").gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            popup.m_goBtnOkIcon.transform.Find("Effect_SilverKey").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For a key draw it first waits for the key effect and hides the alert. It then clears any
    /// previous result and sends the draw request with the current lotteryTimes.
    /// </summary>
    IEnumerator requestLottery(CAlert popup)
    {
        CUniPlug.DebugLog("CLucky_Pannel::requestLottery() - 뽑기 요청!!!!!!!!!!");
			Btn_Active (false);
        if(popup != null)
        {
            yield return CPopupManager.Instance.StartCoroutine(keyAnimation(popup));
            popup.Hide();
        }
        else
        {
            yield return null;
        }

        m_resultData = null;

        if(tab == TAB.PREMIUM)
        {
            CUniPlug.DebugLog("CLucky_Pannel::requestLottery() - 프리미엄 뽑기 : "+lotteryTimes);
            CBuyManager.Instance.Lottery('P', lotteryTimes, onLotteryBoard);
        }
        else
        {
            CUniPlug.DebugLog("CLucky_Pannel::requestLottery() - 일반 뽑기 : "+lotteryTimes);
            CBuyManager.Instance.Lottery('N', lotteryTimes, onLotteryBoard);
        }
    }

    /// <summary>
    /// On success the result animation starts; any other code is shown as an error alert.
    /// </summary>
    void onLotteryBoard(int retCode, JSONNode data)
    {
        if (retCode == 1)
        {
            CPopupManager.Instance.StartCoroutine(corutinePlayAnimation(data));
        }
        else
        {
            CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
        }
    }
    #endregion
    /// <summary>
    /// The Lucky button is locked through its BoxCollider, while the renewal and close buttons use
    /// UIButton.enabled; backToClose controls closing by the back key.
    /// </summary>
    private void Btn_Active(bool b)
	{
		(Btn_Lucky.GetComponent<BoxCollider> ()).enabled = b;
		Btn_Renewal_Now.enabled 	= b;
		Btn_Close.enabled 			= b;
		backToClose					= b;
	}


    /// <summary>
    /// After a 0.1-second delay it stores the result and refreshes user data, whose callback
    /// applies it. Lucky is set at once, so the sweep runs while the refresh is pending.
    /// </summary>
    public IEnumerator corutinePlayAnimation(JSONNode resultdata)
    {
		yield return new WaitForSeconds (0.1f);
		if (resultdata != null)
		{
			m_resultData = resultdata;
			BP2Net.Instance.RefreshUserData(-1, onRefreshUserData);
		}
		Lucky = true;
    }

    /// <summary>
    /// The order here matters. PlayAnimation fills m_resultArray from m_resultData, and the itemType
    /// check below reads m_resultArray, so it must run after PlayAnimation.
    /// </summary>
    void onRefreshUserData(int retCode)
    {
        if (retCode == 1)
        {
			PlayAnimation(tab == TAB.PREMIUM, m_resultData);
			// Only character, pet and minipet results are forwarded, and only while the shop and
			// its parent exist.
			if (m_resultArray [0] ["itemType"].AsInt == Definesure.ITEM_TYPE_CHARACTER || m_resultArray [0] ["itemType"].AsInt == Definesure.ITEM_TYPE_PET || m_resultArray [0] ["itemType"].AsInt == Definesure.ITEM_TYPE_MINIPET)
			{
				if (CShop.current != null && CShop.current.m_Parent != null)
				{
					sendMessageData();
				}
			}
			m_resultData = null;
        }
    }

	/// <summary>
	/// Packs eight integer fields of the first result and delivers them to the shop parent's
	/// "UpdateManager" handler through Unity's SendMessage.
	/// </summary>
	private void sendMessageData () {
		Dictionary<string, int> map = new Dictionary<string, int> ();
		map.Add ("itemType", m_resultArray [0] ["itemType"].AsInt);
		map.Add ("itemIdx", m_resultArray [0] ["itemIdx"].AsInt);
		map.Add ("isNew", m_resultArray [0] ["isNew"].AsInt);
		map.Add ("beLevel", m_resultArray [0] ["beLevel"].AsInt);
		map.Add ("afLevel", m_resultArray [0] ["afLevel"].AsInt);
		map.Add ("weaponType", m_resultArray [0] ["weaponType"].AsInt);
		map.Add ("beWeaponLevel", m_resultArray [0] ["beWeaponLevel"].AsInt);
		map.Add ("afWeaponLevel", m_resultArray [0] ["afWeaponLevel"].AsInt);
		CShop.current.m_Parent.SendMessage ("UpdateManager", map);
	}

    private void onClickBtnCancel()
    {
        Hide();
    }

	/// <summary>
	/// Clears isLottery and, if the shop is open, refreshes its ticket count before the base hide
	/// runs.
	/// </summary>
	protected override void onHide ()
	{
		isLottery = false;

		if(CShop.current != null)
		{
			CShop.current.UpdateTicketCount();
		}
		base.onHide ();
	}

    /// <summary>
    /// Local bookkeeping after a successful draw. One draw fewer remains and lotteryTimes moves to
    /// the next price entry without a board reload. The key label is taken from the user data
    /// refreshed just before this call.
    /// </summary>
    public void PlayAnimation(bool isPremium, JSONNode data)
    {
		restCount--;
		lotteryTimes++;

		UniPlug.CUniPlug.DebugLog ((string)data);
		m_resultArray = data ["resultData"].AsArray;

		if(tab == CLucky_Pannel.TAB.NORMAL)
		{
			m_lblKeyCount.text = BP2NetUser.Instance.silverKey.ToString();
		}
		else
		{
			m_lblKeyCount.text = BP2NetUser.Instance.goldKey.ToString();
		}
    }
}
