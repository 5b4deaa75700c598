/*
 * Holds the data of a repository object that is both a hub and a flag instance. Each constructor
 * that loads data binds ObjectHandle, copies the hub's class fields (Connections, Parent, the
 * three texts and Color), then runs the flag template copy on the same handle. It has no Children,
 * Attachments or Image fields. The handle is fixed after construction, so the fields are a
 * snapshot.
 */
namespace Elravo
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	// Composite: FlagHub:Flag:Hub:IFlag
	public class FlagHub : IHub, IFlag
	{
		#region Constants
		/// <summary>
		/// Not the flow fragment class id, so the name constructor searches for the name under this
		/// id.
		/// </summary>
		public const ushort ClassId = 65295;
		/// <summary>
		/// Equal to Flag.TemplateId.
		/// </summary>
		public const ushort TemplateId = 17008;
		#endregion
		#region Members
		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		#endregion

		#region Constructors
		/// <summary>
		/// Unbound hub with defaulted fields; no member here binds it later.
		/// </summary>
		public FlagHub()
		{
			ObjectHandle = null;
		}

		public FlagHub(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged<FlagHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<FlagHub>(this);
		}

		public FlagHub(string aName)
		{
			// Looks the name up within ClassId; if nothing matches, it throws an Exception that
			// quotes the name.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged<FlagHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<FlagHub>(this);
		}

		public FlagHub(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<FlagHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<FlagHub>(this);
		}

		public FlagHub(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<FlagHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<FlagHub>(this);
		}

		public FlagHub(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<FlagHub>(this);
			ObjectHandle.CopyTemplateDataToManaged<FlagHub>(this);
		}
		#endregion

		#region Interface
		public Access.Base.IDataObject ObjectHandle
		{
			get; private set;
		}

		public Access.Interop.Native.Reference Ref
		{
			get
			{
				// The reference is produced through Convert.DataObjectToReference from the handle.
				return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
			}
		}
		#endregion
	}
}
