/*
 * Exposes a dialogue fragment object with its class fields (connections, parent, speaker, texts,
 * colour) and the chat message template fields; each constructor that binds a handle copies both,
 * class data first. TemplateId equals ChatMessage.TemplateId, and the fields under Inherited
 * Features repeat the names and types of ChatMessage's fields. The type has no write or reload
 * method, so its fields are a snapshot taken at construction.
 */
using System.Collections.Generic;

using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	public class ChatMessageDialogueFragment : IDialogueFragment, IChatMessage
	{
		/// <summary>
		/// CommentaryLineDialogueFragment uses the same ClassId, so the name constructor passes the
		/// same class to the lookup for both types.
		/// </summary>
		public const ushort ClassId = 65503;
		public const ushort TemplateId = 10425;

		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public Access.Base.Reference Speaker;
		public string TechnicalName;
		public string StageDirections;
		public string Text;
		public string MenuText;
		public Byte4 Color;

		/* Inherited Features */
		public byte ChatMessage_DisplayInstantly;
		public float VoiceoverDurationModificator_VODurationMod;
		public string ChatMessageId_ChatMessageId;
		public string ChatMessageGER_Text;

		public ChatMessageDialogueFragment()
		{
			ObjectHandle = null;
		}

		public ChatMessageDialogueFragment(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public ChatMessageDialogueFragment(string aName)
		{
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public ChatMessageDialogueFragment(Access.Interop.Native.Reference aReference)
		{
			// No null check follows here, unlike in the id and name constructors.
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public ChatMessageDialogueFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public ChatMessageDialogueFragment(IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		public Native.Reference Ref { get { return Convert.DataObjectToReference(ObjectHandle); } }
	}
}
