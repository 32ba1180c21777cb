using System;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

#region UI System
/// <summary>
/// The ngui Extensions.
/// </summary>
public static class NGUIExtensions
{
    #region UIBasicComponent

    #region UIWidget
    /// <summary>
    /// Get UIWidget Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIWidget GetUIWidgetComponent(this GameObject go)
    {
        // Get-or-add rule shared by every Get...Component helper here: the result is never null
        // for a live object, because a missing component is added on the spot. Each addition logs
        // a warning that names the object, so a warning in the log means the object was not set up
        // with that component beforehand.
        UIWidget widget = go.GetComponent<UIWidget>();
        if(widget==null)
        {
            // AddComponent runs only on the first call for an object; later calls find this
            // instance through GetComponent, so the warning is logged once per object.
            widget = go.AddComponent<UIWidget>();
            Debug.LogWarning(go.name + " (UIWidget) component was missing, so the (UIWidget) component was added!");
        }
        return widget;
    }

    #endregion
    #region UISprite
    /// <summary>
    /// Get UISprite Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UISprite GetUISpriteComponent(this GameObject go)
    {
        UISprite sprite = go.GetComponent<UISprite>();
        if(sprite==null)
        {
            sprite = go.AddComponent<UISprite>();
            Debug.LogWarning(go.name + " (UISprite) component was missing, so the (UISprite) component was added!");
        }
        return sprite;
    }
    /// <summary>
    /// Sets the UISprite atlas.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="atlas"></param>
    public static void SetUISpriteAtlas(this GameObject go, UIAtlas atlas)
    {
        go.GetUISpriteComponent().atlas = atlas;
    }
    /// <summary>
    /// Sets the UISprite name.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="spriteName"></param>
    public static void SetUISpriteName(this GameObject go, string spriteName)
    {
        go.GetUISpriteComponent().spriteName = spriteName;
    }
    /// <summary>
    /// Sets the UISprite shader.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="shader"></param>
    public static void SetUISpriteShader(this GameObject go, Shader shader)
    {
        go.GetUISpriteComponent().shader = shader;
    }
    /// <summary>
    /// Sets the UISprite type.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    public static void SetUISpriteType(this GameObject go, UIBasicSprite.Type type)
    {
        go.GetUISpriteComponent().type = type;
    }
    /// <summary>
    /// Sets the UISprite flip.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="flip"></param>
    public static void SetUISpriteFlip(this GameObject go, UIBasicSprite.Flip flip)
    {
        go.GetUISpriteComponent().flip = flip;
    }
    /// <summary>
    /// Sets the UISprite filldirection.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fillDirection"></param>
    public static void SetUISpriteFillDirection(this GameObject go, UIBasicSprite.FillDirection fillDirection)
    {
        go.GetUISpriteComponent().fillDirection = fillDirection;
    }
    /// <summary>
    /// Sets the UISprite fillamount.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fillAmount"></param>
    public static void SetUISpriteFillAmount(this GameObject go, float fillAmount)
    {
        go.GetUISpriteComponent().fillAmount = fillAmount;
    }
    /// <summary>
    /// Sets the UISprite isinvert.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isInvert"></param>
    public static void SetUISpriteIsInvert(this GameObject go, bool isInvert)
    {
        go.GetUISpriteComponent().invert = isInvert;
    }
    #endregion

    #region UILabel
    /// <summary>
    /// Get UILabel Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UILabel GetUILabelComponent(this GameObject go)
    {
        UILabel label = go.GetComponent<UILabel>();
        if(label==null)
        {
            label = go.AddComponent<UILabel>();
            Debug.LogWarning(go.name + " (UILabel) component was missing, so the (UILabel) component was added!");
        }
        return label;
    }
    /// <summary>
    /// Sets the UILabel fontsize.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="size"></param>
    public static void SetUILabelFontSize(this GameObject go, int size)
    {
        go.GetUILabelComponent().fontSize = size;
    }
    /// <summary>
    /// Sets the UILabel text.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="text"></param>
    public static void SetUILabelText(this GameObject go, string text)
    {
        go.GetUILabelComponent().text = text;
    }
    /// <summary>
    /// Sets the UILabel overflow.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="overflow"></param>
    public static void SetUILabelOverflow(this GameObject go, UILabel.Overflow overflow)
    {
        go.GetUILabelComponent().overflowMethod = overflow;
    }
    /// <summary>
    /// Sets the UILabel alignment.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="alignment"></param>
    public static void SetUILabelAlignment(this GameObject go, NGUIText.Alignment alignment)
    {
        go.GetUILabelComponent().alignment = alignment;
    }
    /// <summary>
    /// Sets the UILabel IsApply gradient.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="apply"></param>
    public static void SetUILabelApplyGradient(this GameObject go, bool apply)
    {
        go.GetUILabelComponent().applyGradient = apply;
    }
    /// <summary>
    /// Sets the UILabel topcolor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="topcolor"></param>
    public static void SetUILabelGradientTopColor(this GameObject go, Color topcolor)
    {
        go.GetUILabelComponent().gradientTop = topcolor;
    }
    /// <summary>
    /// Sets the UILabel bottomcolor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="bottomcolor"></param>
    public static void SetUILabelGradientBottomColor(this GameObject go, Color bottomcolor)
    {
        go.GetUILabelComponent().gradientBottom = bottomcolor;
    }
    /// <summary>
    /// Sets the UILabel effectstyle.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="effectstyle"></param>
    public static void SetUILabelEffectStyle(this GameObject go, UILabel.Effect effectstyle)
    {
        go.GetUILabelComponent().effectStyle = effectstyle;
    }
    /// <summary>
    /// Sets the UILabel effectcolor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="effectcolor"></param>
    public static void SetUILabelEffectColor(this GameObject go, Color effectcolor)
    {
        go.GetUILabelComponent().effectColor = effectcolor;
    }
    /// <summary>
    /// Sets the UILabel effectdistance.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="effectdistance"></param>
    public static void SetUILabelEffectDistance(this GameObject go, Vector2 effectdistance)
    {
        go.GetUILabelComponent().effectDistance = effectdistance;
    }
    /// <summary>
    /// Sets the UILabel spacingX.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="x"></param>
    public static void SetUILabelSpacingX(this GameObject go, int x)
    {
        go.GetUILabelComponent().spacingX = x;
    }
    /// <summary>
    /// Sets the UILabel spacingY.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="y"></param>
    public static void SetUILabelSpacingY(this GameObject go, int y)
    {
        go.GetUILabelComponent().spacingY = y;
    }
    /// <summary>
    /// Sets the UILabel spacing.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public static void SetUILabelSpacing(this GameObject go, int x, int y)
    {
        // Two lookups, one component: the first call adds the label if it is missing, and the
        // second finds it, so the warning appears at most once.
        go.GetUILabelComponent().spacingX = x;
        go.GetUILabelComponent().spacingY = y;
    }
    /// <summary>
    /// Sets the UILabel IsMultiLine.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isMultiLine"></param>
    public static void SetUILableIsMultiLine(this GameObject go, bool isMultiLine)
    {
        go.GetUILabelComponent().multiLine = isMultiLine;
    }
    /// <summary>
    /// Sets the UILabel IsSupportEncoding.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isSupportEncoding"></param>
    public static void SetUILabelSupportEncoding(this GameObject go, bool isSupportEncoding)
    {
        go.GetUILabelComponent().supportEncoding = isSupportEncoding;
    }
    /// <summary>
    /// Sets the UILabel symbol style.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="symbolStyle"></param>
    public static void SetUILabelSymbolStyle(this GameObject go, NGUIText.SymbolStyle symbolStyle)
    {
        go.GetUILabelComponent().symbolStyle = symbolStyle;
    }
    /// <summary>
    /// Sets the UILabel overflow method.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="overflow"></param>
    public static void SetUILabelOverFlowMethod(this GameObject go, UILabel.Overflow overflow)
    {
        go.GetUILabelComponent().overflowMethod = overflow;
    }
    #endregion

    #region UITexture
    /// <summary>
    /// Get UITexture Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UITexture GetUITextureComponent(this GameObject go)
    {
        UITexture utexture = go.GetComponent<UITexture>();
        if(utexture==null)
        {
            utexture = go.AddComponent<UITexture>();
            Debug.LogWarning(go.name + " (UITexture) component was missing, so the (UITexture) component was added!");
        }
        return utexture;
    }
    /// <summary>
    /// Sets the UITexture.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="texture"></param>
    public static void SetUITexture(this GameObject go, Texture texture)
    {
        go.GetUITextureComponent().mainTexture = texture;
    }
    /// <summary>
    /// Sets the UITexture material.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="material"></param>
    public static void SetUITextureMaterial(this GameObject go, Material material)
    {
        go.GetUITextureComponent().material = material;
    }
    /// <summary>
    /// Sets the UITexture shader.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="shader"></param>
    public static void SetUITextureShader(this GameObject go, Shader shader)
    {
        go.GetUITextureComponent().shader = shader;
    }
    /// <summary>
    /// Sets the UITexture uvrect.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="uvrect"></param>
    public static void SetUITextureUVRect(this GameObject go, Rect uvrect)
    {
        go.GetUITextureComponent().uvRect = uvrect;
    }
    /// <summary>
    /// Sets the UITexture border.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="border"></param>
    public static void SetUITextureBorder(this GameObject go, Vector4 border)
    {
        go.GetUITextureComponent().border = border;
    }
    /// <summary>
    /// Sets the UITexture fixedAspect
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isfixed"></param>
    public static void SetUITextureFixedAspect(this GameObject go, bool isfixed)
    {
        go.GetUITextureComponent().fixedAspect = isfixed;
    }
    /// <summary>
    /// Sets the UITexture type.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="texturetype"></param>
    public static void SetUITextureType(this GameObject go, UIBasicSprite.Type texturetype)
    {
        go.GetUITextureComponent().type = texturetype;
    }
    /// <summary>
    /// Sets the UITexture flip.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="flip"></param>
    public static void SetUITextureFlip(this GameObject go, UIBasicSprite.Flip flip)
    {
        go.GetUITextureComponent().flip = flip;
    }
    /// <summary>
    /// Sets the UITexture color.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUITextureColor(this GameObject go, Color color)
    {
        go.GetUITextureComponent().color = color;
    }
    #endregion

    #region UI2DSprite
    /// <summary>
    /// Get UI2DSprite Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UI2DSprite GetUI2DSpriteComponent(this GameObject go)
    {
        UI2DSprite uisprite = go.GetComponent<UI2DSprite>();
        if(uisprite==null)
        {
            uisprite = go.AddComponent<UI2DSprite>();
            Debug.LogWarning(go.name + " (UI2DSprite) component was missing, so the (UI2DSprite) component was added!");
        }
        return uisprite;
    }
    /// <summary>
    /// Sets the UI2DSprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="sprite"></param>
    public static void SetUI2DSprite(this GameObject go, Sprite sprite)
    {
        go.GetUI2DSpriteComponent().sprite2D = sprite;
    }
    /// <summary>
    /// Sets the UI2DSprite material
    /// </summary>
    /// <param name="go"></param>
    /// <param name="material"></param>
    public static void SetUI2DSpriteMaterial(this GameObject go, Material material)
    {
        go.GetUI2DSpriteComponent().material = material;
    }
    /// <summary>
    /// Sets the UI2DSprite shader.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="shader"></param>
    public static void SetUI2DSpriteShader(this GameObject go, Shader shader)
    {
        go.GetUI2DSpriteComponent().shader = shader;
    }
    /// <summary>
    /// Sets the UI2DSprite border.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="border"></param>
    public static void SetUI2DSpriteBorder(this GameObject go, Vector4 border)
    {
        go.GetUI2DSpriteComponent().border = border;
    }
    /// <summary>
    /// Sets the UI2DSprite type.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="sprite2dtype"></param>
    public static void SetUI2DSpriteType(this GameObject go, UIBasicSprite.Type sprite2dtype)
    {
        go.GetUI2DSpriteComponent().type = sprite2dtype;
    }
    /// <summary>
    /// Set the UI2DSprite flip.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="flip"></param>
    public static void SetUI2DSpriteFlip(this GameObject go, UIBasicSprite.Flip flip)
    {
        go.GetUI2DSpriteComponent().flip = flip;
    }
    /// <summary>
    /// Sets the UI2DSprite color.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUI2DSpriteColor(this GameObject go, Color color)
    {
        go.GetUI2DSpriteComponent().color = color;
    }
    #endregion

