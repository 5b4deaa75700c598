/*
 * Carries class data and InfluencerFollowerCount template data together in one managed object,
 * bound to one repository handle. Each binding constructor resolves the handle and then copies
 * class data and template data from it, in that order. The handle resolves by numeric id, by name
 * under ClassId, or from a reference or an existing object. ObjectHandle's setter is private and
 * no method besides the constructors assigns it, so the binding is fixed once construction ends.
 * Ref converts the handle with Convert.DataObjectToReference.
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
    /// Object InfluencerFollowerCountFlowFragment[TemplateId: 0x4D1B (19739)
    /// ClassId: 0xFFF1]
    /// </summary>
    public class InfluencerFollowerCountFlowFragment : IFlowFragment
                                                     , IInfluencerFollowerCount
    {
        /// <summary>
        /// ClassId is the value the name constructor passes to GetObjectByName.
        /// InfluencerThesisFlowFragment and InsiderAccessFlowFragment declare the same value.
        /// TemplateId equals the one on InfluencerFollowerCount.
        /// </summary>
        public const ushort ClassId = 65521; // 0xFFF1
        public const ushort TemplateId = 19739; // 0x4D1B

        /// <summary>
        /// These nine fields are class-level data: links, parent, children, attachments, image,
        /// texts and a 4-byte color. They come before the single template field.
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
        /// This template field shares its name and int type with InfluencerFollowerCount's field.
        /// </summary>
        public int                             InfluencerFollowerCount_AddCount;

        #region Object interface
        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        /// <summary>
        /// This converts the handle through Convert.DataObjectToReference rather than reading a Ref
        /// member on it.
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
        /// Nothing else in the class assigns ObjectHandle, so an object built this way stays
        /// unbound.
        /// </summary>
        public InfluencerFollowerCountFlowFragment()
        {
            this.ObjectHandle = null;
        }
        /// <summary>
        /// An unknown id throws before any copy is made; for id 4096 the message reads "Object
        /// 0x1000 could not be found.". Otherwise class data is copied first and template data
        /// second, both from the same handle.
        /// </summary>
        public InfluencerFollowerCountFlowFragment(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            this.ObjectHandle.CopyClassDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The name lookup is keyed by ClassId 65521, and the name appears unchanged in the error
        /// message.
        /// </summary>
        public InfluencerFollowerCountFlowFragment(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            
            this.ObjectHandle.CopyClassDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The converted handle is used without a null check before the two copies.
        /// </summary>
        public InfluencerFollowerCountFlowFragment(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The base reference's ToObject supplies the handle, followed by the same
        /// class-then-template copy.
        /// </summary>
        public InfluencerFollowerCountFlowFragment(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        /// <summary>
        /// This binds to an existing object directly and runs the same two copies.
        /// </summary>
        public InfluencerFollowerCountFlowFragment(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<InfluencerFollowerCountFlowFragment>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
