/*
 * Carries class data and InsiderAccess template data together in one managed object tied to one
 * repository handle. Each binding constructor resolves the handle and then copies class data and
 * template data from it, class data first. The handle comes from an id, a name looked up with
 * ClassId, a native or base reference, or an existing object. ObjectHandle has a private setter
 * that only the constructors use, so the binding does not change after construction. Ref turns the
 * handle into a native reference through Convert.DataObjectToReference.
 */
namespace Elravo
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;

    using Access;
    using Access.Interop;
    using Access.Base;
    using Access.Draft;
    




    /// <summary>
    /// Object InsiderAccessFlowFragment[TemplateId: 0xF729 (63273)
    /// ClassId: 0xFFF1]
    /// </summary>
    public class InsiderAccessFlowFragment : IFlowFragment
                                           , IInsiderAccess
    {
        /// <summary>
        /// The name constructor passes ClassId to GetObjectByName, and the two other flow fragment
        /// classes declare the same value. TemplateId equals the one on InsiderAccess.
        /// </summary>
        public const ushort ClassId = 65521; // 0xFFF1
        public const ushort TemplateId = 63273; // 0xF729

        /// <summary>
        /// These nine class-level fields match the other flow fragment classes.
        /// InsiderAccess_Device is the only template field.
        /// </summary>
        public List<Connection>                        Connections;
        public Access.Base.Reference                   Parent;
        public Access.Base.ListReference               Children;
        public Access.Base.ListReference               Attachments;
        public Access.Base.Reference                   Image;
        public string                          Name;
        public string                          TechnicalName;
        public string                          Description;
        public Access.Base.Byte4                       Color;
        /// <summary>
        /// The device is held as a base Reference here, while the packed layout in InsiderAccess
        /// stores it as a native Reference.
        /// </summary>
        public Access.Base.Reference                   InsiderAccess_Device;

        #region Object interface
        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        /// <summary>
        /// The native reference is produced by Convert.DataObjectToReference from the current
        /// handle.
        /// </summary>
        public Access.Interop.Native.Reference   Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
            }
        }
        #endregion


        /// <summary>
        /// No later assignment to ObjectHandle exists in this class, so this instance remains
        /// unbound.
        /// </summary>
        public InsiderAccessFlowFragment()
        {
            this.ObjectHandle = null;
        }
        /// <summary>
        /// A missing id throws before copying; for id 300 the message reads "Object 0x12C could not
        /// be found.". Otherwise class data and then template data are read from the handle.
        /// </summary>
        public InsiderAccessFlowFragment(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            this.ObjectHandle.CopyClassDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// This is resolved by name together with ClassId 65521, and the name appears unchanged in
        /// the error text.
        /// </summary>
        public InsiderAccessFlowFragment(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            
            this.ObjectHandle.CopyClassDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The converted handle receives both copies with no check in between.
        /// </summary>
        public InsiderAccessFlowFragment(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The handle is obtained through ToObject, and then the same two-pass copy runs.
        /// </summary>
        public InsiderAccessFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        /// <summary>
        /// The given data object is bound as it is, and class data is copied before template data.
        /// </summary>
        public InsiderAccessFlowFragment(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccessFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
