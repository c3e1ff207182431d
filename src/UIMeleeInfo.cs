/*
 * Melee info panel. Awake caches the four achievement labels, the rank button and the boxes under
 * Down/Grid. SetAchievement writes the rank, kill, battle and MVP counts, each formatted through
 * ConstStringTable.GetNumIntern.
 */
using UnityEngine;

public class UIMeleeInfo : UIBase
{
	Transform cacheTr;

	UILabel lblRank;
	UILabel lblKill;
	UILabel lblVictory;
	UILabel lblMVP;
	public GameObject btnRank;

	public UIMeleeBox[] meleeBoxArray;

	void Awake()
	{
		base.Awake();

		cacheTr = transform;

		btnRank = cacheTr.Find("btnRank").gameObject;
		lblRank = cacheTr.Find("Achievement/lblRank").GetComponent<UILabel>();
		lblKill = cacheTr.Find("Achievement/lblKill").GetComponent<UILabel>();
		lblVictory = cacheTr.Find("Achievement/lblVictory").GetComponent<UILabel>();
		lblMVP = cacheTr.Find("Achievement/lblMVP").GetComponent<UILabel>();
		meleeBoxArray = cacheTr.Find("Down/Grid").GetComponentsInChildren<UIMeleeBox>();
	}

	public void SetAchievement(int rank, int kill, int battleNum, int mvp)
	{
		lblKill.text = ConstStringTable.GetNumIntern(kill);
		lblRank.text = ConstStringTable.GetNumIntern(rank);
		lblVictory.text = ConstStringTable.GetNumIntern(battleNum);
		lblMVP.text = ConstStringTable.GetNumIntern(mvp);
	}

}
