/*
 * Wraps repository objects as managed classes whose public fields mirror the members stored on
 * each object. Each wrapper keeps an IDataObject in ObjectHandle. It gets that handle from an
 * object id, from a name looked up under its ClassId where the class has one, from either kind of
 * Reference, or directly. On binding it copies class data, template data, or both (class first)
 * into its fields. Where WriteToRepository exists, field edits stay local until it sends them
 * back, and it needs the handle to be an Instance; ReadFromRepository copies the stored values in
 * again. Each Layout struct gives a packed sequential native shape for the stored members, paired
 * with one static member id field per member.
 */
using Access;
using Access.Base;
using Access.Draft;
using Access.Interop.Native;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Convert = Access.Interop.Convert;

namespace Elravo {
#region RemainingWaitCount

    /// <summary>
    /// Binds to an object through its template data only: each binding constructor, AttachTo and
    /// ReadFromRepository fill NumberOfActions and WaitNode from the template path, and
    /// WriteToRepository sends them back the same way. TemplateId here has the same value as in
    /// RemainingWaitCountFlowFragment, which reads these two template members alongside class data.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class RemainingWaitCount : IRemainingWaitCount {

        public const ushort TemplateId = 58438;

        /// <summary>
        /// Leaves the wrapper unbound. Until AttachTo runs, ReadFromRepository and
        /// WriteToRepository throw RepositoryException, and Ref throws because it reads Ref from a
        /// null handle.
        /// </summary>
        public RemainingWaitCount() {
            ObjectHandle = null;
        }

        /// <summary>
        /// Looks the object up by numeric id. The null result is turned into an exception before
        /// any copy, so the fields are never filled from a missing object.
        /// </summary>
        public RemainingWaitCount(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                // The id is printed as uppercase hex; for example, id 58 gives the message "Object
                // 0x3A could not be found."
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            // Fills the public fields from the bound object's template data, so a newly built
            // wrapper already holds the stored values.
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCount>(this);
        }

        /// <summary>
        /// Binds through a native reference. Unlike the id constructor, nothing checks the
        /// converted handle for null before the copy.
        /// </summary>
        public RemainingWaitCount(Access.Interop.Native.Reference aReference) {
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCount>(this);
        }

        /// <summary>
        /// Takes the object that the managed reference resolves to through ToObject, then copies
        /// its template data.
        /// </summary>
        public RemainingWaitCount(Access.Base.Reference aReference) {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCount>(this);
        }

        /// <summary>
        /// Wraps a data object the caller already holds, with no repository lookup at all.
        /// </summary>
        public RemainingWaitCount(IDataObject aObject) {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCount>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            // Only code inside the class can rebind the handle; the constructors and AttachTo are
            // its only writers.
            private set; 
        }

        /// <summary>
        /// Reads the reference straight from the current handle, so after AttachTo it reflects the
        /// newly attached object.
        /// </summary>
        public Access.Interop.Native.Reference Ref {
            get {
                return ObjectHandle.Ref;
            }
        }

        // internal use only
        public void AttachTo(Access.Interop.Native.Reference aReference) {
            // Rebinds an existing wrapper to another object and copies that object's template data
            // in at once; values assigned to the fields beforehand are not written back first.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCount>(this);
        }

        public void WriteToRepository() {
            // Checking for null before the cast matters: a null handle would also fail the
            // Instance cast, and this order reports it as RepositoryException instead of
            // ConstMemberException.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Only an Instance accepts writes. `as` yields null for any other IDataObject kind,
            // and the next check turns that into ConstMemberException.
            Instance instance = ObjectHandle as Instance;

            if (instance == null) {
                throw new ConstMemberException();
            }

            // Sends the current field values back along the template path, the reverse of the copy
            // done on binding.
            instance.SetTemplateDataFromManaged<RemainingWaitCount>(this);
        }

        public void ReadFromRepository() {
            // Re-reads works on any bound IDataObject, not only an Instance, so read-only objects
            // can still be refreshed here.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Overwrites the fields with the stored values, replacing local edits that
            // WriteToRepository has not sent.
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCount>(this);
        }

