/*
 * Mirrors the single template field of a document-viewed instance, a reference to a document,
 * between a repository object and a managed field. The constructors and AttachTo bind ObjectHandle
 * and copy the template data in. WriteToRepository pushes the managed field back and
 * ReadFromRepository refreshes it, and both need a bound handle. Edits to DocumentViewed_Document
 * stay local until WriteToRepository is called.
 */
namespace Elravo
{
	using System;
	using System.Runtime.InteropServices;

	// Instance DocumentViewed:Document
	[Access.Interop.GenerateMemberIdsAttribute]
	public class DocumentViewed : Elravo.IDocumentViewed
	{
		// Constants
		public const ushort TemplateId = 41850;
		/// <summary>
		/// Pack = 1 lays the fields out with no alignment padding, so the native record is exactly
		/// one Native.Reference, named after the managed member it fills.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public Access.Interop.Native.Reference DocumentViewed_Document;
		}

		// TemplateMemberIds
		public static Access.Base.TemplateMemberId sDocumentViewed_Document;
		
		// Members
		public Access.Base.Reference DocumentViewed_Document;
		

		#region Constructors
		/// <summary>
		/// Unbound instance: until AttachTo binds it, Ref throws NullReferenceException and
		/// WriteToRepository and ReadFromRepository throw RepositoryException.
		/// </summary>
		public DocumentViewed()
		{
			ObjectHandle = null;
		}

		public DocumentViewed(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewed>(this);
		}

		public DocumentViewed(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewed>(this);
		}

		public DocumentViewed(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewed>(this);
		}

		public DocumentViewed(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewed>(this);
		}
		#endregion

		#region Interface
		public Access.Base.IDataObject ObjectHandle
		{
			get; private set;
		}

		public Access.Interop.Native.Reference Ref
		{
			get
			{
				return ObjectHandle.Ref;
			}
		}

		/// <summary>
		/// Rebinds to another object and overwrites the managed field from it, dropping any unsaved
		/// edit to the previous object's value.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewed>(this);
		}

		public void WriteToRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// Only a handle that is an Access.Base.Instance accepts writes; any other IDataObject
			// is refused with ConstMemberException before anything is sent.
			Access.Base.Instance managedObject = ObjectHandle as Access.Base.Instance;
			if(managedObject == null)
			{
				throw new Access.Base.ConstMemberException();
			}
			managedObject.SetTemplateDataFromManaged<DocumentViewed>(this);
		}

		public void ReadFromRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// Overwrites the managed field with the stored value and discards any unsaved local
			// change.
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewed>(this);
		}
		#endregion
	}
}
