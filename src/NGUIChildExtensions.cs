/*
 * Static extension methods that reach into a GameObject's children by name and then act on the
 * child found. Every method follows the same path: it looks up the child with Transform.FindChild,
 * takes that child's gameObject, and forwards the remaining arguments unchanged to a matching
 * extension on the child, either a component getter or a widget, anchor or tween setter. The class
 * keeps no state, so the calls can be made in any order. Each call does its own lookup, so a
 * repeated name is resolved again every time and nothing is cached between calls.
 */
using UnityEngine;

public static class NGUIChildExtensions
{
	#region Find Child UI Component Extensions
	/// <summary>
	/// Every lookup in this class uses FindChild, which searches the parent's children by name and,
	/// as with Transform.Find, also accepts a slash-separated path to deeper descendants; a missing
	/// child yields null, so reading .gameObject throws NullReferenceException rather than
	/// returning null.
	/// </summary>
	public static UIWidget FindChildUIWidget(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUIWidgetComponent();
	}

	public static UISprite FindChildUISprite(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUISpriteComponent();
	}
	
	public static UILabel FindChildUILabel(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUILabelComponent();
	}
	
	public static UITexture FindChildUITexture(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUITextureComponent();
	}
	
	public static UI2DSprite FindChildUI2DSprite(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUI2DSpriteComponent();
	}
	
	public static UIButton FindChildUIButton(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUIButtonComponent();
	}
	
	public static UIToggle FindChildUIToggle(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUIToggleComponent();
	}
	
	public static UISlider FindChildUISlider(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUISliderComponent();
	}

	public static UIScrollBar FindChildUIScrollBar(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUIScrollBarComponent();
	}
	
	public static UIProgressBar FindChildUIProgressBar(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUIProgressBarComponent();
	}
	
	public static UIPopupList FindChildUIPopupList(this GameObject parent, string name)	
	{
		return parent.transform.FindChild(name).gameObject.GetUIPopupListComponent();
	}
	
	/// <summary>
	/// Named without the UI prefix used by its siblings, but it works the same way, returning
	/// whatever the child's anchor getter returns.
	/// </summary>
	public static UIAnchor FindChildAnchor(this GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject.GetUIAnchorComponent();
	}
	#endregion
	
	#region Bind Child Tween Compoent 
	/// <summary>
	/// Finds the child tweener.
	/// </summary>
	/// <returns>The child tweener.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="type">Type.</param>
	/// <param name="name">Name.</param>	
	public static UITweener FindChildTweener(this GameObject parent, tween_types type, string name)
	{
		// The type only chooses which tween getter runs; the child is looked up inside each case,
		// so a missing child throws before the default warning can be reached.
		switch(type)
		{
		case tween_types.ALPHA:
			return parent.transform.FindChild(name).gameObject.GetTweenAlphaComponent();
		case tween_types.COLOR:
			return parent.transform.FindChild(name).gameObject.GetTweenColorComponent();
		case tween_types.POSITION:
			return parent.transform.FindChild(name).gameObject.GetTweenPositionComponent();
		case tween_types.ROTATION:
			return parent.transform.FindChild(name).gameObject.GetTweenRotationComponent();
		case tween_types.SCALE:
			return parent.transform.FindChild(name).gameObject.GetTweenScaleComponent();
		case tween_types.WIDTH:
			return parent.transform.FindChild(name).gameObject.GetTweenWidthComponent();
		case tween_types.HEIGHT:
			return parent.transform.FindChild(name).gameObject.GetTweenHeightComponent();
		default:
			// Reached only for a tween_types value outside the seven handled cases; the caller
			// then gets null and has to check for it.
			Debug.LogWarning(name + " the child of " + parent.name + type.ToString() + " component was not found!");
			return null;
		}
	}
	#endregion

