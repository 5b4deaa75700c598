/*
 * Switches full-screen dimming overlays on and off for named screen areas. Each Area maps to one
 * overlay controller, except Profile, which maps to a grey or a transparent one. The three
 * ShowOverlay overloads show or hide at once, show for a duration, or show for a duration after a
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Orwell.Applications;

public class GreyOutTool : MonoBehaviour
{
	private static GreyOutTool Instance = null;

	public enum Area {
		All,
		AllButProfiler,
		AllButChunkEvaluation,
		Profile
	};

	[Header("Screen Overlays")]
	public OverlayController _overlayControllerEverything;
	public OverlayController _overlayControllerEverythingButProfiler;
	public OverlayController _overlayControllerProfiler;
	public OverlayController _overlayControllerProfilerTransparent;
	public OverlayController _overlayConntrollerAllButEvaluation;




	// Methods ------------------------------------------------->
	public static GreyOutTool GetInstance()
	{
		// Unity's bool check also treats a destroyed instance as missing, so a new search runs;
		// when no active GreyOutTool exists, null is returned.
		if (!Instance) {
			Instance = FindObjectOfType<GreyOutTool> ();
		}

		return Instance;
	}

	public void ShowOverlay(Area area, bool b, bool transparentInsteadOfGrey = false)
	{ 
		switch (area) {
			case Area.All  :
			_overlayControllerEverything.ShowOverlay(b);
				break;

			case Area.AllButProfiler  :
				_overlayControllerEverythingButProfiler.ShowOverlay(b);
				break;

			case Area.AllButChunkEvaluation  :
				_overlayConntrollerAllButEvaluation.ShowOverlay(b);
				break;

		case Area.Profile:
			if(transparentInsteadOfGrey)
				_overlayControllerProfilerTransparent.ShowOverlay (b);
			else
				_overlayControllerProfiler.ShowOverlay (b);
			break;
		}
	}

	/// <summary>
	/// Has no AllButChunkEvaluation case, so that area does nothing here; Profile always uses the
	/// grey overlay.
	/// </summary>
	public void ShowOverlay(Area area, float duration)
	{ 
		switch (area) {
		case Area.All  :
			_overlayControllerEverything.ShowOverlayForDuration(duration);
			break;

		case Area.AllButProfiler  :
			_overlayControllerEverythingButProfiler.ShowOverlayForDuration(duration);
			break;

		case Area.Profile  :
			_overlayControllerProfiler.ShowOverlayForDuration(duration);
			break;
		}
	}

	/// <summary>
	/// Shows the area's overlay for duration seconds, starting after afterSeconds; every area is
	/// handled and Profile is always grey.
	/// </summary>
	public void ShowOverlay(Area area, float duration, float afterSeconds)
	{ 
		switch (area) {
		case Area.All  :
			_overlayControllerEverything.ShowOverlay(duration, afterSeconds);
			break;

		case Area.AllButProfiler  :
			_overlayControllerEverythingButProfiler.ShowOverlay(duration, afterSeconds);
			break;

		case Area.AllButChunkEvaluation  :
			_overlayConntrollerAllButEvaluation.ShowOverlay(duration, afterSeconds);
			break;

		case Area.Profile  :
			_overlayControllerProfiler.ShowOverlay(duration, afterSeconds);
			break;
		}
	}

}
