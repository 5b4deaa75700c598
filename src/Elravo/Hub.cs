/*
 * Binds a managed Hub to one repository object and moves that object's class data between the two.
 * Every constructor except the parameterless one first resolves an IDataObject and then calls
 * CopyClassDataToManaged, so the fields are filled as soon as construction ends. The object can be
 * found by numeric id, by name together with ClassId, or from a reference or an existing object.
 * After that, ReadFromRepository refreshes the fields, WriteToRepository pushes them back, and
 * AttachTo rebinds to a different object. Layout lists the same fields in the same order in their
 * packed native form.
 */
namespace Elravo
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Linq;

    using Access;
    using Access.Interop;
    using Access.Base;
    using Access.Draft;
    




    /// <summary>
    /// Object Hub[ClassId: 0xFF0F]
    /// </summary>
    [GenerateMemberIds]
    public class Hub : IHub
    {
        /// <summary>
        /// The name constructor passes this value to Repository.GetObjectByName, so a name is
        /// always looked up together with this class id.
        /// </summary>
        public const ushort ClassId = 65295; // 0xFF0F

        #region Member ClassIds
        /// <summary>
        /// There is one static id for each managed data field, named by putting s before the field
        /// name. Nothing in this class's own code assigns them.
        /// </summary>
        public static ClassMemberId sConnections;
        public static ClassMemberId sParent;
        public static ClassMemberId sName;
        public static ClassMemberId sTechnicalName;
        public static ClassMemberId sDescription;
        public static ClassMemberId sColor;
        #endregion

        /// <summary>
        /// These are the managed copies of the repository fields. They keep whatever the last copy
        /// from the handle produced until ReadFromRepository runs again or the object is rebound.
        /// </summary>
        public List<Connection>                        Connections;
        public Access.Base.Reference                   Parent;
        public string                          Name;
        public string                          TechnicalName;
        public string                          Description;
        public Access.Base.Byte4                       Color;

        /// <summary>
        /// Sequential with Pack = 1 places the fields one after another with no alignment padding.
        /// The three strings appear here as uint values rather than text. Color is an inline array
        /// of exactly 4 bytes, which matches the managed Byte4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.ListReference     Connections;
            public Access.Interop.Native.Reference         Parent;
            public uint                            Name;
            public uint                            TechnicalName;
            public uint                            Description;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[]                          Color;
       }

      /// <summary>
      /// This leaves the object unbound with ObjectHandle null. Ref then dereferences null, and the
      /// read and write methods throw RepositoryException until AttachTo binds a handle.
      /// </summary>
      public Hub()
        {
            this.ObjectHandle = null;
        }
        /// <summary>
        /// The lookup fails fast when the id is absent. For id 26, {0:X} prints uppercase hex, so
        /// the message reads "Object 0x1A could not be found.".
        /// </summary>
        public Hub(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            this.ObjectHandle.CopyClassDataToManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// This follows the same pattern keyed by name and ClassId. The name appears unchanged in
        /// the error message.
        /// </summary>
        public Hub(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            
            this.ObjectHandle.CopyClassDataToManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// This takes the converted handle as it is and copies from it immediately. Unlike the id
        /// and name constructors, it has no lookup-failure branch.
        /// </summary>
        public Hub(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public Hub(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        public Hub(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }


        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        /// <summary>
        /// This reads through to the handle's own Ref, so it needs a bound handle.
        /// </summary>
        public Access.Interop.Native.Reference   Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }
        #region Object interface

        /// <summary>
        /// Binds the managed object to a repository object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            // The handle is replaced first and the copy runs after it, so the fields come from the
            // new object rather than the old one.
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Writes all the fields of this managed instance back to 
        /// the repository. 
        /// <remarks>This method requires the object to be valid (i.e.
        /// it must be bound to an native object).</remarks>
        /// </summary>
        public void WriteToRepository()
        {
            // Writing has two preconditions: a handle must be bound, and it must be an Instance,
            // because SetClassDataFromManaged is called on the Instance. Any other IDataObject
            // raises ConstMemberException before anything is written.
            if (this.ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            var instance = this.ObjectHandle as Instance;

            if (instance == null)
                throw new ConstMemberException();

            instance.SetClassDataFromManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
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

            // This is the same copy call the constructors use. A read made after local edits
            // replaces the fields it copies with the repository's values.
            this.ObjectHandle.CopyClassDataToManaged<Hub>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }
}
