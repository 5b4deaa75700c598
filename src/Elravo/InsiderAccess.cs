namespace Elravo
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Linq;

    using Access;
    using Access.Interop;
    using Access.Base;
    




    /// <summary>
    /// Object InsiderAccess[TemplateId: 0xF729 (63273)]
    /// </summary>
    [GenerateMemberIds]
    public class InsiderAccess : IInsiderAccess
    {
        /// <summary>
        /// Template id 0xF729 is shared with InsiderAccessFlowFragment.
        /// </summary>
        public const ushort TemplateId = 63273; // 0xF729

        #region Member TemplateIds
        public static TemplateMemberId sInsiderAccess_Device;
        #endregion

        public Access.Base.Reference                   InsiderAccess_Device;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            /// <summary>
            /// The device is held as a native Reference in the layout and as Access.Base.Reference
            /// on the managed side.
            /// </summary>
            public Access.Interop.Native.Reference         InsiderAccess_Device;
       }

      public InsiderAccess()
        {
            this.ObjectHandle = null;
        }
        public InsiderAccess(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            // Only template data is copied; there is no name constructor for a template-only type.
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccess>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public InsiderAccess(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccess>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public InsiderAccess(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccess>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        public InsiderAccess(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccess>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }


        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        public Access.Interop.Native.Reference   Ref
        {
            get
            {
                // Throws when unbound, because ObjectHandle starts null.
                return this.ObjectHandle.Ref;
            }
        }
        #region Object interface

        /// <summary>
        /// Binds the managed object to a repository object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            // Rebinding overwrites the device reference from the new object.
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccess>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Writes all the fields of this managed instance back to 
        /// the repository. 
        /// <remarks>This method requires the object to be valid (i.e.
        /// it must be bound to an native object).</remarks>
        /// </summary>
        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            // Only an Instance handle can be written; others throw ConstMemberException.
            var instance = this.ObjectHandle as Instance;

            if (instance == null)
                throw new ConstMemberException();

            instance.SetTemplateDataFromManaged<InsiderAccess>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// Reads all fields from the repository and writes them back
        /// to this managed instance.
        /// <remarks>This method requires the object to be valid (i.e.
        /// it must be bound to an native object).</remarks>
        /// </summary>
        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            // Reading back replaces any unsaved change to the device reference.
            this.ObjectHandle.CopyTemplateDataToManaged<InsiderAccess>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }
}
