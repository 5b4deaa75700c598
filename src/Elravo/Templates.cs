namespace Elravo {
    
    
    /// <summary>
    /// Template access class for elravo:draft objects with template AtClockTime.
    /// </summary>
    [global::Access.Interop.GenerateMemberIdsAttribute()]
    public class AtClockTime : IAtClockTime {

        /// <summary>
        /// The same template id appears in AtClockTimeFlowFragment, and the two must stay equal.
        /// </summary>
        public const System.UInt16 TemplateId = 13300;

        /// <summary>
        /// The static member ids go with the instance fields of the same name. Renaming one of a
        /// pair breaks the match by name.
        /// </summary>
        public static global::Access.Base.TemplateMemberId sAtClockTime_Hours;
        /// <summary>
        /// Defines the value of the «byte 8» property 'Hours'.
        /// </summary>
        public byte AtClockTime_Hours;

        public static global::Access.Base.TemplateMemberId sAtClockTime_Minutes;
        /// <summary>
        /// Defines the value of the «byte 8» property 'Minutes'.
        /// </summary>
        /// <remarks>
        ///AtClockTime_Minutes.
        ///</remarks>
        public byte AtClockTime_Minutes;

        public static global::Access.Base.TemplateMemberId sAtClockTime_EnumValue;
        /// <summary>
        /// Defines the value of the «byte 8» property 'Enum Value'.
        /// Select the time of day to feature in the output before the text and to
        /// trigger the timer.
        /// </summary>
        public sbyte AtClockTime_EnumValue;

        /// <summary>
        /// Initializes a new access object that is not bound to the repository.
        /// </summary>
        /// <remarks>
        /// New objects need to be bound to the repository manually by using AttachTo() method.
        /// </remarks>
        public AtClockTime() {
            // The wrapper starts unbound. Ref, WriteToRepository and ReadFromRepository stay
            // unusable until AttachTo sets a handle.
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw object id, specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// 
        /// Attention: Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </remarks>
        public AtClockTime(System.UInt32 aObjectId) {
            // GetObject can return null for an unknown id. The check right after turns that into
            // an exception, so a wrapper built this way always has a handle.
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            // The flags take in public and non-public instance members. The static
            // TemplateMemberId fields are left out, so only the per-object values are filled.
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public AtClockTime(global::Access.Interop.Native.Reference aReference) {
            // There is no null check here, unlike the id constructor. If the conversion yields
            // null, the copy on the next line fails instead of throwing the "could not be found"
            // message.
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public AtClockTime(global::Access.Base.Reference aReference) {
            // ToObject is used without a null check, so an unresolved reference fails on the copy
            // below.
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native Draft object.
        /// </summary>
        public AtClockTime(global::Access.Base.IDataObject aObject) {
            // The handle is used at once, so passing null throws on the next line.
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Converts the internal data to a native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                // If the wrapper is unbound, ObjectHandle is null and this getter throws.
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Attaches the access object to a native reference.
        /// </summary>
        public void AttachTo(global::Access.Interop.Native.Reference aReference) {
            // Rebinding replaces the handle and overwrites every template field from the new
            // object, so any unsaved managed edits are lost.
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Writes the accees object data into the repository.
        /// </summary>
        /// <remarks>
        /// Exception to this rule is that properties flagged as [read-only] in managed access are normally ignored.
        /// </remarks>
        public void WriteToRepository() {
            // An unbound object, as made by the parameterless constructor, has no repository
            // target, so the write fails here before anything is written.
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // Only an Instance can be written. A data object that is not an Instance is treated as
            // constant and is turned away with ConstMemberException instead of being written.
            global::Access.Base.Instance instance = (this.ObjectHandle as global::Access.Base.Instance);
            if ((instance == null)) {
                throw new global::Access.Base.ConstMemberException();
            }
            instance.SetTemplateDataFromManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Reads the data from the repository into the access object.
        /// </summary>
        public void ReadFromRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // This reloads the fields and discards any managed changes not yet written.
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The memory layout of the class AtClockTime.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout {

            public System.Byte AtClockTime_Hours;

            public System.Byte AtClockTime_Minutes;

            /// <summary>
            /// Hours and Minutes are unsigned bytes but the enum value is signed, so a negative
            /// enum value can be stored. The managed field AtClockTime_EnumValue is sbyte for the
            /// same reason; keep the two in step.
            /// </summary>
            public System.SByte AtClockTime_EnumValue;
        }
    }


    /// <summary>
    /// elravo:draft FlowFragment object with type AtClockTime.
    /// </summary>
    public class AtClockTimeFlowFragment : IFlowFragment, IAtClockTime {

        /// <summary>
        /// Id to identify the class FlowFragment.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 ClassId = 65521;

        /// <summary>
        /// Id to identify the template AtClockTime.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 TemplateId = 13300;

        /// <summary>
        /// The list is populated by native elravo interface.
        /// Do not touch the content!
        /// </summary>
        public System.Collections.Generic.List<global::Access.Draft.Connection> Connections;

        /// <summary>
        /// By native interface defined reference to parent object of type IFlowPartBase.
        /// </summary>
        public global::Access.Base.Reference Parent;

        /// <summary>
        /// By native interface defined reference to list of child objects refering to IFlowObject.
        /// </summary>
        public global::Access.Base.ListReference Children;

        /// <summary>
        /// By native interface defined reference to list of background images.
        /// </summary>
        public global::Access.Base.ListReference Attachments;

        /// <summary>
        /// Reference to the image resource of the element.
        /// </summary>
        public global::Access.Base.Reference Image;

        /// <summary>
        /// Defines the value of the «string» property 'Name'.
        /// </summary>
        /// <remarks>
        ///Name of the object. Does not have to be unique.
        ///</remarks>
        public string Name;

        /// <summary>
        /// Defines the value of the «string» property 'TechnicalName'.
        /// </summary>
        /// <remarks>
        ///OldName_TechnicalName.
        ///</remarks>
        public string TechnicalName;

        /// <summary>
        /// Defines the value of the «string» property 'Description'.
        /// </summary>
        public string Description;

        /// <summary>
        /// Defines the value of the «Byte4» property 'Color'.
        /// Choose a color which helps you to identify your objects!
        /// </summary>
        public global::Access.Base.Byte4 Color;

        /// <summary>
        /// Defines the value of the «byte 8» property 'Hours'.
        /// </summary>
        public byte AtClockTime_Hours;

        /// <summary>
        /// Defines the value of the «byte 8» property 'Minutes'.
        /// </summary>
        /// <remarks>
        ///AtClockTime_Minutes.
        ///</remarks>
        public byte AtClockTime_Minutes;

        /// <summary>
        /// Defines the value of the «byte 8» property 'Enum Value'.
        /// Select the time of day to feature in the output before the text and to
        /// trigger the timer.
        /// </summary>
        public sbyte AtClockTime_EnumValue;

        /// <summary>
        /// Initializes a new access object without a data object.
        /// This may be intended to wrap a data object at a later time.
        /// </summary>
        public AtClockTimeFlowFragment() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw elravo:draft object id.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        /// <Warning>
        /// Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </Warning>>
        public AtClockTimeFlowFragment(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            // The class data (Name, Parent, Connections and so on) is copied first and the
            // template fields second. Both calls target the same instance, which holds both sets
            // of fields.
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using its technical name.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        public AtClockTimeFlowFragment(string aName) {
            // The lookup is limited to ClassId 65521, so a name that belongs to an object of
            // another class is not found here.
            this.ObjectHandle = global::Access.Repository.GetObjectByName(AtClockTimeFlowFragment.ClassId, aName);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference.
        /// </summary>
        public AtClockTimeFlowFragment(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a construction with law-level data object.
        /// </summary>
        public AtClockTimeFlowFragment(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using an already existing native object.
        /// </summary>
        public AtClockTimeFlowFragment(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// General conversion to native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                // The flow-fragment wrappers build the reference through Convert rather than
                // ObjectHandle.Ref. They also have no AttachTo or WriteToRepository, so these
                // wrappers are only for reading.
                return global::Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }

    /// <summary>
    /// Template access class for elravo:draft objects with template AtLeast.
    /// </summary>
    [global::Access.Interop.GenerateMemberIdsAttribute()]
    public class AtLeast : IAtLeast {

        /// <summary>
        /// The same template id appears in AtLeastHub, and the two must stay equal.
        /// </summary>
        public const System.UInt16 TemplateId = 63056;

        /// <summary>
        /// The static member ids go with the instance fields of the same name. Renaming one of a
        /// pair breaks the match by name.
        /// </summary>
        public static global::Access.Base.TemplateMemberId sAtLeast_Count;
        /// <summary>
        /// Defines the value of the «int» property 'Count'.
        /// How many entities need to be 'Solved' to proceed:
        /// -1 All of the input entities need to be solved. (Default)
        /// x A positive value n can be chosen. Output will be used as soon
        /// and as often as n entities are solved.
        /// </summary>
        public int AtLeast_Count;

        public static global::Access.Base.TemplateMemberId sAtLeast_SolvedEntities;
        /// <summary>
        /// Defines the value of the «ListReference» property 'Solved Entities'.
        /// All entities which are solved yet with their last resolvement time and
        /// identified with the resolve identifier.
        /// </summary>
        public global::Access.Base.ListReference AtLeast_SolvedEntities;

        /// <summary>
        /// This is stored as a byte rather than a bool, so it must stay one byte wide to match the
        /// Layout.
        /// </summary>
        public static global::Access.Base.TemplateMemberId sAtLeast_JustExecuted;
        /// <summary>
        /// Defines the value of the «byte 8» property 'Just Executed'.
        /// Marks this node as just executed for the current "script run".
        /// If the node is left within this "script run", this value is ignored
        /// and automatically set to false after the full script has been executed.
        /// </summary>
        public byte AtLeast_JustExecuted;

        /// <summary>
        /// Initializes a new access object that is not bound to the repository.
        /// </summary>
        /// <remarks>
        /// New objects need to be bound to the repository manually by using AttachTo() method.
        /// </remarks>
        public AtLeast() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw object id, specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// 
        /// Attention: Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </remarks>
        public AtLeast(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public AtLeast(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public AtLeast(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native Draft object.
        /// </summary>
        public AtLeast(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Converts the internal data to a native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Attaches the access object to a native reference.
        /// </summary>
        public void AttachTo(global::Access.Interop.Native.Reference aReference) {
            // Rebinding overwrites all template fields, so unsaved edits are discarded.
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Writes the accees object data into the repository.
        /// </summary>
        /// <remarks>
        /// Exception to this rule is that properties flagged as [read-only] in managed access are normally ignored.
        /// </remarks>
        public void WriteToRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // Only an Instance can be written. Any other data object is rejected as constant.
            global::Access.Base.Instance instance = (this.ObjectHandle as global::Access.Base.Instance);
            if ((instance == null)) {
                throw new global::Access.Base.ConstMemberException();
            }
            instance.SetTemplateDataFromManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Reads the data from the repository into the access object.
        /// </summary>
        public void ReadFromRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // This reloads the fields and discards any managed changes not yet written.
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The memory layout of the class AtLeast.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout {

            /// <summary>
            /// A signed Int32 is needed because -1 is a valid value meaning all inputs must be
            /// solved. Only a positive n sets a fixed threshold, so an unsigned type would lose the
            /// default.
            /// </summary>
            public System.Int32 AtLeast_Count;

            public Access.Interop.Native.ListReference AtLeast_SolvedEntities;

            public System.Byte AtLeast_JustExecuted;
        }
    }


    /// <summary>
    /// elravo:draft Hub object with type AtLeast.
    /// </summary>
    public class AtLeastHub : IHub, IAtLeast {

        /// <summary>
        /// Id to identify the class Hub.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 ClassId = 65295;

        /// <summary>
        /// Id to identify the template AtLeast.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 TemplateId = 63056;

        /// <summary>
        /// The list is populated by native elravo interface.
        /// Do not touch the content!
        /// </summary>
        public System.Collections.Generic.List<global::Access.Draft.Connection> Connections;

        /// <summary>
        /// By native interface defined reference to parent object of type IFlowPartBase.
        /// </summary>
        public global::Access.Base.Reference Parent;

        /// <summary>
        /// Defines the value of the «string» property 'Name'.
        /// </summary>
        /// <remarks>
        ///Name of the object. Does not have to be unique.
        ///</remarks>
        public string Name;

        /// <summary>
        /// Defines the value of the «string» property 'TechnicalName'.
        /// </summary>
        /// <remarks>
        ///OldName_TechnicalName.
        ///</remarks>
        public string TechnicalName;

        /// <summary>
        /// Defines the value of the «string» property 'Description'.
        /// </summary>
        public string Description;

        /// <summary>
        /// Defines the value of the «Byte4» property 'Color'.
        /// Choose a color which helps you to identify your objects!
        /// </summary>
        public global::Access.Base.Byte4 Color;

        /// <summary>
        /// Defines the value of the «int» property 'Count'.
        /// How many entities need to be 'Solved' to proceed:
        /// -1 All of the input entities need to be solved. (Default)
        /// x A positive value n can be chosen. Output will be used as soon
        /// and as often as n entities are solved.
        /// </summary>
        public int AtLeast_Count;

        /// <summary>
        /// Defines the value of the «ListReference» property 'Solved Entities'.
        /// All entities which are solved yet with their last resolvement time and
        /// identified with the resolve identifier.
        /// </summary>
        public global::Access.Base.ListReference AtLeast_SolvedEntities;

        /// <summary>
        /// Defines the value of the «byte 8» property 'Just Executed'.
        /// Marks this node as just executed for the current "script run".
        /// If the node is left within this "script run", this value is ignored
        /// and automatically set to false after the full script has been executed.
        /// </summary>
        public byte AtLeast_JustExecuted;

        /// <summary>
        /// Initializes a new access object without a data object.
        /// This may be intended to wrap a data object at a later time.
        /// </summary>
        public AtLeastHub() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw elravo:draft object id.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        /// <Warning>
        /// Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </Warning>>
        public AtLeastHub(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using its technical name.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        public AtLeastHub(string aName) {
            // The lookup is limited to the Hub class id, so a flow fragment with the same
            // technical name is not found.
            this.ObjectHandle = global::Access.Repository.GetObjectByName(AtLeastHub.ClassId, aName);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference.
        /// </summary>
        public AtLeastHub(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a construction with law-level data object.
        /// </summary>
        public AtLeastHub(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using an already existing native object.
        /// </summary>
        public AtLeastHub(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// General conversion to native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                // The reference is built through Convert. This Hub wrapper has no write-back
                // method, so changes to its fields stay in managed memory.
                return global::Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }

    /// <summary>
    /// Template access class for elravo:draft objects with template BlockComments.
    /// </summary>
    [global::Access.Interop.GenerateMemberIdsAttribute()]
    public class BlockComments : IBlockComments {

        /// <summary>
        /// The same template id appears in BlockCommentsFlowFragment, and the two must stay equal.
        /// </summary>
        public const System.UInt16 TemplateId = 6874;

        public static global::Access.Base.TemplateMemberId sBlockComments_BlockInnerComments;
        /// <summary>
        /// Defines the value of the «byte 8» property 'Block inner comments'.
        /// </summary>
        public byte BlockComments_BlockInnerComments;

        /// <summary>
        /// Initializes a new access object that is not bound to the repository.
        /// </summary>
        /// <remarks>
        /// New objects need to be bound to the repository manually by using AttachTo() method.
        /// </remarks>
        public BlockComments() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw object id, specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// 
        /// Attention: Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </remarks>
        public BlockComments(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public BlockComments(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public BlockComments(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native Draft object.
        /// </summary>
        public BlockComments(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Converts the internal data to a native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Attaches the access object to a native reference.
        /// </summary>
        public void AttachTo(global::Access.Interop.Native.Reference aReference) {
            // Rebinding overwrites the template field, so unsaved edits are discarded.
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Writes the accees object data into the repository.
        /// </summary>
        /// <remarks>
        /// Exception to this rule is that properties flagged as [read-only] in managed access are normally ignored.
        /// </remarks>
        public void WriteToRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // Only an Instance can be written. Any other data object is rejected as constant.
            global::Access.Base.Instance instance = (this.ObjectHandle as global::Access.Base.Instance);
            if ((instance == null)) {
                throw new global::Access.Base.ConstMemberException();
            }
            instance.SetTemplateDataFromManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Reads the data from the repository into the access object.
        /// </summary>
        public void ReadFromRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // This reloads the field and discards any managed changes not yet written.
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The memory layout of the class BlockComments.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout {

            public System.Byte BlockComments_BlockInnerComments;
        }
    }


    /// <summary>
    /// elravo:draft FlowFragment object with type BlockComments.
    /// </summary>
    public class BlockCommentsFlowFragment : IFlowFragment, IBlockComments {

        /// <summary>
        /// Id to identify the class FlowFragment.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 ClassId = 65521;

        /// <summary>
        /// Id to identify the template BlockComments.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 TemplateId = 6874;

        /// <summary>
        /// The list is populated by native elravo interface.
        /// Do not touch the content!
        /// </summary>
        public System.Collections.Generic.List<global::Access.Draft.Connection> Connections;

        /// <summary>
        /// By native interface defined reference to parent object of type IFlowPartBase.
        /// </summary>
        public global::Access.Base.Reference Parent;

        /// <summary>
        /// By native interface defined reference to list of child objects refering to IFlowObject.
        /// </summary>
        public global::Access.Base.ListReference Children;

        /// <summary>
        /// By native interface defined reference to list of background images.
        /// </summary>
        public global::Access.Base.ListReference Attachments;

        /// <summary>
        /// Reference to the image resource of the element.
        /// </summary>
        public global::Access.Base.Reference Image;

        /// <summary>
        /// Defines the value of the «string» property 'Name'.
        /// </summary>
        /// <remarks>
        ///Name of the object. Does not have to be unique.
        ///</remarks>
        public string Name;

        /// <summary>
        /// Defines the value of the «string» property 'TechnicalName'.
        /// </summary>
        /// <remarks>
        ///OldName_TechnicalName.
        ///</remarks>
        public string TechnicalName;

        /// <summary>
        /// Defines the value of the «string» property 'Description'.
        /// </summary>
        public string Description;

        /// <summary>
        /// Defines the value of the «Byte4» property 'Color'.
        /// Choose a color which helps you to identify your objects!
        /// </summary>
        public global::Access.Base.Byte4 Color;

        /// <summary>
        /// Defines the value of the «byte 8» property 'Block inner comments'.
        /// </summary>
        public byte BlockComments_BlockInnerComments;

        /// <summary>
        /// Initializes a new access object without a data object.
        /// This may be intended to wrap a data object at a later time.
        /// </summary>
        public BlockCommentsFlowFragment() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw elravo:draft object id.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        /// <Warning>
        /// Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </Warning>>
        public BlockCommentsFlowFragment(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using its technical name.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        public BlockCommentsFlowFragment(string aName) {
            // The lookup is limited to ClassId 65521.
            this.ObjectHandle = global::Access.Repository.GetObjectByName(BlockCommentsFlowFragment.ClassId, aName);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference.
        /// </summary>
        public BlockCommentsFlowFragment(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a construction with law-level data object.
        /// </summary>
        public BlockCommentsFlowFragment(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using an already existing native object.
        /// </summary>
        public BlockCommentsFlowFragment(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// General conversion to native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                // The reference is built through Convert. There is no write-back method, so
                // changed fields never reach the repository.
                return global::Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }


    /// <summary>
    /// Template access class for elravo:draft objects with template ChangeWeather.
    /// </summary>
    [global::Access.Interop.GenerateMemberIdsAttribute()]
    public class ChangeWeather : IChangeWeather {

        /// <summary>
        /// The same template id appears in ChangeWeatherFlowFragment, and the two must stay equal.
        /// </summary>
        public const System.UInt16 TemplateId = 1132;

        public static global::Access.Base.TemplateMemberId sChangeWeather_Weather;
        /// <summary>
        /// Defines the value of the «byte 8» property 'Weather'.
        /// Select the heading of the weather information to be output before the
        /// text.
        /// </summary>
        public sbyte ChangeWeather_Weather;

        public static global::Access.Base.TemplateMemberId sChangeWeather_Degrees;
        /// <summary>
        /// Defines the value of the «int» property 'Degrees'.
        /// Temperature information: Input of the temperature in Degrees centigrade
        /// (°C).
        /// </summary>
        public int ChangeWeather_Degrees;

        public static global::Access.Base.TemplateMemberId sChangeWeather_WeatherText;
        /// <summary>
        /// Defines the value of the «string» property 'Weather Text'.
        /// </summary>
        /// <remarks>
        ///Marks the text that appears before the weather data in the output text in
        /// the English language version
        ///.
        ///</remarks>
        public string ChangeWeather_WeatherText;

        public static global::Access.Base.TemplateMemberId sChangeWeather_Quote;
        /// <summary>
        /// Defines the value of the «string» property 'Quote'.
        /// Input of the background text that appears in the output text before the
        /// main text and that can be combined with Weather text. Optional:
        /// Avatar, e.g. <av john #lord1> Input.
        /// </summary>
        public string ChangeWeather_Quote;

        /// <summary>
        /// The GER fields hold the German versions of the Quote and Weather Text properties. The
        /// managed field order differs from neither language group, but the Layout order below must
        /// be kept as it stands.
        /// </summary>
        public static global::Access.Base.TemplateMemberId sChangeWeatherGER_Quote;
        /// <summary>
        /// Defines the value of the «string» property 'Quote'.
        /// Input of the background text that appears in the output text before the
        /// main text and that can be combined with Weather text. Optional:
        /// Avatar, e.g. <av john #lord1> Input.
        /// </summary>
        public string ChangeWeatherGER_Quote;

        public static global::Access.Base.TemplateMemberId sChangeWeatherGER_WeatherText;
        /// <summary>
        /// Defines the value of the «string» property 'Weather Text'.
        /// </summary>
        /// <remarks>
        ///Kennzeichnet den Text, der in der Ausgabe im deutschen Textbereich vor
        /// der Wetterangabe erscheint
        ///.
        ///</remarks>
        public string ChangeWeatherGER_WeatherText;

        /// <summary>
        /// Initializes a new access object that is not bound to the repository.
        /// </summary>
        /// <remarks>
        /// New objects need to be bound to the repository manually by using AttachTo() method.
        /// </remarks>
        public ChangeWeather() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw object id, specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// 
        /// Attention: Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </remarks>
        public ChangeWeather(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public ChangeWeather(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public ChangeWeather(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native Draft object.
        /// </summary>
        public ChangeWeather(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Converts the internal data to a native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Attaches the access object to a native reference.
        /// </summary>
        public void AttachTo(global::Access.Interop.Native.Reference aReference) {
            // Rebinding overwrites all template fields, so unsaved edits are discarded.
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Writes the accees object data into the repository.
        /// </summary>
        /// <remarks>
        /// Exception to this rule is that properties flagged as [read-only] in managed access are normally ignored.
        /// </remarks>
        public void WriteToRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // Only an Instance can be written. Any other data object is rejected as constant.
            global::Access.Base.Instance instance = (this.ObjectHandle as global::Access.Base.Instance);
            if ((instance == null)) {
                throw new global::Access.Base.ConstMemberException();
            }
            instance.SetTemplateDataFromManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Reads the data from the repository into the access object.
        /// </summary>
        public void ReadFromRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // This reloads the fields and discards any managed changes not yet written.
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The memory layout of the class ChangeWeather.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout {

            /// <summary>
            /// Weather is a signed byte, so the stored value can be negative.
            /// </summary>
            public System.SByte ChangeWeather_Weather;

            public System.Int32 ChangeWeather_Degrees;

            /// <summary>
            /// Each string property is stored natively as a 32-bit value, not as characters. The
            /// managed class exposes the same property as a C# string, so the layout and the
            /// managed field have different types on purpose.
            /// </summary>
            public System.UInt32 ChangeWeather_WeatherText;

            public System.UInt32 ChangeWeather_Quote;

            public System.UInt32 ChangeWeatherGER_Quote;

            public System.UInt32 ChangeWeatherGER_WeatherText;
        }
    }


    /// <summary>
    /// elravo:draft FlowFragment object with type ChangeWeather.
    /// </summary>
    public class ChangeWeatherFlowFragment : IFlowFragment, IChangeWeather {

        /// <summary>
        /// Id to identify the class FlowFragment.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 ClassId = 65521;

        /// <summary>
        /// Id to identify the template ChangeWeather.
        /// elravo:draft specific.
        /// </summary>
        public const System.UInt16 TemplateId = 1132;

        /// <summary>
        /// The list is populated by native elravo interface.
        /// Do not touch the content!
        /// </summary>
        public System.Collections.Generic.List<global::Access.Draft.Connection> Connections;

        /// <summary>
        /// By native interface defined reference to parent object of type IFlowPartBase.
        /// </summary>
        public global::Access.Base.Reference Parent;

        /// <summary>
        /// By native interface defined reference to list of child objects refering to IFlowObject.
        /// </summary>
        public global::Access.Base.ListReference Children;

        /// <summary>
        /// By native interface defined reference to list of background images.
        /// </summary>
        public global::Access.Base.ListReference Attachments;

        /// <summary>
        /// Reference to the image resource of the element.
        /// </summary>
        public global::Access.Base.Reference Image;

        /// <summary>
        /// Defines the value of the «string» property 'Name'.
        /// </summary>
        /// <remarks>
        ///Name of the object. Does not have to be unique.
        ///</remarks>
        public string Name;

        /// <summary>
        /// Defines the value of the «string» property 'TechnicalName'.
        /// </summary>
        /// <remarks>
        ///OldName_TechnicalName.
        ///</remarks>
        public string TechnicalName;

        /// <summary>
        /// Defines the value of the «string» property 'Description'.
        /// </summary>
        public string Description;

        /// <summary>
        /// Defines the value of the «Byte4» property 'Color'.
        /// Choose a color which helps you to identify your objects!
        /// </summary>
        public global::Access.Base.Byte4 Color;

        /// <summary>
        /// Defines the value of the «byte 8» property 'Weather'.
        /// Select the heading of the weather information to be output before the
        /// text.
        /// </summary>
        public sbyte ChangeWeather_Weather;

        /// <summary>
        /// Defines the value of the «int» property 'Degrees'.
        /// Temperature information: Input of the temperature in Degrees centigrade
        /// (°C).
        /// </summary>
        public int ChangeWeather_Degrees;

        /// <summary>
        /// Defines the value of the «string» property 'Weather Text'.
        /// </summary>
        /// <remarks>
        ///Marks the text that appears before the weather data in the output text in
        /// the English language version
        ///.
        ///</remarks>
        public string ChangeWeather_WeatherText;

        /// <summary>
        /// Defines the value of the «string» property 'Quote'.
        /// Input of the background text that appears in the output text before the
        /// main text and that can be combined with Weather text. Optional:
        /// Avatar, e.g. <av john #lord1> Input.
        /// </summary>
        public string ChangeWeather_Quote;

        /// <summary>
        /// Defines the value of the «string» property 'Quote'.
        /// Input of the background text that appears in the output text before the
        /// main text and that can be combined with Weather text. Optional:
        /// Avatar, e.g. <av john #lord1> Input.
        /// </summary>
        public string ChangeWeatherGER_Quote;

        /// <summary>
        /// Defines the value of the «string» property 'Weather Text'.
        /// </summary>
        /// <remarks>
        ///Kennzeichnet den Text, der in der Ausgabe im deutschen Textbereich vor
        /// der Wetterangabe erscheint
        ///.
        ///</remarks>
        public string ChangeWeatherGER_WeatherText;

        /// <summary>
        /// Initializes a new access object without a data object.
        /// This may be intended to wrap a data object at a later time.
        /// </summary>
        public ChangeWeatherFlowFragment() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw elravo:draft object id.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        /// <Warning>
        /// Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </Warning>>
        public ChangeWeatherFlowFragment(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using its technical name.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// </remarks>
        public ChangeWeatherFlowFragment(string aName) {
            // The lookup is limited to ClassId 65521.
            this.ObjectHandle = global::Access.Repository.GetObjectByName(ChangeWeatherFlowFragment.ClassId, aName);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference.
        /// </summary>
        public ChangeWeatherFlowFragment(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a construction with law-level data object.
        /// </summary>
        public ChangeWeatherFlowFragment(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using an already existing native object.
        /// </summary>
        public ChangeWeatherFlowFragment(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// General conversion to native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                // The reference is built through Convert. There is no write-back method, so
                // changed fields never reach the repository.
                return global::Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }

    /// <summary>
    /// Template access class for elravo:draft objects with template Character.
    /// </summary>
    [global::Access.Interop.GenerateMemberIdsAttribute()]
    public class Character : ICharacter {

        public const System.UInt16 TemplateId = 8211;

        public static global::Access.Base.TemplateMemberId sDisplayName_DisplayName;
        /// <summary>
        /// Defines the value of the «string» property 'Display Name'.
        /// Most simple way to define the display name of a character object for its
        /// representation in elravo:draft
        /// (flow chart, entity palette, etc.) and in the export.
        /// </summary>
        public string DisplayName_DisplayName;

        public static global::Access.Base.TemplateMemberId sDisplayName_DefaultChatName;
        /// <summary>
        /// Defines the value of the «string» property 'Default Chat Name'.
        /// If an overall extended branding for a communication method is defined,
        /// the most basic way is to define the default name here. (Will result in
        /// [ASSETS:Avatar(ASSET.DefaultChatImageId, ...) ]ASSET.DefaultChatName[/ASSETS:Avatar] )
        /// </summary>
        public string DisplayName_DefaultChatName;

        public static global::Access.Base.TemplateMemberId sDisplayName_DefaultChatImageId;
        /// <summary>
        /// Defines the value of the «string» property 'Default Chat Image Id'.
        /// If a communication method has a defined visualization type 'Avatar', it is
        /// defined via this Id.
        /// </summary>
        public string DisplayName_DefaultChatImageId;

        public static global::Access.Base.TemplateMemberId sDisplayName_DefaultTelephoneName;
        /// <summary>
        /// Defines the value of the «string» property 'Default Telephone Name'.
        /// If an overall extended branding for a communication method is defined,
        /// the most basic way is to define the default name here. (Will result in
        /// [ASSETS:Avatar(ASSET.DefaultTelephoneImageId, ...) ]ASSET.DefaultTelephoneName[/ASSETS:Avatar] )
        /// </summary>
        public string DisplayName_DefaultTelephoneName;

        public static global::Access.Base.TemplateMemberId sDisplayName_DefaultTelephoneImageId;
        /// <summary>
        /// Defines the value of the «string» property 'Default Telephone Image Id'.
        /// If a communication method has a defined visualization type 'Avatar', it
        /// is defined via this Id.
        /// </summary>
        public string DisplayName_DefaultTelephoneImageId;

        public static global::Access.Base.TemplateMemberId sDisplayName_DefaultMailName;
        /// <summary>
        /// Defines the value of the «string» property 'Default Mail Name'.
        /// If an overall extended branding for a communication method is defined,
        /// the most basic way is to define the default name here. (Will result in
        /// [ASSETS:Avatar(ASSET.DefaultMailImageId, ...) ]ASSET.DefaultMailName[/ASSETS:Avatar] )
        /// </summary>
        public string DisplayName_DefaultMailName;

        public static global::Access.Base.TemplateMemberId sDisplayName_DefaultMailImageId;
        /// <summary>
        /// Defines the value of the «string» property 'Default Mail Image Id'.
        /// If a communication method has a defined visualization type 'Avatar', it is
        /// defined via this Id.
        /// </summary>
        public string DisplayName_DefaultMailImageId;

        /// <summary>
        /// This is stored as a byte rather than a bool, so it must stay one byte wide to match the
        /// Layout.
        /// </summary>
        public static global::Access.Base.TemplateMemberId sDisplayName_IsFemale;
        /// <summary>
        /// Defines the value of the «byte 8» property 'Is Female?'.
        /// </summary>
        public byte DisplayName_IsFemale;

        /// <summary>
        /// The German group has no image id fields; only the names are duplicated per language.
        /// </summary>
        public static global::Access.Base.TemplateMemberId sCharacterGER_DisplayName;
        /// <summary>
        /// Defines the value of the «string» property 'Display Name'.
        /// Most simple way to define the display name of the character object for
        /// its representation in articyoutput.
        /// </summary>
        public string CharacterGER_DisplayName;

        public static global::Access.Base.TemplateMemberId sCharacterGER_DefaultChatName;
        /// <summary>
        /// Defines the value of the «string» property 'Default Chat Name'.
        /// If an overall extended branding for a communication method is researched,
        /// the most basic way is to define the default name here. (Will result in
        /// [ASSETS:Avatar(CommunicationGER_DefaultChatImageId, ...) ]ASSET.DefaultChatName[/ASSETS:Avatar] )
        /// </summary>
        public string CharacterGER_DefaultChatName;

        public static global::Access.Base.TemplateMemberId sCharacterGER_DefaultTelephoneName;
        /// <summary>
        /// Defines the value of the «string» property 'Default Telephone Name'.
        /// If an overall extended branding for a communication method is defined,
        /// the most basic way is to define the default name here. (Will result in
        /// [ASSETS:Avatar(ASSET.DefaultTelephoneImageId, ...) ]ASSET.DefaultTelephoneName[/ASSETS:Avatar] )
        /// </summary>
        public string CharacterGER_DefaultTelephoneName;

        public static global::Access.Base.TemplateMemberId sCharacterGER_DefaultMailName;
        /// <summary>
        /// Defines the value of the «string» property 'Default Mail Name'.
        /// If an overall extended branding for a communication method is defined,
        /// the most basic way is to define the default name here. (Will result in
        /// [ASSETS:Avatar(ASSET.DefaultMailImageId, ...) ]ASSET.DefaultMailName[/ASSETS:Avatar] )
        /// </summary>
        public string CharacterGER_DefaultMailName;

        /// <summary>
        /// Initializes a new access object that is not bound to the repository.
        /// </summary>
        /// <remarks>
        /// New objects need to be bound to the repository manually by using AttachTo() method.
        /// </remarks>
        public Character() {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Initializes a new access object by using its raw object id, specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object with the raw object is not available an exception will be thrown.
        /// 
        /// Attention: Similar to access functions working with ids, working with instance ids of objects
        /// can cause crashes if an object may be deleted from repository.
        /// </remarks>
        public Character(System.UInt32 aObjectId) {
            this.ObjectHandle = global::Access.Repository.GetObject(aObjectId);
            if ((this.ObjectHandle == null)) {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native elravo API reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public Character(global::Access.Interop.Native.Reference aReference) {
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a reference (to an object), specifying the object in repository.
        /// </summary>
        /// <remarks>
        /// If the object behind the native reference is not available an exception will be thrown.
        /// </remarks>
        public Character(global::Access.Base.Reference aReference) {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Initializes a new access object by using a native Draft object.
        /// </summary>
        public Character(global::Access.Base.IDataObject aObject) {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Converts the internal data to a native reference.
        /// </summary>
        public global::Access.Interop.Native.Reference Ref {
            get {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// The native object handle that is referred at.
        /// </summary>
        public global::Access.Base.IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Attaches the access object to a native reference.
        /// </summary>
        public void AttachTo(global::Access.Interop.Native.Reference aReference) {
            // Rebinding overwrites all template fields, so unsaved edits are discarded.
            this.ObjectHandle = global::Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Writes the accees object data into the repository.
        /// </summary>
        /// <remarks>
        /// Exception to this rule is that properties flagged as [read-only] in managed access are normally ignored.
        /// </remarks>
        public void WriteToRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // Only an Instance can be written. Any other data object is rejected as constant.
            global::Access.Base.Instance instance = (this.ObjectHandle as global::Access.Base.Instance);
            if ((instance == null)) {
                throw new global::Access.Base.ConstMemberException();
            }
            instance.SetTemplateDataFromManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// Reads the data from the repository into the access object.
        /// </summary>
        public void ReadFromRepository() {
            if ((this.ObjectHandle == null)) {
                throw new global::Access.RepositoryException("The object is not bound to the repository.");
            }
            // This reloads the fields and discards any managed changes not yet written.
            this.ObjectHandle.CopyTemplateDataToManaged(this, global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// The memory layout of the class Character.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout {

            public System.UInt32 DisplayName_DisplayName;

            public System.UInt32 DisplayName_DefaultChatName;

            public System.UInt32 DisplayName_DefaultChatImageId;

            public System.UInt32 DisplayName_DefaultTelephoneName;

            public System.UInt32 DisplayName_DefaultTelephoneImageId;

            public System.UInt32 DisplayName_DefaultMailName;

            public System.UInt32 DisplayName_DefaultMailImageId;

            /// <summary>
            /// This single byte sits between two runs of UInt32 fields. With Pack = 1 it leaves
            /// every later field on an odd offset, so moving it would change the offset of all four
            /// GER fields.
            /// </summary>
            public System.Byte DisplayName_IsFemale;

            public System.UInt32 CharacterGER_DisplayName;

            public System.UInt32 CharacterGER_DefaultChatName;

            public System.UInt32 CharacterGER_DefaultTelephoneName;

            public System.UInt32 CharacterGER_DefaultMailName;
        }
    }
}