        /// <summary>
        /// Pack = 1 places members back to back with no padding: NumberOfActions fills bytes 0 to 3
        /// and WaitNode starts at byte 4, whatever alignment the Reference would otherwise get.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout {
            // template member
            public uint RemainingWaitCount_NumberOfActions;
            // template reference
            public Access.Interop.Native.Reference RemainingWaitCount_WaitNode;
        }

        // template member
        public static TemplateMemberId sRemainingWaitCount_NumberOfActions;
        // template reference
        public static TemplateMemberId sRemainingWaitCount_WaitNode;

        // template member
        public uint RemainingWaitCount_NumberOfActions;
        // template reference
        public Access.Base.Reference RemainingWaitCount_WaitNode;

    } // RemainingWaitCount
#endregion RemainingWaitCount

#region RemainingWaitCountFlowFragment

    /// <summary>
    /// Reads one object's class data and template data into a single wrapper. Each binding
    /// constructor copies the class members, Connections through Color, before the template
    /// members. There is no AttachTo, ReadFromRepository, WriteToRepository or Layout here, so this
    /// class has no call to re-read the fields or write them back.
    /// </summary>
    public class RemainingWaitCountFlowFragment : IFlowFragment, IRemainingWaitCount {

        /// <summary>
        /// ClassId has the same value as in ToolEventFlowFragment, so both name constructors send
        /// the same GetObjectByName query for a given name. TemplateId matches RemainingWaitCount.
        /// </summary>
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 58438;

        /// <summary>
        /// Unbound wrapper: reading Ref then hands a null handle to Convert.DataObjectToReference.
        /// </summary>
        public RemainingWaitCountFlowFragment() {
            ObjectHandle = null;
        }

        /// <summary>
        /// Same id lookup and null check as the template-only wrappers, followed by two copies
        /// instead of one.
        /// </summary>
        public RemainingWaitCountFlowFragment(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            // Class data goes in first and template data second. Both calls fill separate groups
            // of fields on this same instance.
            ObjectHandle.CopyClassDataToManaged<RemainingWaitCountFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCountFlowFragment>(this);
        }

        /// <summary>
        /// Finds the object by name within ClassId. A failed lookup reports the name as given; for
        /// example, "Start" gives "Object Start could not be found."
        /// </summary>
        public RemainingWaitCountFlowFragment(string aName) {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null) {
                throw new Exception($"Object {aName} could not be found.");
            }

            ObjectHandle.CopyClassDataToManaged<RemainingWaitCountFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCountFlowFragment>(this);
        }

        /// <summary>
        /// Converts the native reference to a handle, with no null check before the two copies.
        /// </summary>
        public RemainingWaitCountFlowFragment(Access.Interop.Native.Reference aReference) {
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<RemainingWaitCountFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCountFlowFragment>(this);
        }

        /// <summary>
        /// Uses the object that the managed reference resolves to through ToObject.
        /// </summary>
        public RemainingWaitCountFlowFragment(Access.Base.Reference aReference) {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<RemainingWaitCountFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCountFlowFragment>(this);
        }

        /// <summary>
        /// Wraps the given data object directly and fills both field groups from it.
        /// </summary>
        public RemainingWaitCountFlowFragment(IDataObject aObject) {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<RemainingWaitCountFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<RemainingWaitCountFlowFragment>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Builds the reference by converting the handle with
                // Convert.DataObjectToReference, rather than reading the handle's Ref property as
                // the single-part wrappers do.
                return Convert.DataObjectToReference(ObjectHandle);
            }
        }

        // class member
        public List<Access.Draft.Connection> Connections;
        // class member
        public Access.Base.Reference Parent;
        // class member
        public Access.Base.ListReference Children;
        // class member
        public Access.Base.ListReference Attachments;
        // class member
        public Access.Base.Reference Image;
        // class member
        public string Name;
        // class member
        public string TechnicalName;
        // class member
        public string Description;
        // class member
        public Byte4 Color;
        // template member
        public uint RemainingWaitCount_NumberOfActions;
        // template reference
        public Access.Base.Reference RemainingWaitCount_WaitNode;

    } // RemainingWaitCountFlowFragment
#endregion RemainingWaitCountFlowFragment

