// Stand-in for the NGUI plug-in: NGUITools on real objects, and UICamera, through which the host's taps, drags and held touches reach an object as NGUI's events.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // Activating also activates the children when none of them is active (a panel whose content was
    // switched off), and so on down; deactivating switches off the object only.
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        SetActiveSelf(t.gameObject, true);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state) go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
    }

    // Raises the depth of the panels under the object (or, without panels, of its widgets) by 1000.
    public static void BringForward(GameObject go)
    {
        if (go == null) return;
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length > 0)
            foreach (UIPanel p in panels) p.depth += 1000;
        else
            foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.depth += 1000;
    }
}

public class UICamera : MonoBehaviour
{
    static List<UICamera> list = new List<UICamera>();

    // The object last tapped (NGUI's object under the touch); it stays set after the tap.
    public static GameObject hoveredObject;
    // The camera sending an event, while it is sent.
    public static UICamera current;

    public LayerMask eventReceiverMask = new LayerMask { value = -1 };

    public Camera cachedCamera
    {
        get
        {
            Camera cam = GetComponent<Camera>();
            return cam != null ? cam : gameObject.AddComponent<Camera>();
        }
    }

    void Awake() { list.Add(this); }

    void OnDestroy() { list.Remove(this); }

    // The touch device: the first touch in Input, cast through this camera onto the colliders of the
    // event layers. The collider's object gets OnPress(true) when the touch begins, OnDrag while it
    // moves, OnPress(false) when it ends, then OnClick if it did not move.
    GameObject pressed;
    Vector2 lastTouch;
    bool moved;

    void Update()
    {
        list.RemoveAll(c => c == null);
        if (list.Count == 0 || list[0] != this) return;
        Touch[] touches = Input.touches;
        if (touches.Length == 0) return;
        Touch touch = touches[0];
        current = this;
        if (touch.phase == TouchPhase.Began)
        {
            RaycastHit hit;
            pressed = Physics.Raycast(cachedCamera.ScreenPointToRay(touch.position), out hit, Mathf.Infinity, eventReceiverMask.value) ? hit.collider.gameObject : null;
            hoveredObject = pressed;
            lastTouch = touch.position;
            moved = false;
            if (pressed != null) pressed.SendMessage("OnPress", true);
        }
        else if (pressed != null && (touch.position.x != lastTouch.x || touch.position.y != lastTouch.y))
        {
            moved = true;
            pressed.SendMessage("OnDrag", new Vector2(touch.position.x - lastTouch.x, touch.position.y - lastTouch.y));
            lastTouch = touch.position;
        }
        if (pressed != null && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
        {
            GameObject go = pressed;
            pressed = null;
            go.SendMessage("OnPress", false);
            if (!moved) go.SendMessage("OnClick");
        }
        current = null;
    }

    // The UICamera on an object of that layer, else any; with none in the scene, the scene's UI camera
    // ("UI Root (2D) Main/Camera", a placeholder when nothing made it) is given one, on that layer.
    public static UICamera FindCameraForLayer(int layer)
    {
        UICamera cam = Existing(layer);
        if (cam != null) return cam;
        GameObject go = GameObject.Find("UI Root (2D) Main/Camera");
        if (go == null) return null;
        cam = go.GetComponent<UICamera>();
        if (cam == null) cam = go.AddComponent<UICamera>();
        go.layer = layer;
        return cam;
    }

    static UICamera Existing(int layer)
    {
        list.RemoveAll(c => c == null);
        foreach (UICamera c in list)
            if (c.gameObject.layer == layer) return c;
        return list.Count > 0 ? list[0] : null;
    }

    // A tap on the object's collider: OnPress(true), OnPress(false), then OnClick, sent to it.
    public static void Tap(GameObject go)
    {
        hoveredObject = go;
        current = Existing(go.layer);
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
        current = null;
    }

    // A drag over the object by `delta` pixels.
    public static void Drag(GameObject go, Vector2 delta)
    {
        current = Existing(go.layer);
        go.SendMessage("OnDrag", delta);
        current = null;
    }
}
