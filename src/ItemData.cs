/*
 * Holds one item's ID, count and its ItemsDB config row, looked up by Init.
 */
using UnityEngine;

public class ItemData : ActorDataComp{
    public int ID;
    public int Number;

    public Items DataConfig;
    public ItemsUse UseConfig;

    public ItemData()
    {
    }

    public void Init(int id)
    {
        ID = id;
        DataConfig = DataCenter.Instance.ItemsDB[id];
    }
}
