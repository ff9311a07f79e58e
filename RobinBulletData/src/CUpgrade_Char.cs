/*
 * Popup for upgrading the current character. The constructor loads the Upgrade_Char prefab, caches
 * its portrait, name, level and price widgets, and wires the upgrade and close buttons. onShow
 * fills these widgets each time the popup appears. Init must run first, because every lookup
 * searches under m_goWindow.
 */
using UnityEngine;

public class CUpgrade_Char : CPopupManager.CPopupBase {

	/// <summary>
	/// Stored from the constructor argument. onShow reads BP2NetUser.Instance.currentCharacter
	/// instead.
	/// </summary>
	private int idx;

	//캐릭 얼굴
	private UISprite Char_Img;
	
	//캐릭 이름
	private UILabel Char_Name;
	//레벨
	private UILabel Level_C;
	private UILabel Level_N;

	//업그레이드 버튼
	private UIButton Btn_Upgrade;
	private UILabel Price;

	public CUpgrade_Char(int num)
		: base()                    
	{
		Init("BP2UI/Prefabs/Upgrade_Char");
		idx = num;

		Transform Trans = m_goWindow.transform.Find("01_Char");
		Char_Img = Trans.Find("Desc").gameObject.GetComponent<UISprite>();

		Trans = m_goWindow.transform.Find("02_LevelBox");
		Char_Name = Trans.Find("Name").gameObject.GetComponent<UILabel>();
		Level_C = Trans.Find("Level_C").gameObject.GetComponent<UILabel>();
		Level_N = Trans.Find("Level_N").gameObject.GetComponent<UILabel>();

		Btn_Upgrade = m_goWindow.transform.Find("03_Btn_Upgrade").gameObject.GetComponent<UIButton>();
		Btn_Upgrade.onClick.Add(new EventDelegate(OnClick_Upgrade));
		Price = Btn_Upgrade.transform.Find("Price").gameObject.GetComponent<UILabel>();
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
	}

	private void OnClick_Upgrade()
	{
	}

	protected override void onShow() {

		// The current character is looked up in the inventory. Its level is shown next to level
		// plus one, for example 4 and 5.
		BP2NetUser.Character cha = BP2NetUser.Instance.FindCharacterInInventory( BP2NetUser.Instance.currentCharacter );
		// The portrait sprite name is the character's ename with "L_" in front, and the checks
		// below compare against it.
		Char_Img.spriteName = "L_" + cha.ename;
		Char_Name.text = cha.name;
		Level_C.text = cha.level.ToString();
		Level_N.text = (cha.level+1).ToString();

		// Sets a per-portrait border (NGUI order: left, bottom, right, top) and offset for the
		// listed sprite names. Any other name keeps the border and position the sprite already
		// has, including values set on an earlier showing.
		if( Char_Img.spriteName == "L_RECO" )
		{
			Char_Img.border = new Vector4(50f, 140f, 270f, 0f);
			Char_Img.gameObject.transform.localPosition = new Vector3(50f, -40f, 0f);
		}else if( Char_Img.spriteName == "L_RECO BLACK" ){
			Char_Img.border = new Vector4(150f, 110f, 200f, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(20f, -30f, 0f);
		}else if( Char_Img.spriteName == "L_RECO GOLD" ){
			Char_Img.border = new Vector4(190f, 140f, 130f, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(-10f, -40f, 0f);
		}else if( Char_Img.spriteName == "L_PALM" ){
			Char_Img.border = new Vector4(130f, 150f, 130f, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(0, -50f, 0f);
		}else if( Char_Img.spriteName == "L_PALM BLACK" ){
			Char_Img.border = new Vector4(0f, 150f, 160f, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(-10f, -50f, 0f);
		}else if( Char_Img.spriteName == "L_PALM GOLD" ){
			Char_Img.border = new Vector4(0f, 150f, 70f, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(-10f, -50f, 0f);
		}else if( Char_Img.spriteName == "L_YURI" ){
			Char_Img.border = new Vector4(0f, 160f, 0, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(25f, -50f, 0f);
		}else if( Char_Img.spriteName == "L_YURI BLACK" ){
			Char_Img.border = new Vector4(0f, 160f, 0, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(0f, -50f, 0f);
		}else if( Char_Img.spriteName == "L_YURI GOLD" ){
			Char_Img.border = new Vector4(0f, 160f, 0, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(0f, -50f, 0f);
		}else if( Char_Img.spriteName == "L_MIKI" ){
			Char_Img.border = new Vector4(0f, 150f, 100f, 0);
			Char_Img.gameObject.transform.localPosition = new Vector3(10f, -50f, 0f);
		}

		base.onShow();
	}

	protected override void onHide() {
		base.onHide();
	}
}
