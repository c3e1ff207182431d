/*
 * One box in a melee panel. Awake points btnSelf at the box's own object, caches the description
 * label and the got sprite, and clears the text. Callers then set the text and toggle the sprite.
 */
using UnityEngine;

public class UIMeleeBox : MonoBehaviour
{
	public GameObject btnSelf;
	public int ID;
	public GameObject effect;

	Transform cacheTr;

	UILabel lblDes;
	UISprite sprGot;

	void Awake()
	{
		cacheTr = transform;
		btnSelf = gameObject;

		lblDes = cacheTr.Find("lblDes").GetComponent<UILabel>();
		sprGot = cacheTr.Find("sprGot").GetComponent<UISprite>();
		lblDes.text = string.Empty;

	}

	public void SetDes(string str)
	{
		lblDes.text = str;
	}

	public void EnableSpr(bool state)
	{
		sprGot.gameObject.SetActive(state);
	}
}
