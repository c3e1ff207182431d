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

public class UIRoot : MonoBehaviour { }
