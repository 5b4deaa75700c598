namespace Elravo
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using Native = Access.Interop.Native;
	using Access.Interop;
	using Access.Base;
	using Base = Access.Base;
	using Draft = Access.Draft;
	using Convert = Access.Interop.Convert;
	using Access;
	
	/// <summary>
	/// Combines the flow fragment's class fields, including its connections, with the MergePersons
	/// template fields; it has no write-back or AttachTo.
	/// </summary>
	public class MergePersonsFlowFragment : IFlowFragment, IMergePersons
	{
		public const ushort ClassId = 65521;
		/// <summary>
		/// Must equal MergePersons.TemplateId so the two person references map to the same template
		/// properties.
		/// </summary>
		public const ushort TemplateId = 52939;
			
		public List<Draft.Connection> Connections;
			
		public Reference Parent;
			
		public ListReference Children;
			
		public ListReference Attachments;
			
		public Reference Image;
			
		public String Name;
			
		public String TechnicalName;
			
		public String Description;
			
		public Base.Byte4 Color;
			
		public Reference ChangeRelationship_OriginPerson;
			
		public Reference ChangeRelationship_TargetPerson;
			
		public MergePersonsFlowFragment()
		{
			ObjectHandle = null;
		}
		
		public MergePersonsFlowFragment(UInt32 aObjectId)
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
		
		public MergePersonsFlowFragment(string aName)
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
		/// Initializes an instance of the class MergePersonsFlowFragment with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public MergePersonsFlowFragment(Native.Reference aReference)
		{
			// No null check; a failed conversion surfaces in the first copy call.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MergePersonsFlowFragment with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public MergePersonsFlowFragment(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MergePersonsFlowFragment with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public MergePersonsFlowFragment(IDataObject aObject)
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
				// Derived from the handle on each read, so a null handle fails here.
				return Convert.DataObjectToReference(ObjectHandle);
			}
		}
	}
}