	#region Set Child UI Componet Attributes
	/// <summary>
	/// Each widget setter in this region passes its ngui_types value through unchanged to the child
	/// extension of the matching name, together with the value to set.
	/// </summary>
	public static void SetChildUIComponentWidth(this GameObject parent, ngui_types type, string name, int width)
	{
		parent.transform.FindChild(name).gameObject.SetUIComponentWidth(type, width);
	}
	public static void SetChildUIComponentHeight(this GameObject parent, ngui_types type, string name, int height)
	{
		parent.transform.FindChild(name).gameObject.SetUIComponentHeight(type, height);
	}
	/// <summary>
	/// Looks the child up twice, once per dimension, and applies width before height; if the child
	/// is missing, the first lookup throws and neither size is set.
	/// </summary>
	public static void SetChildUIComponentSize(this GameObject parent, ngui_types type, string name, int width, int height)
	{
		parent.transform.FindChild(name).gameObject.SetUIComponentWidth(type, width);
		parent.transform.FindChild(name).gameObject.SetUIComponentHeight(type, height);
	}
	public static void SetChildUIComponentAspectRatio(this GameObject parent, ngui_types type, string name, float aspectratio)
	{
		parent.transform.FindChild(name).gameObject.SetUIComponentAspectRatio(type, aspectratio);
	}
	public static void SetChildUIComponentColor(this GameObject parent, ngui_types type, string name, Color color)
	{
		parent.transform.FindChild(name).gameObject.SetUIComponentColor(type, color);
	}
	public static void SetChildUIComponentPivot(this GameObject parent, ngui_types type, string name, UIWidget.Pivot pivot)
	{
		parent.transform.FindChild(name).gameObject.SetUIComponentPivot(type, pivot);
	}	
	public static void SetChildUIComponentDepth(this GameObject parent, ngui_types type, string name, int depth)
	{
		parent.transform.FindChild(name).gameObject.SetUIComponentDepth(type, depth);
	}
	/// <summary>
	/// Unlike the widget setters above, the anchor setters take no ngui_types value and forward
	/// only the offset or side to the child.
	/// </summary>
	public static void SetChildUIAnchorPixelOffsetX(this GameObject parent, string name, float offsetX)
	{
		parent.transform.FindChild(name).gameObject.SetUIAnchorPixelOffsetX(offsetX);
	}
	public static void SetUIChildAnchorPixelOffsetY(this GameObject parent, string name, float offsetY)
	{
		parent.transform.FindChild(name).gameObject.SetUIAnchorPixelOffsetY(offsetY);
	}
	/// <summary>
	/// Both offsets go to the child in a single forwarded call, so this needs one lookup, whereas
	/// SetChildUIComponentSize needs two.
	/// </summary>
	public static void SetUIChildAnchorPixelOffset(this GameObject parent, string name, float offsetX, float offsetY)
	{
		parent.transform.FindChild(name).gameObject.SetUIAnchorPixelOffset(offsetX, offsetY);
	}
	/// <summary>
	/// This method has the same name as the child-side extension it calls; the inner call passes a
	/// single argument, so it binds to the one-parameter overload and does not recurse.
	/// </summary>
	public static void SetUIAnchorSide(this GameObject parent, string name, UIAnchor.Side side)
	{
		parent.transform.FindChild(name).gameObject.SetUIAnchorSide(side);
	}
	#endregion

