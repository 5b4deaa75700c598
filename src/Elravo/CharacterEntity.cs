/*
 * Wraps one repository object as a character entity, keeping managed copies of its class fields
 * and its prefixed template fields. Every constructor except the parameterless one binds an
 * IDataObject handle (by id, by name together with ClassId, from a native or managed reference, or
 * directly) and then copies class data before template data into the fields. Fields are filled
 * only at construction; nothing here writes them back or rereads them.
 */
using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	public class CharacterEntity : IEntity, ICharacter
	{
		public const ushort ClassId = 65518;
		public const ushort TemplateId = 8211;

		public ListReference Attachments;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public Byte4 Color;

		public string DisplayName_DisplayName;
		public string DisplayName_DefaultChatName;
		public string DisplayName_DefaultChatImageId;
		public string DisplayName_DefaultTelephoneName;
		public string DisplayName_DefaultTelephoneImageId;
		public string DisplayName_DefaultMailName;
		public string DisplayName_DefaultMailImageId;
		public byte DisplayName_IsFemale;

		public string CharacterGER_DisplayName;
		public string CharacterGER_DefaultChatName;
		public string CharacterGER_DefaultTelephoneName;
		public string CharacterGER_DefaultMailName;

		public CharacterEntity()
		{
			ObjectHandle = null;
		}

		public CharacterEntity(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			// A missing id becomes an exception that shows the id in hex; for example, id 4660
			// gives "Object 0x1234 could not be found."
			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CharacterEntity(string aName)
		{
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));
			}

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CharacterEntity(Access.Interop.Native.Reference aReference)
		{
			// The reference constructors skip the null check, so a null handle fails at the copy
			// call with NullReferenceException.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CharacterEntity(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public CharacterEntity(IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyClassDataToManaged(this);
			ObjectHandle.CopyTemplateDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		/// <summary>
		/// Recomputed from ObjectHandle on each read rather than stored.
		/// </summary>
		public Native.Reference Ref { get { return Convert.DataObjectToReference(ObjectHandle); } }
	}
}
