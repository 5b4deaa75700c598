using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One open or solved objective in the in-game menu.
/// </summary>
public class ObjectiveIngameMenuEntry : MonoBehaviour
{
	public TextMeshProUGUI _objectiveHeaderLabel;
	public TextMeshProUGUI _objectiveTextLabel;
	public Image _portrait;
}
