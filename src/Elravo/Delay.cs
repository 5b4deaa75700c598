/*
 * Holds the Seconds_Seconds float from a repository object's template data and keeps the bound
 * handle in ObjectHandle. Constructors and AttachTo fill the field, and ReadFromRepository
 * refreshes it. WriteToRepository pushes it back when the handle is an Instance.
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
		public class Delay : IDelay
		{
		
		// template attributes
			public const UInt16 TemplateId = 45756;

			/// <summary>
			/// Sequential layout with Pack=1 places members back to back with no padding; here that
			/// is a single 4-byte float.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack=1)]
			public struct Layout
			{
				public float Seconds_Seconds;
			}
		
		// template data
		 	
			public static Access.Base.TemplateMemberId sSeconds_Seconds;
		
			/// <summary>
			/// Managed copy of the value; changing it has no effect on the repository until
			/// WriteToRepository is called.
			/// </summary>
			public float Seconds_Seconds;
		
		// constructors
			public Delay()
			{
				ObjectHandle = null;
			}
			public Delay(UInt32 aObjectId)
			{
				ObjectHandle = Access.Repository.GetObject(aObjectId);
				
				if (ObjectHandle == null)
				{
					throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
				}
				
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Delay(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Delay(Access.Base.Reference aReference)
			{
				ObjectHandle = aReference.ToObject;
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
			public Delay(Access.Base.IDataObject aObject)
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
			/// Replaces the handle and reloads Seconds_Seconds from the new object, so an unsaved
			/// value is lost.
			/// </summary>
			public void AttachTo(Access.Interop.Native.Reference aReference)
			{
				ObjectHandle = InteropConvert.ReferenceToDataObject(aReference);
				ObjectHandle.CopyTemplateDataToManaged(this);
			}

			/// <summary>
			/// Throws RepositoryException when unbound and ConstMemberException when the handle is
			/// not an Instance. Otherwise it writes the managed template data into the instance.
			/// </summary>
			public void WriteToRepository()
			{
				if (ObjectHandle == null)
				{
					throw new Access.RepositoryException("The object is not bound to the repository.");
				}
				
				Instance i = ObjectHandle as Instance;
				if (i == null)
				{
					throw new ConstMemberException();
				}
				
				i.SetTemplateDataFromManaged(this);
			}
	
			/// <summary>
			/// Overwrites Seconds_Seconds with the repository value, discarding any change not yet
			/// written.
			/// </summary>
			public void ReadFromRepository()
			{
				if (ObjectHandle == null)
				{
					throw new Access.RepositoryException("The object is not bound to the repository.");					
				}
				
				ObjectHandle.CopyTemplateDataToManaged(this);
			}
		}
}
