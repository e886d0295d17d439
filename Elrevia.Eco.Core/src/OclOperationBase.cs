/*
 * Implements a set of OCL collection, string and type operations. In each class, Init registers
 * the operation's name, its parameter types and either a result-type deduction rule or a fixed
 * result type through InternalInit. Evaluate reads its inputs from Params.Values, where index 0 is
 * the source, and writes Params.Result in one of two ways: by adding to the list that the result
 * already holds, or by giving the result a new owned or referenced element. Two abstract bases,
 * AssignOperationBase and OclOperationSecondFamilyBase, hold the Evaluate shared by subclasses
 * that differ only in their Init registration.
 */
using System;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.UmlRt;
namespace Elrevia.Eco.Internal
{
    internal class OclOperation21 : OclOperationBase
    {
        protected override void Init()
        {
            // Registers "reject" with a list source and a boolean parameter; the result takes the
            // type of the source.
            this.InternalInit("reject", new IOclType[] {this.Support.ListType,this.Support.BooleanType}, OclResultTypeDeduceMethod.TypeOfSource);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            Elrevia.Eco.ObjectRepresentation.IElementCollection tempList;
            // GetAsList returns null when the result holds no list, and in that case nothing is
            // added.
            tempList = this.Support.GetAsList(Params.Result);
            if (tempList != null)
                if (!this.Support.GetAsBoolean(Params.Values[0]))
                    tempList.Add(Params.Values[1].Element);
        }
    }
    internal class CollectOperation : OclOperationBase
    {
        protected override void Init()
        {
            // The second parameter type is null, and the result type comes from
            // FirstParamAsSequence.
            this.InternalInit("collect", new IOclType[] {this.Support.ListType,null}, OclResultTypeDeduceMethod.FirstParamAsSequence);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            Elrevia.Eco.ObjectRepresentation.IElementCollection tempList;
            Elrevia.Eco.ObjectRepresentation.IElementCollection tempValueList;
            int i;
            tempList = this.Support.GetAsList(Params.Result);
            if (tempList != null)
            {
                // A list value is flattened into the result. For example, a value that is a list
                // of three items adds three entries, while a value that is not a list adds its
                // single Element, which may be null.
                tempValueList = this.Support.GetAsList(Params.Values[0]);
                if (tempValueList != null)
                {
                    for (i = 0; i <=  tempValueList.Count - 1; i++)
                        tempList.Add(tempValueList[i]);
                }
                else
                    tempList.Add(Params.Values[0].Element);
            }
        }
    }
    /// <summary>
    /// asSequence, asBag and asSet share AssignOperationBase.Evaluate and differ only in their name
    /// and result-type deduction.
    /// </summary>
    internal class AsSequenceOperation : Elrevia.Eco.Internal.AssignOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("asSequence", new IOclType[] {this.Support.ListType}, OclResultTypeDeduceMethod.SourceAsSequence);
        }
    }
    internal abstract class AssignOperationBase : OclOperationBase
    {

        public override void  Evaluate(IOclOperationParameters Params)
        {
            // A fresh variable of the result's OCL type is made and owned first, so the result
            // never shares storage with the source. When the source element is null, the result
            // keeps that empty variable.
            Params.Result.SetOwnedElement(this.Support.CreateNewVariable(Params.Result.OclType));
            if (Params.Values[0].Element != null) {
                Params.Result.Element.Assign(Params.Values[0].Element);
            }
        }
    }
    internal class AsBagOperation : Elrevia.Eco.Internal.AssignOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("asBag", new IOclType[] {this.Support.ListType}, OclResultTypeDeduceMethod.SourceAsBag);
        }
    }
    internal class AsSetOperation : Elrevia.Eco.Internal.AssignOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("asSet", new IOclType[] {this.Support.ListType}, OclResultTypeDeduceMethod.SourceAsSet);
        }
    }
    internal class AppendOperation : OclOperationBase
    {
        protected override void Init()
        {
            // The result type is the least common type of the source and the appended object.
            this.InternalInit("append", new IOclType[] {this.Support.ListType,this.Support.ObjectType}, OclResultTypeDeduceMethod.LeastCommonType_SourceAndFirstParam);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            // The source is moved or cloned into the result first. The new element is then added
            // to the list read back from the result, not to the source list.
            this.Support.TransferOrClone(Params.Values[0], Params.Result);
            if (this.Support.GetAsList(Params.Result) != null)
                this.Support.GetAsList(Params.Result).Add(Params.Values[1].Element);
        }
    }
    internal class OclOperation28 : OclOperationBase
    {
        protected override void Init()
        {
            // Registers "prepend" with the same signature and type rule as append.
            this.InternalInit("prepend", new IOclType[] {this.Support.ListType,this.Support.ObjectType}, OclResultTypeDeduceMethod.LeastCommonType_SourceAndFirstParam);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            this.Support.TransferOrClone(Params.Values[0], Params.Result);
            // Insert at index 0 places the new element in front of the copied items.
            if (this.Support.GetAsList(Params.Result) != null)
                this.Support.GetAsList(Params.Result).Insert(0, Params.Values[1].Element);
        }
    }
    internal class OclOperation29 : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("subSequence", new IOclType[] {this.Support.ListType,this.Support.IntegerType,this.Support.IntegerType}, OclResultTypeDeduceMethod.TypeOfSource);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            int lowerBound;
            int upperBound;
            int i;
            Elrevia.Eco.ObjectRepresentation.IElementCollection resultList;
            Elrevia.Eco.ObjectRepresentation.IElementCollection sourceList;
            // A source that is not a list raises a runtime error that names "->subSequence".
            if (this.Support.GetAsList(Params.Values[0]) == null)
                throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.LoadResourceString(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boeArgrtIsNotList"), new object[] {(byte)0, "->subSequence"}, BoldOclExceptionKind.Default);
            sourceList = this.Support.GetAsList(Params.Values[0]);
            // The OCL bounds are 1-based and inclusive and are turned into 0-based indices. For
            // example, subSequence(2, 10) on five items gives lowerBound 1 and upperBound 9, which
            // is clamped below to 4, so the items at indices 1 to 4 are copied.
            lowerBound = this.Support.GetAsInteger(Params.Values[1]) - 1;
            upperBound = this.Support.GetAsInteger(Params.Values[2]) - 1;
            // A new list of the result type is built here, so the source list is never changed.
            resultList = (Elrevia.Eco.ObjectRepresentation.IElementCollection)this.Support.CreateNewVariable(Params.Result.OclType);
            // Bounds are clamped to the list so that the loop never indexes outside it.
            if (lowerBound < 0)
                lowerBound = 0;
            if (upperBound > sourceList.Count - 1)
                upperBound = sourceList.Count - 1;
            // When lowerBound is greater than upperBound, for example subSequence(4, 2) or any
            // call on an empty source, the loop does not run and the result is an empty list.
            for (i = lowerBound; i <= upperBound; i++)
                resultList.Add(sourceList[i]);
            // The result takes ownership of the list only after the list has been filled.
            Params.Result.SetOwnedElement((Elrevia.Eco.ObjectRepresentation.IElement)resultList);
        }
    }
    internal class AtOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("at", new IOclType[] {this.Support.ListType,this.Support.IntegerType}, OclResultTypeDeduceMethod.ListElementTypeOfSource);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            int index;
            Elrevia.Eco.ObjectRepresentation.IElementCollection tempList;
            Elrevia.Eco.ObjectRepresentation.IElement tempObject = null;
            tempList = this.Support.GetAsList(Params.Values[0]);
            if (tempList == null)
            {
                // When the source is not a list, the result is a null reference.
                Params.Result.SetReferenceElement(null);
            }
            else
            {
                // The 1-based OCL index becomes 0-based, so at(1) reads tempList[0].
                index = this.Support.GetAsInteger(Params.Values[1]) - 1;
                // Any exception raised while reading or cloning the item is caught and leaves
                // tempObject null, so the result then owns null instead of the error propagating.
                try
                {
                    // The result owns a clone of the item made with CloneValue(false), not the
                    // list's own element.
                    tempObject = tempList[index].CloneValue(false);
                }
                catch (Exception)
                {
                }
                Params.Result.SetOwnedElement(tempObject);
            }
        }
    }
    internal class FirstOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("first", new IOclType[] {this.Support.ListType}, OclResultTypeDeduceMethod.ListElementTypeOfSource);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            Elrevia.Eco.ObjectRepresentation.IElement tempObject;
            Elrevia.Eco.ObjectRepresentation.IElementCollection tempList;
            tempList = this.Support.GetAsList(Params.Values[0]);
            // A missing or empty list gives a null reference rather than an error.
            if (tempList == null || tempList.Count == 0)
            {
                Params.Result.SetReferenceElement(null);
            }
            else
            {
                // A null item at the front also gives a null reference. Otherwise the result owns
                // a clone, so the list item itself is never handed out.
                tempObject = tempList[0];
                if (tempObject != null)
                    Params.Result.SetOwnedElement(tempObject.CloneValue(false));
                else
                    Params.Result.SetReferenceElement(null);
            }
        }
    }
    internal class LastOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("last", new IOclType[] {this.Support.ListType}, OclResultTypeDeduceMethod.ListElementTypeOfSource);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            Elrevia.Eco.ObjectRepresentation.IElement tempObject;
            Elrevia.Eco.ObjectRepresentation.IElementCollection tempList;
            tempList = this.Support.GetAsList(Params.Values[0]);
            if (tempList == null || tempList.Count == 0)
            {
                Params.Result.SetReferenceElement(null);
            }
            else
            {
                // This mirrors first, reading the item at index Count - 1 instead of index 0.
                tempObject = tempList[tempList.Count - 1];
                if (tempObject != null)
                    Params.Result.SetOwnedElement(tempObject.CloneValue(false));
                else
                    Params.Result.SetReferenceElement(null);
            }
        }
    }
    /// <summary>
    /// orderby registers a list source and an untyped second parameter, and its result keeps the
    /// source type. The shared Evaluate only adds values; it does not compare or sort them.
    /// </summary>
    internal class OclOperation33 : Elrevia.Eco.Internal.OclOperationSecondFamilyBase
    {
        protected override void Init()
        {
            this.InternalInit("orderby", new IOclType[] {this.Support.ListType,null}, OclResultTypeDeduceMethod.TypeOfSource);
        }
    }
    internal abstract class OclOperationSecondFamilyBase : OclOperationBase
    {

        public override void  Evaluate(IOclOperationParameters Params)
        {
            Elrevia.Eco.ObjectRepresentation.IElementCollection resultList;
            Elrevia.Eco.ObjectRepresentation.IElement tempElement;
            resultList = this.Support.GetAsList(Params.Result);
            if (resultList != null)
            {
                // Each call adds Values[0] to the result list.
                if (Params.Values[0].Element != null)
                    resultList.Add(Params.Values[0].Element);
                else
                {
                    // When the value has no element, a new variable of the value's OCL type is
                    // added in its place. In both branches, the list grows by exactly one entry
                    // for each call whose result holds a list.
                    tempElement = this.Support.CreateNewVariable(Params.Values[0].OclType);
                    resultList.Add(tempElement);
                }
            }
        }
    }
    internal class OclOperation35 : Elrevia.Eco.Internal.OclOperationSecondFamilyBase
    {
        protected override void Init()
        {
            // orderdescending uses the same Evaluate as orderby; only its registered name differs.
            this.InternalInit("orderdescending", new IOclType[] {this.Support.ListType,null}, OclResultTypeDeduceMethod.TypeOfSource);
        }
    }
    internal class AsStringOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("asString", new IOclType[] {null}, this.Support.StringType);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            string tempString = null;
            object tempObject;
            string propertyRepresentation;
            Elrevia.Eco.ObjectRepresentation.IElement tempParam;
            // A type node is rendered as the classifier's name rather than as a value.
            if (Params.Values[0].IsTypeNode)
            {
                tempString = ((IModelElement)Params.Values[0].ClassifierValue).Name;
            }
            else
            {
                tempParam = Params.Values[0].Element;
                // A missing element gives an empty string, while an element whose AsObject is null
                // gives the text "<null>". This keeps the two cases apart.
                if (tempParam == null)
                    tempString = "";
                else if (tempParam.AsObject == null)
                    tempString = "<null>";
                else
                {
                    switch (tempParam.ContentType)
                    {
                        case Elrevia.Eco.ObjectRepresentation.ContentType.Primitive:
                            // Primitives use the ToString of the .NET value they hold.
                            tempString = tempParam.AsObject.ToString();
                            break;
                        case Elrevia.Eco.ObjectRepresentation.ContentType.Collection:
                            // Collections are rendered as their type name followed by the item
                            // count in parentheses, so a collection of three items becomes
                            // Name(3).
                            tempString = ((IModelElement)tempParam.UmlType).Name + "(" + ((Elrevia.Eco.ObjectRepresentation.IElementCollection) (tempParam as Elrevia.Eco.ObjectRepresentation.IElementCollection)).Count.ToString() + ")";
                            break;
                        case Elrevia.Eco.ObjectRepresentation.ContentType.ObjectList:
                            // Object lists use the same Name(count) form, with the count read
                            // through IObjectContainer.
                            tempString = ((IModelElement)tempParam.UmlType).Name + "(" + ((Elrevia.Eco.ObjectRepresentation.IObjectContainer) (tempParam as Elrevia.Eco.ObjectRepresentation.IObjectList)).Count.ToString() + ")";
                            break;
                        case Elrevia.Eco.ObjectRepresentation.ContentType.Tuple:
                            tempString = "No string representation for tuples yet";
                            break;
                        case Elrevia.Eco.ObjectRepresentation.ContentType.Object:
                            // An object uses the expression held in its class's
                            // DefaultStringRepresentation when that expression is set and
                            // non-empty.
                            propertyRepresentation = ((Elrevia.Eco.ObjectRepresentation.IObject) (tempParam as Elrevia.Eco.ObjectRepresentation.IObject)).UmlClass.EcoClass.DefaultStringRepresentation;
                            if (propertyRepresentation != null && propertyRepresentation != "")
                            {
                                // The expression is evaluated against the object with the
                                // value-change and resubscribe subscribers from
                                // Params.SubscriberBlock. A null value yields an empty string.
                                tempObject = this.Support.OclService.EvaluateAndSubscribe(tempParam, propertyRepresentation, Params.SubscriberBlock.ValueChangeSubscriber, Params.SubscriberBlock.ResubscribeSubscriber).AsObject;
                                if (tempObject != null)
                                    tempString = tempObject.ToString();
                                else
                                    tempString = "";
                            }
                            else
                                tempString = ((IModelElement)tempParam.UmlType).Name;
                            break;
                        // Content types with no case here leave tempString null when it is passed
                        // to MakeNewString.
                        default:
                            break;
                    }
                }
            }
            // Every branch above, including the type-node branch, ends in this single write of the
            // result.
            this.Support.MakeNewString(Params.Result, tempString);
        }
    }
    internal class OclOperation37 : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("taggedValue", new IOclType[] {this.Support.ObjectType,this.Support.StringType}, this.Support.StringType);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            Elrevia.Eco.ObjectRepresentation.IObject tempObj;
            string tag;
            string value;
            // Only a non-null element whose content type is Object is looked up. Any other input
            // gives an empty string.
            if (Params.Values[0].Element != null && Params.Values[0].Element.ContentType == Elrevia.Eco.ObjectRepresentation.ContentType.Object)
            {
                tempObj = (Elrevia.Eco.ObjectRepresentation.IObject)Params.Values[0].Element;
                tag = this.Support.GetAsString(Params.Values[1]);
                // The tag is looked up on the tagged values of the object's UML class, so every
                // instance of a class returns the same value.
                ITaggedValue taggedValue = ((IModelElement)tempObj.UmlClass).TaggedValues.GetItemByTag(tag);
                // A tag that is not found gives an empty string rather than null.
                value = taggedValue != null ? taggedValue.Value : "";
            }
            else
                value = "";
            this.Support.MakeNewString(Params.Result, value);
        }
    }
    internal class OclOperation38 : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("typename", new IOclType[] {this.Support.TypeType}, this.Support.StringType);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            // A missing value or classifier gives an empty string instead of an error.
            if (Params.Values[0] != null && Params.Values[0].ClassifierValue != null)
                this.Support.MakeNewString(Params.Result, ((IModelElement)Params.Values[0].ClassifierValue).Name);
            else
                this.Support.MakeNewString(Params.Result, "");
        }
    }
    internal class AttributesOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("attributes", new IOclType[] {this.Support.TypeType}, this.Support.StringListType);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            int i;
            IClass tempClass;
            IFeature tempFeature;
            Elrevia.Eco.ObjectRepresentation.IElement tempArgument;
            // The empty result list is owned before the classifier check, so it is already in
            // place when the non-class error is thrown.
            Params.Result.SetOwnedElement(this.Support.CreateNewVariable(Params.Result.OclType));
            if (Params.Values[0].ClassifierValue.ClassifierType == ClassifierType.Class)
            {
                tempClass = (IClass)Params.Values[0].ClassifierValue;
                // The loop walks AllStructuralFeatures in order and keeps only the attributes, so
                // their names appear in that same order.
                for (i = 0; i <= tempClass.EcoClass.AllStructuralFeatures.Count - 1; i++)
                {
                    tempFeature = tempClass.EcoClass.AllStructuralFeatures[i];
                    if (tempFeature.FeatureType == FeatureType.Attribute)
                    {
                        // Each name is wrapped in a new string variable before it is added to the
                        // result list.
                        tempArgument = this.Support.CreateNewVariable(this.Support.StringType);
                        tempArgument.AsObject = ((IModelElement)tempFeature).Name;
                        ((Elrevia.Eco.ObjectRepresentation.IElementCollection)Params.Result.Element).Add(tempArgument);
                    }
                }
            }
            else
            {
            	// Any classifier that is not a class raises a runtime error that carries the
            	// classifier's name.
            	throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.LoadResourceString(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:borteNonClassAttribute"), new object[] {(byte)0, ((IModelElement)Params.Values[0].ClassifierValue).Name}, BoldOclExceptionKind.Default);
            }
        }
    }
    internal class AssociationEndsOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("associationEnds", new IOclType[] {this.Support.TypeType}, this.Support.StringListType);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            int i;
            IClass tempClass;
            IFeature tempFeature;
            Elrevia.Eco.ObjectRepresentation.IElement tempArgument;
            // This follows the same steps as attributes: the result list is owned first, then only
            // features of type AssociationEnd are kept.
            Params.Result.SetOwnedElement(this.Support.CreateNewVariable(Params.Result.OclType));
            if (Params.Values[0].ClassifierValue.ClassifierType == ClassifierType.Class)
            {
                tempClass = (IClass)Params.Values[0].ClassifierValue;
                for (i = 0; i <= tempClass.EcoClass.AllStructuralFeatures.Count - 1; i++)
                {
                    tempFeature = tempClass.EcoClass.AllStructuralFeatures[i];
                    if (tempFeature.FeatureType == FeatureType.AssociationEnd)
                    {
                        tempArgument = this.Support.CreateNewVariable(this.Support.StringType);
                        tempArgument.AsObject = ((IModelElement)tempFeature).Name;
                        ((Elrevia.Eco.ObjectRepresentation.IElementCollection)Params.Result.Element).Add(tempArgument);
                    }
                }
            }
            else
            {
            	throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.LoadResourceString(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:borteNonClassAttribute"), new object[] {(byte)0, ((IModelElement)Params.Values[0].ClassifierValue).Name}, BoldOclExceptionKind.Default);
            }
        }
    }
    internal class OclOperation41 : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("superTypes", new IOclType[] {this.Support.TypeType}, this.Support.StringListType);
        }

        public override void  Evaluate(IOclOperationParameters Params)
        {
            int i;
            Elrevia.Eco.ObjectRepresentation.IElementCollection resultList;
            IClassifier tempClass;
            // The list is owned by the result before it is filled and is filled through the local
            // reference.
            resultList = (Elrevia.Eco.ObjectRepresentation.IElementCollection)this.Support.CreateNewVariable(this.Support.StringListType);
            Params.Result.SetOwnedElement((Elrevia.Eco.ObjectRepresentation.IElement)resultList);
            tempClass = Params.Values[0].ClassifierValue;
            // A null classifier leaves the result as an empty list.
            if (tempClass != null)
            {
                // Only direct supertypes are listed, in the order of SuperTypes, with each name
                // added as a string constant.
                for (i = 0; i <= tempClass.SuperTypes.Count - 1; i++)
                {
                    resultList.Add(this.Support.CreateNewConstant(this.Support.StringType, ((IModelElement)tempClass.SuperTypes[i]).Name));
                }
            }
        }
    }
    internal class AllSuperTypesOperation : OclOperationBase
    {
        
        protected override void Init()
        {
            this.InternalInit("allSuperTypes", new IOclType[] {this.Support.TypeType}, this.Support.StringListType);
        }
        
        public override void  Evaluate(IOclOperationParameters Params)
        {
            SuperTypeCollector tempVars;
            // The collector's list is owned by the result first and then filled by the recursion
            // that follows.
            tempVars.List = (Elrevia.Eco.ObjectRepresentation.IElementCollection)this.Support.CreateNewVariable(this.Support.StringListType);
            Params.Result.SetOwnedElement((Elrevia.Eco.ObjectRepresentation.IElement)tempVars.List);
            AddSuperTypes(this, ref tempVars, Params.Values[0].ClassifierValue);
        }
        
        /// <summary>
        /// The collector is passed by ref, so every level of the recursion adds to the same list. A
        /// null classifier ends the recursion.
        /// </summary>
        private static void AddSuperTypes(AllSuperTypesOperation operation, ref SuperTypeCollector tempVars, IClassifier tempClass)
        {
            int i;
            if (tempClass != null)
            {
                for (i = 0; i <= tempClass.SuperTypes.Count - 1; i++)
                {
                    // A supertype's own ancestors are added before the supertype itself, so the
                    // root comes first. For example, if C has supertype B and B has supertype A,
                    // allSuperTypes of C gives A then B. A supertype reached along two paths is
                    // added once for each path.
                    AddSuperTypes(operation, ref tempVars, tempClass.SuperTypes[i]);
                    tempVars.List.Add(operation.Support.CreateNewConstant(operation.Support.StringType, ((IModelElement)tempClass.SuperTypes[i]).Name));
                }
            }
        }
    }
    internal class AllSubClassesOperation : OclOperationBase
    {
        
        protected override void Init()
        {
            this.InternalInit("allSubClasses", new IOclType[] {this.Support.TypeType}, this.Support.StringListType);
        }
        
        public override void  Evaluate(IOclOperationParameters Params)
        {
            // Unlike allSuperTypes, the list here is filled first and handed to the result
            // afterwards.
            SubTypeCollector tempVars;
            tempVars.List = (Elrevia.Eco.ObjectRepresentation.IElementCollection)this.Support.CreateNewVariable(this.Support.StringListType);
            AddSubTypes(this, ref tempVars, Params.Values[0].ClassifierValue);
            Params.Result.SetOwnedElement((Elrevia.Eco.ObjectRepresentation.IElement)tempVars.List);
        }
        
        private static void AddSubTypes(AllSubClassesOperation operation, ref SubTypeCollector tempVars, IClassifier tempClass)
        {
            int i;
            if (tempClass != null)
            {
                // The classifier itself is added before its subtypes, so the starting class is
                // always the first entry. For example, if A has subtypes B and C and B has subtype
                // D, the result is A, B, D, C.
                tempVars.List.Add(operation.Support.CreateNewConstant(operation.Support.StringType, ((IModelElement)tempClass).Name));
                for (i = 0; i <= tempClass.SubTypes.Count - 1; i++)
                {
                    // Each subtype's whole subtree is added before the next subtype is visited. A
                    // null classifier at the start leaves the list empty.
                    AddSubTypes(operation, ref tempVars, tempClass.SubTypes[i]);
                }
            }
        }
    }
}
