/*
 * Managed mirror of the open-document template data on a repository object, which is a single
 * reference field. The constructors and AttachTo bind ObjectHandle and copy the template data in,
 * and ReadFromRepository repeats that copy. WriteToRepository pushes the field back, so changes to
 * OpenDocument_Document stay in this object until it is called. Only template data is copied,
 * never class data.
 */
using System;
using System.Runtime.InteropServices;

namespace Elravo
{
	[Access.Interop.GenerateMemberIds]
	public class OpenDocument : IOpenDocument
	{
		public const ushort TemplateId = 0xDB27;
		/// <summary>
		/// Member id for OpenDocument_Document, named after the field with an s prefix.
		/// </summary>
		public static Access.Base.TemplateMemberId sOpenDocument_Document;

		public Access.Base.Reference OpenDocument_Document;

		/// <summary>
		/// Native byte layout of the template data. Pack=1 stops the marshaller from adding
		/// padding, so the struct must match the stored layout field for field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			public Access.Interop.Native.Reference OpenDocument_Document;
		}
			
		/// <summary>
		/// Unbound: Ref throws NullReferenceException, and both repository methods throw
		/// RepositoryException, until AttachTo is called.
		/// </summary>
		public OpenDocument()
		{
			ObjectHandle = null;
		}

		public OpenDocument(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyTemplateDataToManaged<OpenDocument>(this);
		}

		public OpenDocument(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<OpenDocument>(this);
		}

		public OpenDocument(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged<OpenDocument>(this);
		}

		public OpenDocument(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged<OpenDocument>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		public Access.Interop.Native.Reference Ref { get { return this.ObjectHandle.Ref; } }

		/// <summary>
		/// Rebinds to another object and overwrites the field with that object's data, which
		/// discards any edit that has not been written.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<OpenDocument>(this);
		}

		/// <summary>
		/// Writes data from this managed object to the repository object attached to.
		/// </summary>
		public void WriteToRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			// Writing needs a handle that is an Access.Base.Instance. Any other IDataObject is
			// treated as read-only and raises ConstMemberException.
			Access.Base.Instance instance = this.ObjectHandle as Access.Base.Instance;

			if(instance == null)
				throw new Access.Base.ConstMemberException();

			instance.SetTemplateDataFromManaged<OpenDocument>(this);
		}

		/// <summary>
		/// Reads data from the repository into this managed object.
		/// </summary>
		public void ReadFromRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyTemplateDataToManaged<OpenDocument>(this);
		}
	}
}
