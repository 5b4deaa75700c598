/*
 * Binds a managed wrapper to a flag template instance in the repository. It declares no data
 * fields of its own, so its state is the bound ObjectHandle. The constructors and AttachTo bind
 * the handle and run the template copy. WriteToRepository requires a bound Access.Base.Instance
 * handle, and ReadFromRepository requires a bound handle.
 */
namespace Elravo
{
	using System;

	// Instance Flag:Flag
	[Access.Interop.GenerateMemberIdsAttribute]
	public class Flag : Elravo.IFlag
	{
		// Constants
		public const ushort TemplateId = 17008;

		#region Constructors
		/// <summary>
		/// Unbound flag; Ref throws NullReferenceException and Read/Write throw RepositoryException
		/// until AttachTo binds it.
		/// </summary>
		public Flag()
		{
			ObjectHandle = null;
		}

		public Flag(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				// The id is shown in uppercase hex, e.g. 17 becomes 0x11.
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyTemplateDataToManaged<Flag>(this);
		}

		public Flag(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<Flag>(this);
		}

		public Flag(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged<Flag>(this);
		}

		public Flag(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged<Flag>(this);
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
		/// Replaces the current binding with the object the reference resolves to.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<Flag>(this);
		}

		public void WriteToRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// Only an Access.Base.Instance handle is writable; otherwise ConstMemberException is
			// thrown.
			Access.Base.Instance managedObject = ObjectHandle as Access.Base.Instance;
			if(managedObject == null)
			{
				throw new Access.Base.ConstMemberException();
			}
			managedObject.SetTemplateDataFromManaged<Flag>(this);
		}

		public void ReadFromRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			ObjectHandle.CopyTemplateDataToManaged<Flag>(this);
		}
		#endregion
	}
}
