/*
 * Maps repository objects carrying template 44675, which has two single-byte members, onto two
 * managed forms. AllowPlayerInteraction holds just those bytes and supports binding, rebinding,
 * refreshing and writing back through its IDataObject handle. AllowPlayerInteractionFlowFragment
 * is a construct-only view of an object in class 65521. It copies the class members, such as
 * connections, parent, children, attachments, image, names and color, and then the same two
 * template bytes. Every transfer goes through reflection over public and non-public instance
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Access;
using Access.Base;
using Access.Interop;

namespace Elravo
{
    #region Template AllowPlayerInteraction

    [GenerateMemberIds]
    public class AllowPlayerInteraction : IAllowPlayerInteraction
    {
        public const ushort TemplateId = 44675;

        /// <summary>
        /// Static member ids paired with the two data fields below, each named as its field with an
        /// s prefix.
        /// </summary>
        public static Access.Base.TemplateMemberId sAllowPlayerInteraction_AllowPlayerInteraction;
        public static Access.Base.TemplateMemberId sAllowPlayerInteraction_UseCameraGlitch;

        /// <summary>
        /// Both members are stored as raw bytes rather than bool, so the managed side accepts any
        /// value from 0 to 255 without conversion.
        /// </summary>
        public byte AllowPlayerInteraction_AllowPlayerInteraction;
        public byte AllowPlayerInteraction_UseCameraGlitch;

        /// <summary>
        /// Packed image of the template data: one byte at offset 0 and one at offset 1, two bytes
        /// in total, because Pack = 1 inserts no padding.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public byte AllowPlayerInteraction_AllowPlayerInteraction;
            public byte AllowPlayerInteraction_UseCameraGlitch;
        }

        #region Constructors

        /// <summary>
        /// Creates an unbound wrapper. Reading Ref then dereferences a null handle, and both
        /// repository methods throw RepositoryException until AttachTo binds one.
        /// </summary>
        public AllowPlayerInteraction()
        {
            ObjectHandle = null;
        }

        /// <summary>
        /// Resolves the object by numeric id; a null result throws before any copy, with the id in
        /// hex, so 44 gives "Object 0x2C could not be found."
        /// </summary>
        public AllowPlayerInteraction(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));

            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteraction>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Converts the native reference into a data object and fills both bytes from its template
        /// data.
        /// </summary>
        public AllowPlayerInteraction(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteraction>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AllowPlayerInteraction(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteraction>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AllowPlayerInteraction(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteraction>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion

        #region Properties

        public Access.Base.IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Replaces the handle and immediately overwrites both byte fields from the newly bound
        /// object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteraction>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Both checks run before any write: an unbound wrapper raises RepositoryException, and a
        /// handle that is not an Instance raises ConstMemberException.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            if (!(ObjectHandle is Access.Base.Instance))
                throw new Access.Base.ConstMemberException();

            (ObjectHandle as Access.Base.Instance).SetTemplateDataFromManaged<AllowPlayerInteraction>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Refreshes both fields from the bound object, discarding any local edits.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteraction>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }

    #endregion

    #region Template AllowPlayerInteractionFlowFragment

    /// <summary>
    /// Combines flow-fragment class data with this template's two bytes for reading; it has no
    /// AttachTo, ReadFromRepository or WriteToRepository.
    /// </summary>
    public class AllowPlayerInteractionFlowFragment : IFlowFragment, IAllowPlayerInteraction
    {
        /// <summary>
        /// ClassId scopes the name lookup; TemplateId equals AllowPlayerInteraction.TemplateId, so
        /// both views address the same template data.
        /// </summary>
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 44675;

        public List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public Access.Base.ListReference Children;
        public Access.Base.ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Access.Base.Byte4 Color;
        /// <summary>
        /// Template members duplicated from AllowPlayerInteraction and filled after the class
        /// members above.
        /// </summary>
        public byte AllowPlayerInteraction_AllowPlayerInteraction;
        public byte AllowPlayerInteraction_UseCameraGlitch;

        #region Constructors

        public AllowPlayerInteractionFlowFragment()
        {
            ObjectHandle = null;
        }

        public AllowPlayerInteractionFlowFragment(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));

            ObjectHandle.CopyClassDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Looks the object up by name within ClassId; a miss throws with the name as given in the
        /// message.
        /// </summary>
        public AllowPlayerInteractionFlowFragment(string aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));

            ObjectHandle.CopyClassDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AllowPlayerInteractionFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AllowPlayerInteractionFlowFragment(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AllowPlayerInteractionFlowFragment(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AllowPlayerInteractionFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion

        #region Properties

        public Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Derives the native reference by converting the handle with
        /// Convert.DataObjectToReference, instead of reading a Ref member as AllowPlayerInteraction
        /// does.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }

        #endregion
    }

    #endregion
}
