/*
 * Declares content that is read and written by integer member index. IContent and ILoopBack both
 * access members by index and can produce an IObject, and the factory creates content for a .NET
 * object, with a separate callback for when creation fails.
 */
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.ObjectRepresentation.Impl;
using Elrevia.Eco.UmlRt;

						
namespace Elrevia.Eco.ObjectImplementation
{
	#region IContent
	public interface IContent
	{
		IObject AsIObject();
		object get_MemberByIndex(int index);
		void set_MemberByIndex(int index, object value);
	}
	#endregion
	
	#region ILoopBack

	public interface ILoopBack: IObjectProvider
	{
		object get_MemberByIndex(int index);
		void set_MemberByIndex(int index, object value);
	}

	#endregion

	#region IInternalObjectContentFactory
	
	public interface IInternalObjectContentFactory
	{
		IContent CreateContent(object dotNetObject);
		void CreateContentFailed(IContent obj, object dotNetObject);
	}

	#endregion
}
