/*
 * Wraps one repository object of template 23409 as a managed object with no data fields of its
 * own, held through an IDataObject handle. Every constructor except the parameterless one resolves
 * a handle from an id, a native or base reference, or an existing object. It then copies template
 * data into this instance by reflection over public and non-public instance members. AttachTo
 * rebinds later, ReadFromRepository refreshes from the bound handle and WriteToRepository pushes
 * values back, so each of these needs a prior bind.
 */
using System;
using System.Reflection;

using Access;
using Access.Base;
using Access.Interop;

namespace Elravo
{
    #region Template ActivateInfluencer

    [GenerateMemberIds]
    public class ActivateInfluencer : IActivateInfluencer
    {
        public const ushort TemplateId = 23409;

        #region Constructors

        /// <summary>
        /// Leaves the wrapper unbound, so call AttachTo before using Ref, ReadFromRepository or
        /// WriteToRepository.
        /// </summary>
        public ActivateInfluencer()
        {
            ObjectHandle = null;
        }

        public ActivateInfluencer(uint aObjectId)
        {
            // A failed lookup throws before any copy, with the id in hex in the message; for
            // example, id 255 gives "Object 0xFF could not be found."
            ObjectHandle = Repository.GetObject(aObjectId);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));

            ObjectHandle.CopyTemplateDataToManaged<ActivateInfluencer>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public ActivateInfluencer(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<ActivateInfluencer>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public ActivateInfluencer(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<ActivateInfluencer>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public ActivateInfluencer(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<ActivateInfluencer>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion

        #region Properties

        public Access.Base.IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            // Reads through the handle, so on an unbound wrapper this throws
            // NullReferenceException.
            get { return ObjectHandle.Ref; }
        }

        #endregion

        #region Public Functions

        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<ActivateInfluencer>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            // Only an Instance handle accepts writes; any other bound object kind raises
            // ConstMemberException and is left unchanged.
            if (!(ObjectHandle is Access.Base.Instance))
                throw new Access.Base.ConstMemberException();

            (ObjectHandle as Access.Base.Instance).SetTemplateDataFromManaged<ActivateInfluencer>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            ObjectHandle.CopyTemplateDataToManaged<ActivateInfluencer>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }

    #endregion
}
