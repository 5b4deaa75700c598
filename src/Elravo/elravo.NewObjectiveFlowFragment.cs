 /*
  * Presents a repository object of class 65521 that also carries template 17769. Its generic
  * flow-fragment data and the objective members all sit as public fields on one instance. Every
  * binding constructor sets ObjectHandle and then runs two reflection copies into this instance,
  * class data first and template data second. The name constructor searches within ClassId. This
  * class has no AttachTo, ReadFromRepository or WriteToRepository, so the fields reflect the
  * object as of construction.
  */
 namespace Elravo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using Access;

    #region NewObjectiveFlowFragment

    
    
    using Access.Draft;
    
    using Access.Base;
    
    
    using Access.Interop;
    using Access.Interop.Native;

    
    public class NewObjectiveFlowFragment : IFlowFragment, INewObjective
    {
        /// <summary>
        /// Class number shared with the other flow-fragment wrappers here. The name constructor
        /// passes it to scope the lookup.
        /// </summary>
        public const ushort ClassId = 65521;
        /// <summary>
        /// Same template number as NewObjective, whose three template fields are repeated at the
        /// end of this class.
        /// </summary>
        public const ushort TemplateId = 17769;






        /// <summary>
        /// Builds an unbound wrapper. Its fields stay at their defaults, since no method in this
        /// class binds it later.
        /// </summary>
        public NewObjectiveFlowFragment()
        {
            this.ObjectHandle = null;
        }
        
        
        public NewObjectiveFlowFragment(uint aObjectId)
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
        /// Looks the name up only among objects of ClassId. A miss throws with the name in the
        /// message, e.g. "Object Intro could not be found."
        /// </summary>
        public NewObjectiveFlowFragment(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (this.ObjectHandle == null)
            {
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            }
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewObjectiveFlowFragment(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewObjectiveFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            this.ObjectHandle.CopyTemplateDataToManaged(this, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }

        
        public NewObjectiveFlowFragment(IDataObject aObject)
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
                // Converts through the interop helper rather than asking the handle for its Ref.
                return Access.Interop.Convert.DataObjectToReference(this.ObjectHandle);
            }
        }

                
                
        
        /// <summary>
        /// These are public instance fields, so they are within reach of the binding flags both
        /// copy calls receive.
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
        
        
        public Access.Base.Reference NewObjective_TargetPerson;
        public string NewObjective_Text;
        public string NewObjectiveGER_Text;
        
          }
     #endregion
}
