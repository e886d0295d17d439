/*
 * Each test gets a fresh AProjectPlannerEcoSpace, because xUnit builds a new instance of the class
 * per test. The store file is deleted before activation, so the space holds only the objects made
 * in the constructor. The fixture is a project with two root tasks (a TaskCollection and a Task),
 * one task under the collection, three resources, and one TaskTime that links that subtask to a
 * resource. Expressions go through IOclService, either alone or against a root element. The
 * helpers wrap objects as IElement and unwrap the results. Dispose deactivates the space.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Internal;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The program's OCL expressions, parsed and evaluated by the space's IOclService as the handles
	// reach it, on objects made here.
	public class OclTests : IDisposable
	{
		private readonly AProjectPlannerEcoSpace space;
		private readonly IOclService ocl;
		private readonly Project project;
		private readonly TaskCollection phase;
		private readonly Task design;
		private readonly Task build;
		private readonly TaskTime time;
		private readonly Resource bo;
		private readonly Resource ada;

		public OclTests()
		{
			// Deleted before activation, so the allInstances assertions see only the objects
			// created below.
			File.Delete(MainFormTests.Store);
			space = new AProjectPlannerEcoSpace();
			space.Active = true;
			ocl = (IOclService)space.GetEcoService(typeof(IOclService));
			project = new Project(space);
			project.Name = "Apollo";
			phase = new TaskCollection(space);
			phase.ShortDescription = "Phase";
			// Setting Project appends to the ordered RootTasks end, so phase comes before design.
			// build joins phase's SubTasks through ParentTask instead.
			phase.Project = project;
			design = new Task(space);
			design.ShortDescription = "Design";
			design.Project = project;
			build = new Task(space);
			build.ShortDescription = "Build";
			build.ParentTask = phase;
			bo = new Resource(space);
			bo.Name = "Bo";
			// Kept without a variable and used only in the ordering test. Creating it between the
			// other two makes creation order differ from name order.
			new Resource(space).Name = "Cy";
			ada = new Resource(space);
			ada.Name = "Ada";
			time = new TaskTime(space);
			time.OwningTask = build;
			time.Resource = bo;
		}

		public void Dispose()
		{
			space.Active = false;
		}

		[Fact]
		public void ClassExpressionsListAndOrderAllInstances()
		{
			Assert.Equal(new object[] { project }, Objects(ocl.Evaluate("Project.allInstances")));
			// orderby(Name) gives alphabetical order, not the order the three were created in.
			Assert.Equal(new[] { "Ada", "Bo", "Cy" }, Names(ocl.Evaluate("Resource.allInstances->orderby(Name)")));
		}

		[Fact]
		public void NavigationExpressionsReachTheLinkedObjects()
		{
			Assert.Equal("Apollo", ocl.Evaluate(Element(project), "self.Name").AsObject);
			Assert.Equal(new object[] { phase, design }, Objects(ocl.Evaluate(Element(project), "RootTasks")));
			Assert.Equal(new object[] { build }, Objects(ocl.Evaluate(Element(phase), "self.SubTasks")));
			// safeCast(Task) returns the object itself for a Task, so TaskTimes is reachable. For
			// phase, a TaskCollection, it returns null.
			Assert.Equal(new object[] { time }, Objects(ocl.Evaluate(Element(build), "self.safeCast(Task).TaskTimes")));
			// A member of nothing is nothing, also for a list member.
			Assert.Null(ocl.Evaluate(Element(phase), "self.safeCast(Task).TaskTimes"));
			// asSequence turns the cast result into a list of one element for a match and an empty
			// list otherwise.
			Assert.Equal(new object[] { phase }, Objects(ocl.Evaluate(Element(phase), "self.safeCast(TaskCollection)->asSequence")));
			Assert.Empty(Objects(ocl.Evaluate(Element(design), "self.safeCast(TaskCollection)->asSequence")));
			Assert.Equal("Bo", ocl.Evaluate(Element(time), "self.Resource.Name").AsObject);
			Assert.Equal("Build", ocl.Evaluate(Element(time), "self.OwningTask.ShortDescription").AsObject);
		}

		[Fact]
		public void SyntaxErrorsAndUnknownMembersRaiseOclErrors()
		{
			// Parse errors, a misspelled member and an unknown class all surface as EBoldOCLError
			// or a subclass of it.
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate(Element(project), "self.Name->"));
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate(Element(project), "self.(Name"));
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate(Element(project), "self.Nmae"));
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate("Projekt.allInstances"));
		}

		// The operations the core's own expressions name: the multiplicity constraints, the
		// handles' ExternalId column and the OCL-to-SQL symbols.
		[Fact]
		public void CollectionOperationsSelectCountAndTestForElements()
		{
			// size yields a boxed int, so it is compared with an int literal.
			Assert.Equal(1, ocl.Evaluate("Project.allInstances->select(Name = 'Apollo')->size").AsObject);
			Assert.Equal(0, ocl.Evaluate("Project.allInstances->select(Name = 'Roof')->size").AsObject);
			// The self prefix is optional, as the next line shows with the same member.
			Assert.Equal(true, ocl.Evaluate(Element(phase), "SubTasks->notEmpty").AsObject);
			Assert.Equal(false, ocl.Evaluate(Element(design), "self.SubTasks->notEmpty").AsObject);
			// The null navigation from the earlier test still gives a size of 0 here.
			Assert.Equal(0, ocl.Evaluate(Element(phase), "self.safeCast(Task).TaskTimes->size").AsObject);
			// An empty list member as the root takes its end's type as the context, an empty list
			// of no member its own type.
			Assert.Equal(0, ocl.Evaluate(((IObject)Element(design)).Properties["SubTasks"], "self->size").AsObject);
			Assert.Equal(0, ocl.Evaluate(ocl.Evaluate("Project.allInstances->select(Name = 'Roof')"), "self->size").AsObject);
		}

		[Fact]
		public void NumberOperationsFollowOcl()
		{
			// abs keeps the argument's type (double gives double, int gives int). floor goes
			// toward negative infinity: -2.5 gives -3. round goes half up: -2.5 gives -2 and 2.5
			// gives 3, unlike banker's rounding, which would give -2 and 2.
			Assert.Equal(2.5, ocl.Evaluate("(-2.5).abs").AsObject);
			Assert.Equal(3, ocl.Evaluate("(-3).abs").AsObject);
			Assert.Equal(-3, ocl.Evaluate("(-2.5).floor").AsObject);
			Assert.Equal(-2, ocl.Evaluate("(-2.5).round").AsObject);
			Assert.Equal(3, ocl.Evaluate("2.5.round").AsObject);
		}

		[Fact]
		public void IsNullTellsAMissingValueOrLink()
		{
			// Created without a Resource link, so isNull is true for it.
			TaskTime unbooked = new TaskTime(space);
			Assert.Equal(false, ocl.Evaluate(Element(time), "self.Resource.isNull").AsObject);
			Assert.Equal(true, ocl.Evaluate(Element(unbooked), "self.Resource.isNull").AsObject);
			Assert.Equal(false, ocl.Evaluate(Element(project), "self.Name.isNull").AsObject);
		}

		[Fact]
		public void TaggedValueOfATagTheClassLacksIsEmpty()
		{
			// An unknown tag yields an empty string, not null and not an error.
			Assert.Equal("", ocl.Evaluate(Element(project), "self.taggedValue('Nope')").AsObject);
		}

		[Fact]
		public void ExternalIdColumnShowsTheSpacesIdOfEachRow()
		{
			// The root handle ties the expression handle to this space. AddExternalId adds an
			// ExternalId property to the handle's typed list.
			ReferenceHandle root = new ReferenceHandle();
			root.EcoSpaceType = typeof(AProjectPlannerEcoSpace);
			root.EcoSpace = space;
			ExpressionHandle handle = new ExpressionHandle();
			handle.RootHandle = root;
			handle.AddExternalId = true;
			handle.Expression = "Resource.allInstances->orderby(Name)";
			// Rows follow the orderby, so row 0 is the alphabetically first resource. Each id must
			// map back through IExternalIdService to the same instance.
			IList rows = handle.GetList();
			PropertyDescriptor column = ((ITypedList)handle).GetItemProperties(null)["ExternalId"];
			IExternalIdService ids = (IExternalIdService)space.GetEcoService(typeof(IExternalIdService));
			Assert.Same(ada, ids.ObjectForId((string)column.GetValue(rows[0])).AsObject);
			Assert.Same(bo, ids.ObjectForId((string)column.GetValue(rows[1])).AsObject);
		}

		[Fact]
		public void AnOptionalEndGetsNoMandatoryConstraint()
		{
			// Constraint returns null when no constraint body matches this text.
			Assert.Null(Constraint(new TaskTime(space), "self.Resource->notEmpty"));
		}

		/// <summary>
		/// Each expression must fail with a message containing boeNoConform, not only with some OCL
		/// error.
		/// </summary>
		[Fact]
		public void OperationsOnTheWrongKindOfArgumentRaiseOclErrors()
		{
			// A type is no collection, a string no number and no object.
			foreach (string expression in new[] { "Project->size", "Project->select(Name = 'Roof')", "self.Name->abs", "self.Name->externalId" })
				Assert.Contains("boeNoConform", Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate(Element(project), expression)).Message);
		}

		/// <summary>
		/// Walks the object's constraint checks and returns the first whose body text equals the
		/// expression exactly.
		/// </summary>
		private IElement Constraint(object o, string expression)
		{
			foreach (IConstraintCheck check in (IElementCollection)ocl.Evaluate(Element(o), "self.constraints"))
				if (check.Constraint.Body.Body == expression)
					return (IElement)check;
			return null;
		}

		private static IElement Element(object o)
		{
			// Fails with InvalidCastException for an object that is not an IObjectProvider.
			return ((IObjectProvider)o).AsIObject();
		}

		private static List<object> Objects(IElement list)
		{
			// The cast below fails if the result is a single value rather than a collection.
			List<object> objects = new List<object>();
			foreach (IElement e in (IElementCollection)list)
				objects.Add(e.AsObject);
			return objects;
		}

		private static List<string> Names(IElement list)
		{
			// Assumes every element is a Resource.
			List<string> names = new List<string>();
			foreach (object o in Objects(list))
				names.Add(((Resource)o).Name);
			return names;
		}
	}
}
