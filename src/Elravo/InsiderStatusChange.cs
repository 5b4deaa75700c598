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
/// Template class for "Insider Status Change".
/// </summary>
[GenerateMemberIdsAttribute]
public class InsiderStatusChange
	: IInsiderStatusChange
	{
	#region The template ID.

	/// <summary>
	/// Template id shared with InsiderStatusChangeFlowFragment.
	/// </summary>
	public const ushort TemplateId = 28881;
	#endregion
	#region Generated member ids

	/// <summary>
	/// Static member ids filled in through the GenerateMemberIds attribute.
	/// </summary>
	public static TemplateMemberId sInsiderStatusChange_IsOnline;
	public static TemplateMemberId sInsiderStatusChange_Device;

	#endregion

	#region Data fields

	/// <summary>
	/// Member variable for property "IsOnline".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Status Change
	/// </summary>
	public byte InsiderStatusChange_IsOnline;

	/// <summary>
	/// Member variable for property "Device".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Status Change
	/// </summary>
	public Access.Base.Reference InsiderStatusChange_Device;

	#region Unmanaged data structure definition

	/// <summary>
	/// Native layout: a one-byte flag followed by a reference. Pack=1 keeps the reference right
	/// after the byte with no padding.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] // Pack=1 enforces, that sizeof returns the "packed" size!
	public struct Layout
	{
		/// <summary>
		/// The online flag is stored as a byte and not a bool, matching the native size.
		/// </summary>
		public byte InsiderStatusChange_IsOnline;
		public global::Access.Interop.Native.Reference InsiderStatusChange_Device;
	}
	#endregion
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderStatusChange()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderStatusChange(uint aObjectId)
	{
		ObjectHandle = Repository.GetObject(aObjectId);
		// A missing id throws with the id in hex.
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChange>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderStatusChange(Access.Interop.Native.Reference aReference)
	{
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		// No null check on this path.
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChange>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderStatusChange(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChange>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderStatusChange(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChange>(this);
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
			// Needs a bound object; otherwise this throws.
			return ObjectHandle.Ref;
		}
	}

	/// <summary>
	/// Binds this class instance with the object instance referenced.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public void AttachTo(Access.Interop.Native.Reference aReference)
	{
		// Rebinding reloads the flag and the device and discards local edits.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChange>(this);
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
		// A non-Instance handle is read-only, so the write throws ConstMemberException.
		Instance lInstance = ObjectHandle as Access.Base.Instance;
		if(lInstance == null) { throw new ConstMemberException(); }
		// Writes both fields, even one that was only defaulted.
		lInstance.SetTemplateDataFromManaged<InsiderStatusChange>(this);

	}
	/// <summary>
	/// Transfers the data from the repository to this class instance.
	/// The object needs to be bound to the repository!
	/// </summary>
	public void ReadFromRepository()
	{
		if(ObjectHandle == null) { throw new RepositoryException("The object is not bound to the repository."); }
		ObjectHandle.CopyTemplateDataToManaged<InsiderStatusChange>(this);
	}
	#endregion
}
}
