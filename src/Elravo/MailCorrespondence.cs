namespace Elravo
{
	using System;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Native = Access.Interop.Native;
	using Access.Interop;
	using Access.Base;
	using Base = Access.Base;
	using Convert = Access.Interop.Convert;
	using Access;
	
	/// <summary>
	/// Class representing the native elravo template 'MailCorrespondence'.
	/// </summary>
	[GenerateMemberIds]
	public class MailCorrespondence : IMailCorrespondence
	{
		/// <summary>
		/// Shared with MailCorrespondenceDocument's TemplateId, so both wrappers read the same
		/// template data.
		/// </summary>
		public const ushort TemplateId = 45898;
			
		/// <summary>
		/// This template has no properties, so the template copies transfer no fields; the wrapper
		/// mainly binds ObjectHandle.
		/// </summary>
		public MailCorrespondence()
		{
			ObjectHandle = null;
		}
		
		public MailCorrespondence(UInt32 aObjectId)
		{
			// An unknown id gives null and is reported with the id in hex.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailCorrespondence with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public MailCorrespondence(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailCorrespondence with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public MailCorrespondence(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailCorrespondence with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public MailCorrespondence(IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Gets the underlying and wrapped elravo object.
		/// </summary>
		public IDataObject ObjectHandle { get; private set; }
		
		/// <summary>
		/// Gets the native reference that references the elravo object underlying this wrapper.
		/// </summary>
		public Native.Reference Ref
		{
			get
			{
				return ObjectHandle.Ref;
			}
		}
		
		/// <summary>
		/// Binds this object wrapper to the object referenced by aReference.
		/// If a synchronization has been enabled, any property changes to the specified object will update this wrapper and vice versa.
		/// If the object could not be found or the native object type has no .NET class bound to it, an exception is thrown.
		/// The method then try to copy the values from the native object to this .NET object.
		/// </summary>
		/// <param name="aReference">The reference, which specifies the object to bind to.</param>
		public void AttachTo(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Writes the property values from this object to the managed object bound to this wrapper.
		/// Throws a <see cref="RepositoryException"/> if this object wrapper is not bound to a managed object.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}
			// Write-back requires an Instance; otherwise a ConstMemberException is thrown.
			Instance lObject = this.ObjectHandle as Instance;
			if (lObject == null) throw new ConstMemberException();
			lObject.SetTemplateDataFromManaged(this);
		}
		
		/// <summary>
		/// Reads the property values from the managed object bound to this wrapper and assigns them to this wrapper.
		/// Throws a <see cref="RepositoryException"/> if this object wrapper is not bound to a managed object.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
	}
	
	/// <summary>
	/// Wraps the document object itself: class data such as Children and Name plus template data,
	/// with no Read, Write or AttachTo methods.
	/// </summary>
	public class MailCorrespondenceDocument : IDocument, IMailCorrespondence
	{
		public const ushort ClassId = 65488;
		/// <summary>
		/// Must equal MailCorrespondence.TemplateId so both wrappers map to the same template.
		/// </summary>
		public const ushort TemplateId = 45898;
			
		public ListReference Children;
			
		public String Name;
			
		public String TechnicalName;
			
		public MailCorrespondenceDocument()
		{
			ObjectHandle = null;
		}
		
		public MailCorrespondenceDocument(UInt32 aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			// Class data is copied before template data, so each call fills its own fields of this
			// wrapper.
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		public MailCorrespondenceDocument(string aName)
		{
			// The name lookup is scoped to this class id.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailCorrespondenceDocument with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public MailCorrespondenceDocument(Native.Reference aReference)
		{
			// No null check here; a failed conversion surfaces in the first copy call.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailCorrespondenceDocument with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public MailCorrespondenceDocument(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailCorrespondenceDocument with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public MailCorrespondenceDocument(IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Gets the underlying and wrapped elravo object.
		/// </summary>
		public IDataObject ObjectHandle { get; private set; }
		
		/// <summary>
		/// Gets the native reference that references the elravo object underlying this wrapper.
		/// </summary>
		public Native.Reference Ref
		{
			get
			{
				// Ref is derived from the handle on each read instead of taken from
				// ObjectHandle.Ref, and needs a bound handle.
				return Convert.DataObjectToReference(ObjectHandle);
			}
		}
	}
}
