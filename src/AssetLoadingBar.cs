/*
 * Shows an Image as a fill bar tracking an AsyncOperation's progress, fading it in at the start
 * and out once the operation is done. The coroutines run on ApplicationManager.Reader.
 */
using System.Collections;
using Orwell.Applications;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AssetLoadingBar : MonoBehaviour
{
	private void Start()
	{
		// Begins fully transparent, so the bar stays hidden until ShowLoadingBar fades it in.
		this.mImage = base.GetComponent<Image>();
		Color color = this.mImage.color;
		color.a = 0f;
		this.mImage.color = color;
	}

	public void ShowLoadingBar(AsyncOperation op)
	{
		if (op == null)
		{
			return;
		}
		this.IsActive = true;
		ApplicationManager.Reader.StartCoroutine(this.ShowLoadingProcess(op));
		ApplicationManager.Reader.StartCoroutine(this.FadeIn(true, this.FadeInOutTime));
	}

	private IEnumerator ShowLoadingProcess(AsyncOperation op)
	{
		// After the operation finishes, the fill rises by one unit per second up to full, so
		// ending at 0.9 takes about 0.1 s more.
		while (op != null && !op.isDone)
		{
			this.mImage.fillAmount = op.progress;
			yield return null;
		}
		float i = this.mImage.fillAmount;
		while (i < 1f)
		{
			i += Time.deltaTime;
			this.mImage.fillAmount = i;
			yield return null;
		}
		this.mImage.fillAmount = 1f;
		this.IsActive = false;
		yield return ApplicationManager.Reader.StartCoroutine(this.FadeIn(false, this.FadeInOutTime));
		yield break;
	}

	private IEnumerator FadeIn(bool fadeIn, float time)
	{
		float i = 0f;
		// Lerps from the current color with a growing factor, so the fade eases out; with 0.3 s
		// the factor reaches 1 after about 0.3 s.
		float rate = 1f / time;
		Color targetC = this.mImage.color;
		if (fadeIn)
		{
			targetC.a = 1f;
		}
		else
		{
			targetC.a = 0f;
		}
		while (i < 1f)
		{
			this.mImage.color = Color.Lerp(this.mImage.color, targetC, i);
			i += rate * Time.deltaTime;
			yield return null;
		}
		this.mImage.color = targetC;
		yield break;
	}

	public bool IsActive;

	private Image mImage;

	public float FadeInOutTime = 0.3f;
}
