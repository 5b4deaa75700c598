 /*
  * Exposes a repository object of class 65521 with template 63838 as one managed instance holding
  * both the flow-fragment fields and the Person_Person template member. Each binding constructor
  * resolves ObjectHandle from an id, a name within ClassId, a native or base reference, or a given
  * data object. It then runs the class copy followed by the template copy. Fields are filled at
  * construction, and no method here writes them back or reloads them.
  */
 namespace Elravo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using Access;

    #region NewTargetPersonFlowFragment

    
    
    using Access.Draft;
    
    using Access.Base;
    
    
    using Access.Interop;
    using Access.Interop.Native;

    
    public class NewTargetPersonFlowFragment : IFlowFragment, INewTargetPerson
    {
        /// <summary>
        /// The three flow-fragment wrappers share this class number and differ in TemplateId.
        /// </summary>
        public const ushort ClassId = 65521;
        public const ushort TemplateId = 63838;






        /// <summary>
        /// Stays unbound, since there is no later binding method in this class.
        /// </summary>
        public NewTargetPersonFlowFragment()
        {
            this.ObjectHandle = null;
        }
        
        
        /// <summary>
        /// The id lookup does not use ClassId. A miss throws with the id in hex, such as 0x1F for
        /// 31.
        /// </summary>
        public NewTargetPersonFlowFragment(uint aObjectId)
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
        /// The name lookup is scoped by ClassId, and a null result throws before either copy runs.
        /// </summary>
        public NewTargetPersonFlowFragment(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewTargetPersonFlowFragment(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        /// <summary>
        /// Copies from the object that ToObject yields, in the same class-then-template order.
        /// </summary>
        public NewTargetPersonFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewTargetPersonFlowFragment(IDataObject aObject)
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
                // Converted from the current handle on each read.
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }

                
                
        
        /// <summary>
        /// Public fields, so both reflection copies, which receive Public and Instance flags, can
        /// reach them.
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
        /// Template member matching NewTargetPerson.Person_Person.
        /// </summary>
        public Access.Base.Reference Person_Person;
        
          }
     #endregion
}
