/*
 * Exposes the class fields of a dialogue object, including its parent, child list and attachments,
 * and binds it to the commentary template, whose TemplateId it shares with Commentary. Each
 * constructor that binds a handle copies class data and then template data into the fields. No
 * method writes the fields back or rereads them.
 */
using System.Collections.Generic;

using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	public class CommentaryDialogue : IDialogue, ICommentary
	{
		public const ushort ClassId = 65489;
		public const ushort TemplateId = 51662;

		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public ListReference Children;
		public ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Byte4 Color;

		public CommentaryDialogue()
		{
			ObjectHandle = null;
		}

		public CommentaryDialogue(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryDialogue(string aName)
		{
			// The lookup uses this type's ClassId, and a name that is not found raises an
			// exception that quotes it; for example, "Intro" gives "Object Intro could not be
			// found."
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryDialogue(Native.Reference aReference)
		{
			// The reference conversion is not null-checked, so if it yields null the failure
			// surfaces as a NullReferenceException in the copy call.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryDialogue(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryDialogue(IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		/// <summary>
		/// Built from the handle on each access rather than cached.
		/// </summary>
		public Native.Reference Ref { get { return Convert.DataObjectToReference(ObjectHandle); } }
	}
}
