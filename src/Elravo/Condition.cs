/*
 * Mirrors the six class fields of a condition object, which has a ClassId but no TemplateId, so
 * every copy and write here goes through class data only. A constructor or AttachTo binds the
 * handle and fills the fields. WriteToRepository stores edited fields through
 * SetClassDataFromManaged on a writable Instance, and ReadFromRepository reloads them, dropping
 * any unsaved edits.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Access;
using Access.Base;
using Access.Interop;
using Elravo;

namespace Elravo
{
	[GenerateMemberIds]
	public class Condition : ICondition
	{
		public const ushort ClassId = 65485;

		/// <summary>
		/// There is one member id per Layout field, each named with an s prefix and declared in the
		/// same order as the fields.
		/// </summary>
		public static ClassMemberId
			sConnections,
			sParent,
			sName,
			sTechnicalName,
			sExpression,
			sColor
		;

		/// <summary>
		/// Pack = 1 keeps the native fields back to back with no padding. The managed Expression is
		/// a string, although its native slot is a ScriptReference.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct Layout
		{
			public Access.Interop.Native.ListReference Connections;

			public Access.Interop.Native.Reference Parent;

			public uint Name;

			public uint TechnicalName;

			public Access.Interop.Native.ScriptReference Expression;

			/// <summary>
			/// ByValArray with SizeConst 4 stores the colour as four bytes inline in the struct
			/// rather than as a reference to a separate array.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public byte[] Color;
		}

		public List<Access.Draft.Connection> Connections;
		public Access.Base.Reference Parent;
		public string Name;
		public string TechnicalName;
		public string Expression;
		public Byte4 Color;

		public Condition()
		{
			ObjectHandle = null;
		}

		public Condition(uint aObjectId)
		{
			ObjectHandle = Repository.GetObject(aObjectId);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object 0x{0:X} could not be found.", aObjectId));
			}

			ObjectHandle.CopyClassDataToManaged(this);
		}

		public Condition(string aName)
		{
			ObjectHandle = Repository.GetObjectByName(ClassId, aName);

			if (ObjectHandle == null)
			{
				throw new System.Exception(string.Format("Object {0} could not be found.", aName));
			}

			ObjectHandle.CopyClassDataToManaged(this);
		}

		public Condition(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);

			ObjectHandle.CopyClassDataToManaged(this);
		}

		public Condition(Access.Base.Reference aReference)
		{
			ObjectHandle = aReference.ToObject;

			ObjectHandle.CopyClassDataToManaged(this);
		}

		public Condition(IDataObject aObject)
		{
			ObjectHandle = aObject;

			ObjectHandle.CopyClassDataToManaged(this);
		}

		public IDataObject ObjectHandle { get; private set; }

		public Native.Reference Ref { get { return ObjectHandle.Ref; } }

		public void AttachTo(Native.Reference aReference)
		{
			ObjectHandle = Convert.ReferenceToDataObject(aReference);
			ObjectHandle.CopyClassDataToManaged(this);
		}

		public void WriteToRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}

			Instance instance = ObjectHandle as Instance;
			if (instance == null)
			{
				throw new Access.Base.ConstMemberException();
			}

			// Unlike in the template classes, the write goes to class data.
			instance.SetClassDataFromManaged(this);
		}

		public void ReadFromRepository()
		{
			if (ObjectHandle == null)
			{
				throw new RepositoryException("The object is not bound to the repository.");
			}

			ObjectHandle.CopyClassDataToManaged(this);
		}
	}
}
