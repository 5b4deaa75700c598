using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//This class makes an image, a button that switches menu views
[RequireComponent(typeof(Image))]
public class SwitchMainMenuViewButton : MonoBehaviour, IPointerClickHandler 
{
    public MainMenuScreenHandler.MainMenuView SwitchToView;
    private Image mImage;

    //we ensure the raycast is stopped after we switch to the menu view
    public void OnPointerClick(PointerEventData eventData)
	{
		MainMenuScreenHandler.Instance.OpenMenu(SwitchToView, true, true);
		// Clicks are blocked after the switch, which stops repeated clicks until the object is
		// enabled again.
		mImage.raycastTarget = false;
	}

	void OnEnable()
	{
		// The image is looked up lazily because OnEnable can run before any other setup.
		if (mImage == null)
			mImage = GetComponent<Image>();

		// Each enable makes the button clickable again after a previous click turned it off.
		mImage.raycastTarget = true;
	}
}
