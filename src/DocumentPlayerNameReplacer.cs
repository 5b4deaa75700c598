/*
 * Waits one frame, then picks a save game: either a newly created profile or the current session.
 * It copies the player's name, an ID derived from the profile name, and portraits onto the person
 * stored under _personId in Cosmos. After that it asks NameResolver to refresh name occurrences in
 * the listed websites, mails and text fields. All person updates finish before any text pass
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DocumentPlayerNameReplacer : MonoBehaviour
{
    public List<string> _replaceWithinWebsites;
    public List<long> _replaceWithinMails;
    public TMPro.TextMeshProUGUI[] _replaceInTexts;
    /// <summary>
    /// When true, the save game comes from ProfileManager's newly created profile; when false, it
    /// comes from SaveGameManager's current session.
    /// </summary>
    public bool GetDataFromProfileManager;

    /// <summary>
    /// Key of the person to update; the extra ID person is added under this key plus "_ID".
    /// </summary>
    public string _personId = "CHAR_PLAYER";

    private Orwell.Saving.SaveGame _saveGame;

    IEnumerator Start()
    {
        // Defers all work by one frame, which is why Start is written as a coroutine.
        yield return null;

        if (GetDataFromProfileManager)
        {
            _saveGame = Orwell.Saving.ProfileManager.Instance.NewlyCreatedProfile;
            if (_saveGame == null)
            {
                // A missing profile is only logged; the steps below still run and fall back to an
                // empty name and portrait index -1.
                Debug.LogError("No savegame found (ProfileManager.Instance.NewlyCreatedProfile)");
            }
        }
        else
        {
            _saveGame = Orwell.Saving.SaveGameManager.Instance.CurrentSession;
        }

        SetPlayerDisplayName();
        SetPlayerId();
        SetPlayerProfilePortrait();

        // Each target list is optional: null skips it, and an empty list does nothing.
        if(_replaceWithinWebsites != null)
        {
            for (int i = 0; i < _replaceWithinWebsites.Count; i++)
            {
                ReplaceNameInWebsite(_replaceWithinWebsites[i]);
            }
        }

        if (_replaceWithinMails != null)
        {
            for (int i = 0; i < _replaceWithinMails.Count; i++)
            {
                ReplaceNameInMail(_replaceWithinMails[i]);
            }
        }

        if(_replaceInTexts != null)
        {
            for (int i = 0; i < _replaceInTexts.Length; i++)
            {
                ReplaceNameInText(_replaceInTexts[i]);
            }
        }
    }

    private void SetPlayerId()
    {
        // The ID is built from SaveGameManager's profile name, not from _saveGame, so it ignores
        // GetDataFromProfileManager.
        string playerName = Orwell.Saving.SaveGameManager.Instance.GetProfilePlayerName();
        string orwellId = UIProfileSlot.GetOrwellId(playerName);
        CreatePlayerIdDummyPerson(orwellId);
    }

    private void CreatePlayerIdDummyPerson(string orwellPlayerId)
    {
        // With the default key this adds "CHAR_PLAYER_ID", using the key for both of the first two
        // arguments and the ID as the third, with the remaining text fields left empty.
        Person player = new Person(_personId + "_ID", _personId + "_ID", orwellPlayerId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false);
        Cosmos.GetInstance().Add(player);
    }

    private void SetPlayerDisplayName()
    {
        Person player = Cosmos.GetInstance().GetPerson(_personId);

        if (player != null)
        {
            // A null save game or an empty name leaves DisplayName unchanged and logs an error.
            var profileName = _saveGame != null ? _saveGame.PlayerName : string.Empty;
            if (!string.IsNullOrEmpty(profileName))
            {
                player.DisplayName = profileName;
                Debug.Log("Setting CHAR_PLAYER's displayname to '" + profileName + "'");
            }
            else
            {
                Debug.LogError(this + ": name in savegame is empty");
            }
        }
        else
        {
            Debug.LogError(this + ": no such player '" + _personId);
        }
    }

    private void SetPlayerProfilePortrait()
    {
        Person player = Cosmos.GetInstance().GetPerson(_personId);

        if (player != null)
        {
            // -1 means no stored portrait index, and it is also used when there is no save game.
            var portraitIndex = _saveGame != null ? _saveGame.PlayerPortrait : -1;
            if (portraitIndex != -1)
            {
                player.AddData(Person.BaseData.Portrait, portraitIndex.ToString());
            }

            // A custom portrait is applied after the indexed portrait data, so a player can
            // receive both.
            if (_saveGame != null && Orwell.Saving.SaveGameManager.HasCustomPortrait(_saveGame))
            {
                var sprite = Orwell.Saving.SaveGameManager.GetPortrait(_saveGame);

                if(sprite != null)
                {
                    player.DefaultPortraitPath = sprite;

                    // The bookmark gets a copy of the portrait with its upper-right bevel edge
                    // removed, passing 0.75f through unchanged.
                    var removedBevelTexture = TextureTools.RemoveBevelEdgeUpperRightRuntime(sprite.texture, 0.75f);
                    var removedBevelSprite = TextureTools.TextureToSprite(removedBevelTexture);

                    player.DefaultPortraitRelationshipBookmark = removedBevelSprite;
                }
            }
        }
        else
        {
            Debug.LogError(this + ": no such player '" + _personId);
        }
    }

    private void ReplaceNameInWebsite(string websiteId)
    {
        var site = Cosmos.GetInstance().GetDocument(websiteId, false);
        if (site != null)
        {
            var textFields = site.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
            if (textFields != null)
            {
                for (int i = 0; i < textFields.Length; i++)
                {
                    NameResolver.Instance.UpdateOccurences(textFields[i], NameOccurrence.DocumentType.Neither);
                }
            }

            // The document is cast to Website, and its online-presence header is searched as a
            // second pass, including inactive children.
            textFields = (site as Orwell.Documents.Website)._onlinePresence.Header.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
            if (textFields != null)
            {
                for (int i = 0; i < textFields.Length; i++)
                {
                    NameResolver.Instance.UpdateOccurences(textFields[i], NameOccurrence.DocumentType.Neither);
                }
            }
        }
    }

    private void ReplaceNameInMail(long mailId)
    {
        var mail = Cosmos.GetInstance().GetMail(mailId);
        // Mails that are not found, or that have no Text, are skipped.
        if (mail != null && mail.Text != null)
        {
            NameResolver.Instance.UpdateOccurences(mail.Text, NameOccurrence.DocumentType.Neither);
        }
    }

    private void ReplaceNameInText(TMPro.TextMeshProUGUI textField)
    {
        // All three replacement paths pass DocumentType.Neither.
        NameResolver.Instance.UpdateOccurences(textField, NameOccurrence.DocumentType.Neither);
    }
}
