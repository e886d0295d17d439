using System;
using System.IO;
using Elrevia.Eco.Internal;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The object system under the jobs, through the program's own space: objects are made and
	// deleted, changes go on the dirty list until saved, and an undo block takes a change back.
	public class ObjectSystemTests : IDisposable
	{
		private readonly string file = Path.GetTempFileName();
		private readonly AProjectPlannerEcoSpace space = new AProjectPlannerEcoSpace();

		// The program's space on a store of its own in a temp file.
		public ObjectSystemTests()
		{
			File.Delete(file);
			PersistenceMapperXml mapper = new PersistenceMapperXml();
			mapper.FileName = file;
			space.PersistenceMapper = mapper;
			space.Active = true;
		}

		public void Dispose()
		{
			space.Active = false;
			File.Delete(file);
		}

		private T Service<T>()
		{
			return (T)space.GetEcoService(typeof(T));
		}

		private IObjectList Projects()
		{
			return Service<IExtentService>().AllInstances((IClass)space.TypeSystem.GetClassifierByType(typeof(Project)));
		}

		[Fact]
		public void NewObjectIsInItsExtentUntilDeletedAndTheDeletionIsDirtyUntilSaved()
		{
			IObject project = new Project(space).AsIObject();
			Assert.True(Service<IStateService>().IsNew(project));
			Assert.True(Projects().Contains(project));
			space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());

			project.Delete();
			Assert.True(project.Deleted);
			Assert.False(Projects().Contains(project));
			Assert.True(space.DirtyListService.AllDirtyObjects().Contains(project));
			space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());
			Assert.False(space.DirtyListService.HasDirtyObjects());
		}

		// A changed member of a saved object is dirty and keeps the value it was saved with as its
		// old value, through later changes, until the object is saved again.
		// Subscribers to a class's extent and to the dirty list still hear of new objects after the
		// space was deactivated and activated again.
		[Fact]
		public void ExtentAndDirtyListSubscribersStillHearOfNewObjectsAfterAReactivation()
		{
			TestSubscriber subscriber = new TestSubscriber(this);
			TestSubscriber dirtySubscriber = new TestSubscriber(this);
			Service<IExtentService>().SubscribeToObjectAdded(subscriber, (IClass)space.TypeSystem.GetClassifierByType(typeof(Project)));
			space.DirtyListService.Subscribe(dirtySubscriber);
			space.Active = false;
			space.Active = true;
			new Project(space);
			Assert.NotEmpty(subscriber.Events);
			Assert.NotEmpty(dirtySubscriber.Events);
		}

		[Fact]
		public void ChangedMemberKeepsItsSavedValueAsOldValueAndIsDirtyUntilSaved()
		{
			Project project = new Project(space);
			project.Name = "Apollo";
			IDirtyListService dirty = space.DirtyListService;
			space.PersistenceService.UpdateDatabaseWithList(dirty.AllDirtyObjects());
			Assert.False(dirty.HasDirtyObjects());
			Assert.False(Service<IStateService>().IsNew(project.AsIObject()));

			project.Name = "Gemini";
			project.Name = "Mercury";
			IProperty name = project.AsIObject().Properties["Name"];
			Assert.True(Service<IStateService>().IsDirty(name));
			Assert.True(dirty.AllDirtyObjects().Contains(project.AsIObject()));
			DefaultFrontsideLocator locator = (DefaultFrontsideLocator)project.AsIObject();
			int index = name.StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures;
			Assert.Equal("Apollo", locator.Policy.Cache.GetFetchedValue(locator, index));

			space.PersistenceService.UpdateDatabaseWithList(dirty.AllDirtyObjects());
			Assert.False(Service<IStateService>().IsDirty(name));
			Assert.Equal("Mercury", locator.Policy.Cache.GetFetchedValue(locator, index));
		}

		[Fact]
		public void UndoTakesBackAChangeWithItsCleanStateAndRedoRedoesIt()
		{
			Project project = new Project(space);
			project.Name = "Apollo";
			space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());
			IUndoService undo = Service<IUndoService>();
			undo.StartUndoBlock("rename");
			project.Name = "Gemini";
			undo.UndoLatest();
			Assert.Equal("Apollo", project.Name);
			Assert.False(space.DirtyListService.HasDirtyObjects());
			undo.RedoLatest();
			Assert.Equal("Gemini", project.Name);
			Assert.True(Service<IStateService>().IsDirty(project.AsIObject()));
		}

		// Undoing a block that made an object takes the object and its links away again.
		[Fact]
		public void UndoOfABlockThatMadeAnObjectDeletesItAndItsLink()
		{
			Project project = new Project(space);
			IUndoService undo = Service<IUndoService>();
			undo.StartUndoBlock("add task");
			Task task = new Task(space);
			task.Project = project;
			Assert.Single(project.RootTasks);
			undo.UndoLatest();
			Assert.True(task.AsIObject().Deleted);
			Assert.Empty(project.RootTasks);
		}
	}
}
