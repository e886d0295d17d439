/*
 * Two DerivedMember variants compute the value of a derived member of rootObj and store it in val.
 * One evaluates the member's derivation OCL expression through the object's OCL service. The other
 * calls a method on the object's runtime class by reflection. Both hand ReevaluateSubscriber and
 * ResubscribeSubscriber to whatever produces the value.
 */
using System;
using System.Reflection;

#region Elrevia.Eco.Framework.OclDerivedMember

namespace Elrevia.Eco.Framework
{
  public sealed class OclDerivedMember : DerivedMember
  {
    public OclDerivedMember(DerivedMemberManager manager, global::Elrevia.Eco.ObjectRepresentation.IObject obj, global::Elrevia.Eco.UmlRt.IStructuralFeature member)
      : base(manager, obj, member)
    {
    }

    protected override void DoDeriveAndSubscribe(bool subscribe)
    {
      global::Elrevia.Eco.Services.IOclService oclService = rootObj.ServiceProvider.GetEcoService(typeof(Elrevia.Eco.Services.IOclService)) as Elrevia.Eco.Services.IOclService;
      global::Elrevia.Eco.ObjectRepresentation.IElement result = oclService.EvaluateAndSubscribe((global::Elrevia.Eco.ObjectRepresentation.IElement)rootObj, member.EcoStructuralFeature.DerivationOcl, ReevaluateSubscriber, ResubscribeSubscriber);
      // A null result leaves val as it was.
      if (result != null)
      {
        // Primitive results are converted to the member's declared type, while other results are
        // stored as they are.
        if (result.UmlType is global::Elrevia.Eco.UmlRt.IPrimitiveType && result.AsObject != null)
          val = ((global::Elrevia.Eco.UmlRt.IPrimitiveType)result.UmlType).EcoPrimitiveType.AssignConvertAsObject(result.AsObject, member.Type_);
        else
          val = result.AsObject;
      }
    }
  }
}

#endregion

#region Elrevia.Eco.Framework.CodeDerivedMember

namespace Elrevia.Eco.Framework
{
  public sealed class CodeDerivedMember : DerivedMember
  {
    public CodeDerivedMember(DerivedMemberManager manager, global::Elrevia.Eco.ObjectRepresentation.IObject obj, global::Elrevia.Eco.UmlRt.IStructuralFeature member)
      : base(manager, obj, member)
    {
    }

    protected override void DoDeriveAndSubscribe(bool subscribe)
    {
      System.Type[] providerTypes = new Type[] { typeof(global::Elrevia.Eco.Subscription.ISubscriber), typeof(global::Elrevia.Eco.Subscription.ISubscriber) };
      // For a member named Total, this looks for a public method
      // TotalDeriveAndSubscribe(ISubscriber, ISubscriber).
      string methodName = this.member.Name + "DeriveAndSubscribe";

      System.Type type = rootObj.AsObject.GetType();
      MethodInfo methodInfo = type.GetMethod(methodName, providerTypes);

      // If no such method exists, val keeps its previous value.
      if (methodInfo != null)
      {
        object[] passParams = new object[] { ReevaluateSubscriber, ResubscribeSubscriber };
        // The method's return value becomes the derived value.
        val = methodInfo.Invoke(rootObj.AsObject, passParams);
      }
    }
  }
}

#endregion
