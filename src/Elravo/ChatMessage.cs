/*
 * Maps the four fields of one template onto managed members that can be read from, and written
 * back to, a repository object. A constructor binds the handle, or AttachTo binds it later, and
 * each binding copies the template data into the fields at once. Callers edit the public fields
 * and then call WriteToRepository to push them, or call ReadFromRepository to discard the edits
 * and reload.
 */
using System.Runtime.InteropServices;

using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	[GenerateMemberIds]
	public class ChatMessage : IChatMessage
	{
		public const ushort TemplateId = 10425;

		public static TemplateMemberId
			sChatMessage_DisplayInstantly
		;

		public static TemplateMemberId
			sVoiceoverDurationModificator_VODurationMod
		;

		public static TemplateMemberId
			sChatMessageId_ChatMessageId
		;

		public static TemplateMemberId
			sChatMessageGER_Text
		;

		/// <summary>
		/// Pack = 1 removes padding, so the float starts at offset 1 and the two uints at offsets 5
		/// and 9, giving 13 bytes. The id and text members are uint here but string in the managed
		/// fields below.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public byte ChatMessage_DisplayInstantly;

			public float VoiceoverDurationModificator_VODurationMod;

			public uint ChatMessageId_ChatMessageId;

			public uint ChatMessageGER_Text;
		}

		public byte ChatMessage_DisplayInstantly;

		public float VoiceoverDurationModificator_VODurationMod;

		public string ChatMessageId_ChatMessageId;

		public string ChatMessageGER_Text;

		public ChatMessage()
		{
			ObjectHandle = null;
		}

		public ChatMessage(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public ChatMessage(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public ChatMessage(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public ChatMessage(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		public Native.Reference Ref { get { return ObjectHandle.Ref; } }

		public void AttachTo(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public void WriteToRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}

			// Only handles that are Instance objects can be written; any other IDataObject raises
			// ConstMemberException, and an unbound object has already raised RepositoryException
			// above.
			Instance instance = ObjectHandle as Instance;
			if (instance == null)
			{
				throw new Access.Base.ConstMemberException();
			}

			instance.SetTemplateDataFromManaged(this);
		}

		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}

			ObjectHandle.CopyTemplateDataToManaged(this);
		}
	}
}
