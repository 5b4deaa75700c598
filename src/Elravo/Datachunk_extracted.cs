/*
 * Carries the four template fields of an extracted data chunk: an id held as a string, two
 * reference lists and one reference. Binding through a constructor or AttachTo copies the template
 * data in. WriteToRepository sends edits to the handle when it is an Instance, and
 * ReadFromRepository reloads from it. Both throw RepositoryException while no handle is bound, as
 * after the parameterless constructor.
 */
using System.Runtime.InteropServices;

using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	[GenerateMemberIds]
	public class Datachunk_extracted : IDatachunk_extracted
	{
		public const ushort TemplateId = 21396;

		/// <summary>
		/// Each static id is named after the Layout field it mirrors, with an s prefix.
		/// </summary>
		public static TemplateMemberId
			sDatachunkExtracted_DataChunkId
		;

		public static TemplateMemberId
			sDatachunkExtracted_ConflictingDatachunks
		;

		public static TemplateMemberId
			sDatachunkExtracted_TargetPerson
		;

		public static TemplateMemberId
			sDatachunkExtracted_DeactivatesDatachunks
		;

		/// <summary>
		/// Sequential layout with Pack = 1 puts the uint id at offset 0, and the list, reference
		/// and list slots follow it with no padding. The id is a uint here but a string in the
		/// managed field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public uint DatachunkExtracted_DataChunkId;

			public Access.Interop.Native.ListReference DatachunkExtracted_ConflictingDatachunks;

			public Access.Interop.Native.Reference DatachunkExtracted_TargetPerson;

			public Access.Interop.Native.ListReference DatachunkExtracted_DeactivatesDatachunks;
		}

		public string DatachunkExtracted_DataChunkId;

		public ListReference DatachunkExtracted_ConflictingDatachunks;

		public Access.Base.Reference DatachunkExtracted_TargetPerson;

		public ListReference DatachunkExtracted_DeactivatesDatachunks;

		public Datachunk_extracted()
		{
			ObjectHandle = null;
		}

		public Datachunk_extracted(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public Datachunk_extracted(Native.Reference aReference)
		{
			// Neither reference constructor checks the resulting handle, unlike the id
			// constructor.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public Datachunk_extracted(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public Datachunk_extracted(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		public Native.Reference Ref { get { return ObjectHandle.Ref; } }

		public void AttachTo(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public void WriteToRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}

			Instance instance = ObjectHandle as Instance;
			if (instance == null)
			{
				throw new Access.Base.ConstMemberException();
			}

			// Writes template data only; this type has no ClassId and no class data path.
			instance.SetTemplateDataFromManaged(this);
		}

		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}

			ObjectHandle.CopyTemplateDataToManaged(this);
		}
	}
}
