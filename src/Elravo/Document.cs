/*
 * Maps a repository object's small class-data set to managed fields, with no template data. Layout
 * fixes the packed native shape, and each static id matches one Layout member. Constructors,
 * AttachTo and ReadFromRepository copy repository data into the managed fields. WriteToRepository
 * copies it back when the handle is an Instance.
 */
using System;
using System.Runtime.InteropServices;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using InteropConvert=Access.Interop.Convert;
//AUTO-GENERATED FILE

namespace Elravo
{
		[GenerateMemberIds]
		
		public class Document : IDocument
		{
		
		// class attributes
			public const UInt16 ClassId = 65488;

		
		// class data
		 	[StructLayout(LayoutKind.Sequential, Pack=1)]
			public struct Layout
			{
				/// <summary>
				/// Pack=1 lays the three members out in declared order without padding.
				/// </summary>
				public Access.Interop.Native.ListReference Children;
				/// <summary>
				/// Name and TechnicalName are uint values here, while the managed fields of the
				/// same names are strings.
				/// </summary>
				public uint Name;
				public uint TechnicalName;
			}
		
			/// <summary>
			/// Static ids shared by all Document instances, one per Layout member.
			/// </summary>
			public static Access.Base.ClassMemberId sChildren;
			public static Access.Base.ClassMemberId sName;
			public static Access.Base.ClassMemberId sTechnicalName;
		
			/// <summary>
			/// Managed copies; edits stay local until WriteToRepository is called.
			/// </summary>
			public Access.Base.ListReference Children;
			public string Name;
			public string TechnicalName;
		
		
		// constructors
			public Document()
			{
				// Unbound until AttachTo is called; WriteToRepository and ReadFromRepository throw
				// RepositoryException until then.
				ObjectHandle = null;
			}
			public Document(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					// For example, id 255 produces "Object 0xFF could not be found.".
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public Document(string aName)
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
			public Document(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public Document(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyClassDataToManaged(this);
			}
			public Document(Access.Base.IDataObject aObject)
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
			/// Replaces the handle and reloads the class fields from the new object, dropping
			/// unsaved edits.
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
				
				// A handle that is not an Instance is rejected with ConstMemberException, so it
				// can be read but not written here.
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
				
				// Overwrites the managed fields with repository values, discarding unsaved edits.
				ObjectHandle.CopyClassDataToManaged(this);
			}
		}
}
