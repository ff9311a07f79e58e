/*
 * Fills a scrollable popup with one purchasable package row per entry of the "AOS" package list in
 * the store table, and starts a purchase when a row is clicked. onInit finds the scroll view, grid
 * and close button inside the prefab window. Each onShow destroys the previous rows, clones a row
 * prefab per entry, and lets setItemData lay it out. setItemData joins the entry to its contents
 * row in the set table and to the product price dictionary. It stores the store index and product
 * id on the row's BuyPackageData, which OnClickBuyItem reads back when the row is clicked.
 */
using UnityEngine;
using System;
using SimpleJSON;
using UniPlug;

public class CPopBuySpecial : CPopupManager.CPopupBase
{
	private UIScrollView m_ScrollView;
	private UIGrid m_Grid;
    /// <summary>
    /// Set by setItemData when any row's product is priced in KRW; onShow reads it only after every
    /// row is built, to decide whether LblTexDesc is shown.
    /// </summary>
    private bool m_bTexDesc;

	public CPopBuySpecial()
	{
		CUniPlug.DebugLog("생성자 ======");

		Init( "BP2UI/Prefabs/PopBuySpecial" );

        m_bTexDesc = false;        
	}

	protected override void onInit()
	{
		CUniPlug.DebugLog("onInit function call");
		// These lookups need m_goWindow to exist, which is why they run in onInit rather than in
		// the constructor.
		m_ScrollView = m_goWindow.transform.Find( "Scroll View").GetComponent<UIScrollView>();
		m_Grid = m_goWindow.transform.Find( "Scroll View/Grid").GetComponent<UIGrid>();	
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		
		base.onInit();
	}

