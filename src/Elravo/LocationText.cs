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
	/// Class representing the native elravo class 'LocationText'.
	/// </summary>
	[GenerateMemberIds]
	public class LocationText : ILocationText
	{
		/// <summary>
		/// Name lookups are scoped to this id, so it must match the class id used for location
		/// texts in the database.
		/// </summary>
		public const ushort ClassId = 65303;
			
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
			
		/// <summary>
		/// Points stays a raw byte array, both here and in Layout, passed through uninterpreted.
		/// </summary>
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
		/// Anchors holds a list reference; the anchored objects have to be resolved from it.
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
		/// Each flag is a byte, not a bool, to match one byte per flag in the native record.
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
			
		public static ClassMemberId sDropShadow;
		/// <summary>
		/// Gets/sets the value of the elravo class property 'DropShadow' in elravo.
		/// </summary>
		public Byte DropShadow;
			
		public LocationText()
		{
			// A wrapper built this way is unbound; Ref throws and Read/WriteToRepository throw
			// until AttachTo is called.
			ObjectHandle = null;
		}
		
		public LocationText(UInt32 aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			// GetObject gives null for an unknown id, reported here with the id in hex.
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		public LocationText(string aName)
		{
			// Only objects of ClassId are matched by name.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
			{
				throw new Exception(string.Format("Object {0} could not be found.", aName));
			}
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class LocationText with the object at the specified native reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The native reference to wrap.</param>
		public LocationText(Native.Reference aReference)
		{
			// There is no null check here, so a failed conversion shows up as an error in
			// CopyClassDataToManaged.
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class LocationText with the object at the specified reference.
		/// If no object creator for the object at represented by aReference was possibly registered, an exception is thrown.
		/// </summary>
		/// <param name="aReference">The reference to wrap.</param>
		public LocationText(Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
			ObjectHandle.CopyClassDataToManaged(this);
		}
		
		/// <summary>
		/// Initializes an instance of the class LocationText with the specified elravo object.
		/// The object must be of a compatible type. Otherwise an exception is thrown.
		/// </summary>
		/// <param name="aObject">The elravo object to wrap.</param>
		public LocationText(IDataObject aObject)
		{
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
			// Write-back needs an Instance; otherwise a ConstMemberException is thrown.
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
		/// Field order and Pack=1 must match the native record exactly; any change shifts all later
		/// offsets.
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
			/// Refers to the instance member named DropShadow.
			/// </summary>
			public Byte DropShadow;
			/// <summary>
			/// Three padding bytes after DropShadow fill the record to its native size; they map to
			/// no wrapper field.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
			private Byte[] _padc_ff17_0;
		}
	}
}
