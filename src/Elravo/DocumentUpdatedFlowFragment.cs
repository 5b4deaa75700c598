/*
 * Holds, in managed fields, the combined data of one repository object that is both a flow
 * fragment and a document-updated template instance. Each constructor that loads data first binds
 * ObjectHandle. It then copies the class-level data (Connections through Color) and then the
 * template data (the two DocumentUpdated_ references) from that same handle into this object.
 * ObjectHandle has a private setter and no method here rebinds or re-reads it, so the fields are a
 * snapshot taken at construction.
 */
namespace Elravo
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	// Composite IFlowFragment/IDocumentUpdated
	public class DocumentUpdatedFlowFragment : IFlowFragment, IDocumentUpdated
	{
		#region Constants
		/// <summary>
		/// Same value as FlowFragment.ClassId; the name constructor passes it, together with the
		/// name, to GetObjectByName to pick the object.
		/// </summary>
		public const ushort ClassId = 65521;
		public const ushort TemplateId = 23772;
		#endregion
		#region Members
		/// <summary>
		/// The fields from here through Color receive the class-level copy; the last two receive
		/// the template copy.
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
		public Access.Base.Reference DocumentUpdated_OldDocument;
		public Access.Base.Reference DocumentUpdated_NewDocument;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves the object unbound with every field at its default; nothing here binds it later,
		/// so it stays unbound.
		/// </summary>
		public DocumentUpdatedFlowFragment()
		{
			ObjectHandle = null;
		}

		public DocumentUpdatedFlowFragment(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				// The id is formatted in uppercase hex, so id 255 gives the message "Object 0xFF
				// could not be found."
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged<DocumentUpdatedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentUpdatedFlowFragment>(this);
		}

		public DocumentUpdatedFlowFragment(string aName)
		{
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged<DocumentUpdatedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentUpdatedFlowFragment>(this);
		}

		public DocumentUpdatedFlowFragment(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<DocumentUpdatedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentUpdatedFlowFragment>(this);
		}

		public DocumentUpdatedFlowFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<DocumentUpdatedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentUpdatedFlowFragment>(this);
		}

		public DocumentUpdatedFlowFragment(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<DocumentUpdatedFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<DocumentUpdatedFlowFragment>(this);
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
				return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
			}
		}
		#endregion
	}
}
