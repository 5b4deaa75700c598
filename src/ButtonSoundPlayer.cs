using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The ButtonSoundPlayer plays sounds
/// for the buttons in the main menu.
/// </summary>
public class ButtonSoundPlayer : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Event on which the sound player
    /// should react.
    /// </summary>
	public AudioEvent EventOnClick;

    /// <summary>
    /// Should the sound be looped?
    /// </summary>
	public bool Loop;

    /// <summary>
    /// How often shall the sound be played?
    /// </summary>
    public int PlayXTimes = 1;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Checked here because PlaySoundForEvent dereferences Instance without a check.
        if (AudioPlayer.Instance != null)
        {
            AudioPlayer.PlaySoundForEvent(EventOnClick, Loop, PlayXTimes);
        }
        else
        {
            Debug.LogErrorFormat("Button sound player on \"{0}\" could not play a sound. There is no AudioPlayer!", gameObject.name);
        }
    }
}
