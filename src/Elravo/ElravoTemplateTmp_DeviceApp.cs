/*
 * Wraps repository data objects in managed classes whose public fields mirror the object's
 * template members. NewTickerReport, ObjectiveSolved, OnlinePresence and OnGameEventCallback each
 * come as a pair: a template class, plus a class-bound variant whose name ends in FlowFragment or
 * Document and which shares the same TemplateId; OpenAppOrTab has only the template class. Every
 * constructor except the parameterless one first binds ObjectHandle, from an object id, a name, a
 * native or base reference, or an existing IDataObject. It then copies the object's data into the
 * fields by reflection. Template classes can later rebind with AttachTo, refresh with
 * ReadFromRepository, or push their fields back with WriteToRepository; the class-bound variants
 * only copy data in. Each template class nests a Layout struct packed to one byte that lists its
 * members in declaration order.
 */
namespace Elravo
{
    /// <summary>
    /// Template-only view of a ticker report object. It holds just the four NewTickerReport_
    /// members, and each has a static TemplateMemberId twin whose name adds an s prefix. It reads
    /// and writes only template data, never class data.
    /// </summary>
    [Access.Interop.GenerateMemberIds()]
    public class NewTickerReport : INewTickerReport
    {
        /// <summary>
        /// Matches NewTickerReportFlowFragment.TemplateId, so both classes describe the same
        /// template; changing one without the other breaks that pairing.
        /// </summary>
        public const ushort TemplateId = 16498; 
        public static Access.Base.TemplateMemberId sNewTickerReport_ReferencedDocument;
        /// <summary>
        /// Held as a managed Access.Base.Reference here, while the packed Layout declares the same
        /// member as Access.Interop.Native.Reference.
        /// </summary>
        public Access.Base.Reference NewTickerReport_ReferencedDocument;
        public static Access.Base.TemplateMemberId sNewTickerReport_ImageId;
        /// <summary>
        /// Managed as a string; the matching Layout slot for this member is a uint.
        /// </summary>
        public string NewTickerReport_ImageId;
        public static Access.Base.TemplateMemberId sNewTickerReport_IsHot;
        /// <summary>
        /// Kept as a raw byte rather than a bool, so it matches the one-byte slot in Layout and any
        /// value from 0 to 255 round-trips unchanged.
        /// </summary>
        public byte NewTickerReport_IsHot;
        public static Access.Base.TemplateMemberId sNewTickerReport_Text;
        public string NewTickerReport_Text;
        
