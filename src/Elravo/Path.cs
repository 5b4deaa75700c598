/*
 * Managed mirror of the path class data: references to a parent, a start zone, a target zone and
 * an image, three text fields, a point buffer, and settings for drawing, outline, display name and
 * transform. Unlike the template types beside it, Path has a ClassId but no TemplateId and moves
 * only class data. The constructors, AttachTo and ReadFromRepository copy that data in, and
 * WriteToRepository copies it out through an Access.Base.Instance handle. Each managed field has a
 * static member id with an s prefix and a slot in the packed Layout struct, and all three lists
 * keep the same order.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices;

namespace Elravo
{
	[Access.Interop.GenerateMemberIds]
	public class Path : IPath
	{
		public const ushort ClassId = 0xFF9A;
		/// <summary>
		/// Thirty-three member ids, one for each data field, declared in field order.
		/// </summary>
		public static Access.Base.ClassMemberId sParent;
		public static Access.Base.ClassMemberId sStartZone;
		public static Access.Base.ClassMemberId sTargetZone;
		public static Access.Base.ClassMemberId sImage;
		public static Access.Base.ClassMemberId sName;
		public static Access.Base.ClassMemberId sTechnicalName;
		public static Access.Base.ClassMemberId sDescription;
		public static Access.Base.ClassMemberId sPoints;
		public static Access.Base.ClassMemberId sColor;
		public static Access.Base.ClassMemberId sPositionX;
		public static Access.Base.ClassMemberId sPositionY;
		public static Access.Base.ClassMemberId sZIndex;
		public static Access.Base.ClassMemberId sStartCap;
		public static Access.Base.ClassMemberId sEndCap;
		public static Access.Base.ClassMemberId sPathThickness;
		public static Access.Base.ClassMemberId sOutlineColor;
		public static Access.Base.ClassMemberId sOutlineSize;
		public static Access.Base.ClassMemberId sOutlineStyle;
		public static Access.Base.ClassMemberId sVisible;
		public static Access.Base.ClassMemberId sLocked;
		public static Access.Base.ClassMemberId sDisplayNameColor;
		public static Access.Base.ClassMemberId sShowDisplayName;
		public static Access.Base.ClassMemberId sDropShadow;
		public static Access.Base.ClassMemberId sDisplayNameSize;
		public static Access.Base.ClassMemberId sTransformRotation;
		public static Access.Base.ClassMemberId sTransformXAxisX;
		public static Access.Base.ClassMemberId sTransformXAxisY;
		public static Access.Base.ClassMemberId sTransformYAxisX;
		public static Access.Base.ClassMemberId sTransformYAxisY;
		public static Access.Base.ClassMemberId sTransformPivotX;
		public static Access.Base.ClassMemberId sTransformPivotY;
		public static Access.Base.ClassMemberId sDisplayNamePosX;
		public static Access.Base.ClassMemberId sDisplayNamePosY;

		/// <summary>
		/// Managed types differ from Layout where the data needs conversion: the strings here are
		/// uint in Layout, and the Byte4 colours are four-byte arrays there.
		/// </summary>
		public Access.Base.Reference Parent;
		public Access.Base.Reference StartZone;
		public Access.Base.Reference TargetZone;
		public Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		/// <summary>
		/// Raw point data kept as bytes. Its Layout counterpart is a byte array with no MarshalAs
		/// size, unlike the fixed four-byte colour arrays.
		/// </summary>
		public byte[] Points;
		public Access.Base.Byte4 Color;
		public float PositionX;
		public float PositionY;
		public float ZIndex;
		public byte StartCap;
		public byte EndCap;
		public byte PathThickness;
		public Access.Base.Byte4 OutlineColor;
		public byte OutlineSize;
		public byte OutlineStyle;
		public byte Visible;
		public byte Locked;
		public Access.Base.Byte4 DisplayNameColor;
		public byte ShowDisplayName;
		public byte DropShadow;
		public byte DisplayNameSize;
		public float TransformRotation;
		public float TransformXAxisX;
		public float TransformXAxisY;
		public float TransformYAxisX;
		public float TransformYAxisY;
		public float TransformPivotX;
		public float TransformPivotY;
		public float DisplayNamePosX;
		public float DisplayNamePosY;

		/// <summary>
		/// Pack=1 lets the marshaller insert no padding, so every gap in the stored layout has to
		/// appear as an explicit field, and the field order here must not change.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			public Access.Interop.Native.Reference Parent;
			public Access.Interop.Native.Reference StartZone;
			public Access.Interop.Native.Reference TargetZone;
			public Access.Interop.Native.Reference Image;
			/// <summary>
			/// The three text fields take 32-bit slots in the native layout rather than strings.
			/// </summary>
			public uint Name;
			public uint TechnicalName;
			public uint Description;
			public byte[] Points;

			/// <summary>
			/// ByValArray with SizeConst=4 marshals the colour inline as exactly four bytes,
			/// without a pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] Color;
			public float PositionX;
			public float PositionY;
			public float ZIndex;
			public byte StartCap;
			public byte EndCap;
			public byte PathThickness;

			/// <summary>
			/// Pad byte that rounds StartCap, EndCap and PathThickness up to four bytes, so
			/// OutlineColor starts four bytes after StartCap. Removing it would shift every later
			/// field by one byte.
			/// </summary>
			byte _padc_ff9a_0;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] OutlineColor;
			/// <summary>
			/// OutlineColor plus these four single bytes already make eight bytes, so no pad is
			/// needed before DisplayNameColor.
			/// </summary>
			public byte OutlineSize;
			public byte OutlineStyle;
			public byte Visible;
			public byte Locked;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] DisplayNameColor;
			public byte ShowDisplayName;
			public byte DropShadow;
			public byte DisplayNameSize;

			/// <summary>
			/// Plays the same role as the first pad: ShowDisplayName, DropShadow and
			/// DisplayNameSize take three bytes, and this byte makes four before the transform
			/// floats. The managed class has no matching field.
			/// </summary>
			byte _padc_ff9a_1;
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
			
		/// <summary>
		/// Unbound: Ref throws NullReferenceException, and both repository methods throw
		/// RepositoryException, until AttachTo is called.
		/// </summary>
		public Path()
		{
			ObjectHandle = null;
		}

		public Path(uint aObjectId)
		{
			ObjectHandle = Access.Repository.GetObject(aObjectId);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));

			ObjectHandle.CopyClassDataToManaged<Path>(this);
		}

		public Path(string aName)
		{
			// Looked up by ClassId 0xFF9A and the name; a miss throws System.Exception naming the
			// object.
			ObjectHandle = Access.Repository.GetObjectByName(ClassId, aName);

			if(ObjectHandle == null)
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));

			ObjectHandle.CopyClassDataToManaged<Path>(this);
		}

		public Path(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<Path>(this);
		}

		public Path(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged<Path>(this);
		}

		public Path(Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged<Path>(this);
		}

		public Access.Base.IDataObject ObjectHandle { get; private set; }
		public Access.Interop.Native.Reference Ref { get { return this.ObjectHandle.Ref; } }

		/// <summary>
		/// Rebinding reloads every class field from the new object, which drops edits that have not
		/// been written.
		/// </summary>
		public void AttachTo(Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<Path>(this);
		}

		/// <summary>
		/// Writes data from this managed object to the repository object attached to.
		/// </summary>
		public void WriteToRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			// A handle that is not an Instance is treated as read-only and raises
			// ConstMemberException.
			Access.Base.Instance instance = this.ObjectHandle as Access.Base.Instance;

			if(instance == null)
				throw new Access.Base.ConstMemberException();

			// Writes class data, the only kind of data this type maps.
			instance.SetClassDataFromManaged<Path>(this);
		}

		/// <summary>
		/// Reads data from the repository into this managed object.
		/// </summary>
		public void ReadFromRepository()
		{
			if(this.ObjectHandle == null)
				throw new Access.RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyClassDataToManaged<Path>(this);
		}
	}
}
