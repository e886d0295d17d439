/*
 * Builds an OCL query condition for SQL evaluation and defines the base node and visitor types of
 * a lightweight OCL expression tree. TBoldOclCondition holds the tree's root node, the expression
 * text, an environment node list and a list of object IDs. AddToContext fills that ID list by
 * resolving each supplied object through the cache and the object-representation provider.
 * AcceptVisitor hands a node to the matching Visit method of a TBoldOLWNodeVisitor, whose methods
 * do nothing by default, so a visitor subclass overrides only the node kinds it handles. The
 * static constructors force the shared unit class to initialize before any of these types is used.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Framework;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Cache;
using Elrevia.Delphi.Classes;
using Elrevia.Delphi.SysUtils;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The class ID goes straight to AbstractCondition. Context and Env are created empty by the
	/// constructor and their properties have no setter, so callers fill the existing lists rather
	/// than replace them.
	/// </summary>
	[Serializable]
	public class TBoldOclCondition: AbstractCondition
	{
		internal TBoldOLWNode RootNodeValue;
		internal ObjectIdList ContextIds;
		internal TBoldOLWNodeList EnvNodes;
		internal string OclExpression;
		public TBoldOclCondition(int ClassId) : base(ClassId)
		{
			ContextIds = new ObjectIdList();
			EnvNodes = new TBoldOLWNodeList();
		}

		// Only the context element is used, top level environments are currently not used in query evaluation
		public void AddToContext(IElement Element, ICache cache, IObjectRepresentationProvider objRepProv)
		{
			// CacheContext must be a struct, since its fields are assigned without construction.
			// It bundles the cache and the provider so that FindObjectId can take both by
			// reference.
			CacheContext cacheContext;
			cacheContext.objRepProv = objRepProv;
			cacheContext.cache = cache;

			// A null element adds nothing and raises no error.
			if ((Element != null))
			{
				if (Element.ContentType == ContentType.Object)
				{
					// A single object adds its ID only when one is found; a null result is
					// skipped.
					ObjectId ObjId = FindObjectId(ref cacheContext, (IObject) Element);
					if (ObjId != null)
						Context.Add(ObjId);
				}
				else if (Element.ContentType == ContentType.ObjectList)
				{
					// This is a bit crude but we need to be sure that all elements are available
					IElementCollection ElemColl = (IElementCollection) Element;
					// Loads the whole collection, so that indexing each element in the loop below
					// finds it present.
					ElemColl.EnsureRange(0, ElemColl.Count - 1);
					int i;
					int stop;
					stop = ElemColl.Count - 1;
					i = 0;
					// Loop trace: Count 3 gives stop 2, which is bumped to 3, so i runs 0, 1, 2.
					// Count 0 gives stop -1, and the loop is skipped.
					if (stop >= i)
					{
						stop++;
						do
						{
							Context.Add(FindObjectId(ref cacheContext, (IObject) ElemColl[i]));
							i++;
						} while (i != stop);
					}
				}
				else if ((Element != null))
				{
					// Any other content type cannot serve as SQL query context and raises
					// EBoldOCLError naming the element's UML type.
					throw  new EBoldOCLError(Elrevia.Eco.Internal.Units.BoldOclConst.sNotAllowedForSQLEvaluation, new object[]{Element.UmlType.Name}, default(BoldOclExceptionKind));
				}
			}
		}
		// Return the TopElement

		[BrowsableAttribute(false)]
		public TBoldOLWNode RootNode
		{
			get
			{
				return this.RootNodeValue;
			}
			set
			{
				this.RootNodeValue = value;
			}
		}

		[BrowsableAttribute(false)]
		public ObjectIdList Context
		{
			get
			{
				return this.ContextIds;
			}
		}
		[BrowsableAttribute(false)]
		public TBoldOLWNodeList Env
		{
			get
			{
				return this.EnvNodes;
			}
		}
		[BrowsableAttribute(false)]
		public string OclExpr
		{
			get
			{
				return this.OclExpression;
			}
			set
			{
				this.OclExpression = value;
			}
		}
		/// <summary>
		/// Runs the unit class's static constructor before this type is first used, so whatever
		/// that class sets up statically is ready.
		/// </summary>
		static TBoldOclCondition()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldOclLightWeightNodes).TypeHandle);
		}

		/// <summary>
		/// Returns null for a null object or for one whose Count is zero. Otherwise it asks the
		/// provider for the object's locator and the cache for the ID mapped to that locator.
		/// </summary>
		private static ObjectId FindObjectId(ref CacheContext cacheContext, IObject obj)
		{
			ObjectId Result;
			if ((obj != null))
				{
					if (obj.Count>0)
						Result = cacheContext.cache.GetIdByLocator(cacheContext.objRepProv.LocatorForIObject(obj));
					else
						Result = null;
				}
			else
				Result = null;
			return Result;
		}
	}
	[Serializable]
	public partial class TBoldOLWNode
	{
		/// <summary>
		/// Set only by the constructor and exposed read-only through Position.
		/// </summary>
		internal int PositionValue;

		public TBoldOLWNode(int Position)
		{
			PositionValue = Position;
		}
		/// <summary>
		/// Double dispatch: the base node calls VisitTBoldOLWNode, and a subclass that overrides
		/// this can route to its own Visit method instead.
		/// </summary>
		public virtual void AcceptVisitor(TBoldOLWNodeVisitor V)
		{
			V.VisitTBoldOLWNode(this);
		}
		[BrowsableAttribute(false)]
		public int Position
		{
			get
			{
				return this.PositionValue;
			}
		}

		/// <summary>
		/// Free and the class-reference helpers below forward to TObjectHelper with this instance
		/// or the factory reference. LightWeightNodeFactory is an empty ClassReference subtype that
		/// types the static helpers' Self argument.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		public class LightWeightNodeFactory : ClassReference {}

		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		public static string ClassName(TBoldOLWNode.LightWeightNodeFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		public static bool ClassNameIs(TBoldOLWNode.LightWeightNodeFactory Self, string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		public static ClassReference ClassParent(TBoldOLWNode.LightWeightNodeFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		public static System.Type ClassInfo(TBoldOLWNode.LightWeightNodeFactory Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		public static bool InheritsFrom(TBoldOLWNode.LightWeightNodeFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self,AClass);
		}

		public static System.Reflection.MemberInfo MethodAddress(TBoldOLWNode.LightWeightNodeFactory Self, string AName)
		{
			return TObjectHelper.MethodAddress(Self,AName);
		}

		public static string MethodName(TBoldOLWNode.LightWeightNodeFactory Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self,ACode);
		}

		public object FieldAddress(string AName)
		{
			return TObjectHelper.FieldAddress(this,AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this,ref Message);
		}

     static TBoldOLWNode()
     {
       System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldOclLightWeightNodes).TypeHandle);
     }

  }
	public partial class TBoldOLWNodeVisitor
	{
		/// <summary>
		/// Every Visit method has an empty body, so a node kind that a subclass does not override
		/// is silently skipped.
		/// </summary>
		protected internal virtual void VisitTBoldOLWNode(TBoldOLWNode N)
		{
		}

		protected internal virtual void VisitTBoldOLWListCoercion(TBoldOLWListCoercion N)
		{
		}

		protected internal virtual void VisitTBoldOLWOperation(TBoldOLWOperation N)
		{
		}

		protected internal virtual void VisitTBoldOLWIteration(TBoldOLWIteration N)
		{
		}

		protected internal virtual void VisitTBoldOLWMember(TBoldOLWMember N)
		{
		}

		protected internal virtual void VisitTBoldOLWLiteral(TBoldOLWLiteral N)
		{
		}

		protected internal virtual void VisitTBoldOLWStrLiteral(TBoldOLWStrLiteral N)
		{
		}

		protected internal virtual void VisitTBoldOLWDateLiteral(TBoldOLWDateLiteral N)
		{
		}

		protected internal virtual void VisitTBoldOLWTimeLiteral(TBoldOLWTimeLiteral N)
		{
		}

		protected internal virtual void VisitTBoldOLWFloatLiteral(TBoldOLWFloatLiteral N)
		{
		}

		protected internal virtual void VisitTBoldOLWEnumLiteral(TBoldOLWEnumLiteral N)
		{
		}

		protected internal virtual void VisitTBoldOLWIntLiteral(TBoldOLWIntLiteral N)
		{
		}

		protected internal virtual void VisitTBoldOLWVariableBinding(TBoldOLWVariableBinding N)
		{
		}

		protected internal virtual void VisitTBoldOLWVariableReference(TBoldOLWVariableReference N)
		{
		}

		protected internal virtual void VisitTBoldOLWTypeNode(TBoldOLWTypeNode N)
		{
		}

		/// <summary>
		/// Same TObjectHelper forwarding as in TBoldOLWNode, with LightWeightNodeVisitorFactory
		/// typing the static helpers' Self argument.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		public class LightWeightNodeVisitorFactory : ClassReference {}

		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		public static string ClassName(TBoldOLWNodeVisitor.LightWeightNodeVisitorFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		public static bool ClassNameIs(TBoldOLWNodeVisitor.LightWeightNodeVisitorFactory Self, string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		public static ClassReference ClassParent(TBoldOLWNodeVisitor.LightWeightNodeVisitorFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		public static System.Type ClassInfo(TBoldOLWNodeVisitor.LightWeightNodeVisitorFactory Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		public static bool InheritsFrom(TBoldOLWNodeVisitor.LightWeightNodeVisitorFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self,AClass);
		}

		public static System.Reflection.MemberInfo MethodAddress(TBoldOLWNodeVisitor.LightWeightNodeVisitorFactory Self, string AName)
		{
			return TObjectHelper.MethodAddress(Self,AName);
		}

		public static string MethodName(TBoldOLWNodeVisitor.LightWeightNodeVisitorFactory Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self,ACode);
		}

		public object FieldAddress(string AName)
		{
			return TObjectHelper.FieldAddress(this,AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this,ref Message);
		}

     static TBoldOLWNodeVisitor()
     {
       System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldOclLightWeightNodes).TypeHandle);
     }

  }
}