	/// <summary>
	/// Takes one store entry and a fresh row clone, and fills it from three sources: the entry
	/// itself (idx, buyType, imageIndex, productCode, localized name), the set table row whose idx
	/// equals the entry's itemIdx, and the platform product dictionary keyed by productCode. When
	/// no set table row matches, the row keeps its prefab look, and its BuyPackageData is left
	/// untouched.
	/// </summary>
	void setItemData( SimpleJSON.JSONNode node, GameObject objItem )
	{		
		int nItemCnt = 0;
        
		// 해당 상품의 idx값
		int nIdx = node["idx"].AsInt;
		
		// 패키지 상세 내역에서 사용될 아이템정보의 idx값
		int nItemIdx = node["itemIdx"].AsInt;
		
		// 화폐 구매 타입
		int nBuyType = node["buyType"].AsInt;

		// 해당 상품의 상세정보 중
		JSONArray settable = BP2Net.Instance.baseData["static_tbl_settable"].AsArray;
		JSONNode setItem = null;

		// Linear scan that stops at the first match, so only the first set table row with a given
		// idx is ever used.
		foreach(JSONNode item in settable)
		{
			if(item["idx"].AsInt == nItemIdx)
			{
				setItem = item;
				break;
			}
		}
			
		if(setItem != null)
		{
			// 구매 타입(Array)
			char[] targetChar = {','};
			
			// 구매 타입(arrItemType[i])이  1.골드  2.다이아  3.라바  4.캐릭터  5.펫  6.펫 변신  7.펫 뽑기  8.캐릭터 뽑기 11.캐릭터 강화 팩 12.펫 강화 팩 13.말벌키 14.노린재 키
			string[] arrItemType = ((string)setItem["itemTypeList"]).Split(targetChar);
			
			// 해당 아이템의 Idx
			string[] arrItemIdx = ((string)setItem["itemIdxList"]).Split(targetChar);
			
			// 해당 아이템의 수량
			string[] arrItemCnt = ((string)setItem["itemListAmount"]).Split(targetChar);
			
			// The three lists are split on commas and read in parallel by position, so entry i of
			// each list describes the same item; the count comes from the type list alone.
			nItemCnt = arrItemType.Length;
			
			// Three contents use the box1 layout with the ItemPack slot. Any other count hides
			// ItemPack and slides the remaining packs to close the gap: JewelPack 100 left, its
			// Plus02 30 right, and KeyPack 40 left. The offsets are applied to a freshly
			// instantiated clone, so they start from prefab positions each time and do not pile up
			// across shows.
			if( nItemCnt == 3 )
			{
				objItem.GetComponent<UISprite>().spriteName = "express_box1";
		        objItem.GetComponent<UIButton>().normalSprite = "express_box1";
			}
			else
			{
				objItem.GetComponent<UISprite>().spriteName = "express_box2";
		        objItem.GetComponent<UIButton>().normalSprite = "express_box2";
				
				objItem.transform.Find("ItemPack").gameObject.SetActive(false);
				Vector3 pos = objItem.transform.Find("JewelPack").localPosition;
				objItem.transform.Find("JewelPack").localPosition = new Vector3( pos.x-100, pos.y, pos.z );
				pos = objItem.transform.Find("JewelPack/Plus02").localPosition;
				objItem.transform.Find("JewelPack/Plus02").localPosition = new Vector3( pos.x+30, pos.y, pos.z );
				pos = objItem.transform.Find("KeyPack").localPosition;
				objItem.transform.Find("KeyPack").localPosition = new Vector3( pos.x-40, pos.y, pos.z );
			}

			for(int i = 0;i < nItemCnt;++i)
			{
				// Convert.ToInt32 throws on a piece that is not an integer, for example an empty
				// piece produced by a trailing comma.
				int nItemType = System.Convert.ToInt32(arrItemType[i]);
				int nTempItemIdx = System.Convert.ToInt32(arrItemIdx[i]);

	            CUniPlug.DebugLog("itemType : " + nItemType + " itemIdx : " + nTempItemIdx);
				
				// NewAtlas_Char_1
				if(nItemType == Definesure.ITEM_TYPE_CHARACTER) 
				{
					// FindCharacter returns a two-element array: the character row, whose ename
					// and localized name are used here, and an info row, whose level is used here.
					JSONArray oItem = BP2Net.FindCharacter(nTempItemIdx);
                    JSONNode character = oItem[0];
                    JSONNode charInfo = oItem[1];

                    objItem.transform.Find("ItemPack/ItemImg").gameObject.GetComponent<UISprite>().atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Char_1");
                    objItem.transform.Find("ItemPack/ItemImg").gameObject.GetComponent<UISprite>().spriteName = "L_"+(string)character["ename"];
                    // Assumes the atlas and "L_"-prefixed sprite name are already set, because
                    // makeCharSprite chooses its layout by comparing that sprite name.
                    makeCharSprite( objItem.transform.Find("ItemPack/ItemImg").GetComponent<UISprite>() );

					string characterName = (string)character["name" + BP2NetUser.Instance.LanguagePostfix];
				 
					// NGUI colour markup: a character named X at level 5 renders as "X
					// [FFF000]5Lv[-]", with only the level part coloured.
					objItem.transform.Find("ItemPack/LblItem").GetComponent<UILabel>().text = string.Format("{0} [{1}]{2}Lv[-]", characterName, "FFF000", charInfo["level"].AsInt);
				}
				// NewAtlas_Pet_1
				else if(nItemType == Definesure.ITEM_TYPE_PET) 
				{
					JSONArray oItem = BP2Net.FindPet(nTempItemIdx);
                    JSONNode pet = oItem[0];
                    JSONNode petInfo = oItem[1];

                    objItem.transform.Find("ItemPack/ItemImg").gameObject.GetComponent<UISprite>().atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Pet_1");
                    objItem.transform.Find("ItemPack/ItemImg").gameObject.GetComponent<UISprite>().spriteName = "L_"+(string)pet["ename"];
                    makePetSprite( objItem.transform.Find("ItemPack/ItemImg").GetComponent<UISprite>() );

					string petName = (string)pet["name"+BP2NetUser.Instance.LanguagePostfix];
					objItem.transform.Find("ItemPack/LblItem").GetComponent<UILabel>().text = string.Format("{0} [{1}]{2}Lv[-]", petName, "FFF000", petInfo["level"].AsInt);
				}
				// imageIndex의 값이랑 atlas 이름이랑 일치해서 그대로 갖다씀...
				else if(nItemType == Definesure.ITEM_TYPE_JEWEL) 
				{
                    // The sprite comes from the store entry's imageIndex, not from the set table,
                    // and MakePixelPerfect then sizes the widget to that sprite.
                    objItem.transform.Find("JewelPack/JewelImg").GetComponent<UISprite>().spriteName = (string)node["imageIndex"];
                    objItem.transform.Find("JewelPack/JewelImg").GetComponent<UISprite>().MakePixelPerfect();
					
					// The format adds thousands separators and keeps at least one digit, so an
					// amount of 12000 shows as "12,000" and 0 shows as "0".
					objItem.transform.Find("JewelPack/LblJewel").GetComponent<UILabel>().text = string.Format("{0:#,###0}", Convert.ToInt32(arrItemCnt[i]));
				}
				else if(nItemType == Definesure.ITEM_TYPE_GOLDKEY || nItemType == Definesure.ITEM_TYPE_SILVERKEY)
				{
					int KeyValue = Convert.ToInt32( arrItemCnt[i] );
					string Labeltext = null;

					if( nItemType == Definesure.ITEM_TYPE_GOLDKEY )
					{
						Labeltext = Localization.Get("LR_LBL_GOLDKEY");
					}
					else
					{
						Labeltext = Localization.Get("LR_LBL_SILVERKEY");
					}

					// Shows as many key icons as the amount by hiding the rest. For example, 4
					// leaves Key1 to Key4, 3 leaves Key2 to Key4, 2 leaves Key2 and Key3, and 1
					// leaves only Key3. Any other amount hides none.
					switch( KeyValue )
					{
					case 4:
						objItem.transform.Find( "KeyPack/Key5" ).gameObject.SetActive( false );
						break;
					case 3:
						objItem.transform.Find( "KeyPack/Key5" ).gameObject.SetActive( false );
						objItem.transform.Find( "KeyPack/Key1" ).gameObject.SetActive( false );
						break;
					case 2:
						objItem.transform.Find( "KeyPack/Key5" ).gameObject.SetActive( false );
						objItem.transform.Find( "KeyPack/Key4" ).gameObject.SetActive( false );
						objItem.transform.Find( "KeyPack/Key1" ).gameObject.SetActive( false );
						break;
					case 1:
						objItem.transform.Find( "KeyPack/Key5" ).gameObject.SetActive( false );
						objItem.transform.Find( "KeyPack/Key4" ).gameObject.SetActive( false );
						objItem.transform.Find( "KeyPack/Key2" ).gameObject.SetActive( false );
						objItem.transform.Find( "KeyPack/Key1" ).gameObject.SetActive( false );
						break;
					}

					// The label always shows the amount itself, even when it is above the number
					// of key icons; 1200 shows as "1,200".
					objItem.transform.Find("KeyPack/LblKey").GetComponent<UILabel>().text = string.Format("{0} {1:#,###0}", Labeltext, KeyValue);
				}
			}

			// These values are read back by OnClickBuyItem, which is how a click on a shared
			// handler knows which package was chosen.
			objItem.GetComponent<BuyPackageData>().StoreIdx = nIdx;
			objItem.GetComponent<BuyPackageData>().BuyType = nBuyType;

			string ProductId = (string)node["productCode"];
			BP2NetUser.ProductInfo ProductInfo;

			// A productCode missing from the dictionary leaves the name and cost labels with their
			// prefab text and does not set ProductID or BuyValue.
			if( BP2NetUser.Instance.productDictionary.TryGetValue( ProductId, out ProductInfo ) == true )
			{
				objItem.transform.Find("LblName").GetComponent<UILabel>().text = (string)node["name"+BP2NetUser.Instance.LanguagePostfix];
		        objItem.transform.Find("LblCost").GetComponent<UILabel>().text = ProductInfo.ProductCost ;
		        objItem.transform.Find("LblCost").GetComponent<UILabel>().spacingX = 2;

		        // Any single KRW product is enough to set the flag for the whole popup.
		        if( ProductInfo.ProductCurrencyCode == "KRW" ){ m_bTexDesc = true;}

		        objItem.GetComponent<BuyPackageData>().ProductID = ProductId;
		        objItem.GetComponent<BuyPackageData>().BuyValue = ProductInfo.ProductCost;
			}
	  	}
    }
	

