namespace Elravo
{
	using System;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using Native = Access.Interop.Native;
	using Access.Interop;
	using Access.Base;
	using Base = Access.Base;
	using Convert = Access.Interop.Convert;
	using Access;
	
	/// <summary>
	/// Class representing the native elravo class 'LocationImage'.
	/// </summary>
	[GenerateMemberIds]
	public class LocationImage : ILocationImage
	{
		/// <summary>
		/// Repository.GetObjectByName looks names up under this id, so it has to match the class id
		/// the database uses for location images.
		/// </summary>
		public const ushort ClassId = 65299;
			
		/// <summary>
		/// Each static member id is paired with the public field declared just below it; the field
		/// names are what the class-data copy fills and reads.
		/// </summary>
		public static ClassMemberId sParent;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Parent' in elravo.
		/// </summary>
		public Reference Parent;
			
		public static ClassMemberId sImage;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Image' in elravo.
		/// </summary>
		public Reference Image;
			
		public static ClassMemberId sName;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Name' in elravo.
		/// </summary>
		public String Name;
			
		public static ClassMemberId sPoints;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Points' in elravo.
		/// </summary>
		public Byte[] Points;
			
		public static ClassMemberId sTechnicalName;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TechnicalName' in elravo.
		/// </summary>
		public String TechnicalName;
			
		public static ClassMemberId sDescription;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Description' in elravo.
		/// </summary>
		public String Description;
			
		public static ClassMemberId sColor;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Color' in elravo.
		/// </summary>
		public Base.Byte4 Color;
			
		public static ClassMemberId sPositionX;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'PositionX' in elravo.
		/// </summary>
		public Single PositionX;
			
		public static ClassMemberId sPositionY;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'PositionY' in elravo.
		/// </summary>
		public Single PositionY;
			
		public static ClassMemberId sZIndex;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'ZIndex' in elravo.
		/// </summary>
		public Single ZIndex;
			
		/// <summary>
		/// Anchors holds a list reference, not the anchored objects, so a reader has to resolve
		/// each entry to reach them.
		/// </summary>
		public static ClassMemberId sAnchors;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Anchors' in elravo.
		/// </summary>
		public ListReference Anchors;
			
		public static ClassMemberId sOutlineColor;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'OutlineColor' in elravo.
		/// </summary>
		public Base.Byte4 OutlineColor;
			
		public static ClassMemberId sOutlineSize;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'OutlineSize' in elravo.
		/// </summary>
		public Byte OutlineSize;
			
		public static ClassMemberId sOutlineStyle;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'OutlineStyle' in elravo.
		/// </summary>
		public Byte OutlineStyle;
			
		/// <summary>
		/// Visible, Locked, ShowDisplayName and DropShadow are single bytes rather than bool
		/// because the native layout stores each flag in one byte.
		/// </summary>
		public static ClassMemberId sVisible;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Visible' in elravo.
		/// </summary>
		public Byte Visible;
			
		public static ClassMemberId sLocked;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'Locked' in elravo.
		/// </summary>
		public Byte Locked;
			
		public static ClassMemberId sTransformRotation;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TransformRotation' in elravo.
		/// </summary>
		public Single TransformRotation;
			
		public static ClassMemberId sTransformXAxisX;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TransformXAxisX' in elravo.
		/// </summary>
		public Single TransformXAxisX;
			
		public static ClassMemberId sTransformXAxisY;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TransformXAxisY' in elravo.
		/// </summary>
		public Single TransformXAxisY;
			
		public static ClassMemberId sTransformYAxisX;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TransformYAxisX' in elravo.
		/// </summary>
		public Single TransformYAxisX;
			
		public static ClassMemberId sTransformYAxisY;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TransformYAxisY' in elravo.
		/// </summary>
		public Single TransformYAxisY;
			
		public static ClassMemberId sTransformPivotX;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TransformPivotX' in elravo.
		/// </summary>
		public Single TransformPivotX;
			
		public static ClassMemberId sTransformPivotY;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'TransformPivotY' in elravo.
		/// </summary>
		public Single TransformPivotY;
			
		public static ClassMemberId sDisplayNamePosX;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'DisplayNamePosX' in elravo.
		/// </summary>
		public Single DisplayNamePosX;
			
