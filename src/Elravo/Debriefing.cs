/*
 * Binds a managed view to a repository object through its template data only, keeping the handle
 * in ObjectHandle. Constructors, AttachTo and ReadFromRepository copy template data into this
 * object. WriteToRepository copies it back, but only when the handle is an Instance.
 */
using System;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using InteropConvert=Access.Interop.Convert;
//AUTO-GENERATED FILE

namespace Elravo
{
		[GenerateMemberIds]
		
		public class Debriefing : IDebriefing
		{
		
		// template attributes
			public const UInt16 TemplateId = 10914;

		
		// constructors
			public Debriefing()
			{
				// An unbound object needs AttachTo before use; WriteToRepository and
				// ReadFromRepository throw RepositoryException while ObjectHandle is null.
				ObjectHandle = null;
			}
			public Debriefing(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Debriefing(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Debriefing(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Debriefing(Access.Base.IDataObject aObject)
			{
				ObjectHandle = aObject;
				ObjectHandle.CopyTemplateDataToManaged(this);
			}

		// interface IDataObject
			public Access.Base.IDataObject ObjectHandle { get; private set; }
			
			public Access.Interop.Native.Reference Ref
			{
				get
				{
					return ObjectHandle.Ref;
				}
			}
			
			/// <summary>
			/// Rebinding replaces the handle and overwrites the managed data from the new object,
			/// so unsaved changes made for the previous object are lost.
			/// </summary>
			public void AttachTo(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}

			public void WriteToRepository()
			{
				if (ObjectHandle == null)
				{
					throw new Access.RepositoryException("The object is not bound to the repository.");
				}
				
				// A handle that is not an Instance is rejected with ConstMemberException, so such
				// objects can be read through this class but not written.
				Instance i = ObjectHandle as Instance;
				if (i == null)
				{
					throw new ConstMemberException();
				}
				
				i.SetTemplateDataFromManaged(this);
			}
	
			public void ReadFromRepository()
			{
				if (ObjectHandle == null)
				{
					throw new Access.RepositoryException("The object is not bound to the repository.");					
				}
				
				// Overwrites the managed data with the repository's current values, discarding any
				// changes not yet written.
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
		}
}
