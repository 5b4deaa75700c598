/*
 * Whenever the label is enabled, or the editor context-menu command runs, it shows one entry of
 * WelcomeTextStrings chosen uniformly at random. The list must not be empty.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class RandomWelcomeString : MonoBehaviour
{
	private TextMeshProUGUI mTextLabel;
    public List<string> WelcomeTextStrings = new List<string>();

	private void OnEnable()
	{
		SetNewRandomWelcomeMessage();
	}

	[ContextMenu("Set new random message")]
	public void SetNewRandomWelcomeMessage()
	{
		if (mTextLabel == null)
		{
			mTextLabel = GetComponent<TextMeshProUGUI>();
		}
        mTextLabel.text = WelcomeTextStrings[Random.Range(0, WelcomeTextStrings.Count)];
	}
}
