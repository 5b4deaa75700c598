/*
 * Holds the combined data of a repository object that is both a flow fragment and a
 * fade-atmo-layer instance. Each constructor that loads data binds ObjectHandle. It then copies
 * the class-level fields (Connections through Color) and then the two FadeAtmoLayer_ template
 * bytes from the same handle. The handle is settable only during construction and there is no
 * write-back here, so the fields form a read snapshot of the object.
 */
namespace Elravo
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	// Composite IFlowFragment/IFadeAtmoLayer
	public class FadeAtmoLayerFlowFragment : IFlowFragment, IFadeAtmoLayer
	{
		#region Constants
		/// <summary>
		/// Equal to FlowFragment.ClassId and used by the name constructor's lookup.
		/// </summary>
		public const ushort ClassId = 65521;
		/// <summary>
		/// Equal to FadeAtmoLayer.TemplateId, so the two trailing fields carry the same data as
		/// that class.
		/// </summary>
		public const ushort TemplateId = 7945;
		#endregion
		#region Members
		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public Access.Base.ListReference Children;
		public Access.Base.ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		/// <summary>
		/// Signed, -128 to 127; FadeIn below is unsigned, 0 to 255.
		/// </summary>
		public sbyte FadeAtmoLayer_AtmoLayer;
		public byte FadeAtmoLayer_FadeIn;
		#endregion

		#region Constructors
		/// <summary>
		/// Unbound, with all fields defaulted; no member here binds it later.
		/// </summary>
		public FadeAtmoLayerFlowFragment()
		{
			ObjectHandle = null;
		}

		public FadeAtmoLayerFlowFragment(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged<FadeAtmoLayerFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayerFlowFragment>(this);
		}

		public FadeAtmoLayerFlowFragment(string aName)
		{
			// Looks the name up within ClassId; on no match it throws an Exception that names it.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
			if(ObjectHandle == null)
			{
				throw new Exception(String.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged<FadeAtmoLayerFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayerFlowFragment>(this);
		}

		public FadeAtmoLayerFlowFragment(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<FadeAtmoLayerFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayerFlowFragment>(this);
		}

		public FadeAtmoLayerFlowFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<FadeAtmoLayerFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayerFlowFragment>(this);
		}

		public FadeAtmoLayerFlowFragment(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<FadeAtmoLayerFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<FadeAtmoLayerFlowFragment>(this);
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
				// The reference is produced by Convert.DataObjectToReference from the handle, not
				// read from a property on it.
				return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
			}
		}
		#endregion
	}
}
