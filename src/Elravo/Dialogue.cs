/*
 * Maps a repository object's class data to managed fields; this class has no template data. Layout
 * describes the packed native form of that data, the static s-prefixed fields hold one
 * ClassMemberId per member, and the instance fields hold the managed copies. Constructors and
 * AttachTo fill the managed fields. ReadFromRepository refreshes them, and WriteToRepository sends
 * them back when the handle is an Instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using InteropConvert=Access.Interop.Convert;
//AUTO-GENERATED FILE

namespace Elravo
{
		[GenerateMemberIds]
		
		public class Dialogue : IDialogue
		{
		
		// class attributes
			public const UInt16 ClassId = 65489;

		
		// class data
		 	[StructLayout(LayoutKind.Sequential, Pack=1)]
			public struct Layout
			{
				/// <summary>
				/// With Pack=1 the members sit in declaration order with no padding, so reordering
				/// or retyping them changes the native layout.
				/// </summary>
				public Access.Interop.Native.ListReference Connections;
				public Access.Interop.Native.Reference Parent;
				public Access.Interop.Native.ListReference Children;
				public Access.Interop.Native.ListReference Attachments;
				public Access.Interop.Native.Reference Image;
				/// <summary>
				/// Name, TechnicalName and Description are 32-bit unsigned values here, while the
				/// managed fields of the same names are strings.
				/// </summary>
				public uint Name;
				public uint TechnicalName;
				public uint Description;
				/// <summary>
				/// Color is marshaled as exactly 4 inline bytes; its managed counterpart is Byte4.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
				public byte[] Color;
			}
		
			/// <summary>
			/// Static, so each id is shared by every Dialogue instance; each matches a Layout
			/// member of the same name without the s prefix.
			/// </summary>
			public static Access.Base.ClassMemberId sConnections;
			public static Access.Base.ClassMemberId sParent;
			public static Access.Base.ClassMemberId sChildren;
			public static Access.Base.ClassMemberId sAttachments;
			public static Access.Base.ClassMemberId sImage;
			public static Access.Base.ClassMemberId sName;
			public static Access.Base.ClassMemberId sTechnicalName;
			public static Access.Base.ClassMemberId sDescription;
			public static Access.Base.ClassMemberId sColor;
		
			/// <summary>
			/// Managed copies; edits stay local until WriteToRepository is called.
			/// </summary>
			public List<Access.Draft.Connection> Connections;
			public Access.Base.Reference Parent;
			public Access.Base.ListReference Children;
			public Access.Base.ListReference Attachments;
			public Access.Base.Reference Image;
			public string Name;
			public string TechnicalName;
			public string Description;
			public Access.Base.Byte4 Color;
		
		
		// constructors
			public Dialogue()
			{
				ObjectHandle = null;
			}
			public Dialogue(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					// For example, id 4096 produces "Object 0x1000 could not be found.".
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public Dialogue(string aName)
			{
				// The lookup passes ClassId with the name; a null result raises the exception
				// below.
				ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object {0} could not be found.", aName));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public Dialogue(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public Dialogue(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public Dialogue(Access.Base.IDataObject aObject)
			{
				ObjectHandle = aObject;
				ObjectHandle.CopyClassDataToManaged(this);
			}

		// interface IDataObject
			public Access.Base.IDataObject ObjectHandle { get; private set; }
			
			public Access.Interop.Native.Reference Ref
			{
				get
				{
					return ObjectHandle.Ref;
				}
			}
			
			/// <summary>
			/// Replaces the handle and reloads all class fields, so unsaved edits made for the
			/// previous object are lost.
			/// </summary>
			public void AttachTo(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyClassDataToManaged(this);
			}

			public void WriteToRepository()
			{
				if (ObjectHandle == null)
				{
					throw new Access.RepositoryException("The object is not bound to the repository.");
				}
				
				// A handle that is not an Instance is rejected with ConstMemberException, so such
				// objects can be read but not written.
				Instance i = ObjectHandle as Instance;
				if (i == null)
				{
					throw new ConstMemberException();
				}
				
				i.SetClassDataFromManaged(this);
			}
	
			public void ReadFromRepository()
			{
				if (ObjectHandle == null)
				{
					throw new Access.RepositoryException("The object is not bound to the repository.");					
				}
				
				// Overwrites every managed class field with repository values, discarding unsaved
				// edits.
				ObjectHandle.CopyClassDataToManaged(this);
			}
		}
}
