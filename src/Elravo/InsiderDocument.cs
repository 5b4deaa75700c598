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
/// Template class for "Insider Document".
/// </summary>
[GenerateMemberIdsAttribute]
public class InsiderDocument
	: IInsiderDocument
	{
	#region The template ID.

	/// <summary>
	/// Template id shared with InsiderDocumentTextObject; the repository matches template data by
	/// this value.
	/// </summary>
	public const ushort TemplateId = 36597;
	#endregion
	#region Generated member ids

	public static TemplateMemberId sInsiderDocument_DocumentType;
	public static TemplateMemberId sDocumentDisplayName_DocumentDisplayName;
	public static TemplateMemberId sReachableOnDay_ReachableOnDay;
	public static TemplateMemberId sEncryption_Document;
	public static TemplateMemberId sEncryption_DropSlotId;
	public static TemplateMemberId sInsiderDocumentGER_DocumentDisplayName;

	#endregion

	#region Data fields

	/// <summary>
	/// Member variable for property "DocumentType".
	/// __Description:__
	/// <para>The DocumentType defines the "class" of the device.</para>
	/// _Template:_ Insider Document
	/// </summary>
	public sbyte InsiderDocument_DocumentType;

	/// <summary>
	/// Member variable for property "DocumentDisplayName".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Document
	/// </summary>
	public string DocumentDisplayName_DocumentDisplayName;

	/// <summary>
	/// Member variable for property "ReachableOnDay".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Document
	/// </summary>
	public int ReachableOnDay_ReachableOnDay;

	/// <summary>
	/// Member variable for property "Document".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Document
	/// </summary>
	public Access.Base.Reference Encryption_Document;

	/// <summary>
	/// Member variable for property "DropSlotId".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Document
	/// </summary>
	public string Encryption_DropSlotId;

	/// <summary>
	/// Member variable for property "DocumentDisplayName".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Document
	/// </summary>
	public string InsiderDocumentGER_DocumentDisplayName;

	#region Unmanaged data structure definition

	/// <summary>
	/// Native layout of the template data. Order and types must match the managed fields, because
	/// fields are mapped by position.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] // Pack=1 enforces, that sizeof returns the "packed" size!
	public struct Layout
	{
		public sbyte InsiderDocument_DocumentType;
		/// <summary>
		/// Text fields are uint handles natively; the managed fields hold the strings.
		/// </summary>
		public uint DocumentDisplayName_DocumentDisplayName;
		public int ReachableOnDay_ReachableOnDay;
		/// <summary>
		/// Native reference paired with the managed Encryption_Document of type
		/// Access.Base.Reference.
		/// </summary>
		public global::Access.Interop.Native.Reference Encryption_Document;
		public uint Encryption_DropSlotId;
		public uint InsiderDocumentGER_DocumentDisplayName;
	}
	#endregion
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderDocument()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocument(uint aObjectId)
	{
		ObjectHandle = Repository.GetObject(aObjectId);
		// The hex id in the message makes a missing object easy to find; only this constructor
		// checks for null.
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocument>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocument(Access.Interop.Native.Reference aReference)
	{
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		// There is no null check here, so an unresolvable reference fails on this copy call.
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocument>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocument(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocument>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocument(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocument>(this);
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
			// Valid only after binding; a default instance throws here.
			return ObjectHandle.Ref;
		}
	}

	/// <summary>
	/// Binds this class instance with the object instance referenced.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public void AttachTo(Access.Interop.Native.Reference aReference)
	{
		// Rebinding discards pending managed edits by reloading from the new object.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocument>(this);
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
		// Read-only handles are not Instance and fail the cast, so a write is rejected with
		// ConstMemberException.
		Instance lInstance = ObjectHandle as Access.Base.Instance;
		if(lInstance == null) { throw new ConstMemberException(); }
		// Writes the whole template block, including fields left at their defaults.
		lInstance.SetTemplateDataFromManaged<InsiderDocument>(this);

	}
	/// <summary>
	/// Transfers the data from the repository to this class instance.
	/// The object needs to be bound to the repository!
	/// </summary>
	public void ReadFromRepository()
	{
		if(ObjectHandle == null) { throw new RepositoryException("The object is not bound to the repository."); }
		// Overwrites every managed template field with the repository values.
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocument>(this);
	}
	#endregion
}
}
