using UnityEngine;

/// <summary>
/// A row of a scrolled list: the list hands it its data through UpdateData, which calls the
/// row's upData.
/// </summary>
public class LoopBaseItem : MonoBehaviour
{
    public delegate void _UpdateData(object data);

    public _UpdateData upData;

    /// <summary>
    /// The data the row shows now.
    /// </summary>
    public object Data { get; private set; }

    public void UpdateData(object data)
    {
        Data = data;
        if (upData != null)
        {
            upData(data);
        }
    }
}
