using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for views: child and component lookups by path, click callbacks, textures by Resources
/// path, number strings and random picks.
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// The component named typeName (e.g. "UIButton") on the child at path; null when either is
    /// missing.
    /// </summary>
    public static Component SubComponentGet(Transform root, string path, string typeName)
    {
        Transform child = root.Find(path);
        if (child == null)
        {
            return null;
        }
        return child.gameObject.GetComponent(typeName);
    }

    /// <summary>
    /// The T on the child at path; null when the child is missing.
    /// </summary>
    public static T SubComponentGet<T>(this Transform root, string path)
    {
        Transform child = root.Find(path);
        if (child == null)
        {
            return default(T);
        }
        return child.GetComponent<T>();
    }

    public static T ComponentGet<T>(Transform root)
    {
        return root.GetComponent<T>();
    }

    public static GameObject ChildObj(this Transform root, string path)
    {
        Transform child = root.Find(path);
        return child != null ? child.gameObject : null;
    }

    public static Transform Child(Transform root, string path)
    {
        return root.Find(path);
    }

    /// <summary>
    /// Clicking the object calls callback with the object (its UIEventListener.onClick).
    /// </summary>
    public static void AddClickCallbackSelf(Transform target, UIEventListener.VoidDelegate callback)
    {
        UIEventListener.Get(target.gameObject).onClick = callback;
    }

    public static void AddClickCallback(Transform root, string path, UIEventListener.VoidDelegate callback)
    {
        AddClickCallbackSelf(root.Find(path), callback);
    }

    /// <summary>
    /// Shows the texture at a Resources path, at its own size when makePixelPerfect.
    /// </summary>
    public static void SetTexture(UITexture texture, string path, bool makePixelPerfect = false)
    {
        texture.mainTexture = Resources.Load<Texture>(path);
        if (makePixelPerfect)
        {
            texture.MakePixelPerfect();
        }
    }

    public static void SetTexture(UITexture texture, string path, int width, int height)
    {
        texture.mainTexture = Resources.Load<Texture>(path);
        texture.SetDimensions(width, height);
    }

    /// <summary>
    /// Shows the texture scaled to fit inside width x height, keeping its proportions.
    /// </summary>
    public static void SetTextureAdaptive(UITexture texture, string path, int width, int height)
    {
        Texture tex = Resources.Load<Texture>(path);
        texture.mainTexture = tex;
        float scale = Mathf.Min((float)width / tex.width, (float)height / tex.height);
        texture.SetDimensions((int)(tex.width * scale), (int)(tex.height * scale));
    }

    public static string Num(this int num)
    {
        return ConstStringTable.GetNumIntern(num);
    }

    public static T Random<T>(this IList<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// An index picked at random with the given weights.
    /// </summary>
    public static int WeightedRandom(List<int> weights)
    {
        int total = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            total += weights[i];
        }
        int pick = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            if (pick < weights[i])
            {
                return i;
            }
            pick -= weights[i];
        }
        return weights.Count - 1;
    }

    /// <summary>
    /// A copy of the list with the items from index start on in random order.
    /// </summary>
    public static List<T> RandomSequence<T>(List<T> list, int start)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > start; i--)
        {
            int j = UnityEngine.Random.Range(start, i + 1);
            T tmp = result[i];
            result[i] = result[j];
            result[j] = tmp;
        }
        return result;
    }
}
