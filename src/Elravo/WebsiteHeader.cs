/*
 * Mirrors one repository object's data under template 56261, which has a single string member. The
 * binding constructors set ObjectHandle and fill the field through CopyTemplateDataToManaged. The
 * parameterless constructor leaves the object unbound until AttachTo is called. WriteToRepository
 * and ReadFromRepository move the field in each direction, and both require a bound handle.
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
    public class WebsiteHeader : IWebsiteHeader
    {
        /// <summary>
        /// Same value as WebsiteHeaderTextObject.TemplateId, which loads this template's data
        /// alongside its class data.
        /// </summary>
        public const ushort TemplateId = 56261;
        public static TemplateMemberId sWebsiteHeaderGER_Name;

        public String WebsiteHeaderGER_Name;

        public WebsiteHeader()
        {
            ObjectHandle = null;
        }

        /// <summary>
        /// Throws with the id in hex when the lookup returns null; for example, 4096 gives "Object
        /// 0x1000 could not be found."
        /// </summary>
        public WebsiteHeader(UInt32 aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeader>(this);
        }

        public WebsiteHeader(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeader>(this);
        }

        public WebsiteHeader(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeader>(this);
        }

        public WebsiteHeader(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeader>(this);
        }

        public IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }

        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeader>(this);
        }

        /// <summary>
        /// Only handles that are Instance objects accept writes; any other handle raises
        /// ConstMemberException.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            var lInstance = ObjectHandle as Instance;
            if (lInstance == null)
                throw new ConstMemberException();
            lInstance.SetTemplateDataFromManaged<WebsiteHeader>(this);
        }

        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            ObjectHandle.CopyTemplateDataToManaged<WebsiteHeader>(this);
        }

        /// <summary>
        /// Packed native shape: one UInt32 standing for the string member, four bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public UInt32 WebsiteHeaderGER_Name;
        }
    }
}
