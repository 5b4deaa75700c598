/*
 * Mirrors the named-object class data of a repository entity in managed fields: attachments, an
 * image reference, three text fields and a four-byte colour. The constructors and AttachTo bind
 * ObjectHandle and copy the class data in. WriteToRepository sends the managed fields back, but
 * only when the handle is an Access.Base.Instance, and ReadFromRepository refreshes them. Unlike
 * the flow fragment types it has no connections, parent or children, and it copies no template
 * data at all.
 */
namespace Elravo
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	// Class Entity:INamed
	[Access.Interop.GenerateMemberIdsAttribute]
	public class Entity : Elravo.IEntity
	{
		// Constants
		public const ushort ClassId = 65518;
		/// <summary>
		/// Packed with no padding, in the same order as the managed members. The three text members
		/// are held natively as uint values rather than strings, and Color is an inline array of
		/// exactly 4 bytes (SizeConst = 4), matching the managed Byte4.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public Access.Interop.Native.ListReference Attachments;
			public Access.Interop.Native.Reference Image;
			public uint Name;
			public uint TechnicalName;
			public uint Description;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public byte[] Color;
		}

		// ClassMemberIds
		public static Access.Base.ClassMemberId sAttachments;
		/// <summary>
		/// One member id per Layout field, named by prefixing s to the field name.
		/// </summary>
		public static Access.Base.ClassMemberId sImage;
		public static Access.Base.ClassMemberId sName;
		public static Access.Base.ClassMemberId sTechnicalName;
		public static Access.Base.ClassMemberId sDescription;
		public static Access.Base.ClassMemberId sColor;
		
		// Members
		public Access.Base.ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		

		#region Constructors
		/// <summary>
		/// Unbound entity; Ref would throw NullReferenceException and Read/Write throw
		/// RepositoryException until AttachTo is called.
		/// </summary>
		public Entity()
		{
			ObjectHandle = null;
		}

		public Entity(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged<Entity>(this);
		}

		public Entity(string aName)
		{
			// Looks the name up within Entity's ClassId; if nothing matches, it throws an
			// Exception quoting the name.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged<Entity>(this);
		}

		public Entity(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<Entity>(this);
		}

		public Entity(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<Entity>(this);
		}

		public Entity(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<Entity>(this);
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
		/// Rebinds to another object and overwrites all six managed fields from it.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<Entity>(this);
		}

		public void WriteToRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// A handle that is not an Access.Base.Instance cannot be written, and
			// ConstMemberException is thrown before any data moves.
			Access.Base.Instance managedObject = ObjectHandle as Access.Base.Instance;
			if(managedObject == null)
			{
				throw new Access.Base.ConstMemberException();
			}
			managedObject.SetClassDataFromManaged<Entity>(this);
		}

		public void ReadFromRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// Replaces every managed field with the stored values, so unsaved edits are lost.
			ObjectHandle.CopyClassDataToManaged<Entity>(this);
		}
		#endregion
	}
}
