/*
 * Builds objects by reflection from an IContent, using a public constructor that takes exactly one
 * IContent, and holds two failure-message resource keys. The static constructor forces the Delphi
 * System unit, the constant classes and the four property adapter classes to initialize in the
 * listed order, then calls the empty InitFrontsidePolicy. When no fitting constructor exists,
 * CreateWithContent throws with the text loaded for
 * BORepresentationConst.sNoSuitableConstructorFound.
 */
using System;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.ObjectImplementation;
namespace Elrevia.Eco.Internal.Units
{
	public sealed class FrontsidePolicy
	{
		[TResourceKeyString]
		public const string sMemberFailureMessage = "Elrevia.Eco.Internal.FrontsidePolicy:sMemberFailureMessage";
		[TResourceKeyString]
		public const string sClassFailureMessage = "Elrevia.Eco.Internal.FrontsidePolicy:sClassFailureMessage";

		// Static initializer shim
		static FrontsidePolicy()
		{
			// The adapter classes in turn force FrontsidePolicy to initialize. A type initializer
			// that is already running on the same thread is not entered again, so this mutual
			// forcing ends rather than looping.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldCommonConst).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(RTModelConst).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AttributePropertyAdapter).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MemberPropertyAdapter).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ObjectReferencePropertyAdapter).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ObjectListPropertyAdapter).TypeHandle);
			InitFrontsidePolicy();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitFrontsidePolicy()
		{
		}

		internal static object CreateWithContent(Type type, IContent content)
		{
			System.Reflection.ConstructorInfo constructor;
			object result;
			var argTypes = new Type[1];
			var args = new object[1];
			do
			{
				argTypes[0] = typeof(IContent);
				// GetConstructor with a one-element Type array searches only public instance
				// constructors, so a private or protected constructor that takes an IContent is
				// not found here.
				constructor = type.GetConstructor(argTypes);
				if(constructor != null)
				{
					args[0] = content;
					// If the constructor itself throws, the exception reaches the caller wrapped
					// in a TargetInvocationException.
					result = constructor.Invoke(args);
				}
				else
				{
					throw new Exception(Elrevia.Delphi.Units.System.LoadResourceString(typeof(BORepresentationConst), BORepresentationConst.sNoSuitableConstructorFound));
				}
			}
			while(false);
			return result;
		}
	}
}
