/*
 * Binds a managed view to the IfElse template data of a repository object, rather than to class
 * data. Every binding path ends in CopyTemplateDataToManaged, and writes go through
 * SetTemplateDataFromManaged. Constructors resolve the handle by numeric id, native reference,
 * base reference or an existing object. There is no name constructor, because the type declares a
 * TemplateId and no ClassId. Once the object is bound, ReadFromRepository and WriteToRepository
 * move the six IfElse_ fields between this object and the handle, and AttachTo switches to a
 * different handle.
 */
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
    /// Object IfElse[TemplateId: 0xB92C (47404)]
    /// </summary>
    [GenerateMemberIds]
    public class IfElse : IIfElse
    {
        /// <summary>
        /// This is a template id, not a class id. IfElseCondition declares the same value, 47404,
        /// alongside its own ClassId.
        /// </summary>
        public const ushort TemplateId = 47404; // 0xB92C

        #region Member TemplateIds
        /// <summary>
        /// There is one static id for each IfElse_ field, named by putting s before the field name.
        /// This class's code never assigns them.
        /// </summary>
        public static TemplateMemberId sIfElse_SolvedEntities;
        public static TemplateMemberId sIfElse_UnsolvedEntities;
        public static TemplateMemberId sIfElse_CountSolved;
        public static TemplateMemberId sIfElse_CountUnsolved;
        public static TemplateMemberId sIfElse_Mode;
        public static TemplateMemberId sIfElse_SolvedUnsolvedBalance;
        #endregion

        /// <summary>
        /// The two entity lists sit beside two int counts. Nothing in this class keeps the counts
        /// matched to the lists, so edits to one must be mirrored in the other before
        /// WriteToRepository.
        /// </summary>
        public Access.Base.ListReference               IfElse_SolvedEntities;
        public Access.Base.ListReference               IfElse_UnsolvedEntities;
        public int                             IfElse_CountSolved;
        public int                             IfElse_CountUnsolved;
        public sbyte                           IfElse_Mode;
        public int                             IfElse_SolvedUnsolvedBalance;

        /// <summary>
        /// With Pack = 1 the sbyte mode takes 1 byte and the balance int starts right after it.
        /// Default packing would put 3 padding bytes between them. After the two list references,
        /// the scalars take 4 + 4 + 1 + 4 = 13 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.ListReference     IfElse_SolvedEntities;
            public Access.Interop.Native.ListReference     IfElse_UnsolvedEntities;
            public int                             IfElse_CountSolved;
            public int                             IfElse_CountUnsolved;
            public sbyte                           IfElse_Mode;
            public int                             IfElse_SolvedUnsolvedBalance;
       }

      /// <summary>
      /// The handle stays null until AttachTo runs. Until then Ref dereferences null and both
      /// repository methods throw RepositoryException.
      /// </summary>
      public IfElse()
        {
            this.ObjectHandle = null;
        }
        /// <summary>
        /// A missing id throws before any copy is made. For id 255 the message reads "Object 0xFF
        /// could not be found.".
        /// </summary>
        public IfElse(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            this.ObjectHandle.CopyTemplateDataToManaged<IfElse>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The converted handle is used directly. There is no null check between conversion and
        /// copy.
        /// </summary>
        public IfElse(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<IfElse>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        public IfElse(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<IfElse>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        public IfElse(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<IfElse>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }


        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        /// <summary>
        /// This delegates to the handle's Ref, so the object must be bound first.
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
            // The handle is swapped before the copy, so the fields reflect the newly attached
            // object.
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<IfElse>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Writes all the fields of this managed instance back to 
        /// the repository. 
        /// <remarks>This method requires the object to be valid (i.e.
        /// it must be bound to an native object).</remarks>
        /// </summary>
        public void WriteToRepository()
        {
            // The handle must be bound and must be an Instance. Any other IDataObject leads to
            // ConstMemberException and nothing is written.
            if (this.ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            var instance = this.ObjectHandle as Instance;

            if (instance == null)
                throw new ConstMemberException();

            instance.SetTemplateDataFromManaged<IfElse>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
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

            // This repeats the constructors' template copy, so unsaved managed edits to the copied
            // fields are replaced.
            this.ObjectHandle.CopyTemplateDataToManaged<IfElse>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }
}
