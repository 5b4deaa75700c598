using Orwell.Applications;
using UnityEngine;

namespace Orwell.Documents
{
    /// <summary>
    /// Creates the documents that exist only at runtime.
    /// </summary>
    public static class DocumentCreator
    {
        /// <summary>
        /// Makes the chat object a Chat of the current day and registers it in Cosmos.
        /// </summary>
        public static void CreateChat(GameObject chatObject, string chatId, bool isCall)
        {
            Chat chat = chatObject.AddComponent<Chat>();
            chat._id = chatId;
            chat._isCall = isCall;
            chat._dayIndex = ApplicationManager.DateTool.DateIndex;
            Cosmos.GetInstance().Add(chat);
        }
    }
}
