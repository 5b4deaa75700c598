/*
 * Wraps a repository text object and exposes its class data and the template data it shares with
 * Debriefing as managed fields. Each constructor resolves an IDataObject by id, by name within
 * ClassId, or from a reference or object. It then copies the class data and after it the template
 * data from that handle. Nothing here writes the fields back, and Ref rebuilds a native reference
 * from the handle when read.
 */
using System;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using InteropConvert=Access.Interop.Convert;
//AUTO-GENERATED FILE

namespace Elravo
{
		public class DebriefingTextObject : ITextObject, IDebriefing
		{
		
		// class attributes
			public const UInt16 ClassId = 65495;

		// template attributes
			public const UInt16 TemplateId = 10914;

		
		// class data
		 	
			public Access.Base.Reference Parent;
			/// <summary>
			/// Class fields; edits to them are local to this object.
			/// </summary>
			public Access.Base.ListReference Children;
			public string Name;
			public string TechnicalName;
			public string Text;
			public Access.Base.Byte4 Color;
		
		// constructors
		 	public DebriefingTextObject()
			{
				// Unbound: every field keeps its default value.
				ObjectHandle = null;
			}
			public DebriefingTextObject(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				// Class data is copied before template data, and both come from the same handle.
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DebriefingTextObject(string aName)
			{
				// The lookup passes ClassId with the name; a null result raises the exception
				// below.
				ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object {0} could not be found.", aName));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DebriefingTextObject(Access.Interop.Native.Reference aReference)
			{
				// The reference and object constructors use the handle as given, with no "could
				// not be found" check.
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DebriefingTextObject(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DebriefingTextObject(Access.Base.IDataObject aObject)
			{
				ObjectHandle = aObject;
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}

		// interface IDataObject
			public Access.Base.IDataObject ObjectHandle { get; private set; }
			
			public Access.Interop.Native.Reference Ref
			{
				get
				{
					return InteropConvert.DataObjectToReference(ObjectHandle);
				}
			}
		}
}