#region SetFlag

    /// <summary>
    /// Template-only wrapper with no Layout, no member ids and no data fields of its own. It binds,
    /// reads and writes through the same template calls as the other template wrappers.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class SetFlag : ISetFlag {

        public const ushort TemplateId = 36432;

        /// <summary>
        /// Unbound until AttachTo. Both repository methods throw RepositoryException while the
        /// handle is null.
        /// </summary>
        public SetFlag() {
            ObjectHandle = null;
        }

        /// <summary>
        /// Fails fast on an unknown id; for example, id 4096 gives "Object 0x1000 could not be
        /// found."
        /// </summary>
        public SetFlag(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            ObjectHandle.CopyTemplateDataToManaged<SetFlag>(this);
        }

        /// <summary>
        /// Binds from a native reference, with no null check on the converted handle.
        /// </summary>
        public SetFlag(Access.Interop.Native.Reference aReference) {
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<SetFlag>(this);
        }

        /// <summary>
        /// Binds to the object behind the managed reference's ToObject.
        /// </summary>
        public SetFlag(Access.Base.Reference aReference) {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<SetFlag>(this);
        }

        /// <summary>
        /// Uses the supplied data object as the handle, with no lookup.
        /// </summary>
        public SetFlag(IDataObject aObject) {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<SetFlag>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Dereferences the handle, so it throws on an unbound wrapper.
                return ObjectHandle.Ref;
            }
        }

        // internal use only
        public void AttachTo(Access.Interop.Native.Reference aReference) {
            // Rebinding replaces the handle and copies from the new object right away; nothing is
            // written to the old one.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<SetFlag>(this);
        }

        public void WriteToRepository() {
            // The null check precedes the cast so that an unbound wrapper reports
            // RepositoryException, not ConstMemberException.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Writable only when the handle is an Instance; any other IDataObject makes the cast
            // return null.
            Instance instance = ObjectHandle as Instance;

            if (instance == null) {
                throw new ConstMemberException();
            }

            // Writes through the template path, mirroring the template copy done on binding.
            instance.SetTemplateDataFromManaged<SetFlag>(this);
        }

        public void ReadFromRepository() {
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Copies template data in again for the bound object.
            ObjectHandle.CopyTemplateDataToManaged<SetFlag>(this);
        }
    } // SetFlag
#endregion SetFlag

