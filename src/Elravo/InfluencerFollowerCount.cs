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
    /// Object InfluencerFollowerCount[TemplateId: 0x4D1B (19739)]
    /// </summary>
    [GenerateMemberIds]
    public class InfluencerFollowerCount : IInfluencerFollowerCount
    {
        /// <summary>
        /// Template id 0x4D1B is shared with InfluencerFollowerCountFlowFragment, which carries the
        /// same AddCount field.
        /// </summary>
        public const ushort TemplateId = 19739; // 0x4D1B

        #region Member TemplateIds
        public static TemplateMemberId sInfluencerFollowerCount_AddCount;
        #endregion

        public int                             InfluencerFollowerCount_AddCount;

        /// <summary>
        /// The layout holds a single int, four bytes with Pack = 1; adding a member changes this
        /// native size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public int                             InfluencerFollowerCount_AddCount;
       }

      public InfluencerFollowerCount()
        {
            this.ObjectHandle = null;
        }
        public InfluencerFollowerCount(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            // Only template data is copied; this type has no class fields and no name constructor.
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCount>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public InfluencerFollowerCount(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCount>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public InfluencerFollowerCount(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCount>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        public InfluencerFollowerCount(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCount>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }


        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        public Access.Interop.Native.Reference   Ref
        {
            get
            {
                // Throws while unbound, because ObjectHandle stays null after the parameterless
                // constructor.
                return this.ObjectHandle.Ref;
            }
        }
        #region Object interface

        /// <summary>
        /// Binds the managed object to a repository object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            // Rebinding overwrites AddCount from the new object; a value set here before the call
            // is lost.
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCount>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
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

            // Only an Instance handle is writable; other handles throw ConstMemberException.
            var instance = this.ObjectHandle as Instance;

            if (instance == null)
                throw new ConstMemberException();

            instance.SetTemplateDataFromManaged<InfluencerFollowerCount>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// Reads all fields from the repository and writes them back
        /// to this managed instance.
        /// <remarks>This method requires the object to be valid (i.e.
        /// it must be bound to an native object).</remarks>
        /// </summary>
        public void ReadFromRepository()
        {
            // Reading back replaces any unsaved managed change to AddCount.
            if (this.ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCount>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }
}
