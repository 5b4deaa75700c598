/*
 * Holds the combined data of a repository object that is both a flow fragment and a
 * document-viewed instance. Each constructor that loads data binds ObjectHandle once. It then
 * fills the class-level fields (Connections through Color) and then the template field
 * DocumentViewed_Document from that same handle. The handle can only be set during construction
 * and nothing here writes back, so later edits to the fields stay in this managed copy.
 */
namespace Elravo
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	// Composite IFlowFragment/IDocumentViewed
	public class DocumentViewedFlowFragment : IFlowFragment, IDocumentViewed
	{
		#region Constants
		/// <summary>
		/// Equal to FlowFragment.ClassId; the name constructor uses it to look the object up.
		/// </summary>
		public const ushort ClassId = 65521;
		/// <summary>
		/// Equal to DocumentViewed.TemplateId, so the template part here is the same data
		/// DocumentViewed mirrors on its own.
		/// </summary>
		public const ushort TemplateId = 41850;
		#endregion
		#region Members
		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public Access.Base.ListReference Children;
		public Access.Base.ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		public Access.Base.Reference DocumentViewed_Document;
		#endregion

		#region Constructors
		/// <summary>
		/// Unbound, with defaulted fields; no member here can bind it afterwards.
		/// </summary>
		public DocumentViewedFlowFragment()
		{
			ObjectHandle = null;
		}

		public DocumentViewedFlowFragment(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				// The missing id is reported in uppercase hex, e.g. 4096 appears as 0x1000.
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged<DocumentViewedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewedFlowFragment>(this);
		}

		public DocumentViewedFlowFragment(string aName)
		{
			// The lookup is by name within ClassId; a null result becomes an Exception that quotes
			// the name.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged<DocumentViewedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewedFlowFragment>(this);
		}

		public DocumentViewedFlowFragment(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<DocumentViewedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewedFlowFragment>(this);
		}

		public DocumentViewedFlowFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<DocumentViewedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewedFlowFragment>(this);
		}

		public DocumentViewedFlowFragment(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<DocumentViewedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentViewedFlowFragment>(this);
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
				// Unlike DocumentViewed.Ref, the reference is produced by passing the handle to
				// Convert.DataObjectToReference rather than by reading a property on it.
				return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
			}
		}
		#endregion
	}
}