#region Spot

    /// <summary>
    /// Wrapper that uses only class data: constructors, AttachTo, ReadFromRepository and
    /// WriteToRepository all go through the class data path, never template data. Besides id and
    /// reference binding, it can be found by name within its ClassId.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class Spot : ISpot {

        public const ushort ClassId = 65369;

        /// <summary>
        /// Leaves the handle null. Ref would throw, and the repository methods raise
        /// RepositoryException.
        /// </summary>
        public Spot() {
            ObjectHandle = null;
        }

        public Spot(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                // The id appears in hex in the message; for example, id 255 gives "Object 0xFF
                // could not be found."
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            ObjectHandle.CopyClassDataToManaged<Spot>(this);
        }

        public Spot(string aName) {
            // The name search is limited to this ClassId, so an object of another class with the
            // same name is not matched by this call.
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null) {
                throw new Exception($"Object {aName} could not be found.");
            }

            // Fills position, style, outline and state fields from the object's class data.
            ObjectHandle.CopyClassDataToManaged<Spot>(this);
        }

        public Spot(Access.Interop.Native.Reference aReference) {
            // The converted handle is used without a null check.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<Spot>(this);
        }

        public Spot(Access.Base.Reference aReference) {
            // Binds to the object behind the managed reference.
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<Spot>(this);
        }

        public Spot(IDataObject aObject) {
            // Takes the caller's handle as is.
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<Spot>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Throws when no object is bound, since it dereferences the handle.
                return ObjectHandle.Ref;
            }
        }

        // internal use only
        public void AttachTo(Access.Interop.Native.Reference aReference) {
            // Rebinds and immediately reloads every class member from the new object; earlier
            // edits are not written back first.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<Spot>(this);
        }

        public void WriteToRepository() {
            // Rejects an unbound wrapper before the cast, so the error is RepositoryException.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Only an Instance handle can be written; other IDataObject kinds lead to
            // ConstMemberException below.
            Instance instance = ObjectHandle as Instance;

            if (instance == null) {
                throw new ConstMemberException();
            }

            // Sends all class fields back, the inverse of CopyClassDataToManaged.
            instance.SetClassDataFromManaged<Spot>(this);
        }

        public void ReadFromRepository() {
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Reloads the class data and replaces any unsaved field edits.
            ObjectHandle.CopyClassDataToManaged<Spot>(this);
        }

        /// <summary>
        /// Packed with no padding. After the two references: Name, TechnicalName and Description
        /// take 12 bytes as uint slots (their managed fields are strings), then Color 4, the three
        /// floats 12, the four style bytes 4, DisplayNameColor and OutlineColor 8, and the last
        /// four bytes 4, giving 44 bytes in all. Each color is four inline bytes because of
        /// ByValArray with SizeConst = 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout {
            // class member
            public Access.Interop.Native.Reference Parent;
            // class member
            public Access.Interop.Native.Reference Image;
            // class member
            public uint Name;
            // class member
            public uint TechnicalName;
            // class member
            public uint Description;
            // class member
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] Color;
            // class member
            public float PositionX;
            // class member
            public float PositionY;
            // class member
            public float ZIndex;
            // class member
            public byte ShowDisplayName;
            // class member
            public byte DropShadow;
            // class member
            public byte StyleType;
            // class member
            public byte StyleSize;
            // class member
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] DisplayNameColor;
            // class member
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] OutlineColor;
            // class member
            public byte OutlineSize;
            // class member
            public byte OutlineStyle;
            // class member
            public byte Visible;
            // class member
            public byte Locked;
        }

        // class member
        public static ClassMemberId sParent;
        // class member
        public static ClassMemberId sImage;
        // class member
        public static ClassMemberId sName;
        // class member
        public static ClassMemberId sTechnicalName;
        // class member
        public static ClassMemberId sDescription;
        // class member
        public static ClassMemberId sColor;
        // class member
        public static ClassMemberId sPositionX;
        // class member
        public static ClassMemberId sPositionY;
        // class member
        public static ClassMemberId sZIndex;
        // class member
        public static ClassMemberId sShowDisplayName;
        // class member
        public static ClassMemberId sDropShadow;
        // class member
        public static ClassMemberId sStyleType;
        // class member
        public static ClassMemberId sStyleSize;
        // class member
        public static ClassMemberId sDisplayNameColor;
        // class member
        public static ClassMemberId sOutlineColor;
        // class member
        public static ClassMemberId sOutlineSize;
        // class member
        public static ClassMemberId sOutlineStyle;
        // class member
        public static ClassMemberId sVisible;
        // class member
        public static ClassMemberId sLocked;

        // class member
        public Access.Base.Reference Parent;
        // class member
        public Access.Base.Reference Image;
        // class member
        public string Name;
        // class member
        public string TechnicalName;
        // class member
        public string Description;
        // class member
        public Byte4 Color;
        // class member
        public float PositionX;
        // class member
        public float PositionY;
        // class member
        public float ZIndex;
        // class member
        public byte ShowDisplayName;
        // class member
        public byte DropShadow;
        // class member
        public byte StyleType;
        // class member
        public byte StyleSize;
        // class member
        public Byte4 DisplayNameColor;
        // class member
        public Byte4 OutlineColor;
        // class member
        public byte OutlineSize;
        // class member
        public byte OutlineStyle;
        // class member
        public byte Visible;
        // class member
        public byte Locked;

    } // Spot
#endregion Spot

#region StartEndingFlow

    /// <summary>
    /// Template-only wrapper whose single stored member is a reference, EndingFlow. Binding,
    /// reading and writing all use the template path.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class StartEndingFlow : IStartEndingFlow {

        public const ushort TemplateId = 56150;

        /// <summary>
        /// Unbound; the repository methods throw RepositoryException and Ref throws until AttachTo
        /// binds it.
        /// </summary>
        public StartEndingFlow() {
            ObjectHandle = null;
        }

        /// <summary>
        /// Turns a missing id into an exception before copying the template data.
        /// </summary>
        public StartEndingFlow(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            ObjectHandle.CopyTemplateDataToManaged<StartEndingFlow>(this);
        }

        /// <summary>
        /// Binds from a native reference without checking the converted handle.
        /// </summary>
        public StartEndingFlow(Access.Interop.Native.Reference aReference) {
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<StartEndingFlow>(this);
        }

        /// <summary>
        /// Binds to the object behind the managed reference's ToObject.
        /// </summary>
        public StartEndingFlow(Access.Base.Reference aReference) {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<StartEndingFlow>(this);
        }

        /// <summary>
        /// Wraps the supplied handle directly.
        /// </summary>
        public StartEndingFlow(IDataObject aObject) {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<StartEndingFlow>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Valid only while a handle is bound.
                return ObjectHandle.Ref;
            }
        }

        // internal use only
        public void AttachTo(Access.Interop.Native.Reference aReference) {
            // Rebinds and reloads EndingFlow from the new object without writing to the previous
            // one.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<StartEndingFlow>(this);
        }

        public void WriteToRepository() {
            // An unbound wrapper fails here with RepositoryException before the cast is attempted.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // A handle that is not an Instance cannot be written and is reported as
            // ConstMemberException.
            Instance instance = ObjectHandle as Instance;

            if (instance == null) {
                throw new ConstMemberException();
            }

            // Sends EndingFlow back along the template path.
            instance.SetTemplateDataFromManaged<StartEndingFlow>(this);
        }

        public void ReadFromRepository() {
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Reloads EndingFlow, dropping an unsent change to it.
            ObjectHandle.CopyTemplateDataToManaged<StartEndingFlow>(this);
        }

        /// <summary>
        /// With a single member, the packed layout is just one native Reference, so Pack = 1
        /// changes nothing here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout {
            // template reference
            public Access.Interop.Native.Reference StartEndingFlow_EndingFlow;
        }

        // template reference
        public static TemplateMemberId sStartEndingFlow_EndingFlow;

        // template reference
        public Access.Base.Reference StartEndingFlow_EndingFlow;

    } // StartEndingFlow
