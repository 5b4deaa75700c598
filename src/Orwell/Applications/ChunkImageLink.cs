/*
 * Image-button link that opens its data chunk in its tool instead of navigating to a document,
 * then plays the link sound and resets the cursor. With no chunk assigned, following it does
 * nothing.
 */
using Orwell.Documents;
using UnityEngine;

namespace Orwell.Applications
{
    public class ChunkImageLink : DocumentImageButtonLink
    {
        public DataChunk _chunk;

        public override void FollowLink()
        {
            if (_chunk == null)
            {
                return;
            }

            _chunk.OpenInTool();
            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemTextLinkFollow);
            CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
        }
    }
}
