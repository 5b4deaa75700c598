/*
 * Mirrors the class-level data of a flow fragment in managed fields: its connections, parent and
 * children, attachments, image, three texts and a colour. The constructors and AttachTo bind
 * ObjectHandle and copy the class data in. WriteToRepository pushes the managed fields back only
 * when the handle is an Access.Base.Instance, and ReadFromRepository refreshes them. The composite
 * flow fragment types in this namespace share this class id and repeat these fields before their
 * template fields.
 */
namespace Elravo
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	// Class FlowFragment:IFlowFragment
	[Access.Interop.GenerateMemberIdsAttribute]
	public class FlowFragment : Elravo.IFlowFragment
	{
		// Constants
		public const ushort ClassId = 65521;
		/// <summary>
		/// Packed with no padding, in the same order as the managed members. Connections is stored
		/// natively as a ListReference, but on the managed side it becomes a List of
		/// Access.Draft.Connection. The text members are native uint values, and Color is an inline
		/// 4-byte array matching Byte4.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public Access.Interop.Native.ListReference Connections;
			public Access.Interop.Native.Reference Parent;
			public Access.Interop.Native.ListReference Children;
			public Access.Interop.Native.ListReference Attachments;
			public Access.Interop.Native.Reference Image;
			public uint Name;
			public uint TechnicalName;
			public uint Description;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public byte[] Color;
		}

		// ClassMemberIds
		public static Access.Base.ClassMemberId sConnections;
		/// <summary>
		/// One class member id per Layout field, each named by prefixing s to that field's name.
		/// </summary>
		public static Access.Base.ClassMemberId sParent;
		public static Access.Base.ClassMemberId sChildren;
		public static Access.Base.ClassMemberId sAttachments;
		public static Access.Base.ClassMemberId sImage;
		public static Access.Base.ClassMemberId sName;
		public static Access.Base.ClassMemberId sTechnicalName;
		public static Access.Base.ClassMemberId sDescription;
		public static Access.Base.ClassMemberId sColor;
		
		// Members
		public List<Access.Draft.Connection> Connections;
		/// <summary>
		/// Parent is a single reference, while Children and Attachments below are list references.
		/// </summary>
		public Access.Base.Reference Parent;
		public Access.Base.ListReference Children;
		public Access.Base.ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		

		#region Constructors
		/// <summary>
		/// Unbound fragment; Ref throws NullReferenceException and Read/Write throw
		/// RepositoryException until AttachTo binds it.
		/// </summary>
		public FlowFragment()
		{
			ObjectHandle = null;
		}

		public FlowFragment(uint aObjectId)
		{
			// Lookup by numeric id; a null result is reported with the id in hex, e.g. 65521 as
			// 0xFFF1.
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged<FlowFragment>(this);
		}

		public FlowFragment(string aName)
		{
			// Looks the name up within ClassId; on no match it throws an Exception that names it.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged<FlowFragment>(this);
		}

		public FlowFragment(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<FlowFragment>(this);
		}

		public FlowFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<FlowFragment>(this);
		}

		/// <summary>
		/// Binds the given handle as is and copies its class data; no lookup is done.
		/// </summary>
		public FlowFragment(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<FlowFragment>(this);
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
		/// Rebinds and overwrites all nine managed fields from the new object, dropping unsaved
		/// edits to the old one.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<FlowFragment>(this);
		}

		public void WriteToRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			// A bound handle that is not an Access.Base.Instance is read-only here, and the write
			// is refused with ConstMemberException.
			Access.Base.Instance managedObject = ObjectHandle as Access.Base.Instance;
			if(managedObject == null)
			{
				throw new Access.Base.ConstMemberException();
			}
			managedObject.SetClassDataFromManaged<FlowFragment>(this);
		}

		/// <summary>
		/// Reloads every field from the repository; any local changes made since the last write are
		/// discarded.
		/// </summary>
		public void ReadFromRepository()
		{
			if(ObjectHandle == null)
			{
				throw new Access.RepositoryException("The object is not bound to the repository.");
			}
			ObjectHandle.CopyClassDataToManaged<FlowFragment>(this);
		}
		#endregion
	}
}
