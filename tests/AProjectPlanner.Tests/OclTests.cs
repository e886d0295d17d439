using System;
using System.Collections.Generic;
using System.IO;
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
			File.Delete(MainFormTests.Store);
			space = new AProjectPlannerEcoSpace();
			space.Active = true;
			ocl = (IOclService)space.GetEcoService(typeof(IOclService));
			project = new Project(space);
			project.Name = "Apollo";
			phase = new TaskCollection(space);
			phase.ShortDescription = "Phase";
			phase.Project = project;
			design = new Task(space);
			design.ShortDescription = "Design";
			design.Project = project;
			build = new Task(space);
			build.ShortDescription = "Build";
			build.ParentTask = phase;
			bo = new Resource(space);
			bo.Name = "Bo";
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
			Assert.Equal(new[] { "Ada", "Bo", "Cy" }, Names(ocl.Evaluate("Resource.allInstances->orderby(Name)")));
		}

		[Fact]
		public void NavigationExpressionsReachTheLinkedObjects()
		{
			Assert.Equal("Apollo", ocl.Evaluate(Element(project), "self.Name").AsObject);
			Assert.Equal(new object[] { phase, design }, Objects(ocl.Evaluate(Element(project), "RootTasks")));
			Assert.Equal(new object[] { build }, Objects(ocl.Evaluate(Element(phase), "self.SubTasks")));
			Assert.Equal(new object[] { time }, Objects(ocl.Evaluate(Element(build), "self.safeCast(Task).TaskTimes")));
			// A member of nothing is nothing, also for a list member.
			Assert.Null(ocl.Evaluate(Element(phase), "self.safeCast(Task).TaskTimes"));
			Assert.Equal(new object[] { phase }, Objects(ocl.Evaluate(Element(phase), "self.safeCast(TaskCollection)->asSequence")));
			Assert.Empty(Objects(ocl.Evaluate(Element(design), "self.safeCast(TaskCollection)->asSequence")));
			Assert.Equal("Bo", ocl.Evaluate(Element(time), "self.Resource.Name").AsObject);
			Assert.Equal("Build", ocl.Evaluate(Element(time), "self.OwningTask.ShortDescription").AsObject);
		}

		[Fact]
		public void SyntaxErrorsAndUnknownMembersRaiseOclErrors()
		{
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate(Element(project), "self.Name->"));
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate(Element(project), "self.(Name"));
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate(Element(project), "self.Nmae"));
			Assert.ThrowsAny<EBoldOCLError>(() => ocl.Evaluate("Projekt.allInstances"));
		}

		private static IElement Element(object o)
		{
			return ((IObjectProvider)o).AsIObject();
		}

		private static List<object> Objects(IElement list)
		{
			List<object> objects = new List<object>();
			foreach (IElement e in (IElementCollection)list)
				objects.Add(e.AsObject);
			return objects;
		}

		private static List<string> Names(IElement list)
		{
			List<string> names = new List<string>();
			foreach (object o in Objects(list))
				names.Add(((Resource)o).Name);
			return names;
		}
	}
}
