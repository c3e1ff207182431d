/*
 * Fills one bag grid cell from either a hero (PlayerDataComp) or a gun (GunData) and wires its
 * buttons. SetData picks UiPlayerData or UiGunData by runtime type. That method records curType (1
 * hero, 2 gun), renames the GameObject to the item's id, and toggles the buy, strengthen, max,
 * dress and material widgets. SetData then positions the strengthen button or max badge. The click
 * handlers later read curType and parse the id back from the GameObject name, so SetData must run
 * before any click.
 */
using UnityEngine;

public class UIBagCommonItem : MonoBehaviour
{
	public ActorDataComp Data;
	/// <summary>
	/// 1 after a hero was shown, 2 after a gun; any other value makes the click handlers skip their
	/// type-specific branches.
	/// </summary>
	private int curType;
	private UITexture txtSelf;
	private UISprite sprLevel;
	private UISprite sprType;
	private UILabel lblName;
	private UILabel lblFight;
	private UITexture txtIcon;
	private UILabel m_notSaleDes;

	private GameObject btnDress;
	private GameObject btnUndress;
	private GameObject btnBuy;
	private GameObject btnStrengthen;
	private GameObject sprMax;
	private GameObject objNoSale;
	
	private UILabel lblPrice;
	private UISprite sprPrice;

	public delegate void ClickStrengthen();
	/// <summary>
	/// Static, so all cells share one subscriber list; ClosePresentMainUI fires from ClosePresent,
	/// DressPresentWeapon after every EquipGun click.
	/// </summary>
	public static event ClickStrengthen ClosePresentMainUI;
	public static event ClickStrengthen DressPresentWeapon;

	private GameObject material;
	private UISlider slider;
	private UILabel lblLeft;
	private UILabel lblRight;
	private GameObject blackBG;

	private void Awake()
	{
		// Caches child widgets by fixed paths; a missing child makes Find return null and the
		// chained call throws. Only dress, strengthen and buy get click handlers here.
		txtSelf = GetComponent<UITexture>();
		sprLevel = transform.Find("spr_level").GetComponent<UISprite>();
		sprType = transform.Find("spr_type").GetComponent<UISprite>();
		lblName = transform.Find("lbl_name").GetComponent<UILabel>();
		lblFight = transform.Find("lbl_fight").GetComponent<UILabel>();
		txtIcon = transform.Find("txt_icon").GetComponent<UITexture>();
		btnDress = transform.Find("btn_dress").gameObject;
		btnUndress = transform.Find("btn_undress").gameObject;

		btnBuy = transform.Find("btnBuy").gameObject;
		btnStrengthen = transform.Find("btnStrengthen").gameObject;

		lblPrice = transform.Find("btnBuy/lblPrice").GetComponent<UILabel>();
		sprPrice = transform.Find("btnBuy/Sprite").GetComponent<UISprite>();

		sprMax = transform.Find("sprMax").gameObject;
		objNoSale = transform.Find("sprFor").gameObject;

		material = transform.Find("mat").gameObject;
		slider = transform.Find("mat/slider").GetComponent<UISlider>();
		lblLeft = transform.Find("mat/slider/lbl_left").GetComponent<UILabel>();
		lblRight = transform.Find("mat/slider/lbl_right").GetComponent<UILabel>();
		m_notSaleDes = transform.Find("sprFor/Label").GetComponent<UILabel>();
		blackBG= transform.Find("bg").gameObject;
		
		UIEventListener.Get(btnDress).onClick = EquipGun;
		UIEventListener.Get(btnStrengthen).onClick = TurnOtherUI;
		UIEventListener.Get(btnBuy).onClick = BuyItem;
	}

	public void SetData(ActorDataComp data)
	{
		Data = data;
		// Dispatch is by exact runtime type; data of neither type only replaces Data, and the
		// layout below then works on whatever widget state was already there.
		if (Data is PlayerDataComp) {
			UiPlayerData(Data);
		} else if (Data is GunData) {
			UiGunData (Data);
		}

		// With no dress button, the strengthen button (or the max badge if strengthen is hidden)
		// sits centred at x 0; with the dress button showing it moves to x -80 beside it. When
		// both are active only strengthen is moved.
		if ((btnStrengthen.activeSelf || sprMax.activeSelf) && !btnDress.activeSelf) {
			if (btnStrengthen.activeSelf) {
				btnStrengthen.transform.localPosition = new Vector3 (0, -114, 0);
			} else {
				sprMax.transform.localPosition = new Vector3 (0, -114, 0);
			}
		}

		if ((btnStrengthen.activeSelf || sprMax.activeSelf) && btnDress.activeSelf) {
			if (btnStrengthen.activeSelf) {
				btnStrengthen.transform.localPosition = new Vector3 (-80, -114, 0);
			} else {
				sprMax.transform.localPosition = new Vector3 (-80, -114, 0);
			}
		}
	}

