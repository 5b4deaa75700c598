/*
 * Hub-class view of an object that also carries the or template. ClassId 0xFF0F selects the hub
 * data, and TemplateId 0xD2D8, the same value as Or, selects the counter. The constructors bind
 * ObjectHandle and then copy class data and template data, in that order. Nothing writes or
 * refreshes the fields afterwards.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Elravo
{
	public class OrHub : IHub, IOr
	{
		public const ushort ClassId = 0xFF0F;
		public const ushort TemplateId = 0xD2D8;
		/// <summary>
		/// Hub class fields. Unlike the flow fragment types, there are no Children, Attachments or
		/// Image.
		/// </summary>
		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		public int Or_incomingConnectionsTraversedCount;
			
		public OrHub()
		{
			ObjectHandle = null;
		}

		public OrHub(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyClassDataToManaged<OrHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<OrHub>(this);
		}

		/// <summary>
		/// Looked up by the hub ClassId and the name; a miss throws with the name in the message.
		/// </summary>
		public OrHub(string aName)
		{
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));

			ObjectHandle.CopyClassDataToManaged<OrHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<OrHub>(this);
		}

		public OrHub(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<OrHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<OrHub>(this);
		}

		public OrHub(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<OrHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<OrHub>(this);
		}

		public OrHub(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<OrHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<OrHub>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		/// <summary>
		/// Converted from ObjectHandle on every read.
		/// </summary>
		public Access.Interop.Native.Reference Ref { get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); } }
	}
}
