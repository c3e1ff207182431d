// Stand-in for NGUI's widgets: labels, sprites, textures, panels, sliders and inputs hold their state.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100, height = 100, depth;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public void SetDimensions(int w, int h) { width = w; height = h; }

    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;

    // The game's UIPanel (a project fork of NGUI's) shows and hides a panel by its object.
    public void Show() { gameObject.SetActive(true); }

    public void Hide() { gameObject.SetActive(false); }
}

public class UIProgressBar : UIWidget
{
    public float value;
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public string value = "";
}

// Text list: keeps its lines and shows them, one a line, in textLabel.
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();

    public void Clear()
    {
        lines.Clear();
        if (textLabel != null) textLabel.text = "";
    }

    public void Add(string text)
    {
        lines.Add(text);
        if (textLabel != null) textLabel.text = string.Join("\n", lines);
    }
}

// The UI root: it carries the UI camera, which is NGUI's UICamera.mainCamera and the camera of the touches.
public class UIRoot : MonoBehaviour
{
    void Awake() { UICamera.mainCamera = UICamera.currentCamera = gameObject.AddComponent<Camera>(); }
}
