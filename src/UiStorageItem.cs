/*
 * Fills one storage tile from a gun's data, or shows the tile's default placeholder when there is
 * no gun. Awake caches child widgets by fixed hierarchy paths, and UiGunData calls Awake itself if
 * those references are not set yet, so it also works on a tile Unity has not woken. UiGunData then
 * sets the material bar, corner tag, stars, grade letter, type sprite, name and combat labels from
 * the gun and its WeaponConfig.
 */
using UnityEngine;

public class UiStorageItem : MonoBehaviour
{
    private UITexture txtSelf;  
    private UISprite sprLevel;  
    private UISprite sprType;   
    private UILabel lblName;   
    private UILabel lblFight;
    private UITexture txtIcon;  
    private GameObject material;
    private UISlider slider;
    private UILabel lblLeft;
    private UILabel lblRight;

    private GameObject m_default;
    private UISprite attributeTag;
    private UISprite[] stars;

    private void Awake()
    {
        txtSelf = this.GetComponent<UITexture>();
        sprLevel = this.transform.Find("spr_level").GetComponent<UISprite>();
        sprType = this.transform.Find("spr_type").GetComponent<UISprite>();
        lblName = this.transform.Find("lbl_name").GetComponent<UILabel>();
        lblFight = this.transform.Find("lbl_fight").GetComponent<UILabel>();
        txtIcon = this.transform.Find("txt_icon").GetComponent<UITexture>();
        material = this.transform.Find("mat").gameObject;
        slider = this.transform.Find("mat/slider").GetComponent<UISlider>();
        lblLeft = this.transform.Find("mat/slider/lbl_left").GetComponent<UILabel>();
        lblRight = this.transform.Find("mat/slider/lbl_right").GetComponent<UILabel>();
        attributeTag = this.transform.Find("attributeTag").GetComponent<UISprite>();
        m_default = this.transform.Find("default").gameObject;

        Transform trans = this.transform.Find("Stars");
        // The first two children of "Stars" are skipped and only children from index 2 onward
        // become star sprites, so a Stars node with 5 children yields 3 stars.
        int count = trans.childCount - 2;
        stars = new UISprite[count];
        for (int i = 0; i < count; i++)
        {
            stars[i] = trans.GetChild(i + 2).GetComponent<UISprite>();
        }

    }

    public void UiGunData(GunData gun)
    {
        // m_default stays null until Awake has run, so this caches the widgets on demand; the
        // "1403" name is replaced by the weapon ID whenever a gun is shown.
        if (m_default == null)
        {
            Awake();
            this.transform.name = "1403";
        }
        // A gun whose UniqueID is 0 is handled like null and shows the placeholder.
        if (gun != null && gun.UniqueID != 0)
        {
            m_default.gameObject.SetActive(false);
            this.name = gun.WeaponID.ToString();
            material.SetActive(false);
            attributeTag.gameObject.SetActive(true);
            // The material bar shows only while the quality grade is below its maximum; for grade
            // 2 of max 5 it is shown and isCompound fills it, and at max grade it stays hidden.
            if (gun.WeaponQualityGrade < gun.WeaponMaxQualityGrade)
            {
                material.SetActive(true);
                isCompound(gun);
            }
            else
            {
                material.SetActive(false);
            }

            // Each listed GunCornerBack value picks one corner tag sprite, and any other attr
            // value hides the tag that was switched on above.
            if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.BJ)
            {
                attributeTag.spriteName = "ggj_icon";
            }
            else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.GB)
            {
                attributeTag.spriteName = "gbj_icon";
            }
            else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.CN)
            {
                attributeTag.spriteName = "gjz_icon";
            }
            else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.MN)
            {
                attributeTag.spriteName = "fwsh_icon";
            }
            else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.JM)
            {
                attributeTag.spriteName = "js_icon";
            }
            else
            {
                attributeTag.gameObject.SetActive(false);
            }

            uilevel(gun.WeaponConfig.weaponName, gun.WeaponLv);
            UIHelper.SetTexture(txtIcon, gun.WeaponConfig.weaponPic, 320, 160);
            uiSprLevel(gun);
            UIStorage.SetGunQualityTexture(txtSelf, gun.WeaponQuality);
            uiSprType(gun);
            lblFight.text = gun.curCombatPower.ToString();
        }
        else
        {
            m_default.gameObject.SetActive(true);
            // An emptied tile drops its old gun's name and combat.
            lblName.text = lblFight.text = string.Empty;
        }

    }

    private void uiSprLevel(GunData gun)
    {
        int level = gun.WeaponQualityGrade;
        // Every star is reactivated first, so stars hidden for a previous gun come back; stars
        // below the grade are filled and the rest empty. For grade 2, max 4 and 5 stars: stars 0
        // and 1 are filled, 2 and 3 empty, and star 4 is hidden by the loop below.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(true);
            if (i < level)
            {
                stars[i].spriteName = "icon_star";
            }
            else
            {
                stars[i].spriteName = "icon_star1";
            }
        }
        if (gun.WeaponMaxQualityGrade < stars.Length)
        {
            for (int i = gun.WeaponMaxQualityGrade; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
            } 
        }


        sprLevel.gameObject.SetActive(true);

        // weaponOrder values 1 to 4 map to grade letter sprites; any other value hides the grade
        // sprite.
        if (gun.WeaponConfig.weaponOrder == 1)
        {
            sprLevel.spriteName = "c";
        }

        else if (gun.WeaponConfig.weaponOrder == 2)
        {
            sprLevel.spriteName = "B";
        }

        else if (gun.WeaponConfig.weaponOrder == 3)
        {
            sprLevel.spriteName = "a";
        }
        
        else if (gun.WeaponConfig.weaponOrder == 4)
        {
            sprLevel.spriteName = "s";
        }

        else
        {
            sprLevel.gameObject.SetActive(false);
        }
    }

    private void uiSprType(GunData gun)
    {
        sprType.gameObject.SetActive(true);

        // Only these four weapon types have a sprite; any other type hides sprType.
        if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.Pistol)
        {
            sprType.spriteName = "tu";
        }
        else if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.MachineGun)
        {
            sprType.spriteName = "zhong";
        }
        else if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.Rifle)
        {
            sprType.spriteName = "ke";
        }
        else if (gun.WeaponConfig.weaponType == (int)GunConsistDefine.GunType.ShotGun)
        { 
            sprType.spriteName = "ju";
        }

        else
        {
            sprType.gameObject.SetActive(false);
        }
        
    }

    private void uilevel(string gunName, int level)
    {
        // For level 3 this gives the name, two spaces, then "Lv.3".
        lblName.text = gunName + "  Lv." + level.ToString();
    }

    private bool isCompound(GunData gun)
    {
        bool isMeetGreenUpCondition = false;
        // Only the first cost entry from weaponQualityCostNum is read, both for the item ID and
        // for the needed amount.
        float itemHaveNum = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gun.curAttr.weaponQualityCostNum)[0].GoodsID);//材料数目
        float itemNeedNum = GoodsFactory.GetCostGoods(gun.curAttr.weaponQualityCostNum)[0].Number;//材料消耗量
        lblLeft.text = itemHaveNum.ToString();//显示材料
        lblRight.text = itemNeedNum.ToString();
        // The held amount over the needed amount fills the slider, clamped to 1: holding 3 of 4
        // gives 0.75 and returns false, while holding 6 of 4 gives 1 and returns true.
        float rate = itemHaveNum / itemNeedNum;//算出占比
        if (rate >= 1)
        {
            rate = 1;
            isMeetGreenUpCondition = true;
        }
        slider.value = rate;
        return isMeetGreenUpCondition;
    }
}
