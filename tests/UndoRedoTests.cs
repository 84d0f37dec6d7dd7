/*
 * Runs the undo manager's commands against a project, with a fresh project and manager for each
 * test because xUnit creates a new instance of the class per test. Each command goes through the
 * manager so that it is recorded, then is undone and redone. The tests check that removed items
 * come back at their former index, that edits with nothing changed are not recorded, and that a
 * composite undoes in a single step.
 */
using System.Collections.Generic;
using System.Linq;
using App.UndoRedo;
using MindFusion.DataViews.Silverlight;
using Xunit;

namespace Tests
{
    public class UndoRedoTests
    {
        // A resource of the project: the program's own ResourceViewModel is WPF-bound.
        class TestResource : IResourceViewModel
        {
            public readonly List<IResourceAllocationViewModel> List = new List<IResourceAllocationViewModel>();
            public IEnumerable<IResourceAllocationViewModel> Allocations { get { return List; } }
            public void AddResourceAllocation(IResourceAllocationViewModel allocation) { List.Add(allocation); }
            public int RemoveResourceAllocation(IResourceAllocationViewModel allocation)
            {
                // The index is read before removal, so an undo can put the allocation back at the
                // same place; an allocation that is absent gives -1.
                int index = List.IndexOf(allocation);
                List.Remove(allocation);
                return index;
            }
            public int UpdateIndex(int lastIndex) { return lastIndex; }
        }

        readonly ProjectViewModel project = new ProjectViewModel();
        readonly UndoManager undo;

        public UndoRedoTests()
        {
            undo = new UndoManager(project);
        }

        /// <summary>
        /// The create command runs through the manager rather than directly, so it is recorded;
        /// Result is the activity it made.
        /// </summary>
        IActivityViewModel Create(IActivityViewModel parent = null)
        {
            var command = new CreateActivityCommand(project, parent);
            undo.ExecuteCommand(command);
            return command.Result;
        }

        [Fact]
        public void CreateActivityIsUndoneAndRedoneUnderItsParent()
        {
            var parent = Create();
            var child = Create(parent);
            Assert.Equal(new[] { child }, parent.Subactivities);

            // Undo removes the child from its parent, and redo puts back the same object rather
            // than a new one.
            undo.Undo();
            Assert.Empty(parent.Subactivities);
            undo.Redo();
            Assert.Equal(new[] { child }, parent.Subactivities);
            Assert.Equal(new[] { parent, child }, project.AllActivities());
        }

        [Fact]
        public void RemovedActivityReturnsToItsPlace()
        {
            var a = Create();
            var b = Create();
            var c = Create();
            undo.ExecuteCommand(new RemoveActivityCommand(project, b));
            Assert.Equal(new[] { a, c }, project.Activities);

            undo.Undo();
            // b returns between a and c, at index 1, not at the end.
            Assert.Equal(new[] { a, b, c }, project.Activities);
            undo.Redo();
            Assert.Equal(new[] { a, c }, project.Activities);
        }

        [Fact]
        public void DependencyIsUndoneAndRedoneAtItsPosition()
        {
            var a = Create();
            var b = Create();
            undo.ExecuteCommand(new CreateDependencyCommand(project, b, a));
            var command = new CreateDependencyCommand(project, a, b);
            undo.ExecuteCommand(command);
            undo.ExecuteCommand(new CreateDependencyCommand(project, a, a));
            Assert.Equal(3, project.Dependencies.Count());

            // The two undos remove the third dependency and then the second, leaving the first.
            undo.Undo();
            undo.Undo();
            Assert.Single(project.Dependencies);
            undo.Redo();
            Assert.Same(command.Result, project.Dependencies.ElementAt(1));
        }

        [Fact]
        public void AllocationIsRemovedAndPutBackAtItsPosition()
        {
            var activity = Create();
            var resource = new TestResource();
            // An unrelated resource comes first in the list, so the command must reach the
            // resource it was given rather than the first one.
            project.Resources.Add(new TestResource());
            project.Resources.Add(resource);
            var first = new CreateResourceAllocationCommand(project, resource, activity);
            undo.ExecuteCommand(first);
            undo.ExecuteCommand(new CreateResourceAllocationCommand(project, resource, activity));
            Assert.Equal(2, resource.List.Count);
            Assert.Same(resource, first.Result.Resource);

            undo.ExecuteCommand(new RemoveResourceAllocationCommand(project, first.Result));
            Assert.Single(resource.List);
            undo.Undo();
            // The removed allocation was at index 0, and undo puts it back there, ahead of the
            // second allocation.
            Assert.Same(first.Result, resource.List[0]);

            undo.Undo();
            undo.Undo();
            Assert.Empty(resource.List);
            undo.Redo();
            Assert.Equal(new[] { first.Result }, resource.List);
        }

        [Fact]
        public void ChangeIsRecordedOnlyWhenTheStateChanged()
        {
            var activity = (ActivityViewModel)Create();
            activity.ActivityName = "Design";
            // This command is made after the name is set and executed with nothing changed, so the
            // manager must not record it.
            var unchanged = new ChangeItemCommand(project, activity);
            undo.ExecuteCommand(unchanged);
            // Made before the edits, so it holds the name "Design" and progress 0 to return to on
            // undo.
            var change = new ChangeItemCommand(project, activity);
            activity.ActivityName = "Build";
            activity.Progress = 0.5;
            undo.ExecuteCommand(change);

            undo.Undo();
            Assert.Equal("Design", activity.ActivityName);
            Assert.Equal(0, activity.Progress);
            undo.Redo();
            Assert.Equal("Build", activity.ActivityName);
            undo.Undo();
            // The first undo reverts the change and the second removes the activity; if the
            // unchanged command had been recorded, the activity would still be there.
            undo.Undo();
            Assert.Empty(project.Activities);
        }

        [Fact]
        public void CompositeIsUndoneInReverseAndRedoneInOrder()
        {
            var undone = new List<object>();
            project.ActionUndone += (s, e) => undone.Add(e.Element);
            var composite = undo.StartComposite();
            var a = Create();
            var b = Create();
            undo.EndComposite();

            undo.Undo();
            Assert.Empty(project.Activities);
            // One undo removed both activities and raised ActionUndone once, with the composite as
            // its element.
            Assert.Equal(new object[] { composite }, undone);
            undo.Redo();
            Assert.Equal(new[] { a, b }, project.Activities);
            Assert.False(undo.CanRedo);
        }
    }
}
