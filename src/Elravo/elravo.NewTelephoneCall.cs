/*
 * Mirrors a repository object of template 4821 in six public fields: a list reference, two single
 * references, two byte values and a call-id string. Constructors and AttachTo bind ObjectHandle
 * and fill the fields by a reflection copy of template data. WriteToRepository sends the current
 * values back through the handle as an Instance, and ReadFromRepository reloads them. Both
 * repository calls need a bound handle and throw RepositoryException otherwise.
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

    #region NewTelephoneCall

    [GenerateMemberIds]
    public class NewTelephoneCall : INewTelephoneCall
    {
        public const ushort TemplateId = 4821;
        public static TemplateMemberId sListenerDocument_To;
        public static TemplateMemberId sListenerDocument_From;
        public static TemplateMemberId sListenerDocument_Owner;
        public static TemplateMemberId sDialogue_NoArchive;
        public static TemplateMemberId sDialogue_AddProtocolInstantly;
        public static TemplateMemberId sCallId_CallId;

        /// <summary>
        /// Byte-packed native layout. With Pack = 1 the two byte members sit directly before the
        /// uint, with no alignment padding.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.ListReference ListenerDocument_To;
            public Access.Interop.Native.Reference ListenerDocument_From;
            public Access.Interop.Native.Reference ListenerDocument_Owner;
            public byte Dialogue_NoArchive;
            public byte Dialogue_AddProtocolInstantly;
            /// <summary>
            /// Held as uint natively, while the managed CallId_CallId field is a string.
            /// </summary>
            public uint CallId_CallId;
        }
        public Access.Base.ListReference ListenerDocument_To;
        public Access.Base.Reference ListenerDocument_From;
        public Access.Base.Reference ListenerDocument_Owner;
        /// <summary>
        /// Kept as raw bytes in both the native layout and the managed fields.
        /// </summary>
        public byte Dialogue_NoArchive;
        public byte Dialogue_AddProtocolInstantly;
        public string CallId_CallId;





        public NewTelephoneCall()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// A missing id throws a plain Exception, e.g. "Object 0x12C could not be found." for id
        /// 300.
        /// </summary>
        public NewTelephoneCall(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Binds to whatever object the native reference converts to, then copies from it.
        /// </summary>
        public NewTelephoneCall(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewTelephoneCall(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewTelephoneCall(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Requires a bound handle, and returns the handle's own reference.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// Rebinds and reloads the fields from the new object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Throws RepositoryException when unbound and ConstMemberException when the handle is not
        /// an Instance, checked in that order.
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
        /// Overwrites the mirrored fields with the stored values.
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
