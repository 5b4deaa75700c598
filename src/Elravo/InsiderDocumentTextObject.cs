using System;
using Access.Base;
using Access;

namespace Elravo
{
/// <summary>
/// TextObject class for "Insider Document" objects.
/// </summary>
public class InsiderDocumentTextObject
	: ITextObject
	, IInsiderDocument
	{
	#region The document ID and object template ID.
	/// <summary>
	/// Class id that limits name lookups; TemplateId must equal InsiderDocument.TemplateId.
	/// </summary>
	public const ushort ClassId = 65495; // Insider Document.
	public const ushort TemplateId = 36597;

	#endregion

	#region Data fields

	/// <summary>
	/// Parent through Color hold class data; the fields after them hold InsiderDocument template
	/// data.
	/// </summary>
	public Access.Base.Reference Parent;
	public Access.Base.ListReference Children;
	public string Name;
	public string TechnicalName;
	public string Text;
	public Access.Base.Byte4 Color;
	public sbyte InsiderDocument_DocumentType;
	public string DocumentDisplayName_DocumentDisplayName;
	public int ReachableOnDay_ReachableOnDay;
	public Access.Base.Reference Encryption_Document;
	public string Encryption_DropSlotId;
	public string InsiderDocumentGER_DocumentDisplayName;

	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public InsiderDocumentTextObject()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocumentTextObject(uint aObjectId)
	{
		ObjectHandle = Repository.GetObject(aObjectId);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		// Class data is copied first and template data second; each fills a separate set of
		// fields.
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentTextObject>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentTextObject>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aName'>The object to be bound.</param>
	public InsiderDocumentTextObject(string aName)
	{
		// The name must belong to an object of class ClassId, or the constructor throws with that
		// name.
		ObjectHandle = Repository.GetObjectByName(ClassId, aName);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object {0} could not be found.", aName)); }
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentTextObject>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentTextObject>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocumentTextObject(Access.Interop.Native.Reference aReference)
	{
		// This path has no null check after the conversion.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentTextObject>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentTextObject>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public InsiderDocumentTextObject(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentTextObject>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentTextObject>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public InsiderDocumentTextObject(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyClassDataToManaged<InsiderDocumentTextObject>(this);
		ObjectHandle.CopyTemplateDataToManaged<InsiderDocumentTextObject>(this);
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
			// Builds the reference with Convert; this needs a bound ObjectHandle. This class has
			// no write method.
			return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
		}
	}
	#endregion
}
}