	//UI人物信息
	private void UiPlayerData(ActorDataComp data)
	{
		curType = 1;
		blackBG.SetActive (false);
		material.SetActive(false);
		
		PlayerDataComp item = Data as PlayerDataComp;

		// The GameObject name becomes the hero id; ClosePresent, BuyItem and EquipGun parse it
		// back with int.Parse.
		name = item.GetPlayerConfigAttr().id.ToString();
		lblName.text = (item.GetPlayerConfigAttr().heroName);
	
		bool haveRole = RoleMgr.Instance.HaveRole(item.GetPlayerConfigAttr().id);
		// An owned hero offers strengthening while its talent can still go up and shows the max
		// badge otherwise; an unowned hero shows neither and gets the buy button instead.
		if (haveRole)
		{
			if (RoleTalentMgr.Instance.CanUp(item.GetPlayerConfigAttr().id))
			{
				btnStrengthen.SetActive(true);
				sprMax.SetActive(false);
			}
			else
			{
				btnStrengthen.SetActive(false);
				material.SetActive(false);
				sprMax.SetActive(true);
			}
		}
		else
		{
            btnStrengthen.SetActive(false);
			sprMax.SetActive(false);
		}
        
		btnBuy.SetActive(!haveRole);

		
		if (haveRole)
		{
			bool dress = RoleMgr.Instance.isEquipRole(item.GetPlayerConfigAttr().id);
			SetDressState(dress);
		}
		else
		{
			btnDress.SetActive(false);
			btnUndress.SetActive(false);
			
			// The price icon follows the goods unit: Money keeps the sprite's native size, the
			// other two are forced to 41x41, and Diamond's icon is turned 45 degrees. Any other
			// unit keeps the previous icon.
			Goods g = DataCenter.Instance.GoodsDB[item.GetPlayerConfigAttr().goods_id];
			if (g.unit == (int)Goods.UnitType.Money)
			{
				sprPrice.spriteName = "rmb";
				sprPrice.MakePixelPerfect();
				sprPrice.transform.rotation = Quaternion.identity;
			}
			else if (g.unit == (int)Goods.UnitType.GrassIce)	
			{
				sprPrice.spriteName = "jinbi";
				sprPrice.SetDimensions(41, 41);
				sprPrice.transform.rotation = Quaternion.identity;
			}
			else if (g.unit == (int)Goods.UnitType.Diamond)	
			{
				sprPrice.spriteName = "zuanshi";
				sprPrice.SetDimensions(41, 41);
				sprPrice.transform.rotation = Quaternion.Euler(0, 0, 45);
			}
			lblPrice.text = g.price.ToString ();
		}
		lblFight.text = item.GetCombat().ToString();

		UIHelper.SetTexture(txtIcon, item.GetPlayerConfigAttr().pic, true);
		UIHelper.SetTexture(txtSelf, item.GetPlayerConfigAttr().pic_dikuang, false);
		
		// Hero cells hide the grade and type badges that gun cells use.
		sprLevel.gameObject.SetActive(false);
		sprType.gameObject.SetActive(false);
	}
	
	//UI枪信息
	private void UiGunData(ActorDataComp data)
	{
		curType = 2;
		GunData item = Data as GunData;


		name = item.WeaponID.ToString();
		bool haveGun = GunMgr.Instance.HaveGun(item.WeaponID);
		// isCompound runs for every gun and fills the material slider and its labels as a side
		// effect. It may also set the strengthen label, which uiIntensify overwrites for owned
		// guns because it runs later.
		bool canCompound = isCompound (item) ;

		// Everything starts hidden except the material bar, so each branch below only turns on
		// what it needs.
		sprMax.SetActive(false);
		btnStrengthen.SetActive(false);
		btnDress.SetActive(false);
		btnUndress.SetActive(false);
		btnBuy.SetActive(false);
		sprPrice.gameObject.SetActive (false);
		lblPrice.gameObject.SetActive (false);
		objNoSale.SetActive(false);
		blackBG.SetActive (false);
		material.SetActive(true);
		if (haveGun)
		{
			uilevel(item.WeaponConfig.weaponName,item.WeaponLv);
			// At max quality the material bar hides, then max level shows the badge and any lower
			// level offers strengthening. Below max quality, strengthening is offered with the bar
			// still visible.
			if (item.WeaponQualityGrade >= item.WeaponMaxQualityGrade )
			{
				material.SetActive(false);
				if (item.WeaponLv >= item.WeaponMaxLv)
				{
					sprMax.SetActive(true);
				}
				else
				{
					btnStrengthen.SetActive(true);
					uiIntensify();
				}
				
			}
			else
			{
				btnStrengthen.SetActive(true);
				uiIntensify();
			}
			
			SetDressState(GunMgr.Instance.IsEquipGun(item));
		}
		else
		{
			// Unowned guns get the dark background and show Lv.1. If enough pieces are held, the
			// strengthen button appears with isCompound's label. Otherwise notSale == 1 shows the
			// not-for-sale text and any other value shows the price.
			blackBG.SetActive (true);
			uilevel(item.WeaponConfig.weaponName,1);
			if(canCompound)
			{
				btnStrengthen.SetActive(true);
			}
			else
			{
				if(item.WeaponConfig.notSale == 1)
				{
					uinotSaleDes(item);
				}
				else
				{
					isbuy(item);
				}
			}
		}

		
		UIHelper.SetTexture(txtIcon, item.WeaponConfig.weaponPic, 320, 160);
        uiSprLevel(item);

		UIStorage.SetGunQualityTexture(txtSelf, item.WeaponQualityGrade);
		uiSprType(item);
        
		lblFight.text = item.curCombatPower.ToString();
	} 

