/*
 * Mirrors repository objects as managed classes whose public fields are filled from, and for some
 * classes written back to, the repository through reflection over the class's own declared fields.
 * For each template there is a template class and a flow fragment class, matched by equal
 * TemplateId values; ToolUnlocked appears only as a flow fragment. A template class reads only
 * template data, and can later be rebound with AttachTo and synchronised with ReadFromRepository
 * and WriteToRepository. A flow fragment class copies class-level data and then template-level
 * data once, when it is constructed, and has no method for writing back. Every constructor except
 * the parameterless one binds ObjectHandle and fills the fields before returning.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Access;
using Access.Base;
using Access.Draft;

namespace Elravo
{
    /// <summary>
    /// Read-only snapshot of a flow fragment object: the constructor fills the fields, and nothing
    /// in this class writes them back or re-reads them later.
    /// </summary>
    public class ToolUnlockedFlowFragment : IFlowFragment, IToolUnlocked
    {
        /// <summary>
        /// Scopes the lookup in the name constructor. Each flow fragment class in this file uses
        /// this same ClassId value, so a name lookup from any of them searches the same set of
        /// objects.
        /// </summary>
        public const ushort ClassId = 65521;
        /// <summary>
        /// No constructor here checks this value, so binding by id, name or reference never checks
        /// that the object actually carries this template.
        /// </summary>
        public const ushort TemplateId = 63501;
        
        /// <summary>
        /// The fields from here to Color are repeated unchanged in each flow fragment class and are
        /// filled by the reflective copies, together with the template-specific fields below them.
        /// </summary>
        public List<Connection> Connections;
        public Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// The only template-specific field of this fragment. Its name must match the repository
        /// member for the reflective copy to fill it.
        /// </summary>
        public string ToolUnlocked_ToolId;

        /// <summary>
        /// Leaves the wrapper unbound. ObjectHandle has a private setter and this class has no
        /// AttachTo, so an instance built this way stays unbound and its fields keep their
        /// defaults.
        /// </summary>
        public ToolUnlockedFlowFragment()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// Looks the object up by its numeric repository id. The lookup is not filtered by ClassId
        /// or TemplateId.
        /// </summary>
        public ToolUnlockedFlowFragment(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            // A failed lookup is reported in hex; for example, id 255 produces "Object 0xFF could
            // not be found."
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            // The flags limit the reflected members to public, non-static members declared
            // directly on this class, so inherited members are left out. Class data is copied
            // first.
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            // Template data is copied second, so if both passes set the same member, the template
            // value is the one that remains.
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Looks the object up by name within ClassId. Unlike the id constructor, the error message
        /// shows the name as given, without hex formatting.
        /// </summary>
        public ToolUnlockedFlowFragment(string aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// The native reference is converted directly, and there is no not-found check before the
        /// copies, so the caller must pass a reference that resolves to an object.
        /// </summary>
        public ToolUnlockedFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Binds to whatever object the managed Reference resolves to, with the same precondition
        /// as the native-reference constructor.
        /// </summary>
        public ToolUnlockedFlowFragment(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Uses the caller's handle as is, so this wrapper and the caller share the same
        /// IDataObject.
        /// </summary>
        public ToolUnlockedFlowFragment(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// The binding that every copy and the Ref conversion go through; it is set only by the
        /// constructors.
        /// </summary>
        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Converts the handle again on every read instead of caching the result, so each access
        /// reflects the current handle.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
            }
        }
    }
    
    
    /// <summary>
    /// Template-only view of the UnlockAchievement data. Unlike its flow fragment counterpart, it
    /// can be rebound and synchronised in both directions.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class UnlockAchievement : IUnlockAchievement
    {
        /// <summary>
        /// Equal to UnlockAchievementFlowFragment.TemplateId; that shared value is what links the
        /// two classes.
        /// </summary>
        public const ushort TemplateId = 12987;
        /// <summary>
        /// Each static member-id field is named "s" plus the name of one instance field. Because it
        /// is static, the Instance binding flag keeps it out of the reflective copies.
        /// </summary>
        public static Access.Base.TemplateMemberId sAchievement_ID;
        
        /// <summary>
        /// Held as a string here, although its slot in Layout is a uint, so the managed field and
        /// the layout slot cannot be copied as raw bytes.
        /// </summary>
        public string Achievement_ID;
        #region Definition of Layout
        /// <summary>
        /// Pack = 1 removes padding, so each slot starts right after the previous one. This layout
        /// is a single uint of 4 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public uint Achievement_ID;
        }
        #endregion
        
        /// <summary>
        /// Unbound until AttachTo is called; ReadFromRepository and WriteToRepository throw
        /// RepositoryException before then.
        /// </summary>
        public UnlockAchievement()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// Copies only template data, because this class declares none of the class-level fields
        /// that the flow fragment classes carry.
        /// </summary>
        public UnlockAchievement(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// No not-found check, so the reference must resolve to an object.
        /// </summary>
        public UnlockAchievement(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Binds to the object the managed Reference resolves to and fills the fields from its
        /// template data.
        /// </summary>
        public UnlockAchievement(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Shares the caller's handle; later writes through this wrapper go to that same object.
        /// </summary>
        public UnlockAchievement(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Reassigned by AttachTo, which is what separates the template classes from the flow
        /// fragment classes.
        /// </summary>
        public IDataObject ObjectHandle { get; private set; }
        
        /// <summary>
        /// Reads Ref from the handle itself, so reading it while unbound throws
        /// NullReferenceException.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return ObjectHandle.Ref;
            }
        }
        
        /// <summary>
        /// Rebinds and immediately overwrites every declared field with the new object's data, so
        /// unsaved edits to the fields are lost.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Pushes the field values into the bound object. The two checks run in order: an unbound
        /// wrapper gives RepositoryException, and a handle that is not an Instance gives
        /// ConstMemberException.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            // Only an Instance exposes SetTemplateDataFromManaged; other IDataObject handles can
            // be read through this class but not written.
            Instance instance = ObjectHandle as Instance;
            if (instance == null)
                throw new ConstMemberException();
            instance.SetTemplateDataFromManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Re-reads the template data, discarding any field edits made since the last read or
        /// write.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
    }
    
    /// <summary>
    /// Snapshot of an UnlockAchievement object together with its flow fragment data, bound once at
    /// construction.
    /// </summary>
    public class UnlockAchievementFlowFragment : IFlowFragment, IUnlockAchievement
    {
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 12987;
        
        public List<Connection> Connections;
        public Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// Matches UnlockAchievement.Achievement_ID by name, so the same template member fills both
        /// classes.
        /// </summary>
        public string Achievement_ID;

        public UnlockAchievementFlowFragment()
        {
            ObjectHandle = null;
        }
        
        public UnlockAchievementFlowFragment(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Searches by name under the shared ClassId, without checking that the object found is an
        /// UnlockAchievement.
        /// </summary>
        public UnlockAchievementFlowFragment(string aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Converts the reference without a not-found check, and then runs the class pass followed
        /// by the template pass.
        /// </summary>
        public UnlockAchievementFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UnlockAchievementFlowFragment(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UnlockAchievementFlowFragment(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Set only by the constructors; a parameterless instance keeps it null.
        /// </summary>
        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Goes through the static converter instead of ObjectHandle.Ref, unlike the template
        /// class.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
            }
        }
    }
    
    
    /// <summary>
    /// Template view of UpdateDrop data, combining one text member with two references to other
    /// repository objects.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class UpdateDrop : IUpdateDrop
    {
        public const ushort TemplateId = 59133;
        /// <summary>
        /// Pairs with UpdateDrop_DropId; the "s" prefix plus the field name ties each id to its
        /// instance field.
        /// </summary>
        public static Access.Base.TemplateMemberId sUpdateDrop_DropId;
        public static Access.Base.TemplateMemberId sUpdateDrop_CorrectUpdateProfile;
        public static Access.Base.TemplateMemberId sUpdateDrop_RepeatableIdHub;
        
        public string UpdateDrop_DropId;
        /// <summary>
        /// A reference to another object, stored in this class as a managed Reference.
        /// </summary>
        public Reference UpdateDrop_CorrectUpdateProfile;
        public Reference UpdateDrop_RepeatableIdHub;
        #region Definition of Layout
        /// <summary>
        /// With Pack = 1, DropId occupies bytes 0 to 3 and the first native reference starts at
        /// offset 4, with no padding after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public uint UpdateDrop_DropId;
            public Access.Interop.Native.Reference UpdateDrop_CorrectUpdateProfile;
            public Access.Interop.Native.Reference UpdateDrop_RepeatableIdHub;
        }
        #endregion
        
        public UpdateDrop()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// Id lookup that fills only the template fields; a failure reports the id in hex.
        /// </summary>
        public UpdateDrop(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateDrop(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateDrop(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateDrop(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public IDataObject ObjectHandle { get; private set; }
        
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return ObjectHandle.Ref;
            }
        }
        
        /// <summary>
        /// Rebinding replaces the handle and reloads all three fields from the new object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Requires a bound Instance; the reference fields are written back together with DropId in
        /// one call.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            Instance instance = ObjectHandle as Instance;
            if (instance == null)
                throw new ConstMemberException();
            instance.SetTemplateDataFromManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Reloads all three fields, overwriting local changes.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
    }
    
    /// <summary>
    /// UpdateDrop data plus the common flow fragment fields, copied once when the object is
    /// constructed.
    /// </summary>
    public class UpdateDropFlowFragment : IFlowFragment, IUpdateDrop
    {
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 59133;
        
        public List<Connection> Connections;
        public Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// These three fields must keep the same names as in UpdateDrop for the template pass to
        /// fill them.
        /// </summary>
        public string UpdateDrop_DropId;
        public Reference UpdateDrop_CorrectUpdateProfile;
        public Reference UpdateDrop_RepeatableIdHub;

        public UpdateDropFlowFragment()
        {
            ObjectHandle = null;
        }
        
        public UpdateDropFlowFragment(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateDropFlowFragment(string aName)
        {
            // Name lookup under the shared ClassId; the TemplateId is not consulted.
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateDropFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateDropFlowFragment(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateDropFlowFragment(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// There is no AttachTo here, so the binding cannot change after construction.
        /// </summary>
        public IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
            }
        }
    }
    
    
    /// <summary>
    /// Template view of UpdateProfile data: a signed category, a reference, a list of references,
    /// and three text members.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class UpdateProfile : IUpdateProfile
    {
        public const ushort TemplateId = 6976;
        public static Access.Base.TemplateMemberId sUpdateProfile_Category;
        public static Access.Base.TemplateMemberId sUpdateProfile_Person;
        public static Access.Base.TemplateMemberId sUpdateProfile_Text;
        public static Access.Base.TemplateMemberId sUpdateProfile_RemovesProfileUpdates;
        public static Access.Base.TemplateMemberId sUpdateProfile_DropText;
        /// <summary>
        /// The odd name stands as given; its static id and its instance field are paired by name
        /// like the others.
        /// </summary>
        public static Access.Base.TemplateMemberId sUpdateProfileGER_Text;
        
        /// <summary>
        /// Stored as sbyte, so only values from -128 to 127 fit.
        /// </summary>
        public sbyte UpdateProfile_Category;
        public Reference UpdateProfile_Person;
        public string UpdateProfile_Text;
        /// <summary>
        /// A list of references to other objects, matching the ListReference slot in Layout.
        /// </summary>
        public ListReference UpdateProfile_RemovesProfileUpdates;
        public string UpdateProfile_DropText;
        public string UpdateProfileGER_Text;
        #region Definition of Layout
        /// <summary>
        /// Because packing is 1, Category sits at offset 0 and Person starts at offset 1, with no
        /// padding after the single sbyte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public sbyte UpdateProfile_Category;
            public Access.Interop.Native.Reference UpdateProfile_Person;
            public uint UpdateProfile_Text;
            public Access.Interop.Native.ListReference UpdateProfile_RemovesProfileUpdates;
            public uint UpdateProfile_DropText;
            public uint UpdateProfileGER_Text;
        }
        #endregion
        
        public UpdateProfile()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// Fills all six template fields from the object found by id.
        /// </summary>
        public UpdateProfile(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateProfile(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateProfile(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateProfile(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public IDataObject ObjectHandle { get; private set; }
        
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return ObjectHandle.Ref;
            }
        }
        
        /// <summary>
        /// Rebinds and overwrites all six fields, including the reference list.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Writes all six fields in one call; the handle must be an Instance.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            Instance instance = ObjectHandle as Instance;
            if (instance == null)
                throw new ConstMemberException();
            instance.SetTemplateDataFromManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Reloads from the current binding, replacing any local edits.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
    }
    
    /// <summary>
    /// UpdateProfile data plus the common flow fragment fields, read once when the object is
    /// constructed.
    /// </summary>
    public class UpdateProfileFlowFragment : IFlowFragment, IUpdateProfile
    {
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 6976;
        
        public List<Connection> Connections;
        public Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// Same name and type as in UpdateProfile, so both classes read the same template member.
        /// </summary>
        public sbyte UpdateProfile_Category;
        public Reference UpdateProfile_Person;
        public string UpdateProfile_Text;
        public ListReference UpdateProfile_RemovesProfileUpdates;
        public string UpdateProfile_DropText;
        public string UpdateProfileGER_Text;

        public UpdateProfileFlowFragment()
        {
            ObjectHandle = null;
        }
        
        public UpdateProfileFlowFragment(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateProfileFlowFragment(string aName)
        {
            // Looks the object up by name within ClassId and then runs the two copy passes.
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateProfileFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateProfileFlowFragment(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public UpdateProfileFlowFragment(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get
            {
                // Each read converts the handle afresh.
                return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
            }
        }
    }
    
    
    /// <summary>
    /// Template view with three counter-related members. The members keep their ActionCounter_
    /// names even though the class is named Wait.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class Wait : IWait
    {
        public const ushort TemplateId = 17238;
        public static Access.Base.TemplateMemberId sActionCounter_NumberOfActions;
        public static Access.Base.TemplateMemberId sActionCounter_OnlyCountDatachunks;
        public static Access.Base.TemplateMemberId sActionCounter_ShowInUI;
        
        /// <summary>
        /// Unsigned 32-bit, matching the uint slot in Layout.
        /// </summary>
        public uint ActionCounter_NumberOfActions;
        /// <summary>
        /// A single byte, in this class and in its layout slot alike.
        /// </summary>
        public byte ActionCounter_OnlyCountDatachunks;
        public byte ActionCounter_ShowInUI;
        #region Definition of Layout
        /// <summary>
        /// With Pack = 1 the layout is 4 + 1 + 1 = 6 bytes: a uint at offset 0 and bytes at offsets
        /// 4 and 5.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public uint ActionCounter_NumberOfActions;
            public byte ActionCounter_OnlyCountDatachunks;
            public byte ActionCounter_ShowInUI;
        }
        #endregion
        
        /// <summary>
        /// Unbound until AttachTo; reading Ref before then throws NullReferenceException.
        /// </summary>
        public Wait()
        {
            ObjectHandle = null;
        }
        
        public Wait(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public Wait(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public Wait(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public Wait(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public IDataObject ObjectHandle { get; private set; }
        
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                return ObjectHandle.Ref;
            }
        }
        
        /// <summary>
        /// Replaces the binding and reloads all three counter fields.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Rejects an unbound wrapper and a handle that is not an Instance before writing anything.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            Instance instance = ObjectHandle as Instance;
            if (instance == null)
                throw new ConstMemberException();
            instance.SetTemplateDataFromManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        /// <summary>
        /// Reloads the three fields from the bound object.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
    }
    
    /// <summary>
    /// Wait data plus the common flow fragment fields, filled once in the constructor.
    /// </summary>
    public class WaitFlowFragment : IFlowFragment, IWait
    {
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 17238;
        
        public List<Connection> Connections;
        public Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// These fields mirror Wait's fields name for name, which is how the template pass fills
        /// them.
        /// </summary>
        public uint ActionCounter_NumberOfActions;
        public byte ActionCounter_OnlyCountDatachunks;
        public byte ActionCounter_ShowInUI;

        public WaitFlowFragment()
        {
            ObjectHandle = null;
        }
        
        public WaitFlowFragment(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public WaitFlowFragment(string aName)
        {
            // Name lookup under the shared ClassId, with no check of the template.
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public WaitFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public WaitFlowFragment(Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public WaitFlowFragment(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
        }
        
        public IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get
            {
                // Converts the current handle each time the property is read.
                return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
            }
        }
    }
}
