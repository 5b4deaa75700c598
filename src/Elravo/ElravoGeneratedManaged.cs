/*
 * Wraps repository data objects in managed classes whose fields hold a copy of each object's
 * template members. The fragment and dialogue classes also hold a copy of the object's class
 * members. Every class keeps an IDataObject in ObjectHandle. Its constructors bind that handle
 * from an object id, a native or base Reference, an existing IDataObject, or, for the
 * ClassId-bearing classes, a name, and then copy data into the fields by reflection over public
 * and non-public instance fields. Only the five template classes can rebind with AttachTo, re-read
 * with ReadFromRepository and push values back with WriteToRepository; their nested Layout structs
 * repeat the same members in the same order with Pack=1. Because the members are plain fields,
 * they change only when code assigns them or when one of these copy calls runs.
 */
namespace Elravo
{
    using Access;
    using Access.Base;
    using Access.Draft;
    using Access.Interop;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Reference = Access.Interop.Native.Reference;

    /// <summary>
    /// Each static TemplateMemberId here is named s followed by the name of the instance field it
    /// goes with. Nothing in this class assigns them. Message mirrors a single template member,
    /// Message_Sender.
    /// </summary>
    [GenerateMemberIds]
    public class Message : IMessage
    {
        /// <summary>
        /// Identifies the template this class mirrors. Only Message uses 35549, while each fragment
        /// or dialogue class below repeats the TemplateId of its template class.
        /// </summary>
        public const ushort TemplateId = 35549;
        public static TemplateMemberId sMessage_Sender;
        /// <summary>
        /// A string here, but the same member is declared as a uint in Layout.
        /// </summary>
        public string Message_Sender;

