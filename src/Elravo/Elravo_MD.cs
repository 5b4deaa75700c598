using System;
using Access;
using Access.Base;
using System.Runtime.InteropServices;
using Access.Interop.Native;



namespace Elravo
{
	/// <summary>
	/// Generated managed wrapper class for GameScript child class Jump.
	/// </summary>
	[Access.Interop.GenerateMemberIds]
	public class Jump : global::Elravo.IJump
	{
		#region Public constants

		/// <summary>
		/// This is the class id passed to Repository.GetObjectByName, so name lookups only find
		/// objects of this class.
		/// </summary>
		public const ushort ClassId = 0xFFF0;

		#endregion

		#region Instance of Layout

		/// <summary>
		/// The native record is read field by field in declaration order with Pack = 1, so
		/// reordering, retyping or inserting a field shifts every later offset. The text fields are
		/// held here as uint values; the managed copy below exposes them as strings.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public global::Access.Interop.Native.Reference Parent;
			public global::Access.Interop.Native.Reference Connection;
			public uint Name;
			public uint TechnicalName;
			public uint Description;
			/// <summary>
			/// This is a fixed 4-byte inline array. The managed field of the same name is a Byte4,
			/// so the size must stay 4.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] Color;
		}

		#endregion

		/// <summary>
		/// There is one member id per Layout field, with the same name prefixed by "s". Add or
		/// remove an id together with its Layout field.
		/// </summary>
		public static ClassMemberId sParent;
		public static ClassMemberId sConnection;
		public static ClassMemberId sName;
		public static ClassMemberId sTechnicalName;
		public static ClassMemberId sDescription;
		public static ClassMemberId sColor;

		#region Instance of managed class (the raw data)

