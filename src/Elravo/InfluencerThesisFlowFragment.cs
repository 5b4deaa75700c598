/*
 * Carries class data and InfluencerThesis template data together in one managed object tied to one
 * repository handle. Each binding constructor resolves the handle and then copies class data and
 * template data from it, in that order. The handle resolves by id, by name under ClassId, or from
 * a reference or an existing object. The private ObjectHandle setter is used only by the
 * constructors, so rebinding means building a new instance. Ref converts the handle with
 * Convert.DataObjectToReference.
 */
namespace Elravo
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;

    using Access;
    using Access.Interop;
    using Access.Base;
    using Access.Draft;
    




    /// <summary>
    /// Object InfluencerThesisFlowFragment[TemplateId: 0xEBBC (60348)
    /// ClassId: 0xFFF1]
    /// </summary>
    public class InfluencerThesisFlowFragment : IFlowFragment
                                              , IInfluencerThesis
    {
        /// <summary>
        /// ClassId is the key the name constructor passes to GetObjectByName, and two other flow
        /// fragment classes share its value. TemplateId matches InfluencerThesis.
        /// </summary>
        public const ushort ClassId = 65521; // 0xFFF1
        public const ushort TemplateId = 60348; // 0xEBBC

        /// <summary>
        /// These class-level fields mirror those of InfluencerFollowerCountFlowFragment, and only
        /// the last field differs.
        /// </summary>
        public List<Connection>                        Connections;
        public Access.Base.Reference                   Parent;
        public Access.Base.ListReference               Children;
        public Access.Base.ListReference               Attachments;
        public Access.Base.Reference                   Image;
        public string                          Name;
        public string                          TechnicalName;
        public string                          Description;
        public Access.Base.Byte4                       Color;
        /// <summary>
        /// The thesis text is a managed string here, while the packed layout in InfluencerThesis
        /// holds this member as a uint.
        /// </summary>
        public string                          InfluencerThesis_ThesisTextValue;

        #region Object interface
        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        /// <summary>
        /// This depends on Convert.DataObjectToReference and not on a Ref member of the handle.
        /// </summary>
        public Access.Interop.Native.Reference   Ref
        {
            get
            {
                return Access.Interop.Convert.DataObjectToReference(ObjectHandle);
            }
        }
        #endregion


        /// <summary>
        /// Because only constructors assign ObjectHandle, this object stays unbound.
        /// </summary>
        public InfluencerThesisFlowFragment()
        {
            this.ObjectHandle = null;
        }
        /// <summary>
        /// A miss throws with the id in uppercase hex; for id 26 the message reads "Object 0x1A
        /// could not be found.". On success, class data is copied before template data.
        /// </summary>
        public InfluencerThesisFlowFragment(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            this.ObjectHandle.CopyClassDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// This is resolved by name under ClassId 65521, and the error message quotes the name
        /// unchanged.
        /// </summary>
        public InfluencerThesisFlowFragment(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            
            this.ObjectHandle.CopyClassDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The converted handle is taken as it is, and both copies follow straight away.
        /// </summary>
        public InfluencerThesisFlowFragment(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// ToObject on the base reference provides the handle for the two copies.
        /// </summary>
        public InfluencerThesisFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        /// <summary>
        /// An existing data object becomes the handle directly, and the same class-then-template
        /// copy runs on it.
        /// </summary>
        public InfluencerThesisFlowFragment(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerThesisFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
