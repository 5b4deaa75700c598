/*
 * Holds the class data of one repository object of class 65392 as public fields covering
 * references, strings, point bytes, colors, position, outline, flags and a 2D transform. Binding
 * constructors resolve ObjectHandle by id, name, reference or object, then fill every field with
 * CopyClassDataToManaged. WriteToRepository pushes edits back through SetClassDataFromManaged, and
 * ReadFromRepository reloads them. Member ids here are ClassMemberId values, not template ids.
 */
using System;
using Access;
using Access.Base;
using Access.Interop;
using Access.Interop.Native;
using System.Runtime.InteropServices;

namespace Elravo
{
    [GenerateMemberIds]
    public class Zone : IZone
    {
        public const ushort ClassId = 65392;
        /// <summary>
        /// One static id per data field, named as s plus the field name.
        /// </summary>
        public static ClassMemberId sParent;
        public static ClassMemberId sImage;
        public static ClassMemberId sName;
        public static ClassMemberId sTechnicalName;
        public static ClassMemberId sDescription;
        public static ClassMemberId sPoints;
        public static ClassMemberId sChildren;
        public static ClassMemberId sShapeType;
        public static ClassMemberId sColor;
        public static ClassMemberId sPositionX;
        public static ClassMemberId sPositionY;
        public static ClassMemberId sZIndex;
        public static ClassMemberId sOutlineColor;
        public static ClassMemberId sOutlineSize;
        public static ClassMemberId sOutlineStyle;
        public static ClassMemberId sVisible;
        public static ClassMemberId sLocked;
        public static ClassMemberId sDisplayNameColor;
        public static ClassMemberId sShowDisplayName;
        public static ClassMemberId sDropShadow;
        public static ClassMemberId sDisplayNameSize;
        public static ClassMemberId sTransformRotation;
        public static ClassMemberId sTransformXAxisX;
        public static ClassMemberId sTransformXAxisY;
        public static ClassMemberId sTransformYAxisX;
        public static ClassMemberId sTransformYAxisY;
        public static ClassMemberId sTransformPivotX;
        public static ClassMemberId sTransformPivotY;
        public static ClassMemberId sDisplayNamePosX;
        public static ClassMemberId sDisplayNamePosY;

        public Access.Base.Reference Parent;
        public Access.Base.Reference Image;
        public String Name;
        public String TechnicalName;
        public String Description;
        /// <summary>
        /// Variable-length bytes; in Layout it is declared without ByValArray, unlike the fixed
        /// four-byte colors.
        /// </summary>
        public Byte[] Points;
        public Access.Base.ListReference Children;
        public byte ShapeType;
        public Byte4 Color;
        public Single PositionX;
        public Single PositionY;
        public Single ZIndex;
        public Byte4 OutlineColor;
        public byte OutlineSize;
        public byte OutlineStyle;
        /// <summary>
        /// Flags are kept as bytes, matching the one-byte slots in Layout.
        /// </summary>
        public byte Visible;
        public byte Locked;
        public Byte4 DisplayNameColor;
        public byte ShowDisplayName;
        public byte DropShadow;
        public byte DisplayNameSize;
        public Single TransformRotation;
        public Single TransformXAxisX;
        public Single TransformXAxisY;
        public Single TransformYAxisX;
        public Single TransformYAxisY;
        public Single TransformPivotX;
        public Single TransformPivotY;
        public Single DisplayNamePosX;
        public Single DisplayNamePosY;

        /// <summary>
        /// Unbound until AttachTo; before then Ref throws NullReferenceException.
        /// </summary>
        public Zone()
        {
            ObjectHandle = null;
        }

        public Zone(UInt32 aObjectId)
        {
            ObjectHandle = Repository.GetObject(aObjectId);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object 0x{0:X} could not be found.", aObjectId));
            ObjectHandle.CopyClassDataToManaged<Zone>(this);
        }

        /// <summary>
        /// Looks the object up by name within ClassId and throws with the name when nothing is
        /// returned.
        /// </summary>
        public Zone(String aName)
        {
            ObjectHandle = Repository.GetObjectByName(ClassId, aName);
            if (ObjectHandle == null)
                throw new Exception(String.Format("Object {0} could not be found.", aName));
            ObjectHandle.CopyClassDataToManaged<Zone>(this);
        }

        public Zone(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<Zone>(this);
        }

        public Zone(Access.Base.Reference aReference)
        {
            ObjectHandle = aReference.ToObject;
            ObjectHandle.CopyClassDataToManaged<Zone>(this);
        }

        public Zone(IDataObject aObject)
        {
            ObjectHandle = aObject;
            ObjectHandle.CopyClassDataToManaged<Zone>(this);
        }

        public IDataObject ObjectHandle { get; private set; }

        public Access.Interop.Native.Reference Ref
        {
            get { return ObjectHandle.Ref; }
        }

        /// <summary>
        /// Rebinds to another object and overwrites every field with that object's class data.
        /// </summary>
        public void AttachTo(Access.Interop.Native.Reference aReference)
        {
            ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
            ObjectHandle.CopyClassDataToManaged<Zone>(this);
        }

        /// <summary>
        /// An unbound handle raises RepositoryException and a non-Instance handle raises
        /// ConstMemberException; only then are the fields written.
        /// </summary>
        public void WriteToRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            var lInstance = ObjectHandle as Instance;
            if (lInstance == null)
                throw new ConstMemberException();
            lInstance.SetClassDataFromManaged<Zone>(this);
        }

        /// <summary>
        /// Discards unsaved field edits by reloading the class data.
        /// </summary>
        public void ReadFromRepository()
        {
            if (ObjectHandle == null)
                throw new RepositoryException("The object is not bound to the repository.");
            ObjectHandle.CopyClassDataToManaged<Zone>(this);
        }

        /// <summary>
        /// With Pack = 1 the runtime adds no alignment, so padding is declared by hand. Field order
        /// fixes the offsets, so inserting or moving a field shifts everything after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Layout
        {
            public Access.Interop.Native.Reference Parent;
            public Access.Interop.Native.Reference Image;
            public UInt32 Name;
            public UInt32 TechnicalName;
            public UInt32 Description;
            public byte[] Points;
            public Access.Interop.Native.ListReference Children;
            public byte ShapeType;
            /// <summary>
            /// ShapeType's byte plus these three pad bytes make four, so Color starts four bytes
            /// after ShapeType.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            byte[] _padc_ff70_0;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] Color;
            public float PositionX;
            public float PositionY;
            public float ZIndex;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] OutlineColor;
            /// <summary>
            /// OutlineSize, OutlineStyle, Visible and Locked already fill four bytes, so no padding
            /// follows them.
            /// </summary>
            public byte OutlineSize;
            public byte OutlineStyle;
            public byte Visible;
            public byte Locked;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] DisplayNameColor;
            public byte ShowDisplayName;
            public byte DropShadow;
            public byte DisplayNameSize;
            /// <summary>
            /// ShowDisplayName, DropShadow and DisplayNameSize take three bytes; this pad byte
            /// completes four before TransformRotation.
            /// </summary>
            byte _padc_ff70_1;
            public float TransformRotation;
            public float TransformXAxisX;
            public float TransformXAxisY;
            public float TransformYAxisX;
            public float TransformYAxisY;
            public float TransformPivotX;
            public float TransformPivotY;
            public float DisplayNamePosX;
            public float DisplayNamePosY;
        }
    }
}