        /// <summary>
        /// Leaves the instance unbound. ReadFromRepository and WriteToRepository throw
        /// RepositoryException until AttachTo supplies a handle, and Ref needs a handle before it
        /// can be read.
        /// </summary>
        public NewTickerReport()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// Looks the id up in the repository and fails with a plain System.Exception rather than
        /// leaving a null handle. The id is printed in hex, so id 255 produces "Object 0xFF could
        /// not be found."
        /// </summary>
        public NewTickerReport(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            // Public | NonPublic | Instance lets the copy reach private instance fields too, but
            // it excludes the static TemplateMemberId fields, so only value fields are filled.
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Converts the native reference to a data object before copying; the converted object
        /// becomes the handle used by all later reads and writes.
        /// </summary>
        public NewTickerReport(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Binds to whatever object the base reference resolves to through ToObject, then fills the
        /// fields from it straight away.
        /// </summary>
        public NewTickerReport(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        /// <summary>
        /// Adopts the caller's object as the handle. The fields are a snapshot taken now, so later
        /// changes to that object appear here only after ReadFromRepository.
        /// </summary>
        public NewTickerReport(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        /// <summary>
        /// The private setter means only the constructors and AttachTo can change which object this
        /// instance is bound to.
        /// </summary>
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        /// <summary>
        /// Forwards to the handle's own Ref, so it requires a bound instance; reading it while
        /// ObjectHandle is null throws NullReferenceException.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }
        /// <summary>
        /// Rebinds to another object and immediately overwrites every template field with that
        /// object's values, so field edits not yet written back are lost.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Pushes the managed field values into the bound object. The null check comes first so an
        /// unbound instance gets the clearer RepositoryException, and the Instance check comes
        /// second.
        /// </summary>
        public void WriteToRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            // Only handles that are Access.Base.Instance accept writes; any other IDataObject is
            // rejected with ConstMemberException before anything is written, so a failed write
            // leaves the object unchanged.
            var objectHandle = ObjectHandle as Access.Base.Instance;
            if(objectHandle == null)
            {
                throw new Access.Base.ConstMemberException();
            }
                
            // Uses the same binding flags as the copy-in calls, so the set of fields written back
            // is exactly the set that was read.
            objectHandle.SetTemplateDataFromManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Reloads all template fields from the bound object and discards any unsaved edits made to
        /// them.
        /// </summary>
        public void ReadFromRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        #endregion //IData

        #region NetCode
        /// <summary>
        /// Pack=1 places each field directly after the previous one with no padding, so the byte
        /// offsets depend only on declaration order and field sizes; reordering or retyping a field
        /// moves every later offset.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public Access.Interop.Native.Reference NewTickerReport_ReferencedDocument;
            /// <summary>
            /// The string ImageId member takes a four-byte uint slot here, not the string itself.
            /// </summary>
            public uint NewTickerReport_ImageId;
            public byte NewTickerReport_IsHot;
            public uint NewTickerReport_Text;
        }
        #endregion //NetCode
    }
    /// <summary>
    /// Class-bound view of the same ticker report template. It adds class-level members such as
    /// Connections, Parent, Children and Name to the four template members. Data is copied in by
    /// the constructors only; nothing here writes it back.
    /// </summary>
    public class NewTickerReportFlowFragment : IFlowFragment, INewTickerReport
    {
        /// <summary>
        /// 65521 is shared with ObjectiveSolvedFlowFragment and OnGameEventCallbackFlowFragment.
        /// Because the name constructor searches by this ClassId, a name resolves among all objects
        /// of that class, not only ticker reports.
        /// </summary>
        public const ushort ClassId = 65521; 
        public const ushort TemplateId = 16498; 
        
        /// <summary>
        /// These nine fields down to Color belong to the class data; the NewTickerReport_ fields
        /// after them belong to the template data.
        /// </summary>
        public System.Collections.Generic.List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public Access.Base.ListReference Children;
        public Access.Base.ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Access.Base.Byte4 Color;
        public Access.Base.Reference NewTickerReport_ReferencedDocument;
        public string NewTickerReport_ImageId;
        public byte NewTickerReport_IsHot;
        public string NewTickerReport_Text;

        public NewTickerReportFlowFragment()
        {
            ObjectHandle = null;
        }

        /// <summary>
        /// Class data is copied before template data. If both copies ever set the same field, the
        /// template value would win because it is written second.
        /// </summary>
        public NewTickerReportFlowFragment(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
		/// <summary>
		/// Looks the object up by name within ClassId and reports a failure with the name inserted
		/// as given, not in hex.
		/// </summary>
		public NewTickerReportFlowFragment(string aName)
        {
            ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        public NewTickerReportFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Resolves the base reference through ToObject and then runs the same two copies, class
        /// data first.
        /// </summary>
        public NewTickerReportFlowFragment(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        /// <summary>
        /// Wraps the caller's object directly; both copies run at once, so the fields reflect its
        /// state at construction time.
        /// </summary>
        public NewTickerReportFlowFragment(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        /// <summary>
        /// Converts the handle with DataObjectToReference instead of reading ObjectHandle.Ref as
        /// the template class does; the result is recomputed on each read.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }
        #endregion //IData
    }
    /// <summary>
    /// Template view holding one reference member, the solved objective. Its read, write and attach
    /// behaviour matches the other template classes in this namespace.
    /// </summary>
    [Access.Interop.GenerateMemberIds()]
    public class ObjectiveSolved : IObjectiveSolved
    {
        public const ushort TemplateId = 28715; 
        public static Access.Base.TemplateMemberId sObjectiveSolved_SolvedObjective;
        /// <summary>
        /// The only value field; it is a managed Access.Base.Reference, while Layout lists it as a
        /// native reference.
        /// </summary>
        public Access.Base.Reference ObjectiveSolved_SolvedObjective;
        
        /// <summary>
        /// Creates an unbound instance; call AttachTo before ReadFromRepository or
        /// WriteToRepository, or both throw RepositoryException.
        /// </summary>
        public ObjectiveSolved()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// A missing id throws System.Exception with the id in hex, for example id 4096 gives
        /// "Object 0x1000 could not be found."
        /// </summary>
        public ObjectiveSolved(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public ObjectiveSolved(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public ObjectiveSolved(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        /// <summary>
        /// Takes the caller's object as the handle and snapshots its template fields immediately.
        /// </summary>
        public ObjectiveSolved(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }
        /// <summary>
        /// Replaces the handle and refreshes ObjectiveSolved_SolvedObjective from the new object in
        /// one step.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Fails with RepositoryException when unbound and with ConstMemberException when the
        /// handle is not an Access.Base.Instance; only after both checks pass is the field written
        /// back.
        /// </summary>
        public void WriteToRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            var objectHandle = ObjectHandle as Access.Base.Instance;
            if(objectHandle == null)
            {
                throw new Access.Base.ConstMemberException();
            }
                
            objectHandle.SetTemplateDataFromManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Overwrites the managed reference with the stored one, dropping any unsaved change.
        /// </summary>
        public void ReadFromRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        #endregion //IData

        #region NetCode
        /// <summary>
        /// Holds a single native reference field, so packing adds no padding to this struct.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public Access.Interop.Native.Reference ObjectiveSolved_SolvedObjective;
        }
        #endregion //NetCode
    }
    /// <summary>
    /// Class-bound view of the ObjectiveSolved template. It carries the shared flow-fragment class
    /// fields plus the single reference member, filled once at construction.
    /// </summary>
    public class ObjectiveSolvedFlowFragment : IFlowFragment, IObjectiveSolved
    {
        /// <summary>
        /// Same ClassId as the other two FlowFragment classes, so name lookups through the string
        /// constructor search that shared class.
        /// </summary>
        public const ushort ClassId = 65521; 
        public const ushort TemplateId = 28715; 
        
        public System.Collections.Generic.List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public Access.Base.ListReference Children;
        public Access.Base.ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Access.Base.Byte4 Color;
        public Access.Base.Reference ObjectiveSolved_SolvedObjective;

        public ObjectiveSolvedFlowFragment()
        {
            ObjectHandle = null;
        }

        /// <summary>
        /// Binds by id and fills both the class-level fields and the template reference; a missing
        /// id throws before any field is copied.
        /// </summary>
        public ObjectiveSolvedFlowFragment(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
		/// <summary>
		/// Name lookup is scoped by ClassId; on a miss the message embeds the name exactly as
		/// passed.
		/// </summary>
		public ObjectiveSolvedFlowFragment(string aName)
        {
            ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        public ObjectiveSolvedFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public ObjectiveSolvedFlowFragment(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        /// <summary>
        /// The caller's object becomes the handle, and both copies run immediately, class data
        /// first.
        /// </summary>
        public ObjectiveSolvedFlowFragment(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        /// <summary>
        /// Builds the native reference from the handle on each read through DataObjectToReference.
        /// </summary>
        public Access.Interop.Native.Reference Ref
        {
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }
        #endregion //IData
    }
    /// <summary>
    /// Template view of a game event callback with a string event id and a signed one-byte value.
    /// It supports rebinding, reloading and writing back like the other template classes.
    /// </summary>
    [Access.Interop.GenerateMemberIds()]
    public class OnGameEventCallback : IOnGameEventCallback
    {
        public const ushort TemplateId = 48290; 
        public static Access.Base.TemplateMemberId sOnGameEventCallback_EventId;
        public string OnGameEventCallback_EventId;
        public static Access.Base.TemplateMemberId sOnGameEventCallback_EnumValue;
        /// <summary>
        /// Signed byte, so it holds -128 to 127; Layout uses sbyte too, so values round-trip
        /// without sign changes.
        /// </summary>
        public sbyte OnGameEventCallback_EnumValue;
        
        /// <summary>
        /// Unbound until AttachTo; Ref, ReadFromRepository and WriteToRepository all need a handle
        /// first.
        /// </summary>
        public OnGameEventCallback()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// Resolves the id or throws System.Exception with it in hex, so 48290 would be shown as
        /// 0xBCA2.
        /// </summary>
        public OnGameEventCallback(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OnGameEventCallback(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OnGameEventCallback(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        public OnGameEventCallback(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }
        /// <summary>
        /// Rebinding replaces both OnGameEventCallback_ fields with the new object's values at
        /// once.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Writes both fields back only when the handle exists and is an Access.Base.Instance;
        /// otherwise it throws RepositoryException or ConstMemberException respectively and writes
        /// nothing.
        /// </summary>
        public void WriteToRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            var objectHandle = ObjectHandle as Access.Base.Instance;
            if(objectHandle == null)
            {
                throw new Access.Base.ConstMemberException();
            }
                
            objectHandle.SetTemplateDataFromManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Reloads both fields from the bound object, discarding unsaved edits.
        /// </summary>
        public void ReadFromRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        #endregion //IData

        #region NetCode
        /// <summary>
        /// With Pack=1 this struct is 4 + 1 = 5 bytes: the uint at offset 0 and the sbyte at offset
        /// 4, with no trailing padding.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            /// <summary>
            /// The string EventId member occupies a four-byte uint slot here.
            /// </summary>
            public uint OnGameEventCallback_EventId;
            public sbyte OnGameEventCallback_EnumValue;
        }
        #endregion //NetCode
    }
    /// <summary>
    /// Class-bound view of the OnGameEventCallback template that adds the shared flow-fragment
    /// class fields; it copies data in and has no write path.
    /// </summary>
    public class OnGameEventCallbackFlowFragment : IFlowFragment, IOnGameEventCallback
    {
        public const ushort ClassId = 65521; 
        public const ushort TemplateId = 48290; 
        
        public System.Collections.Generic.List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public Access.Base.ListReference Children;
        public Access.Base.ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Access.Base.Byte4 Color;
        public string OnGameEventCallback_EventId;
        /// <summary>
        /// Same signed range as the template class field, -128 to 127.
        /// </summary>
        public sbyte OnGameEventCallback_EnumValue;

        public OnGameEventCallbackFlowFragment()
        {
            ObjectHandle = null;
        }

        public OnGameEventCallbackFlowFragment(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
		/// <summary>
		/// Searches by name within ClassId 65521; a miss throws with the name in the message.
		/// </summary>
		public OnGameEventCallbackFlowFragment(string aName)
        {
            ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        public OnGameEventCallbackFlowFragment(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OnGameEventCallbackFlowFragment(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        /// <summary>
        /// Snapshots class data and then template data from the caller's object.
        /// </summary>
        public OnGameEventCallbackFlowFragment(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        public Access.Interop.Native.Reference Ref
        {
            // Converts the handle to a native reference on every read instead of caching it.
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }
        #endregion //IData
    }
    /// <summary>
    /// Template view whose members come from two prefixes, Document_ and ReachableOnDay_. Both
    /// groups are read and written together through the same template copy.
    /// </summary>
    [Access.Interop.GenerateMemberIds()]
    public class OnlinePresence : IOnlinePresence
    {
        public const ushort TemplateId = 44566; 
        public static Access.Base.TemplateMemberId sDocument_Id;
        public string Document_Id;
        public static Access.Base.TemplateMemberId sDocument_IsPartOfEye;
        /// <summary>
        /// A raw byte flag, kept as byte so it matches the one-byte Layout slot.
        /// </summary>
        public byte Document_IsPartOfEye;
        public static Access.Base.TemplateMemberId sDocument_IsPartOfIgnorance;
        public byte Document_IsPartOfIgnorance;
        public static Access.Base.TemplateMemberId sReachableOnDay_ReachableOnDay;
        /// <summary>
        /// A signed 32-bit value, mirrored as int in Layout so negative values survive a round
        /// trip.
        /// </summary>
        public int ReachableOnDay_ReachableOnDay;
        
        /// <summary>
        /// Unbound instance; bind with AttachTo before reading from or writing to the repository.
        /// </summary>
        public OnlinePresence()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// On a missing id it throws with the id in hex, for example 10 becomes "Object 0xA could
        /// not be found."
        /// </summary>
        public OnlinePresence(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OnlinePresence(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OnlinePresence(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        public OnlinePresence(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }
        /// <summary>
        /// Rebinding refreshes all four fields from the new object and drops unsaved edits.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Guards first against an unbound handle, then against a handle that is not an
        /// Access.Base.Instance, before writing all four fields back.
        /// </summary>
        public void WriteToRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            var objectHandle = ObjectHandle as Access.Base.Instance;
            if(objectHandle == null)
            {
                throw new Access.Base.ConstMemberException();
            }
                
            objectHandle.SetTemplateDataFromManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Reloads all four template fields, overwriting local changes.
        /// </summary>
        public void ReadFromRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        #endregion //IData

        #region NetCode
        /// <summary>
        /// Packed size is 4 + 1 + 1 + 4 = 10 bytes, with the int at offset 6. Default alignment
        /// would instead move the int to offset 8 and make the struct 12 bytes.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public uint Document_Id;
            public byte Document_IsPartOfEye;
            public byte Document_IsPartOfIgnorance;
            public int ReachableOnDay_ReachableOnDay;
        }
        #endregion //NetCode
    }
    /// <summary>
    /// Class-bound variant of the OnlinePresence template under ClassId 65488. It carries only
    /// Children, Name and TechnicalName as class-level members, fewer than the flow-fragment
    /// classes, and it copies data in without writing back.
    /// </summary>
    public class OnlinePresenceDocument : IDocument, IOnlinePresence
    {
        /// <summary>
        /// Differs from the 65521 used by the flow-fragment classes, so name lookups here search a
        /// separate class.
        /// </summary>
        public const ushort ClassId = 65488; 
        public const ushort TemplateId = 44566; 
        
        public Access.Base.ListReference Children;
        public string Name;
        public string TechnicalName;
        public string Document_Id;
        public byte Document_IsPartOfEye;
        public byte Document_IsPartOfIgnorance;
        public int ReachableOnDay_ReachableOnDay;

        public OnlinePresenceDocument()
        {
            ObjectHandle = null;
        }

        /// <summary>
        /// Binds by id and fills the class fields first, then the four template fields; a missing
        /// id throws before either copy.
        /// </summary>
        public OnlinePresenceDocument(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
		/// <summary>
		/// Name lookup uses ClassId 65488; a miss throws with the given name in the message.
		/// </summary>
		public OnlinePresenceDocument(string aName)
        {
            ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object {0} could not be found.", aName));
            }
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        public OnlinePresenceDocument(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OnlinePresenceDocument(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        /// <summary>
        /// Adopts the caller's object and snapshots it once; later changes to it do not appear in
        /// these fields.
        /// </summary>
        public OnlinePresenceDocument(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        public Access.Interop.Native.Reference Ref
        {
            // Derives the native reference from the handle on each access through
            // DataObjectToReference.
            get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
        }
        #endregion //IData
    }
    /// <summary>
    /// Template view with a signed tab value, a string tool id and a byte close flag; it has no
    /// class-bound variant here. It supports rebinding, reloading and writing back like the other
    /// template classes.
    /// </summary>
    [Access.Interop.GenerateMemberIds()]
    public class OpenAppOrTab : IOpenAppOrTab
    {
        public const ushort TemplateId = 43821; 
        public static Access.Base.TemplateMemberId sOpenAppOrTab_Tab;
        /// <summary>
        /// Signed byte holding -128 to 127, matched by an sbyte slot in Layout.
        /// </summary>
        public sbyte OpenAppOrTab_Tab;
        public static Access.Base.TemplateMemberId sOpenAppOrTab_ToolId;
        public string OpenAppOrTab_ToolId;
        public static Access.Base.TemplateMemberId sOpenAppOrTab_Close;
        /// <summary>
        /// A raw byte flag rather than a bool, so any of the 256 values is kept as stored.
        /// </summary>
        public byte OpenAppOrTab_Close;
        
        /// <summary>
        /// Unbound until AttachTo; repository calls throw RepositoryException before then.
        /// </summary>
        public OpenAppOrTab()
        {
            ObjectHandle = null;
        }
        
        /// <summary>
        /// Resolves the id or throws System.Exception with the id formatted in hex.
        /// </summary>
        public OpenAppOrTab(uint aObjectId)
        {
            ObjectHandle = Access.Repository.GetObject(aObjectId);
            if(ObjectHandle == null)
            {
                throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OpenAppOrTab(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        public OpenAppOrTab(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        public OpenAppOrTab(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        
        #region IData
        public Access.Base.IDataObject ObjectHandle { get; private set; }
        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }
        /// <summary>
        /// Replaces the handle and overwrites Tab, ToolId and Close from the new object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Pushes the three fields back only when the handle is bound and is an
        /// Access.Base.Instance.
        /// </summary>
        public void WriteToRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            // A handle that is some other IDataObject is treated as not writable and triggers
            // ConstMemberException before any write happens.
            var objectHandle = ObjectHandle as Access.Base.Instance;
            if(objectHandle == null)
            {
                throw new Access.Base.ConstMemberException();
            }
                
            objectHandle.SetTemplateDataFromManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Refreshes all three fields from the bound object, discarding unsaved edits.
        /// </summary>
        public void ReadFromRepository()
        {
            if(ObjectHandle == null)
            {
                throw new Access.RepositoryException("The object is not bound to the repository.");
            }
            ObjectHandle.CopyTemplateDataToManaged(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
        #endregion //IData

        #region NetCode
        /// <summary>
        /// Packed to 1 + 4 + 1 = 6 bytes with the uint at offset 1. Default alignment would pad
        /// after the sbyte and at the end, putting the uint at offset 4 and making the struct 12
        /// bytes.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            /// <summary>
            /// Member order here matches the managed field order, and with no padding, moving any
            /// field shifts the offsets of all the fields after it.
            /// </summary>
            public sbyte OpenAppOrTab_Tab;
            public uint OpenAppOrTab_ToolId;
            public byte OpenAppOrTab_Close;
        }
        #endregion //NetCode
    }
}
