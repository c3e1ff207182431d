/*
 * Looks up the competitive lobby's widgets by child path in Awake, with the five map toggles under
 * the gButtonCon grid. SetMapName and SetMapTexture only update the chosen map's label and
 * picture.
 */
using UnityEngine;

/// <summary>
/// Competitive lobby frame: top bar, the map toggles and the chosen map's name and picture.
/// </summary>
public class UIPVPLevel : UIBase
{
    public UITop top;
    public UIToggle btnRamdom;
    public UIToggle btnTen;
    public UIToggle btnDeath;
    public UIToggle btnBoat;
    public UIToggle btnSubway;
    public UIGrid gButtonCon;
    public UILabel lblMapName;
    public UITexture texMap;

    void Awake()
    {
        base.Awake();
        top = transform.Find("top").GetComponent<UITop>();
        gButtonCon = transform.Find("gButtonCon").GetComponent<UIGrid>();
        // Each path must match the prefab's hierarchy; a renamed child makes Find return null, and
        // the GetComponent call on it then throws.
        btnRamdom = transform.Find("gButtonCon/btnRamdom").GetComponent<UIToggle>();
        btnTen = transform.Find("gButtonCon/btnTen").GetComponent<UIToggle>();
        btnDeath = transform.Find("gButtonCon/btnDeath").GetComponent<UIToggle>();
        btnBoat = transform.Find("gButtonCon/btnBoat").GetComponent<UIToggle>();
        btnSubway = transform.Find("gButtonCon/btnSubway").GetComponent<UIToggle>();
        lblMapName = transform.Find("map/lblMapName").GetComponent<UILabel>();
        texMap = transform.Find("map/texMap").GetComponent<UITexture>();
    }

    public void SetMapName(string mapName)
    {
        lblMapName.text = mapName;
    }

    public void SetMapTexture(string texturePath)
    {
        UIHelper.SetTexture(texMap, texturePath, false);
    }
}
