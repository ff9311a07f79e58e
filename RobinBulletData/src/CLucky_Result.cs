/*
 * Shows the result popup after a lottery draw. Show reads the server result's itemType and isNew
 * fields, turns on one of six child panels, and fills it. Characters, pets and mini-pets are
 * filled from the record found by itemIdx; currencies and keys are filled from the amount fields.
 * A character or pet upgrade plays the material card animation, and chained finish callbacks then
 * hide that card, write the after-level values, raise the success banner after a 0.7 second
 * coroutine and finally play the current card animation. The static current points at the live
 * instance from construction until onHide, and a CManagement passed to Show has its fighter hidden
 * while the popup is up and shown again on hide.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using UniPlug;
using System;

public class CLucky_Result : CPopupManager.CPopupBase
{
	
	/// <summary>
	/// Manager whose fighter is hidden while this popup shows. Only the three-argument Show sets it
	/// and the two-argument Show clears it; onHide reads it to show the fighter again.
	/// </summary>
	public 					CManagement							m_pManagement;
	/// <summary>
	/// Effect object that onInit turns off; only the character and pet upgrade branches of Show
	/// turn it back on.
	/// </summary>
	private					GameObject							_Effect;
	public enum TAB {CAHR_NEW, PET_NEW, CHAR_UPGRADE, PET_UPGRADE, MPET, ETC};

	/// <summary>
	/// Most recently constructed popup; the constructor sets it and onHide clears it, so code
	/// reaching it after hide sees null.
	/// </summary>
	public static			CLucky_Result			current = null;
	private UILabel 										Title;
	private UIButton 										Btn_Close;
	
	private GameObject										Char_New;
	private GameObject 										Char_Upgrade;
	private GameObject										Pet_New;
	private GameObject 										Pet_Upgrade;
	private GameObject										mPet;
	private GameObject										etc;

	/// <summary>
	/// Character level after the upgrade, kept from Show so Current_EndTween can fetch the
	/// after-level stats later; it is a 1-based level, so level 3 reads data[2].
	/// </summary>
	private int												Lv_CharAfter;
	/// <summary>
	/// Weapon level after a pet upgrade, shown on the next-level label with a Lv prefix.
	/// </summary>
	private int												Lv_PetWeapon;
	/// <summary>
	/// Weapon type from the result: 0 and 1 pick the shot or laser icon in Current_EndTween, and 2
	/// makes Show hide the weapon box.
	/// </summary>
	private int												PetWeapon_Type;
	/*** New Character ***/
	private UISprite										Char_Img;
	private UILabel											Char_Name;
	private UILabel											Char_Desc;
	private UIProgressBar									Bomb_Progress;
	private	UILabel											Bomb_Count;
	private UIProgressBar									HP_Progress;
	private	UILabel											HP_Count;
	private UIProgressBar									Skill_Progress;
	private	UILabel											Skill_Count;
	
	/*** New Pet ***/
	private UISprite										Pet_Img;
	private UILabel											Pet_Name;
	private UILabel											Pet_Desc;

	/*** New MiniPet ***/
	private	UISprite 										mPet_Img;
	private UISprite 										mPet_BG;
	private UILabel											mPet_Name;
	private UILabel											mPet_Desc;
	
	/*** New Item ***/
	private UISprite										etc_Img;
	private UILabel											etc_mLb;
	private UILabel											etc_Num;
	private UILabel											etc_Desc;
	
	private UILabel											uChar_Desc;
	private UITweener										uChar_Card_Material;
	private Animation 										Card_Current_Char;
	private Animation										Card_M_Char;
	
	private GameObject										Success_Char;
	
	/*** Upgrade Character ***/
	private UISprite 										uChar_Img;
	private UILabel											uChar_Name;
	private UILabel 										uChar_Level_N;
	private UILabel											uChar_Level_C;
	
	private UIProgressBar									uBomb_Progress;
	private	UILabel											uBomb_Count;
	private UIProgressBar									uHP_Progress;
	private	UILabel											uHP_Count;
	private UIProgressBar									uSkill_Progress;
	private	UILabel											uSkill_Count;

	private UISprite										uChar_Img_M;

	/*** Upgrade Pet ***/
	private UILabel											uPet_Desc;
	private UITweener										uPet_Card_Material;
	private Animation 										Card_Current_Pet;
	private Animation										Card_M_Pet;
	
	private GameObject										Success_Pet;
	
	private UISprite 										uPet_Img;
	private UILabel											uPet_Name;
	private UILabel 										uPet_Level;
	private UILabel 										uPet_Level_N;
	private UILabel											uPet_Level_C;
	private UISprite										uPet_Weapon;
	private UISprite 										uPet_Img_M;
	private UILabel											uPet_Name_M;
	private UILabel 										uPet_Level_M;
	
	/// <summary>
	/// True from the finish of the material card tween until the finish of the success banner
	/// tween; while it is true, a close also stops the coroutines on the popup manager so
	/// End_Effect cannot fire after hide.
	/// </summary>
	private bool											m_bEndTween;
	/// <summary>
	/// Records found in Show for the drawn character, pet or mini-pet, read at element 0.
	/// Current_EndTween reads it again after the animation, so it must stay set until the upgrade
	/// sequence ends.
	/// </summary>
	private JSONArray										arr;
	
	/// <summary>
	/// Sets this instance as current, then passes the prefab path to Init from the popup base
	/// class.
	/// </summary>
	public CLucky_Result () { current = this; Init("BP2UI/Prefabs/Lucky_Result"); }

	/// <summary>
	/// Caches every label, sprite, bar and animation by its child path under the window and wires
	/// the finish callbacks. If a path is missing from the prefab, Find returns null and the next
	/// GetComponent or gameObject access throws.
	/// </summary>
	protected override void onInit()
	{
		_Effect										= m_goWindow.transform.Find("_Effect").gameObject;
		_Effect.SetActive(false);
		
		Transform trm								= m_goWindow.transform;
		Title 										= trm.Find("Title/Label").GetComponent<UILabel>();
		// The confirm button closes through onClickBtnCancel but stays disabled until onShow
		// enables it.
		Btn_Close 									= trm.Find("Btn_Confirm").GetComponent<UIButton>();
		Btn_Close.AddOnClickOneshot(onClickBtnCancel);
		Btn_Close.enabled							= false;
		
		// The six result panels; each branch of Show turns on at most one of them.
		Char_New 									= trm.Find("Char_New").gameObject;
		Char_Upgrade 								= trm.Find("Char_Upgrade").gameObject;
		Pet_New 									= trm.Find("Pet_New").gameObject;
		Pet_Upgrade 								= trm.Find("Pet_Upgrade").gameObject;
		mPet 										= trm.Find("mPet").gameObject;
		etc 										= trm.Find("etc").gameObject;

		/***** New Character *****/
		Char_Img 									= Char_New.transform.Find("Char_Img").GetComponent<UISprite>();
		Char_Name 									= Char_New.transform.Find("Char_Name").GetComponent<UILabel>();
		Char_Desc 									= Char_New.transform.Find("Char_Desc").GetComponent<UILabel>();
		// trm now points at the ability box, so the lookups below are relative to it and not to
		// the window.
		trm 										= Char_New.transform.Find("AbilityBox");
		Bomb_Progress 								= trm.Find("Bomb/Progress").GetComponent<UIProgressBar>();
		Bomb_Count 									= trm.Find("Bomb/Count").GetComponent<UILabel>();
		HP_Progress 								= trm.Find("HP/Progress").GetComponent<UIProgressBar>();
		HP_Count 									= trm.Find("HP/Count").GetComponent<UILabel>();
		Skill_Progress 								= trm.Find("Skill/Progress").GetComponent<UIProgressBar>();
		Skill_Count 								= trm.Find("Skill/Count").GetComponent<UILabel>();
		
		/***** New Pet *****/
		Pet_Img 									= Pet_New.transform.Find("Pet_Img").GetComponent<UISprite>();
		Pet_Name 									= Pet_New.transform.Find("Pet_Name").GetComponent<UILabel>();
		Pet_Desc 									= Pet_New.transform.Find("Pet_Desc").GetComponent<UILabel>();

		/***** New MiniPet *****/
		mPet_Img									= mPet.transform.Find("mPet_Img").GetComponent<UISprite>();
		mPet_BG										= mPet.transform.Find("BG").GetComponent<UISprite>();
		mPet_Name 									= mPet.transform.Find("mPet_Name").GetComponent<UILabel>();
		mPet_Desc 									= mPet.transform.Find("mPet_Desc").GetComponent<UILabel>();
		
		/***** New Item *****/
		etc_Img 									= etc.transform.Find("etc_Img").GetComponent<UISprite>();
		etc_mLb										= etc.transform.Find("etc_mLb").GetComponent<UILabel>();
		etc_Num 									= etc.transform.Find("etc_Num").GetComponent<UILabel>();
		etc_Desc 									= etc.transform.Find("etc_Desc").GetComponent<UILabel>();
	
		/***** Upgrade Character *****/
		
		Card_Current_Char 							= Char_Upgrade.transform.Find("Card_Current").GetComponent<Animation>();
		Card_M_Char 								= Char_Upgrade.transform.Find("Card_Material").GetComponent<Animation>();
		uChar_Desc 									= Char_Upgrade.transform.Find("Char_Desc").GetComponent<UILabel>();
		
		uChar_Card_Material 						= Char_Upgrade.transform.Find("Card_Material").GetComponent<UITweener>();
		// The finish of the material card tween starts the upgrade sequence in Current_EndTween.
		uChar_Card_Material.AddOnFinishedOneshot(Current_EndTween);

		Success_Char								= Char_Upgrade.transform.Find("Success_Char").gameObject;
		// Both success banners use the same localized sprite name for their title.
		Success_Char.transform.Find("Title").GetComponent<UISprite>().spriteName = Localization.Get("txt_icon_success_");
		// The finish of the success banner tween drives the last step, Current_EndTween2.
		Success_Char.GetComponent<UITweener>().AddOnFinishedOneshot(Current_EndTween2);
		
		uChar_Img 									= Char_Upgrade.transform.Find("Card_Current/Char_Img").GetComponent<UISprite>();
		uChar_Name 									= Char_Upgrade.transform.Find("Card_Current/Char_Name").GetComponent<UILabel>();
		trm 										= Char_Upgrade.transform.Find("Card_Current/AbilityBox");
		uBomb_Progress 								= trm.Find("Bomb/Progress").GetComponent<UIProgressBar>();
		uBomb_Count 								= trm.Find("Bomb/Count").GetComponent<UILabel>();
		uHP_Progress 								= trm.Find("HP/Progress").GetComponent<UIProgressBar>();
		uHP_Count 									= trm.Find("HP/Count").GetComponent<UILabel>();
		uSkill_Progress 							= trm.Find("Skill/Progress").GetComponent<UIProgressBar>();
		uSkill_Count 								= trm.Find("Skill/Count").GetComponent<UILabel>();
		// The level labels live inside the ability box, so they are found through trm.
		uChar_Level_N								= trm.Find("Next_Level").GetComponent<UILabel>();
		uChar_Level_C								= trm.Find("Current_Level").GetComponent<UILabel>();
		
		uChar_Img_M									= Char_Upgrade.transform.Find("Card_Material/Char_Img").GetComponent<UISprite>();

		/***** Upgrade Pet *****/
		Card_Current_Pet 							= Pet_Upgrade.transform.Find("Card_Current").GetComponent<Animation>();
		Card_M_Pet 									= Pet_Upgrade.transform.Find("Card_Material").GetComponent<Animation>();

		Success_Pet									= Pet_Upgrade.transform.Find("Success_Pet").gameObject;
		Success_Pet.transform.Find("Title").GetComponent<UISprite>().spriteName = Localization.Get("txt_icon_success_");
		Success_Pet.GetComponent<UITweener>().AddOnFinishedOneshot(Current_EndTween2);

		uPet_Desc 									= Pet_Upgrade.transform.Find("Pet_Desc").GetComponent<UILabel>();
		
		uPet_Card_Material 							= Pet_Upgrade.transform.Find("Card_Material").GetComponent<UITweener>();
		// Pet upgrades share Current_EndTween with characters; that method tells them apart by
		// which panel is active.
		uPet_Card_Material.AddOnFinishedOneshot(Current_EndTween);
		
		uPet_Weapon									= Pet_Upgrade.transform.Find("Card_Current/WeaponBox/Missile").GetComponent<UISprite>();
		uPet_Img 									= Pet_Upgrade.transform.Find("Card_Current/Pet_Img").GetComponent<UISprite>();
		uPet_Name 									= Pet_Upgrade.transform.Find("Card_Current/Pet_Name").GetComponent<UILabel>();
		uPet_Level									= Pet_Upgrade.transform.Find("Card_Current/Level").GetComponent<UILabel>();
		uPet_Level_N								= Pet_Upgrade.transform.Find("Card_Current/WeaponBox/Next_Level").GetComponent<UILabel>();
		uPet_Level_C								= Pet_Upgrade.transform.Find("Card_Current/WeaponBox/Current_Level").GetComponent<UILabel>();
		
		uPet_Img_M 									= Pet_Upgrade.transform.Find("Card_Material/Pet_Img").GetComponent<UISprite>();
		
		uPet_Name_M									= Pet_Upgrade.transform.Find("Card_Material/Pet_Name").GetComponent<UILabel>();
		// The material card's level label is a child of its name label, not of the card itself.
		uPet_Level_M								= uPet_Name_M.transform.Find("Level").GetComponent<UILabel>();
		
		backToClose = true;
		
		base.onInit();
	}

	/// <summary>
	/// Runs when a material card tween finishes. It marks the sequence as running and schedules the
	/// success banner, then hides the material card. For a character it switches the stats to the
	/// after-upgrade row; for a pet it sets the weapon icon from PetWeapon_Type.
	/// </summary>
	private void Current_EndTween()
	{
		m_bEndTween						= true;

		// Started on the popup manager rather than on this popup, so onClickBtnCancel has to stop
		// it through the manager.
		CPopupManager.Instance.StartCoroutine(End_Effect());
		
		if(Char_Upgrade.activeSelf)
		{
			uChar_Card_Material.gameObject.SetActive(false);
			
			// Replaces the beLevel row written in Show with the afLevel row; with afLevel 4 this
			// reads data[3], so afLevel must be at least 1.
			uBomb_Count.text							= arr[0]["data"][Lv_CharAfter-1]["bomb"];
			uHP_Count.text								= arr[0]["data"][Lv_CharAfter-1]["hp"];
			uSkill_Count.text							= arr[0]["data"][Lv_CharAfter-1]["skill"];
			
			// Stats are percentages: a bomb value of 45 gives a bar value of 0.45.
			uBomb_Progress.value						= arr[0]["data"][Lv_CharAfter-1]["bomb"].AsFloat * 0.01f;
			uHP_Progress.value							= arr[0]["data"][Lv_CharAfter-1]["hp"].AsFloat * 0.01f;
			uSkill_Progress.value						= arr[0]["data"][Lv_CharAfter-1]["skill"].AsFloat * 0.01f;
			
			CUniPlug.DebugLog("Bomb_Progress.value = " + Bomb_Progress.value);
			CUniPlug.DebugLog("HP_Progress.value = " + HP_Progress.value);
			CUniPlug.DebugLog("Skill_Progress.value = " + Skill_Progress.value);
		}
		else if(Pet_Upgrade.activeSelf)
		{
			uPet_Card_Material.gameObject.SetActive(false);
			
			if(PetWeapon_Type == 0)
			{
				uPet_Weapon.spriteName							= "icon_shot_02";
			}
			else if(PetWeapon_Type == 1)
			{
				uPet_Weapon.spriteName							= "icon_laser_02";
			}
			else if(PetWeapon_Type == 2)
			{
			}
		}
	}
	
	/// <summary>
	/// Waits 0.7 seconds, then shows the success banner for the upgrade panel. Whenever the
	/// character panel is inactive, the pet banner is chosen. The null checks use Unity's
	/// overloaded equality, so objects destroyed during the wait are skipped.
	/// </summary>
	private IEnumerator End_Effect()
	{
		yield return new WaitForSeconds(0.7f);

		if(Char_Upgrade != null)
		{
			if(Char_Upgrade.activeSelf)
			{
				if(Success_Char != null)
				{
					Success_Char.SetActive(true);
				}
				
			}
			else
			{
				if(Success_Pet != null)
				{
					Success_Pet.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs when a success banner tween finishes. It turns off the material card animation
	/// component and plays the current card animation of the active panel. It then clears
	/// m_bEndTween, because no coroutine is pending any more.
	/// </summary>
	private void Current_EndTween2()
	{
		if(Char_Upgrade.activeSelf)
		{
			CUniPlug.DebugLog("캐릭터~~~~~~~~~~");
			Card_M_Char.enabled					= false;
			Card_Current_Char.Play();
		}
		else
		{
			CUniPlug.DebugLog("펫~~~~~~~~~~");
			Card_M_Pet.enabled					= false;
			Card_Current_Pet.Play();
		}
		
		m_bEndTween							= false;
	}
	
	/// <summary>
	/// Asks the lottery panel for another draw, then hides this popup. If the user still holds the
	/// key for the lottery type (silver for N, gold for P), it waits 1.5 seconds first; otherwise
	/// the request goes out at once.
	/// </summary>
	IEnumerator KeyAni()
	{
		if((CBuyManager.Instance.lotteryType == "N") && (BP2NetUser.Instance.silverKey > 0))
		{
			yield return new WaitForSeconds(1.5f);
			
			CLucky_Pannel.current.requestReTryLottery();
			
			Hide();
		}
		else if((CBuyManager.Instance.lotteryType == "P") && (BP2NetUser.Instance.goldKey > 0))
		{
			yield return new WaitForSeconds(1.5f);
			
			CLucky_Pannel.current.requestReTryLottery();
			
			Hide();
		}
		else
		{
			CLucky_Pannel.current.requestReTryLottery();
			
			Hide();
		}
	}
	
	/// <summary>
	/// Sets again on the current manager (onClickBtnCancel clears it) and hides its fighter. It
	/// then runs KeyAni as a coroutine on the popup manager, where onClickBtnCancel can stop it.
	/// </summary>
	void OnClick_Again()
	{
		if(CManagement.current != null)
		{
			CManagement.current.again							= true;
			CManagement.current.HideFighter();
		}
		
		CPopupManager.Instance.StartCoroutine(KeyAni());
	}

	/// <summary>
	/// Fills and shows the popup through the two-argument overload, then records the manager. The
	/// assignment must come after the call, because that overload resets m_pManagement to null.
	/// </summary>
	public void Show(TAB t, SimpleJSON.JSONNode result, CManagement pManagement)
	{
		Show(t, result);
		m_pManagement						= pManagement;
		if(m_pManagement != null)
		{
			m_pManagement.HideFighter();
		}
	}
	
	/// <summary>
	/// Chooses the panel by the result's itemType. Character and pet results fetch their record by
	/// itemIdx and check isNew: 0 selects the new-card panel and any other value selects the
	/// upgrade panel with its animation. Currency and key results show afAmount minus beAmount. The
	/// base Show runs last, after the panel is filled.
	/// </summary>
	public void Show(TAB t, SimpleJSON.JSONNode result)
	{
		m_pManagement				= null;

		int 											gainedAmount;

		switch(result["itemType"].AsInt)
		{
		// Characters and character cards share this branch; pets and pet cards share the next one.
		case Definesure.ITEM_TYPE_CHARACTER: case Definesure.ITEM_TYPE_CARD:
			arr										= BP2Net.FindCharacter(result["itemIdx"].AsInt);
			if(result["isNew"].AsInt == 0)
			{
				Title.text							= Localization.Get("LR_TITLE_CHAR");
				
				Char_New.SetActive(true);
				
				// The large sprite is named "L_" plus the record's ename; the same name selects
				// the layout adjustments below.
				Char_Img.spriteName					= "L_" + arr[0]["ename"];
				// Text fields are chosen by adding the user's language postfix to the key.
				Char_Name.text						= arr[0]["name"+BP2NetUser.Instance.LanguagePostfix];
				Char_Desc.text						= arr[0]["description"+BP2NetUser.Instance.LanguagePostfix];
				
				// A new card shows the first data row, which holds the level 1 stats.
				Bomb_Count.text						= arr[0]["data"][0]["bomb"];
				HP_Count.text						= arr[0]["data"][0]["hp"];
				Skill_Count.text					= arr[0]["data"][0]["skill"];
				
				CUniPlug.DebugLog("Bomb_Count.text == " + Bomb_Count.text + " ,HP_Count.text == " + HP_Count.text + "Skill_Count.text == " + Skill_Count.text);
				
				Bomb_Progress.value					= arr[0]["data"][0]["bomb"].AsFloat * 0.01f;
				HP_Progress.value					= arr[0]["data"][0]["hp"].AsFloat * 0.01f;
				Skill_Progress.value				= arr[0]["data"][0]["skill"].AsFloat * 0.01f;

				CUniPlug.DebugLog("Bomb_Progress.value == " + Bomb_Progress.value + " ,HP_Progress.value == " + HP_Progress.value + "Skill_Progress.value == " + Skill_Progress.value);

				// Each listed character sprite gets its own width, offset and border; a sprite not
				// listed keeps its current size, position and border.
				if(Char_Img.spriteName == "L_RECO")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= new Vector3(0f, -30f, 0f);
					Char_Img.border 					= new Vector4(0f, 100f, 0f, 0f);
				}
				else if(Char_Img.spriteName == "L_RECO BLACK")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= new Vector3(0f, 30f, 0f);
					Char_Img.border 					= new Vector4(50f, 40f, 50f, 0f);
				}
				else if(Char_Img.spriteName == "L_RECO GOLD")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= new Vector3(0f, 10f, 0f);
					Char_Img.border 					= new Vector4(50f, 60f, 0f, 0f);
				}
				else if(Char_Img.spriteName == "L_PALM")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= Vector3.zero;
					Char_Img.border 					= new Vector4(0f, 70f, 0f, 0f);
				}
				else if(Char_Img.spriteName == "L_PALM BLACK")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= Vector3.zero;
					Char_Img.border 					= new Vector4(0f, 70f, 50f, 0f);
				}
				else if(Char_Img.spriteName == "L_PALM GOLD")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= Vector3.zero;
					Char_Img.border 					= new Vector4(50f, 70f, 0f, 0f);
				}
				else if(Char_Img.spriteName == "L_MIKI")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= Vector3.zero;
					Char_Img.border 					= new Vector4(0f, 70f, 0f, 0f);
				}
				else if(Char_Img.spriteName == "L_YURI")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= Vector3.zero;
					Char_Img.border 					= new Vector4(0f, 70f, 0f, 0f);
				}
				else if(Char_Img.spriteName == "L_YURI BLACK")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= Vector3.zero;
					Char_Img.border 					= new Vector4(0f, 70f, 0f, 0f);
				}
				else if(Char_Img.spriteName == "L_YURI GOLD")
				{
					Char_Img.width						= 632;
					
					Char_Img.transform.localPosition 	= Vector3.zero;
					Char_Img.border 					= new Vector4(0f, 70f, 50f, 0f);
				}
			}
			else
			{
				Title.text  						= Localization.Get("LR_TITLE_CHAR_UPGRADE");
				// In the upgrade view the confirm button is moved lower.
				Btn_Close.transform.localPosition	= new Vector3(0f, -280, 0f);
				
				Char_Upgrade.SetActive(true);
				
				// Kept for Current_EndTween, which swaps in the after-level stats when the
				// material tween finishes.
				Lv_CharAfter						= result["afLevel"].AsInt;
				uChar_Desc.text						= arr[0]["description"+BP2NetUser.Instance.LanguagePostfix];
				
				uChar_Img.spriteName				= "L_" + arr[0]["ename"];
				uChar_Name.text						= arr[0]["name"+BP2NetUser.Instance.LanguagePostfix];
				uChar_Level_C.text					= "Lv" + result["beLevel"];
				uChar_Level_N.text					= "Lv" + Lv_CharAfter.ToString();
				
				// Shows the before-level row first; with beLevel 2 this reads data[1], so beLevel
				// must be at least 1.
				uBomb_Count.text					= arr[0]["data"][result["beLevel"].AsInt-1]["bomb"];
				uHP_Count.text						= arr[0]["data"][result["beLevel"].AsInt-1]["hp"];
				uSkill_Count.text					= arr[0]["data"][result["beLevel"].AsInt-1]["skill"];
				
				uBomb_Progress.value				= arr[0]["data"][result["beLevel"].AsInt-1]["bomb"].AsFloat * 0.01f;
				uHP_Progress.value					= arr[0]["data"][result["beLevel"].AsInt-1]["hp"].AsFloat * 0.01f;
				uSkill_Progress.value				= arr[0]["data"][result["beLevel"].AsInt-1]["skill"].AsFloat * 0.01f;
				
				// The material card shows the same character as the current card.
				uChar_Img_M.spriteName				= "L_" + arr[0]["ename"];
				
				// In every listed case the material image uses the same x and border as the
				// current image and sits 60 units lower; for example, the RECO BLACK images sit at
				// y 30 and y -30.
				if(uChar_Img.spriteName == "L_RECO")
				{
					uChar_Img.transform.localPosition 	= new Vector3(90f, 0f, 0f);
					uChar_Img.border 					= new Vector4(45f, 110f, 265f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(90f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(45f, 110f, 265f, 0f);
				}
				else if(uChar_Img.spriteName == "L_RECO BLACK")
				{
					uChar_Img.transform.localPosition 	= new Vector3(35f, 30f, 0f);
					uChar_Img.border 					= new Vector4(150f, 80f, 220f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(35f, -30f, 0f);
					uChar_Img_M.border 					= new Vector4(150f, 80f, 220f, 0f);
				}
				else if(uChar_Img.spriteName == "L_RECO GOLD")
				{
					uChar_Img.transform.localPosition 	= new Vector3(-15f, 0f, 0f);
					uChar_Img.border 					= new Vector4(200f, 110f, 150f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(-15f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(200f, 110f, 150f, 0f);
				}
				else if(uChar_Img.spriteName == "L_PALM")
				{
					uChar_Img.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					uChar_Img.border 					= new Vector4(140f, 110f, 160f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(0f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(140f, 110f, 160f, 0f);
				}
				else if(uChar_Img.spriteName == "L_PALM BLACK")
				{
					uChar_Img.transform.localPosition 	= new Vector3(-10f, 0f, 0f);
					uChar_Img.border 					= new Vector4(200f, 110f, 180f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(-10f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(200f, 110f, 180f, 0f);
				}
				else if(uChar_Img.spriteName == "L_PALM GOLD")
				{
					uChar_Img.transform.localPosition 	= new Vector3(-20f, 0f, 0f);
					uChar_Img.border 					= new Vector4(210f, 110f, 80f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(-20f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(210f, 110f, 80f, 0f);
				}
				else if(uChar_Img.spriteName == "L_MIKI")
				{
					uChar_Img.transform.localPosition 	= new Vector3(10f, 0f, 0f);
					uChar_Img.border 					= new Vector4(140f, 110f, 120f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(10f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(140f, 110f, 120f, 0f);
				}
				else if(uChar_Img.spriteName == "L_YURI")
				{
					uChar_Img.transform.localPosition 	= new Vector3(40f, 0f, 0f);
					uChar_Img.border 					= new Vector4(0f, 110f, 170f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(40f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(0f, 110f, 170f, 0f);
				}
				else if(uChar_Img.spriteName == "L_YURI BLACK")
				{
					uChar_Img.transform.localPosition 	= Vector3.zero;
					uChar_Img.border 					= new Vector4(0f, 115f, 40f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(0f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(0f, 115f, 40f, 0f);
				}
				else if(uChar_Img.spriteName == "L_YURI GOLD")
				{
					uChar_Img.transform.localPosition 	= Vector3.zero;
					uChar_Img.border 					= new Vector4(50f, 115f, 190f, 0f);
					
					uChar_Img_M.transform.localPosition	= new Vector3(0f, -60f, 0f);
					uChar_Img_M.border 					= new Vector4(50f, 115f, 190f, 0f);
				}
				
				// Makes the upgrade visible; Current_EndTween runs later, when the tweener on the
				// material card finishes.
				Card_M_Char.Play();
				_Effect.SetActive(true);
			}
			
			break;

		case Definesure.ITEM_TYPE_PET: case Definesure.ITEM_TYPE_CARD_PET:
			arr										= BP2Net.FindPet(result["itemIdx"].AsInt);
			if(result["isNew"].AsInt == 0)
			{
				Title.text							= Localization.Get("LR_TITLE_PET");
				
				Pet_New.SetActive(true);
				
				Pet_Img.spriteName					= "L_" + arr[0]["ename"];
				Pet_Name.text						= arr[0]["name"+BP2NetUser.Instance.LanguagePostfix];
				Pet_Desc.text						= arr[0]["description"+BP2NetUser.Instance.LanguagePostfix];
				
				// ROKI and BURUSI must match exactly, while KINIRO and HIROW match as substrings,
				// so every variant name containing them uses those layouts. The checks run in
				// order and the first match wins.
				if(Pet_Img.spriteName == "L_ROKI")
				{
					Pet_Img.transform.localPosition 	= new Vector3(0f, 60f, 0f);
					Pet_Img.border 						= new Vector4(0f, 10f, 0f, 30f);
				}
				else if(Pet_Img.spriteName == "L_BURUSI")
				{
					Pet_Img.transform.localPosition 	= new Vector3(0f, 100f, 0f);
					Pet_Img.border 						= new Vector4(0f, 0f, 0f, 70f);
				}
				else if(Pet_Img.spriteName.IndexOf("KINIRO") >= 0)
				{
					Pet_Img.transform.localPosition 	= new Vector3(0f, 60f, 0f);
					Pet_Img.border 						= new Vector4(0f, 0f, 0f, 10f);
				}
				else if(Pet_Img.spriteName.IndexOf("HIROW") >= 0)
				{
					Pet_Img.transform.localPosition 	= new Vector3(50f, 30f, 0f);
					Pet_Img.border 						= new Vector4(0f, 30f, 30f, 0f);
				}
			}
			else
			{
				Title.text  						= Localization.Get("LR_TITLE_PET_UPGRADE");
				Btn_Close.transform.localPosition	= new Vector3(0f, -280, 0f);
				
				Pet_Upgrade.SetActive(true);
				
				// uPet_Level shows the raw afLevel, while the weapon labels show weapon levels
				// with a Lv prefix.
				uPet_Level.text 					= result["afLevel"];
				
				PetWeapon_Type						= result["weaponType"].AsInt;
				
				Lv_PetWeapon						= result["afWeaponLevel"].AsInt;
				
				uPet_Level_N.text					= "Lv" + Lv_PetWeapon.ToString();
				uPet_Desc.text						= arr[0]["description"+BP2NetUser.Instance.LanguagePostfix];
				
				uPet_Img.spriteName					= "L_" + arr[0]["ename"];
				uPet_Name.text						= arr[0]["name"+BP2NetUser.Instance.LanguagePostfix];
				uPet_Level_C.text					= "Lv" + result["beWeaponLevel"];
				
				uPet_Img_M.spriteName				= "L_" + arr[0]["ename"];
				uPet_Name_M.text					= arr[0]["name"+BP2NetUser.Instance.LanguagePostfix];
				// The material pet's level label is always 1, whatever the result holds.
				uPet_Level_M.text 					= "1";
				
				if(uPet_Img.spriteName == "L_ROKI")
				{
					uPet_Img.transform.localPosition 	= new Vector3(0f, 40f, 0f);
					uPet_Img.border 					= new Vector4(0f, 0f, 0f, 0f);
					
					uPet_Img_M.transform.localPosition 	= new Vector3(0f, 40f, 0f);
					uPet_Img_M.border 					= new Vector4(0f, 0f, 0f, 0f);
				}
				else if(uPet_Img.spriteName == "L_BURUSI")
				{
					uPet_Img.transform.localPosition 	= new Vector3(0f, 40f, 0f);
					uPet_Img.border 					= new Vector4(0f, 0f, 0f, 0f);
					
					uPet_Img_M.transform.localPosition 	= new Vector3(0f, 40f, 0f);
					uPet_Img_M.border 					= new Vector4(0f, 0f, 0f, 0f);
				}
				else if(uPet_Img.spriteName.IndexOf("KINIRO") >= 0)
				{
					uPet_Img.transform.localPosition 	= new Vector3(0f, 40f, 0f);
					uPet_Img.border 					= new Vector4(20f, 0f, 20f, 0f);
					
					uPet_Img_M.transform.localPosition 	= new Vector3(0f, 40f, 0f);
					uPet_Img_M.border 					= new Vector4(20f, 0f, 20f, 0f);
				}
				else if(uPet_Img.spriteName.IndexOf("HIROW") >= 0)
				{
					uPet_Img.transform.localPosition 	= new Vector3(30f, 40f, 0f);
					uPet_Img.border 					= new Vector4(0f, 0f, 70f, 0f);
					
					uPet_Img_M.transform.localPosition 	= new Vector3(30f, 40f, 0f);
					uPet_Img_M.border 					= new Vector4(0f, 0f, 70f, 0f);
				}
				
				// Weapon type 2 hides the whole weapon box; any other type shows it again, undoing
				// an earlier hide.
				if(PetWeapon_Type == 2)
				{
					Pet_Upgrade.transform.Find("Card_Current/WeaponBox").gameObject.SetActive(false);
				}
				else
				{
					Pet_Upgrade.transform.Find("Card_Current/WeaponBox").gameObject.SetActive(true);
				}

				Card_M_Pet.Play();
				_Effect.SetActive(true);
			}
			
			break;

		case Definesure.ITEM_TYPE_MINIPET:
			arr										= BP2Net.FindMiniPet(result["itemIdx"].AsInt);
			// Mini-pet results move the confirm button lower as well.
			Btn_Close.transform.localPosition	= new Vector3(0f, -290, 0f);
			Title.text								= Localization.Get("LR_TITLE_MINIPET");
			mPet.SetActive(true);
			// Mini-pet sprite names use ename directly, without the "L_" prefix.
			mPet_Img.spriteName						= arr[0]["ename"];
			mPet_Name.text							= arr[0]["name"+BP2NetUser.Instance.LanguagePostfix];
			mPet_Desc.text							= arr[0]["description"+BP2NetUser.Instance.LanguagePostfix];
			// The background comes from the first matching substring, tested in the order HICON,
			// KIO, ROBIN, BURI; if none matches, the background keeps its current sprite.
			if(mPet_Img.spriteName.IndexOf("HICON")>=0)
			{
				mPet_BG.spriteName = "slot_xl_HICON";
			}
			else if(mPet_Img.spriteName.IndexOf("KIO")>=0)
			{
				mPet_BG.spriteName = "slot_xl_KIO";
			}
			else if(mPet_Img.spriteName.IndexOf("ROBIN")>=0)
			{
				mPet_BG.spriteName = "slot_xl_ROBIN";
			}
			else if(mPet_Img.spriteName.IndexOf("BURI")>=0)
			{
				mPet_BG.spriteName = "slot_xl_BURI";
			}
			
			if(result["isPresentBox"].AsInt == 0)	//인벤토리에 보관.
			{
			}
			else	//프리젠트 박스에 보관.
			{
				// A nonzero isPresentBox opens a separate alert above the result popup.
				CAlert pObj = new CAlert();
				pObj.Show(Localization.Get("TITLE_NOTIFICATION"),Localization.Get("LR_LBL_FULL_INVENTORY"));
			}
			
			break;
		case Definesure.ITEM_TYPE_GOLD:
			Title.text								= Localization.Get("LR_TITLE_GOLD");
			etc.SetActive(true);
			// The gained amount is the server's after total minus its before total; afAmount 1500
			// and beAmount 1000 give 500.
			gainedAmount 									= result["afAmount"].AsInt - result["beAmount"].AsInt;
			etc_Num.text 							= gainedAmount.ToString();
			// The amount is wrapped in NGUI colour markup before it is placed in the localized
			// format string.
			etc_mLb.text							= string.Format(Localization.Get("LR_LBL_GET_GOLD"), "[57E9E1]"+gainedAmount.ToString()+"[-]");
			// The gold description joins three strings with no separator: the gold label, the
			// number, and the formatted sentence.
			etc_Desc.text							= Localization.Get("LBL_GOLD") + etc_Num.text + etc_mLb.text;
			etc_Img.spriteName						= "pullout_gold";
			// MakePixelPerfect resizes the image to its sprite's native size, because the item
			// icons differ in size.
			etc_Img.MakePixelPerfect();
			break;
		case Definesure.ITEM_TYPE_JEWEL:
			Title.text								= Localization.Get("LR_TITLE_JEWEL");
			etc.SetActive(true);
			
			gainedAmount 									= result["afAmount"].AsInt - result["beAmount"].AsInt;
			etc_Num.text 							= gainedAmount.ToString();
			etc_mLb.text							= string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LBL_JEWEL"),"[57E9E1]"+gainedAmount.ToString()+"[-]");
			etc_Desc.text							= etc_mLb.text;
			// Sprite tier by gained amount: up to 2 gives jewel01, 3 to 9 gives jewel02, 10 or
			// more gives jewel03. A zero or negative difference falls in the first tier.
			if(gainedAmount < 3) {
				etc_Img.spriteName = "pullout_jewel01";
			} else if(gainedAmount >= 3 && gainedAmount < 10) {
				etc_Img.spriteName = "pullout_jewel02";
			} else {
				etc_Img.spriteName = "pullout_jewel03";
			}
			etc_Img.MakePixelPerfect();
			break;
		case Definesure.ITEM_TYPE_LARVA:
			Title.text								= Localization.Get("LR_TITLE_LARVA");
			etc.SetActive(true);
			
			// Larvae and both key kinds use the same afAmount minus beAmount rule and the same
			// localized sentence as jewels.
			gainedAmount 									= result["afAmount"].AsInt - result["beAmount"].AsInt;
			etc_Num.text 							= gainedAmount.ToString();
			etc_mLb.text							= string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LR_LBL_LARVA"), "[57E9E1]"+gainedAmount.ToString()+"[-]");
			etc_Desc.text							= etc_mLb.text;
			etc_Img.spriteName						= "pullout_Larva";
			etc_Img.MakePixelPerfect();
			break;
		case Definesure.ITEM_TYPE_GOLDKEY:
			Title.text								= Localization.Get("LR_TITLE_GOLDKEY");
			etc.SetActive(true);
			
			gainedAmount 									= result["afAmount"].AsInt - result["beAmount"].AsInt;
			etc_mLb.text							= string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LR_LBL_GOLDKEY"), "[57E9E1]"+gainedAmount.ToString()+"[-]");
			etc_Desc.text							= etc_mLb.text;
			etc_Img.spriteName						= "gift_key_gold";
			etc_Img.MakePixelPerfect();
			break;
		case Definesure.ITEM_TYPE_SILVERKEY:
			Title.text								= Localization.Get("LR_TITLE_SILVERKEY");
			etc.SetActive(true);
			
			gainedAmount 									= result["afAmount"].AsInt - result["beAmount"].AsInt;
			etc_Num.text 							= gainedAmount.ToString();
			etc_mLb.text							= string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LR_LBL_SILVERKEY"), "[57E9E1]"+gainedAmount.ToString()+"[-]");
			etc_Desc.text							= etc_mLb.text;
			etc_Img.spriteName						= "gift_key_silver";
			etc_Img.MakePixelPerfect();
			break;
		case Definesure.ITEM_TYPE_PACKAGE:
			Title.text								= Localization.Get("LR_TITLE_SET_ITEM");
			etc.SetActive(true);

			etc_mLb.text							= Localization.Get("LR_TITLE_SET_ITEM");
			etc_Img.spriteName						= "item_pack";
			etc_Img.MakePixelPerfect();
			
			// Packages show no count, so the number label is hidden.
			etc_Num.gameObject.SetActive(false);
			
			for(int i = 0; i < BP2Net.Instance.baseData["static_tbl_settable"].Count; i ++)
			{
				if(BP2Net.Instance.baseData["static_tbl_settable"][i]["idx"].AsInt == result["itemIdx"].AsInt)
				{
					break;
				}
			}
			
			break;
		}
		
		if(CBuyManager.Instance.lotteryType == "N")
		{
		}
		else if(CBuyManager.Instance.lotteryType == "P")
		{
		}
		
		// The base Show runs only after the chosen panel is filled, so onShow enables the confirm
		// button on a complete window.
		Show();
	}
	
	protected override void onShow()
	{
		base.onShow();
		// Matches the disable in onInit: the button can only be pressed once the popup is showing.
		Btn_Close.enabled							= true;
	}
	
	/// <summary>
	/// Closes the popup from the confirm button. If the upgrade sequence is mid-way, every
	/// coroutine on the popup manager is stopped; that ends End_Effect and also any KeyAni started
	/// there. It then clears the again flag that OnClick_Again sets.
	/// </summary>
	private void onClickBtnCancel()
	{
		if(m_bEndTween)
		{
			CPopupManager.Instance.StopAllCoroutines();
			m_bEndTween								= false;
		}
		
		if(CManagement.current != null)
		{
			CManagement.current.again						= false;
		}
		
		Hide();
	}
	
	/// <summary>
	/// Clears current and turns off whichever box particles are on. After the base hide it shows
	/// the fighter again on the manager given to the three-argument Show. CBoxPos.current must be
	/// set whenever this popup hides.
	/// </summary>
	protected override void onHide()
	{
		current										= null;
		
		if(CBoxPos.current.Silver_Particle.activeSelf)
		{
			CBoxPos.current.Silver_Particle.SetActive(false);
		}
		
		if(CBoxPos.current.Gold_Particle.activeSelf)
		{
			CBoxPos.current.Gold_Particle.SetActive(false);
		}


		base.onHide();
		
		if(m_pManagement != null)
		{
			m_pManagement.ShowFighter();
		}
	}
	
}
