/*
 * Holds a name label and a portrait image for one person entry, both assigned in the inspector.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class DebriefingPersonUI : MonoBehaviour
{
	public TextMeshProUGUI _nameLabel;
	public Image _portrait;
}
