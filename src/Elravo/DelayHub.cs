/*
 * Presents a repository hub object that also carries Delay's template data, implementing both IHub
 * and IDelay. Loading copies the class data first and then the Seconds_Seconds template value,
 * both from one IDataObject handle. Nothing here writes the fields back. Ref converts the handle
 * into a native reference on each read.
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
		public class DelayHub : IHub, IDelay
		{
		
		// class attributes
			public const UInt16 ClassId = 65295;

		// template attributes
			public const UInt16 TemplateId = 45756;

		
		// class data
		 	
			public List<Access.Draft.Connection> Connections;
			/// <summary>
			/// Class fields filled by CopyClassDataToManaged; edits to them stay local.
			/// </summary>
			public Access.Base.Reference Parent;
			public string Name;
			public string TechnicalName;
			public string Description;
			public Access.Base.Byte4 Color;
		
		// template data
		 	
			public float Seconds_Seconds;
		
		// constructors
		 	public DelayHub()
			{
				// Unbound: fields keep their defaults, and Seconds_Seconds is 0.
				ObjectHandle = null;
			}
			public DelayHub(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DelayHub(string aName)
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
			public DelayHub(Access.Interop.Native.Reference aReference)
			{
				// This constructor and the next two use the handle as given; only the id and name
				// constructors raise the "could not be found" exception.
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DelayHub(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyClassDataToManaged(this);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DelayHub(Access.Base.IDataObject aObject)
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
