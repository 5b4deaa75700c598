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
    /// Object InfluencerThesis[TemplateId: 0xEBBC (60348)]
    /// </summary>
    [GenerateMemberIds]
    public class InfluencerThesis : IInfluencerThesis
    {
        /// <summary>
        /// Template id 0xEBBC is shared with InfluencerThesisFlowFragment.
        /// </summary>
        public const ushort TemplateId = 60348; // 0xEBBC

        #region Member TemplateIds
        public static TemplateMemberId sInfluencerThesis_ThesisTextValue;
        #endregion

        public string                          InfluencerThesis_ThesisTextValue;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            /// <summary>
            /// The thesis text is a uint in the native layout, not text, while the managed field is
            /// a string.
            /// </summary>
            public uint                            InfluencerThesis_ThesisTextValue;
       }

      public InfluencerThesis()
        {
            this.ObjectHandle = null;
        }
        public InfluencerThesis(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            // Only template data is copied; this type has no class fields and no name constructor.
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesis>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public InfluencerThesis(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesis>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public InfluencerThesis(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesis>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        public InfluencerThesis(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesis>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }


        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        public Access.Interop.Native.Reference   Ref
        {
            get
            {
                // Throws until the object is bound, because ObjectHandle is null by default.
                return this.ObjectHandle.Ref;
            }
        }
        #region Object interface

        /// <summary>
        /// Binds the managed object to a repository object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            // Rebinding overwrites the thesis text from the new object.
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesis>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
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

            // Writes need an Instance handle; any other handle raises ConstMemberException.
            var instance = this.ObjectHandle as Instance;

            if (instance == null)
                throw new ConstMemberException();

            instance.SetTemplateDataFromManaged<InfluencerThesis>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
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

            // Reading back discards unsaved managed edits to the thesis text.
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesis>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }
}
