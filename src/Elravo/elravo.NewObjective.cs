/*
 * Maps a repository object of template 17769 to three public fields: a target-person reference and
 * two strings. Every binding path (id, native reference, base reference, data object or AttachTo)
 * ends in the same reflection copy of template data into these fields. WriteToRepository sends the
 * fields back through the handle cast to Instance. The parameterless constructor leaves the handle
 * null, and both repository calls reject that with RepositoryException.
 */
namespace Elravo
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Access;
    using Access.Base;
    using Access.Interop;
    using Access.Interop.Native;

    #region NewObjective

    [GenerateMemberIds]
    public class NewObjective : INewObjective
    {
        public const ushort TemplateId = 17769;
        public static TemplateMemberId sNewObjective_TargetPerson;
        public static TemplateMemberId sNewObjective_Text;
        public static TemplateMemberId sNewObjectiveGER_Text;

        /// <summary>
        /// Packed native arrangement of the three members. Here the two text members are held as
        /// uint, while the managed fields below hold them as string.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.Reference NewObjective_TargetPerson;
            public uint NewObjective_Text;
            public uint NewObjectiveGER_Text;
        }
        /// <summary>
        /// Both copy calls receive Public and Instance binding flags, so these public fields are
        /// within their reach.
        /// </summary>
        public Access.Base.Reference NewObjective_TargetPerson;
        public string NewObjective_Text;
        public string NewObjectiveGER_Text;






        public NewObjective()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Throws a plain Exception, not RepositoryException, when the id is unknown. With id 255
        /// the message reads "Object 0xFF could not be found."
        /// </summary>
        public NewObjective(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Converts the native reference to a data object and copies from the result straight away.
        /// </summary>
        public NewObjective(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewObjective(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public NewObjective(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Returns the bound handle's own reference, so it is available only once ObjectHandle is
        /// set.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// Rebinding replaces the field values with those read from the new object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
               throw new RepositoryException("The object is not bound to the repository.");
            }
            var tObject = this.ObjectHandle as Instance;
            if (tObject == null)
            {
               throw new ConstMemberException();
            }
            tObject.SetTemplateDataFromManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
            {
               throw new RepositoryException("The object is not bound to the repository.");
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
     #endregion
}
