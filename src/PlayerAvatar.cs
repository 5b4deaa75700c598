/*
 * On Start, puts the current save session's portrait into the Image on this object; without a
 * session it logs an error, and a null portrait leaves the sprite unchanged.
 */
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAvatar : MonoBehaviour
{
	private void Start()
	{
		Image avatar = GetComponent<Image>();
		if (avatar != null)
		{
			if (SaveGameManager.Instance.CurrentSession != null)
			{
				Sprite portrait = SaveGameManager.Instance.GetPortrait();
				if (portrait != null)
				{
					avatar.sprite = portrait;
				}
			}
			else
			{
				Debug.LogError(this + " can't set avatar because we have no current save game session.");
			}
		}
	}
}
