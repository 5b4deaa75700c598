// Stand-in for the story-data repository API (Access): an in-memory repository whose objects carry class and template data as name->value maps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Access.Base;
using Access.Draft;

namespace Access
{
	public static class Repository
	{
		static readonly Dictionary<uint, Instance> objects = new Dictionary<uint, Instance>();

		// The stand-in's own way in: the object replaces any other with its id.
		public static Instance Add(Instance o) { objects[o.Id] = o; return o; }
		public static IDataObject GetObject(uint id) => objects.TryGetValue(id, out Instance o) ? o : null;
		public static IDataObject GetObjectByName(ushort classId, string name) =>
			objects.Values.FirstOrDefault(o => o.ClassId == classId && o.TechnicalName == name);
	}

	public class RepositoryException : Exception { public RepositoryException(string message) : base(message) { } }

	public enum TraversalFlags { Forward }

	// Walks a flow along the current object's outgoing connections (class member "Connections").
	public class FlowTraverse
	{
		IDataObject current;
		readonly List<Interop.Native.Reference> targets = new List<Interop.Native.Reference>();

		// Nothing steps back, so no history is kept.
		public FlowTraverse(Interop.Native.Reference start, ushort historyLength) { current = Interop.Convert.ReferenceToDataObject(start); }
		public IDataObject GetCurrent() => current;
		public void GetTargets(List<Interop.Native.Reference> list) => list.AddRange(targets);

		public void Update(TraversalFlags flags)
		{
			targets.Clear();
			if ((current as Instance)?.ClassData.GetValueOrDefault("Connections") is List<Connection> connections)
				targets.AddRange(connections.Select(c => c.Target));
		}

		public void NextAndUpdate(Interop.Native.Reference target, TraversalFlags flags)
		{
			current = Interop.Convert.ReferenceToDataObject(target);
			Update(flags);
		}
	}
}

namespace Access.Base
{
	public interface IDataObject
	{
		uint Id { get; }
		Interop.Native.Reference Ref { get; }
		void CopyClassDataToManaged<T>(T target, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance);
		void CopyTemplateDataToManaged<T>(T target, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance);
	}

	// A writable repository object; its technical name is its class member "TechnicalName".
	public class Instance : IDataObject
	{
		public Instance(uint id, ushort classId, string technicalName, ushort templateId = 0)
		{
			Id = id; ClassId = classId; TemplateId = templateId;
			ClassData["TechnicalName"] = technicalName;
		}

		public uint Id { get; }
		public ushort ClassId { get; }
		public ushort TemplateId { get; }
		public Dictionary<string, object> ClassData { get; } = new Dictionary<string, object>();
		public Dictionary<string, object> TemplateData { get; } = new Dictionary<string, object>();
		public string TechnicalName => ClassData.GetValueOrDefault("TechnicalName") as string;
		public Interop.Native.Reference Ref => new Interop.Native.Reference(Id);

		public void CopyClassDataToManaged<T>(T target, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance) => Copy(target, flags, ClassData, true);
		public void CopyTemplateDataToManaged<T>(T target, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance) => Copy(target, flags, TemplateData, true);
		public void SetClassDataFromManaged<T>(T source, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance) => Copy(source, flags, ClassData, false);
		public void SetTemplateDataFromManaged<T>(T source, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance) => Copy(source, flags, TemplateData, false);

		// Fields and data entries meet by name; names the object's data doesn't have are skipped.
		static void Copy<T>(T managed, BindingFlags flags, Dictionary<string, object> data, bool toManaged)
		{
			if ((flags & (BindingFlags.Instance | BindingFlags.Static)) == 0) flags |= BindingFlags.Instance;
			foreach (FieldInfo f in typeof(T).GetFields(flags))
			{
				if (f.IsLiteral || f.IsInitOnly || !data.TryGetValue(f.Name, out object v)) continue;
				if (!toManaged) data[f.Name] = f.GetValue(managed);
				else f.SetValue(managed, v == null || f.FieldType.IsInstanceOfType(v) ? v : System.Convert.ChangeType(v, f.FieldType));
			}
		}
	}

	public class ConstMemberException : Exception { public ConstMemberException() : base("The object is read-only.") { } }

	public class Reference
	{
		readonly uint id;
		public Reference(uint id) { this.id = id; }
		public IDataObject ToObject => Repository.GetObject(id);
	}

	public class ListReference : List<Reference> { }

	// Only declared: nothing reads these values.
	public struct Byte4 { }
	public struct ClassMemberId { }
	public struct TemplateMemberId { }
}

namespace Access.Interop
{
	[AttributeUsage(AttributeTargets.Class)]
	public class GenerateMemberIdsAttribute : Attribute { }

	public static class Convert
	{
		public static IDataObject ReferenceToDataObject(Native.Reference reference) => Repository.GetObject(reference.Id);
		public static Native.Reference DataObjectToReference(IDataObject o) => o.Ref;
	}
}

namespace Access.Interop.Native
{
	public struct Reference
	{
		public readonly uint Id;
		public Reference(uint id) { Id = id; }
	}

	// Only in the wrappers' Layout structs, which are never marshalled here.
	public struct ListReference { }
	public struct ScriptReference { }
}

namespace Access.Draft
{
	public class Connection { public Interop.Native.Reference Target; }
}
