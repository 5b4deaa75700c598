using System;
using System.Collections.Generic;
using Access.Base;

namespace Elravo
{
/// <summary>
/// FlowFragment class for "InsiderStatusChange" objects.
/// </summary>
public class InsiderStatusChangeFlowFragment
	: IFlowFragment
	, IInsiderStatusChange
	{
	#region The document ID and object template ID.
	/// <summary>
	/// This is the generic FlowFragment class id, so a name lookup can match any flow fragment.
	/// </summary>
	public const ushort ClassId = 65521; // FlowFragment.
	public const ushort TemplateId = 28881;

	#endregion

	#region Data fields

	/// <summary>
	/// Fields up to Color are class data; IsOnline and Device are template data.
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
	public byte InsiderStatusChange_IsOnline;
	public Access.Base.Reference InsiderStatusChange_Device;
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderStatusChangeFlowFragment()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderStatusChangeFlowFragment(uint aObjectId)
	{
		ObjectHandle = Access.Repository.GetObject(aObjectId);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		// Class data is copied first, then template data.
		ObjectHandle.CopyClassDataToManaged<InsiderStatusChangeFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChangeFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aName'>The object to be bound.</param>
	public InsiderStatusChangeFlowFragment(string aName)
	{
		// The name must be unique among flow fragments, or the lookup may return another one.
		ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object {0} could not be found.", aName)); }
		ObjectHandle.CopyClassDataToManaged<InsiderStatusChangeFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChangeFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderStatusChangeFlowFragment(Access.Interop.Native.Reference aReference)
	{
		// This path has no null check.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyClassDataToManaged<InsiderStatusChangeFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChangeFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderStatusChangeFlowFragment(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyClassDataToManaged<InsiderStatusChangeFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChangeFlowFragment>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderStatusChangeFlowFragment(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyClassDataToManaged<InsiderStatusChangeFlowFragment>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChangeFlowFragment>(this);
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
			// Converts through Convert and needs a bound object.
			return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
		}
	}
	#endregion
}
}
