/*
 * Shows a weapon icon with a countdown ring and label, plus a second panel that compares two
 * weapon entries. Awake caches the children, builds interned strings for each tenth of a second of
 * the full duration, and shows "bg" while hiding "Escape". StartTimer or ResetTimer sets
 * startTime, so Update lowers allTime each frame, refreshes the label and fill, and calls
 * StopTimer at zero, which closes the view through UIMasterWeaponMgr. SetEscapeData runs
 * EscapeInit on first use, swaps the visible panel and fills both UIWeaponInfo entries.
 */
using UnityEngine;

public class UIMasterWeapon : UIBase
{
    /// <summary>
    /// Full duration, copied from allTime in Awake. ResetTimer restores allTime from it, and Update
    /// divides by it to get the fill ratio.
    /// </summary>
    private float storeTime;
    public bool startTime;

    private UITexture weaponIcon;
    private UISprite sprTime;
    private UILabel lblTime;
    public GameObject btnChange;

    /// <summary>
    /// Entry i holds i/10 formatted "F1". With 5 seconds there are 51 entries, "0.0" to "5.0", and
    /// Update reads label text from here instead of formatting a number each frame.
    /// </summary>
    private string[] dict;
    /// <summary>
    /// Remaining seconds. It counts down in Update, and its starting value also sets the size of
    /// dict in Awake.
    /// </summary>
    private float allTime = 5f;

    #region //吃鸡免死逃生专用
    private Transform _transform;
    [HideInInspector]
    public GameObject m_escape;
    [HideInInspector]
    public GameObject m_myWeaponInfo;
    [HideInInspector]
    public GameObject m_pickWeaponInfo;
    [HideInInspector]
    public UIWeaponInfo m_myWeaponInfos;
    [HideInInspector]
    public UIWeaponInfo m_pickWeaponInfos;
    [HideInInspector]
    public GameObject m_bg;
    [HideInInspector]
    public GameObject m_bclose;

    /// <summary>
    /// A plain class, not a component, that binds one weapon-info panel by child names. Init must
    /// run before mReset, because mReset uses the fields Init assigns.
    /// </summary>
    public class UIWeaponInfo
    {
        private Transform _transform;

        public UISprite m_ilevel;
        [HideInInspector]
        public GameObject m_sHi;
        public UITexture m_iicon;
        public UILabel m_tDamage;
        public UILabel m_tNmae;
        public UILabel m_tTypeName;

        /// <summary>
        /// Values for one panel. m_Damage picks the text color and the highlight: -1, 0 or 1.
        /// </summary>
        public class Data
        {
            public string m_ilevelV = string.Empty;
            public string m_iiconV = string.Empty;
            public int m_Damage = 0;
            public string m_tDamageV = string.Empty;
            public string m_tNmaeV = string.Empty;
            public string m_tTypeNameV = string.Empty;
        }

        private const string colorGreen = "[15FF00]";
        private const string colorWhite = "[FFFFFF]";
        private const string colorRed = "[FF0000]";

        public void Init(Transform transform)
        {
            _transform = transform;
            m_ilevel = UIHelper.SubComponentGet<UISprite>(_transform, "Ilevel");
            m_sHi = UIHelper.ChildObj(_transform, "SHi");
            m_iicon = UIHelper.SubComponentGet<UITexture>(_transform, "Iicon");
            m_tDamage = UIHelper.SubComponentGet<UILabel>(_transform, "TDamage");
            m_tNmae = UIHelper.SubComponentGet<UILabel>(_transform, "TNmae");
            m_tTypeName = UIHelper.SubComponentGet<UILabel>(_transform, "TTypeName");
        }

        /// <summary>
        /// The argument is cast with "as", so anything other than Data gives null and the first
        /// field access throws. SHi is hidden first and shown again only for m_Damage -1. The color
        /// is white for 0, red for -1 and green for 1. Any other value leaves the prefix empty, so
        /// the labels keep their own color. Example: m_Damage -1 and name "AK" give "[FF0000]AK".
        /// </summary>
        public void mReset(object updateData)
        {
            Data mData = updateData as Data;
            m_ilevel.spriteName = mData.m_ilevelV;
            bool makePixelPerfect = false;
            // Only this exact texture path gets pixel-perfect sizing.
            if(mData.m_iiconV == "UI/Texture/picShoulei")
            {
                makePixelPerfect = true;
            }
            UIHelper.SetTexture(m_iicon, mData.m_iiconV, makePixelPerfect);
            string mColor = string.Empty;
            m_sHi.SetActive(false);
            if (mData.m_Damage == 0)
            {
                mColor = colorWhite;
            }
            if (mData.m_Damage == -1)
            {
                mColor = colorRed;
                m_sHi.SetActive(true);
            }
            if (mData.m_Damage == 1)
            {
                mColor = colorGreen;
            }
            m_tDamage.text = mColor + mData.m_tDamageV;
            m_tNmae.text = mColor + mData.m_tNmaeV;
            m_tTypeName.text = mColor + mData.m_tTypeNameV;

        }
    }
    #endregion


