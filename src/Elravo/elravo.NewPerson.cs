/*
 * Wraps a repository object of template 60610 whose one template member, a reference, lands in
 * Person_Person. Construction binds ObjectHandle and copies the template data in by reflection.
 * After that the field is a detached copy: WriteToRepository stores it, and ReadFromRepository or
 * AttachTo refresh it.
 */
namespace Elravo
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Access;
    using Access.Base;
    using Access.Interop;
    using Access.Interop.Native;

    #region NewPerson

    [GenerateMemberIds]
    public class NewPerson : INewPerson
    {
        /// <summary>
        /// Template number for this wrapper. NewTargetPerson has a member of the same name under a
        /// different template, 63838.
        /// </summary>
        public const ushort TemplateId = 60610;
        public static TemplateMemberId sPerson_Person;
        public Access.Base.Reference Person_Person;

        /// <summary>
        /// Byte-packed native counterpart of Person_Person. It uses a native reference where the
        /// managed field uses Access.Base.Reference.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.Reference Person_Person;
        }






        public NewPerson()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Unknown ids throw, and the id is shown in hex, so id 16 appears as 0x10.
        /// </summary>
        public NewPerson(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewPerson(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Takes the object the base reference points to via ToObject and copies from it.
        /// </summary>
        public NewPerson(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewPerson(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Null after a parameterless build until AttachTo binds it.
        /// </summary>
        public IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// The checks run in order. An unbound handle throws RepositoryException, then a
        /// non-Instance handle throws ConstMemberException, and only after both pass are the fields
        /// written.
        /// </summary>
        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
               throw new RepositoryException("The object is not bound to the repository.");
            }
            var tObject = this.ObjectHandle as Instance;
            if (tObject == null)
            {
               throw new ConstMemberException();
            }
            tObject.SetTemplateDataFromManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Re-reads the member, overwriting any local change to Person_Person.
        /// </summary>
        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
            {
               throw new RepositoryException("The object is not bound to the repository.");
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
     #endregion
}