		public static ClassMemberId sDisplayNamePosY;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'DisplayNamePosY' in elravo.
		/// </summary>
		public Single DisplayNamePosY;
			
		public static ClassMemberId sFullImage;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'FullImage' in elravo.
		/// </summary>
		public Reference FullImage;
			
		public static ClassMemberId sCropTop;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'CropTop' in elravo.
		/// </summary>
		public Single CropTop;
			
		public static ClassMemberId sCropLeft;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'CropLeft' in elravo.
		/// </summary>
		public Single CropLeft;
			
		public static ClassMemberId sCropBottom;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'CropBottom' in elravo.
		/// </summary>
		public Single CropBottom;
			
		public static ClassMemberId sCropRight;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'CropRight' in elravo.
		/// </summary>
		public Single CropRight;
			
		public static ClassMemberId sImageOpacity;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'ImageOpacity' in elravo.
		/// </summary>
		public Single ImageOpacity;
			
		public static ClassMemberId sDisplayNameColor;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'DisplayNameColor' in elravo.
		/// </summary>
		public Base.Byte4 DisplayNameColor;
			
		public static ClassMemberId sDisplayNameSize;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'DisplayNameSize' in elravo.
		/// </summary>
		public Byte DisplayNameSize;
			
		public static ClassMemberId sShowDisplayName;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'ShowDisplayName' in elravo.
		/// </summary>
		public Byte ShowDisplayName;
			
		public static ClassMemberId sDropShadow;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'DropShadow' in elravo.
		/// </summary>
		public Byte DropShadow;
			
		public LocationImage()
		{
			// An unbound wrapper has a null ObjectHandle, so Ref throws and Read/WriteToRepository
			// throw a RepositoryException until AttachTo binds it.
			ObjectHandle = null;
		}
		