    void Awake()
    {
        base.Awake();
        weaponIcon = transform.Find("bg/icon").GetComponent<UITexture>();
        sprTime = transform.Find("time/Sprite").GetComponent<UISprite>();
        lblTime = transform.Find("time/Label").GetComponent<UILabel>();
        btnChange = transform.Find("btnChange").gameObject;

        storeTime = allTime;
        // The size is whole seconds × 10 + 1, and the cast drops any fraction. For example, 5f
        // gives 51 slots, and 5.5f would also give 51.
        dict = new string[((int)allTime) * 10 + 1];
        for (int i = 0; i < dict.Length; i++)
        {
            float temp = i / 10f;
            dict[i] = string.Intern(temp.ToString("F1"));
        }



        //吃鸡免死专用
        m_escape = UIHelper.ChildObj(this.transform, "Escape");
        m_bg = UIHelper.ChildObj(this.transform, "bg");
        m_escape.SetActive(false);
        m_bg.SetActive(true);
    }

    #region //初始化吃鸡免死组件
    /// <summary>
    /// Creates both UIWeaponInfo instances and binds them to "Escape/MyWeaponInfo" and
    /// "Escape/PickWeaponInfo". The close button calls StopTimer, which also closes the whole view.
    /// </summary>
    public void EscapeInit()
    {
        m_myWeaponInfos = new UIWeaponInfo();
        m_pickWeaponInfos = new UIWeaponInfo();
        _transform = this.transform;
        m_escape = UIHelper.ChildObj(this.transform, "Escape");
        m_bg = UIHelper.ChildObj(this.transform, "bg");
        m_bclose = UIHelper.ChildObj(_transform, "Escape/close");
        m_myWeaponInfo = UIHelper.ChildObj(_transform, "Escape/MyWeaponInfo");
        m_pickWeaponInfo = UIHelper.ChildObj(_transform, "Escape/PickWeaponInfo");

        m_myWeaponInfos.Init(m_myWeaponInfo.transform);
        m_pickWeaponInfos.Init(m_pickWeaponInfo.transform);

        UIEventListener.Get(m_bclose).onClick = delegate (GameObject go)
        {
            StopTimer();
        };
    }
    #endregion

    /// <summary>
    /// 吃鸡免死数值设置
    /// </summary>
    /// <param name="mdata"></param>
    /// <param name="pickdeta"></param>
    public void SetEscapeData(UIWeaponInfo.Data mdata, UIWeaponInfo.Data pickdeta)
    {
        // A null m_myWeaponInfos means EscapeInit has not run yet, so the first call sets
        // everything up.
        if (m_myWeaponInfos == null)
        {
            EscapeInit();
        }

        m_escape.SetActive(true);
        m_bg.SetActive(false);
        m_myWeaponInfos.mReset(mdata);
        m_pickWeaponInfos.mReset(pickdeta);
    }

    public void SetWeaponTxt(int weaponID)
    {
       UIHelper.SetTexture(weaponIcon, DataCenter.Instance.WeaponConfigDB[weaponID].weaponPic);
    }

    public void StartTimer()
    {
        startTime = true;
    }

    public void StopTimer()
    {
        startTime = false;

        //关闭显示
        UIMasterWeaponMgr.Instance.Close();
    }

    public void ResetTimer()
    {
        startTime = true;
        allTime = storeTime;
        // The fill is set to full right away instead of waiting for the next Update.
        sprTime.fillAmount = 1f;
    }

    void Update()
    {
        if (startTime)
        {
            // Trace: storeTime 5, after about 2 seconds allTime is near 3, so the fill is near 0.6
            // and the label reads "3.0" or "2.9".
            allTime -= Time.deltaTime;
            lblTime.text = GetIntern(allTime);
            sprTime.fillAmount = allTime / storeTime;
            // StopTimer clears startTime, so this branch runs once per countdown.
            if(allTime <= 0)
            {
                StopTimer();
            }
        }
    }

    string GetIntern(float time)
    {
        // Clamped to the full length and to 0, which keeps index inside dict. Example: 3.47 s
        // left gives index 34, "3.4".
        int index = Mathf.Clamp(Mathf.FloorToInt(time * 10f), 0, ((int)storeTime) * 10);
        return dict[index];
    }

    void OnDestroy()
    {
        base.OnDestroy();

        // base.OnDestroy runs first, then the lookup array is released.
        dict = null;
    }

}
