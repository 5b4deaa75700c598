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
	/// Class representing the native elravo template 'MergePersons'.
	/// </summary>
	[GenerateMemberIds]
	public class MergePersons : IMergePersons
	{
		/// <summary>
		/// Template data is matched by this id; MergePersonsFlowFragment repeats it.
		/// </summary>
		public const ushort TemplateId = 52939;
			
		/// <summary>
		/// Origin and target are references to the persons, not the persons; each has to be
		/// resolved to reach its data.
		/// </summary>
		public static TemplateMemberId sChangeRelationship_OriginPerson;
		/// <summary>
		/// Gets/sets the value of the elravo template property 'ChangeRelationship_OriginPerson' in elravo.
		/// </summary>
		public Reference ChangeRelationship_OriginPerson;
			
		public static TemplateMemberId sChangeRelationship_TargetPerson;
		/// <summary>
		/// Gets/sets the value of the elravo template property 'ChangeRelationship_TargetPerson' in elravo.
		/// </summary>
		public Reference ChangeRelationship_TargetPerson;
			
		public MergePersons()
		{
			ObjectHandle = null;
		}
		
		public MergePersons(UInt32 aObjectId)
		{
			// An unknown id yields null and is reported with the id in hex.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MergePersons with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public MergePersons(Native.Reference aReference)
		{
			// No null check here, so a failed conversion surfaces in the template copy.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MergePersons with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public MergePersons(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class MergePersons with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public MergePersons(IDataObject aObject)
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
			// Only an Instance accepts written-back data; anything else throws a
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
		/// Both references are stored in the packed native record in this order; swapping them
		/// would swap origin and target.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			/// <summary>
			/// Refers to the instance member named ChangeRelationship_OriginPerson.
			/// </summary>
			public Native.Reference ChangeRelationship_OriginPerson;
			/// <summary>
			/// Refers to the instance member named ChangeRelationship_TargetPerson.
			/// </summary>
			public Native.Reference ChangeRelationship_TargetPerson;
		}
	}
}
