/*
 * Wraps a repository object of template 63838 and mirrors its single reference member in
 * Person_Person, the same member name NewPerson uses under template 60610. Binding comes from an
 * id, either reference type or a data object at construction, or later through AttachTo. Each path
 * ends in a reflection copy of template data into this instance, and WriteToRepository sends the
 * field back.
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

    #region NewTargetPerson

    [GenerateMemberIds]
    public class NewTargetPerson : INewTargetPerson
    {
        public const ushort TemplateId = 63838;
        public static TemplateMemberId sPerson_Person;
        public Access.Base.Reference Person_Person;

        /// <summary>
        /// Pack = 1 lays the native reference out with no padding.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.Reference Person_Person;
        }






        public NewTargetPerson()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// The only constructor here that checks the lookup before copying. A miss for id 10
        /// reports "Object 0xA could not be found."
        /// </summary>
        public NewTargetPerson(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewTargetPerson(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewTargetPerson(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Uses the given data object as it is. A handle that is not an Instance still reads fine
        /// but makes WriteToRepository throw ConstMemberException.
        /// </summary>
        public NewTargetPerson(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Delegates to the handle, unlike the flow-fragment wrappers, which convert the handle
        /// through the interop helper.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// Rebinding drops the current handle and any unsaved value in Person_Person.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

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
        /// Needs a bound handle, and reads back whatever the object now holds.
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
