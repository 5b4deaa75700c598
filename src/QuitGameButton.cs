/*
 * Main-menu quit button that starts hidden, fades in or out as the menu view changes, and on click
 * opens the shared dialog in QuitGame mode. Awake subscribes to MainMenuScreenHandler and then
 * hides the object, so only the view-change handler or FirstStartFadeIn can show it again. In
 * exhibition mode neither one does.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class QuitGameButton : MonoBehaviour, IPointerClickHandler
{
	private Image mImage;

	#region Unity methods
	private void Awake()
	{
		mImage = GetComponent<Image>();
		MainMenuScreenHandler.Instance.OnMainMenuViewChanged.AddListener(OnMainMenuViewChanged);
		mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, 0);
		gameObject.SetActive(false);
	}

    #endregion

    public void OnPointerClick(PointerEventData eventData)
    {
        MenuPopUp.Instance.ShowPopUp(MenuPopUp.PopUpMode.QuitGame,
            new MenuPopUp.PopUpStrings() { TitleText = "Quit Orwell", DialogueRow1Text = "Are you sure you want to quit to your desktop?", YesButtonText = "Yes", NoButtonText = "No" });
    }

    #region Private methods
    private void OnMainMenuViewChanged(MainMenuScreenHandler.MainMenuView view)
	{
		if (GameConfiguration.IsExhibitionMode())
		{
			return;
		}
		// While the new profile loads, the button stops taking clicks and fades out; any other
		// view shows it only if it is currently inactive.
		if (view == MainMenuScreenHandler.MainMenuView.CreateProfile_Complete_Loading)
		{
			mImage.raycastTarget = false;
			StartCoroutine(FadeButton(false, 0.3f));
		}
		else if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			mImage.raycastTarget = true;
			StartCoroutine(FadeButton(true, 0.3f));
		}
	}
	#endregion

	public void FirstStartFadeIn()
	{
		if (GameConfiguration.IsExhibitionMode())
		{
			return;
		}
		gameObject.SetActive(true);
		StartCoroutine(FadeButton(true, 0.3f));
	}

	#region Private methods
	/// <summary>
	/// Uses scaled time and lerps toward the target for time seconds, then sets the target exactly;
	/// a fade-out ends by deactivating the object.
	/// </summary>
	private IEnumerator FadeButton(bool fadeIn, float time)
	{
		float i = 0.0f;
		float rate = 1 / time;
		Color target = mImage.color;

		if (fadeIn)
		{
			target.a = 1;
		}
		else
		{
			target.a = 0f;
		}

		while (i < 1.0f)
		{
			mImage.color = Color.Lerp(mImage.color, target, i);
			i += Time.deltaTime * rate;
			yield return null;
		}

		mImage.color = target;
		if (!fadeIn)
		{
			gameObject.SetActive(false);
		}
	}
	#endregion
}
