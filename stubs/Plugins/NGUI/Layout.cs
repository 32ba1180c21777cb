// Stand-in for the NGUI plug-in: grids and tables that lay out their children, and the drag that moves its object, and the anchor, scroll, key, play and localize components, which hold what is set on them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse }
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
    public enum EnableCondition { DoNothing, EnableThenPlay, IgnoreDisabledState }
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();

    public Arrangement arrangement;
    public Sorting sorting;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>
    /// animateSmoothly and keepWithinPanel are not read here, so children jump straight to their
    /// cells.
    /// </summary>
    public bool animateSmoothly;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    // Set to lay the children out in the next Update.
    public bool repositionNow { get; set; }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Places the (active) children cell by cell from the top left, maxPerLine to a line (0: one line), then calls onReposition.
    public void Reposition()
    {
        List<Transform> list = NGUIFind.Children(transform, hideInactive);
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);

        int x = 0, y = 0, lastX = 0, lastY = 0;
        foreach (Transform t in list)
        {
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
            lastX = Math.Max(lastX, x);
            lastY = Math.Max(lastY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
        {
            // Shift the block so that its pivot point sits on the grid's origin.
            float w = cellWidth * (arrangement == Arrangement.Horizontal ? lastX : lastY);
            float h = cellHeight * (arrangement == Arrangement.Horizontal ? lastY : lastX);
            Vector2 po = PivotOffset(pivot);
            foreach (Transform t in list)
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x - w * po.x, p.y + h * (1f - po.y), p.z);
            }
        }
        if (onReposition != null) onReposition();
    }

    // (0, 1) for the top left corner, (1, 0) for the bottom right.
    internal static Vector2 PivotOffset(UIWidget.Pivot p)
    {
        int i = (int)p;
        return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
    }
}

public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();

    public int columns;
    public Direction direction;
    public Sorting sorting;
    /// <summary>
    /// pivot, cellAlignment and keepWithinPanel are not read here. A cell's size is that of the
    /// UIWidget on the child itself, where NGUI measures the bounds of all widgets under the child.
    /// </summary>
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public Vector2 padding;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    public bool repositionNow { get; set; }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Places the (active) children in rows of `columns` cells (0: one row); a column is as wide as its widest
    // widget, a row as tall as its tallest, plus padding on each side. Then calls onReposition.
    public void Reposition()
    {
        List<Transform> list = NGUIFind.Children(transform, hideInactive);
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);

        int cols = columns > 0 ? columns : Math.Max(list.Count, 1);
        int rows = (list.Count + cols - 1) / cols;
        float[] colW = new float[cols];
        float[] rowH = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            UIWidget w = NGUIFind.On<UIWidget>(list[i].gameObject);
            if (w == null) continue;
            colW[i % cols] = Math.Max(colW[i % cols], w.width);
            rowH[i / cols] = Math.Max(rowH[i / cols], w.height);
        }
        for (int i = 0; i < list.Count; i++)
        {
            float x = padding.x, y = padding.y;
            for (int c = 0; c < i % cols; c++) x += colW[c] + padding.x * 2f;
            for (int r = 0; r < i / cols; r++) y += rowH[r] + padding.y * 2f;
            Transform t = list[i];
            t.localPosition = new Vector3(x, direction == Direction.Down ? -y : y, t.localPosition.z);
        }
        if (onReposition != null) onReposition();
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    /// <summary>
    /// Only held. Nothing positions the object, unlike NGUI, which keeps it at the chosen side of
    /// the container.
    /// </summary>
    [NonSerialized] public GameObject container;
    public Side side = Side.Center;
    public Vector2 pixelOffset;
}

public class UIStretch : MonoBehaviour
{
    /// <summary>
    /// Only held, and no stretching is done.
    /// </summary>
    [NonSerialized] public GameObject container;
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
    public delegate void OnDragNotification();

    /// <summary>
    /// Nothing scrolls here, and none of the notifications is called.
    /// </summary>
    public Movement movement;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public bool disableDragIfFits;
    public bool iOSDragEmulation = true;
    public bool restrictWithinPanel = true;
    public bool smoothDragStart = true;
    public float momentumAmount = 35f;
    public float scrollWheelFactor = 0.25f;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    [NonSerialized] public UIProgressBar horizontalScrollBar;
    [NonSerialized] public UIProgressBar verticalScrollBar;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;
}

public class UIDragObject : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    [NonSerialized] public Transform target;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel;

    // While enabled, a drag over the object moves the target (else the object) with the touch; the
    // UI's world units are screen pixels.
    void OnDrag(Vector2 delta)
    {
        if (!enabled) return;
        Transform t = target != null ? target : transform;
        // NGUI converts the delta through the camera and applies dragEffect and
        // restrictWithinPanel. Here the delta is added as it is, and both fields are only held.
        t.position += new Vector3(delta.x, delta.y, 0f);
    }
}

public class UIKeyBinding : MonoBehaviour
{
    public enum Action { PressAndClick, Select, All }
    public enum Modifier { Any, Shift, Control, Alt, None }

    /// <summary>
    /// Keys are not read here, so the binding does nothing.
    /// </summary>
    public KeyCode keyCode;
    public Modifier modifier;
    public Action action;
}

public class UIKeyNavigation : MonoBehaviour
{
    public enum Constraint { None, Vertical, Horizontal, Explicit }

    /// <summary>
    /// Only held, and no key moves the selection.
    /// </summary>
    public Constraint constraint;
    public bool startsSelected;
    [NonSerialized] public GameObject onUp;
    [NonSerialized] public GameObject onDown;
    [NonSerialized] public GameObject onLeft;
    [NonSerialized] public GameObject onRight;
    [NonSerialized] public GameObject onClick;
}

public class UIPlayTween : MonoBehaviour
{
    /// <summary>
    /// Nothing plays on the trigger, and onFinished never runs here.
    /// </summary>
    [NonSerialized] public GameObject tweenTarget;
    public int tweenGroup;
    public AnimationOrTween.Trigger trigger;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public bool resetOnPlay;
    public bool resetIfDisabled;
    public bool includeChildren;
    public AnimationOrTween.EnableCondition ifDisabledOnPlay;
    public AnimationOrTween.DisableCondition disableWhenFinished;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
}

public class UIPlayAnimation : MonoBehaviour
{
    /// <summary>
    /// Only held, as with UIPlayTween: nothing plays and onFinished never runs.
    /// </summary>
    [NonSerialized] public Animation target;
    [NonSerialized] public Animator animator;
    public string clipName;
    public AnimationOrTween.Trigger trigger;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public bool resetOnPlay;
    public bool clearSelection;
    public AnimationOrTween.EnableCondition ifDisabledOnPlay;
    public AnimationOrTween.DisableCondition disableWhenFinished;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
}

public class UIPlaySound : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom, OnEnable, OnDisable }

    /// <summary>
    /// No sound plays here.
    /// </summary>
    [NonSerialized] public AudioClip audioClip;
    public Trigger trigger;
    public float volume = 1f;
    public float pitch = 1f;
}

public class UILocalize : MonoBehaviour
{
    /// <summary>
    /// key is never looked up here, so the text shown is whatever value is set, where NGUI takes it
    /// from Localization by key.
    /// </summary>
    public string key;

    string mValue;

    // Setting it shows the text on the object's label, if it has one.
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            UILabel label = NGUIFind.On<UILabel>(gameObject);
            if (label != null) label.text = value;
        }
    }
}
