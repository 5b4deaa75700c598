/*
 * Managed mirror of a template that holds one byte-sized value, OrwellServerConnection_isOnline.
 * The constructors and AttachTo bind ObjectHandle and copy the template data in.
 * ReadFromRepository reloads the value, and WriteToRepository stores it back, which requires the
 * handle to be an Access.Base.Instance. Nothing here reads or writes class data.
 */
using System;
using System.Runtime.InteropServices;

namespace Elravo
{
	[Access.Interop.GenerateMemberIds]
	public class OrwellServerConnection : IOrwellServerConnection
	{
		public const ushort TemplateId = 0xECBF;
		public static Access.Base.TemplateMemberId sOrwellServerConnection_isOnline;

		/// <summary>
		/// Byte-typed like the matching Layout field, so it holds values from 0 to 255 rather than
		/// a bool.
		/// </summary>
		public byte OrwellServerConnection_isOnline;

		/// <summary>
		/// One-byte packed layout of the template data.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			public byte OrwellServerConnection_isOnline;
		}
			
		public OrwellServerConnection()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// A missing id throws System.Exception; for example, id 3000 gives "Object 0xBB8 could not
		/// be found."
		/// </summary>
		public OrwellServerConnection(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyTemplateDataToManaged<OrwellServerConnection>(this);
		}

		public OrwellServerConnection(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<OrwellServerConnection>(this);
		}

		public OrwellServerConnection(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged<OrwellServerConnection>(this);
		}

		public OrwellServerConnection(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged<OrwellServerConnection>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		/// <summary>
		/// Reads the handle's own Ref, so it throws NullReferenceException while the object is
		/// unbound.
		/// </summary>
		public Access.Interop.Native.Reference Ref { get { return this.ObjectHandle.Ref; } }

		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<OrwellServerConnection>(this);
		}

		/// <summary>
		/// Writes data from this managed object to the repository object attached to.
		/// </summary>
		public void WriteToRepository()
		{
			// Both checks throw before SetTemplateDataFromManaged is reached, so a rejected call
			// never starts the copy.
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			Access.Base.Instance instance = this.ObjectHandle as Access.Base.Instance;

			if(instance == null)
				throw new Access.Base.ConstMemberException();

			instance.SetTemplateDataFromManaged<OrwellServerConnection>(this);
		}

		/// <summary>
		/// Reads data from the repository into this managed object.
		/// </summary>
		public void ReadFromRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyTemplateDataToManaged<OrwellServerConnection>(this);
		}
	}
}