	public override void OnUpdate()
	{
		
	}

  	/// <summary>
  	/// Each show removes the rows of the previous show, then instantiates new rows into the grid.
  	/// </summary>
  	protected override void onShow()
  	{
		CUniPlug.DebugLog("====OnShow()");
		
		base.onShow();
		
		// The list key is fixed here, so the same package list is read on every platform.
		string OS = string.Empty;

		OS = "AOS";

		// Reads index 1 of the "package" node of the store table, then the list under the OS key.
		JSONArray arrItemList = BP2Net.Instance.baseData["static_tbl_store"][ "package" ][1][OS].AsArray;

		// Walks backwards because each step removes a child, which would shift the indexes still
		// to be visited.
		for (int c = m_Grid.transform.childCount - 1; c >= 0; c--)
		{
			Transform oldRow = m_Grid.transform.GetChild(c);
			// Destroy only takes effect at the end of the frame, so the row is detached first;
			// otherwise Reposition below would still lay out the old rows.
			oldRow.parent = null;
			UnityEngine.Object.Destroy(oldRow.gameObject);
		}

		// Entries are instantiated and added to the grid in reverse array order, last entry first.
		for (int i = arrItemList.Count - 1; i >= 0; i--)
		{
			JSONNode node = arrItemList[i];
			// A new clone is made for every entry on every show, so the layout changes in
			// setItemData always start from the prefab state.
			GameObject clone = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BP2UI/prefabs/BuySpecialItem"));
			
			clone.SetActive( true );
			
			// Data setting and Text bind
			setItemData( node, clone );
			
			// Position is zeroed before AddChild and the scale is forced to 1 after it, so the row
			// ends up at unit scale under the grid.
			clone.transform.localPosition = new Vector3(0, 0, 0); 
			m_Grid.AddChild( clone.transform );	// 인벤토리에 넣어줌
			clone.transform.localScale = new Vector3(1,1,1);
			
			// Every row shares this one handler; it tells rows apart through UIButton.current and
			// the row's BuyPackageData.
			clone.GetComponent<UIButton>().AddOnClick( OnClickBuyItem );
		}
	 	
		// Reposition lays out the new rows, and ResetPosition then scrolls the view back to its
		// start for the new content.
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();

		// Only turns the label on; no branch in this class turns it off.
		if( m_bTexDesc ){ m_goWindow.transform.Find("BGPanel/01_DescLayer/LblTexDesc").gameObject.SetActive(true); };
	}


