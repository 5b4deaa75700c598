using System;
using Access.Base;

namespace Elravo
{
/// <summary>
/// Project document class for "Insider Device" objects.
/// </summary>
public class InsiderDeviceDocument
	: IDocument
	, IInsiderDevice
	{
	#region The document ID and object template ID.
	/// <summary>
	/// Class id used for lookups by name; TemplateId must stay equal to InsiderDevice.TemplateId.
	/// </summary>
	public const ushort ClassId = 65488; // Insider Device.
	public const ushort TemplateId = 28075;

	#endregion

	#region Data fields


	/// <summary>
	/// Children, Name and TechnicalName come from class data; the fields from InsiderDevice_Owner
	/// onward come from template data.
	/// </summary>
	public Access.Base.ListReference Children;
	public string Name;
	public string TechnicalName;
	public Access.Base.Reference InsiderDevice_Owner;
	public sbyte InsiderDevice_DeviceType;
	public string InsiderDevice_UID;
	public byte InsiderDevice_IsPartOfIgnorance;
	public byte InsiderDevice_IsPartOfEye;
	public int ReachableOnDay_ReachableOnDay;
	public string InsiderDeviceGER_Name;
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderDeviceDocument()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDeviceDocument(uint aObjectId)
	{
		ObjectHandle = Access.Repository.GetObject(aObjectId);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		// Class data is copied before template data; each call fills only its own set of fields.
		ObjectHandle.CopyClassDataToManaged<InsiderDeviceDocument>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDeviceDocument>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aName'>The object to be bound.</param>
	public InsiderDeviceDocument(string aName)
	{
		// Lookup by name is limited to objects of ClassId, so a same-named object of another class
		// is not found.
		ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object {0} could not be found.", aName)); }
		ObjectHandle.CopyClassDataToManaged<InsiderDeviceDocument>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDeviceDocument>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDeviceDocument(Access.Interop.Native.Reference aReference)
	{
		// There is no null check on this path, unlike the id and name constructors.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyClassDataToManaged<InsiderDeviceDocument>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDeviceDocument>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDeviceDocument(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyClassDataToManaged<InsiderDeviceDocument>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDeviceDocument>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDeviceDocument(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyClassDataToManaged<InsiderDeviceDocument>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDeviceDocument>(this);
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
			// Converts through Convert instead of ObjectHandle.Ref. It needs a bound object, and
			// this class has no write-back method.
			return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
		}
	}
	#endregion
}
}
