using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen overlay: shows or hides its children, whose Image gives the overlay its colour. Its
/// own object stays active, so the timed overlays run on it.
/// </summary>
public class OverlayController : MonoBehaviour
{
	public bool IsActive { get; private set; }

	public void ShowOverlay(bool show)
	{
		IsActive = show;
		foreach (Transform child in transform) {
			child.gameObject.SetActive(show);
		}
	}

	public void ShowOverlay(bool show, Color color)
	{
		GetComponentInChildren<Image>(true).color = color;
		ShowOverlay(show);
	}

	/// <summary>
	/// Shows the overlay after afterSeconds and hides it duration seconds later.
	/// </summary>
	public void ShowOverlay(float duration, float afterSeconds)
	{
		StartCoroutine(ShowOverlayRoutine(duration, afterSeconds));
	}

	public void ShowOverlayForDuration(float duration)
	{
		StartCoroutine(ShowOverlayRoutine(duration, 0f));
	}

	private IEnumerator ShowOverlayRoutine(float duration, float afterSeconds)
	{
		if (afterSeconds > 0f)
			yield return new WaitForSeconds(afterSeconds);
		ShowOverlay(true);
		yield return new WaitForSeconds(duration);
		ShowOverlay(false);
	}

	/// <summary>
	/// Fades the overlay in to color (from its current colour when already shown), keeps it for
	/// showDuration, fades it out and hides it.
	/// </summary>
	public IEnumerator ShowOverlayWithFade(float fadeInDuration, float showDuration, float fadeOutDuration, Color color)
	{
		Color clear = color;
		clear.a = 0f;
		if (!IsActive)
			ShowOverlay(true, clear);
		yield return Fade(color, fadeInDuration);
		yield return new WaitForSeconds(showDuration);
		yield return Fade(clear, fadeOutDuration);
		ShowOverlay(false);
	}

	/// <summary>
	/// Fades the overlay to color and leaves it so; a fully transparent colour hides it at the end.
	/// </summary>
	public IEnumerator ShowOverlayWithFade(float fadeDuration, Color color)
	{
		if (!IsActive) {
			Color clear = color;
			clear.a = 0f;
			ShowOverlay(true, clear);
		}
		yield return Fade(color, fadeDuration);
		if (color.a <= 0f)
			ShowOverlay(false);
	}

	private IEnumerator Fade(Color targetColor, float time)
	{
		Image image = GetComponentInChildren<Image>(true);
		Color start = image.color;
		for (float t = 0f; t < time; t += Time.deltaTime) {
			image.color = Color.Lerp(start, targetColor, t / time);
			yield return null;
		}
		image.color = targetColor;
	}
}
