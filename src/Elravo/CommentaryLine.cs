/*
 * Holds the two commentary-line template fields and keeps them in step with a repository object. A
 * constructor or AttachTo binds the handle and copies the template data in. WriteToRepository
 * pushes edited fields to a writable Instance, and ReadFromRepository overwrites unsaved edits
 * with the stored values.
 */
using System.Runtime.InteropServices;

using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	[GenerateMemberIds]
	public class CommentaryLine : ICommentaryLine
	{
		public const ushort TemplateId = 63603;

		public static TemplateMemberId
			sCommentaryLine_WaitForCompletion
		;

		public static TemplateMemberId
			sCommentaryLineGER_Text
		;

		/// <summary>
		/// With Pack = 1 the reference occupies the start of the struct and the uint follows it
		/// directly. The native slots are Native.Reference and uint, while the managed fields are
		/// Access.Base.Reference and string.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public Native.Reference CommentaryLine_WaitForCompletion;

			public uint CommentaryLineGER_Text;
		}

		public Access.Base.Reference CommentaryLine_WaitForCompletion;

		public string CommentaryLineGER_Text;

		public CommentaryLine()
		{
			ObjectHandle = null;
		}

		public CommentaryLine(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryLine(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryLine(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CommentaryLine(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		public Native.Reference Ref { get { return ObjectHandle.Ref; } }

		/// <summary>
		/// Rebinding replaces the old handle and overwrites every field from the new object,
		/// discarding any unsaved edits.
		/// </summary>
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

			Instance instance = ObjectHandle as Instance;
			// Handles that are not Instance objects are rejected with ConstMemberException before
			// any data moves.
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
