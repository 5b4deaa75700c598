/*
 * Flow fragment view that combines the shared fragment class fields (connections, parent,
 * children, attachments, image, names and colour) with the open-document template field. Every
 * loading constructor binds ObjectHandle and then copies class data before template data. No
 * method writes back or re-reads, so the object is a snapshot taken when it was loaded.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Elravo
{
	public class OpenDocumentFlowFragment : IFlowFragment, IOpenDocument
	{
		/// <summary>
		/// Shares its class id with the other fragment types. TemplateId 0xDB27 matches
		/// OpenDocument, and this type repeats that type's one field as OpenDocument_Document.
		/// </summary>
		public const ushort ClassId = 0xFFF1;
		public const ushort TemplateId = 0xDB27;
		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public Access.Base.ListReference Children;
		public Access.Base.ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		public Access.Base.Reference OpenDocument_Document;
			
		public OpenDocumentFlowFragment()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// An id with no object throws; for example, 42 yields "Object 0x2A could not be found."
		/// </summary>
		public OpenDocumentFlowFragment(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyClassDataToManaged<OpenDocumentFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenDocumentFlowFragment>(this);
		}

		public OpenDocumentFlowFragment(string aName)
		{
			// The lookup passes ClassId and the name; TemplateId plays no part in it.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));

			ObjectHandle.CopyClassDataToManaged<OpenDocumentFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenDocumentFlowFragment>(this);
		}

		/// <summary>
		/// The reference-based constructors make no not-found check of their own; the handle is
		/// used exactly as the conversion returns it.
		/// </summary>
		public OpenDocumentFlowFragment(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<OpenDocumentFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenDocumentFlowFragment>(this);
		}

		public OpenDocumentFlowFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<OpenDocumentFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenDocumentFlowFragment>(this);
		}

		public OpenDocumentFlowFragment(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<OpenDocumentFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<OpenDocumentFlowFragment>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		/// <summary>
		/// Built from the handle on each access. After the parameterless constructor that handle is
		/// null.
		/// </summary>
		public Access.Interop.Native.Reference Ref { get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); } }
	}
}