    void uiSprLevel(GunData gun)
    {
        sprLevel.gameObject.SetActive(true);
        // weaponOrder values 1 to 4 each pick a grade sprite; any other value hides the badge.
        if (gun.WeaponConfig.weaponOrder == 1)
            sprLevel.spriteName =  "c";
        else if (gun.WeaponConfig.weaponOrder == 2)
            sprLevel.spriteName = "B";
        else if (gun.WeaponConfig.weaponOrder == 3)
            sprLevel.spriteName = "a";
        else if (gun.WeaponConfig.weaponOrder == 4)
            sprLevel.spriteName = "s";
        else
            sprLevel.gameObject.SetActive(false);
    }

    void uiSprType(GunData gun)
    {
        sprType.gameObject.SetActive(true);
        // The four listed gun types each pick a type sprite; any other weaponType hides the badge.
        if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.Pistol)
            sprType.spriteName = "tu";
        else if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.MachineGun)
            sprType.spriteName = "zhong";
        else if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.Rifle)
            sprType.spriteName = "ke";
        else if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.ShotGun)
            sprType.spriteName = "ju";
        else
            sprType.gameObject.SetActive(false);
    }

	/// <summary>
	/// 是否可以购买
	/// </summary>
	/// <param name="gun">Gun.</param>
	void isbuy(GunData gun)
	{
		// When the goods entry is null, the buy button, price icon and label all stay hidden from
		// UiGunData's reset.
		Goods good = DataCenter.Instance.GoodsDB [gun.WeaponConfig.goodsId];
		if (good != null) {
			sprPrice.gameObject.SetActive (true);
			lblPrice.gameObject.SetActive (true);
			btnBuy.SetActive (true);
			
			// These units select the same icons as the Money, GrassIce and Diamond cases
			// used for heroes; an unknown unit leaves whatever icon was set before.
			if (good.unit == (int)Goods.UnitType.Money) {
				sprPrice.spriteName = "rmb";
				sprPrice.MakePixelPerfect ();
				sprPrice.transform.rotation = Quaternion.identity;
			} else if (good.unit == (int)Goods.UnitType.GrassIce) {
				sprPrice.spriteName = "jinbi";
				sprPrice.SetDimensions (41, 41);
				sprPrice.transform.rotation = Quaternion.identity;
			} else if (good.unit == (int)Goods.UnitType.Diamond) {
				sprPrice.spriteName = "zuanshi";
				sprPrice.SetDimensions (41, 41);
				sprPrice.transform.rotation = Quaternion.Euler (0, 0, 45);
			}
			lblPrice.text = good.price.ToString ();
		}
	}
	/// <summary>
	/// 可以合成
	/// </summary>
	/// <param name="gun">Gun.</param>
	bool isCompound(GunData gun)
	{
		// Returns true only when the held count of the first cost item reaches the required
		// number. Owned guns use the quality-upgrade cost list, unowned guns the pieces list.
		// Example: 3 held of 10 needed gives slider 0.3 and false. 12 of 10 clamps to 1, sets the
		// compound label and returns true. Max quality returns false before touching the slider.
		bool isRed = false;
		if (gun.WeaponQualityGrade >= gun.WeaponMaxQualityGrade)
		{
			return false;
		}
		float left = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gun.curAttr.weaponQualityCostNum)[0].GoodsID);
		float right = GoodsFactory.GetCostGoods(gun.curAttr.weaponQualityCostNum)[0].Number;
		bool hasGun = GunMgr.Instance.HaveGun(gun.WeaponID);
		if (hasGun)
		{
			left = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gun.curAttr.weaponQualityCostNum)[0].GoodsID);
			right = GoodsFactory.GetCostGoods(gun.curAttr.weaponQualityCostNum)[0].Number;
		}
		else
		{
			left = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gun.WeaponConfig.weaponPieces)[0].GoodsID);
			right = GoodsFactory.GetCostGoods(gun.WeaponConfig.weaponPieces)[0].Number;
		}

		lblLeft.text = left.ToString();
		lblRight.text = right.ToString();
		
		float value = left / right;
		if (value >= 1f)
		{
			value = 1f;
			btnStrengthen.GetComponentInChildren<UILabel>().text = "合 成";
			isRed = true;
		}
		slider.value = value;
		return isRed;
	}
	/// <summary>
	/// 强化
	/// </summary>
    void uiIntensify()
    {
        btnStrengthen.GetComponentInChildren<UILabel>().text = "强 化";
    }
	/// <summary>
	/// 装备等级
	/// </summary>
	void uilevel(string gunName,int level)
	{
		lblName.text = gunName + "  Lv."+level.ToString();
	}
	/// <summary>
	/// 不可购买
	/// </summary>
	/// <param name="gun">Gun.</param>
	void uinotSaleDes(GunData gun)
	{
		objNoSale.SetActive(true);
		m_notSaleDes.text = gun.WeaponConfig.notSaleDes;
	}

	void TurnOtherUI(GameObject go)
	{
		// Input stays blocked until ClosePresent, passed as the load callback, unblocks it.
		UIManager.Instance.BlockInput(true);
		if (curType == 1)
		{
			UIRoleMgr.Instance.LoadUI(ClosePresent,1);
		}
		else if (curType == 2)
		{
				StorageMgr.Instance.LoadUI(ClosePresent, 1);

		}
	}

	void ClosePresent()
	{
		
		if (ClosePresentMainUI != null)
		{
			ClosePresentMainUI();
		}

		UIManager.Instance.BlockInput(false);
		if (curType == 1)
		{
            
			// Uses the id that SetData stored in the GameObject name to select the same item in
			// the opened view.
			UIRoleMgr.Instance.TurnSelectItem(int.Parse(name));
		}
		else if (curType == 2)
		{
			StorageMgr.Instance.storage.ShowGunById(int.Parse(name));
		}

	}

    

	/// <summary>
	/// go is the clicked button, a direct child of this cell, so its parent's name is the id
	/// SetData stored.
	/// </summary>
	void BuyItem(GameObject go)
	{
		if (curType == 1)
		{
			BuyMgr.Instance.Buy(RoleMgr.Instance.GetRole(int.Parse(go.transform.parent.name)).GetPlayerConfigAttr().goods_id,SdkSys.GetSDKPosition(SdkSys.SDKPosition.levelWindow));
		}
		else if (curType == 2)
		{

			GunData item = GunMgr.Instance.GetGunById(int.Parse(go.transform.parent.name));

			// A gun that fails CanBuyThis only shows a tip, and nothing is bought.
			if(false == StorageMgr.Instance.CanBuyThis((int)item.WeaponID)){

					TipMgr.Instance.setTipInfo("活动暂未开放,敬请期待!");
					return ;
			}
			
			Goods good = DataCenter.Instance.GoodsDB[item.WeaponConfig.goodsId];
			
			if (good != null)
			{
				// Unit 8 goes through Push instead of Buy; every other unit is bought with the
				// gun's pushGift passed along.
				if(good.unit == 8)
				{
					BuyMgr.Instance.Push(good.id, SdkSys.GetSDKPosition (SdkSys.SDKPosition.levelWindow));
				}
				else
					BuyMgr.Instance.Buy(good.id,SdkSys.GetSDKPosition (SdkSys.SDKPosition.levelWindow),
					                    GunMgr.Instance.GetGunById(int.Parse(go.transform.parent.name)).WeaponConfig.pushGift);


			}
		}
	}
	
	void EquipGun(GameObject go)
	{
		// Heroes are equipped by id. Guns are looked up by weapon id so that their UniqueID can be
		// passed to ReplaceGun. DressPresentWeapon fires afterwards in both cases.
		if (curType == 1)
		{  
			RoleMgr.Instance.UseRole(int.Parse(go.transform.parent.name));
		}
		else if (curType == 2)
		{
			GunMgr.Instance.ReplaceGun(GunMgr.Instance.GetGunByWeaponID(int.Parse(go.transform.parent.name)).UniqueID);
		}
		
		if (DressPresentWeapon != null)
		{
			DressPresentWeapon();
		}
	}
	
	private void SetDressState(bool dress)
	{
		// For an owned item exactly one of dress and undress is visible.
		btnDress.SetActive(!dress);
		btnUndress.SetActive(dress);
	}
}