		public LocationImage(UInt32 aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			// Repository.GetObject returns null for an unknown id, so this check turns that into
			// an exception that shows the id in hex.
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		public LocationImage(string aName)
		{
			// The name lookup is scoped to ClassId, so an object with this name but of another
			// class is not found.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class LocationImage with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public LocationImage(Native.Reference aReference)
		{
			// Unlike the id and name constructors there is no null check here; a failed conversion
			// surfaces from CopyClassDataToManaged instead.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class LocationImage with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public LocationImage(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class LocationImage with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public LocationImage(IDataObject aObject)
		{
			// The passed object is wrapped as given, not copied, so later writes go to that same
			// object.
			ObjectHandle = aObject;
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Gets the underlying and wrapped elravo object.
		/// </summary>
		public IDataObject ObjectHandle { get; private set; }
		
		/// <summary>
		/// Gets the native reference that references the elravo object underlying this wrapper.
		/// </summary>
		public Native.Reference Ref
		{
			get
			{
				return ObjectHandle.Ref;
			}
		}
		
		/// <summary>
		/// Binds this object wrapper to the object referenced by aReference.
		/// If a synchronization has been enabled, any property changes to the specified object will update this wrapper and vice versa.
		/// If the object could not be found or the native object type has no .NET class bound to it, an exception is thrown.
		/// The method then try to copy the values from the native object to this .NET object.
		/// </summary>
		/// <param name="aReference">The reference, which specifies the object to bind to.</param>
		public void AttachTo(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Writes the property values from this object to the managed object bound to this wrapper.
		/// Throws a <see cref="RepositoryException"/> if this object wrapper is not bound to a managed object.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}
			// Only an Instance can be written back; any other bound object makes this throw a
			// ConstMemberException rather than be silently skipped.
			Instance lObject = this.ObjectHandle as Instance;
			if (lObject == null) throw new ConstMemberException();
			lObject.SetClassDataFromManaged(this);
		}
		
		/// <summary>
		/// Reads the property values from the managed object bound to this wrapper and assigns them to this wrapper.
		/// Throws a <see cref="RepositoryException"/> if this object wrapper is not bound to a managed object.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Pack=1 and the field order must match the native record byte for byte; reordering,
		/// adding or dropping a field shifts every later offset.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct Layout
		{
			/// <summary>
			/// Refers to the instance member named Parent.
			/// </summary>
			public Native.Reference Parent;
			/// <summary>
			/// Refers to the instance member named Image.
			/// </summary>
			public Native.Reference Image;
			/// <summary>
			/// Refers to the instance member named Name.
			/// </summary>
			public UInt32 Name;
			/// <summary>
			/// Refers to the instance member named Points.
			/// </summary>
			public Byte[] Points;
			/// <summary>
			/// Refers to the instance member named TechnicalName.
			/// </summary>
			public UInt32 TechnicalName;
			/// <summary>
			/// Refers to the instance member named Description.
			/// </summary>
			public UInt32 Description;
			/// <summary>
			/// Refers to the instance member named Color.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public Byte[] Color;
			/// <summary>
			/// Refers to the instance member named PositionX.
			/// </summary>
			public Single PositionX;
			/// <summary>
			/// Refers to the instance member named PositionY.
			/// </summary>
			public Single PositionY;
			/// <summary>
			/// Refers to the instance member named ZIndex.
			/// </summary>
			public Single ZIndex;
			/// <summary>
			/// Refers to the instance member named Anchors.
			/// </summary>
			public Native.ListReference Anchors;
			/// <summary>
			/// Refers to the instance member named OutlineColor.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public Byte[] OutlineColor;
			/// <summary>
			/// Refers to the instance member named OutlineSize.
			/// </summary>
			public Byte OutlineSize;
			/// <summary>
			/// Refers to the instance member named OutlineStyle.
			/// </summary>
			public Byte OutlineStyle;
			/// <summary>
			/// Refers to the instance member named Visible.
			/// </summary>
			public Byte Visible;
			/// <summary>
			/// Refers to the instance member named Locked.
			/// </summary>
			public Byte Locked;
			/// <summary>
			/// Refers to the instance member named TransformRotation.
			/// </summary>
			public Single TransformRotation;
			/// <summary>
			/// Refers to the instance member named TransformXAxisX.
			/// </summary>
			public Single TransformXAxisX;
			/// <summary>
			/// Refers to the instance member named TransformXAxisY.
			/// </summary>
			public Single TransformXAxisY;
			/// <summary>
			/// Refers to the instance member named TransformYAxisX.
			/// </summary>
			public Single TransformYAxisX;
			/// <summary>
			/// Refers to the instance member named TransformYAxisY.
			/// </summary>
			public Single TransformYAxisY;
			/// <summary>
			/// Refers to the instance member named TransformPivotX.
			/// </summary>
			public Single TransformPivotX;
			/// <summary>
			/// Refers to the instance member named TransformPivotY.
			/// </summary>
			public Single TransformPivotY;
			/// <summary>
			/// Refers to the instance member named DisplayNamePosX.
			/// </summary>
			public Single DisplayNamePosX;
			/// <summary>
			/// Refers to the instance member named DisplayNamePosY.
			/// </summary>
			public Single DisplayNamePosY;
			/// <summary>
			/// Refers to the instance member named FullImage.
			/// </summary>
			public Native.Reference FullImage;
			/// <summary>
			/// Refers to the instance member named CropTop.
			/// </summary>
			public Single CropTop;
			/// <summary>
			/// Refers to the instance member named CropLeft.
			/// </summary>
			public Single CropLeft;
			/// <summary>
			/// Refers to the instance member named CropBottom.
			/// </summary>
			public Single CropBottom;
			/// <summary>
			/// Refers to the instance member named CropRight.
			/// </summary>
			public Single CropRight;
			/// <summary>
			/// Refers to the instance member named ImageOpacity.
			/// </summary>
			public Single ImageOpacity;
			/// <summary>
			/// Refers to the instance member named DisplayNameColor.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public Byte[] DisplayNameColor;
			/// <summary>
			/// Refers to the instance member named DisplayNameSize.
			/// </summary>
			public Byte DisplayNameSize;
			/// <summary>
			/// Refers to the instance member named ShowDisplayName.
			/// </summary>
			public Byte ShowDisplayName;
			/// <summary>
			/// Refers to the instance member named DropShadow.
			/// </summary>
			public Byte DropShadow;
			/// <summary>
			/// This trailing byte only pads the record to its native size and has no wrapper field
			/// to go with it.
			/// </summary>
			private Byte _padc_ff13_0;
		}
	}
}