#endregion StartEndingFlow

#region TextObject

    /// <summary>
    /// Wrapper that uses only class data, for an object with a parent, children, names, text and a
    /// color. It can be located by id, by name within ClassId, or from a reference. Every read and
    /// write goes through the class data path.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class TextObject : ITextObject {

        public const ushort ClassId = 65495;

        /// <summary>
        /// Unbound until AttachTo; the repository methods throw RepositoryException meanwhile.
        /// </summary>
        public TextObject() {
            ObjectHandle = null;
        }

        /// <summary>
        /// Throws with the id in hex when the lookup returns null.
        /// </summary>
        public TextObject(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            ObjectHandle.CopyClassDataToManaged<TextObject>(this);
        }

        public TextObject(string aName) {
            // Looks the name up only under this ClassId.
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null) {
                throw new Exception($"Object {aName} could not be found.");
            }

            // Copies Parent, Children, the text fields and Color in from the found object.
            ObjectHandle.CopyClassDataToManaged<TextObject>(this);
        }

        public TextObject(Access.Interop.Native.Reference aReference) {
            // No null check follows the reference conversion.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<TextObject>(this);
        }

        public TextObject(Access.Base.Reference aReference) {
            // Uses the object the managed reference resolves to.
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<TextObject>(this);
        }

        public TextObject(IDataObject aObject) {
            // Uses the supplied handle without a lookup.
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<TextObject>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Throws on an unbound wrapper, since the handle is dereferenced.
                return ObjectHandle.Ref;
            }
        }

        // internal use only
        public void AttachTo(Access.Interop.Native.Reference aReference) {
            // Rebinds and reloads every class member; the old object is not updated.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<TextObject>(this);
        }

        public void WriteToRepository() {
            // Null is checked first so that an unbound wrapper gives RepositoryException, not
            // ConstMemberException.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Writing needs an Instance handle; other kinds fail the cast.
            Instance instance = ObjectHandle as Instance;

            if (instance == null) {
                throw new ConstMemberException();
            }

            // Writes all six class fields back through the class data path.
            instance.SetClassDataFromManaged<TextObject>(this);
        }

        public void ReadFromRepository() {
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Replaces the fields with the stored class data.
            ObjectHandle.CopyClassDataToManaged<TextObject>(this);
        }

        /// <summary>
        /// After the Parent and Children references, Name, TechnicalName and Text are three
        /// back-to-back uint slots (12 bytes), followed by 4 color bytes. The managed fields hold
        /// these as strings and a Byte4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout {
            // class member
            public Access.Interop.Native.Reference Parent;
            // class member
            public Access.Interop.Native.ListReference Children;
            // class member
            public uint Name;
            // class member
            public uint TechnicalName;
            // class member
            public uint Text;
            // class member
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] Color;
        }

        // class member
        public static ClassMemberId sParent;
        // class member
        public static ClassMemberId sChildren;
        // class member
        public static ClassMemberId sName;
        // class member
        public static ClassMemberId sTechnicalName;
        // class member
        public static ClassMemberId sText;
        // class member
        public static ClassMemberId sColor;

        // class member
        public Access.Base.Reference Parent;
        // class member
        public Access.Base.ListReference Children;
        // class member
        public string Name;
        // class member
        public string TechnicalName;
        // class member
        public string Text;
        // class member
        public Byte4 Color;

    } // TextObject
