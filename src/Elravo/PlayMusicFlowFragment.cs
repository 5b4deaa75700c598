/*
 * Flow fragment view that pairs the shared fragment class fields with the play-music template's
 * signed byte. Each loading constructor binds ObjectHandle, by id, by name, from a reference or
 * from an object, and then copies class data before template data. The type has no AttachTo, write
 * or read method, so its fields are fixed at construction, and Ref is rebuilt from the handle on
 * each access.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Elravo
{
	public class PlayMusicFlowFragment : IFlowFragment, IPlayMusic
	{
		public const ushort ClassId = 0xFFF1;
		/// <summary>
		/// Has the same template id as PlayMusic and repeats that type's PlayMusic_Music field
		/// below.
		/// </summary>
		public const ushort TemplateId = 0x34BD;
		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public Access.Base.ListReference Children;
		public Access.Base.ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Access.Base.Byte4 Color;
		public sbyte PlayMusic_Music;
			
		/// <summary>
		/// Leaves ObjectHandle null with no way to bind it later, because the setter is private.
		/// </summary>
		public PlayMusicFlowFragment()
		{
			ObjectHandle = null;
		}

		public PlayMusicFlowFragment(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyClassDataToManaged<PlayMusicFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<PlayMusicFlowFragment>(this);
		}

		public PlayMusicFlowFragment(string aName)
		{
			// Resolved by ClassId 0xFFF1 and the name; a miss throws with the name in the message.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));

			ObjectHandle.CopyClassDataToManaged<PlayMusicFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<PlayMusicFlowFragment>(this);
		}

		public PlayMusicFlowFragment(Access.Interop.Native.Reference aReference)
		{
			// No not-found check here; the handle comes straight from the reference conversion.
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<PlayMusicFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<PlayMusicFlowFragment>(this);
		}

		public PlayMusicFlowFragment(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<PlayMusicFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<PlayMusicFlowFragment>(this);
		}

		public PlayMusicFlowFragment(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<PlayMusicFlowFragment>(this);
			ObjectHandle.CopyTemplateDataToManaged<PlayMusicFlowFragment>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		/// <summary>
		/// Converts the handle on every read, passing null through when the object was built
		/// unbound.
		/// </summary>
		public Access.Interop.Native.Reference Ref { get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); } }
	}
}
