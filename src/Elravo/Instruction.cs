using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Access.Base;
using Access.Draft;
using Access.Interop;
using Access.Interop.Native;
using Access;

namespace Elravo
{

/// <summary>
/// Template class for "Instruction".
/// </summary>
[GenerateMemberIds]
public class Instruction
	: IInstruction
	{
	#region The class ID.

	/// <summary>
	/// Unlike the other classes here, Instruction binds to class data only: it uses a ClassId and
	/// has no template id.
	/// </summary>
	public const ushort ClassId = 65292;
	#endregion
	#region Generated member ids

	/// <summary>
	/// These are ClassMemberId values, not TemplateMemberId, because the members are class
	/// properties.
	/// </summary>
	public static ClassMemberId sConnections;
	public static ClassMemberId sParent;
	public static ClassMemberId sName;
	public static ClassMemberId sTechnicalName;
	public static ClassMemberId sExpression;
	public static ClassMemberId sColor;

	#endregion

	#region List data fields

	/// <summary>
	/// Member variable for property "Connections".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	///    Property type: Flow Connection.
	/// </summary>
	public System.Collections.Generic.List<Access.Draft.Connection> Connections;

	#endregion

	#region Data fields

	/// <summary>
	/// Member variable for property "Parent".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	///    Property type: Flow Fragment, Dialogue Fragment, Hub, Jump or Condition.
	/// </summary>
	public Access.Base.Reference Parent;

	/// <summary>
	/// Member variable for property "Name".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	///    Property type: Text.
	/// </summary>
	public string Name;

	/// <summary>
	/// Member variable for property "TechnicalName".
	/// __Description:__
	/// <para>__PropertyDesc(Description)__</para>
	///    Property type: Text.
	/// </summary>
	public string TechnicalName;

	/// <summary>
	/// Member variable for property "Expression".
	/// <para>__Summary:__ Value of the expression.</para>
	/// <para>__Details:__ Value of the expression.
	/// </para><code>
	/// <see cref="Instruction.Expression"/>
	/// </code>
	/// </summary>
	public string Expression;

	/// <summary>
	///  Member variable for property "Color".
	/// __Description:__
	/// <para>__PropertyDesc(Definition)__</para>
	///    Property type: RGBA Color.
	/// </summary>
	public Access.Base.Byte4 Color;

	#region Unmanaged data structure definition

	/// <summary>
	/// Native class-data layout. Order and types must match the managed fields exactly for the
	/// positional copy.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] // Pack=1 enforces, that sizeof returns the "packed" size!
	public struct Layout
	{
		public global::Access.Interop.Native.ListReference Connections;
		public global::Access.Interop.Native.Reference Parent;
		public uint Name;
		public uint TechnicalName;
		/// <summary>
		/// The expression is held natively as a script reference, while the managed side holds it
		/// as a string.
		/// </summary>
		public global::Access.Interop.Native.ScriptReference Expression;
		/// <summary>
		/// Color is marshaled inline as exactly 4 bytes (RGBA) to match the native size; an array
		/// of another length would not fit.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public byte[] Color;
	}
	#endregion
	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public Instruction()
	{
		ObjectHandle = null;
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public Instruction(uint aObjectId)
	{
		ObjectHandle = Repository.GetObject(aObjectId);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId)); }
		// Only class data is copied, because this type has no template part.
		ObjectHandle.CopyClassDataToManaged<Instruction>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aName'>The object to be bound.</param>
	public Instruction(string aName)
	{
		// The lookup is limited to objects with ClassId.
		ObjectHandle = Repository.GetObjectByName(ClassId, aName);
		if(ObjectHandle == null) { throw new Exception(string.Format("Object {0} could not be found.", aName)); }
		ObjectHandle.CopyClassDataToManaged<Instruction>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public Instruction(Access.Interop.Native.Reference aReference)
	{
		// No null check: an unresolvable reference fails on this copy.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyClassDataToManaged<Instruction>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public Instruction(Access.Base.Reference aReference)
	{
		ObjectHandle = aReference.ToObject;
		ObjectHandle.CopyClassDataToManaged<Instruction>(this);
	}

	/// <summary>
	/// Initializes a new instance bound to an object already in the Access instance.
	/// </summary>
	/// <param name='aObjectId'>The object to be bound.</param>
	public Instruction(IDataObject aObject)
	{
		ObjectHandle = aObject;
		ObjectHandle.CopyClassDataToManaged<Instruction>(this);
	}

	#endregion

	#region Object instance and helper methods

	/// <summary>
	/// Object instance of this object.
	/// </summary>
	public IDataObject ObjectHandle
	{
		get;
		private set;
	}

	/// <summary>
	/// Reference to the object instance of this object.
	/// </summary>
	public Access.Interop.Native.Reference Ref
	{
		get
		{
			// Throws when no object is bound.
			return ObjectHandle.Ref;
		}
	}

	/// <summary>
	/// Binds this class instance with the object instance referenced.
	/// </summary>
	/// <param name='aReference'>The object to be bound.</param>
	public void AttachTo(Access.Interop.Native.Reference aReference)
	{
		// Reloads class data from the new object and discards local edits.
		ObjectHandle = Access.Interop.Convert.ReferenceToDataObject(aReference);
		ObjectHandle.CopyClassDataToManaged<Instruction>(this);
	}
	#endregion

	#region Repository access support

	/// <summary>
	/// Transfers the data from the class instance to the repository.
	/// The object needs to be bound to the repository!
	/// The instance must not be "const" - so just typecasting const away never allows write access.
	/// </summary>
	public void WriteToRepository()
	{
		if(ObjectHandle == null) { throw new RepositoryException("The object is not bound to the repository."); }
		// Read-only handles fail the cast and are rejected.
		Instance lInstance = ObjectHandle as Access.Base.Instance;
		if(lInstance == null) { throw new ConstMemberException(); }
		// Writes class data rather than template data, so Name, Expression, Parent and the other
		// fields are all overwritten.
		lInstance.SetClassDataFromManaged<Instruction>(this);

	}/// <summary>
	/// Transfers the data from the repository to this class instance.
	/// The object needs to be bound to the repository!
	/// </summary>
	public void ReadFromRepository()
	{
		if(ObjectHandle == null) { throw new RepositoryException("The object is not bound to the repository."); }
		ObjectHandle.CopyClassDataToManaged<Instruction>(this);
	}
	#endregion
}
}
