using System;

using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal.CoreGate;
using static Elrevia.Eco.Internal.DefaultImpl.CoreGate;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.Framework.DefaultImpl
{
	/// <summary>
	/// Default implementation of IOclService interface
	/// </summary>
	public class OclServiceImpl
	{
		/// <summary>
		/// Every member of this class forwards to this core object.
		/// </summary>
		private IDefaultOclService oclServiceImpl;

		public OclServiceImpl(IEcoTypeSystem typeSystem)
		{
			// The type system is passed as the only constructor argument, so the core type must
			// have a public constructor that takes exactly one IEcoTypeSystem.
			oclServiceImpl = (IDefaultOclService)Activator.CreateInstance(CoreAssembly.GetType("Elrevia.Eco.Internal.TBoldOcl"), new object[]{typeSystem});
		}
		/// <summary>
		/// The IOclService of this component
		/// </summary>
		public IOclService OclService
		{
			get
			{
				return oclServiceImpl.OclService;
			}
		}

		/// <summary>
		/// The IVariableFactory service to be used
		/// </summary>
		public IVariableFactoryService VariableFactory
		{
			get
			{
				return oclServiceImpl.VariableFactory;
			}
			// Each service set here is stored by the core evaluator and used by expressions
			// evaluated after the assignment.
			set
			{
				oclServiceImpl.VariableFactory = value;
			}
		}

		/// <summary>
		/// The IVersionService service to be used
		/// </summary>
		public IVersionService VersionService
		{
			get
			{
				return oclServiceImpl.VersionService;
			}
			set
			{
				oclServiceImpl.VersionService = value;
			}
		}

		/// <summary>
		/// The IExtentService service to be used
		/// </summary>
		public IExtentService ExtentService
		{
			get
			{
				return oclServiceImpl.ExtentService;
			}
			set
			{
				oclServiceImpl.ExtentService = value;
			}
		}

		/// <summary>
		/// The IExternalIdService service to be used
		/// </summary>
		public IExternalIdService ExternalIdService
		{
			get
			{
				return oclServiceImpl.ExternalIdService;
			}
			set
			{
				oclServiceImpl.ExternalIdService = value;
			}
		}

		/// <summary>
		/// The ICache to be used
		/// </summary>
		public ICache Cache
		{
			// The cache is read by the core evaluator when expressions touch object state.
			get
			{
				return oclServiceImpl.Cache;
			}
			set
			{
				oclServiceImpl.Cache = value;
			}
		}

		/// <summary>
		/// Reference to the <see cref="Elrevia.Eco.ObjectRepresentation.IObjectRepresentationProvider"/> to be used.
		/// </summary>
		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get
			{
				return oclServiceImpl.ObjectRepresentationProvider;
			}
			set
			{
				oclServiceImpl.ObjectRepresentationProvider = value;
			}
		}
	}
}
