 /*
  * Presents a repository object of class 65489, implementing IDialogue, that carries template
  * 4821. Its generic dialogue fields and the six NewTelephoneCall template members sit on one
  * instance. Each binding constructor sets ObjectHandle, then copies class data and afterwards
  * template data into this instance by reflection with the same flags. Values are filled at
  * construction, and the class has no write-back, reload or AttachTo.
  */
 namespace Elravo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using Access;

    #region NewTelephoneCallDialogue

    
    
    using Access.Draft;
    
    using Access.Base;
    
    
    using Access.Interop;
    using Access.Interop.Native;

    
    public class NewTelephoneCallDialogue : IDialogue, INewTelephoneCall
    {
        /// <summary>
        /// Differs from the flow-fragment class number 65521. The name constructor uses it to scope
        /// its lookup.
        /// </summary>
        public const ushort ClassId = 65489;
        /// <summary>
        /// Matches NewTelephoneCall.TemplateId, and the template fields at the end repeat that
        /// class's managed fields.
        /// </summary>
        public const ushort TemplateId = 4821;






        /// <summary>
        /// Unbound, and with no binding method here the fields keep their defaults.
        /// </summary>
        public NewTelephoneCallDialogue()
        {
            this.ObjectHandle = null;
        }
        
        
        /// <summary>
        /// The id lookup does not use ClassId.
        /// </summary>
        public NewTelephoneCallDialogue(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        /// <summary>
        /// Searches by name within ClassId only and throws when nothing matches, e.g. "Object
        /// Greeting could not be found."
        /// </summary>
        public NewTelephoneCallDialogue(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewTelephoneCallDialogue(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewTelephoneCallDialogue(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        /// <summary>
        /// Takes the given data object as its handle and copies from it at once.
        /// </summary>
        public NewTelephoneCallDialogue(IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public IDataObject ObjectHandle { get; private set; }

        
        public Access.Interop.Native.Reference Ref
        {
            get
            {
                // Converted from the handle on every read, not cached.
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }

                
                
        
        /// <summary>
        /// Dialogue-level fields, kept public so the reflection copies can reach them.
        /// </summary>
        public List<Connection> Connections;     
        public Access.Base.Reference Parent;    
        public Access.Base.ListReference Children; 
        
        
        public Access.Base.ListReference Attachments; 
        public Access.Base.Reference Image; 
        
        public string Name;      
        public string TechnicalName;     
        public string Description;   
        public Byte4 Color;      
        
        
        public Access.Base.ListReference ListenerDocument_To;
        public Access.Base.Reference ListenerDocument_From;
        public Access.Base.Reference ListenerDocument_Owner;
        /// <summary>
        /// Raw byte values, as in NewTelephoneCall.
        /// </summary>
        public byte Dialogue_NoArchive;
        public byte Dialogue_AddProtocolInstantly;
        /// <summary>
        /// A managed string here, while the native layout in NewTelephoneCall stores this member as
        /// uint.
        /// </summary>
        public string CallId_CallId;
        
          }
     #endregion
}
