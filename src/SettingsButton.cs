using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SettingsButton : MonoBehaviour, IPointerClickHandler 
{
	private Image mImage;
	private bool mAwakeDone = false;

	private void Awake()
	{
		mImage = GetComponent<Image>();

		// Subscribed before deactivating, so the listener still fires while this object is
		// inactive.
		MainMenuScreenHandler.Instance.OnMainMenuViewChanged.AddListener(OnMainMenuViewChanged);

		//we start this as inactive and wait for the FirstStartFadeIn function to be called by the VO end
		mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, 0);
		gameObject.SetActive(false);
	}

	void OnMainMenuViewChanged(MainMenuScreenHandler.MainMenuView view)
	{
        if (GameConfiguration.IsExhibitionMode()) return;
		if (view == MainMenuScreenHandler.MainMenuView.ProfileView)
		{
			// The fade-in starts only when the button is hidden or fading out, so repeated view events
			// start no duplicate fades.
			if (!gameObject.activeSelf || !mImage.raycastTarget)
			{
				StopAllCoroutines();
				gameObject.SetActive(true);
				mImage.raycastTarget = true;
				StartCoroutine(FadeButton(true, 0.3f));
			}
		}
		else
		{
			if (gameObject.activeSelf)
			{
				// Clicks are blocked at once, while the fade-out still runs for 0.3 seconds.
				mImage.raycastTarget = false;
				StartCoroutine(FadeButton(false, 0.3f));
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.Settings, true, true);
	}

	//called by the VO handler after the first VO is finished
	public void FirstStartFadeIn()
	{
        if (GameConfiguration.IsExhibitionMode()) return;
		gameObject.SetActive(true);
		StartCoroutine(FadeButton(true, 0.3f));
	}

	IEnumerator FadeButton(bool fadeIn, float time)
	{
		float i = 0f;
		float rate = 1f / time;
		Color target = mImage.color;
		if (fadeIn) { target.a = 1f; } else { target.a = 0; }

		while (i < 1f)
		{
			// Lerp starts from the current color, so the fade eases toward the target rather than
			// running linearly.
			mImage.color = Color.Lerp(mImage.color, target, i);

			i += Time.deltaTime * rate;
			yield return null;
		}

		mImage.color = target;
		if (!fadeIn)
		{
			// The button is deactivated only after a fade-out, so it stays hidden until it is
			// faded in again.
			gameObject.SetActive(false);
		}
	}
}
