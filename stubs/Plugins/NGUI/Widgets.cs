// Stand-in for the NGUI plug-in: widgets, sprites, labels, panels and the asset types they name; they hold their state and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>
    /// Does nothing here. In NGUI it repositions the rect against its anchor targets.
    /// </summary>
    public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public float aspectRatio = 1f;

    Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public int depth { get; set; }
    public Pivot pivot { get; set; } = Pivot.Center;
    public Shader shader { get; set; }

    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

    float mFillAmount = 1f;

    public Type type { get; set; }
    public Flip flip { get; set; }
    public FillDirection fillDirection { get; set; } = FillDirection.Radial360;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get; set; }
    public Vector4 border { get; set; }
    public Material material { get; set; }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
    public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    public bool fixedAspect { get; set; }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D { get; set; }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get; set; } = 16;
    public NGUIText.Alignment alignment { get; set; }
    public bool applyGradient { get; set; }
    public Color gradientTop { get; set; } = Color.white;
    public Color gradientBottom { get; set; } = Color.white;
    public Effect effectStyle { get; set; }
    public Color effectColor { get; set; } = Color.black;
    public Vector2 effectDistance { get; set; } = Vector2.one;
    public int spacingX { get; set; }
    public int spacingY { get; set; }
    public bool multiLine { get; set; } = true;
    public bool supportEncoding { get; set; } = true;
    public NGUIText.SymbolStyle symbolStyle { get; set; }
    public Overflow overflowMethod { get; set; }
}

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    public bool alwaysOnScreen;
    public bool anchorOffset;
    public bool cullWhileDragging = true;
    public bool generateNormals;
    public RenderQueue renderQueue;
    public bool showInPanelTool = true;
    public bool softBorderPadding = true;
    public bool widgetsAreStatic;

    float mAlpha = 1f;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get; set; }
    public int sortingOrder { get; set; }
    public UIDrawCall.Clipping clipping { get; set; }
    public Vector2 clipOffset { get; set; }
    public Vector2 clipSoftness { get; set; } = new Vector2(4f, 4f);
    // The clip region: centre (x, y) and size (z, w).
    public Vector4 clipRange { get; set; } = new Vector4(0f, 0f, 300f, 200f);
    public float width { get { return GetViewSize().x; } }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(clipRange.z, clipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

/// <summary>
/// Holds no sprites or material here, unlike NGUI's atlas, which keeps its sprite list and
/// material.
/// </summary>
public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
    public enum SymbolStyle { None, Normal, Colored }
}

// Lookups that report only the components an object really has (GetComponent adds one to a scene placeholder).
static class NGUIFind
{
    internal static T On<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        foreach (T c in go.GetComponentsInChildren<T>(true))
            if (c.gameObject == go) return c;
        return null;
    }

    internal static List<Transform> Children(Transform parent, bool activeOnly)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!activeOnly || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }
}
