using System.Collections.Generic;

/// <summary>
/// Hands out the one storage model of each key, loaded from PlayerPrefs (under the key's name) on
/// first use.
/// </summary>
public class LocalStorageMgr
{
    private static LocalStorageMgr m_Instance;
    public static LocalStorageMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LocalStorageMgr();
            }
            return m_Instance;
        }
    }

    private Dictionary<GoodsFactory.Types, StorageModel> m_Models = new Dictionary<GoodsFactory.Types, StorageModel>();

    public T GetLocalData<T>(GoodsFactory.Types key) where T : StorageModel, new()
    {
        StorageModel model;
        if (!m_Models.TryGetValue(key, out model))
        {
            model = new T();
            model.Load(key.ToString());
            m_Models.Add(key, model);
        }
        return (T)model;
    }
}
