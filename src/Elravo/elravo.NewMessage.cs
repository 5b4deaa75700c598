/*
 * Binds a managed object to one repository object of template 38757 and mirrors that object's
 * single reference member in a public field. Every constructor except the parameterless one sets
 * ObjectHandle and then pulls the template data into this instance by reflection. Local edits stay
 * in the field until WriteToRepository pushes them back. ReadFromRepository or AttachTo overwrite
 * them with the stored values.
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

    #region NewMessage

    [GenerateMemberIds]
    public class NewMessage : INewMessage
    {
        public const ushort TemplateId = 38757;
        public static TemplateMemberId sNewMessage_Message;
        public Access.Base.Reference NewMessage_Message;

        /// <summary>
        /// Byte-packed sequential view of the member as a native reference. Pack = 1 means no
        /// padding sits between fields.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.Reference NewMessage_Message;
        }






        /// <summary>
        /// Leaves the object unbound. Call AttachTo before ReadFromRepository or WriteToRepository,
        /// because both throw RepositoryException while ObjectHandle is null.
        /// </summary>
        public NewMessage()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Fails when the repository has no object for the id. The id is printed in hex, so id 4096
        /// gives "Object 0x1000 could not be found."
        /// </summary>
        public NewMessage(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewMessage(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewMessage(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewMessage(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Null until something binds it. The private setter limits rebinding to the constructors
        /// and AttachTo.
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

        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
               throw new RepositoryException("The object is not bound to the repository.");
            }
            // Only an Instance handle accepts writes. Any other IDataObject throws
            // ConstMemberException before anything is written.
            var tObject = this.ObjectHandle as Instance;
            if (tObject == null)
            {
               throw new ConstMemberException();
            }
            tObject.SetTemplateDataFromManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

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
