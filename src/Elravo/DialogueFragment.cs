/*
 * Maps a repository object's class data to managed fields, with no template data. Layout gives the
 * packed native shape, the static ids name each member, and the public fields carry the managed
 * values. Data enters through the constructors, AttachTo and ReadFromRepository. WriteToRepository
 * returns it when the handle is an Instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using InteropConvert=Access.Interop.Convert;
//AUTO-GENERATED FILE

namespace Elravo
{
		[GenerateMemberIds]
		
		public class DialogueFragment : IDialogueFragment
		{
		
		// class attributes
			public const UInt16 ClassId = 65503;

		
		// class data
		 	[StructLayout(LayoutKind.Sequential, Pack=1)]
			public struct Layout
			{
				/// <summary>
				/// Pack=1 keeps the members back to back in the declared order; any change here
				/// changes the native layout.
				/// </summary>
				public Access.Interop.Native.ListReference Connections;
				public Access.Interop.Native.Reference Parent;
				/// <summary>
				/// Speaker is a native reference like Parent and becomes an Access.Base.Reference
				/// in the managed fields.
				/// </summary>
				public Access.Interop.Native.Reference Speaker;
				/// <summary>
				/// TechnicalName, StageDirections, Text and MenuText are uint values in the layout
				/// but strings in the managed fields.
				/// </summary>
				public uint TechnicalName;
				public uint StageDirections;
				public uint Text;
				public uint MenuText;
				/// <summary>
				/// Color is marshaled as 4 bytes inline, and its managed form is Byte4.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
				public byte[] Color;
			}
		
			/// <summary>
			/// One static ClassMemberId per Layout member, each shared by all DialogueFragment
			/// instances.
			/// </summary>
			public static Access.Base.ClassMemberId sConnections;
			public static Access.Base.ClassMemberId sParent;
			public static Access.Base.ClassMemberId sSpeaker;
			public static Access.Base.ClassMemberId sTechnicalName;
			public static Access.Base.ClassMemberId sStageDirections;
			public static Access.Base.ClassMemberId sText;
			public static Access.Base.ClassMemberId sMenuText;
			public static Access.Base.ClassMemberId sColor;
		
			/// <summary>
			/// Managed copies; changes reach the repository only through WriteToRepository.
			/// </summary>
			public List<Access.Draft.Connection> Connections;
			public Access.Base.Reference Parent;
			public Access.Base.Reference Speaker;
			public string TechnicalName;
			public string StageDirections;
			public string Text;
			public string MenuText;
			public Access.Base.Byte4 Color;
		
		
		// constructors
			public DialogueFragment()
			{
				ObjectHandle = null;
			}
			public DialogueFragment(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					// For example, id 4096 produces "Object 0x1000 could not be found.".
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public DialogueFragment(string aName)
			{
				// The name is looked up together with ClassId; a null result raises the exception
				// below.
				ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object {0} could not be found.", aName));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public DialogueFragment(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public DialogueFragment(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public DialogueFragment(Access.Base.IDataObject aObject)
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
			/// Rebinds to another object and reloads all class fields, dropping any unsaved edits.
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
				
				// A handle that is not an Instance causes ConstMemberException instead of a write.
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
				
				// Replaces the managed fields with the repository's current class data.
				ObjectHandle.CopyClassDataToManaged(this);
			}
		}
}
