/*
 * Binds a managed object to a repository object of the commentary template, which declares no data
 * fields of its own in this class. Constructors or AttachTo set the handle and run the template
 * copy. WriteToRepository and ReadFromRepository then move template data out to the handle or in
 * from it, and both require a bound handle.
 */
using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	[GenerateMemberIds]
	public class Commentary : ICommentary
	{
		public const ushort TemplateId = 51662;

		public Commentary()
		{
			ObjectHandle = null;
		}

		public Commentary(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public Commentary(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public Commentary(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public Commentary(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		/// <summary>
		/// Reads through ObjectHandle directly, so on an instance made by the parameterless
		/// constructor it throws NullReferenceException.
		/// </summary>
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

			// A handle that is not an Instance cannot be written and raises ConstMemberException.
			Instance instance = ObjectHandle as Instance;
			if (instance == null)
			{
				throw new Access.Base.ConstMemberException();
			}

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
