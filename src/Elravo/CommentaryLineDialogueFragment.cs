/*
 * Exposes a dialogue fragment object together with the commentary line template fields, copying
 * class data and then template data whenever a constructor binds a handle. TemplateId matches
 * CommentaryLine.TemplateId, and the fields under Inherited Features repeat CommentaryLine's names
 * and types. The type has no write or reload method, so its fields are a snapshot of the object at
 * construction.
 */
using System.Collections.Generic;

using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	public class CommentaryLineDialogueFragment : IDialogueFragment, ICommentaryLine
	{
		/// <summary>
		/// This is the same ClassId as ChatMessageDialogueFragment, so name lookups from either
		/// type pass the same class.
		/// </summary>
		public const ushort ClassId = 65503;
		public const ushort TemplateId = 63603;

		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public Access.Base.Reference Speaker;
		public string TechnicalName;
		public string StageDirections;
		public string Text;
		public string MenuText;
		public Byte4 Color;

		/* Inherited Features */
		public Access.Base.Reference CommentaryLine_WaitForCompletion;
		public string CommentaryLineGER_Text;

		public CommentaryLineDialogueFragment()
		{
			ObjectHandle = null;
		}

		public CommentaryLineDialogueFragment(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryLineDialogueFragment(string aName)
		{
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryLineDialogueFragment(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryLineDialogueFragment(Access.Base.Reference aReference)
		{
			// aReference.ToObject is used without a null check, so if it yields null the copy call
			// below fails.
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryLineDialogueFragment(IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		/// <summary>
		/// Converted from the handle on each read.
		/// </summary>
		public Native.Reference Ref { get { return Convert.DataObjectToReference(ObjectHandle); } }
	}
}
