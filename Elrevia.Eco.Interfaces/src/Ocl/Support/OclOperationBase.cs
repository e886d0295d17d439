using System;
using System.Reflection;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlCodeAttributes;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Ocl.Support
{
	/// <summary>
	/// Base class for OCL operations.
	/// </summary>
	public abstract class OclOperationBase: IOclOperation
	{
		private IOclOperationSupport m_Support;


		private IOclType[] m_FormalParameters;
		private bool m_IsDotNotation;
		private bool m_IsPostFix = true;
		private string m_Name;
		private IOclType m_ResultType = null;
		private OclResultTypeDeduceMethod m_DeduceMethod = OclResultTypeDeduceMethod.ExplicitType;
    public bool m_ArgsNeedCommonType = false;

		///<summary>Perform pre-init initialization of operation. E.g. formal parameters, result type and so on</summary>
		protected abstract void Init();

		///<summary>Evaluates this operation</summary>
		public abstract void Evaluate(IOclOperationParameters parameters);

		/// <summary>
		/// A null entry in args becomes AnyType, and a null result type becomes AnyType. Needs
		/// m_Support, so it may only run from Init after Initialize has set the support.
		/// </summary>
		private void InternalInit(string name, IOclType[] args, OclResultTypeDeduceMethod deduceMethod, IOclType resultType)
		{
			m_Name = name;
			m_FormalParameters = new IOclType[args.Length];
			m_DeduceMethod = deduceMethod;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == null)
				{
					m_FormalParameters[i] = m_Support.AnyType;
				}
				else
				{
					m_FormalParameters[i] = args[i];
				}
			}
			if (resultType != null)
			{
				m_ResultType = resultType;
			}
			else
			{
				m_ResultType = m_Support.AnyType;
				m_DeduceMethod = deduceMethod;
			}

		}

		///<summary>Initialize operation by supplied conditions</summary>
		protected void InternalInit(string name, IOclType[] args, OclResultTypeDeduceMethod deduceMethod)
		{
			InternalInit(name, args, deduceMethod, null);
		}

		///<summary>Initialize operation by supplied conditions</summary>
		protected void InternalInit(string name, IOclType[] args, IOclType resultType)
		{
			InternalInit(name, args, OclResultTypeDeduceMethod.ExplicitType, resultType);
		}

		///<summary>Performs pre-initialization and
		/// - creates default formal parameters
		/// - set result type to AnyType
		/// - set default deduce method to ExplicitType
		/// - Determines isDotNotation
		/// - Allows user-defined callback for initialization, e.g. <code>protected void Init() { InternalInit(Id, new OclType[] {Support.IntType, Support.StringType}, OclResultTypeDeduceMethod.ExplicitType, Support.CharType); }</code>
		///</summary>
		public void Initialize(IOclOperationSupport support)
		{
			// The support must be set before Init, because Init implementations use Support.
			m_Support = support;
			Init();
			// Requires at least one formal parameter, since element 0 is read.
			m_IsDotNotation = IsPostFix && (FormalParameters[0].IsSameType(support.AnyType) || !FormalParameters[0].IsListType());
		}

    ///<summary>Determines whether the result of this operation is a readonly object or not.  Any true value in the bool[] array designates a readonly argument object and consequently a readonly return object.  The values in the array does not correspond to the actual argument object used and it only indicates the arity of the argument. Currently the standard operations always return a non-readonly result</summary>
    public virtual bool ResultIsReadOnly(bool[] args)
    {
      return false;
    }

		///<summary>Gets this operations OclOperationSupport</summary>
		public IOclOperationSupport Support
		{
			get { return m_Support; }
		}

		///<summary>Get deducetype, e.g. ExplicitMethod</summary>
		public OclResultTypeDeduceMethod DeduceMethod
		{
			get { return m_DeduceMethod; }
		}

    ///<summary>Gets an array containing all formal parameters</summary>
		public IOclType[] FormalParameters
		{
			get { return m_FormalParameters; }
		}

		///<summary>If this operation is dotnotation, i.e. can be used after a '.'</summary>
		public bool IsDotNotation
		{
			get { return m_IsDotNotation; }
		}

		///<summary>Determine if this operation is postfix, e.g. after a ',' and if it requies an argument or not</summary>
		public bool IsPostFix
		{
			get { return m_IsPostFix; }
			set { m_IsPostFix = value; }
		}

		///<summary>Determine if this operation is infix or not. If is infix it probably requires an argument</summary>
		public bool IsInfix
		{
			get { return !m_IsPostFix; }
			set { m_IsPostFix = !value; }
		}

		///<summary>Gets result type of this operation</summary>
		public IOclType ResultType
		{
			get { return m_ResultType; }
		}

		///<summary>Gets name of this operation</summary>
		public string Name
		{
			get { return m_Name; }
		}

    /// <summary>
    /// Determine if this operation needs the arguments to be of the same (common) type.
    /// The operation must be custom.
    /// </summary>
    public bool ArgsNeedCommonType
    {
      get { return m_ArgsNeedCommonType; }
      set { m_ArgsNeedCommonType = value; }
    }
	}

	/// <summary>
	/// OCL operation that invokes a method of a class.
	/// </summary>
	public class OclMethodWrapper: OclOperationBase
	{
		public MethodInfo MethodInfo
		{
			get { return m_MethodInfo; }
		}

		public  IClass UmlClass
		{
			get { return m_UmlClass; }
		}

		public bool Installable
		{
			get { return m_Installable; }
		}

		private IOclType GetOclTypeForType(Type t)
		{
			//type must be an Eco type,  if not we cannot use it properly in OCL expresssions
			IClassifier classifier = UmlClass.EcoClass.TypeSystem.GetClassifierByType(t);
			if(classifier != null)
			{
				IOclType otmf = Support.GetOclTypeFor(classifier);
				if (otmf != null)
				{
					return otmf;
				}
			}
			// Any parameter or return type with no OCL type marks the wrapper as not installable;
			// null is returned and the slot becomes AnyType.
			m_Installable = false;
			return null;
		}

		MethodInfo m_MethodInfo;
		IClass     m_UmlClass;
    bool       m_Installable = true;


		public OclMethodWrapper(MethodInfo methodInfo, IClass umlClass)
		{
			m_MethodInfo = methodInfo;
			m_UmlClass = umlClass;
		}

		/// <summary>
		/// Evaluates this operation
		/// </summary>
		public override void Evaluate(IOclOperationParameters parameters)
		{
			// Element 0 is the receiving object. If it is not an IObject, nothing is evaluated and
			// no result is set.
			IObject obj = parameters.Values[0].Element as IObject;
			if (obj != null)
			{
				// Formal parameter 0 is the receiver, so method argument i-1 maps to formal
				// parameter i.
				object[] invokeArgs = new object[FormalParameters.Length - 1];
				for (int i = 1; i < FormalParameters.Length; i++)
				{
					IElement elem = parameters.Values[i].Element;
					object convertedObject = Support.ConvertElement(FormalParameters[i], elem);
					invokeArgs[i-1] = convertedObject;
				}

				object result = MethodInfo.Invoke(obj.AsObject, invokeArgs);

				parameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, result));
			}
		}

		protected override void Init()
		{
			//create a FormalParameters for this operation. UmlClass is already known since its the first argument of the operation.
			ParameterInfo[] pi = MethodInfo.GetParameters();
			// One extra slot at the front for the owning class, which acts as the receiver.
			IOclType[] args = new IOclType[pi.Length + 1];
			args[0] = this.Support.GetOclTypeFor(this.UmlClass);
			for (int i = 0; i < pi.Length; i++)
			{
				args[i + 1] = GetOclTypeForType(pi[i].ParameterType);
			}
			IOclType retType = GetOclTypeForType(MethodInfo.ReturnType);
			this.InternalInit(MethodInfo.Name, args, retType);
		}


		/// <summary>
		/// Install all methods in a specific class.
		/// </summary>
		/// <param name="oclService">The service to install into</param>
		/// <param name="umlClass">The class owning the methods</param>
		/// <param name="filter">Filter for the methods to install</param>
		public  static void InstallMethodsForClass(IOclService oclService, IClass umlClass, OclMethodsFilter filter)
		{
			// Classes with no object type have no methods to install.
			if (umlClass.ObjectType == null)
			{
				return;
			}
			// Only public instance methods declared on this type; inherited and static methods are
			// skipped.
			MethodInfo[] methods = umlClass.ObjectType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			bool installMethod;
			foreach (MethodInfo method in methods)
			{
        installMethod = true;
        installMethod &= (method.ReturnType != null) &&
          (!method.IsConstructor);  //must have a return type and must not be constructor
        if (installMethod)
        {
          object[] customAttributes = method.GetCustomAttributes( true );
          foreach (object attr in customAttributes)
          {
            // Generated or automatically maintained members are never exposed to OCL.
            if (attr is EcoAutoGeneratedAttribute || 
              attr is EcoAutoMaintainedAttribute)
            {
              installMethod = false;
              break;
            }
          }  
        }
				// When the filter asks for query-only methods, a method is kept only if it carries
				// an IsQuery meta attribute whose value is true.
				if (installMethod && ((filter & OclMethodsFilter.IsQueryOnly) == OclMethodsFilter.IsQueryOnly))
				{
          installMethod = false;
          //must be EcoOperationIsQuery
          object [] customAttributes = method.GetCustomAttributes(true);
          foreach (object attr in customAttributes)
          {
            if (attr is UmlMetaAttributeAttribute)
            {
              UmlMetaAttributeAttribute umlMetaAttr = (UmlMetaAttributeAttribute)attr;
              installMethod |=
                umlMetaAttr.Name == "IsQuery" &&
                umlMetaAttr.Value.Equals(true);
            }
          }
				}
        if (installMethod)
        {
          oclService.InstallOperation(new OclMethodWrapper(method, umlClass));
        }
			}
		}
    /// <summary>
    /// Installs all custom methods.
    /// </summary>
    /// <param name="oclService">The OclService to install the methods to</param>
    /// <param name="typeSystem">The type system whose classes' methods are installed</param>
    /// <param name="filter">Filter for the methods to install</param>
    public static void InstallMethods(IOclService oclService, IEcoTypeSystem typeSystem, OclMethodsFilter filter)
    {
      for (int i=0;i<typeSystem.AllClasses.Count;i++)
      {
        // A class that is not an IClass arrives here as null.
        InstallMethodsForClass(oclService, typeSystem.AllClasses[i] as IClass, filter);
      }
    }

    /// <summary>
    /// Installs all custom methods.
    /// Only query methods are installed
    /// </summary>
    /// <param name="oclService">The OclService to install the methods to</param>
    /// <param name="typeSystem">The type system whose classes' methods are installed</param>
    public static void InstallMethods(IOclService oclService, IEcoTypeSystem typeSystem)
    {
      InstallMethods( oclService, typeSystem, OclMethodsFilter.IsQueryOnly);
    }

    
	}
}
