/*
 * Loads the core assembly by the name held in AsmInfo on first use, guarded by a lock on the type
 * with a second null check inside. It then creates the persistence handle implementation from that
 * assembly by type name, using the parameterless constructor.
 */
namespace Elrevia.Eco.Internal.DefaultImpl
{
	using System;
	using System.Reflection;

	public abstract class CoreGate
	{

		private static Assembly m_CoreAssembly;

		internal static Assembly CoreAssembly
		{
			get	
			{
				if (m_CoreAssembly == null)
				{
					lock(typeof(CoreGate))
					{
						if (m_CoreAssembly == null)
							m_CoreAssembly = Assembly.Load(AsmInfo.FullCoreName);
					}
				}
				return m_CoreAssembly;
			}
		}


		public enum Classes
		{
			EcoSpaceImpl,
			PersistenceHandleRenverel,
			PersistenceHandleSqlServer,
			PersistenceHandleFileXML
		}

		public static IPersistenceHandleDbImpl CreatePersistenceHandleDbImpl()
		{
			 System.Type type = CoreAssembly.GetType("Elrevia.Eco.Persistence.Internal.AbstractPersistenceHandleDB");			
			 return (IPersistenceHandleDbImpl) System.Activator.CreateInstance(type);
		}
	}
}