	#region Set Child Tween Componet Attributes
	/// <summary>
	/// The From, To and FromTo setters take no tween_types value; each forwards to the child
	/// extension of the same name, so the tween kind is fixed by the method chosen.
	/// </summary>
	public static void SetChildTweenAlphaFrom(this GameObject parent, string name, float fromAlpha)
	{
		parent.transform.FindChild(name).gameObject.SetTweenAlphaFrom(fromAlpha);
	}
	public static void SetChildTweenAlphaTo(this GameObject parent, string name, float toAlpha)
	{
		parent.transform.FindChild(name).gameObject.SetTweenAlphaTo(toAlpha);
	}
	/// <summary>
	/// Setting both ends in one call needs a single child lookup, compared with two when From and
	/// To are set separately.
	/// </summary>
	public static void SetChildTweenAlphaFromTo(this GameObject parent, string name, float fromAlpha, float toAlpha)
	{
		parent.transform.FindChild(name).gameObject.SetTweenAlphaFromTo(fromAlpha, toAlpha);
	}
	public static void SetChildTweenColorFrom(this GameObject parent, string name, Color fromColor)
	{
		parent.transform.FindChild(name).gameObject.SetTweenColorFrom(fromColor);
	}
	public static void SetChildTweenColorTo(this GameObject parent, string name, Color toColor)
	{
		parent.transform.FindChild(name).gameObject.SetTweenColorTo(toColor);
	}
	public static void SetChildTweenColorFromTo(this GameObject parent, string name, Color fromColor, Color toColor)
	{
		parent.transform.FindChild(name).gameObject.SetTweenColorFromTo(fromColor, toColor);
	}
	public static void SetChildTweenPositionFrom(this GameObject parent, string name, Vector3 fromPosition)
	{
		parent.transform.FindChild(name).gameObject.SetTweenPositionFrom(fromPosition);
	}
	public static void SetChildTweenPositionTo(this GameObject parent, string name, Vector3 toPosition)
	{
		parent.transform.FindChild(name).gameObject.SetTweenPositionTo(toPosition);
	}
	public static void SetChildTweenPositionFromTo(this GameObject parent, string name, Vector3 fromPosition, Vector3 toPosition)
	{
		parent.transform.FindChild(name).gameObject.SetTweenPositionFromTo(fromPosition, toPosition);
	}
	public static void SetChildTweenRotationFrom(this GameObject parent, string name, Vector3 fromRotation)
	{
		parent.transform.FindChild(name).gameObject.SetTweenRotationFrom(fromRotation);
	}
	public static void SetChildTweenRotationTo(this GameObject parent, string name, Vector3 toRotation)
	{
		parent.transform.FindChild(name).gameObject.SetTweenRotationTo(toRotation);
	}
	public static void SetChildTweenRotationFromTo(this GameObject parent, string name, Vector3 fromRotation, Vector3 toRotation)
	{
		parent.transform.FindChild(name).gameObject.SetTweenRotationFromTo(fromRotation, toRotation);
	}
	public static void SetChildTweenScaleFrom(this GameObject parent, string name, Vector3 fromScale)
	{
		parent.transform.FindChild(name).gameObject.SetTweenScaleFrom(fromScale);
	}
	public static void SetChildTweenScaleTo(this GameObject parent, string name, Vector3 toScale)
	{
		parent.transform.FindChild(name).gameObject.SetTweenScaleTo(toScale);
	}
	public static void SetChildTweenScaleFromTo(this GameObject parent, string name, Vector3 fromScale, Vector3 toScale)
	{
		parent.transform.FindChild(name).gameObject.SetTweenScaleFromTo(fromScale, toScale);
	}
	/// <summary>
	/// From here on, a tween_types argument selects which tween on the child the setting applies
	/// to; note that name comes before type here, the reverse of the order used by
	/// FindChildTweener.
	/// </summary>
	public static void SetChildTweenPlayStyle(this GameObject parent, string name, tween_types type, UITweener.Style style)
	{
		parent.transform.FindChild(name).gameObject.SetTweenPlayStyle(type, style);
	}
	public static void SetChildTweenAnimationCurve(this GameObject parent, string name, tween_types type, AnimationCurve curve)
	{
		parent.transform.FindChild(name).gameObject.SetTweenAnimationCurve(type, curve);
	}
	public static void SetChildTweenDuration(this GameObject parent, string name, tween_types type, float duration)
	{
		parent.transform.FindChild(name).gameObject.SetTweenDuration(type, duration);
	}
	public static void SetChildTweenDelay(this GameObject parent, string name, tween_types type, float delay)
	{
		parent.transform.FindChild(name).gameObject.SetTweenDelay(type, delay);
	}
	public static void SetChildTweenGroup(this GameObject parent, string name, tween_types type, int group)
	{
		parent.transform.FindChild(name).gameObject.SetTweenGroup(type, group);
	}
	public static void SetChildTweenIgnoreTimeScale(this GameObject parent, string name, tween_types type, bool ignore)
	{
		parent.transform.FindChild(name).gameObject.SetTweenIgnoreTimeScale(type, ignore);
	}
	/// <summary>
	/// AddFinished and OnFinished both forward an EventDelegate unchanged; any difference between
	/// them lies in the child extensions they call.
	/// </summary>
	public static void SetChildTweenAddFinished(this GameObject parent, string name, tween_types type, EventDelegate finished)
	{
		parent.transform.FindChild(name).gameObject.SetTweenAddFinished(type, finished);
	}
	public static void SetChildTweenOnFinished(this GameObject parent, string name, tween_types type, EventDelegate finished)
	{
		parent.transform.FindChild(name).gameObject.SetTweenOnFinished(type, finished);
	}
	/// <summary>
	/// The play methods forward only the type; a missing child throws NullReferenceException before
	/// any tween is started.
	/// </summary>
	public static void PlayChildTweenFoward(this GameObject parent, string name, tween_types type)
	{
		parent.transform.FindChild(name).gameObject.PlayTweenFoward(type);
	}
	public static void PlayChildTweenReverse(this GameObject parent, string name, tween_types type)
	{
		parent.transform.FindChild(name).gameObject.PlayTweenReverse(type);
	}
	/// <summary>
	/// The reset-and-play variants map one to one onto the child's ResetAndPlayOnceTween
	/// extensions, forward and reverse respectively, with the same single lookup per call.
	/// </summary>
	public static void ResetAndPlayOnceChildTweenForward(this GameObject parent, string name, tween_types type)
	{
		parent.transform.FindChild(name).gameObject.ResetAndPlayOnceTweenForward(type);
	}
	public static void ResetAndPlayOnceChildTweenReverse(this GameObject parent, string name, tween_types type)
	{
		parent.transform.FindChild(name).gameObject.ResetAndPlayOnceTweenReverse(type);
	}
	#endregion
}
