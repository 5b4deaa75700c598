/*
 * Loads both the class data and the template data of one repository object into a single instance
 * that carries text-object fields plus Website's fields. Every binding constructor resolves
 * ObjectHandle first, then runs CopyClassDataToManaged before CopyTemplateDataToManaged. Lookups
 * work by id or by name within ClassId; the other constructors take an already-resolved reference
 * or object. The class has no write path, so it serves as a read-once view.
 */
using System;
using Access;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;

namespace Elravo
{
    public class WebsiteTextObject : ITextObject, IWebsite
    {
        public const ushort ClassId = 65495;
        /// <summary>
        /// Same template id as Website, whose field list is repeated below.
        /// </summary>
        public const ushort TemplateId = 64207;
        public Access.Base.Reference Parent;
        public Access.Base.ListReference Children;
        public String Name;
        public String TechnicalName;
        public String Text;
        public Byte4 Color;
        /// <summary>
        /// From here on the fields match Website's, name for name and type for type.
        /// </summary>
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

        public WebsiteTextObject()
        {
            ObjectHandle = null;
        }

        /// <summary>
        /// Throws with the hex id when GetObject returns null; both copy calls run only on a
        /// non-null handle.
        /// </summary>
        public WebsiteTextObject(UInt32 aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyClassDataToManaged<WebsiteTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteTextObject>(this);
        }

        /// <summary>
        /// Throws with the given name when the lookup returns null; the name "Home" gives "Object
        /// Home could not be found."
        /// </summary>
        public WebsiteTextObject(String aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged<WebsiteTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteTextObject>(this);
        }

        public WebsiteTextObject(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<WebsiteTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteTextObject>(this);
        }

        public WebsiteTextObject(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<WebsiteTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteTextObject>(this);
        }

        public WebsiteTextObject(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<WebsiteTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteTextObject>(this);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Converts ObjectHandle on every read rather than caching a reference.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }
    }
}
