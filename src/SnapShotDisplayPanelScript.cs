/*
 * Fades its own game object in or out, and uses IsResetn to track whether a shown panel has been
 * open long enough to be closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnapShotDisplayPanelScript : MonoBehaviour
{
    GameObject _panel;
	bool _isResetn;
    public float ResetnTimer = 0.5f;
	
    public GameObject Panel { get { return _panel; }}
	public bool IsResetn { get { return _isResetn; } set { _isResetn = value; } }
	
    // Use this for initialization
    void Start()
    {
        _panel = gameObject;
    }

    /// <summary>
    /// Clears the flag, waits ResetnTimer seconds (0.5 by default), then sets it.
    /// </summary>
    IEnumerator ResetTimer()
    {
        _isResetn = false;
        yield return new WaitForSeconds(ResetnTimer);
        _isResetn = true;
    }

    public void ResetAlphaTween(bool isForward)
    {
        if (isForward)
            _panel.ResetAndPlayOnceTweenForward(tween_types.ALPHA);
        else
            _panel.ResetAndPlayOnceTweenReverse(tween_types.ALPHA);

        NGUITools.SetActive(_panel, true);
        StartCoroutine(ResetTimer());
    }

    public void HideAlphaTween(bool isForward)
    {
        if (isForward)
            _panel.ResetAndPlayOnceTweenForward(tween_types.ALPHA);
        else
            _panel.ResetAndPlayOnceTweenReverse(tween_types.ALPHA);
        
        // Hiding deactivates the object and clears the flag at once.
        NGUITools.SetActive(_panel, false);
		_isResetn = false;
    }
}