		/// <summary>
		/// These managed fields mirror Layout one for one under the same names. They are the
		/// targets of the reflection-based copy below, which is asked for both public and
		/// non-public fields.
		/// </summary>
		public global::Access.Base.Reference Parent;
		public global::Access.Base.Reference Connection;
		public string Name;
		public string TechnicalName;
		public string Description;
		public global::Access.Base.Byte4 Color;

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return ObjectHandle.Ref; }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public Jump()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public Jump(uint aObjectId)
		{
			// A missing id yields null here and is turned into an exception, so a constructed
			// object is always bound.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						// Class data is copied immediately, so the fields reflect the repository
						// at construction time and not later.
						ObjectHandle.CopyClassDataToManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on its qualified name.
		/// </summary>
		/// <param name="aName">Object's qualified name (full path from repository root).</param>
		public Jump(string aName)
		{
			// The name is resolved only among objects with ClassId. A name that belongs to an
			// object of another class is reported as not found.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object {0} could not be found.", aName));
						ObjectHandle.CopyClassDataToManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public Jump(global::Access.Interop.Native.Reference aReference)
		{
			// Unlike the id and name constructors, this one does not check the converted handle
			// before copying from it.
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyClassDataToManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public Jump(global::Access.Base.Reference aReference)
		{
			// The reference may point to an object of a compatible runtime type. Data is still
			// copied using this class's field set.
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyClassDataToManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public Jump(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyClassDataToManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Attach this object to some other instance of a repository object
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public void AttachTo(global::Access.Interop.Native.Reference aReference)
		{
			// Rebinding replaces the handle and overwrites every mirrored field from the new
			// object. Any unsaved edits to the old object are lost.
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in this instance to the repository.
		/// </summary>
		public void WriteToRepository()
		{
			// An object created with the empty constructor and never attached has a null handle,
			// so it cannot be written.
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			// Only handles that are Instance objects accept writes. Any other IDataObject is
			// treated as read-only and raises ConstMemberException.
			var instance = ObjectHandle as Instance;
			if (instance == null)
				throw new ConstMemberException();

			// This pushes every mirrored field, so stale fields read earlier overwrite newer
			// repository values. Call ReadFromRepository first if others may have changed the
			// object.
			instance.SetClassDataFromManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in the repository to this instance.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			// This discards local edits not yet written with WriteToRepository.
			ObjectHandle.CopyClassDataToManaged<Jump>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

	}

	/// <summary>
	/// Generated managed wrapper class for GameScript custom template LaunchCreditAnimation.
	/// </summary>
	[Access.Interop.GenerateMemberIds]
	public class LaunchCreditAnimation : global::Elravo.ILaunchCreditAnimation
	{
		#region Public constants

		/// <summary>
		/// Template wrappers carry a TemplateId instead of a ClassId. Their data is copied with the
		/// template copy calls, not the class ones.
		/// </summary>
		public const ushort TemplateId = 0x62A3;

		#endregion

		#region Instance of managed class (the raw data)

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return ObjectHandle.Ref; }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public LaunchCreditAnimation()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public LaunchCreditAnimation(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						// Only template data is copied for this type. It declares no mirrored
						// fields, so the copy has nothing to fill.
						ObjectHandle.CopyTemplateDataToManaged<LaunchCreditAnimation>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public LaunchCreditAnimation(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyTemplateDataToManaged<LaunchCreditAnimation>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public LaunchCreditAnimation(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyTemplateDataToManaged<LaunchCreditAnimation>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public LaunchCreditAnimation(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyTemplateDataToManaged<LaunchCreditAnimation>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Attach this object to some other instance of a repository object
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public void AttachTo(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<LaunchCreditAnimation>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in this instance to the repository.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			var instance = ObjectHandle as Instance;
			if (instance == null)
				throw new ConstMemberException();

			// This type has no data fields, so this write carries no values for this template.
			instance.SetTemplateDataFromManaged<LaunchCreditAnimation>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in the repository to this instance.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyTemplateDataToManaged<LaunchCreditAnimation>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

	}

	/// <summary>
	/// Generated managed wrapper class for GameScript custom template LevelComplete.
	/// </summary>
	[Access.Interop.GenerateMemberIds]
	public class LevelComplete : global::Elravo.ILevelComplete
	{
		#region Public constants

		public const ushort TemplateId = 0xCB9C;

		#endregion

		#region Instance of managed class (the raw data)

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return ObjectHandle.Ref; }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public LevelComplete()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public LevelComplete(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						ObjectHandle.CopyTemplateDataToManaged<LevelComplete>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public LevelComplete(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyTemplateDataToManaged<LevelComplete>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public LevelComplete(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyTemplateDataToManaged<LevelComplete>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public LevelComplete(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyTemplateDataToManaged<LevelComplete>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Attach this object to some other instance of a repository object
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public void AttachTo(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<LevelComplete>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in this instance to the repository.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			var instance = ObjectHandle as Instance;
			if (instance == null)
				throw new ConstMemberException();

			instance.SetTemplateDataFromManaged<LevelComplete>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in the repository to this instance.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyTemplateDataToManaged<LevelComplete>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

	}

	/// <summary>
	/// Wrapper class for a specific GameScript FlowFragment object based on a custom template.
	/// </summary>
	public class LevelCompleteFlowFragment : global::Elravo.IFlowFragment, global::Elravo.ILevelComplete
	{
		#region Public constants

		/// <summary>
		/// Every FlowFragment wrapper shares this ClassId, so a name lookup can return a fragment
		/// built on a different template. The TemplateId below tells them apart.
		/// </summary>
		public const ushort ClassId = 0xFFF1;
		/// <summary>
		/// This must equal LevelComplete.TemplateId so that the fragment and the plain template
		/// wrapper describe the same template.
		/// </summary>
		public const ushort TemplateId = 0xCB9C;

		#endregion

		#region Managed instances of classes / lists / references / building blocks

		/// <summary>
		/// The fields are a union of the FlowFragment class members and the template members. Class
		/// data fills the first group and template data fills the rest.
		/// </summary>
		public System.Collections.Generic.List<Access.Draft.Connection> Connections;
		public global::Access.Base.Reference Parent;
		public global::Access.Base.ListReference Children;
		public global::Access.Base.ListReference Attachments;
		public global::Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public global::Access.Base.Byte4 Color;

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			// Ref is built by converting the handle rather than read from ObjectHandle.Ref as the
			// single-purpose wrappers do.
			get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public LevelCompleteFlowFragment()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public LevelCompleteFlowFragment(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						// Class data is copied first, then template data. The two calls fill
						// disjoint field groups of this one object.
						ObjectHandle.CopyClassDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					// Template data is copied second. Without this call the template-specific
					// fields keep their default values.
					ObjectHandle.CopyTemplateDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on its qualified name.
		/// </summary>
		/// <param name="aName">Object's qualified name (full path from repository root).</param>
		public LevelCompleteFlowFragment(string aName)
		{
			// The search uses the shared FlowFragment ClassId, so any fragment with this qualified
			// name matches whatever its template.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object {0} could not be found.", aName));
						ObjectHandle.CopyClassDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public LevelCompleteFlowFragment(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyClassDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public LevelCompleteFlowFragment(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyClassDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public LevelCompleteFlowFragment(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyClassDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelCompleteFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}
	}

	/// <summary>
	/// Generated managed wrapper class for GameScript custom template LevelFlow.
	/// </summary>
	[Access.Interop.GenerateMemberIds]
	public class LevelFlow : global::Elravo.ILevelFlow
	{
		#region Public constants

		/// <summary>
		/// This template id is shared with LevelFlowFlowFragment.TemplateId. Keep the two equal.
		/// </summary>
		public const ushort TemplateId = 0x81AB;

		#endregion

		#region Instance of Layout

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			/// <summary>
			/// With Pack = 1 no padding is inserted, so the fields sit at offsets 0, 4 and 5 and
			/// the record is 9 bytes long. Keep this order and these types exactly as declared.
			/// </summary>
			public uint LevelFlow_LevelName;
			public byte LevelFlow_IsEndingSequence;
			public int Version_Version;
		}

		#endregion

		/// <summary>
		/// Template members use TemplateMemberId instead of ClassMemberId. There is one per Layout
		/// field, with the same name prefixed by "s".
		/// </summary>
		public static TemplateMemberId sLevelFlow_LevelName;
		public static TemplateMemberId sLevelFlow_IsEndingSequence;
		public static TemplateMemberId sVersion_Version;

		#region Instance of managed class (the raw data)

		/// <summary>
		/// This is a string here, while Layout stores a uint in the same position.
		/// </summary>
		public string LevelFlow_LevelName;
		/// <summary>
		/// This is a raw byte as stored in the record, not a bool. Any value other than the ones
		/// the repository writes is passed through unchanged.
		/// </summary>
		public byte LevelFlow_IsEndingSequence;
		public int Version_Version;

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return ObjectHandle.Ref; }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public LevelFlow()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public LevelFlow(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						// Only template data is copied. Class members such as Name are not loaded
						// into this type.
						ObjectHandle.CopyTemplateDataToManaged<LevelFlow>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public LevelFlow(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyTemplateDataToManaged<LevelFlow>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public LevelFlow(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyTemplateDataToManaged<LevelFlow>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public LevelFlow(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyTemplateDataToManaged<LevelFlow>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Attach this object to some other instance of a repository object
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public void AttachTo(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyTemplateDataToManaged<LevelFlow>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in this instance to the repository.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			var instance = ObjectHandle as Instance;
			if (instance == null)
				throw new ConstMemberException();

			// Writes the level name, ending flag and version in one call.
			instance.SetTemplateDataFromManaged<LevelFlow>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in the repository to this instance.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyTemplateDataToManaged<LevelFlow>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

	}

	/// <summary>
	/// Wrapper class for a specific GameScript FlowFragment object based on a custom template.
	/// </summary>
	public class LevelFlowFlowFragment : global::Elravo.IFlowFragment, global::Elravo.ILevelFlow
	{
		#region Public constants

		/// <summary>
		/// This is the same ClassId as LevelCompleteFlowFragment. Name lookup does not distinguish
		/// the two.
		/// </summary>
		public const ushort ClassId = 0xFFF1;
		/// <summary>
		/// This must equal LevelFlow.TemplateId.
		/// </summary>
		public const ushort TemplateId = 0x81AB;

		#endregion

		#region Managed instances of classes / lists / references / building blocks

		public System.Collections.Generic.List<Access.Draft.Connection> Connections;
		public global::Access.Base.Reference Parent;
		public global::Access.Base.ListReference Children;
		public global::Access.Base.ListReference Attachments;
		public global::Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		public global::Access.Base.Byte4 Color;
		/// <summary>
		/// The last three fields come from the LevelFlow template and are filled by the template
		/// copy. The fields above them come from the class copy.
		/// </summary>
		public string LevelFlow_LevelName;
		public byte LevelFlow_IsEndingSequence;
		public int Version_Version;

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return Access.Interop.Convert.DataObjectToReference(ObjectHandle); }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public LevelFlowFlowFragment()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public LevelFlowFlowFragment(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						// Class data is copied first, then template data. Each call fills only its
						// own group of fields.
						ObjectHandle.CopyClassDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on its qualified name.
		/// </summary>
		/// <param name="aName">Object's qualified name (full path from repository root).</param>
		public LevelFlowFlowFragment(string aName)
		{
			// A match may be a fragment of another template, because only the class id is given.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object {0} could not be found.", aName));
						ObjectHandle.CopyClassDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public LevelFlowFlowFragment(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyClassDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public LevelFlowFlowFragment(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyClassDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public LevelFlowFlowFragment(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyClassDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
					ObjectHandle.CopyTemplateDataToManaged<LevelFlowFlowFragment>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}
	}

	/// <summary>
	/// Generated managed wrapper class for GameScript child class Link.
	/// </summary>
	[Access.Interop.GenerateMemberIds]
	public class Link : global::Elravo.ILink
	{
		#region Public constants

		/// <summary>
		/// This is the class id used for name lookups of links.
		/// </summary>
		public const ushort ClassId = 0xFF11;

		#endregion

		#region Instance of Layout

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			/// <summary>
			/// Target is the linked object's reference, while Parent is the containing object.
			/// </summary>
			public global::Access.Interop.Native.Reference Parent;
			public global::Access.Interop.Native.Reference Target;
			public uint Name;
			public uint TechnicalName;
			public uint Description;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] Color;
			/// <summary>
			/// The position and z-order floats are 4 bytes each under Pack = 1.
			/// </summary>
			public float PositionX;
			public float PositionY;
			public float ZIndex;
			/// <summary>
			/// These flag and style members are single raw bytes, copied as stored.
			/// </summary>
			public byte ShowDisplayName;
			public byte DropShadow;
			public byte StyleType;
			public byte StyleSize;
			/// <summary>
			/// This is a second fixed 4-byte colour, mapped to the Byte4 field DisplayNameColor.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] DisplayNameColor;
			public byte Visible;
			public byte Locked;

			/// <summary>
			/// This field is private so it gets no managed counterpart or member id. Under Pack = 1
			/// every byte of the native record must be declared explicitly, so these two trailing
			/// bytes stay even though nothing reads them.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
			private byte[] _padc_ff11_0;
		}

		#endregion

		public static ClassMemberId sParent;
		public static ClassMemberId sTarget;
		public static ClassMemberId sName;
		public static ClassMemberId sTechnicalName;
		public static ClassMemberId sDescription;
		public static ClassMemberId sColor;
		public static ClassMemberId sPositionX;
		public static ClassMemberId sPositionY;
		public static ClassMemberId sZIndex;
		public static ClassMemberId sShowDisplayName;
		public static ClassMemberId sDropShadow;
		public static ClassMemberId sStyleType;
		public static ClassMemberId sStyleSize;
		public static ClassMemberId sDisplayNameColor;
		public static ClassMemberId sVisible;
		public static ClassMemberId sLocked;

		#region Instance of managed class (the raw data)

		/// <summary>
		/// This field set must match Layout in name for every public field. The private padding
		/// field has no counterpart on purpose.
		/// </summary>
		public global::Access.Base.Reference Parent;
		public global::Access.Base.Reference Target;
		public string Name;
		public string TechnicalName;
		public string Description;
		public global::Access.Base.Byte4 Color;
		public float PositionX;
		public float PositionY;
		public float ZIndex;
		public byte ShowDisplayName;
		public byte DropShadow;
		public byte StyleType;
		public byte StyleSize;
		public global::Access.Base.Byte4 DisplayNameColor;
		public byte Visible;
		public byte Locked;

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return ObjectHandle.Ref; }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public Link()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public Link(uint aObjectId)
		{
			// A missing id throws instead of leaving a half-bound object.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						ObjectHandle.CopyClassDataToManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on its qualified name.
		/// </summary>
		/// <param name="aName">Object's qualified name (full path from repository root).</param>
		public Link(string aName)
		{
			// The lookup is restricted to ClassId, so an object of another class with this
			// qualified name is reported as not found.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object {0} could not be found.", aName));
						ObjectHandle.CopyClassDataToManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public Link(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyClassDataToManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public Link(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyClassDataToManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public Link(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyClassDataToManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Attach this object to some other instance of a repository object
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public void AttachTo(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in this instance to the repository.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			var instance = ObjectHandle as Instance;
			if (instance == null)
				throw new ConstMemberException();

			// This writes all sixteen mirrored fields at once, including position, z-order and the
			// visibility flags.
			instance.SetClassDataFromManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in the repository to this instance.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyClassDataToManaged<Link>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

	}

	/// <summary>
	/// Generated managed wrapper class for GameScript child class Location.
	/// </summary>
	[Access.Interop.GenerateMemberIds]
	public class Location : global::Elravo.ILocation
	{
		#region Public constants

		/// <summary>
		/// This is the class id used by name lookups of locations.
		/// </summary>
		public const ushort ClassId = 0xFF10;

		#endregion

		#region Instance of Layout

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public global::Access.Interop.Native.Reference Image;
			public uint Name;
			public uint TechnicalName;
			public uint Description;
			/// <summary>
			/// This is a list reference, not a single reference. The managed side holds it as a
			/// ListReference.
			/// </summary>
			public global::Access.Interop.Native.ListReference Children;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] Color;
		}

		#endregion

		public static ClassMemberId sImage;
		public static ClassMemberId sName;
		public static ClassMemberId sTechnicalName;
		public static ClassMemberId sDescription;
		public static ClassMemberId sChildren;
		public static ClassMemberId sColor;

		#region Instance of managed class (the raw data)

		public global::Access.Base.Reference Image;
		public string Name;
		public string TechnicalName;
		public string Description;
		/// <summary>
		/// This holds a ListReference to the children, not a copy of the child objects themselves.
		/// </summary>
		public global::Access.Base.ListReference Children;
		public global::Access.Base.Byte4 Color;

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return ObjectHandle.Ref; }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public Location()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public Location(uint aObjectId)
		{
			// A missing id is turned into an exception.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						ObjectHandle.CopyClassDataToManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on its qualified name.
		/// </summary>
		/// <param name="aName">Object's qualified name (full path from repository root).</param>
		public Location(string aName)
		{
			// Only objects of this ClassId are matched by name.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object {0} could not be found.", aName));
						ObjectHandle.CopyClassDataToManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public Location(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyClassDataToManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public Location(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyClassDataToManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public Location(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyClassDataToManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Attach this object to some other instance of a repository object
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public void AttachTo(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in this instance to the repository.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			var instance = ObjectHandle as Instance;
			if (instance == null)
				throw new ConstMemberException();

			// Writes the image, text fields, children list and colour together.
			instance.SetClassDataFromManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in the repository to this instance.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyClassDataToManaged<Location>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

	}

	/// <summary>
	/// Generated managed wrapper class for GameScript child class LocationAnchor.
	/// </summary>
	[Access.Interop.GenerateMemberIds]
	public class LocationAnchor : global::Elravo.ILocationAnchor
	{
		#region Public constants

		/// <summary>
		/// This is the class id used by name lookups of anchors.
		/// </summary>
		public const ushort ClassId = 0xFF14;

		#endregion

		#region Instance of Layout

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public global::Access.Interop.Native.Reference Parent;
			public float PositionX;
			public float PositionY;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
			public byte[] Color;
			/// <summary>
			/// Size is a single raw byte.
			/// </summary>
			public byte Size;

			/// <summary>
			/// These three trailing bytes follow the one-byte Size so the record ends on a 4-byte
			/// boundary after Color and Size: 4 + 1 + 3 = 8. The field is private so it gets no
			/// managed counterpart or member id.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
			private byte[] _padc_ff14_0;
		}

		#endregion

		public static ClassMemberId sParent;
		public static ClassMemberId sPositionX;
		public static ClassMemberId sPositionY;
		public static ClassMemberId sColor;
		public static ClassMemberId sSize;

		#region Instance of managed class (the raw data)

		/// <summary>
		/// These managed fields mirror Layout one for one. The padding has no counterpart.
		/// </summary>
		public global::Access.Base.Reference Parent;
		public float PositionX;
		public float PositionY;
		public global::Access.Base.Byte4 Color;
		public byte Size;

		#endregion

		#region Public properties

		public global::Access.Base.IDataObject ObjectHandle { get; private set; }

		public global::Access.Interop.Native.Reference Ref
		{
			get { return ObjectHandle.Ref; }
		}

		#endregion

		/// <summary>
		/// Empty constructor. Attach the object using one of the AttachTo() functions before using it.
		/// </summary>
		public LocationAnchor()
		{
			ObjectHandle = null;
		}

		/// <summary>
		/// Constructor for attaching an object based on its ID.
		/// </summary>
		/// <param name="aObjectId">Numeric object ID.</param>
		public LocationAnchor(uint aObjectId)
		{
			// A missing id throws before any copy is attempted.
			ObjectHandle = Repository.GetObject(aObjectId);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
						ObjectHandle.CopyClassDataToManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on its qualified name.
		/// </summary>
		/// <param name="aName">Object's qualified name (full path from repository root).</param>
		public LocationAnchor(string aName)
		{
			// Only objects of this ClassId are matched by name.
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);
			if (ObjectHandle == null)
				throw new Exception(string.Format("Object {0} could not be found.", aName));
						ObjectHandle.CopyClassDataToManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on the return value from managed function calls
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public LocationAnchor(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
						ObjectHandle.CopyClassDataToManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed reference.
		/// </summary>
		/// <param name="aReference">Reference to load the object from. This reference can point to an object of a compatible runtime type (e.g. cast to a different class).</param>
		public LocationAnchor(global::Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;
						ObjectHandle.CopyClassDataToManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Constructor for attaching an object based on a managed instance
		/// </summary>
		/// <param name="aObject">An instance of a repository object.</param> 
		public LocationAnchor(global::Access.Base.IDataObject aObject)
		{
			ObjectHandle = aObject;
						ObjectHandle.CopyClassDataToManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Attach this object to some other instance of a repository object
		/// </summary>
		/// <param name="aReference">Native reference</param> 
		public void AttachTo(global::Access.Interop.Native.Reference aReference)
		{
			ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in this instance to the repository.
		/// </summary>
		public void WriteToRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			var instance = ObjectHandle as Instance;
			if (instance == null)
				throw new ConstMemberException();

			// Writes the parent, position, colour and size together. Stale values overwrite the
			// repository.
			instance.SetClassDataFromManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

		/// <summary>
		/// Copies the data stored in the repository to this instance.
		/// </summary>
		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
				throw new RepositoryException("The object is not bound to the repository.");

			ObjectHandle.CopyClassDataToManaged<LocationAnchor>(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}

	}

}
