/*
 * Designer converter that rejects the handle being edited and any rooted handle whose root chain
 * already reaches it. If the edited object is not an ElementHandle, every value is allowed.
 */
using System;
using System.ComponentModel;

namespace Elrevia.Eco.Handles
{
	internal sealed class RootHandleConverter: ReferenceConverter
	{
		public RootHandleConverter(Type type) : base(type)
		{
		}

		protected override bool IsValueAllowed(ITypeDescriptorContext context, object value)
		{
			ElementHandle lCurrent = context.Instance as ElementHandle;
			if (lCurrent == null)
				return true;
			if (value.Equals(lCurrent))
				return false;
			RootedHandle lHandle = value as RootedHandle;
			if (lHandle == null)
				return true;
			if (lHandle.IsRootLinkedTo(lCurrent))
				return false;
			return true;
		}
	}
}
