/*
 * Shows a single tooltip panel. ShowToolTip sets its text and height, brings it forward, and
 * starts a coroutine that fades it in with a TweenAlpha after a delay and fades it out after
 * showTime seconds. HideToolTip stops that coroutine and fades out at once. Start caches the tween
 * and collider and hides the panel's children, so it must run before either method is called.
 */
using UnityEngine;
using System.Collections;

public class ToolTipManager : MonoBehaviour {
	public static ToolTipManager Instance;
	
	public GameObject ToolTipPanel;
	public UISprite Background;
	public UISprite Line;
	public UILabel ToolTipTitle;
	public UILabel ToolTipLabel;
	
	public int YSpace = 10;
	
	private TweenAlpha _tweenAlpha;
	private BoxCollider _collider;
	private IEnumerator _fadeInRoutine;
	
	void Awake() {
		// Keeps the first instance; later ones leave Instance unchanged.
		if(Instance == null){
			Instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		_tweenAlpha = ToolTipPanel.GetComponent<TweenAlpha>();
		NGUITools.SetActiveChildren(ToolTipPanel.gameObject, false);
		
		_collider = ToolTipPanel.GetComponent<BoxCollider>();
	}
	
	void Update(){
		NGUIPanelHelper.CheckPanelBounds (ToolTipPanel.transform);
	}
	
	public void ShowToolTip(string title, string text, float delay, float showTime, int tooltipHeight){
		if (_fadeInRoutine != null)
			StopCoroutine (_fadeInRoutine);

		NGUITools.SetActive (ToolTipPanel, true);
		NGUITools.BringForward (ToolTipPanel);
		_fadeInRoutine = FadeIn (delay, showTime);
		StartCoroutine (_fadeInRoutine);
		ToolTipTitle.text = title;
		ToolTipLabel.text = text;
		
		// Example: a title height of 20, tooltipHeight 60, a line height of 2 and YSpace 10 give
		// 20 + 60 + 2 + 30 = 112.
		Background.height = ToolTipTitle.height + tooltipHeight + Line.height + (YSpace * 3);
	}
	
	public void HideToolTip(){
		if (_fadeInRoutine != null)
			StopCoroutine (_fadeInRoutine);

		FadeOut (0);
	}
	
	IEnumerator FadeIn(float delay, float showTime){
		_tweenAlpha.delay = delay;
		_tweenAlpha.duration = 1f;
		_tweenAlpha.from = 0f;
		_tweenAlpha.to = 1f;
		
		_tweenAlpha.ResetToBeginning ();
		_tweenAlpha.PlayForward ();
		_collider.enabled = true;
		
		// showTime counts from the start of the fade-in, including its delay. If showTime is
		// shorter than the delay plus one second, the fade-out starts before the fade-in
		// completes.
		yield return new WaitForSeconds (showTime);
		
		FadeOut (0);
	}
	
	public void FadeOut(float delay){
		_tweenAlpha.delay = delay;
		_tweenAlpha.duration = 1f;
		// Starting from the current alpha avoids a jump when a fade-out interrupts a fade-in.
		_tweenAlpha.from = _tweenAlpha.value;
		_tweenAlpha.to = 0f;
		
		_tweenAlpha.ResetToBeginning ();
		_tweenAlpha.PlayForward ();
		_collider.enabled = false;
	}
}
