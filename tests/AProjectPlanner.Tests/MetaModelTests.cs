/*
 * Checks the model that the type system service builds for AProjectPlannerEcoSpace, using only the
 * static type system and never creating objects. It covers class names, TaskCollection's
 * superclass, an attribute's CLR type, and the multiplicity, ordering and aggregation of two
 * association ends. The same model is then validated against the example mapper's SQL config, with
 * a reserved word added to force errors. A region text is parsed against the type system, and a
 * space whose tagged region text is rejected is activated.
 */
using System.Collections.Specialized;
using System.Linq;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.UmlCodeAttributes;
using Elrevia.Eco.UmlRt;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The model the core reads from the program's package, and the lock regions read from a
	// region definition text.
	public class MetaModelTests
	{
		private static IEcoTypeSystem TypeSystem
		{
			// Fetched again on each access from the type system service; no space is activated for
			// these lookups.
			get { return AProjectPlannerEcoSpace.GetTypeSystemService().TypeSystem; }
		}

		/// <summary>
		/// Searches AllStructuralFeatures, so a member declared on AbstractTask is also found from
		/// Task. A name that is not a class fails the IClass cast.
		/// </summary>
		private static IStructuralFeature Member(string className, string name)
		{
			return ((IClass)TypeSystem.GetClassifierByName(className)).EcoClass.AllStructuralFeatures.GetItemByName(name);
		}

		[Fact]
		public void PackageGivesClassesAttributesEndsAndMultiplicities()
		{
			// AllClasses offers only a count and an indexer, so names are read by position. Subset
			// lets the model hold more classes than the six listed.
			string[] names = Enumerable.Range(0, TypeSystem.AllClasses.Count).Select(i => ((IModelElement)TypeSystem.AllClasses[i]).Name).ToArray();
			Assert.Subset(names.ToHashSet(), new[] { "Project", "Resource", "TaskTime", "AbstractTask", "Task", "TaskCollection" }.ToHashSet());
			// Compared by reference: the type system holds one classifier per class, whether it is
			// reached by name or by CLR type.
			Assert.Same(TypeSystem.GetClassifierByName("AbstractTask"), ((IClass)TypeSystem.GetClassifierByType(typeof(TaskCollection))).EcoClass.SuperClass);
			Assert.Equal(typeof(string), Member("Project", "Name").Type_.ObjectType);
			Assert.NotNull(Member("Task", "ShortDescription"));

			// RootTasks is typed as the abstract base, so both Task and TaskCollection can be
			// roots. Its opposite end is single.
			IAssociationEnd rootTasks = (IAssociationEnd)Member("Project", "RootTasks");
			Assert.False(rootTasks.Multiplicity.IsSingle);
			Assert.True(rootTasks.Multiplicity.IsUnbounded);
			Assert.Equal(OrderingKind.Ordered, rootTasks.Ordering);
			Assert.Equal(AggregationKind.Aggregate, rootTasks.Aggregation);
			Assert.Same(TypeSystem.GetClassifierByName("AbstractTask"), rootTasks.Type_);
			Assert.Equal("Project", ((IModelElement)rootTasks.OppositeEnd).Name);
			Assert.True(rootTasks.OppositeEnd.Multiplicity.IsSingle);

			// A lower bound of 0 with IsSingle makes the owning task optional. Its opposite is
			// Task.TaskTimes, not a member of AbstractTask.
			IAssociationEnd owningTask = (IAssociationEnd)Member("TaskTime", "OwningTask");
			Assert.True(owningTask.Multiplicity.IsSingle);
			Assert.Equal(0, owningTask.Multiplicity.Lower);
			Assert.Same(Member("Task", "TaskTimes"), owningTask.OppositeEnd);
		}

		// Validated for a database, a table or column whose name the config lists as a reserved
		// word is an error; the same model without that word passes.
		[Fact]
		public void NamesThatAreReservedWordsFailValidationForSql()
		{
			// Only the config is read from this mapper, so its connection string is empty.
			SqlDatabaseConfig config = Example.PlannerSqlEcoSpace.MakePersistenceMapper("").SqlDatabaseConfig;
			StringCollection errors = new StringCollection();
			Assert.True(AProjectPlannerEcoSpace.GetTypeSystemService().ValidateModel(errors, config), string.Join(" ", errors.Cast<string>()));
			// The expected count of two relies on the passing validation above adding nothing to
			// the same collection.
			config.AddReservedWord("Resource");
			Assert.False(AProjectPlannerEcoSpace.GetTypeSystemService().ValidateModel(errors, config));
			// The class's table and TaskTime's column of its Resource end.
			Assert.Equal(2, errors.Count);
			Assert.All(errors.Cast<string>(), error => Assert.Contains("Resource", error));
		}

		// A region names its class's members, and Role.Region makes the objects at that end the
		// roots of a subregion.
		[Fact]
		public void RegionTextParsesIntoRegionsWithMembersAndSubregions()
		{
			TBoldRegionDefinitions definitions = new TBoldRegionDefinitions();
			TBoldRegionParser parser = new TBoldRegionParser(definitions, TypeSystem);
			// Parse reports success as a bool and leaves its messages in Errors, which are shown
			// if it fails.
			Assert.True(parser.Parse("Plan (Project): Name, RootTasks.Work; Work (AbstractTask): ShortDescription;"), string.Join(" ", parser.Errors.Cast<string>()));

			TBoldConcreteRegionDefinition plan = definitions.FindCoreDefinition("Plan").ConcreteDefinitions.Single();
			// RootTasks is listed as a member because the navigation part of "RootTasks.Work" is
			// itself a member of the region.
			Assert.Equal(new[] { "Name", "RootTasks" }, plan.MemberNames);
			TBoldSubregionReference work = plan.Subregions.Single();
			Assert.Same(Member("Project", "RootTasks"), work.SubregionRootNavigation);
			Assert.Same(definitions.FindCoreDefinition("Work"), work.SubregionCoreDefinition);
			Assert.Same(TypeSystem.GetClassifierByName("AbstractTask"), work.SubregionCoreDefinition.RootClass);
		}

		/// <summary>
		/// Project's region lists Budget; activation is expected to reject this text.
		/// </summary>
		[UmlTaggedValue("Eco.RegionDefinitions", "Plan (Project): Name, Budget;")]
		[EcoSpacePackage(typeof(CoreClassesPackage))]
		private class BadRegionSpace : DefaultEcoSpace
		{
		}

		[Fact]
		public void SpaceWithABadRegionTextRefusesToActivate()
		{
			BadRegionSpace space = new BadRegionSpace();
			Assert.Throws<EBoldBadLockExpression>(() => space.Active = true);
			// After the throw, the space must not be left half active.
			Assert.False(space.Active);
		}
	}
}
