/*
 * One team-member row on the melee result screen, with child widgets cached by name in Awake.
 * UpdateItem fills the four text fields, while SetOwn and SetMVP toggle the two marker sprites
 * independently.
 */
using UnityEngine;

public class UIMeleeClearTeamItem : MonoBehaviour 
{
	Transform cacheTr;

	UISprite sprOwn;
	UISprite sprMVP;
	UILabel lblNickname;
	UILabel lblLevel;
	UILabel lblKillInfo;
	UILabel lblRank;

	void Awake()
	{
		cacheTr = transform;
		sprOwn = cacheTr.Find("sprOwn").GetComponent<UISprite>();
		sprMVP = cacheTr.Find("sprMVP").GetComponent<UISprite>();
		lblNickname = cacheTr.Find("lblNickname").GetComponent<UILabel>();
		lblLevel = cacheTr.Find("lblLevel").GetComponent<UILabel>();
		lblKillInfo = cacheTr.Find("lblKillInfo").GetComponent<UILabel>();
		lblRank = cacheTr.Find("lblRank").GetComponent<UILabel>();
	}

	public void UpdateItem(string nickName, string level, string killInfo, string rank)
	{
		lblNickname.text = nickName;
		lblLevel.text = level;
		lblKillInfo.text = killInfo;
		lblRank.text = rank;
	}

	public void SetOwn(bool state)
	{
		sprOwn.gameObject.SetActive(state);
	}

	public void SetMVP(bool mvp)
	{
		sprMVP.gameObject.SetActive(mvp);
	}

	/// <summary>
	/// Blanks every text field and hides both markers, leaving the row empty while its object stays
	/// active.
	/// </summary>
	public void HideItem()
	{
		sprOwn.gameObject.SetActive(false);
		sprMVP.gameObject.SetActive(false);
		lblNickname.text = string.Empty;
		lblLevel.text = string.Empty;
		lblKillInfo.text = string.Empty;
		lblRank.text = string.Empty;
	}
}
