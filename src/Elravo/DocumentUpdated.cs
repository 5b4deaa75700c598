/*
 * Binds to a repository object's template data, which holds two references, and keeps the handle
 * in ObjectHandle. Constructors, AttachTo and ReadFromRepository copy the references into managed
 * fields. WriteToRepository sends them back, but only through a handle that is an Instance. There
 * is no name lookup, since this class has no ClassId.
 */
using System;
using System.Runtime.InteropServices;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using InteropConvert=Access.Interop.Convert;
//AUTO-GENERATED FILE

namespace Elravo
{
		[GenerateMemberIds]
		
		public class DocumentUpdated : IDocumentUpdated
		{
		
		// template attributes
			public const UInt16 TemplateId = 23772;

		
		// template data
		 	[StructLayout(LayoutKind.Sequential, Pack=1)]
			public struct Layout
			{
				/// <summary>
				/// Pack=1 places the two native references back to back in this order, with no
				/// padding.
				/// </summary>
				public Access.Interop.Native.Reference DocumentUpdated_OldDocument;
				public Access.Interop.Native.Reference DocumentUpdated_NewDocument;
			}
		
			/// <summary>
			/// Static template member ids, one per Layout member, shared by every DocumentUpdated
			/// instance.
			/// </summary>
			public static Access.Base.TemplateMemberId sDocumentUpdated_OldDocument;
			public static Access.Base.TemplateMemberId sDocumentUpdated_NewDocument;
		
			/// <summary>
			/// Managed copies of the two references; changes take effect in the repository only
			/// after WriteToRepository.
			/// </summary>
			public Access.Base.Reference DocumentUpdated_OldDocument;
			public Access.Base.Reference DocumentUpdated_NewDocument;
		
		// constructors
			public DocumentUpdated()
			{
				ObjectHandle = null;
			}
			public DocumentUpdated(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					// For example, id 255 produces "Object 0xFF could not be found.".
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DocumentUpdated(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				// The reference and object constructors use the handle as given, with no "could
				// not be found" check.
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DocumentUpdated(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public DocumentUpdated(Access.Base.IDataObject aObject)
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
			/// Replaces the handle and reloads both references, so unsaved changes are lost.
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
				
				// A handle that is not an Instance is rejected with ConstMemberException.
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
				
				// Overwrites both managed references with the repository's current values.
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
		}
}
