using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// A value kept in PlayerPrefs under a key: Load reads it into SaveValue, Save writes SaveValue
/// back. Models with structured data keep it in SaveValue as JSON of their public fields.
/// </summary>
public class StorageModel
{
    protected static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions { IncludeFields = true };

    protected string m_Key;

    [JsonIgnore]
    public string SaveValue { get; set; } = string.Empty;

    public virtual void Load(string key)
    {
        m_Key = key;
        SaveValue = PlayerPrefs.GetString(key, string.Empty);
    }

    public virtual void Save()
    {
        PlayerPrefs.SetString(m_Key, SaveValue);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The saved copy of this model read back from SaveValue, or a new empty one when nothing is saved.
    /// </summary>
    protected T ReadJson<T>() where T : StorageModel, new()
    {
        if (string.IsNullOrEmpty(SaveValue))
        {
            return new T();
        }
        return JsonSerializer.Deserialize<T>(SaveValue, s_JsonOptions);
    }

    protected void WriteJson()
    {
        SaveValue = JsonSerializer.Serialize(this, GetType(), s_JsonOptions);
    }
}