#endregion TextObject

#region ToolEvent

    /// <summary>
    /// Template-only wrapper with an Event value and a ToolId. ToolId is a uint slot in Layout but
    /// a string field on the managed side; Event is a signed byte in both.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class ToolEvent : IToolEvent {

        public const ushort TemplateId = 29730;

        /// <summary>
        /// Unbound; Ref and the repository methods fail until a handle is attached.
        /// </summary>
        public ToolEvent() {
            ObjectHandle = null;
        }

        /// <summary>
        /// A missing id is reported in hex before any copy.
        /// </summary>
        public ToolEvent(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            ObjectHandle.CopyTemplateDataToManaged<ToolEvent>(this);
        }

        /// <summary>
        /// Binds from a native reference with no null check.
        /// </summary>
        public ToolEvent(Access.Interop.Native.Reference aReference) {
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<ToolEvent>(this);
        }

        /// <summary>
        /// Binds to the object behind the managed reference.
        /// </summary>
        public ToolEvent(Access.Base.Reference aReference) {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<ToolEvent>(this);
        }

        /// <summary>
        /// Uses the given handle directly.
        /// </summary>
        public ToolEvent(IDataObject aObject) {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<ToolEvent>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Throws when no handle is bound.
                return ObjectHandle.Ref;
            }
        }

        // internal use only
        public void AttachTo(Access.Interop.Native.Reference aReference) {
            // Rebinds and reloads Event and ToolId from the new object.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<ToolEvent>(this);
        }

        public void WriteToRepository() {
            // An unbound wrapper is rejected with RepositoryException before the cast.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Only an Instance handle accepts template writes.
            Instance instance = ObjectHandle as Instance;

            if (instance == null) {
                throw new ConstMemberException();
            }

            // Sends Event and ToolId back through the template path.
            instance.SetTemplateDataFromManaged<ToolEvent>(this);
        }

        public void ReadFromRepository() {
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Reloads both template fields, replacing unsent edits.
            ObjectHandle.CopyTemplateDataToManaged<ToolEvent>(this);
        }

        /// <summary>
        /// Pack = 1 puts the uint ToolId at byte 1, straight after the one-byte Event, so the
        /// struct takes 5 bytes instead of the 8 it would take with default 4-byte alignment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout {
            // template member
            public sbyte ToolEvent_Event;
            // template member
            public uint ToolEvent_ToolId;
        }

        // template member
        public static TemplateMemberId sToolEvent_Event;
        // template member
        public static TemplateMemberId sToolEvent_ToolId;

        // template member
        public sbyte ToolEvent_Event;
        // template member
        public string ToolEvent_ToolId;

    } // ToolEvent
#endregion ToolEvent

#region ToolEventFlowFragment

    /// <summary>
    /// Reads class data and ToolEvent template data from one object into a single wrapper, class
    /// members first. Like RemainingWaitCountFlowFragment, it has no AttachTo, no repository read
    /// or write, and no Layout.
    /// </summary>
    public class ToolEventFlowFragment : IFlowFragment, IToolEvent {

        /// <summary>
        /// The name constructor passes only ClassId, which has the same value as in
        /// RemainingWaitCountFlowFragment, so TemplateId plays no part in which object a name
        /// lookup finds.
        /// </summary>
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 29730;

        /// <summary>
        /// Unbound; Ref then converts a null handle.
        /// </summary>
        public ToolEventFlowFragment() {
            ObjectHandle = null;
        }

        /// <summary>
        /// Looks up by id and throws with the id in hex when nothing is found.
        /// </summary>
        public ToolEventFlowFragment(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            // Class data is copied before template data on each binding path.
            ObjectHandle.CopyClassDataToManaged<ToolEventFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<ToolEventFlowFragment>(this);
        }

        public ToolEventFlowFragment(string aName) {
            // Searches by name under ClassId only.
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null) {
                throw new Exception($"Object {aName} could not be found.");
            }

            ObjectHandle.CopyClassDataToManaged<ToolEventFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<ToolEventFlowFragment>(this);
        }

        /// <summary>
        /// The converted handle is used without a null check.
        /// </summary>
        public ToolEventFlowFragment(Access.Interop.Native.Reference aReference) {
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<ToolEventFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<ToolEventFlowFragment>(this);
        }

        /// <summary>
        /// Binds to the object behind the managed reference and copies both field groups.
        /// </summary>
        public ToolEventFlowFragment(Access.Base.Reference aReference) {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<ToolEventFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<ToolEventFlowFragment>(this);
        }

        /// <summary>
        /// Wraps the supplied handle and fills both field groups from it.
        /// </summary>
        public ToolEventFlowFragment(IDataObject aObject) {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<ToolEventFlowFragment>(this);
            ObjectHandle.CopyTemplateDataToManaged<ToolEventFlowFragment>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Converts the handle into a reference instead of reading a Ref property from it.
                return Convert.DataObjectToReference(ObjectHandle);
            }
        }

        // class member
        public List<Access.Draft.Connection> Connections;
        // class member
        public Access.Base.Reference Parent;
        // class member
        public Access.Base.ListReference Children;
        // class member
        public Access.Base.ListReference Attachments;
        // class member
        public Access.Base.Reference Image;
        // class member
        public string Name;
        // class member
        public string TechnicalName;
        // class member
        public string Description;
        // class member
        public Byte4 Color;
        // template member
        public sbyte ToolEvent_Event;
        // template member
        public string ToolEvent_ToolId;

    } // ToolEventFlowFragment
