namespace Elravo
{
	using System;
	using System.Runtime.CompilerServices;
	using Native = Access.Interop.Native;
	using Access.Interop;
	using Access.Base;
	using Base = Access.Base;
	using Convert = Access.Interop.Convert;
	using Access;
	
	/// <summary>
	/// Combines the text object's class fields with the Mail template fields; it offers no
	/// write-back or AttachTo.
	/// </summary>
	public class MailTextObject : ITextObject, IMail
	{
		public const ushort ClassId = 65495;
		/// <summary>
		/// Matches Mail.TemplateId, so the last three fields follow the Mail template properties.
		/// </summary>
		public const ushort TemplateId = 30023;
			
		public Reference Parent;
			
		public ListReference Children;
			
		public String Name;
			
		public String TechnicalName;
			
		public String Text;
			
		public Base.Byte4 Color;
			
		public String DocumentDisplayName_DocumentDisplayName;
			
		public String MailGER_DocumentDisplayName;
			
		public String MailGER_Text;
			
		public MailTextObject()
		{
			ObjectHandle = null;
		}
		
		public MailTextObject(UInt32 aObjectId)
		{
			// An unknown id yields null and is reported with the id in hex.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		public MailTextObject(string aName)
		{
			// Only objects of this class id are matched by name.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailTextObject with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public MailTextObject(Native.Reference aReference)
		{
			// No null check; a failed conversion surfaces in CopyClassDataToManaged.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailTextObject with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public MailTextObject(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MailTextObject with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public MailTextObject(IDataObject aObject)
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
				// Converted from the handle on each read, so a null handle fails here.
				return Convert.DataObjectToReference(ObjectHandle);
			}
		}
	}
}
