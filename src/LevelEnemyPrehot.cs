using UnityEngine;

/// <summary>
/// This helper removes only this component in Awake, and only when the flag is set.
/// </summary>
public class LevelEnemyPrehot : MonoBehaviour {

    public bool bDestroySelfAfterAwake;

	// Use this for initialization
	
	void Awake () {
        if (bDestroySelfAfterAwake)
        {
            Destroy(this);
        }
	}
	
}
