/*
 * Exposes a repository object of class 65445 as managed fields: names, description, MIME type, an
 * asset type byte, a byte payload and a color. Construction by id, name, reference or existing
 * object binds an IDataObject handle and copies class data into the fields by reflection. AttachTo
 * rebinds and ReadFromRepository refreshes. WriteToRepository sends the fields back when the
 * handle is an Instance. Every transfer uses the class-data calls, not the template ones.
 */
using System;
using System.Reflection;

using Access;
using Access.Base;
using Access.Interop;

namespace Elravo
{
    #region Class Asset

    [GenerateMemberIds]
    public class Asset : IAsset
    {
        /// <summary>
        /// Static class member ids, one per data field, each named as its field with an s prefix.
        /// </summary>
        public static Access.Base.ClassMemberId sName;
        public static Access.Base.ClassMemberId sTechnicalName;
        public static Access.Base.ClassMemberId sDescription;
        public static Access.Base.ClassMemberId sMimeType;
        public static Access.Base.ClassMemberId sAssetType;
        public static Access.Base.ClassMemberId sData;
        public static Access.Base.ClassMemberId sColor;

        public const ushort ClassId = 65445;

        public string Name;
        public string TechnicalName;
        public string Description;
        public string MimeType;
        public byte AssetType;
        public byte[] Data;
        public Access.Base.Byte4 Color;

        /// <summary>
        /// Packed native image: the four string members occupy 4-byte uint slots at offsets 0, 4, 8
        /// and 12, and AssetType is at 16. The three explicit padding bytes at 17 to 19 keep Data
        /// at offset 20, since Pack = 1 adds no padding itself.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public uint Name;
            public uint TechnicalName;
            public uint Description;
            public uint MimeType;
            public byte AssetType;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 3)]
            private byte[] _padc_ffa5_0;
            public byte[] Data;
            /// <summary>
            /// Color is marshaled as exactly four inline bytes, matching the Byte4 used by the
            /// managed field.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] Color;
        }

        #region Constructors

        /// <summary>
        /// Unbound until AttachTo; Ref and both repository methods need a handle.
        /// </summary>
        public Asset()
        {
            ObjectHandle = null;
        }

        public Asset(uint aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));

            ObjectHandle.CopyClassDataToManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Looks the object up by name within ClassId; a miss throws with the given name in the
        /// message.
        /// </summary>
        public Asset(string aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);

            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));

            ObjectHandle.CopyClassDataToManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public Asset(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public Asset(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public Asset(Access.Base.IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion

        #region Properties

        public Access.Base.IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Rebinds and overwrites every field from the new object.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            // Only an Instance handle is writable; other handle kinds raise ConstMemberException,
            // and an unbound wrapper raises RepositoryException first.
            if (!(ObjectHandle is Access.Base.Instance))
                throw new Access.Base.ConstMemberException();

            (ObjectHandle as Access.Base.Instance).SetClassDataFromManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Re-copies all seven class fields from the bound object, replacing unsaved local edits.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");

            ObjectHandle.CopyClassDataToManaged<Asset>(this, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        #endregion
    }

    #endregion
}
