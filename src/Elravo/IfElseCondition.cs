/*
 * Carries class data and IfElse template data together in one managed object. Each binding
 * constructor copies from the same handle twice, class data first and template data second. The
 * class has no AttachTo, read or write methods, and ObjectHandle has a private setter, so only a
 * constructor sets the binding. Ref is built with Convert.DataObjectToReference rather than read
 * from the handle.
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
    /// Object IfElseCondition[TemplateId: 0xB92C (47404)
    /// ClassId: 0xFFCD]
    /// </summary>
    public class IfElseCondition : ICondition
                                 , IIfElse
    {
        /// <summary>
        /// The name constructor passes ClassId to GetObjectByName. TemplateId holds the same value
        /// that IfElse declares.
        /// </summary>
        public const ushort ClassId = 65485; // 0xFFCD
        public const ushort TemplateId = 47404; // 0xB92C

        /// <summary>
        /// The first six fields are class-level fields of the kind Hub has, with Expression where
        /// Hub has Description. The IfElse_ fields repeat IfElse's names and types.
        /// </summary>
        public List<Connection>                        Connections;
        public Access.Base.Reference                   Parent;
        public string                          Name;
        public string                          TechnicalName;
        public string                          Expression;
        public Access.Base.Byte4                       Color;
        public Access.Base.ListReference               IfElse_SolvedEntities;
        public Access.Base.ListReference               IfElse_UnsolvedEntities;
        public int                             IfElse_CountSolved;
        public int                             IfElse_CountUnsolved;
        public sbyte                           IfElse_Mode;
        public int                             IfElse_SolvedUnsolvedBalance;

        #region Object interface
        /// <summary>
        /// Gets/sets the bound object in the repository.
        /// </summary>
        public IDataObject               ObjectHandle  { get; private set; }

        /// <summary>
        /// This converts the handle through Convert.DataObjectToReference instead of reading a Ref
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
        /// No method here sets ObjectHandle later, so an object built this way stays unbound.
        /// </summary>
        public IfElseCondition()
        {
            this.ObjectHandle = null;
        }
        /// <summary>
        /// The id lookup throws on a miss, for example "Object 0x1A could not be found." for id 26.
        /// Otherwise two copies run against the same handle: class data, then template data.
        /// </summary>
        public IfElseCondition(uint aObjectId)
        {
            this.ObjectHandle = Repository.GetObject(aObjectId);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
            
            this.ObjectHandle.CopyClassDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The name is resolved under ClassId 65485, and the same two-pass copy follows.
        /// </summary>
        public IfElseCondition(string aName)
        {
            this.ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            
            if (this.ObjectHandle == null)
                throw new Exception(string.Format("Object {0} could not be found.", aName));
            
            this.ObjectHandle.CopyClassDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The handle is used as converted, and both copies run on it immediately.
        /// </summary>
        public IfElseCondition(Access.Interop.Native.Reference aReference)
        {
            this.ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            this.ObjectHandle.CopyClassDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        /// <summary>
        /// The base reference's ToObject supplies the handle, and class data is copied before
        /// template data as in the other constructors.
        /// </summary>
        public IfElseCondition(Access.Base.Reference aReference)
        {
            this.ObjectHandle = aReference.ToObject;
            this.ObjectHandle.CopyClassDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);   
        }
        public IfElseCondition(Access.Base.IDataObject aObject)
        {
            this.ObjectHandle = aObject;
            this.ObjectHandle.CopyClassDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            this.ObjectHandle.CopyTemplateDataToManaged<IfElseCondition>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