        /// <summary>
        /// Leaves the wrapper unbound until AttachTo is called. While ObjectHandle is null,
        /// ReadFromRepository and WriteToRepository throw RepositoryException, and reading Ref
        /// throws NullReferenceException because it dereferences the handle.
        /// </summary>
        public Message()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Looks the object up by numeric id and fails before any copy when the repository returns
        /// null. The {0:X} format prints the id in upper-case hex, so id 255 gives "Object 0xFF
        /// could not be found.". The exception is a plain Exception, not a RepositoryException.
        /// </summary>
        public Message(uint aObjectId)
        {
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            // The flags let the copy reach non-public instance fields as well as public ones. The
            // generic argument names this class as the target type.
            this.ObjectHandle.CopyTemplateDataToManaged<Message>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Binds through the native Reference alias declared at the top. Unlike the id constructor,
        /// there is no null check, so whatever ReferenceToDataObject returns goes straight into the
        /// copy call.
        /// </summary>
        public Message(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<Message>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Takes the Access.Base.Reference type, which differs from the native alias. Its ToObject
        /// property supplies the handle, again with no null check before copying.
        /// </summary>
        public Message(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<Message>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Wraps a handle the caller already holds, so the caller and this wrapper share the same
        /// IDataObject.
        /// </summary>
        public Message(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<Message>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Rebinds an existing wrapper, for example one made with the parameterless constructor,
        /// and then re-copies the template fields from the new object. Field values set earlier and
        /// not written back are overwritten.
        /// </summary>
        public void AttachTo(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<Message>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Re-copies repository values over the fields, discarding unsaved local changes. The null
        /// check turns use of an unbound wrapper into a RepositoryException instead of a null
        /// dereference.
        /// </summary>
        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            this.ObjectHandle.CopyTemplateDataToManaged<Message>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Both checks run before anything is written, so an unbound wrapper, or a handle that is
        /// not an Instance, leaves the repository object untouched.
        /// </summary>
        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            // Only a handle that is an Instance accepts writes. Any other IDataObject passed to a
            // constructor or reached through a reference makes this method throw
            // ConstMemberException.
            Instance instance = this.ObjectHandle as Instance;
            if (instance == null)
            {
                throw new ConstMemberException();
            }
            instance.SetTemplateDataFromManaged<Message>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Set only by the constructors and AttachTo. The private setter keeps callers from
        /// swapping the handle without the matching re-copy of the fields.
        /// </summary>
        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Reads the reference straight from the handle. The fragment and dialogue classes instead
        /// convert the handle with DataObjectToReference.
        /// </summary>
        public Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// Sequential layout with Pack=1 places members in declaration order with no padding, so
        /// each offset is the sum of the sizes before it. Message's single uint makes this struct 4
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public uint Message_Sender;
        }
    }

    /// <summary>
    /// Follows the same bind, copy, read and write pattern as Message, for template 15282 with one
    /// reference member.
    /// </summary>
    [GenerateMemberIds]
    public class NewBookmark : INewBookmark
    {
        public const ushort TemplateId = 15282;
        public static TemplateMemberId sNewBookmark_Document;
        /// <summary>
        /// Held as Access.Base.Reference here but as the native Reference in Layout.
        /// </summary>
        public Access.Base.Reference NewBookmark_Document;

        public NewBookmark()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Same id lookup as Message; for id 4096 the failure text is "Object 0x1000 could not be
        /// found.".
        /// </summary>
        public NewBookmark(uint aObjectId)
        {
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmark>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewBookmark(Reference aReference)
        {
            // No null check follows the conversion, so a null result reaches the copy call
            // unguarded.
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmark>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewBookmark(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmark>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewBookmark(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmark>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Replaces the handle and re-copies the field, so a wrapper can be reused for a different
        /// bookmark object.
        /// </summary>
        public void AttachTo(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmark>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Throws RepositoryException before copying when the wrapper has never been bound.
        /// </summary>
        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmark>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Requires a bound handle that is an Instance. Otherwise it throws RepositoryException or
        /// ConstMemberException respectively, before any value is written.
        /// </summary>
        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            Instance instance = this.ObjectHandle as Instance;
            if (instance == null)
            {
                throw new ConstMemberException();
            }
            instance.SetTemplateDataFromManaged<NewBookmark>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Dereferences ObjectHandle, so it needs a bound wrapper.
        /// </summary>
        public Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// A single native Reference; with Pack=1 the struct size equals that type's size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public Reference NewBookmark_Document;
        }
    }

    /// <summary>
    /// Views template 15282 through a flow-fragment class. It adds class-level fields ahead of the
    /// template member and loads both groups. It has no AttachTo, ReadFromRepository or
    /// WriteToRepository, so its fields are filled only at construction.
    /// </summary>
    public class NewBookmarkFlowFragment : IFlowFragment, INewBookmark
    {
        /// <summary>
        /// NewDebriefingElementFlowFragment uses the same ClassId, 0xfff1. It is the only key,
        /// besides the name, that the name constructor passes to the lookup.
        /// </summary>
        public const ushort ClassId = 0xfff1;
        public const ushort TemplateId = 15282;
        /// <summary>
        /// Connections through Color come from CopyClassDataToManaged, and NewBookmark_Document
        /// comes from CopyTemplateDataToManaged.
        /// </summary>
        public List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        public Access.Base.Reference NewBookmark_Document;

        /// <summary>
        /// With no AttachTo and a private setter, a wrapper built this way keeps a null
        /// ObjectHandle for its whole lifetime. Ref then passes null to DataObjectToReference.
        /// </summary>
        public NewBookmarkFlowFragment()
        {
            this.ObjectHandle = null;
        }

        /// <summary>
        /// Every constructor of this class copies class data first and template data second.
        /// </summary>
        public NewBookmarkFlowFragment(uint aObjectId)
        {
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewBookmarkFlowFragment(Reference aReference)
        {
            // No null check guards the converted handle before the two copy calls.
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewBookmarkFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewBookmarkFlowFragment(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Looks the object up by ClassId and name. TemplateId is not passed, so the match is
        /// decided by class and name alone. A missing name "Intro" gives "Object Intro could not be
        /// found.", and a null name formats as empty text.
        /// </summary>
        public NewBookmarkFlowFragment(string aName)
        {
            this.ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewBookmarkFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Assigned only by the constructors, since nothing else in the class sets it.
        /// </summary>
        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Converts the handle into a native Reference on every read rather than asking the handle
        /// for its Ref.
        /// </summary>
        public Reference Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }

    /// <summary>
    /// Template 21597 mirrors five members: one ListReference, two Access.Base.Reference values and
    /// two bytes. Its bind, copy and write methods follow the same pattern as Message.
    /// </summary>
    [GenerateMemberIds]
    public class NewChat : INewChat
    {
        public const ushort TemplateId = 21597;
        public static TemplateMemberId sListenerDocument_To;
        public static TemplateMemberId sListenerDocument_From;
        public static TemplateMemberId sListenerDocument_Owner;
        public static TemplateMemberId sDialogue_NoArchive;
        public static TemplateMemberId sDialogue_AddProtocolInstantly;
        /// <summary>
        /// NewMail also declares the three members prefixed ListenerDocument_, each class with its
        /// own s-prefixed ids.
        /// </summary>
        public ListReference ListenerDocument_To;
        public Access.Base.Reference ListenerDocument_From;
        public Access.Base.Reference ListenerDocument_Owner;
        /// <summary>
        /// Kept as raw bytes, matching the byte members in Layout; no bool conversion happens in
        /// this class.
        /// </summary>
        public byte Dialogue_NoArchive;
        public byte Dialogue_AddProtocolInstantly;

        public NewChat()
        {
            this.ObjectHandle = null;
        }

        public NewChat(uint aObjectId)
        {
            // Returns an unbound-style failure as a plain Exception with the id in hex, for
            // example "Object 0x2A could not be found." for id 42.
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewChat>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewChat(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewChat>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewChat(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewChat>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewChat(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewChat>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Rebinds and re-copies all five mirrored members from the newly referenced object.
        /// </summary>
        public void AttachTo(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewChat>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewChat>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Writes back all mirrored members at once through SetTemplateDataFromManaged, after the
        /// same two guard checks as the other template classes.
        /// </summary>
        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            Instance instance = this.ObjectHandle as Instance;
            if (instance == null)
            {
                throw new ConstMemberException();
            }
            instance.SetTemplateDataFromManaged<NewChat>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Needs a bound handle, since it reads ObjectHandle.Ref directly.
        /// </summary>
        public Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// The list member uses the native ListReference type, unlike the managed field. With
        /// Pack=1 the two bytes sit directly after ListenerDocument_Owner, and the struct ends
        /// without trailing padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public Access.Interop.Native.ListReference ListenerDocument_To;
            public Reference ListenerDocument_From;
            public Reference ListenerDocument_Owner;
            public byte Dialogue_NoArchive;
            public byte Dialogue_AddProtocolInstantly;
        }
    }

    /// <summary>
    /// Views template 21597 through a dialogue class with ClassId 0xffd1, a value shared with
    /// NewMailDialogue. It loads class fields before template fields and offers no write-back or
    /// re-read.
    /// </summary>
    public class NewChatDialogue : IDialogue, INewChat
    {
        public const ushort ClassId = 0xffd1;
        public const ushort TemplateId = 21597;
        public List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// The template members follow the class-level fields and carry the same names and types as
        /// in NewChat.
        /// </summary>
        public ListReference ListenerDocument_To;
        public Access.Base.Reference ListenerDocument_From;
        public Access.Base.Reference ListenerDocument_Owner;
        public byte Dialogue_NoArchive;
        public byte Dialogue_AddProtocolInstantly;

        public NewChatDialogue()
        {
            this.ObjectHandle = null;
        }

        public NewChatDialogue(uint aObjectId)
        {
            // A missing id throws before either copy runs, so no field is partly filled.
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewChatDialogue(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewChatDialogue(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewChatDialogue(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// The lookup passes ClassId 0xffd1 and the name but not TemplateId 21597. A missing object
        /// throws a plain Exception that quotes the name.
        /// </summary>
        public NewChatDialogue(string aName)
        {
            this.ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewChatDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Converts the handle on each read; an unbound wrapper passes null to the conversion.
        /// </summary>
        public Reference Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }

    /// <summary>
    /// Template 14921 mirrors one Access.Base.Reference and four strings, two of the strings having
    /// names prefixed NewDebriefingElementGER_. It uses the same bind, copy, read and write pattern
    /// as Message.
    /// </summary>
    [GenerateMemberIds]
    public class NewDebriefingElement : INewDebriefingElement
    {
        public const ushort TemplateId = 14921;
        public static TemplateMemberId sNewDebriefingElement_Character;
        public static TemplateMemberId sNewDebriefingElement_Text;
        public static TemplateMemberId sNewDebriefingElement_Headline;
        public static TemplateMemberId sNewDebriefingElementGER_Headline;
        public static TemplateMemberId sNewDebriefingElementGER_Text;
        public Access.Base.Reference NewDebriefingElement_Character;
        /// <summary>
        /// The four string members here are each declared as uint in Layout.
        /// </summary>
        public string NewDebriefingElement_Text;
        public string NewDebriefingElement_Headline;
        public string NewDebriefingElementGER_Headline;
        public string NewDebriefingElementGER_Text;

        public NewDebriefingElement()
        {
            this.ObjectHandle = null;
        }

        public NewDebriefingElement(uint aObjectId)
        {
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                // For id 65535 the failure text is "Object 0xFFFF could not be found.".
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElement>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewDebriefingElement(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElement>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewDebriefingElement(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElement>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewDebriefingElement(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElement>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Replaces the handle and overwrites the reference and all four strings from the new
        /// object.
        /// </summary>
        public void AttachTo(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElement>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElement>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Refuses to write unless the wrapper is bound and its handle is an Instance.
        /// </summary>
        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            Instance instance = this.ObjectHandle as Instance;
            if (instance == null)
            {
                throw new ConstMemberException();
            }
            instance.SetTemplateDataFromManaged<NewDebriefingElement>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public IDataObject ObjectHandle { get; private set; }

        public Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// Layout holds one native Reference followed by four uints. With Pack=1 the uints add 16
        /// bytes, and the last one starts 12 bytes after the end of the Reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public Reference NewDebriefingElement_Character;
            public uint NewDebriefingElement_Text;
            public uint NewDebriefingElement_Headline;
            public uint NewDebriefingElementGER_Headline;
            public uint NewDebriefingElementGER_Text;
        }
    }

    /// <summary>
    /// Flow-fragment view of template 14921, sharing ClassId 0xfff1 with NewBookmarkFlowFragment.
    /// It copies class fields, then the five template members, and is read-only after construction.
    /// </summary>
    public class NewDebriefingElementFlowFragment : IFlowFragment, INewDebriefingElement
    {
        public const ushort ClassId = 0xfff1;
        public const ushort TemplateId = 14921;
        public List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// The template members follow the class-level fields with the same names as in
        /// NewDebriefingElement.
        /// </summary>
        public Access.Base.Reference NewDebriefingElement_Character;
        public string NewDebriefingElement_Text;
        public string NewDebriefingElement_Headline;
        public string NewDebriefingElementGER_Headline;
        public string NewDebriefingElementGER_Text;

        public NewDebriefingElementFlowFragment()
        {
            this.ObjectHandle = null;
        }

        public NewDebriefingElementFlowFragment(uint aObjectId)
        {
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewDebriefingElementFlowFragment(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewDebriefingElementFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewDebriefingElementFlowFragment(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Name lookup keyed by ClassId 0xfff1, the same key NewBookmarkFlowFragment uses, so
        /// TemplateId plays no part in the match.
        /// </summary>
        public NewDebriefingElementFlowFragment(string aName)
        {
            this.ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewDebriefingElementFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Builds the reference by conversion, not from ObjectHandle.Ref.
        /// </summary>
        public Reference Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }

    /// <summary>
    /// Template 34180 mirrors the same three ListenerDocument_ members as NewChat plus one document
    /// reference, without NewChat's two byte members.
    /// </summary>
    [GenerateMemberIds]
    public class NewMail : INewMail
    {
        public const ushort TemplateId = 34180;
        public static TemplateMemberId sListenerDocument_To;
        public static TemplateMemberId sListenerDocument_From;
        public static TemplateMemberId sListenerDocument_Owner;
        public static TemplateMemberId sDocumentReference_Document;
        public ListReference ListenerDocument_To;
        public Access.Base.Reference ListenerDocument_From;
        public Access.Base.Reference ListenerDocument_Owner;
        /// <summary>
        /// Like the other references, it is an Access.Base.Reference here and a native Reference in
        /// Layout.
        /// </summary>
        public Access.Base.Reference DocumentReference_Document;

        public NewMail()
        {
            this.ObjectHandle = null;
        }

        public NewMail(uint aObjectId)
        {
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewMail>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewMail(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewMail>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewMail(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewMail>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewMail(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyTemplateDataToManaged<NewMail>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Rebinds and re-copies all four members; unsaved field changes are overwritten.
        /// </summary>
        public void AttachTo(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyTemplateDataToManaged<NewMail>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void ReadFromRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            this.ObjectHandle.CopyTemplateDataToManaged<NewMail>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Needs a bound Instance handle; otherwise it throws before any member is written.
        /// </summary>
        public void WriteToRepository()
        {
            if (this.ObjectHandle == null)
            {
                throw new RepositoryException("The object is not bound to the repository.");
            }
            Instance instance = this.ObjectHandle as Instance;
            if (instance == null)
            {
                throw new ConstMemberException();
            }
            instance.SetTemplateDataFromManaged<NewMail>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public IDataObject ObjectHandle { get; private set; }

        public Reference Ref
        {
            get
            {
                return this.ObjectHandle.Ref;
            }
        }

        /// <summary>
        /// Layout holds one native ListReference followed by three native References, packed with
        /// no padding between them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct Layout
        {
            public Access.Interop.Native.ListReference ListenerDocument_To;
            public Reference ListenerDocument_From;
            public Reference ListenerDocument_Owner;
            public Reference DocumentReference_Document;
        }
    }

    /// <summary>
    /// Dialogue view of template 34180 with ClassId 0xffd1, the same ClassId NewChatDialogue uses.
    /// It copies class fields before template fields and has no write-back.
    /// </summary>
    public class NewMailDialogue : IDialogue, INewMail
    {
        public const ushort ClassId = 0xffd1;
        public const ushort TemplateId = 34180;
        public List<Access.Draft.Connection> Connections;
        public Access.Base.Reference Parent;
        public ListReference Children;
        public ListReference Attachments;
        public Access.Base.Reference Image;
        public string Name;
        public string TechnicalName;
        public string Description;
        public Byte4 Color;
        /// <summary>
        /// The template members follow the class-level fields and match NewMail's names and types.
        /// </summary>
        public ListReference ListenerDocument_To;
        public Access.Base.Reference ListenerDocument_From;
        public Access.Base.Reference ListenerDocument_Owner;
        public Access.Base.Reference DocumentReference_Document;

        public NewMailDialogue()
        {
            this.ObjectHandle = null;
        }

        public NewMailDialogue(uint aObjectId)
        {
            this.ObjectHandle = Access.Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewMailDialogue(Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewMailDialogue(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public NewMailDialogue(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Looks the object up by ClassId and name only. A missing object throws a plain Exception
        /// that quotes the name, and a null name formats as empty text.
        /// </summary>
        public NewMailDialogue(string aName)
        {
            this.ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<NewMailDialogue>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public IDataObject ObjectHandle { get; private set; }

        /// <summary>
        /// Converts the handle into a native Reference on every read; an unbound wrapper passes
        /// null to the conversion.
        /// </summary>
        public Reference Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }
    }
}
