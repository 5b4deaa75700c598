/*
 * Managed copy of a flow fragment repository object that also carries the open-app-or-tab template
 * data. Each loading constructor first binds ObjectHandle, by id, by name, from a native
 * reference, from a base reference or from an object passed in, and then fills the fields in two
 * passes: class data first, then template data. The type has no write-back, re-read or AttachTo
 * method, so its fields are a snapshot taken at construction.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Elravo
{
	public class OpenAppOrTabFlowFragment : IFlowFragment, IOpenAppOrTab
	{
		/// <summary>
		/// ClassId 0xFFF1 is the same value the other flow fragment types in this namespace use, so
		/// the template id 0xAB2D is what marks the open-app-or-tab data.
		/// </summary>
		public const ushort ClassId = 0xFFF1;
		public const ushort TemplateId = 0xAB2D;
		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public Access.Base.ListReference Children;
		public Access.Base.ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		public sbyte OpenAppOrTab_Tab;
		public string OpenAppOrTab_ToolId;
		public byte OpenAppOrTab_Close;
			
		/// <summary>
		/// Leaves ObjectHandle null and every field at its default; the setter is private and there
		/// is no AttachTo, so this instance can never be bound.
		/// </summary>
		public OpenAppOrTabFlowFragment()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// An id with no object throws System.Exception with the id in hex; for example, id 4096
		/// gives "Object 0x1000 could not be found."
		/// </summary>
		public OpenAppOrTabFlowFragment(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyClassDataToManaged<OpenAppOrTabFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenAppOrTabFlowFragment>(this);
		}

		public OpenAppOrTabFlowFragment(string aName)
		{
			// The lookup passes ClassId and the name; TemplateId plays no part in it.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));

			ObjectHandle.CopyClassDataToManaged<OpenAppOrTabFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenAppOrTabFlowFragment>(this);
		}

		public OpenAppOrTabFlowFragment(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<OpenAppOrTabFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenAppOrTabFlowFragment>(this);
		}

		public OpenAppOrTabFlowFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<OpenAppOrTabFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenAppOrTabFlowFragment>(this);
		}

		public OpenAppOrTabFlowFragment(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<OpenAppOrTabFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenAppOrTabFlowFragment>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		/// <summary>
		/// Converts the current handle on every read instead of caching the result.
		/// </summary>
		public Access.Interop.Native.Reference Ref { get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); } }
	}
}