  	protected override void onHide()
  	{
    	base.onHide();
  	}

	void OnClickBuyItem()
	{
		CUniPlug.DebugLog("이후 구매 아이템 클릭!");
		
		// UIButton.current is NGUI's static reference to the button whose click is being handled,
		// so it is only meaningful inside this callback.
		UIButton current = UIButton.current;
		
		GameObject item_panel = current.gameObject;
		
		// Passes the store index and product id that setItemData saved on the clicked row.
		CBuyManager.Instance.BuyPackage( 0, item_panel.GetComponent<BuyPackageData>().StoreIdx, item_panel.GetComponent<BuyPackageData>().ProductID );
	}

	/// <summary>
	/// Gives each known large character sprite a fixed frame, offset and border. A name not listed
	/// leaves the sprite as setItemData set it.
	/// </summary>
	void makeCharSprite( UISprite target )
	{
        // At the 0.4 scale used below, this 632 by 405 frame shows at about 253 by 162 units.
        Vector2 size = new Vector2(632, 405);

        switch (target.spriteName)
        {
		case "L_RECO":
			setSpriteBorder( target, size, new Vector3(-173,-13,0), new Vector4(0, 87, 0, 16), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_RECO BLACK":
			setSpriteBorder( target, size, new Vector3(-194,-5,0), new Vector4(93, 66, 63, 37), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_RECO GOLD":
			setSpriteBorder( target, size, new Vector3(-174,-16,0), new Vector4(22, 92, 0, 11), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_PALM":
			setSpriteBorder( target, size, new Vector3(-178,-14,0), new Vector4(0, 89, 0, 14), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_PALM BLACK":
			setSpriteBorder( target, size, new Vector3(-182,-16,0), new Vector4(36, 94, 36, 9), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_PALM GOLD":
			setSpriteBorder( target, size, new Vector3(-203,-2,0), new Vector4(99, 60, 0, 43), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_MIKI":
			setSpriteBorder( target, size, new Vector3(-202,-16,0), new Vector4(0, 93, 0, 10), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_YURI":
			setSpriteBorder( target, size, new Vector3(-183,-11,0), new Vector4(0, 80, 0, 24), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_MAI":
			setSpriteBorder( target, size, new Vector3(-184,-8,0), new Vector4(0, 71, 0, 32), new Vector3(0.4f, 0.4f, 1) );
			break;
		case "L_KYOU":
			setSpriteBorder( target, size, new Vector3(-204,-15,0), new Vector4(0, 90, 0, 13), new Vector3(0.4f, 0.4f, 1) );
            break;
        }
    }

    /// <summary>
    /// Same scheme as makeCharSprite, with a 500 by 400 frame for pet sprites. Several variants
    /// share the same offset and border, and unlisted names are left unchanged.
    /// </summary>
    void makePetSprite( UISprite target )
    {       
        switch (target.spriteName) 
        {
		case "L_ROKI":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-191,14,0), new Vector4(0, 14, 0, 84), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_BURUSI":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-194,4,0), new Vector4(0, 41, 0, 57), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_HIROW":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-180,-2,0), new Vector4(0, 46, 0, 36), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_KINIRO":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-187,13,0), new Vector4(0, 0, 0, 52), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_HIROW RED":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-180,-2,0), new Vector4(0, 46, 0, 36), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_KINIRO GREEN":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-186,15,0), new Vector4(0, 0, 0, 52), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_HIROW GOLD":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-180,-2,0), new Vector4(0, 46, 0, 36), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_KINIRO BLUE":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-186,15,0), new Vector4(0, 0, 0, 52), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_PION":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-184,2,0), new Vector4(0, 44, 0, 54), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_ARI":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-187,1,0), new Vector4(0, 12, 0, 12), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_MARKI":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-189,-10,0), new Vector4(0, 64, 0, 24), new Vector3(0.4f, 0.4f, 1));
			break;
		case "L_CHICA":
			setSpriteBorder(target , new Vector2(500,400), new Vector3(-181,0,0), new Vector4(0, 0, 0, 0), new Vector3(0.4f, 0.4f, 1));
			break;
		}
	}

	/// <summary>
	/// The order matters: SetRect replaces the size that MakePixelPerfect computed, and the
	/// position and scale are assigned after both calls so that neither call can change them.
	/// </summary>
	void setSpriteBorder( UISprite target, Vector2 size, Vector3 position, Vector4 border, Vector3 scale )
	{
		target.MakePixelPerfect();
        target.SetRect(0, 0, size.x, size.y);
		target.transform.localPosition = position;
		target.transform.localScale = scale;
		target.border = border;
	}
}
