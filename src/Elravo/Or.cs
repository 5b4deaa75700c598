/*
 * Managed mirror of the or template, which holds one int counter,
 * Or_incomingConnectionsTraversedCount. ObjectHandle is bound by a constructor or by AttachTo, and
 * each of these copies the template data in. ReadFromRepository refreshes the counter, and
 * WriteToRepository stores it back through an Instance handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Elravo
{
	[Access.Interop.GenerateMemberIds]
	public class Or : IOr
	{
		public const ushort TemplateId = 0xD2D8;
		/// <summary>
		/// Member id for the counter, named after the field with an s prefix.
		/// </summary>
		public static Access.Base.TemplateMemberId sOr_incomingConnectionsTraversedCount;

		public int Or_incomingConnectionsTraversedCount;

		/// <summary>
		/// Packed native form: a single 4-byte int, the same type as the managed field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			public int Or_incomingConnectionsTraversedCount;
		}
			
		public Or()
		{
			ObjectHandle = null;
		}

		public Or(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyTemplateDataToManaged<Or>(this);
		}

		public Or(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<Or>(this);
		}

		public Or(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged<Or>(this);
		}

		public Or(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged<Or>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		public Access.Interop.Native.Reference Ref { get { return this.ObjectHandle.Ref; } }

		/// <summary>
		/// Rebinding replaces the counter with the new object's value, so a change that has not
		/// been written is lost.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<Or>(this);
		}

		/// <summary>
		/// Writes data from this managed object to the repository object attached to.
		/// </summary>
		public void WriteToRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			// A null handle has already been rejected with RepositoryException. A handle that is
			// not an Instance cannot be written and raises ConstMemberException.
			Access.Base.Instance instance = this.ObjectHandle as Access.Base.Instance;

			if(instance == null)
				throw new Access.Base.ConstMemberException();

			instance.SetTemplateDataFromManaged<Or>(this);
		}

		/// <summary>
		/// Reads data from the repository into this managed object.
		/// </summary>
		public void ReadFromRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyTemplateDataToManaged<Or>(this);
		}
	}
}
