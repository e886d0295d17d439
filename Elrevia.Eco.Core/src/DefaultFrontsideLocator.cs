/*
 * Represents one cached domain object as a read-only element, object and property collection. Its
 * state lives in the owning DefaultFrontsidePolicy's cache, reached through the policy field, and
 * change notification goes through a lazily created QualifiedPublisher. Property access builds an
 * adapter per structural feature of the object's UML class. Deleting first checks the association
 * graph recursively with a shared DeleteContext. It then runs inside one undo transaction, in this
 * order: the loopback's PreDelete hook, clearing or cascading associations, then marking the
 * object deleted in the cache.
 */
using System;
using System.Collections;
using System.Reflection;

using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.ObjectImplementation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	////
	// Locator.
	////
	[
	TUnitName("Elrevia.Eco.Internal.FrontsidePolicy"),
	]
	public class DefaultFrontsideLocator : Locator, IElement, IObject, IFeatured, IContent, IPropertyCollection, IObjectContainer
	{
		// Private variables.
		internal ILoopBack loopBack = null;
		/// <summary>
		/// Created on first use by GetOrCreatePublisher, so objects nobody subscribes to carry no
		/// publisher.
		/// </summary>
		private QualifiedPublisher publisher = null;
		/// <summary>
		/// Set once by the constructor. Cache, undo service, service provider and class policies
		/// all come from it.
		/// </summary>
		private DefaultFrontsidePolicy policy;
		// Exposed properties.
		public ContentType ContentType
		{
			get
			{
				return ContentType.Object;
			}
		}

		public bool IsProperty
		{
			get
			{
				return false;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return true;
			}
		}

		public Object AsObject
		{
			get
			{
				return this.LoopBack;
			}
			set
			{
				throw new System.NotSupportedException(Elrevia.Delphi.Units.System.GetResourceString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sElementIsReadOnly"));
			}
		}

		public bool Mutable
		{
			get
			{
				return false;
			}
		}
		// Exposed methods.
		public IElement CloneValue(bool ReadOnly)
		{
			IElement result;
			// A read-only clone is the locator itself. A writable one is a new reference variable
			// of the same UML class, initially pointing at this object.
			if (ReadOnly)
			{
				result = this;
			}
			else
			{
				result = new Elrevia.Eco.ObjectRepresentation.Impl.ObjectRefVariableImpl((IClass)this.UMLClass, (IObject)this);
			}
			return result;
		}

		public IElementCollection GetAsCollection()
		{
			IElementCollection result;
			IObject[] objects = new IObject[1];
			objects[0] = this;
			// Wraps the object as a one-element constant ordered set of its own UML type's
			// collection kind.
			result = new Elrevia.Eco.ObjectRepresentation.Impl.ObjectCollectionConstantImpl((ICollectionType)this.UMLType.CollectionType.CollectionKinds.OrderedSetType, objects);
			return result;
		}

		IClassifier IElement.UmlType
		{
			get
			{
				return this.GetCache().GetUmlClass(this);
			}
		}

		public bool IsEqual(IElement Element)
		{
			bool result;
			if (Element.ContentType == ContentType.Object)
			{
				// Both sides are mapped to locators through the policy, so a different IObject
				// wrapper of this same locator still compares equal.
				result = Object.ReferenceEquals(Policy.LocatorForIObject((IObject)Element), this);
			}
			else
			{
				result = false;
			}
			return result;
		}

		public int GetIsEqualHashCode()
		{
			// Hashes the locator itself, which is the identity IsEqual compares against.
			return this.GetHashCode();
		}

		public void Assign(IElement Element)
		{
			throw new System.NotSupportedException(Elrevia.Delphi.Units.System.GetResourceString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sElementIsReadOnly"));
		}

		public void SubscribeToValue(ISubscriber subscriber)
		{
			// Value subscribers are keyed on publisherKey, separately from the per-member and
			// any-member keys used below.
			Publishers.AddSubscription(DefaultFrontsidePolicy.publisherKey, subscriber);
		}

		IClass IObjectContainer.UmlClass
		{
			get
			{
				return this.GetCache().GetUmlClass(this);
			}
		}

		public IClass UMLClass
		{
			get { return ((IObjectContainer)this).UmlClass; }
		}

		public IClassifier UMLType
		{
			get { return ((IElement)this).UmlType; }
		}

		int IObjectContainer.Count
		{
			get
			{
				return 1;
			}
		}

		public void Clear()
		{
			throw new System.NotSupportedException(Elrevia.Delphi.Units.System.GetResourceString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sElementIsReadOnly"));
		}

		public IEcoServiceProvider ServiceProvider
		{
			get
			{
				return policy.ServiceProvider;
			}
		}

		public bool Deleted
		{
			get
			{
				return this.GetCache().GetExistenceState(this) == ExistenceState.Deleted;
			}
		}

		public bool IsDeletable
		{
			get
			{
				// A fresh visited list and cascade enabled, so this asks whether the whole cascade
				// reachable from here could be deleted.
				return this.CheckDeletable(new ArrayList(), true);
			}
		}

		public void Delete()
		{
			// Checked before the transaction starts, so these refusals leave nothing to roll back.
			if (Deleted)
			{
				throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.GetResourceString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotDeleteDeletedObject"));
			}
			if (!CheckDeletable(new ArrayList(), true))
			{
				throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.GetResourceString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotDeleteObject"));
			}
			try
			{
				// Every step below joins this transaction. Any exception, including
				// EcoObjectDeleteException from PreDelete, rolls all of it back and is rethrown
				// unchanged.
				policy.UndoService.StartTransaction();
				// Call the loopback PreDelete method.
				InvokePreDelete();
				// Clear or cascade-delete the associations according to their delete actions.
				DeleteOwnedAssociations(this);
				// Delete
				MarkDeleted();
				policy.UndoService.CommitTransaction();
			}
			catch (Exception)
			{
				policy.UndoService.RollbackTransaction();
				throw;
			}
		}

		public IPropertyCollection Properties
		{
			get
			{
				return this;
			}
		}

		int IPropertyCollection.Count
		{
			get
			{
				// The property collection is indexed exactly like the class's
				// AllStructuralFeatures, and this[int] relies on that.
				return this.UMLClass.EcoClass.AllStructuralFeatures.Count;
			}
		}

		public IProperty this[int Index]
		{
			get
			{
				return this[this.UMLClass.EcoClass.AllStructuralFeatures[Index]];
			}
		}

		public IProperty this[IStructuralFeature feature]
		{
			get
			{
				IProperty result;
				// Attributes get an attribute adapter. An association end with upper multiplicity
				// 1 gets a single-reference adapter, and any other end gets a list adapter. A new
				// adapter is built on every access.
				if (((IFeature)feature).FeatureType == FeatureType.Attribute)
				{
					result = new TBoldAttributePropertyAdapter(this, feature);
				}
				else
				{
					if (feature.Multiplicity.Upper == 1)
						result = new TBoldObjectReferencePropertyAdapter(this, feature);
					else
						result = new TBoldObjectListPropertyAdapter(this, feature);
				}
				return result;
			}
		}

		public IProperty this[string Name]
		{
			get
			{
				IProperty result;
				// Lookup covers inherited features too, because it searches AllStructuralFeatures.
				IStructuralFeature Feature = this.UMLClass.EcoClass.AllStructuralFeatures.GetItemByName(Name);
				if (Feature == null)
				{
					string ErrorMessage = Elrevia.Delphi.Units.System.GetResourceString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sNoMemberWithName");
					// The message is formatted with the class name first and then the requested
					// member name.
					object[] Parameters2 = new object[]{((IModelElement)this.UMLClass).Name, Name};
					ErrorMessage = BoldUtils.Format(ErrorMessage, Parameters2);
					throw new System.ArgumentException(ErrorMessage);
				}
				result = this[Feature];
				return result;
			}
		}

		public void SubscribeToPropertyChanged(ISubscriber subscriber)
		{
			// Shares the syncLock key with MemberChanged's second Send, so these subscribers hear
			// about any member change.
			Publishers.AddSubscription(DefaultFrontsidePolicy.syncLock, subscriber);
		}

		public object get_MemberByIndex(int index)
		{
			object result;
			ClassFrontsidePolicy classPolicy = this.GetClassFrontsidePolicy();
			// Loopback member indexes differ from the class policy's member indexes and must be
			// translated before the member policy is fetched.
			int memberIndex = classPolicy.GetMemberIndexByLoopbackIndex(index);
			result = classPolicy.GetMemberPolicy(memberIndex).RetrieveMemberValue(this);
			return result;
		}

		public void set_MemberByIndex(int index, object value)
		{
			ClassFrontsidePolicy classPolicy = this.GetClassFrontsidePolicy();
			int memberIndex = classPolicy.GetMemberIndexByLoopbackIndex(index);
			classPolicy.GetMemberPolicy(memberIndex).ApplyMemberValue(this, value);
		}

		public IObject AsIObject()
		{
			return this;
		}

		public ILoopBack LoopBack
		{
			get
			{
				// Built once and cached. A class with a declared ObjectType gets an instance of
				// that type wrapping this locator, and any other class gets a DefaultLoopback.
				if (loopBack == null)
				{
					if (((IClassifier)this.UMLClass).ObjectType != null)
					{
						loopBack = (ILoopBack)Elrevia.Eco.Internal.Units.FrontsidePolicy.CreateWithContent(((IClassifier)this.UMLClass).ObjectType, this);
					}
					else
					{
						loopBack = new DefaultLoopback(this);
					}
				}
				return loopBack;
			}
		}
		// Private methods.
		private ICache GetCache()
		{
			return policy.Cache;
		}

		private bool CheckDeletable(ArrayList CheckedObjects, bool Cascade)
		{
			bool result = true;
			DeleteContext context;
			context.Cascade = Cascade;
			context.CheckedObjects = CheckedObjects;
			// The visited list stops cycles: an object already in the walk counts as deletable, so
			// mutual cascade ends terminate.
			if (!context.CheckedObjects.Contains(this))
			{
				context.CheckedObjects.Add(this);
				int I = 0;
				for (int lastIndex = this.Properties.Count - 1; I <= lastIndex; ++I)
				{
					IStructuralFeature MemberRtInfo = this.UMLClass.EcoClass.AllStructuralFeatures[I];
					if (((IFeature)MemberRtInfo).FeatureType == FeatureType.AssociationEnd)
					{
						IAssociationEnd AssociationEndRtInfo = MemberRtInfo as IAssociationEnd;
						// Only persistent ends that are not link-object ends are judged by their
						// delete action. Allow passes without a check.
						if (!((IStructuralFeature)AssociationEndRtInfo).EcoStructuralFeature.IsDerived && AssociationEndRtInfo.AssociationEndKind == AssociationEndKind.Normal)
						{
							switch (AssociationEndRtInfo.EcoAssociationEnd.DeleteAction)
							{
								case DeleteAction.Cascade:
									// With cascade disabled, a Cascade end imposes no condition.
									if (context.Cascade)
									{
										if (result)
										{
											result = CanCascadeDelete(ref context, this.Properties[I]);
										}
									}
									break;
								case DeleteAction.Prohibit:
									if (result)
									{
										// Prohibit succeeds only when the end currently holds
										// nothing.
										result = IsEmptyContainer(this.Properties[I]);
									}
									break;
							}
						}
						else
						{
							// Derived ends also reach this branch, but only ends leading to a link
							// object are checked, and they always count as cascading.
							if (AssociationEndRtInfo.AssociationEndKind == AssociationEndKind.ToLinkObject)
							{
								if (result)
								{
									result = CanCascadeDelete(ref context, this.Properties[I]);
								}
							}
						}
					}
					// Stops at the first end that forbids deletion. Later ends are not visited.
					if (!result)
						break;
				}
			}
			return result;
		}

		private void InvokePreDelete()
		{
			// Looks up a public parameterless PreDelete on the runtime loopback type. Classes
			// without one skip the hook silently.
			MethodInfo method = this.LoopBack.GetType().GetMethod("PreDelete", new Type[0]);
			if (method != null)
			{
				try
				{
					method.Invoke(this.LoopBack, new object[0]);
				}
				catch (Exception E)
				{
					string ErrorMessage = Elrevia.Delphi.Units.System.GetResourceString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sPreDeleteFailed");
					// Reflection wraps the hook's own exception in TargetInvocationException. The
					// inner exception is unwrapped so the caller sees the real cause.
					if (E is TargetInvocationException && E.InnerException != null)
					{
						throw new EcoObjectDeleteException(ErrorMessage, E.InnerException);
					}
					throw new EcoObjectDeleteException(ErrorMessage, E);
				}
			}
		}

		private void MarkDeleted()
		{
			this.GetCache().SetExistenceState(this, ExistenceState.Deleted);
			PersistenceState state = this.GetCache().GetPersistenceState(this);
			// Trace: a Current object becomes Modified and stays in the cache so the deletion can
			// still be saved. A Modified object becomes Current. An object in any other state
			// keeps it. Every object not Modified at the end is destroyed in the cache.
			if (state == PersistenceState.Current)
			{
				this.GetCache().SetPersistenceState(this, PersistenceState.Modified);
			}
			else
			{
				if (state == PersistenceState.Modified)
					this.GetCache().SetPersistenceState(this, PersistenceState.Current);
			}
			if (this.GetCache().GetPersistenceState(this) != PersistenceState.Modified)
			{
				this.GetCache().DestroyObject(this);
			}
		}

		private static bool CanCascadeDelete(ref DeleteContext Parameters, IProperty Property)
		{
			bool result = true;
			if (Property is IObjectList)
			{
				IObjectList List = Property as IObjectList;
				((IElementCollection)List).EnsureRange(0, ((IObjectContainer)List).Count - 1);
				int I = 0;
				for (int lastIndex = ((IObjectContainer)List).Count - 1; I <= lastIndex; ++I)
				{
					if (result)
					{
						// CloneValue(true) yields the element's locator, and the check continues
						// with the same visited list and cascade flag, so the entire graph shares
						// one visited set.
						result = ((DefaultFrontsideLocator)((IElement)List[I]).CloneValue(true)).CheckDeletable(Parameters.CheckedObjects, Parameters.Cascade);
					}
				}
			}
			else
			{
				// A single-reference end is followed only when it currently holds an object.
				if (Property is IObject && ((IObjectContainer)(Property as IObject)).Count == 1)
				{
					result = ((DefaultFrontsideLocator)((IElement)(Property as IObject)).CloneValue(true)).CheckDeletable(Parameters.CheckedObjects, Parameters.Cascade);
				}
			}
			return result;
		}

		private static bool IsEmptyContainer(IProperty prop)
		{
			bool result = false;
			// Anything that is not an object container counts as non-empty and so blocks a
			// Prohibit end.
			if (prop is IObjectContainer)
			{
				result = (prop as IObjectContainer).Count == 0;
			}
			return result;
		}

		static void DeleteOwnedContent(IProperty prop)
		{
			if (prop.ContentType == ContentType.ObjectList)
			{
				// Clear a list of objects.
				IObjectList List = prop as IObjectList;
				((IElementCollection)List).EnsureRange(0, ((IObjectContainer)List).Count - 1);
				// Walks from the last index down to 0, removing each element before deleting it,
				// so removals never shift indexes still to be visited. An empty list skips the
				// loop.
				int I = ((IObjectContainer)List).Count - 1;
				if (I >= 0)
				{
					do
					{
						IObject @ref = List[I];
						List.RemoveAt(I);
						@ref.Delete();
						if (I == 0)
							break;
						I--;
					} while(true);
				}
			}
			else
			{
				if (prop.ContentType == ContentType.Object)
				{
					// Delete a contained object.
					IObject containedObject = (IObject)prop.CloneValue(true);
					((IObjectContainer)prop).Clear();
					// The value is captured before Clear empties the reference, and Delete runs
					// only when a target was held.
					if (containedObject != null && ((IObjectContainer)containedObject).Count > 0)
						containedObject.Delete();
				}
			}
		}

		static void DeleteOwnedAssociations(DefaultFrontsideLocator mbr)
		{
			int I = 0;
			for (int lastIndex = mbr.Properties.Count - 1; I <= lastIndex; ++I)
			{
				IStructuralFeature MemberRtInfo = mbr.UMLClass.EcoClass.AllStructuralFeatures[I];
				if (((IFeature)MemberRtInfo).FeatureType == FeatureType.AssociationEnd)
				{
					IAssociationEnd AssociationEndRtInfo = MemberRtInfo as IAssociationEnd;
					if (!((IStructuralFeature)AssociationEndRtInfo).EcoStructuralFeature.IsDerived)
					{
						AssociationEndKind endKind = AssociationEndRtInfo.AssociationEndKind;
						// Link-object ends are skipped here. Prohibit needs no work because
						// CheckDeletable already required those ends to be empty.
						if (endKind == AssociationEndKind.Normal || endKind == AssociationEndKind.InnerLink)
						{
							switch (AssociationEndRtInfo.EcoAssociationEnd.DeleteAction)
							{
								case DeleteAction.Cascade:
									DeleteOwnedContent(mbr.Properties[I]);
									break;
								case DeleteAction.Allow:
									((IObjectContainer)mbr.Properties[MemberRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures]).Clear();
									break;
							}
						}
					}
				}
			}
		}
		// Exposed methods.
		public ClassFrontsidePolicy GetClassFrontsidePolicy()
		{
			return policy.GetClassPolicy(this.UMLClass);
		}

		public void MemberChanged(IStructuralFeature MemberRtInfo)
		{
			// Check that the member exists (Will else throw an exception).
			MemberRtInfo = this.UMLClass.EcoClass.AllStructuralFeatures[MemberRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures];
			ElementChangedEventArgs EventArgs;
			IProperty PropertyAdapter;
			IElement Reference;
			PropertyAdapter = this.Properties[MemberRtInfo];
			Reference = PropertyAdapter;
			EventArgs = new ElementChangedEventArgs(Reference);
			// Member-specific subscribers are notified first, and any-member subscribers second,
			// with the same event args.
			Publishers.Send(MemberRtInfo, (object)PropertyAdapter, EventArgs);
			// any member changed
			Publishers.Send(DefaultFrontsidePolicy.syncLock, (object)this, EventArgs);
		}

		public void SubscribeToMember(IStructuralFeature member, ISubscriber subscriber)
		{
			// Resolves the feature against this object's class before its key is used, in the same
			// way MemberChanged does, and with the same validation.
			member = this.UMLClass.EcoClass.AllStructuralFeatures[member.EcoStructuralFeature.IndexInAllStructuralFeatures];
			Publishers.AddSubscription(member, subscriber);
		}
		// Exposed properties.
		[System.ComponentModel.Browsable(false)]
		public QualifiedPublisher Publishers
		{
			get
			{
				return GetOrCreatePublisher();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public DefaultFrontsidePolicy Policy
		{
			get
			{
				return policy;
			}
		}
		// Private methods.
		private QualifiedPublisher GetOrCreatePublisher()
		{
			if (object.ReferenceEquals(publisher, null))
			{
				publisher = new QualifiedPublisher();
			}
			return publisher;
		}
		// Constructors.
		public DefaultFrontsideLocator(object owner) : base()
		{
			// The owner must be a DefaultFrontsidePolicy, otherwise the cast throws
			// InvalidCastException.
			policy = (DefaultFrontsidePolicy)owner;
		}

		static DefaultFrontsideLocator()
		{
			// Forces the FrontsidePolicy unit's type initializer to run before any locator is
			// used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
	}

	/// <summary>
	/// State shared by one CheckDeletable walk: whether cascade ends are followed, and the objects
	/// already visited.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct DeleteContext
	{
		public bool Cascade;
		public ArrayList CheckedObjects;
	}
}
