using UnityEngine;

/// <summary>
/// Static helpers that clamp, minimize and toggle NGUI panels. They keep no state and act only on
/// the objects passed in.
/// </summary>
public static class NGUIPanelHelper
{
    /// <summary>
    /// Checks the panel bounds.
    /// </summary>
    /// <param name="panelTransform">Panel transform.</param>
    public static void CheckPanelBounds(this Transform panelTransform)
    {
        // The limit is half the screen size in pixels, measured from the centre. A 1920x1080
        // screen gives ±960 and ±540. Integer division drops the odd pixel on odd sizes.
        int boundX = (Screen.width) / 2;
        int boundY = (Screen.height) / 2;
        // Each axis is clamped on its own, so a panel can be moved back on one axis and left alone
        // on the other.
        if (panelTransform.localPosition.x < -boundX)
            panelTransform.SetLocalPositionX(-boundX);
        if (panelTransform.localPosition.x > boundX)
            panelTransform.SetLocalPositionX(boundX);
        if (panelTransform.localPosition.y < -boundY)//ScreenHeight
            panelTransform.SetLocalPositionY(-boundY);
        if (panelTransform.localPosition.y > boundY)
            panelTransform.SetLocalPositionY(boundY);
    }


    /// <summary>
    /// Minimizes the panel.
    /// </summary>
    /// <param name="closePanel">Close panel.</param>
    /// <param name="minimizedPanel">Minimized panel.</param>
    public static void MinimizePanel(GameObject closePanel, GameObject minimizedPanel)
    {
        // The panel being closed is hidden before the minimized one is shown.
        NGUITools.SetActive(closePanel, false);
        NGUITools.SetActive(minimizedPanel, true);

        NGUITools.SetActiveChildren(closePanel, minimizedPanel);
    }

    /// <summary>
    /// Minimizes the panel children.
    /// </summary>
    /// <param name="closePanel">Close panel.</param>
    /// <param name="minimizedPanel">Minimized panel.</param>
    public static void MinimizePanelChildren(GameObject closePanel, GameObject minimizedPanel)
    {
        NGUITools.SetActiveChildren(closePanel, false);
        NGUITools.SetActiveChildren(minimizedPanel, true);
    }


    /// <summary>
    /// Sets the panel enabled.
    /// </summary>
    /// <param name="panelObject">Panel object.</param>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public static void SetPanelEnabled(GameObject panelObject, bool enabled)
    {
        panelObject.SetActive(enabled);

    }



}