    #region UIButton
    /// <summary>
    /// Get UIButton Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIButton GetUIButtonComponent(this GameObject go)
    {
        UIButton button = go.GetComponent<UIButton>();
        if(button==null)
        {
            button = go.AddComponent<UIButton>();
            Debug.LogWarning(go.name + " (UIButton) component was missing, so the (UIButton) component was added!");
        }
        return button;
    }
    /// <summary>
    /// Sets the UIButton tweenTarget
    /// </summary>
    /// <param name="go"></param>
    /// <param name="target"></param>
    public static void SetUIButtonTweenTarget(this GameObject go, GameObject target)
    {
        go.GetUIButtonComponent().tweenTarget = target;
    }
    /// <summary>
    /// Sets the UIButton duration.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="duration"></param>
    public static void SetUIButtonTransitionDuration(this GameObject go, float duration)
    {
        go.GetUIButtonComponent().duration = duration;
    }
    /// <summary>
    /// Sets the UIButton normal color
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIButtonNormalColor(this GameObject go, Color color)
    {
        go.GetUIButtonComponent().defaultColor = color;
    }
    /// <summary>
    /// Sets the UIButton hover color.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIButtonHoverlColor(this GameObject go, Color color)
    {
        go.GetUIButtonComponent().hover = color;
    }
    /// <summary>
    /// Sets the UIButton pressed color.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIButtonPressedColor(this GameObject go, Color color)
    {
        go.GetUIButtonComponent().pressed = color;
    }
    /// <summary>
    /// Sets the UIButton disabled color
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIButtonDisabledColor(this GameObject go, Color color)
    {
        go.GetUIButtonComponent().disabledColor = color;
    }
    /// <summary>
    /// Sets the UIButton normal sprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="spriteName"></param>
    public static void SetUIButtonNormalSprite(this GameObject go, string spriteName)
    {
        go.GetUIButtonComponent().normalSprite = spriteName;
    }
    /// <summary>
    /// Sets the UIButton hover sprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="spriteName"></param>
    public static void SetUIButtonHoverlSprite(this GameObject go, string spriteName)
    {
        go.GetUIButtonComponent().hoverSprite = spriteName;
    }
    /// <summary>
    /// Sets the UIButton pressed sprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="spriteName"></param>
    public static void SetUIButtonPressedSprite(this GameObject go, string spriteName)
    {
        go.GetUIButtonComponent().pressedSprite = spriteName;
    }
    /// <summary>
    /// Sets the UIButton disable sprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="spriteName"></param>
    public static void SetUIButtonDisabledSprite(this GameObject go, string spriteName)
    {
        go.GetUIButtonComponent().disabledSprite = spriteName;
    }
    /// <summary>
    /// Sets the UIButton pixel snap.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="enable"></param>
    public static void SetUIButtonPixelSnap(this GameObject go, bool enable)
    {
        go.GetUIButtonComponent().pixelSnap = enable;
    }
    /// <summary>
    /// Sets the UIButton on click event.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onClick"></param>
    public static void SetUIButtonOnClick(this GameObject go, EventDelegate onClick)
    {
        // The delegate is appended to onClick rather than replacing it. Calling this more than
        // once adds more handlers, and all of them run on a click.
        go.GetUIButtonComponent().onClick.Add(onClick);
    }
    #endregion

