/*
 * Managed mirror of the play-music template, whose single signed byte PlayMusic_Music is copied in
 * by the constructors, AttachTo and ReadFromRepository and stored back by WriteToRepository.
 * Writing needs a bound handle that is an Access.Base.Instance. Until it is written, a change to
 * the field exists only in this object.
 */
using System;
using System.Runtime.InteropServices;

namespace Elravo
{
	[Access.Interop.GenerateMemberIds]
	public class PlayMusic : IPlayMusic
	{
		public const ushort TemplateId = 0x34BD;
		public static Access.Base.TemplateMemberId sPlayMusic_Music;

		/// <summary>
		/// Signed byte with a range of -128 to 127, matching the one-byte Layout field.
		/// </summary>
		public sbyte PlayMusic_Music;

		/// <summary>
		/// Packed native form, exactly one byte long.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			public sbyte PlayMusic_Music;
		}
			
		public PlayMusic()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// A missing id throws; for example, id 16 gives "Object 0x10 could not be found."
		/// </summary>
		public PlayMusic(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyTemplateDataToManaged<PlayMusic>(this);
		}

		public PlayMusic(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<PlayMusic>(this);
		}

		public PlayMusic(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyTemplateDataToManaged<PlayMusic>(this);
		}

		public PlayMusic(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyTemplateDataToManaged<PlayMusic>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		/// <summary>
		/// Dereferences ObjectHandle, so it throws NullReferenceException after the parameterless
		/// constructor until AttachTo binds a handle.
		/// </summary>
		public Access.Interop.Native.Reference Ref { get { return this.ObjectHandle.Ref; } }

		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<PlayMusic>(this);
		}

		/// <summary>
		/// Writes data from this managed object to the repository object attached to.
		/// </summary>
		public void WriteToRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			// A handle that is not an Instance is treated as read-only and raises
			// ConstMemberException instead of being written.
			Access.Base.Instance instance = this.ObjectHandle as Access.Base.Instance;

			if(instance == null)
				throw new Access.Base.ConstMemberException();

			instance.SetTemplateDataFromManaged<PlayMusic>(this);
		}

		/// <summary>
		/// Reads data from the repository into this managed object.
		/// </summary>
		public void ReadFromRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyTemplateDataToManaged<PlayMusic>(this);
		}
	}
}
