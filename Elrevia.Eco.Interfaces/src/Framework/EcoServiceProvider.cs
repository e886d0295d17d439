/*
 * Stores one service object per service type in a hashtable, read and written through two
 * overridable methods.
 */
namespace Elrevia.Eco.Framework
{
	using System;
	using System.Collections;
	using Elrevia.Eco.ObjectRepresentation;

	public class EcoServiceProvider: IEcoServiceProvider
	{
		private Hashtable services = new Hashtable();

		public EcoServiceProvider()
		{
		}

		public virtual object GetEcoService(Type serviceType)
		{
			return services[serviceType];
		}

		public virtual void RegisterEcoService(Type serviceType, object service)
		{
			// Registering a type again replaces the earlier service.
			services[serviceType] = service;
		}
	}
}
