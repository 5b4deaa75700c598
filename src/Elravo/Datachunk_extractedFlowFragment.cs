/*
 * Wraps one repository object and exposes both its class data and its template data as plain
 * managed fields, implementing IFlowFragment and IDatachunk_extracted. Each loading constructor
 * first resolves an IDataObject handle and then copies the class fields and after them the
 * template fields from it. The handle stays in ObjectHandle, and Ref turns it back into a native
 * reference on each read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using InteropConvert=Access.Interop.Convert;
//AUTO-GENERATED FILE

namespace Elravo
{
		public class Datachunk_extractedFlowFragment : IFlowFragment, IDatachunk_extracted
		{
		
		// class attributes
			public const UInt16 ClassId = 65521;

		// template attributes
			public const UInt16 TemplateId = 21396;

		
		// class data
		 	
			public List<Access.Draft.Connection> Connections;
			/// <summary>
			/// Parent through Color are class data filled by CopyClassDataToManaged; edits to them
			/// stay in this object, as nothing in this class writes them back.
			/// </summary>
			public Access.Base.Reference Parent;
			public Access.Base.ListReference Children;
			public Access.Base.ListReference Attachments;
			public Access.Base.Reference Image;
			public string Name;
			public string TechnicalName;
			public string Description;
			public Access.Base.Byte4 Color;
		
		// template data
		 	
			public string DatachunkExtracted_DataChunkId;
			/// <summary>
			/// The DatachunkExtracted_ fields are template data, filled by
			/// CopyTemplateDataToManaged after the class fields.
			/// </summary>
			public Access.Base.ListReference DatachunkExtracted_ConflictingDatachunks;
			public Access.Base.Reference DatachunkExtracted_TargetPerson;
			public Access.Base.ListReference DatachunkExtracted_DeactivatesDatachunks;
		
		// constructors
		 	public Datachunk_extractedFlowFragment()
			{
				// Leaves the wrapper unbound, with every field at its default value.
				ObjectHandle = null;
			}
			public Datachunk_extractedFlowFragment(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					// The id is printed in upper-case hex, e.g. id 255 gives "Object 0xFF could
					// not be found.".
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Datachunk_extractedFlowFragment(string aName)
			{
				ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object {0} could not be found.", aName));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Datachunk_extractedFlowFragment(Access.Interop.Native.Reference aReference)
			{
				// This constructor and the next two use the handle as given; only the id and name
				// constructors raise the "could not be found" exception.
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Datachunk_extractedFlowFragment(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Datachunk_extractedFlowFragment(Access.Base.IDataObject aObject)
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
					// Builds a new native reference from the current handle on every access
					// instead of caching one.
					return InteropConvert.DataObjectToReference(ObjectHandle);
				}
			}
		}
}
