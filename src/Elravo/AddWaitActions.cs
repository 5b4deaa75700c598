/*
 * Maps repository objects carrying template 9466 onto two managed forms. AddWaitActions holds only
 * the template's two members, a count and a wait-node reference, and can be bound, refreshed and
 * written back. AddWaitActionsFlowFragment is a construct-only view of an object in class 65521
 * that also carries this template. Its constructors copy the class members, such as connections,
 * hierarchy, names and color, and then the same two template members. Both forms fill their fields
 * by reflection over public and non-public instance members through an IDataObject handle.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Access;
using Access.Base;
using Access.Interop;

namespace Elravo
{
    #region Template AddWaitActions

    [GenerateMemberIds]
    public class AddWaitActions : IAddWaitActions
    {
        public const ushort TemplateId = 9466;

        /// <summary>
        /// Static member ids, one per template data field, each named as its field with an s
        /// prefix.
        /// </summary>
        public static Access.Base.TemplateMemberId sAddWaitActions_NumberOfActions;
        public static Access.Base.TemplateMemberId sAddWaitActions_WaitNode;

        /// <summary>
        /// The number of actions is an unsigned 32-bit value, so it cannot be negative.
        /// </summary>
        public uint AddWaitActions_NumberOfActions;
        public Access.Base.Reference AddWaitActions_WaitNode;

        /// <summary>
        /// Packed native image of the template data with no inserted padding: the uint count sits
        /// at offset 0 and the native reference follows at offset 4, in the same order as the
        /// managed fields.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public uint AddWaitActions_NumberOfActions;
            public Access.Interop.Native.Reference AddWaitActions_WaitNode;
        }

        #region Constructors

        public AddWaitActions()
        {
            ObjectHandle = null;
        }

        public AddWaitActions(uint aObjectId)
        {
            // Looks the object up by numeric id; a miss throws with the id in hex, so 4096 becomes
            // "Object 0x1000 could not be found."
            ObjectHandle = Repository.GetObject(aObjectId);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));

            ObjectHandle.CopyTemplateDataToManaged<AddWaitActions>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AddWaitActions(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActions>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AddWaitActions(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActions>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AddWaitActions(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActions>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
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
        /// Rebinds to another object and overwrites both template fields from it, so any unsaved
        /// managed edits are lost.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActions>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Writing requires a bound handle that is an Instance. An unbound wrapper raises
        /// RepositoryException and any other object kind raises ConstMemberException, with nothing
        /// written in either case.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            if (!(ObjectHandle is Access.Base.Instance))
                throw new Access.Base.ConstMemberException();

            (ObjectHandle as Access.Base.Instance).SetTemplateDataFromManaged<AddWaitActions>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Discards local changes by copying the bound object's template data back over both
        /// fields.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            ObjectHandle.CopyTemplateDataToManaged<AddWaitActions>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }

    #endregion

    #region Template AddWaitActionsFlowFragment

    /// <summary>
    /// Combines the flow-fragment class members with the AddWaitActions template members in one
    /// object; it offers construction only, with no rebind, refresh or write-back.
    /// </summary>
    public class AddWaitActionsFlowFragment : IFlowFragment, IAddWaitActions
    {
        /// <summary>
        /// ClassId scopes the name lookup in the string constructor; TemplateId repeats
        /// AddWaitActions.TemplateId, so both views refer to the same template.
        /// </summary>
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 9466;

        /// <summary>
        /// Class members, filled by CopyClassDataToManaged; the last two fields below are filled by
        /// CopyTemplateDataToManaged.
        /// </summary>
        public List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public Access.Base.ListReference Children;
        public Access.Base.ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Access.Base.Byte4 Color;
        public uint AddWaitActions_NumberOfActions;
        public Access.Base.Reference AddWaitActions_WaitNode;

        #region Constructors

        public AddWaitActionsFlowFragment()
        {
            ObjectHandle = null;
        }

        public AddWaitActionsFlowFragment(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));

            // Class data is copied first, then template data, in every constructor that binds a
            // handle.
            ObjectHandle.CopyClassDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Looks the object up by name within ClassId; a miss throws with the name as passed in the
        /// message.
        /// </summary>
        public AddWaitActionsFlowFragment(string aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));

            ObjectHandle.CopyClassDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AddWaitActionsFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AddWaitActionsFlowFragment(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public AddWaitActionsFlowFragment(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ObjectHandle.CopyTemplateDataToManaged<AddWaitActionsFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion

        #region Properties

        public Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Unlike AddWaitActions.Ref, this converts the handle with Convert.DataObjectToReference
        /// instead of reading a Ref member on it.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }

        #endregion
    }

    #endregion
}
