/*
 * Rescales a camera's view when the screen changes orientation. Awake computes a portrait and a
 * landscape target from the screen's aspect and the camera's starting field of view or
 * orthographic size. AnimateTowards picks one target and records the start time, and LateUpdate
 * writes that target onto the camera. LateUpdate clears the flags set by AnimateTowards once the
 * target is applied, while AnimationComplete clears them and restores the starting value; Awake
 * must run before any of these calls.
 */
using UnityEngine;

public class CamOrientationFOV : MonoBehaviour 
{
	public Camera target;
	
	private float originalSize;
	private float originalFOV;
	private float portraitAspect;
	private float landscapeAspect;
	/// <summary>
	/// Awake recomputes only the pair that matches the camera's projection; the other pair keeps
	/// these initial values.
	/// </summary>
	private float toPortraitFOV = 42.38f;
	private float toLandscapeFOV = 82f;
	private float toPortraitSize = 66f;
	private float toLandscapeSize = 225f;
	
	#region Properties
	
	public float ToPortraitFOV
	{
		get { return toPortraitFOV; }
	}
	public float ToLandscapeFOV
	{
		get { return toLandscapeFOV; }
	}
	public float ToPortraitSize
	{
		get { return toPortraitSize; }
	}
	public float ToLandscapeSize
	{
		get { return toLandscapeSize; }
	}
	
	#endregion
	
	private float animationStartTime;
	private float switchTimeSeconds;
	private bool animateToPortrait;
	private bool animateToLandscape;
	
	public void Awake()
	{
		if(target == null)
		{
			target = GetComponent<Camera>();
		}
		
		// Portrait aspect is the short side over the long side and landscape aspect is its
		// reciprocal, whichever way the screen is held now; at 1920x1080 they are 0.5625 and about
		// 1.778.
		float maxAxis = Mathf.Max(Screen.width, Screen.height);
		float minAxis = Mathf.Min(Screen.width, Screen.height);
		
		portraitAspect = minAxis / maxAxis;
		landscapeAspect = maxAxis / minAxis;
		
		originalFOV = target.fieldOfView;
		originalSize = target.orthographicSize;
		
		if(target.orthographic)
		{
			// An orthographic size of 5 becomes 2.8125 for portrait and about 8.89 for landscape.
			toPortraitSize = portraitAspect * originalSize;
			toLandscapeSize = landscapeAspect * originalSize;
		}
		else
		{
			// Because landscapeAspect is the reciprocal of portraitAspect, the half-angle tangent
			// ends up scaled by the portrait aspect alone: a 60 degree view at 1920x1080 gives
			// 2*atan(0.5625*0.577), about 36 degrees.
			float portraitScale = Mathf.Sqrt(portraitAspect) * Mathf.Tan(originalFOV * Mathf.Deg2Rad * 0.5f);
			toPortraitFOV = Mathf.Atan(portraitScale / Mathf.Sqrt(landscapeAspect)) * Mathf.Rad2Deg * 2.0f;
			
			// The same step with the aspects swapped scales the tangent by the landscape aspect:
			// 60 degrees gives 2*atan(1.778*0.577), about 91.5 degrees.
			float landscapeScale = Mathf.Sqrt(landscapeAspect) * Mathf.Tan(originalFOV * Mathf.Deg2Rad * 0.5f);
			toLandscapeFOV = Mathf.Atan(landscapeScale / Mathf.Sqrt(portraitAspect)) * Mathf.Rad2Deg * 2.0f;
		}
	}
	
	/// <summary>
	/// A new call replaces any pending switch, and the two flags are always opposite afterwards.
	/// </summary>
	public void AnimateTowards(bool towardsLandscape, float switchTimeSeconds)
	{
		this.switchTimeSeconds = switchTimeSeconds;
		animateToLandscape = towardsLandscape;
		animateToPortrait = !towardsLandscape;
		animationStartTime = Time.time;
	}
	
	public void AnimationComplete()
	{
		animateToLandscape = false;
		animateToPortrait = false;
		
		if(target.orthographic)
		{
			target.orthographicSize = originalSize;
		}
		else
		{
			target.fieldOfView = originalFOV;
		}
	}
	
	public void LateUpdate()
	{
		//Check to see if we are animating between fov for orientation views
		if( animateToLandscape || animateToPortrait )
		{
			//We are animating, calculate the fraction of animation we are at.
			float interpolant = ( Time.time - animationStartTime ) / switchTimeSeconds;
			
			//The switch is applied at once.
			if(interpolant != 1f)
				interpolant = 1f;
			
			//Set the FOV for the correct orientation as we animate towards it.
			if(target.orthographic)
			{
				if(animateToLandscape)
				{
					// Lerp starts from the stored original rather than the camera's current value,
					// so with an interpolant of 1 the camera gets exactly the target.
					target.orthographicSize = Mathf.Lerp(originalSize, toLandscapeSize, interpolant);
				}
				else if(animateToPortrait)
				{
					target.orthographicSize = Mathf.Lerp(originalSize, toPortraitSize, interpolant);
				}
			}
			else
			{
				if(animateToLandscape)
				{
					target.fieldOfView = Mathf.Lerp(originalFOV, toLandscapeFOV, interpolant);
				}
				else if(animateToPortrait)
				{
					target.fieldOfView = Mathf.Lerp(originalFOV, toPortraitFOV, interpolant);
				}
			}
			
			//See if we are done animating
			if(interpolant == 1f)
			{
				//We're done, clear the animation state.
				animateToLandscape = false;
				animateToPortrait = false;
			}
		}
		
		//Nothing to do on lateUpdate if we're not animating
	}
}