#endregion ToolEventFlowFragment

#region ToolUnlocked

    /// <summary>
    /// Template-only wrapper with a single ToolId member, stored as a uint slot in Layout and
    /// exposed as a string field.
    /// </summary>
    [Access.Interop.GenerateMemberIds]
    public class ToolUnlocked : IToolUnlocked {

        public const ushort TemplateId = 63501;

        /// <summary>
        /// Unbound until AttachTo; the repository methods throw RepositoryException while the
        /// handle is null.
        /// </summary>
        public ToolUnlocked() {
            ObjectHandle = null;
        }

        /// <summary>
        /// Throws with the id in hex if the lookup returns null.
        /// </summary>
        public ToolUnlocked(uint aObjectId) {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null) {
                throw new Exception($"Object 0x{aObjectId:X} could not be found.");
            }

            ObjectHandle.CopyTemplateDataToManaged<ToolUnlocked>(this);
        }

        /// <summary>
        /// Binds from a native reference without checking the result.
        /// </summary>
        public ToolUnlocked(Access.Interop.Native.Reference aReference) {
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<ToolUnlocked>(this);
        }

        /// <summary>
        /// Uses the object behind the managed reference.
        /// </summary>
        public ToolUnlocked(Access.Base.Reference aReference) {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged<ToolUnlocked>(this);
        }

        /// <summary>
        /// Takes the supplied handle as is.
        /// </summary>
        public ToolUnlocked(IDataObject aObject) {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged<ToolUnlocked>(this);
        }

        // Wrapper to native pointer
        public IDataObject ObjectHandle { 
            get; 
            private set; 
        }

        public Access.Interop.Native.Reference Ref {
            get {
                // Dereferences the handle, so an unbound wrapper throws here.
                return ObjectHandle.Ref;
            }
        }

        // internal use only
        public void AttachTo(Access.Interop.Native.Reference aReference) {
            // Rebinds and reloads ToolId from the newly attached object.
            ObjectHandle = Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged<ToolUnlocked>(this);
        }

        public void WriteToRepository() {
            // The null check comes before the cast so that an unbound wrapper reports
            // RepositoryException.
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Only an Instance accepts writes; anything else ends in ConstMemberException.
            Instance instance = ObjectHandle as Instance;

            if (instance == null) {
                throw new ConstMemberException();
            }

            // Writes ToolId back through the template path.
            instance.SetTemplateDataFromManaged<ToolUnlocked>(this);
        }

        public void ReadFromRepository() {
            if (ObjectHandle == null) {
                throw new RepositoryException("The object is not bound to the repository.");
            }

            // Reloads ToolId, replacing a value that was not written.
            ObjectHandle.CopyTemplateDataToManaged<ToolUnlocked>(this);
        }

        /// <summary>
        /// A single uint member, so the packed layout is 4 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout {
            // template member
            public uint ToolUnlocked_ToolId;
        }

        // template member
        public static TemplateMemberId sToolUnlocked_ToolId;

        // template member
        public string ToolUnlocked_ToolId;

    } // ToolUnlocked
#endregion ToolUnlocked
} // Elravo
