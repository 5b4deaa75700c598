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
/// Template class for "Insider Document Update".
/// </summary>
[GenerateMemberIdsAttribute]
public class InsiderDocumentUpdate
	: IInsiderDocumentUpdate
	{
	#region The template ID.

	/// <summary>
	/// Template id shared with InsiderDocumentUpdateFlowFragment; it keys the template data in the
	/// repository.
	/// </summary>
	public const ushort TemplateId = 50754;
	#endregion
	#region Generated member ids

	/// <summary>
	/// Static member ids are filled in through the GenerateMemberIds attribute, not in this class.
	/// </summary>
	public static TemplateMemberId sInsiderDocumentUpdate_AddDocuments;
	public static TemplateMemberId sInsiderDocumentUpdate_RemoveDocuments;

	#endregion

	#region Data fields

	/// <summary>
	/// Member variable for property "AddDocuments".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Document Update
	/// </summary>
	public Access.Base.ListReference InsiderDocumentUpdate_AddDocuments;

	/// <summary>
	/// Member variable for property "RemoveDocuments".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	/// _Template:_ Insider Document Update
	/// </summary>
	public Access.Base.ListReference InsiderDocumentUpdate_RemoveDocuments;

	#region Unmanaged data structure definition

	/// <summary>
	/// Native layout: two list references in the same order as the managed fields; changing the
	/// order breaks the positional copy.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] // Pack=1 enforces, that sizeof returns the "packed" size!
	public struct Layout
	{
		/// <summary>
		/// A native list reference paired with the managed ListReference field.
		/// </summary>
		public global::Access.Interop.Native.ListReference InsiderDocumentUpdate_AddDocuments;
		public global::Access.Interop.Native.ListReference InsiderDocumentUpdate_RemoveDocuments;
	}
	#endregion
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderDocumentUpdate()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocumentUpdate(uint aObjectId)
	{
		ObjectHandle = Repository.GetObject(aObjectId);
		// A missing id throws here instead of leaving a null handle.
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdate>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocumentUpdate(Access.Interop.Native.Reference aReference)
	{
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		// No null check: a reference that resolves to nothing throws on this copy.
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdate>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocumentUpdate(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdate>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocumentUpdate(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdate>(this);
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
			// Throws NullReferenceException on an instance that was never bound.
			return ObjectHandle.Ref;
		}
	}

	/// <summary>
	/// Binds this class instance with the object instance referenced.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public void AttachTo(Access.Interop.Native.Reference aReference)
	{
		// Attaching reloads both lists from the new object and drops unsaved changes.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdate>(this);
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
		// A read-only handle fails this cast, and the write is refused.
		Instance lInstance = ObjectHandle as Access.Base.Instance;
		if(lInstance == null) { throw new ConstMemberException(); }
		// Writes both lists whole, so an empty or null list replaces what is stored.
		lInstance.SetTemplateDataFromManaged<InsiderDocumentUpdate>(this);

	}
	/// <summary>
	/// Transfers the data from the repository to this class instance.
	/// The object needs to be bound to the repository!
	/// </summary>
	public void ReadFromRepository()
	{
		if(ObjectHandle == null) { throw new RepositoryException("The object is not bound to the repository."); }
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentUpdate>(this);
	}
	#endregion
}
}
