/*
 * Each test puts plain instances (id, class id, technical name, class or template data) into the
 * repository first, then builds generated wrappers over them by id, name or reference and checks
 * what they read back. Wrappers look their object up when constructed, so the object must already
 * be added.
 */
namespace Game.Tests
{
	using System;
	using System.Linq;
	using Access;
	using Access.Base;
	using Access.Draft;
	using Elravo;
	using Xunit;
	using NativeRef = Access.Interop.Native.Reference;

	// The generated Elravo wrappers over objects put into the story-data repository.
	public class ElravoTests
	{
		/// <summary>
		/// Adds a fragment whose display Name is the upper-cased technical name, with one
		/// connection per target id.
		/// </summary>
		static void Fragment(uint id, string name, params uint[] targets)
		{
			var o = new Instance(id, FlowFragment.ClassId, name);
			o.ClassData["Name"] = name.ToUpper();
			o.ClassData["Connections"] = targets.Select(t => new Connection { Target = new NativeRef(t) }).ToList();
			Repository.Add(o);
		}

		[Fact]
		public void LoadsAFragmentByIdAndADialogueByName()
		{
			Fragment(0x501, "Start", 0x502);
			var chat = new Instance(0x503, Dialogue.ClassId, "Chat_Day1");
			chat.ClassData["Parent"] = new Reference(0x501);
			Repository.Add(chat);

			var fragment = new FlowFragment(0x501u);
			// Name comes from class data ("START") and TechnicalName from the instance's own name
			// ("Start").
			Assert.Equal("START", fragment.Name);
			Assert.Equal("Start", fragment.TechnicalName);
			Assert.Equal(0x502u, Assert.Single(fragment.Connections).Target.Id);
			var dialogue = new Dialogue("Chat_Day1");
			Assert.Equal(0x503u, dialogue.Ref.Id);
			Assert.Equal("START", new FlowFragment(dialogue.Parent).Name);
		}

		[Fact]
		public void ATemplateWrapperWritesBackAndReadsAgain()
		{
			var o = new Instance(0x511, FlowFragment.ClassId, "Day1", LevelFlow.TemplateId);
			o.TemplateData["LevelFlow_LevelName"] = "Day 1";
			o.TemplateData["Version_Version"] = 3;
			Repository.Add(o);

			var flow = new LevelFlow(0x511u) { LevelFlow_LevelName = "Day 2" };
			flow.WriteToRepository();
			// Changing the field after the write shows that ReadFromRepository reloads the written
			// "Day 2" and not the in-memory value.
			flow.LevelFlow_LevelName = "unsaved";
			flow.ReadFromRepository();
			Assert.Equal("Day 2", flow.LevelFlow_LevelName);
			var again = new LevelFlow(0x511u);
			Assert.Equal(("Day 2", 3), (again.LevelFlow_LevelName, again.Version_Version));
		}

		[Fact]
		public void AMissingIdRaisesTheWrappersMessage() =>
			Assert.Equal("Object 0xDEAD could not be found.", Assert.Throws<Exception>(() => new FlowFragment(0xDEADu)).Message);

		[Fact]
		public void FlowTraversalHelperWalksFromAFragmentToItsTargets()
		{
			Fragment(0x521, "A", 0x522, 0x523);
			Fragment(0x522, "B", 0x523);
			Fragment(0x523, "C");

			var walk = new FlowTraversalHelper(new NativeRef(0x521));
			Assert.Equal(new uint[] { 0x522, 0x523 }, walk.Scope.Select(r => r.Id));
			// AdvanceToTarget(0) returns the node it leaves, 0x521, and moves to its first target,
			// B; the scope then becomes B's single target, C.
			Assert.Equal(0x521u, walk.AdvanceToTarget(0));
			Assert.Equal("B", new FlowFragment(walk.CurrentNode).Name);
			Assert.Equal(0x523u, Assert.Single(walk.Scope).Id);
		}
	}
}
