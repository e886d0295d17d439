/*
 * Caches one model attribute's value on TBoldObject instances, keeping it in the object's member
 * slot indexed by the attribute. Every write path first checks that a non-null value's runtime
 * type exactly matches the attribute's declared object type. Current-value writes run PreChange,
 * then store the value, then call Changed, so the old-value handler can take a snapshot before the
 * value is overwritten. Array-typed attributes are cloned on the way in and on the way out, so
 * callers never hold the cached array itself.
 */
using System;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{

	internal sealed class AttributeCacheController : MemberCacheController
	{
		private IAttribute attribute;

		protected override IStructuralFeature get_StructralFeature() { IStructuralFeature b = attribute; return b; }

		public AttributeCacheController(ClassCachePolicy Owner, IAttribute Attribute) : base(Owner) => attribute = Attribute;

		public override void SetCurrentValue_cache(TBoldObject OwningObject, object value)
		{
			// The check comes before PreChange, so a rejected value leaves no old-value snapshot
			// and sends no change notification.
			CheckValueType(value);
			PreChange(OwningObject);
			if (attribute.Type_.ObjectType.IsArray && value != null)
				OwningObject[attribute] = ((global::System.Array)value).Clone();
			else
				OwningObject[attribute] = value;
			Changed(OwningObject);
		}

		public override object GetCurrentValue_cache(TBoldObject OwningObject)
		{
			object b;
			if (attribute.Type_.ObjectType.IsArray && OwningObject[attribute] != null)
				b = ((global::System.Array)OwningObject[attribute]).Clone();
			else
				b = OwningObject[attribute];
			return b;
		}

		public override void SetCurrentAndFetchedValue(object Value, TBoldObject OwningObject)
		{
			// object.Equals compares arrays by reference, so an array with equal contents but a
			// different identity counts as different and is written. An Invalid member is written
			// even when the values are equal.
			if (OwningObject.GetMemberPersistenceState(attribute) == PersistenceState.Invalid || !object.Equals(Value, OwningObject[attribute]))
			{
				CheckValueType(Value);
				OwningObject[attribute] = Value;
				Changed(OwningObject);
			}
		}

		public override void SetFetchedValue(TBoldObject OwningObject, object Value)
		{
			CheckValueType(Value);
			if (attribute.Type_.ObjectType.IsArray && Value != null)
				Value = ((global::System.Array)Value).Clone();
			SetOldValue(OwningObject, Value);
		}

		public override object GetFetchedValue(TBoldObject OwningObject) { object b = OwningObject.GetMemberOldBoxedValue(attribute); return b; }

		public override object GetBoxedContent(TBoldObject OwningObject) { object b = OwningObject[attribute]; return b; }

		private void CheckValueType(object value)
		{
			// The type must match exactly: a subclass instance throws, and so does a boxed int for
			// an attribute whose type is long. Null always passes.
			if (value != null && !object.Equals((object)value.GetType(), (object)attribute.Type_.ObjectType))
				throw new Exception(BoldUtils.Format("Tried to assign a value to %s.%s that is not compatible with the model  (was: %s, expected %s)", ((IModelElement)attribute.Owner).Name, ((IModelElement)attribute).Name, value.GetType().ToString(), attribute.Type_.ObjectType.ToString()));
		}
	}
}
