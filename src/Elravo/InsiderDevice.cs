using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Access.Base;
using Access.Draft;
using Access.Interop;
using Access.Interop.Native;
using Access;

namespace Elravo
{
/// <summary>
/// Template class for "Insider Device".
/// </summary>
[GenerateMemberIdsAttribute]
public class InsiderDevice
	: IInsiderDevice
	{
	#region The template ID.

	/// <summary>
	/// Template id that the repository uses to tell which template data belongs to this class; it
	/// must match the id shared with InsiderDeviceDocument.
	/// </summary>
	public const ushort TemplateId = 28075;
	#endregion
	#region Generated member ids

	/// <summary>
	/// Generated member ids are filled in from outside this class, by the member-id generation that
	/// the GenerateMemberIds attribute marks.
	/// </summary>
	public static TemplateMemberId sInsiderDevice_Owner;
	public static TemplateMemberId sInsiderDevice_DeviceType;
	public static TemplateMemberId sInsiderDevice_UID;
	public static TemplateMemberId sInsiderDevice_IsPartOfIgnorance;
	public static TemplateMemberId sInsiderDevice_IsPartOfEye;
	public static TemplateMemberId sReachableOnDay_ReachableOnDay;
	public static TemplateMemberId sInsiderDeviceGER_Name;

	#endregion

	#region Data fields

	/// <summary>
	/// Member variable for property "Owner".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Device
	/// </summary>
	public Access.Base.Reference InsiderDevice_Owner;

	/// <summary>
	/// Member variable for property "DeviceType".
	/// __Description:__
	/// <para>The DeviceType defines the "class" of the device.</para>
	/// _Template:_ Insider Device
	/// </summary>
	public sbyte InsiderDevice_DeviceType;

	/// <summary>
	/// Member variable for property "UID".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Device
	/// </summary>
	public string InsiderDevice_UID;

	/// <summary>
	/// Member variable for property "IsPartOfIgnorance".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Device
	/// </summary>
	public byte InsiderDevice_IsPartOfIgnorance;

	/// <summary>
	/// Member variable for property "IsPartOfEye".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Device
	/// </summary>
	public byte InsiderDevice_IsPartOfEye;

	/// <summary>
	/// Member variable for property "ReachableOnDay".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Device
	/// </summary>
	public int ReachableOnDay_ReachableOnDay;

	/// <summary>
	/// Member variable for property "Name".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Device
	/// </summary>
	public string InsiderDeviceGER_Name;

	#region Unmanaged data structure definition

	/// <summary>
	/// Layout is the native view of the template data. Field order and types must match the managed
	/// fields above, since the copy helpers map each field by position.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] // Pack=1 enforces, that sizeof returns the "packed" size!
	public struct Layout
	{
		public global::Access.Interop.Native.Reference InsiderDevice_Owner;
		public sbyte InsiderDevice_DeviceType;
		/// <summary>
		/// Strings are held natively as uint handles, while the managed side uses string;
		/// InsiderDeviceGER_Name below follows the same rule.
		/// </summary>
		public uint InsiderDevice_UID;
		public byte InsiderDevice_IsPartOfIgnorance;
		public byte InsiderDevice_IsPartOfEye;
		public int ReachableOnDay_ReachableOnDay;
		public uint InsiderDeviceGER_Name;
	}
	#endregion
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderDevice()
	{
		// Unbound instance: ReadFromRepository and WriteToRepository throw RepositoryException
		// until an object is attached, and Ref would dereference null.
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDevice(uint aObjectId)
	{
		ObjectHandle = Repository.GetObject(aObjectId);
		// An unknown id fails right here with the id in hex, for example 0x1A2B, instead of
		// failing later on a null handle.
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		ObjectHandle.CopyTemplateDataToManaged<InsiderDevice>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDevice(Access.Interop.Native.Reference aReference)
	{
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		// Unlike the id constructor, this one has no null check, so a reference that resolves to
		// nothing fails on this call.
		ObjectHandle.CopyTemplateDataToManaged<InsiderDevice>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDevice(Access.Base.Reference aReference)
	{
		// Reads ToObject from aReference, so a null aReference throws before any data is copied.
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderDevice>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDevice(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderDevice>(this);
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
			// Requires a bound object; on a default-constructed instance this throws
			// NullReferenceException.
			return ObjectHandle.Ref;
		}
	}

	/// <summary>
	/// Binds this class instance with the object instance referenced.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public void AttachTo(Access.Interop.Native.Reference aReference)
	{
		// Rebinding replaces the handle and overwrites every managed field with the new object's
		// data, so unsaved edits are lost.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDevice>(this);
	}
	#endregion

	#region Repository access support

	/// <summary>
	/// Transfers the data from the class instance to the repository.
	/// The object needs to be bound to the repository!
	/// The instance must not be "const" - so just typecasting const away never allows write access.
	/// </summary>
	public void WriteToRepository()
	{
		if(ObjectHandle == null) { throw new RepositoryException("The object is not bound to the repository."); }
		// Only a writable Instance can accept data; read-only (const) data objects fail the cast
		// and are rejected.
		Instance lInstance = ObjectHandle as Access.Base.Instance;
		if(lInstance == null) { throw new ConstMemberException(); }
		// Pushes every template field from this instance, so fields never read first are written
		// with their current values.
		lInstance.SetTemplateDataFromManaged<InsiderDevice>(this);

	}
	/// <summary>
	/// Transfers the data from the repository to this class instance.
	/// The object needs to be bound to the repository!
	/// </summary>
	public void ReadFromRepository()
	{
		if(ObjectHandle == null) { throw new RepositoryException("The object is not bound to the repository."); }
		ObjectHandle.CopyTemplateDataToManaged<InsiderDevice>(this);
	}
	#endregion
}
}
