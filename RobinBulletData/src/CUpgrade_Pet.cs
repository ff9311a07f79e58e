/*
 * Popup for upgrading one pet, chosen by the constructor argument, with separate shot and laser
 * buttons. The constructor loads the prefab and caches the description and each button's image,
 * level and price labels. onShow fills them from static_tbl_pet and the player's inventory
 * whenever the popup appears.
 */
using UnityEngine;

public class CUpgrade_Pet : CPopupManager.CPopupBase {

	private UILabel Desc_01; //펫 설명
	private UIButton Btn_Shot;	//스크류샷 버튼
	private UIButton Btn_Laser; //레이저샷 버튼

	private UISprite Shot_PetImg;			//버튼 펫 사진
	private UILabel Shot_Level;			//레벨
	private UILabel Shot_Price;			//가격

	private UISprite Laser_PetImg;		//버튼 펫 사진
	private UILabel Laser_Level;		//레벨
	private UILabel Laser_Price;		//가격

	/// <summary>
	/// Used both as the row of static_tbl_pet and as the key for the inventory lookup.
	/// </summary>
	private int idx;

	public CUpgrade_Pet(int num)
		: base()                    
	{
		Init("BP2UI/Prefabs/Upgrade_Pet");
		idx = num;

		Transform Trans = m_goWindow.transform.Find("01_Desc");
		Desc_01 = Trans.Find("Desc").gameObject.GetComponent<UILabel>();

		Trans = m_goWindow.transform.Find("02_PetBox");

		//스크류샷 버튼
		Btn_Shot = Trans.Find("Btn_Shot").gameObject.GetComponent<UIButton>();
		Btn_Shot.onClick.Add(new EventDelegate(OnClick_Shot));
		
		//레이저 버튼
		Btn_Laser = Trans.Find("Btn_Laser").gameObject.GetComponent<UIButton>();
		Btn_Laser.onClick.Add(new EventDelegate(OnClick_Laser));

		Transform Trans_Shot = Btn_Shot.transform;
		Shot_PetImg = Trans_Shot.Find("Pet_Img").gameObject.GetComponent<UISprite>();
		Shot_Level = Trans_Shot.Find("Level").gameObject.GetComponent<UILabel>();
		Shot_Price = Trans_Shot.Find("Price").gameObject.GetComponent<UILabel>();

		Transform Trans_Laser = Btn_Laser.transform;
		Laser_PetImg = Trans_Laser.Find("Pet_Img").gameObject.GetComponent<UISprite>();
		Laser_Level = Trans_Laser.Find("Level").gameObject.GetComponent<UILabel>();
		Laser_Price = Trans_Laser.Find("Price").gameObject.GetComponent<UILabel>();
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
	}

	private void OnClick_Shot()
	{

	}
	
	private void OnClick_Laser()
	{

	}

	protected override void onShow() {

		// The description column is chosen by the user's language postfix.
		Desc_01.text = (string)BP2Net.Instance.baseData["static_tbl_pet"][idx]["description"+BP2NetUser.Instance.LanguagePostfix];

		// Levels are written only when the pet is owned; otherwise the labels keep their previous
		// text.
		BP2NetUser.Pet pet = BP2NetUser.Instance.FindPetInInventory(idx);
		if( pet != null )
		{
			Shot_Level.text = pet.shotLevel.ToString();
			Laser_Level.text = pet.laserLevel.ToString();
		}

		// Both buttons show the same "L_" + ename sprite. The checks below test only Shot_PetImg
		// and apply each adjustment to both images.
		Shot_PetImg.spriteName = "L_" + (string)BP2Net.Instance.baseData["static_tbl_pet"][idx]["ename"];
		Laser_PetImg.spriteName = "L_" + (string)BP2Net.Instance.baseData["static_tbl_pet"][idx]["ename"];

		if( Shot_PetImg.spriteName == "L_ROKI" )
		{
			Shot_PetImg.border = new Vector4(25f, 0f, 110f, 140f);
			Laser_PetImg.border = new Vector4(25f, 0f, 110f, 140f);
			Shot_PetImg.transform.localPosition = new Vector3(0, 100f, 0);
			Laser_PetImg.transform.localPosition = new Vector3(0, 100f, 0);
		}else if( Shot_PetImg.spriteName == "L_BURUSI" ){
			Shot_PetImg.border = new Vector4(25f, 0f, 110f, 140f);
			Laser_PetImg.border = new Vector4(25f, 0f, 110f, 140f);
			Shot_PetImg.transform.localPosition = new Vector3(30f, 110f, 0);
			Laser_PetImg.transform.localPosition = new Vector3(30f, 110f, 0);
		}else if( Shot_PetImg.spriteName.IndexOf("L_HIROW") >= 0 ){
			Shot_PetImg.border = new Vector4(0f, 0f, 240f, 60f);
			Laser_PetImg.border = new Vector4(0f, 0f, 240f, 60f);
			Shot_PetImg.transform.localPosition = new Vector3(100, 50f, 0);
			Laser_PetImg.transform.localPosition = new Vector3(100, 50f, 0);
		}else if( Shot_PetImg.spriteName.IndexOf("L_KINIRO") >= 0 ){
			Shot_PetImg.border = new Vector4(70f, 0f, 150f, 70f);
			Laser_PetImg.border = new Vector4(70f, 0f, 150f, 70f);
			Shot_PetImg.transform.localPosition = new Vector3(30f, 80f, 0);
			Laser_PetImg.transform.localPosition = new Vector3(30f, 80f, 0);
		}

		// Both price labels are cleared on each showing, and no price is written here.
		Shot_Price.text = string.Empty;
		Laser_Price.text = string.Empty;

		base.onShow();
	}

	protected override void onHide() {
		base.onHide();
	}
}
