namespace Elravo
{
	using System;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using Native = Access.Interop.Native;
	using Access.Interop;
	using Access.Base;
	using Base = Access.Base;
	using Convert = Access.Interop.Convert;
	using Access;
	
	/// <summary>
	/// Class representing the native elravo template 'Mail'.
	/// </summary>
	[GenerateMemberIds]
	public class Mail : IMail
	{
		/// <summary>
		/// Template data is matched by this template id, which MailTextObject repeats as its own
		/// TemplateId.
		/// </summary>
		public const ushort TemplateId = 30023;
			
		/// <summary>
		/// The doubled name is the template property name as it stands; renaming the field breaks
		/// its match with the property.
		/// </summary>
		public static TemplateMemberId sDocumentDisplayName_DocumentDisplayName;
		/// <summary>
		/// Gets/sets the value of the elravo template property 'DocumentDisplayName_DocumentDisplayName' in elravo.
		/// </summary>
		public String DocumentDisplayName_DocumentDisplayName;
			
		public static TemplateMemberId sMailGER_DocumentDisplayName;
		/// <summary>
		/// Gets/sets the value of the elravo template property 'MailGER_DocumentDisplayName' in elravo.
		/// </summary>
		public String MailGER_DocumentDisplayName;
			
		public static TemplateMemberId sMailGER_Text;
		/// <summary>
		/// Gets/sets the value of the elravo template property 'MailGER_Text' in elravo.
		/// </summary>
		public String MailGER_Text;
			
		public Mail()
		{
			ObjectHandle = null;
		}
		
		public Mail(UInt32 aObjectId)
		{
			// An unknown id yields null and is reported with the id in hex.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			// Only template properties are copied; class data such as Name is not read by this
			// wrapper.
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class Mail with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public Mail(Native.Reference aReference)
		{
			// No null check here, so a failed conversion surfaces in the template copy.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class Mail with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public Mail(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class Mail with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public Mail(IDataObject aObject)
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
			// Only an Instance can take written-back template data; anything else throws a
			// ConstMemberException.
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
		
		/// <summary>
		/// The three strings are stored as 32-bit values in a packed record whose order must match
		/// the template.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			/// <summary>
			/// Refers to the instance member named DocumentDisplayName_DocumentDisplayName.
			/// </summary>
			public UInt32 DocumentDisplayName_DocumentDisplayName;
			/// <summary>
			/// Refers to the instance member named MailGER_DocumentDisplayName.
			/// </summary>
			public UInt32 MailGER_DocumentDisplayName;
			/// <summary>
			/// Refers to the instance member named MailGER_Text.
			/// </summary>
			public UInt32 MailGER_Text;
		}
	}
}
