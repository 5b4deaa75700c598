 /*
  * Wraps a repository object of class 65521 carrying template 60610. The generic flow-fragment
  * fields and the Person_Person template member are held side by side. Every binding constructor
  * copies class data first, then template data, into the same instance through reflection with
  * identical binding flags. There is no write-back or rebinding here, so the fields are a snapshot
  * taken at construction.
  */
 namespace Elravo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using Access;

    #region NewPersonFlowFragment

    
    
    using Access.Draft;
    
    using Access.Base;
    
    
    using Access.Interop;
    using Access.Interop.Native;

    
    public class NewPersonFlowFragment : IFlowFragment, INewPerson
    {
        /// <summary>
        /// The name lookup receives only this class number, not TemplateId.
        /// </summary>
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 60610;






        /// <summary>
        /// Leaves ObjectHandle null, and nothing in this class binds it afterwards.
        /// </summary>
        public NewPersonFlowFragment()
        {
            this.ObjectHandle = null;
        }
        
        
        public NewPersonFlowFragment(uint aObjectId)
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
        /// A null lookup result throws with the name, e.g. "Object Start could not be found.";
        /// otherwise both copies run.
        /// </summary>
        public NewPersonFlowFragment(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        /// <summary>
        /// Class data is copied before template data, the same order every binding constructor here
        /// uses.
        /// </summary>
        public NewPersonFlowFragment(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewPersonFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewPersonFlowFragment(IDataObject aObject)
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
                // Builds the reference from the handle through the interop converter, the reverse
                // direction of the conversion in the native-reference constructor.
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }

                
                
        
        /// <summary>
        /// Fragment-level fields, kept public so the reflection copies can reach them with the
        /// flags they are given.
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
        
        
        /// <summary>
        /// Same member name and type as in NewPerson.
        /// </summary>
        public Access.Base.Reference Person_Person;
        
          }
     #endregion
}
