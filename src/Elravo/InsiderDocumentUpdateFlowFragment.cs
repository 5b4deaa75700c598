using System;
using System.Collections.Generic;
using Access.Base;

namespace Elravo
{
/// <summary>
/// FlowFragment class for "InsiderDocumentUpdate" objects.
/// </summary>
public class InsiderDocumentUpdateFlowFragment
	: IFlowFragment
	, IInsiderDocumentUpdate
	{
	#region The document ID and object template ID.
	/// <summary>
	/// FlowFragment class id; the same value is used by InsiderStatusChangeFlowFragment, so the
	/// template id tells the two apart.
	/// </summary>
	public const ushort ClassId = 65521; // FlowFragment.
	public const ushort TemplateId = 50754;

	#endregion

	#region Data fields

	/// <summary>
	/// Fields up to Color are class data of a flow fragment; the two lists after them are template
	/// data.
	/// </summary>
	public System.Collections.Generic.List<Access.Draft.Connection> Connections;
	public Access.Base.Reference Parent;
	public Access.Base.ListReference Children;
	public Access.Base.ListReference Attachments;
	public Access.Base.Reference Image;
	public string Name;
	public string TechnicalName;
	public string Description;
	public Access.Base.Byte4 Color;
	public Access.Base.ListReference InsiderDocumentUpdate_AddDocuments;
	public Access.Base.ListReference InsiderDocumentUpdate_RemoveDocuments;
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderDocumentUpdateFlowFragment()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocumentUpdateFlowFragment(uint aObjectId)
	{
		ObjectHandle = Access.Repository.GetObject(aObjectId);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		// Class data is copied before template data.
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aName'>The object to be bound.</param>
	public InsiderDocumentUpdateFlowFragment(string aName)
	{
		// A name lookup searches every flow fragment, not only those with this template.
		ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object {0} could not be found.", aName)); }
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocumentUpdateFlowFragment(Access.Interop.Native.Reference aReference)
	{
		// This path has no null check after the conversion.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocumentUpdateFlowFragment(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocumentUpdateFlowFragment(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdateFlowFragment>(this);
	}

	#endregion

	#region Object instance and helper methods

	/// <summary>
	/// Object instance of this object.
	/// </summary>
	public IDataObject ObjectHandle
	{
		get;
		private set;
	}

	/// <summary>
	/// Reference to the object instance of this object.
	/// </summary>
	public Access.Interop.Native.Reference Ref
	{
		get
		{
			// Requires binding; this class offers no write-back.
			return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
		}
	}
	#endregion
}
}
