/*
 * Shows one match entry. Awake finds its labels and textures among the child objects by name, and
 * callers then fill the name, level, character, icon and grade.
 */
using UnityEngine;

public class UIMatchItem : MonoBehaviour 
{
	private UILabel lblName;
	private UILabel lblLevel;
    private UITexture txtIcon;
	private UILabel lblCharacter;

    private UILabel lblGrade;
    private UITexture txtGrade;

	// Use this for initialization
	void Awake ()
    {
		// Each child name must exist. Transform.Find returns null for a missing child, and calling
		// GetComponent on that null throws.
		lblName = transform.Find("lbl_name").GetComponent<UILabel>();
		lblLevel = transform.Find("lbl_level").GetComponent<UILabel>();
        txtIcon = transform.Find("txtIcon").GetComponent<UITexture>();

        lblGrade = transform.Find("lblGrade").GetComponent<UILabel>();
        lblCharacter = transform.Find("lblCharacter").GetComponent<UILabel>();
        txtGrade = transform.Find("txtGrade").GetComponent<UITexture>();
    }
	
	public void UpdateItem(string name, string level, string characterName)
    {
		lblName.text = name;
		lblLevel.text = level;
		lblCharacter.text = characterName;
	}

    public void UpdateIcon(string name)
    {
        UIHelper.SetTexture(txtIcon, name, false);
    }

    /// <summary>
    /// The grade is shown both as a texture and as a label.
    /// </summary>
    public void UpdateGrade(string txtName, string gradeName)
    {
        UIHelper.SetTexture(txtGrade, txtName, false);
        lblGrade.text = gradeName;
    }
}
