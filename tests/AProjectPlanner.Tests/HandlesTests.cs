using System;
using System.Collections;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The grids list what a handle's element holds, and a handle rooted on another follows the
	// root's element: the rules the jobs rest on, without the core.
	public class HandlesTests
	{
		[Fact]
		public void RenderedListFollowsTheElementList()
		{
			// FakeList is itself an IElement, so two empty FakeLists serve as the items of the
			// outer list.
			FakeList projects = new FakeList(new FakeList(), new FakeList());
			ListHandle handle = new ListHandle(projects);
			// The same rows object is read again after the removal, so it has to change in place
			// rather than be replaced.
			IList rows = handle.GetList();
			Assert.Equal(2, rows.Count);
			// Each row is a RenderedTuple whose Element is the collection item at the same index.
			Assert.Same(projects[1], ((RenderedTuple)rows[1]).Element);

			// RemoveAt publishes to the subscribers; EnsureBindingList is then expected to bring
			// the existing rows down from two to one.
			projects.RemoveAt(0);
			handle.EnsureBindingList();
			Assert.Single(rows);
		}

		[Fact]
		public void RootedHandleFollowsItsRootAndRefusesLoops()
		{
			FakeList first = new FakeList();
			ListHandle root = new ListHandle(first);
			SameAsRoot rooted = new SameAsRoot();
			// Without a root, the rooted handle is expected to report itself inactive.
			Assert.False(rooted.Active);
			rooted.RootHandle = root;
			// Reading Element leads to DeriveAndSubscribe, which copies the root's effective
			// value, so the result is the root's own collection.
			Assert.Same(first, rooted.Element);

			FakeList second = new FakeList();
			// SetElement both swaps the element and calls ElementChanged, and that call is what
			// the rooted handle has to hear before it derives again.
			root.SetElement(second);
			Assert.Same(second, rooted.Element);

			SameAsRoot next = new SameAsRoot();
			next.RootHandle = rooted;
			// next is already rooted on rooted, so rooting rooted on next would make the loop
			// rooted → next → rooted, and the setter throws EcoException.
			Assert.Throws<EcoException>(() => rooted.RootHandle = next);
		}

		/// <summary>
		/// A handle on a fixed element that is always Active and returns null for the type system,
		/// OCL type service, static type and every service, so nothing here needs a space.
		/// </summary>
		private sealed class ListHandle : ElementHandle
		{
			public ListHandle(IElement element)
			{
				AddDefaultProperties = false;
				InternalElement = element;
			}

			/// <summary>
			/// Replaces the held element and signals the change, which is the path a root change
			/// takes to any handle rooted on this one.
			/// </summary>
			public void SetElement(IElement element)
			{
				InternalElement = element;
				ElementChanged();
			}

			public override bool Active { get { return true; } }
			protected override IEcoTypeSystem GetTypeSystem() { return null; }
			protected override IOclTypeService GetOclTypeService() { return null; }
			protected override IClassifier GetStaticUmlType() { return null; }
			protected override object GetEcoService(Type serviceType) { return null; }
		}

		/// <summary>
		/// A rooted handle whose derived element is simply its root's value.
		/// </summary>
		private sealed class SameAsRoot : RootedHandle
		{
			public SameAsRoot()
			{
				AddDefaultProperties = false;
			}

			protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
			{
				// Neither subscriber is passed on, so following later root changes rests on the
				// base handle calling this again.
				InternalElement = EffectiveRootValue();
			}

			protected override IClassifier GetStaticUmlType() { return null; }
		}

		// An element list that tells its subscribers when it changes.
		private sealed class FakeList : IElementCollection
		{
			/// <summary>
			/// Holds the items in order; the setter, Add, Insert, Remove and Clear all throw, so
			/// RemoveAt is the only way to change the list.
			/// </summary>
			private readonly ArrayList items;
			private readonly Publisher publisher = new Publisher();

			public FakeList(params IElement[] elements) { items = new ArrayList(elements); }

			public IElement this[int index] { get { return (IElement)items[index]; } set { throw new NotSupportedException(); } }
			public int Count { get { return items.Count; } }
			/// <summary>
			/// The item is removed before the publisher sends, so subscribers see the new Count.
			/// </summary>
			public void RemoveAt(int index) { items.RemoveAt(index); publisher.Send(this, EventArgs.Empty); }
			public void SubscribeToValue(ISubscriber subscriber) { publisher.AddSubscription(subscriber); }
			/// <summary>
			/// Equality is reference identity, and the hash code matches it.
			/// </summary>
			public bool IsEqual(IElement element) { return element == this; }
			public int GetIsEqualHashCode() { return GetHashCode(); }
			public ContentType ContentType { get { return ContentType.Collection; } }
			public IElementCollection GetAsCollection() { return this; }
			public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
			public bool ReadOnly { get { return false; } }
			public bool SupportsRemoveAt { get { return true; } }
			public bool IsSynchronized { get { return false; } }
			public object SyncRoot { get { return this; } }
			public bool Mutable { get { return true; } }
			public bool IsProperty { get { return false; } }
			public IClassifier UmlType { get { return null; } }
			public ICollectionType UmlCollectionType { get { return null; } }
			public object AsObject { get { return this; } set { throw new NotSupportedException(); } }
			public IElement CloneValue(bool readOnly) { throw new NotSupportedException(); }
			public void Assign(IElement element) { throw new NotSupportedException(); }
			public void CopyTo(Array array, int index) { items.CopyTo(array, index); }
			public void Add(IElement value) { throw new NotSupportedException(); }
			public void Clear() { throw new NotSupportedException(); }
			public bool Contains(IElement value) { return items.Contains(value); }
			public bool SupportsAddNew { get { return false; } }
			public IElement AddNew() { throw new NotSupportedException(); }
			public int IndexOf(IElement value) { return items.IndexOf(value); }
			public void Insert(int index, IElement value) { throw new NotSupportedException(); }
			public void Remove(IElement value) { throw new NotSupportedException(); }
			/// <summary>
			/// Nothing to fetch, because every item is already in memory.
			/// </summary>
			public void EnsureRange(int fromIndex, int toIndex) { }
		}
	}
}
