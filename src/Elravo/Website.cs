/*
 * Holds one repository object's template data for template 64207 as public fields, one per
 * template member. Every constructor except the parameterless one binds ObjectHandle and then
 * fills the fields through CopyTemplateDataToManaged. The parameterless constructor leaves the
 * instance unbound until AttachTo is called. Edits stay local until WriteToRepository pushes them
 * back. ReadFromRepository refreshes the fields and overwrites unsaved edits. The nested Layout
 * describes the packed native shape of the same members.
 */
using System;
using Access;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using System.Runtime.InteropServices;

namespace Elravo
{
    [GenerateMemberIds]
    public class Website : IWebsite
    {
        /// <summary>
        /// Template id passed implicitly to the template copy calls; WebsiteTextObject carries the
        /// same value.
        /// </summary>
        public const ushort TemplateId = 64207;
        /// <summary>
        /// One static member id per data field, named as s plus the field name.
        /// </summary>
        public static TemplateMemberId sDocument_Id;
        public static TemplateMemberId sDocument_IsPartOfEye;
        public static TemplateMemberId sDocument_IsPartOfIgnorance;
        public static TemplateMemberId sDocumentDisplayName_DocumentDisplayName;
        public static TemplateMemberId sWebsite_NavIndex;
        public static TemplateMemberId sWebsite_MasterPage;
        public static TemplateMemberId sWebsite_ExcludeHeader;
        public static TemplateMemberId sWebsite_createWebsitesFromFiles;
        public static TemplateMemberId sWebsite_KeepScrollPosition;
        public static TemplateMemberId sReachableOnDay_ReachableOnDay;
        public static TemplateMemberId sWebsiteGER_DocumentDisplayName;
        public static TemplateMemberId sWebsiteGER_Text;

        public String Document_Id;
        public byte Document_IsPartOfEye;
        public byte Document_IsPartOfIgnorance;
        public String DocumentDisplayName_DocumentDisplayName;
        public Int32 Website_NavIndex;
        public Access.Base.Reference Website_MasterPage;
        public byte Website_ExcludeHeader;
        public byte Website_createWebsitesFromFiles;
        public byte Website_KeepScrollPosition;
        public Int32 ReachableOnDay_ReachableOnDay;
        public String WebsiteGER_DocumentDisplayName;
        public String WebsiteGER_Text;

        /// <summary>
        /// Leaves ObjectHandle null, so Ref throws NullReferenceException and the read/write
        /// methods throw RepositoryException until AttachTo binds an object.
        /// </summary>
        public Website()
        {
            ObjectHandle = null;
        }

        /// <summary>
        /// Throws when the repository returns null, formatting the id in hex: id 255 gives "Object
        /// 0xFF could not be found."
        /// </summary>
        public Website(UInt32 aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyTemplateDataToManaged<Website>(this);
        }

        public Website(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<Website>(this);
        }

        public Website(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<Website>(this);
        }

        public Website(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<Website>(this);
        }

        public IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }

        /// <summary>
        /// Rebinds an existing instance to another object and reloads every field from it,
        /// discarding the current values.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<Website>(this);
        }

        /// <summary>
        /// Checks run in order: an unbound handle raises RepositoryException, and a handle that is
        /// not an Instance raises ConstMemberException. Only after both checks are the fields
        /// written.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            var lInstance = ObjectHandle as Instance;
            if (lInstance == null)
                throw new ConstMemberException();
            lInstance.SetTemplateDataFromManaged<Website>(this);
        }

        /// <summary>
        /// Reloads the fields from the bound object, replacing any changes not yet written.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            ObjectHandle.CopyTemplateDataToManaged<Website>(this);
        }

        /// <summary>
        /// Native view of the same members in the same order. Pack = 1 removes alignment padding:
        /// Document_Id sits at offset 0, the two flag bytes at 4 and 5, and
        /// DocumentDisplayName_DocumentDisplayName at 6. Reordering or resizing a field shifts
        /// every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            /// <summary>
            /// String members appear here as UInt32 values rather than text.
            /// </summary>
            public UInt32 Document_Id;
            public byte Document_IsPartOfEye;
            public byte Document_IsPartOfIgnorance;
            public UInt32 DocumentDisplayName_DocumentDisplayName;
            public Int32 Website_NavIndex;
            public Access.Interop.Native.Reference Website_MasterPage;
            public byte Website_ExcludeHeader;
            public byte Website_createWebsitesFromFiles;
            public byte Website_KeepScrollPosition;
            public Int32 ReachableOnDay_ReachableOnDay;
            public UInt32 WebsiteGER_DocumentDisplayName;
            public UInt32 WebsiteGER_Text;
        }
    }
}