    #region UIToggle
    /// <summary>
    /// Get UIToggle Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIToggle GetUIToggleComponent(this GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle == null)
        {
            toggle = go.AddComponent<UIToggle>();
            Debug.LogWarning(go.name + " (UIToggle) component was missing, so the (UIToggle) component was added!");
        }
        return toggle;
    }
    /// <summary>
    /// Sets the UIToggle group.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="group"></param>
    public static void SetUIToggleGroup(this GameObject go, int group)
    {
        go.GetUIToggleComponent().group = group;
    }
    /// <summary>
    /// Sets the UIToggle start state.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="state"></param>
    public static void SetUIToggleStartState(this GameObject go, bool state)
    {
        go.GetUIToggleComponent().startsActive = state;
    }
    /// <summary>
    /// Sets the UIToggle transition sprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="widget"></param>
    public static void SetUIToggleTransitionSprite(this GameObject go, UIWidget widget)
    {
        // Takes any widget as the active indicator, not only sprites.
        go.GetUIToggleComponent().activeSprite = widget;
    }
    /// <summary>
    /// Sets the UIToggle transition animation.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="animation"></param>
    public static void SetUIToggleTransitionAnimation(this GameObject go, Animation animation)
    {
        go.GetUIToggleComponent().activeAnimation = animation;
    }
    /// <summary>
    /// Sets the UIToggle transition type.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isInstant"></param>
    public static void SetUIToggleTransitionType(this GameObject go, bool isInstant)
    {
        go.GetUIToggleComponent().instantTween = isInstant;
    }
    /// <summary>
    /// Sets the UIToggle  on value change.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onValueChange"></param>
    public static void SetUIToggleOnValueChange(this GameObject go, EventDelegate onValueChange)
    {
        // Appends to onChange, so repeated calls stack handlers.
        go.GetUIToggleComponent().onChange.Add(onValueChange);
    }
    #endregion

    #region UISlider
    /// <summary>
    /// Get UISlider Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UISlider GetUISliderComponent(this GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        if (slider == null)
        {
            slider = go.AddComponent<UISlider>();
            Debug.LogWarning(go.name + " (UISlider) component was missing, so the (UISlider) component was added!");
        }
        return slider;
    }
    /// <summary>
    /// Set the UISlider value.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="value"></param>
    public static void SetUISliderValue(this GameObject go, float value)
    {
        // The value is clamped to 0..1 before it is assigned. For example, 1.5 becomes 1 and -0.2
        // becomes 0, so a caller can pass raw ratios.
        go.GetUISliderComponent().value = Mathf.Clamp(value, 0f, 1f);
    }
    /// <summary>
    /// Set the UISlider alpha.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="alpha"></param>
    public static void SetUISliderAlpha(this GameObject go, float alpha)
    {
        // Alpha is clamped to 0..1, so 1.2 is stored as 1.
        go.GetUISliderComponent().alpha = Mathf.Clamp(alpha, 0f, 1f);
    }
    /// <summary>
    /// Set the UISlider steps.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="steps"></param>
    public static void SetUISliderSteps(this GameObject go, int steps)
    {
        go.GetUISliderComponent().numberOfSteps = steps;
    }
    /// <summary>
    /// Set the UISlider foreground.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="widget"></param>
    public static void SetUISliderForeground(this GameObject go, UIWidget widget)
    {
        go.GetUISliderComponent().foregroundWidget = widget;
    }
    /// <summary>
    /// Sets the UISlider background.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="widget"></param>
    public static void SetUISliderBackground(this GameObject go, UIWidget widget)
    {
        go.GetUISliderComponent().backgroundWidget = widget;
    }
    /// <summary>
    /// Sets the UISlider thumb.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="thumb"></param>
    public static void SetUISliderThumb(this GameObject go, Transform thumb)
    {
        go.GetUISliderComponent().thumb = thumb;
    }
    /// <summary>
    /// Sets the UISlider direction.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="direction"></param>
    public static void SetUISliderDirection(this GameObject go, UIProgressBar.FillDirection direction)
    {
        go.GetUISliderComponent().fillDirection = direction;
    }
    /// <summary>
    /// Sets the UISlider on value change.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onValueChange"></param>
    public static void SetUISliderOnValueChange(this GameObject go, EventDelegate onValueChange)
    {
        // Appends to onChange, so repeated calls stack handlers.
        go.GetUISliderComponent().onChange.Add(onValueChange);
    }

    #endregion

    #region UIScrollBar
    /// <summary>
    /// Get UIScrollBar Component 
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIScrollBar GetUIScrollBarComponent(this GameObject go)
    {
        UIScrollBar scrollbar = go.GetComponent<UIScrollBar>();
        if (scrollbar == null)
        {
            scrollbar = go.AddComponent<UIScrollBar>();
            Debug.LogWarning(go.name + " (UIScrollBar) component was missing, so the (UIScrollBar) component was added!");
        }
        return scrollbar;
    }
    /// <summary>
    /// Sets the UIScrollBar value.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="value"></param>
    public static void SetUIScrollBarValue(this GameObject go, float value)
    {
        // The scroll position is clamped to 0..1; 1.3 becomes 1.
        go.GetUIScrollBarComponent().value = Mathf.Clamp(value, 0f, 1f);
    }
    /// <summary>
    /// Sets the UIScrollBar size.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="size"></param>
    public static void SetUIScrollBarSize(this GameObject go, float size)
    {
        // Bar size is clamped to 0..1. A size of 0.25 means the thumb spans a quarter of the
        // track; 2 becomes 1.
        go.GetUIScrollBarComponent().barSize = Mathf.Clamp(size, 0f, 1f);
    }
    /// <summary>
    /// Sets the UIScrollBar alpha.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="alpha"></param>
    public static void SetUIScrollBarAlpha(this GameObject go, float alpha)
    {
        // Clamped to 0..1, as for the slider.
        go.GetUIScrollBarComponent().alpha = Mathf.Clamp(alpha, 0f, 1f);
    }
    /// <summary>
    /// Sets the UIScrollBar steps.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="steps"></param>
    public static void SetUIScrollBarSteps(this GameObject go, int steps)
    {
        go.GetUIScrollBarComponent().numberOfSteps = steps;
    }
    /// <summary>
    /// Sets the UIScrollBar foreground.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="widget"></param>
    public static void SetUIScrollBarForeground(this GameObject go, UIWidget widget)
    {
        go.GetUIScrollBarComponent().foregroundWidget = widget;
    }
    /// <summary>
    /// Sets the UIScrollBar background.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="widget"></param>
    public static void SetUIScrollBarBackground(this GameObject go, UIWidget widget)
    {
        go.GetUIScrollBarComponent().backgroundWidget = widget;
    }
    /// <summary>
    /// Sets the UIScrollBar thumb.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="thumb"></param>
    public static void SetUIScrollBarThumb(this GameObject go, Transform thumb)
    {
        go.GetUIScrollBarComponent().thumb = thumb;
    }
    /// <summary>
    /// Sets the UIScrollBar direction.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="direction"></param>
    public static void SetUIScrollBarDirection(this GameObject go, UIProgressBar.FillDirection direction)
    {
        go.GetUIScrollBarComponent().fillDirection = direction;
    }
    /// <summary>
    /// Sets the UIScrollBar on value change.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onValueChange"></param>
    public static void SetUIScrollBarOnValueChange(this GameObject go, EventDelegate onValueChange)
    {
        // Appends to onChange, so repeated calls stack handlers.
        go.GetUIScrollBarComponent().onChange.Add(onValueChange);
    }
    #endregion

    #region UIProgressBar
    /// <summary>
    /// Get UIProgressBar Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIProgressBar GetUIProgressBarComponent(this GameObject go)
    {
        UIProgressBar progressbar = go.GetComponent<UIProgressBar>();
        if (progressbar == null)
        {
            progressbar = go.AddComponent<UIProgressBar>();
            Debug.LogWarning(go.name + " (UIProgressBar) component was missing, so the (UIProgressBar) component was added!");
        }
        return progressbar;
    }
    /// <summary>
    /// Sets the UIProgressBar value.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="value"></param>
    public static void SetUIProgressBarValue(this GameObject go, float value)
    {
        // The progress value is clamped to 0..1; -5 becomes 0.
        go.GetUIProgressBarComponent().value = Mathf.Clamp(value, 0f, 1f);
    }
    /// <summary>
    /// Sets the UIProgressBar alpha.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="alpha"></param>
    public static void SetUIProgressBarAlpha(this GameObject go, float alpha)
    {
        // Clamped to 0..1, the same as the other progress-style alphas.
        go.GetUIProgressBarComponent().alpha = Mathf.Clamp(alpha, 0f, 1f);
    }
    /// <summary>
    /// Sets the UIProgressBar steps.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="steps"></param>
    public static void SetUIProgressBarSteps(this GameObject go, int steps)
    {
        go.GetUIProgressBarComponent().numberOfSteps = steps;
    }
    /// <summary>
    /// Sets the UIProgressBar foreground.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="widget"></param>
    public static void SetUIProgressBarForeground(this GameObject go, UIWidget widget)
    {
        go.GetUIProgressBarComponent().foregroundWidget = widget;
    }
    /// <summary>
    /// Sets the UIProgressBar background.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="widget"></param>
    public static void SetUIProgressBarBackground(this GameObject go, UIWidget widget)
    {
        go.GetUIProgressBarComponent().backgroundWidget = widget;
    }
    /// <summary>
    /// Sets the UIProgressBar thumb.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="thumb"></param>
    public static void SetUIProgressBarThumb(this GameObject go, Transform thumb)
    {
        go.GetUIProgressBarComponent().thumb = thumb;
    }
    /// <summary>
    /// Sets the UIProgressBar direction.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="direction"></param>
    public static void SetUIProgressBarDirection(this GameObject go, UIProgressBar.FillDirection direction)
    {
        go.GetUIProgressBarComponent().fillDirection = direction;
    }
    /// <summary>
    /// Sets the UIProgressBar on value change.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onValueChange"></param>
    public static void SetUIProgressBarOnValueChange(this GameObject go, EventDelegate onValueChange)
    {
        // Appends to onChange, so repeated calls stack handlers.
        go.GetUIProgressBarComponent().onChange.Add(onValueChange);
    }
    #endregion

    #region UIPopupList
    /// <summary>
    /// Get UIPopupList Component 
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIPopupList GetUIPopupListComponent(this GameObject go)
    {
        UIPopupList popuplist = go.GetComponent<UIPopupList>();
        if (popuplist == null)
        {
            popuplist = go.AddComponent<UIPopupList>();
            Debug.LogWarning(go.name + " (UIPopupList) component was missing, so the (UIPopupList) component was added!");
        }
        return popuplist;
    }
    /// <summary>
    /// Sets the UIPopupList add item.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="text"></param>
    public static void SetUIPopupListAddItem(this GameObject go, string text)
    {
        // Each call adds one more entry to the list. Calling it twice with the same text adds two
        // entries.
        go.GetUIPopupListComponent().AddItem(text);
    }
    /// <summary>
    /// Sets the UIPopupList add item data.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="text"></param>
    /// <param name="data"></param>
    public static void SetUIPopupListAddItemData(this GameObject go, string text, object data)
    {
        // Adds an entry together with its data object; as with AddItem, duplicates are not
        // filtered out.
        go.GetUIPopupListComponent().AddItem(text, data);
    }
    /// <summary>
    /// Sets the UIPopupList position.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="position"></param>
    public static void SetUIPopupListPosition(this GameObject go, UIPopupList.Position position)
    {
        go.GetUIPopupListComponent().position = position;
    }
    /// <summary>
    /// Sets the UIPopupList alignment.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="alignment"></param>
    public static void SetUIPopupListAlignment(this GameObject go, NGUIText.Alignment alignment)
    {
        go.GetUIPopupListComponent().alignment = alignment;
    }
    /// <summary>
    /// Sets the UIPopupList openon.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="openOn"></param>
    public static void SetUIPopupListOpenOn(this GameObject go, UIPopupList.OpenOn openOn)
    {
        go.GetUIPopupListComponent().openOn = openOn;
    }
    /// <summary>
    /// Sets the UIPopupList localized.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isLocalized"></param>
    public static void SetUIPopupListLocalized(this GameObject go, bool isLocalized)
    {
        go.GetUIPopupListComponent().isLocalized = isLocalized;
    }
    /// <summary>
    /// Sets the UIPopupList atlas.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="atlas"></param>
    public static void SetUIPopupListAtlas(this GameObject go, UIAtlas atlas)
    {
        go.GetUIPopupListComponent().atlas = atlas;
    }
    /// <summary>
    /// Sets the UIPopupList backgroundsprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="textureName"></param>
    public static void SetUIPopupListBackgroundSprite(this GameObject go, string textureName)
    {
        go.GetUIPopupListComponent().backgroundSprite = textureName;
    }
    /// <summary>
    /// Sets the UIPopupList highlightsprite.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="textureName"></param>
    public static void SetUIPopupListHighlightSprite(this GameObject go, string textureName)
    {
        go.GetUIPopupListComponent().highlightSprite = textureName;
    }
    /// <summary>
    /// Sets the UIPopupList backgroundcolor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIPopupListBackgroundColor(this GameObject go, Color color)
    {
        go.GetUIPopupListComponent().backgroundColor = color;
    }
    /// <summary>
    /// Sets the UIPopupList highlightcolor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIPopupListHighlightColor(this GameObject go, Color color)
    {
        go.GetUIPopupListComponent().highlightColor = color;
    }
    /// <summary>
    /// Sets the UIPopupList animate.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isAnimated"></param>
    public static void SetUIPopupListAnimated(this GameObject go, bool isAnimated)
    {
        go.GetUIPopupListComponent().isAnimated = isAnimated;
    }
    /// <summary>
    /// Sets the UIPopupList font.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="font"></param>
    public static void SetUIPopupListFont(this GameObject go, UIFont font)
    {
        go.GetUIPopupListComponent().bitmapFont = font;
    }
    /// <summary>
    /// Sets the UIPopupList fontSize.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="size"></param>
    public static void SetUIPopupListFontSize(this GameObject go, int size)
    {
        go.GetUIPopupListComponent().fontSize = size;
    }
    /// <summary>
    /// Sets the UIPopupList textcolor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIPopupListTextColor(this GameObject go, Color color)
    {
        go.GetUIPopupListComponent().textColor = color;
    }
    /// <summary>
    /// Sets the UIPopupList padding.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public static void SetUIPopupListPadding(this GameObject go, float x, float y)
    {
        // Each line fetches the popup list again. Both writes land on the same component's
        // padding, and any missing component is added by the first line.
        go.GetUIPopupListComponent().padding.x = x;
        go.GetUIPopupListComponent().padding.y = y;
    }
    /// <summary>
    /// Sets the UIPopupList on value change.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onValueChange"></param>
    public static void SetUIPopupListOnValueChange(this GameObject go, EventDelegate onValueChange)
    {
        // Appends to onChange, so repeated calls stack handlers.
        go.GetUIPopupListComponent().onChange.Add(onValueChange);
    }
    #endregion

    #region UIInput
    /// <summary>
    /// Get UIInput Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIInput GetUIInputComponent(this GameObject go)
    {
        UIInput input = go.GetComponent<UIInput>();
        if (input == null)
        {
            input = go.AddComponent<UIInput>();
            Debug.LogWarning(go.name + " (UIInput) component was missing, so the (UIInput) component was added!");
        }
        return input;
    }
    /// <summary>
    /// Sets the UIInput StartValue.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="text"></param>
    public static void SetUIInputStartValue(this GameObject go, string text)
    {
        go.GetUIInputComponent().defaultText = text;
    }
    /// <summary>
    /// Sets the UIInput SaveAs.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="text"></param>
    public static void SetUIInputSaveAs(this GameObject go, string text)
    {
        go.GetUIInputComponent().savedAs = text;
    }
    /// <summary>
    /// Sets the UIInput ActiveTextColor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIInputActiveTextColor(this GameObject go, Color color)
    {
        go.GetUIInputComponent().activeTextColor = color;
    }
    /// <summary>
    /// Sets the UIInput CaretColor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIInputCaretColor(this GameObject go, Color color)
    {
        go.GetUIInputComponent().caretColor = color;
    }
    /// <summary>
    /// Sets the UIInput SelectionColor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="color"></param>
    public static void SetUIInputSelectionColor(this GameObject go, Color color)
    {
        go.GetUIInputComponent().selectionColor = color;
    }
    /// <summary>
    /// Sets the UIInput inputtype.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="inputType"></param>
    public static void SetUIInputType(this GameObject go, UIInput.InputType inputType)
    {
        go.GetUIInputComponent().inputType = inputType;
    }
    /// <summary>
    /// Sets the UIInput validation.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="validation"></param>
    public static void SetUIInputValidation(this GameObject go, UIInput.Validation validation)
    {
        go.GetUIInputComponent().validation = validation;
    }
    /// <summary>
    /// Sets the UIInput keyboard type.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="keyboardType"></param>
    public static void SetUIInputKeyboardType(this GameObject go, UIInput.KeyboardType keyboardType)
    {
        go.GetUIInputComponent().keyboardType = keyboardType;
    }
    /// <summary>
    /// Sets the UIInput hide input.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isHideInput"></param>
    public static void SetUIInputHideInput(this GameObject go, bool isHideInput)
    {
        go.GetUIInputComponent().hideInput = isHideInput;
    }
    /// <summary>
    /// Sets the UIInput OnReturnKey.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onReturnKey"></param>
    public static void SetUIInputtOnReturnKey(this GameObject go, UIInput.OnReturnKey onReturnKey)
    {
        go.GetUIInputComponent().onReturnKey = onReturnKey;
    }
    /// <summary>
    /// Sets the UIInput CharacterLimit.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="characterLimit"></param>
    public static void SetUIInputtCharacterLimit(this GameObject go, int characterLimit)
    {
        go.GetUIInputComponent().characterLimit = characterLimit;
    }
    /// <summary>
    /// Sets the UIInput OnSubmit
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onSubmit"></param>
    public static void SetUIInputtOnSubmit(this GameObject go, EventDelegate onSubmit)
    {
        // Appends to onSubmit, so repeated calls stack handlers.
        go.GetUIInputComponent().onSubmit.Add(onSubmit);
    }
    /// <summary>
    /// Sets the UIInput OnValueChange.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onValueChange"></param>
    public static void SetUIInputtOnValueChange(this GameObject go, EventDelegate onValueChange)
    {
        // Appends to onChange, so repeated calls stack handlers.
        go.GetUIInputComponent().onChange.Add(onValueChange);
    }
    #endregion

    #region UIKeyBinding
    /// <summary>
    /// Get UIKeyBinding Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIKeyBinding GetUIKeyBindingComponent(this GameObject go)
    {
        UIKeyBinding keyBinding = go.GetComponent<UIKeyBinding>();
        if (keyBinding == null)
        {
            keyBinding = go.AddComponent<UIKeyBinding>();
            Debug.LogWarning(go.name + " (UIKeyBinding) component was missing, so the (UIKeyBinding) component was added!");
        }
        return keyBinding;
    }
    /// <summary>
    /// Sets the UIKeyBinding KeyCode.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="keycode"></param>
    public static void SetUIKeyBindingKeyCode(this GameObject go, KeyCode keycode)
    {
        go.GetUIKeyBindingComponent().keyCode = keycode;
    }
    /// <summary>
    /// Sets the UIKeyBinding modifier.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="modifier"></param>
    public static void SetUIKeyBindingModifier(this GameObject go, UIKeyBinding.Modifier modifier)
    {
        go.GetUIKeyBindingComponent().modifier = modifier;
    }
    /// <summary>
    /// Sets the UIKeyBinding action
    /// </summary>
    /// <param name="go"></param>
    /// <param name="action"></param>
    public static void SetUIKeyBindingAction(this GameObject go, UIKeyBinding.Action action)
    {
        go.GetUIKeyBindingComponent().action = action;
    }
    #endregion

    #region UIKeyNavigation
    /// <summary>
    /// Get UIKeyNavigation Component 
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIKeyNavigation GetUIKeyNavigationComponent(this GameObject go)
    {
        UIKeyNavigation keyNavigation = go.GetComponent<UIKeyNavigation>();
        if (keyNavigation == null)
        {
            keyNavigation = go.AddComponent<UIKeyNavigation>();
            Debug.LogWarning(go.name + " (UIKeyNavigation) component was missing, so the (UIKeyNavigation) component was added!");
        }
        return keyNavigation;
    }
    /// <summary>
    /// Sets the UIKeyNavigation startsSelected.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isStartSelected"></param>
    public static void SetUIKeyNavigationStartSelected(this GameObject go, bool isStartSelected)
    {
        go.GetUIKeyNavigationComponent().startsSelected = isStartSelected;
    }
    /// <summary>
    /// Sets the UIKeyNavigation selectOnClick.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="selectOnClick"></param>
    public static void SetUIKeyNavigationSelectOnClick(this GameObject go, GameObject selectOnClick)
    {
        // The target here is a GameObject that receives selection on click, not an event handler.
        go.GetUIKeyNavigationComponent().onClick = selectOnClick;
    }
    /// <summary>
    /// Sets the UIKeyNavigation constraint.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="constraint"></param>
    public static void SetUIKeyNavigationConstraint(this GameObject go, UIKeyNavigation.Constraint constraint)
    {
        go.GetUIKeyNavigationComponent().constraint = constraint;
    }
    /// <summary>
    /// Sets the SetUIKeyNavigation onup.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onUp"></param>
    public static void SetUIKeyNavigationOverrideOnUp(this GameObject go, GameObject onUp)
    {
        go.GetUIKeyNavigationComponent().onUp = onUp;
    }
    /// <summary>
    /// Sets the UIKeyNavigation ondown.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onDown"></param>
    public static void SetUIKeyNavigationOverrideOnDown(this GameObject go, GameObject onDown)
    {
        go.GetUIKeyNavigationComponent().onDown = onDown;
    }
    /// <summary>
    /// Sets the UIKeyNavigation onright.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onRight"></param>
    public static void SetUIKeyNavigationOverrideOnRight(this GameObject go, GameObject onRight)
    {
        go.GetUIKeyNavigationComponent().onRight = onRight;
    }
    /// <summary>
    /// Sets the UIKeyNavigation onleft.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onLeft"></param>
    public static void SetUIKeyNavigationOverrideOnLeft(this GameObject go, GameObject onLeft)
    {
        go.GetUIKeyNavigationComponent().onLeft = onLeft;
    }
    #endregion

    #region Common Components
    /// <summary>
    /// Sets the ui component width.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="width"></param>
    public static void SetUIComponentWidth(this GameObject go, ngui_types type, int width)
    {
        // Only the five widget-based types have a size. Any other type logs a warning and adds no
        // component.
        switch (type)
        {
            case ngui_types.WIDGET:
                go.GetUIWidgetComponent().width = width;
                break;
            case ngui_types.SPRITE:
                go.GetUISpriteComponent().width = width;
                break;
            case ngui_types.LABEL:
                go.GetUILabelComponent().width = width;
                break;
            case ngui_types.TEXTURE:
                go.GetUITextureComponent().width = width;
                break;
            case ngui_types.SPRITE_2D:
                go.GetUI2DSpriteComponent().width = width;
                break;
            // Reached for types that are not widgets. No component is added on this path.
            default:
                Debug.LogWarning(type.ToString() + " does not support a Width value!");
                break;
        }
    }
    /// <summary>
    /// Sets the ui component height.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="height"></param>
    public static void SetUIComponentHeight(this GameObject go, ngui_types type, int height)
    {
        // Same dispatch as the width setter; unsupported types only log a warning.
        switch (type)
        {
            case ngui_types.WIDGET:
                go.GetUIWidgetComponent().height = height;
                break;
            case ngui_types.SPRITE:
                go.GetUISpriteComponent().height = height;
                break;
            case ngui_types.LABEL:
                go.GetUILabelComponent().height = height;
                break;
            case ngui_types.TEXTURE:
                go.GetUITextureComponent().height = height;
                break;
            case ngui_types.SPRITE_2D:
                go.GetUI2DSpriteComponent().height = height;
                break;
            default:
                Debug.LogWarning(type.ToString() + " does not support a Height value!");
                break;
        }
    }
    /// <summary>
    /// Sets the ui component size.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void SetUIComponentSize(this GameObject go, ngui_types type, int width, int height)
    {
        // Width and height are written through two lookups on the same component, so at most one
        // component is added and one warning is logged.
        switch (type)
        {
            case ngui_types.WIDGET:
                go.GetUIWidgetComponent().width = width;
                go.GetUIWidgetComponent().height = height;
                break;
            case ngui_types.SPRITE:
                go.GetUISpriteComponent().width = width;
                go.GetUISpriteComponent().height = height;
                break;
            case ngui_types.LABEL:
                go.GetUILabelComponent().width = width;
                go.GetUILabelComponent().height = height;
                break;
            case ngui_types.TEXTURE:
                go.GetUITextureComponent().width = width;
                go.GetUITextureComponent().height = height;
                break;
            case ngui_types.SPRITE_2D:
                go.GetUI2DSpriteComponent().width = width;
                go.GetUI2DSpriteComponent().height = height;
                break;
            default:
                Debug.LogWarning(type.ToString() + " does not support a Size value!");
                break;
        }
    }
    /// <summary>
    /// Sets the ui component aspectratio.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="aspectratio"></param>
    public static void SetUIComponentAspectRatio(this GameObject go, ngui_types type, float aspectratio)
    {
        // The aspect ratio goes to the chosen widget type only. Other types fall through to the
        // warning.
        switch (type)
        {
            case ngui_types.WIDGET:
                go.GetUIWidgetComponent().aspectRatio = aspectratio;
                break;
            case ngui_types.SPRITE:
                go.GetUISpriteComponent().aspectRatio = aspectratio;
                break;
            case ngui_types.LABEL:
                go.GetUILabelComponent().aspectRatio = aspectratio;
                break;
            case ngui_types.TEXTURE:
                go.GetUITextureComponent().aspectRatio = aspectratio;
                break;
            case ngui_types.SPRITE_2D:
                go.GetUI2DSpriteComponent().aspectRatio = aspectratio;
                break;
            default:
                Debug.LogWarning(type.ToString() + " does not support a Aspect Ratio value!");
                break;
        }
    }
    /// <summary>
    /// Sets the ui component color.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="color"></param>
    public static void SetUIComponentColor(this GameObject go, ngui_types type, Color color)
    {
        // Color goes to whichever widget type is named. If the object holds a different widget
        // type, a second widget component is added next to it.
        switch (type)
        {
            case ngui_types.WIDGET:
                go.GetUIWidgetComponent().color = color;
                break;
            case ngui_types.SPRITE:
                go.GetUISpriteComponent().color = color;
                break;
            case ngui_types.LABEL:
                go.GetUILabelComponent().color = color;
                break;
            case ngui_types.TEXTURE:
                go.GetUITextureComponent().color = color;
                break;
            case ngui_types.SPRITE_2D:
                go.GetUI2DSpriteComponent().color = color;
                break;
            default:
                Debug.LogWarning(type.ToString() + " does not support a Color value!");
                break;
        }
    }
    /// <summary>
    /// Sets the ui component pivot point.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="pivot"></param>
    public static void SetUIComponentPivot(this GameObject go, ngui_types type, UIWidget.Pivot pivot)
    {
        // The pivot is set only on the named widget type; non-widget types log a warning.
        switch (type)
        {
            case ngui_types.WIDGET:
                go.GetUIWidgetComponent().pivot = pivot;
                break;
            case ngui_types.SPRITE:
                go.GetUISpriteComponent().pivot = pivot;
                break;
            case ngui_types.LABEL:
                go.GetUILabelComponent().pivot = pivot;
                break;
            case ngui_types.TEXTURE:
                go.GetUITextureComponent().pivot = pivot;
                break;
            case ngui_types.SPRITE_2D:
                go.GetUI2DSpriteComponent().pivot = pivot;
                break;
            default:
                Debug.LogWarning(type.ToString() + " does not support a Pivot value!");
                break;
        }
    }
    /// <summary>
    /// Sets the ui component depth.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="depth"></param>
    public static void SetUIComponentDepth(this GameObject go, ngui_types type, int depth)
    {
        // Depth follows the same type dispatch. Unsupported types log a warning and change
        // nothing.
        switch (type)
        {
            case ngui_types.WIDGET:
                go.GetUIWidgetComponent().depth = depth;
                break;
            case ngui_types.SPRITE:
                go.GetUISpriteComponent().depth = depth;
                break;
            case ngui_types.LABEL:
                go.GetUILabelComponent().depth = depth;
                break;
            case ngui_types.TEXTURE:
                go.GetUITextureComponent().depth = depth;
                break;
            case ngui_types.SPRITE_2D:
                go.GetUI2DSpriteComponent().depth = depth;
                break;
            default:
                Debug.LogWarning(type.ToString() + " does not support a Depth value!");
                break;
        }
    }
    #endregion
    #endregion

    #region UIAnchor
    /// <summary>
    /// Get UIAnchor Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIAnchor GetUIAnchorComponent(this GameObject go)
    {
        UIAnchor anchor = go.GetComponent<UIAnchor>();
        if (anchor == null)
        {
            anchor = go.AddComponent<UIAnchor>();
            Debug.LogWarning(go.name + " (UIAnchor) component was missing, so the (UIAnchor) component was added!");
        }
        return anchor;
    }
    /// <summary>
    /// Sets the UIAnchor pixeloffsetX
    /// </summary>
    /// <param name="go"></param>
    /// <param name="offsetX"></param>
    public static void SetUIAnchorPixelOffsetX(this GameObject go, float offsetX)
    {
        // Only the x part of the offset is changed; the existing y is kept.
        go.GetUIAnchorComponent().pixelOffset.x = offsetX;
    }
    /// <summary>
    /// Sets the UIAnchor pixeloffsetY
    /// </summary>
    /// <param name="go"></param>
    /// <param name="offsetY"></param>
    public static void SetUIAnchorPixelOffsetY(this GameObject go, float offsetY)
    {
        // Only the y part of the offset is changed; the existing x is kept.
        go.GetUIAnchorComponent().pixelOffset.y = offsetY;
    }
    /// <summary>
    /// Sets the UIAnchor pixeloffset.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    public static void SetUIAnchorPixelOffset(this GameObject go, float offsetX, float offsetY)
    {
        // Both parts are replaced at once, discarding the previous offset.
        go.GetUIAnchorComponent().pixelOffset = new Vector2(offsetX, offsetY);
    }
    /// <summary>
    /// Sets the UIAnchor side.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="side"></param>
    public static void SetUIAnchorSide(this GameObject go, UIAnchor.Side side)
    {
        go.GetUIAnchorComponent().side = side;
    }
    #endregion

    #region UIPanel
    /// <summary>
    /// Get UIPanel Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIPanel GetUIPanelComponent(this GameObject go)
    {
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel == null)
        {
            panel = go.AddComponent<UIPanel>();
            Debug.LogWarning(go.name + " (UIPanel) component was missing, so the (UIPanel) component was added!");
        }
        return panel;
    }
    /// <summary>
    /// Sets the UIPanel alpha.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="alpha"></param>
    public static void SetUIPanelAlpha(this GameObject go, float alpha)
    {
        // Panel alpha is assigned as given. Unlike the slider and progress-bar setters, there is
        // no clamp here.
        go.GetUIPanelComponent().alpha = alpha;
    }
    /// <summary>
    /// Sets the UIPanel depth
    /// </summary>
    /// <param name="go"></param>
    /// <param name="depth"></param>
    public static void SetUIPanelDepth(this GameObject go, int depth)
    {
        go.GetUIPanelComponent().depth = depth;
    }
    /// <summary>
    /// Sets the UIPanel clipping.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="clipping"></param>
    public static void SetUIPanelClipping(this GameObject go, UIDrawCall.Clipping clipping)
    {
        go.GetUIPanelComponent().clipping = clipping;
    }
    /// <summary>
    /// Sets the UIPanel renderqueue.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="renderqueue"></param>
    public static void SetUIPanelRenderQ(this GameObject go, UIPanel.RenderQueue renderqueue)
    {
        go.GetUIPanelComponent().renderQueue = renderqueue;
    }
    /// <summary>
    /// Sets the UIPanel sortingOrder.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="sortorder"></param>
    public static void SetUIPanelSortingOrder(this GameObject go, int sortorder)
    {
        go.GetUIPanelComponent().sortingOrder = sortorder;
    }
    /// <summary>
    /// Sets the UIPanel generatenormals
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isGenerateNormals"></param>
    public static void SetUIPanelGenerateNormals(this GameObject go, bool isGenerateNormals)
    {
        go.GetUIPanelComponent().generateNormals = isGenerateNormals;
    }
    /// <summary>
    /// Sets the UIPanel cullwhiledrag.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isCullWhileDrag"></param>
    public static void SetUIPanelCullWhileDrag(this GameObject go, bool isCullWhileDrag)
    {
        go.GetUIPanelComponent().cullWhileDragging = isCullWhileDrag;
    }
    /// <summary>
    /// Sets the UIPanel IsVisible.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isVisible"></param>
    public static void SetUIPanelIsVisible(this GameObject go, bool isVisible)
    {
        go.GetUIPanelComponent().alwaysOnScreen = isVisible;
    }
    /// <summary>
    /// Sets the UIPanel IsSoftPadding.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isPadding"></param>
    public static void SetUIPanelIsSoftPadding(this GameObject go, bool isPadding)
    {
        go.GetUIPanelComponent().softBorderPadding = isPadding;
    }
    /// <summary>
    /// Sets the UIPanel IsAnchorOffset.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isAnchorOffset"></param>
    public static void SetUIPanelIsAnchorOffset(this GameObject go, bool isAnchorOffset)
    {
        go.GetUIPanelComponent().anchorOffset = isAnchorOffset;
    }
    /// <summary>
    /// Sets the UIPanel IsStatic.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isStatic"></param>
    public static void SetUIPanelIsStatic(this GameObject go, bool isStatic)
    {
        go.GetUIPanelComponent().widgetsAreStatic = isStatic;
    }
    /// <summary>
    /// Sets the UIPanel ResetInPanelTool.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isResetInPanelTool"></param>
    public static void SetUIPanelResetInPanelTool(this GameObject go, bool isResetInPanelTool)
    {
        go.GetUIPanelComponent().showInPanelTool = isResetInPanelTool;
    }
    #endregion

    #region UIScrollView
    /// <summary>
    /// Get UIScrollView Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIScrollView GetUIScrollViewComponent(this GameObject go)
    {
        UIScrollView scrollView = go.GetComponent<UIScrollView>();
        if (scrollView == null)
        {
            scrollView = go.AddComponent<UIScrollView>();
            Debug.LogWarning(go.name + " (UIScrollView) component was missing, so the (UIScrollView) component was added!");
        }
        return scrollView;
    }
    /// <summary>
    /// Sets the UIScrollView contentOrigin.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="pivot"></param>
    public static void SetUIScrollViewContentOrigin(this GameObject go, UIWidget.Pivot pivot)
    {
        go.GetUIScrollViewComponent().contentPivot = pivot;
    }
    /// <summary>
    /// Sets the UIScrollView movement.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="movement"></param>
    public static void SetUIScrollViewMovement(this GameObject go, UIScrollView.Movement movement)
    {
        go.GetUIScrollViewComponent().movement = movement;
    }
    /// <summary>
    /// Sets the UIScrollView customMovement.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="customMovement"></param>
    public static void SetUIScrollViewCustomMovement(this GameObject go, Vector2 customMovement)
    {
        go.GetUIScrollViewComponent().customMovement = customMovement;
    }
    /// <summary>
    /// Sets the UIScrollView dragEffect.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="dragEffect"></param>
    public static void SetUIScrollViewDragEffect(this GameObject go, UIScrollView.DragEffect dragEffect)
    {
        go.GetUIScrollViewComponent().dragEffect = dragEffect;
    }
    /// <summary>
    /// Sets the UIScrollView scrollWheelFactor.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="scrollWheelFactor"></param>
    public static void SetUIScrollViewScrollWheelFactor(this GameObject go, float scrollWheelFactor)
    {
        go.GetUIScrollViewComponent().scrollWheelFactor = scrollWheelFactor;
    }
    /// <summary>
    /// Sets the UIScrollView momentumAmount.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="momentumAmount"></param>
    public static void SetUIScrollViewMomentumAmount(this GameObject go, float momentumAmount)
    {
        go.GetUIScrollViewComponent().momentumAmount = momentumAmount;
    }
    /// <summary>
    /// Sets the UIScrollView restrictWithinPanel.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isRestrictWithinPanel"></param>
    public static void SetUIScrollViewRestrictWithinPanel(this GameObject go, bool isRestrictWithinPanel)
    {
        go.GetUIScrollViewComponent().restrictWithinPanel = isRestrictWithinPanel;
    }
    /// <summary>
    /// Sets the UIScrollView disablelDragIfFits.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isDisablelDragIfFits"></param>
    public static void SetUIScrollViewCancelDragIfFits(this GameObject go, bool isDisablelDragIfFits)
    {
        go.GetUIScrollViewComponent().disableDragIfFits = isDisablelDragIfFits;
    }
    /// <summary>
    /// Sets the UIScrollView smoothDragStart.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isSmoothDragStart"></param>
    public static void SetUIScrollViewSmoothDragStart(this GameObject go, bool isSmoothDragStart)
    {
        go.GetUIScrollViewComponent().smoothDragStart = isSmoothDragStart;
    }
    /// <summary>
    /// Sets the UIScrollView iOSDragEmulation.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isIOSDragEmulation"></param>
    public static void SetUIScrollViewIOSDragEmulation(this GameObject go, bool isIOSDragEmulation)
    {
        go.GetUIScrollViewComponent().iOSDragEmulation = isIOSDragEmulation;
    }
    /// <summary>
    /// Sets the UIScrollView horizontalScrollBar.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="horizontalScrollBar"></param>
    public static void SetUIScrollViewHorizontalScrollBar(this GameObject go, UIProgressBar horizontalScrollBar)
    {
        go.GetUIScrollViewComponent().horizontalScrollBar = horizontalScrollBar;
    }
    /// <summary>
    /// Sets the UIScrollView verticalScrollBar.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="verticalScrollBar"></param>
    public static void SetUIScrollViewVerticalScrollBar(this GameObject go, UIProgressBar verticalScrollBar)
    {
        go.GetUIScrollViewComponent().verticalScrollBar = verticalScrollBar;
    }
    /// <summary>
    /// Sets the UIScrollView showCondition.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="showCondition"></param>
    public static void SetUIScrollViewScrollBarShowCondition(this GameObject go, UIScrollView.ShowCondition showCondition)
    {
        go.GetUIScrollViewComponent().showScrollBars = showCondition;
    }
    /// <summary>
    /// Sets the UIScrollView onDragStarted.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onDragStarted"></param>
    public static void SetUIScrollViewOnDragStarted(this GameObject go, UIScrollView.OnDragNotification onDragStarted)
    {
        // This is a plain delegate assignment, so it replaces any handler set before rather than
        // adding to it.
        go.GetUIScrollViewComponent().onDragStarted = onDragStarted;
    }
    /// <summary>
    /// Sets the UIScrollView onDragFinished.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onDragFinished"></param>
    public static void SetUIScrollViewOnDragFinished(this GameObject go, UIScrollView.OnDragNotification onDragFinished)
    {
        // Assignment replaces any earlier handler.
        go.GetUIScrollViewComponent().onDragFinished = onDragFinished;
    }
    /// <summary>
    /// Sets the UIScrollView onMomentumMove.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onMomentumMove"></param>
    public static void SetUIScrollViewOnMomentumMove(this GameObject go, UIScrollView.OnDragNotification onMomentumMove)
    {
        // Assignment replaces any earlier handler.
        go.GetUIScrollViewComponent().onMomentumMove = onMomentumMove;
    }
    /// <summary>
    /// Sets the UIScrollView onStoppedMoving.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onStoppedMoving"></param>
    public static void SetUIScrollViewOnStoppedMoving(this GameObject go, UIScrollView.OnDragNotification onStoppedMoving)
    {
        // Assignment replaces any earlier handler.
        go.GetUIScrollViewComponent().onStoppedMoving = onStoppedMoving;
    }
    #endregion

    #region UIGrid
    /// <summary>
    /// Get UIGrid Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIGrid GetUIGridComponent(this GameObject go)
    {
        UIGrid grid = go.GetComponent<UIGrid>();
        if (grid == null)
        {
            grid = go.AddComponent<UIGrid>();
            Debug.LogWarning(go.name + " (UIGrid) component was missing, so the (UIGrid) component was added!");
        }
        return grid;
    }
    /// <summary>
    /// Sets the UIGrid arrangement.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="arrangement"></param>
    public static void SetUIGridArrangement(this GameObject go, UIGrid.Arrangement arrangement)
    {
        go.GetUIGridComponent().arrangement = arrangement;
    }
    /// <summary>
    /// Sets the UIGrid cellWidth.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="cellWidth"></param>
    public static void SetUIGridCellWidth(this GameObject go, float cellWidth)
    {
        go.GetUIGridComponent().cellWidth = cellWidth;
    }
    /// <summary>
    /// Sets the UIGrid cellHeight.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="cellHeight"></param>
    public static void SetUIGridCellHeight(this GameObject go, float cellHeight)
    {
        go.GetUIGridComponent().cellHeight = cellHeight;
    }
    /// <summary>
    /// Sets the UIGrid columnLimit.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="columnLimit"></param>
    public static void SetUIGridColumnLimit(this GameObject go, int columnLimit)
    {
        go.GetUIGridComponent().maxPerLine = columnLimit;
    }
    /// <summary>
    /// Sets the UIGrid sorting.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="sorting"></param>
    public static void SetUIGridSorting(this GameObject go, UIGrid.Sorting sorting)
    {
        go.GetUIGridComponent().sorting = sorting;
    }
    /// <summary>
    /// Sets the UIGrid pivot.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="pivot"></param>
    public static void SetUIGridPivot(this GameObject go, UIWidget.Pivot pivot)
    {
        go.GetUIGridComponent().pivot = pivot;
    }
    /// <summary>
    /// Sets the UIGrid smoothTween.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isSmoothTween"></param>
    public static void SetUIGridSmoothTween(this GameObject go, bool isSmoothTween)
    {
        go.GetUIGridComponent().animateSmoothly = isSmoothTween;
    }
    /// <summary>
    /// Sets the UIGrid hideInactive.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isHideInactive"></param>
    public static void SetUIGridHideInactive(this GameObject go, bool isHideInactive)
    {
        go.GetUIGridComponent().hideInactive = isHideInactive;
    }
    /// <summary>
    /// Sets the UIGrid keepWithinPanel.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isKeepWithinPanel"></param>
    public static void SetUIGridKeepWithinPanel(this GameObject go, bool isKeepWithinPanel)
    {
        go.GetUIGridComponent().keepWithinPanel = isKeepWithinPanel;
    }
    /// <summary>
    /// Sets the UIGrid onReposition.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onReposition"></param>
    public static void SetUIGridOnReposition(this GameObject go, UIGrid.OnReposition onReposition)
    {
        // Assignment replaces any earlier reposition handler.
        go.GetUIGridComponent().onReposition = onReposition;
    }
    /// <summary>
    /// Sets the UIGrid onCustomSort.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onCustomStart"></param>
    public static void SetUIGridOnCustomStart(this GameObject go, System.Comparison<Transform> onCustomStart)
    {
        // The comparison becomes the grid's custom sort and replaces any earlier one.
        go.GetUIGridComponent().onCustomSort = onCustomStart;
    }
    #endregion

    #region UITable
    /// <summary>
    /// Get UITable Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UITable GetUITableComponent(this GameObject go)
    {
        UITable table = go.GetComponent<UITable>();
        if (table == null)
        {
            table = go.AddComponent<UITable>();
            Debug.LogWarning(go.name + " (UITable) component was missing, so the (UITable) component was added!");
        }
        return table;
    }
    /// <summary>
    /// Sets the UITable columns.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="columns"></param>
    public static void SetUITableColumns(this GameObject go, int columns)
    {
        go.GetUITableComponent().columns = columns;
    }
    /// <summary>
    /// Sets the UITable direction.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="direction"></param>
    public static void SetUITableDirection(this GameObject go, UITable.Direction direction)
    {
        go.GetUITableComponent().direction = direction;
    }
    /// <summary>
    /// Sets the UITable sorting.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="sorting"></param>
    public static void SetUITableSorting(this GameObject go, UITable.Sorting sorting)
    {
        go.GetUITableComponent().sorting = sorting;
    }
    /// <summary>
    /// Sets the UITable pivot.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="pivot"></param>
    public static void SetUITablePivot(this GameObject go, UIWidget.Pivot pivot)
    {
        go.GetUITableComponent().pivot = pivot;
    }
    /// <summary>
    /// Sets the UITable cellAlignment.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="cellAlignment"></param>
    public static void SetUITableCellAlignment(this GameObject go, UIWidget.Pivot cellAlignment)
    {
        go.GetUITableComponent().cellAlignment = cellAlignment;
    }
    /// <summary>
    /// Sets the UITable hideInactive.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isHideInactive"></param>
    public static void SetUITableHideInactive(this GameObject go, bool isHideInactive)
    {
        go.GetUITableComponent().hideInactive = isHideInactive;
    }
    /// <summary>
    /// Sets the UITable keepWithinPanel.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isKeepWithinPanel"></param>
    public static void SetUITableKeepWithinPanel(this GameObject go, bool isKeepWithinPanel)
    {
        go.GetUITableComponent().keepWithinPanel = isKeepWithinPanel;
    }
    /// <summary>
    /// Sets the UITable padding.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="padding"></param>
    public static void SetUITablePadding(this GameObject go, Vector2 padding)
    {
        go.GetUITableComponent().padding = padding;
    }
    /// <summary>
    /// Sets the UITable onReposition.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onReposition"></param>
    public static void SetUITableOnReposition(this GameObject go, UITable.OnReposition onReposition)
    {
        go.GetUITableComponent().onReposition = onReposition;
    }
    /// <summary>
    /// Sets the UITable onCustomSort.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onCustomStart"></param>
    public static void SetUITableOnCustomStart(this GameObject go, System.Comparison<Transform> onCustomStart)
    {
        // The comparison becomes the table's custom sort and replaces any earlier one.
        go.GetUITableComponent().onCustomSort = onCustomStart;
    }
    #endregion

    #region Playing Function

    #region UIPlayTween
    /// <summary>
    /// Get UIPlayTween Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIPlayTween GetUIPlayTweenComponent(this GameObject go)
    {
        UIPlayTween tween = go.GetComponent<UIPlayTween>();
        if (tween == null)
        {
            tween = go.AddComponent<UIPlayTween>();
            Debug.LogWarning(go.name + " (UIPlayTween) component was missing, so the (UIPlayTween) component was added!");
        }
        return tween;
    }
    /// <summary>
    /// Sets the UIPlayTween target.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="target"></param>
    public static void SetUIPlayTweenTarget(this GameObject go, GameObject target)
    {
        go.GetUIPlayTweenComponent().tweenTarget = target;
    }
    /// <summary>
    /// Sets the UIPlayTween includeChildren.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isIncludeChildren"></param>
    public static void SetUIPlayTweenIncludeChildren(this GameObject go, bool isIncludeChildren)
    {
        go.GetUIPlayTweenComponent().includeChildren = isIncludeChildren;
    }
    
    /// <summary>
    /// Sets the UIPlayTween group.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="group"></param>
    public static void SetUIPlayTweenGroup(this GameObject go, int group)
    {
        go.GetUIPlayTweenComponent().tweenGroup = group;
    }
    /// <summary>
    /// Sets the UIPlayTween trigger.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="trigger"></param>
    public static void SetUIPlayTweenTriggerCondition(this GameObject go, AnimationOrTween.Trigger trigger)
    {
        go.GetUIPlayTweenComponent().trigger = trigger;
    }
    /// <summary>
    /// Sets the UIPlayTween playDirection.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="playDirection"></param>
    public static void SetUIPlayTweenPlayDirection(this GameObject go, AnimationOrTween.Direction playDirection)
    {
        go.GetUIPlayTweenComponent().playDirection = playDirection;
    }
    /// <summary>
    /// Sets the UIPlayTween ifDisableOnPlay.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="enableCondition"></param>
    public static void SetUIPlayTweenIfTargetIsDisabled(this GameObject go, AnimationOrTween.EnableCondition enableCondition)
    {
        go.GetUIPlayTweenComponent().ifDisabledOnPlay = enableCondition;
    }
    /// <summary>
    /// Sets the UIPlayTween resetOnPlay.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isResetOnPlay"></param>
    public static void SetUIPlayTweenResetOnPlay(this GameObject go, bool isResetOnPlay)
    {
        go.GetUIPlayTweenComponent().resetOnPlay = isResetOnPlay;
    }
    /// <summary>
    /// Sets the UIPlayTween resetIfDisabled.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isResetIfDisabled"></param>
    public static void SetUIPlayTweenResetIfDisabled(this GameObject go, bool isResetIfDisabled)
    {
        go.GetUIPlayTweenComponent().resetIfDisabled = isResetIfDisabled;
    }
    /// <summary>
    /// Sets the UIPlayTween disableCondition.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="disableCondition"></param>
    public static void SetUIPlayTweenWhenFinished(this GameObject go, AnimationOrTween.DisableCondition disableCondition)
    {
        go.GetUIPlayTweenComponent().disableWhenFinished = disableCondition;
    }
    /// <summary>
    /// Sets the UIPlayTween onFinished.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onFinished"></param>
    public static void SetUIPlayTweenOnFinished(this GameObject go, EventDelegate onFinished)
    {
        // Appends to onFinished, so repeated calls stack handlers.
        go.GetUIPlayTweenComponent().onFinished.Add(onFinished);
    }

    #endregion

    #region UIPlayAnimation
    /// <summary>
    /// Get UIPlayAnimation Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIPlayAnimation GetUIPlayAnimationComponent(this GameObject go)
    {
        UIPlayAnimation animation = go.GetComponent<UIPlayAnimation>();
        if (animation == null)
        {
            animation = go.AddComponent<UIPlayAnimation>();
            Debug.LogWarning(go.name + " (UIPlayAnimation) component was missing, so the (UIPlayAnimation) component was added!");
        }
        return animation;
    }
    /// <summary>
    /// Sets the UIPlayAnimation animator.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="animator"></param>
    public static void SetUIPlayAnimationAnimator(this GameObject go, Animator animator)
    {
        go.GetUIPlayAnimationComponent().animator = animator;
    }
    /// <summary>
    /// Sets the UIPlayAnimation target.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="target"></param>
    public static void SetUIPlayAnimationTarget(this GameObject go, Animation target)
    {
        go.GetUIPlayAnimationComponent().target = target;
    }
    /// <summary>
    /// Sets the UIPlayTween clipName.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="stateName"></param>
    public static void SetUIPlayAnimationStateName(this GameObject go, string stateName)
    {
        go.GetUIPlayAnimationComponent().clipName = stateName;
    }
    /// <summary>
    /// Sets the UIPlayTween trigger.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="trigger"></param>
    public static void SetUIPlayAnimationTriggerCondition(this GameObject go, AnimationOrTween.Trigger trigger)
    {
        go.GetUIPlayAnimationComponent().trigger = trigger;
    }
    /// <summary>
    /// Sets the UIPlayAnimation playDirection.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="playDirection"></param>
    public static void SetUIPlayAnimationPlayDirection(this GameObject go, AnimationOrTween.Direction playDirection)
    {
        go.GetUIPlayAnimationComponent().playDirection = playDirection;
    }
    /// <summary>
    /// Sets the UIPlayAnimation clearSelection.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isClearSelection"></param>
    public static void SetUIPlayAnimationClearSelection(this GameObject go, bool isClearSelection)
    {
        go.GetUIPlayAnimationComponent().clearSelection = isClearSelection;
    }
    /// <summary>
    /// Sets the UIPlayAnimation ifDisableOnPlay.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="enableCondition"></param>
    public static void SetUIPlayAnimationIfTargetIsDisabled(this GameObject go, AnimationOrTween.EnableCondition enableCondition)
    {
        go.GetUIPlayAnimationComponent().ifDisabledOnPlay = enableCondition;
    }
    /// <summary>
    /// Sets the UIPlayAnimation resetOnPlay.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isResetOnPlay"></param>
    public static void SetUIPlayAnimationResetOnPlay(this GameObject go, bool isResetOnPlay)
    {
        go.GetUIPlayAnimationComponent().resetOnPlay = isResetOnPlay;
    }
    /// <summary>
    /// Sets the UIPlayAnimation disableCondition.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="disableCondition"></param>
    public static void SetUIPlayAnimationWhenFinished(this GameObject go, AnimationOrTween.DisableCondition disableCondition)
    {
        go.GetUIPlayAnimationComponent().disableWhenFinished = disableCondition;
    }
    /// <summary>
    /// Sets the UIPlayAnimation onFinished.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onFinished"></param>
    public static void SetUIPlayAnimationOnFinished(this GameObject go, EventDelegate onFinished)
    {
        // Appends to onFinished, so repeated calls stack handlers.
        go.GetUIPlayAnimationComponent().onFinished.Add(onFinished);
    }
    #endregion

    #region UIPlaySound
    /// <summary>
    /// Get UIPlaySound Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UIPlaySound GetUIPlaySoundComponent(this GameObject go)
    {
        UIPlaySound sound = go.GetComponent<UIPlaySound>();
        if (sound == null)
        {
            sound = go.AddComponent<UIPlaySound>();
            Debug.LogWarning(go.name + " (UIPlaySound) component was missing, so the (UIPlaySound) component was added!");
        }
        return sound;
    }
    /// <summary>
    /// Sets the UIPlaySound audioClip.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="auidoClip"></param>
    public static void SetUIPlaySoundAudioClip(this GameObject go, AudioClip auidoClip)
    {
        go.GetUIPlaySoundComponent().audioClip = auidoClip;
    }
    /// <summary>
    /// Sets the UIPlaySound trigger.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="trigger"></param>
    public static void SetUIPlaySoundTrigger(this GameObject go, UIPlaySound.Trigger trigger)
    {
        go.GetUIPlaySoundComponent().trigger = trigger;
    }
    /// <summary>
    /// Sets the UIPlaySound volume.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="volume"></param>
    public static void SetUIPlaySoundVolume(this GameObject go, float volume)
    {
        go.GetUIPlaySoundComponent().volume = volume;
    }
    /// <summary>
    /// Sets the UIPlaySound pitch.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="pitch"></param>
    public static void SetUIPlaySoundPitch(this GameObject go, float pitch)
    {
        go.GetUIPlaySoundComponent().pitch = pitch;
    }
    #endregion

    #region UILocalize
    /// <summary>
    /// Get UILocalize Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static UILocalize GetUILocalizeComponent(this GameObject go)
    {
        UILocalize local = go.GetComponent<UILocalize>();
        if (local == null)
        {
            local = go.AddComponent<UILocalize>();
            Debug.LogWarning(go.name + " (UILocalize) component was missing, so the (UILocalize) component was added!");
        }
        return local;
    }
    /// <summary>
    /// Sets the UILocalize key.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="key"></param>
    public static void SetUILocalizeKey(this GameObject go, string key)
    {
        go.GetUILocalizeComponent().key = key;
    }
    /// <summary>
    /// Sets the UILocalize value.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="value"></param>
    public static void SetUILocalizeValue(this GameObject go, string value)
    {
        go.GetUILocalizeComponent().value = value;
    }
    #endregion

    #region UITweens

    #region TweenAlpha
    /// <summary>
    /// Get TweenAlpha Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenAlpha GetTweenAlphaComponent(this GameObject go)
    {
        TweenAlpha alpha = go.GetComponent<TweenAlpha>();
        if (alpha == null)
        {
            alpha = go.AddComponent<TweenAlpha>();
            Debug.LogWarning(go.name + " (TweenAlpha) component was missing, so the (TweenAlpha) component was added!");
        }
        return alpha;
    }
    /// <summary>
    /// Sets the TweenAlpha from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromAlpha"></param>
    public static void SetTweenAlphaFrom(this GameObject go, float fromAlpha)
    {
        go.GetTweenAlphaComponent().from = fromAlpha;
    }
    /// <summary>
    /// Sets the TweenAlpha to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toAlpha"></param>
    public static void SetTweenAlphaTo(this GameObject go, float toAlpha)
    {
        go.GetTweenAlphaComponent().to = toAlpha;
    }
    /// <summary>
    /// Sets the TweenAlpha from amp to value.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromAlpha"></param>
    /// <param name="toAlpha"></param>
    public static void SetTweenAlphaFromTo(this GameObject go, float fromAlpha, float toAlpha)
    {
        go.GetTweenAlphaComponent().from = fromAlpha;
        // Both lookups return the same component, so from and to are set on one tween.
        go.GetTweenAlphaComponent().to = toAlpha;
    }
    #endregion

    #region TweenColor
    /// <summary>
    /// Get TweenColor Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenColor GetTweenColorComponent(this GameObject go)
    {
        TweenColor color = go.GetComponent<TweenColor>();
        if (color == null)
        {
            color = go.AddComponent<TweenColor>();
            Debug.LogWarning(go.name + " (TweenColor) component was missing, so the (TweenColor) component was added!");
        }
        return color;
    }
    /// <summary>
    /// Sets the TweenColor from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromColor"></param>
    public static void SetTweenColorFrom(this GameObject go, Color fromColor)
    {
        go.GetTweenColorComponent().from = fromColor;
    }
    /// <summary>
    /// Sets the TweenColor to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toColor"></param>
    public static void SetTweenColorTo(this GameObject go, Color toColor)
    {
        go.GetTweenColorComponent().to = toColor;
    }
    /// <summary>
    /// Sets the TweenColor from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromColor"></param>
    /// <param name="toColor"></param>
    public static void SetTweenColorFromTo(this GameObject go, Color fromColor, Color toColor)
    {
        go.GetTweenColorComponent().from = fromColor;
        go.GetTweenColorComponent().to = toColor;
    }
    #endregion

    #region TweenPosition
    /// <summary>
    /// Get TweenPosition Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenPosition GetTweenPositionComponent(this GameObject go)
    {
        TweenPosition position = go.GetComponent<TweenPosition>();
        if (position == null)
        {
            position = go.AddComponent<TweenPosition>();
            Debug.LogWarning(go.name + " (TweenPosition) component was missing, so the (TweenPosition) component was added!");
        }
        return position;
    }
    /// <summary>
    /// Sets the TweenPosition from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromPosition"></param>
    public static void SetTweenPositionFrom(this GameObject go, Vector3 fromPosition)
    {
        go.GetTweenPositionComponent().from = fromPosition;
    }
    /// <summary>
    /// Sets the TweenPosition to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toPosition"></param>
    public static void SetTweenPositionTo(this GameObject go, Vector3 toPosition)
    {
        go.GetTweenPositionComponent().to = toPosition;
    }
    /// <summary>
    /// Sets the TweenPosition from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromPosition"></param>
    /// <param name="toPosition"></param>
    public static void SetTweenPositionFromTo(this GameObject go, Vector3 fromPosition, Vector3 toPosition)
    {
        go.GetTweenPositionComponent().from = fromPosition;
        go.GetTweenPositionComponent().to = toPosition;
    }
    #endregion

    #region TweenRotation
    /// <summary>
    /// Get TweenRotation Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenRotation GetTweenRotationComponent(this GameObject go)
    {
        TweenRotation rotation = go.GetComponent<TweenRotation>();
        if (rotation == null)
        {
            rotation = go.AddComponent<TweenRotation>();
            Debug.LogWarning(go.name + " (TweenRotation) component was missing, so the (TweenRotation) component was added!");
        }
        return rotation;
    }
    /// <summary>
    /// Sets the TweenRotation from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromRotation"></param>
    public static void SetTweenRotationFrom(this GameObject go, Vector3 fromRotation)
    {
        go.GetTweenRotationComponent().from = fromRotation;
    }
    /// <summary>
    /// Sets the TweenRotation to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toRotation"></param>
    public static void SetTweenRotationTo(this GameObject go, Vector3 toRotation)
    {
        go.GetTweenRotationComponent().to = toRotation;
    }
    /// <summary>
    /// Sets the TweenRotation from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromRotation"></param>
    /// <param name="toRotation"></param>
    public static void SetTweenRotationFromTo(this GameObject go, Vector3 fromRotation, Vector3 toRotation)
    {
        go.GetTweenRotationComponent().from = fromRotation;
        go.GetTweenRotationComponent().to = toRotation;
    }
    #endregion

    #region TweenScale
    /// <summary>
    /// Get TweenScale Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenScale GetTweenScaleComponent(this GameObject go)
    {
        TweenScale scale = go.GetComponent<TweenScale>();
        if (scale == null)
        {
            scale = go.AddComponent<TweenScale>();
            Debug.LogWarning(go.name + " (TweenScale) component was missing, so the (TweenScale) component was added!");
        }
        return scale;
    }
    /// <summary>
    /// Sets the TweenScale from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromScale"></param>
    public static void SetTweenScaleFrom(this GameObject go, Vector3 fromScale)
    {
        go.GetTweenScaleComponent().from = fromScale;
    }
    /// <summary>
    /// Sets the TweenScale to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toScale"></param>
    public static void SetTweenScaleTo(this GameObject go, Vector3 toScale)
    {
        go.GetTweenScaleComponent().to = toScale;
    }
    /// <summary>
    /// Sets the TweenScale from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromScale"></param>
    /// <param name="toScale"></param>
    public static void SetTweenScaleFromTo(this GameObject go, Vector3 fromScale, Vector3 toScale)
    {
        go.GetTweenScaleComponent().from = fromScale;
        go.GetTweenScaleComponent().to = toScale;
    }
    #endregion

    #region TweenWidth
    /// <summary>
    /// Get TweenWidth Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenWidth GetTweenWidthComponent(this GameObject go)
    {
        TweenWidth width = go.GetComponent<TweenWidth>();
        if (width == null)
        {
            width = go.AddComponent<TweenWidth>();
            Debug.LogWarning(go.name + " (TweenWidth) component was missing, so the (TweenWidth) component was added!");
        }
        return width;
    }
    /// <summary>
    /// Sets the TweenWidth from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromWidth"></param>
    public static void SetTweenWidthFrom(this GameObject go, int fromWidth)
    {
        go.GetTweenWidthComponent().from = fromWidth;
    }
    /// <summary>
    /// Sets the TweenWidth to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toWidth"></param>
    public static void SetTweenWidthTo(this GameObject go, int toWidth)
    {
        go.GetTweenWidthComponent().to = toWidth;
    }
    /// <summary>
    /// Sets the TweenWidth from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromWidth"></param>
    /// <param name="toWidth"></param>
    public static void SetTweenWidthFromTo(this GameObject go, int fromWidth, int toWidth)
    {
        go.GetTweenWidthComponent().from = fromWidth;
        go.GetTweenWidthComponent().to = toWidth;
    }
    #endregion

    #region TweenHeight
    /// <summary>
    /// Get TweenHeight Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenHeight GetTweenHeightComponent(this GameObject go)
    {
        TweenHeight height = go.GetComponent<TweenHeight>();
        if (height == null)
        {
            height = go.AddComponent<TweenHeight>();
            Debug.LogWarning(go.name + " (TweenHeight) component was missing, so the (TweenHeight) component was added!");
        }
        return height;
    }
    /// <summary>
    /// Sets the TweenHeight from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromHeight"></param>
    public static void SetTweenHeightFrom(this GameObject go, int fromHeight)
    {
        go.GetTweenHeightComponent().from = fromHeight;
    }
    /// <summary>
    /// Sets the TweenHeight to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toHeight"></param>
    public static void SetTweenHeightTo(this GameObject go, int toHeight)
    {
        go.GetTweenHeightComponent().to = toHeight;
    }
    /// <summary>
    /// Sets the TweenHeight from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromHeight"></param>
    /// <param name="toHeight"></param>
    public static void SetTweenHeightFromTo(this GameObject go, int fromHeight, int toHeight)
    {
        go.GetTweenHeightComponent().from = fromHeight;
        go.GetTweenHeightComponent().to = toHeight;
    }
    #endregion

    #region TweenTransform
    /// <summary>
    /// Get TweenTransform Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenTransform GetTweenTransformComponent(this GameObject go)
    {
        TweenTransform transform = go.GetComponent<TweenTransform>();
        if (transform == null)
        {
            transform = go.AddComponent<TweenTransform>();
            Debug.LogWarning(go.name + " (TweenTransform) component was missing, so the (TweenTransform) component was added!");
        }
        return transform;
    }
    /// <summary>
    /// Sets the TweenTransform from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromTransform"></param>
    public static void SetTweenTransformFrom(this GameObject go, Transform fromTransform)
    {
        // A reference to the Transform is stored, not its current values.
        go.GetTweenTransformComponent().from = fromTransform;
    }
    /// <summary>
    /// Sets the TweenTransform to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toTransform"></param>
    public static void SetTweenTransformTo(this GameObject go, Transform toTransform)
    {
        go.GetTweenTransformComponent().to = toTransform;
    }
    /// <summary>
    /// Sets the TweenTransform from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromTransform"></param>
    /// <param name="toTransform"></param>
    public static void SetTweenTransformFromTo(this GameObject go, Transform fromTransform, Transform toTransform)
    {
        go.GetTweenTransformComponent().from = fromTransform;
        // The Transform references are stored as-is, so the tween follows those objects rather
        // than a copy of their values at this moment.
        go.GetTweenTransformComponent().to = toTransform;
    }
    #endregion

    #region TweenVolume
    /// <summary>
    /// Get TweenVolume Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenVolume GetTweenVolumeComponent(this GameObject go)
    {
        // TweenVolume works on an AudioSource, so one is added first if the object lacks it. That
        // way the tween never starts on an object with no sound source. The added source is not
        // kept; the tween finds it on the object by itself.
        AudioSource audioS = go.GetComponent<AudioSource>();
        if (audioS == null)
        {
            // The new AudioSource is not stored, because only its presence on the object matters
            // here.
            go.AddComponent<AudioSource>();
            Debug.LogWarning(go.name + " (AudioSource) component was missing, so the (AudioSource) component was added!");
        }
        // This runs after the AudioSource check so that the TweenVolume is created on an object
        // that already has a source.
        TweenVolume volume = go.GetComponent<TweenVolume>();
        if (volume == null)
        {
            volume = go.AddComponent<TweenVolume>();
            Debug.LogWarning(go.name + " (TweenVolume) component was missing, so the (TweenVolume) component was added!");
        }
        return volume;
    }
    /// <summary>
    /// Sets the TweenVolume from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromVolume"></param>
    public static void SetTweenVolumeFrom(this GameObject go, float fromVolume)
    {
        // Volume is clamped to 0..1. For example, 1.4 becomes 1 and -0.3 becomes 0.
        go.GetTweenVolumeComponent().from = Mathf.Clamp(fromVolume, 0f, 1f);
    }
    /// <summary>
    /// Sets the TweenVolume to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toVolume"></param>
    public static void SetTweenVolumeTo(this GameObject go, float toVolume)
    {
        // Clamped to 0..1 in the same way as the start value.
        go.GetTweenVolumeComponent().to = Mathf.Clamp(toVolume, 0f, 1f);
    }
    /// <summary>
    /// Sets the TweenVolume from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromVolume"></param>
    /// <param name="toVolume"></param>
    public static void SetTweenVolumeFromTo(this GameObject go, float fromVolume, float toVolume)
    {
        // Each end is clamped on its own, so from 2, to -1 gives a fade from 1 to 0.
        go.GetTweenVolumeComponent().from = Mathf.Clamp(fromVolume, 0f, 1f);
        go.GetTweenVolumeComponent().to = Mathf.Clamp(toVolume, 0f, 1f);
    }
    #endregion

    #region TweenFOV
    /// <summary>
    /// Get TweenFOV Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenFOV GetTweenFOVComponent(this GameObject go)
    {
        // TweenFOV changes a camera's field of view, so a Camera is ensured first. On a plain
        // scene object, this call therefore turns the object into a rendering camera.
        Camera cam = go.GetComponent<Camera>();
        if (cam == null)
        {
            go.AddComponent<Camera>();
            Debug.LogWarning(go.name + " (Camera) component was missing, so the (Camera) component was added!");
        }
        // Runs after the Camera check for the same reason as the AudioSource order in
        // GetTweenVolumeComponent.
        TweenFOV fov = go.GetComponent<TweenFOV>();
        if (fov == null)
        {
            fov = go.AddComponent<TweenFOV>();
            Debug.LogWarning(go.name + " (TweenFOV) component was missing, so the (TweenFOV) component was added!");
        }
        return fov;
    }
    /// <summary>
    /// Sets the TweenFOV from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromFOV"></param>
    public static void SetTweenFOVFrom(this GameObject go, float fromFOV)
    {
        // The field of view is clamped to 1..180 degrees. For example, 0 becomes 1 and 200 becomes
        // 180, so the tween never animates outside that range.
        go.GetTweenFOVComponent().from = Mathf.Clamp(fromFOV, 1f, 180f);
    }
    /// <summary>
    /// Sets the TweenFOV to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toFOV"></param>
    public static void SetTweenFOVTo(this GameObject go, float toFOV)
    {
        go.GetTweenFOVComponent().to = Mathf.Clamp(toFOV, 1f, 180f);
    }
    /// <summary>
    /// Sets the TweenFOV from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromFOV"></param>
    /// <param name="toFOV"></param>
    public static void SetTweenFOVFromTo(this GameObject go, float fromFOV, float toFOV)
    {
        // Both ends are clamped separately, so an input of from 250, to -10 gives a tween from 180
        // down to 1.
        go.GetTweenFOVComponent().from = Mathf.Clamp(fromFOV, 1f, 180f);
        go.GetTweenFOVComponent().to = Mathf.Clamp(toFOV, 1f, 180f);
    }
    #endregion

    #region TweenOrthoSize
    /// <summary>
    /// Get TweenOrthoSize Component
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static TweenOrthoSize GetTweenOrthoSizeComponent(this GameObject go)
    {
        // TweenOrthoSize also needs a Camera, so one is added first, as in GetTweenFOVComponent.
        Camera cam = go.GetComponent<Camera>();
        if (cam == null)
        {
            go.AddComponent<Camera>();
            Debug.LogWarning(go.name + " (Camera) component was missing, so the (Camera) component was added!");
        }
        TweenOrthoSize o = go.GetComponent<TweenOrthoSize>();
        if(o==null)
        {
            o = go.AddComponent<TweenOrthoSize>(); 
            Debug.LogWarning(go.name + " (TweenOrthoSize) component was missing, so the (TweenOrthoSize) component was added!");
        }
        return o;
    }
    /// <summary>
    /// Sets the TweenOrthoSize from.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromOrthoSize"></param>
    public static void SetTweenOrthoSizeFrom(this GameObject go, float fromOrthoSize)
    {
        // Unlike the field-of-view setters, orthographic sizes are passed through without
        // clamping.
        go.GetTweenOrthoSizeComponent().from = fromOrthoSize;
    }
    /// <summary>
    /// Sets the TweenOrthoSize to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="toOrthoSize"></param>
    public static void SetTweenOrthoSizeTo(this GameObject go, float toOrthoSize)
    {
        // Passed through unchanged, with no range check.
        go.GetTweenOrthoSizeComponent().to = toOrthoSize;
    }
    /// <summary>
    /// Sets the TweenOrthoSize from to.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="fromOrthoSize"></param>
    /// <param name="toOrthoSize"></param>
    public static void SetTweenOrthoSizeFromTo(this GameObject go, float fromOrthoSize, float toOrthoSize)
    {
        // Both ends are stored as given, and the component is looked up again for the second
        // write.
        go.GetTweenOrthoSizeComponent().from = fromOrthoSize;
        go.GetTweenOrthoSizeComponent().to = toOrthoSize;
    }
    #endregion

    #region Tween Commom Methods

    /// <summary>
    /// Sets the tween style.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="style"></param>
    public static void SetTweenPlayStyle(this GameObject go, tween_types type, UITweener.Style style)
    {
        // There is no default case, so a type not listed here changes nothing and logs nothing.
        switch (type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().style = style;
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().style = style;
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().style = style;
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().style = style;
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().style = style;
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().style = style;
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().style = style;
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().style = style;
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().style = style;
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().style = style;
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().style = style;
                break;
        }
    }
    /// <summary>
    /// Sets the tween animation curve.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="curve"></param>
    public static void SetTweenAnimationCurve(this GameObject go, tween_types type, AnimationCurve curve)
    {
        // Only the listed types are handled; any other type is ignored without a warning.
        switch (type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().animationCurve = curve;
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().animationCurve = curve;
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().animationCurve = curve;
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().animationCurve = curve;
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().animationCurve = curve;
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().animationCurve = curve;
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().animationCurve = curve;
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().animationCurve = curve;
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().animationCurve = curve;
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().animationCurve = curve;
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().animationCurve = curve;
                break;
        }
    }
    /// <summary>
    /// Sets the tween duration.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="duration"></param>
    public static void SetTweenDuration(this GameObject go, tween_types type, float duration)
    {
        // Types without a case here are ignored silently.
        switch (type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().duration = duration;
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().duration = duration;
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().duration = duration;
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().duration = duration;
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().duration = duration;
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().duration = duration;
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().duration = duration;
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().duration = duration;
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().duration = duration;
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().duration = duration;
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().duration = duration;
                break;
        }
    }
    /// <summary>
    /// Sets the tween delay time.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="delay"></param>
    public static void SetTweenDelay(this GameObject go, tween_types type, float delay)
    {
        // Types without a case here are ignored silently.
        switch (type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().delay = delay;
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().delay = delay;
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().delay = delay;
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().delay = delay;
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().delay = delay;
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().delay = delay;
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().delay = delay;
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().delay = delay;
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().delay = delay;
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().delay = delay;
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().delay = delay;
                break;
        }
    }
    /// <summary>
    /// Sets the tween group.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="group"></param>
    public static void SetTweenGroup(this GameObject go, tween_types type, int group)
    {
        // Types without a case here are ignored silently.
        switch (type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().tweenGroup = group;
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().tweenGroup = group;
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().tweenGroup = group;
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().tweenGroup = group;
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().tweenGroup = group;
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().tweenGroup = group;
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().tweenGroup = group;
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().tweenGroup = group;
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().tweenGroup = group;
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().tweenGroup = group;
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().tweenGroup = group;
                break;
        }
    }
    /// <summary>
    /// Sets the tween ignore timescale.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="ignore"></param>
    public static void SetTweenIgnoreTimeScale(this GameObject go, tween_types type, bool ignore)
    {
        // Types without a case here are ignored silently.
        switch(type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().ignoreTimeScale = ignore;
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().ignoreTimeScale = ignore;
                break;
        }
    }
    /// <summary>
    /// Sets the tween add onfinished.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="finished"></param>
    public static void SetTweenAddFinished(this GameObject go, tween_types type, EventDelegate finished)
    {
        // Only the listed tween types are handled. A type with no case here leaves the object
        // untouched, with no warning.
        switch (type)
        {
            case tween_types.ALPHA:
                // AddOnFinished appends to the tween's finished list. Calling this twice with the
                // same kind of delegate registers two callbacks that both fire.
                go.GetTweenAlphaComponent().AddOnFinished(finished);
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().AddOnFinished(finished);
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().AddOnFinished(finished);
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().AddOnFinished(finished);
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().AddOnFinished(finished);
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().AddOnFinished(finished);
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().AddOnFinished(finished);
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().AddOnFinished(finished);
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().AddOnFinished(finished);
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().AddOnFinished(finished);
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().AddOnFinished(finished);
                break;
        }
    }
    /// <summary>
    /// Sets the tween onfinished
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    /// <param name="finished"></param>
    public static void SetTweenOnFinished(this GameObject go, tween_types type, EventDelegate finished)
    {
        // A type with no case here does nothing, with no component added and no warning.
        switch (type)
        {
            case tween_types.ALPHA:
                // SetOnFinished replaces the whole finished list with this one delegate, which
                // drops any callbacks added earlier through SetTweenAddFinished.
                go.GetTweenAlphaComponent().SetOnFinished(finished);
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().SetOnFinished(finished);
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().SetOnFinished(finished);
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().SetOnFinished(finished);
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().SetOnFinished(finished);
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().SetOnFinished(finished);
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().SetOnFinished(finished);
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().SetOnFinished(finished);
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().SetOnFinished(finished);
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().SetOnFinished(finished);
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().SetOnFinished(finished);
                break;
        }
    }
    /// <summary>
    /// PlayFoward this instance.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    public static void PlayTweenFoward(this GameObject go, tween_types type)
    {
        // Playing forward continues from the tween's current position. Use
        // ResetAndPlayOnceTweenForward to always start from the beginning.
        switch (type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().PlayForward();
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().PlayForward();
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().PlayForward();
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().PlayForward();
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().PlayForward();
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().PlayForward();
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().PlayForward();
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().PlayForward();
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().PlayForward();
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().PlayForward();
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().PlayForward();
                break;
        }
    }
    /// <summary>
    /// PlayReverse this instance.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    public static void PlayTweenReverse(this GameObject go, tween_types type)
    {
        // Reverse play continues from the tween's current position toward its start.
        switch (type)
        {
            case tween_types.ALPHA:
                go.GetTweenAlphaComponent().PlayReverse();
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().PlayReverse();
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().PlayReverse();
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().PlayReverse();
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().PlayReverse();
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().PlayReverse();
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().PlayReverse();
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().PlayReverse();
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().PlayReverse();
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().PlayReverse();
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().PlayReverse();
                break;
        }
    }
    /// <summary>
    /// Resets to beginning and play forward.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    public static void ResetAndPlayOnceTweenForward(this GameObject go, tween_types type)
    {
        // Each case fetches the component twice; the second lookup finds the instance added by the
        // first, so at most one component is created.
        switch (type)
        {
            case tween_types.ALPHA:
                // The reset must come before the play call. Playing first and then resetting would
                // snap the value back to the start and leave the tween at its first frame.
                go.GetTweenAlphaComponent().ResetToBeginning();
                go.GetTweenAlphaComponent().PlayForward();
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().ResetToBeginning();
                go.GetTweenColorComponent().PlayForward();
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().ResetToBeginning();
                go.GetTweenPositionComponent().PlayForward();
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().ResetToBeginning();
                go.GetTweenRotationComponent().PlayForward();
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().ResetToBeginning();
                go.GetTweenScaleComponent().PlayForward();
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().ResetToBeginning();
                go.GetTweenWidthComponent().PlayForward();
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().ResetToBeginning();
                go.GetTweenHeightComponent().PlayForward();
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().ResetToBeginning();
                go.GetTweenTransformComponent().PlayForward();
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().ResetToBeginning();
                go.GetTweenVolumeComponent().PlayForward();
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().ResetToBeginning();
                go.GetTweenFOVComponent().PlayForward();
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().ResetToBeginning();
                go.GetTweenOrthoSizeComponent().PlayForward();
                break;
        }
    }
    /// <summary>
    /// Resets to beginning and play reverse.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="type"></param>
    public static void ResetAndPlayOnceTweenReverse(this GameObject go, tween_types type)
    {
        switch (type)
        {
            case tween_types.ALPHA:
                // The tween is reset to its beginning before playing in reverse. Because reverse
                // runs toward the start, the tween may have nothing left to animate; this order is
                // kept the same as the forward helper.
                go.GetTweenAlphaComponent().ResetToBeginning();
                go.GetTweenAlphaComponent().PlayReverse();
                break;
            case tween_types.COLOR:
                go.GetTweenColorComponent().ResetToBeginning();
                go.GetTweenColorComponent().PlayReverse();
                break;
            case tween_types.POSITION:
                go.GetTweenPositionComponent().ResetToBeginning();
                go.GetTweenPositionComponent().PlayReverse();
                break;
            case tween_types.ROTATION:
                go.GetTweenRotationComponent().ResetToBeginning();
                go.GetTweenRotationComponent().PlayReverse();
                break;
            case tween_types.SCALE:
                go.GetTweenScaleComponent().ResetToBeginning();
                go.GetTweenScaleComponent().PlayReverse();
                break;
            case tween_types.WIDTH:
                go.GetTweenWidthComponent().ResetToBeginning();
                go.GetTweenWidthComponent().PlayReverse();
                break;
            case tween_types.HEIGHT:
                go.GetTweenHeightComponent().ResetToBeginning();
                go.GetTweenHeightComponent().PlayReverse();
                break;
            case tween_types.TRANSFORM:
                go.GetTweenTransformComponent().ResetToBeginning();
                go.GetTweenTransformComponent().PlayReverse();
                break;
            case tween_types.VOLUME:
                go.GetTweenVolumeComponent().ResetToBeginning();
                go.GetTweenVolumeComponent().PlayReverse();
                break;
            case tween_types.FOV:
                go.GetTweenFOVComponent().ResetToBeginning();
                go.GetTweenFOVComponent().PlayReverse();
                break;
            case tween_types.ORTHO_SIZE:
                go.GetTweenOrthoSizeComponent().ResetToBeginning();
                go.GetTweenOrthoSizeComponent().PlayReverse();
                break;
        }
    }
    #endregion
    #endregion
    #endregion
}
#endregion
