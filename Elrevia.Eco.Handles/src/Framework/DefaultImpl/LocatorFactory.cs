using System;
using Elrevia.Eco.Internal.CoreGate;
using static Elrevia.Eco.Internal.DefaultImpl.CoreGate;

namespace Elrevia.Eco.Framework.DefaultImpl
{
	/// <summary>
	/// This class is a wrapper around the core implementation.
	/// </summary>
	public class LocatorFactory
	{
		/// <summary>
		/// Created by name from the core assembly; a missing type makes construction of this
		/// wrapper fail.
		/// </summary>
		private IDefaultLocatorFactory locatorFactoryImpl = (IDefaultLocatorFactory)Activator.CreateInstance(CoreAssembly.GetType("Elrevia.Eco.Internal.DefaultLocatorFactoryImpl"));

		public LocatorFactory()
		{
		}

	  /// <summary>
		/// Reference to the LocatorOwner object
		/// </summary>
		public Object LocatorOwner
		{
			get
			{
				return locatorFactoryImpl.LocatorOwner;
			}
			// Typed as Object, so any owner can be stored; the core factory decides what it
			// accepts.
			set
			{
				locatorFactoryImpl.LocatorOwner = value;
			}
		}

		/// <summary>
		/// Returns the AbstractDefaultCacheLocatorFactory
		/// </summary>
		public AbstractDefaultCacheLocatorFactory Factory
		{
			// Read-only; the factory is built and owned by the core object.
			get
			{
				return locatorFactoryImpl.Factory;
			}
		}
	}
}
