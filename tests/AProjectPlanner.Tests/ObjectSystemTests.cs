using System;
using System.IO;
using Elrevia.Eco.Internal;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The object system under the jobs, through the program's own space: objects are made and
	// deleted, changes go on the dirty list until saved, an undo block takes a change back, and
	// the core's indexed lists find their items by key.
	public class ObjectSystemTests
	{
		// The program's space on a store of its own in a temp file.
		private static AProjectPlannerEcoSpace Space(string file)
		{
			AProjectPlannerEcoSpace space = new AProjectPlannerEcoSpace();
			PersistenceMapperXml mapper = new PersistenceMapperXml();
			mapper.FileName = file;
			space.PersistenceMapper = mapper;
			space.Active = true;
			return space;
		}

		private static T Service<T>(AProjectPlannerEcoSpace space)
		{
			return (T)space.GetEcoService(typeof(T));
		}

		private static IObjectList Projects(AProjectPlannerEcoSpace space)
		{
			return Service<IExtentService>(space).AllInstances((IClass)space.TypeSystem.GetClassifierByType(typeof(Project)));
		}

		[Fact]
		public void NewObjectIsInItsExtentUntilDeletedAndTheDeletionIsDirtyUntilSaved()
		{
			string file = Path.GetTempFileName();
			File.Delete(file);
			try
			{
				AProjectPlannerEcoSpace space = Space(file);
				IObject project = new Project(space).AsIObject();
				Assert.True(Service<IStateService>(space).IsNew(project));
				Assert.True(Projects(space).Contains(project));
				space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());

				project.Delete();
				Assert.True(project.Deleted);
				Assert.False(Projects(space).Contains(project));
				Assert.True(space.DirtyListService.AllDirtyObjects().Contains(project));
				space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());
				Assert.False(space.DirtyListService.HasDirtyObjects());
				space.Active = false;
			}
			finally
			{
				File.Delete(file);
			}
		}

		// A changed member of a saved object is dirty and keeps the value it was saved with as its
		// old value, through later changes, until the object is saved again.
		[Fact]
		public void ChangedMemberKeepsItsSavedValueAsOldValueAndIsDirtyUntilSaved()
		{
			string file = Path.GetTempFileName();
			File.Delete(file);
			try
			{
				AProjectPlannerEcoSpace space = Space(file);
				Project project = new Project(space);
				project.Name = "Apollo";
				IDirtyListService dirty = space.DirtyListService;
				space.PersistenceService.UpdateDatabaseWithList(dirty.AllDirtyObjects());
				Assert.False(dirty.HasDirtyObjects());
				Assert.False(Service<IStateService>(space).IsNew(project.AsIObject()));

				project.Name = "Gemini";
				project.Name = "Mercury";
				IProperty name = project.AsIObject().Properties["Name"];
				Assert.True(Service<IStateService>(space).IsDirty(name));
				Assert.True(dirty.AllDirtyObjects().Contains(project.AsIObject()));
				DefaultFrontsideLocator locator = (DefaultFrontsideLocator)project.AsIObject();
				int index = name.StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures;
				Assert.Equal("Apollo", locator.Policy.Cache.GetFetchedValue(locator, index));

				space.PersistenceService.UpdateDatabaseWithList(dirty.AllDirtyObjects());
				Assert.False(Service<IStateService>(space).IsDirty(name));
				Assert.Equal("Mercury", locator.Policy.Cache.GetFetchedValue(locator, index));
				space.Active = false;
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void UndoTakesBackAChangeWithItsCleanStateAndRedoRedoesIt()
		{
			string file = Path.GetTempFileName();
			File.Delete(file);
			try
			{
				AProjectPlannerEcoSpace space = Space(file);
				Project project = new Project(space);
				project.Name = "Apollo";
				space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());
				IUndoService undo = Service<IUndoService>(space);
				undo.StartUndoBlock("rename");
				project.Name = "Gemini";
				undo.UndoLatest();
				Assert.Equal("Apollo", project.Name);
				Assert.False(space.DirtyListService.HasDirtyObjects());
				undo.RedoLatest();
				Assert.Equal("Gemini", project.Name);
				Assert.True(Service<IStateService>(space).IsDirty(project.AsIObject()));
				space.Active = false;
			}
			finally
			{
				File.Delete(file);
			}
		}

		// Undoing a block that made an object takes the object and its links away again.
		[Fact]
		public void UndoOfABlockThatMadeAnObjectDeletesItAndItsLink()
		{
			string file = Path.GetTempFileName();
			File.Delete(file);
			try
			{
				AProjectPlannerEcoSpace space = Space(file);
				Project project = new Project(space);
				IUndoService undo = Service<IUndoService>(space);
				undo.StartUndoBlock("add task");
				Task task = new Task(space);
				task.Project = project;
				Assert.Equal(1, project.RootTasks.Count);
				undo.UndoLatest();
				Assert.True(task.AsIObject().Deleted);
				Assert.Equal(0, project.RootTasks.Count);
				space.Active = false;
			}
			finally
			{
				File.Delete(file);
			}
		}

		// A description list finds its elements by SQL name and, without regard to case, by the
		// name as given; a removed element is found no more.
		[Fact]
		public void DescriptionListFindsByEitherNameUntilRemoved()
		{
			TBoldSQLSystemDescription system = new TBoldSQLSystemDescription(new SqlDatabaseConfig());
			TBoldSQLDescriptionList list = new TBoldSQLDescriptionList(system);
			TBoldSQLDescriptionElement person = new TBoldSQLDescriptionElement(system, "Person");
			TBoldSQLDescriptionElement fullName = new TBoldSQLDescriptionElement(system, "Full Name");
			list.Add(person);
			list.Add(fullName);
			Assert.Same(fullName, list.get_ItemsBySQLName("\"Full Name\""));
			Assert.Same(fullName, list.get_ItemsByUnquotedName("full name"));
			Assert.Null(list.get_ItemsBySQLName("Full Name"));

			list.Remove(fullName);
			Assert.Null(list.get_ItemsByUnquotedName("Full Name"));
			Assert.Same(person, list.get_ItemsByUnquotedName("PERSON"));
		}
	}
}
