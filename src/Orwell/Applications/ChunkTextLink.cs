/*
 * Text link that opens its assigned data chunk in its tool when followed, replacing document
 * navigation entirely. With no chunk assigned, it does nothing.
 */
using Orwell.Documents;
using UnityEngine;

namespace Orwell.Applications
{
    public class ChunkTextLink : TextLink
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
