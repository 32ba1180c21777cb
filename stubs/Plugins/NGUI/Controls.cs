// Stand-in for the NGUI plug-in: buttons, toggles, progress bars and sliders, popup lists, inputs and EventDelegate; they hold their value and run their delegate lists.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    // A one-shot delegate leaves its list once it has run.
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // Runs the callback, or the named method (public or not) of the target with default arguments.
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != mMethodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = ps[i].ParameterType.IsValueType ? System.Activator.CreateInstance(ps[i].ParameterType) : null;
                // NGUI passes the parameters stored in the delegate, but this stub passes a
                // default value for each one (zero, false or null).
                m.Invoke(mTarget, args);
                return true;
            }
        }
        return false;
    }

    bool Same(EventDelegate other)
    {
        if (mCallback != null) return mCallback.Equals(other.mCallback);
        return other.mCallback == null && mTarget == other.mTarget && mMethodName == other.mMethodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null)
            {
                del.Execute();
                if (del.oneShot) list.Remove(del);
            }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        Add(list, del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Same(del)) return;
        list.Add(del);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        Set(list, del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        if (del != null) list.Add(del);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return Remove(list, new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Same(del))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    // Null means this object. Not serialized, so the engine leaves it null instead of making a placeholder.
    [System.NonSerialized] public GameObject tweenTarget;
    /// <summary>
    /// hover, pressed, disabledColor and duration are only held. Nothing here reacts to hover or
    /// press, whereas NGUI's UIButtonColor tweens the target's colour to them.
    /// </summary>
    public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
    public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    bool mInit;
    Color mDefaultColor;

    // The colour of the target widget at rest; setting it recolours the widget.
    public Color defaultColor
    {
        get
        {
            Init();
            return mDefaultColor;
        }
        set
        {
            Init();
            mDefaultColor = value;
            UIWidget w = TargetWidget();
            if (w != null) w.color = value;
        }
    }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        UIWidget w = TargetWidget();
        mDefaultColor = w != null ? w.color : Color.white;
    }

    UIWidget TargetWidget()
    {
        return NGUIFind.On<UIWidget>(tweenTarget != null ? tweenTarget : gameObject);
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// The state sprites, pixelSnap and normalSprite are only held, while NGUI swaps the target's
    /// sprite by state.
    /// </summary>
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap;

    public string normalSprite { get; set; }

    // Enabled when the component is and its collider (if any) is.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = NGUIFind.On<Collider>(gameObject);
            return c == null || c.enabled;
        }
        set
        {
            Collider c = NGUIFind.On<Collider>(gameObject);
            if (c != null) c.enabled = value;
            else enabled = value;
        }
    }

    void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : UIWidgetContainer
{
    static List<UIToggle> list = new List<UIToggle>();

    public static UIToggle current;

    public int group;
    [System.NonSerialized] public UIWidget activeSprite;
    [System.NonSerialized] public Animation activeAnimation;
    /// <summary>
    /// startsActive, activeSprite, activeAnimation and instantTween are not read here, so the value
    /// starts false and nothing is shown or played. NGUI applies startsActive at start and shows
    /// activeSprite when the toggle is on.
    /// </summary>
    public bool startsActive;
    public bool instantTween;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;

    // Turning a toggle of a group on turns the others of that group off; onChange runs on every change.
    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value) return;
            if (value && group != 0)
                foreach (UIToggle t in list.ToArray())
                    if (t != null && t != this && t.group == group && t.mIsActive) t.value = false;
            mIsActive = value;
            UIToggle prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    void Awake() { list.Add(this); }

    void OnDestroy() { list.Remove(this); }

    // A click flips the value, but the toggle that is on in a group stays on.
    void OnClick()
    {
        if (!enabled || (group != 0 && mIsActive)) return;
        value = !value;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    public Transform thumb;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    /// <summary>
    /// These are only held, and setting value draws nothing, where NGUI fills the foreground widget
    /// and moves the thumb.
    /// </summary>
    public UIWidget backgroundWidget { get; set; }
    public UIWidget foregroundWidget { get; set; }
    public FillDirection fillDirection { get; set; }
    public float alpha { get; set; } = 1f;

    // Clamped to 0..1 (and snapped to numberOfSteps when set); onChange runs when it changes.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1) v = Mathf.RoundToInt(v * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
            if (v == mValue) return;
            mValue = v;
            UIProgressBar prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
    public float barSize { get; set; } = 1f;
}

public class UIPopupList : UIWidgetContainer
{
    public enum Position { Auto, Above, Below }
    public enum OpenOn { ClickOrTap, RightClick, DoubleClick, Manual }

    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    /// <summary>
    /// No list ever opens here, so value changes only when code sets it, and the look fields are
    /// only held.
    /// </summary>
    public NGUIText.Alignment alignment = NGUIText.Alignment.Left;
    [System.NonSerialized] public UIAtlas atlas;
    [System.NonSerialized] public UIFont bitmapFont;
    public Color backgroundColor = Color.white;
    public string backgroundSprite;
    public Color highlightColor = Color.white;
    public string highlightSprite;
    public Color textColor = Color.white;
    public int fontSize = 16;
    public bool isAnimated = true;
    public bool isLocalized;
    public OpenOn openOn;
    public Vector2 padding = new Vector2(4f, 4f);
    public Position position;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            UIPopupList prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    public void AddItem(string text) { AddItem(text, null); }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }
}

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public enum OnReturnKey { Default, Submit, NewLine }

    public static UIInput current;

    public Color activeTextColor = Color.white;
    public Color caretColor = Color.white;
    public Color selectionColor = Color.white;
    /// <summary>
    /// There is no typed input here. validation, characterLimit and savedAs are not applied and
    /// onSubmit never runs, while NGUI checks typed characters against them, saves to PlayerPrefs
    /// and runs onSubmit on return.
    /// </summary>
    public int characterLimit;
    public bool hideInput;
    public InputType inputType;
    public KeyboardType keyboardType;
    public OnReturnKey onReturnKey;
    public Validation validation;
    public string savedAs;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";

    public string defaultText { get; set; } = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (mValue == v) return;
            mValue = v;
            UIInput prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }
}
