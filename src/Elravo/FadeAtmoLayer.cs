/*
 * Mirrors the two template fields of a fade-atmo-layer instance, a signed byte and an unsigned
 * byte, between a repository object and managed fields. The constructors and AttachTo bind
 * ObjectHandle and copy the template data in. WriteToRepository pushes the managed values back
 * when the handle is an Access.Base.Instance, and ReadFromRepository reloads them. Both methods
 * throw while the handle is unbound.
 */
namespace Elravo
{
	using System;
	using System.Runtime.InteropServices;

	// Instance FadeAtmoLayer:Document
	[Access.Interop.GenerateMemberIdsAttribute]
	public class FadeAtmoLayer : Elravo.IFadeAtmoLayer
	{
		// Constants
		public const ushort TemplateId = 7945;
		/// <summary>
		/// With Pack = 1 the record is exactly 2 bytes: the sbyte at offset 0 and the byte at
		/// offset 1, with no padding between them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public sbyte FadeAtmoLayer_AtmoLayer;
			public byte FadeAtmoLayer_FadeIn;
		}

		// TemplateMemberIds
		public static Access.Base.TemplateMemberId sFadeAtmoLayer_AtmoLayer;
		public static Access.Base.TemplateMemberId sFadeAtmoLayer_FadeIn;
		
		// Members
		public sbyte FadeAtmoLayer_AtmoLayer;
		/// <summary>
		/// FadeIn holds 0 to 255 as a byte, while AtmoLayer above is signed and holds -128 to 127.
		/// </summary>
		public byte FadeAtmoLayer_FadeIn;
		

		#region Constructors
		/// <summary>
		/// Unbound instance; it must be bound with AttachTo before Ref, WriteToRepository or
		/// ReadFromRepository can be used.
		/// </summary>
		public FadeAtmoLayer()
		{
			ObjectHandle = null;
		}

		public FadeAtmoLayer(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayer>(this);
		}

		public FadeAtmoLayer(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayer>(this);
		}

		public FadeAtmoLayer(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayer>(this);
		}

		public FadeAtmoLayer(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayer>(this);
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
		/// Rebinds and overwrites both managed fields from the new object.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayer>(this);
		}

		public void WriteToRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// Writes are accepted only through an Access.Base.Instance handle; any other handle
			// raises ConstMemberException.
			Access.Base.Instance managedObject = ObjectHandle as Access.Base.Instance;
			if(managedObject == null)
			{
				throw new Access.Base.ConstMemberException();
			}
			managedObject.SetTemplateDataFromManaged<FadeAtmoLayer>(this);
		}

		public void ReadFromRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// Reloads both fields and discards unsaved local values.
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayer>(this);
		}
		#endregion
	}
}
