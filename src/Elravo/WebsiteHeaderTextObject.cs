/*
 * Loads one repository object's class data and its template 56261 data into a single managed
 * instance. Each binding constructor first resolves ObjectHandle. It then fills the fields with
 * CopyClassDataToManaged followed by CopyTemplateDataToManaged. The class has no AttachTo,
 * WriteToRepository or ReadFromRepository, so fields are loaded only at construction and edits
 * cannot be written back through it.
 */
using System;
using Access;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;

namespace Elravo
{
    public class WebsiteHeaderTextObject : ITextObject, IWebsiteHeader
    {
        /// <summary>
        /// Class id used by the name lookup; WebsiteTextObject carries the same value.
        /// </summary>
        public const ushort ClassId = 65495;
        public const ushort TemplateId = 56261;
        public Access.Base.Reference Parent;
        public Access.Base.ListReference Children;
        public String Name;
        public String TechnicalName;
        public String Text;
        public Byte4 Color;
        public String WebsiteHeaderGER_Name;

        public WebsiteHeaderTextObject()
        {
            ObjectHandle = null;
        }

        public WebsiteHeaderTextObject(UInt32 aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyClassDataToManaged<WebsiteHeaderTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeaderTextObject>(this);
        }

        /// <summary>
        /// Finds the object by name within ClassId and throws with that name when the lookup
        /// returns null.
        /// </summary>
        public WebsiteHeaderTextObject(String aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged<WebsiteHeaderTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeaderTextObject>(this);
        }

        public WebsiteHeaderTextObject(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<WebsiteHeaderTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeaderTextObject>(this);
        }

        public WebsiteHeaderTextObject(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<WebsiteHeaderTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeaderTextObject>(this);
        }

        public WebsiteHeaderTextObject(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<WebsiteHeaderTextObject>(this);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeaderTextObject>(this);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Builds the reference through Convert.DataObjectToReference instead of reading
        /// ObjectHandle.Ref. With the parameterless constructor, ObjectHandle is null when this
        /// runs.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }
    }
}
