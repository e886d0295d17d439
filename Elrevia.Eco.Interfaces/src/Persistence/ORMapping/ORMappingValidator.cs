/*
 * Checks an OR mapping definition against the model's type system and reports problems as message
 * keys through the mapping's Error and Warning methods. ValidateMapping resolves the mapping if
 * needed and validates each mapped class that matches a model class. It then warns about concrete
 * persistent model classes that have features but no mapping, and finally marks the mapping
 * validated. The per-class checks cover aliases, id keys along the superclass chain, discriminator
 * values, mapped features against model features, and model features that lack a mapping.
 */
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.Persistence.ORMapping
{
    public class ORMappingValidator
    {
        private ORMappingDefinition m_Mapping;
        private IEcoTypeSystem m_TypeSystem;

        public ORMappingDefinition Mapping
        {
            get { return m_Mapping; }
        }

        public IEcoTypeSystem TypeSystem
        {
            get { return m_TypeSystem; }
        }

        public ORMappingValidator(ORMappingDefinition mapping, IEcoTypeSystem typeSystem)
        {
            m_Mapping = mapping;
            m_TypeSystem = typeSystem;
        }

        public void ValidateMapping()
        {
            // Resolve runs only when needed; a mapping that is already resolved is not resolved
            // again.
            if (Mapping.IsResolved == false)
                Mapping.Resolve();

            foreach (ClassDefinition classDef in Mapping.Classes)
            {
                if (classDef.Name == "")
                {
                    Mapping.Error("sClassMappingWithNoName");
                }
                else
                {
                    // The is test also fails when no classifier has that name. Unknown names and
                    // names of non-class classifiers therefore both get a warning and skip the
                    // class checks.
                    IClassifier umlClassifier = TypeSystem.AllClasses.GetItemByName(classDef.Name);
                    if (!(umlClassifier is IClass))
                    {
                        Mapping.Warning("sClassNotInModel", classDef.Name);
                        continue;
                    }

                    ValidateClassMapping(classDef, umlClassifier as IClass);
                }
            }

            // Second pass, from the model side. Entries that are not IClass are skipped. A class
            // needs a mapping only when it is persistent, not abstract and has at least one
            // feature.
            for (int i = 0; i < TypeSystem.AllClasses.Count; i++)
            {
                IClass umlClass = TypeSystem.AllClasses[i] as IClass;
                if (umlClass == null)
                    continue;
                ClassDefinition classDef = Mapping.Classes[umlClass.Name];
                if (umlClass.EcoClass.Persistent && umlClass.EcoClass.IsAbstract == false
                    && umlClass.Features.Count > 0 && classDef == null)
                {
                    Mapping.Warning("sNoMappingForPersistentClass", umlClass.Name);
                }

            }
            // Set only after both passes have reported their errors and warnings.
            Mapping.IsValidated = true;
        }

        private void ValidateClassMapping(ClassDefinition classDef, IClass umlClass)
        {
            foreach (AliasDefinition aliasDef in classDef.Aliases)
            {
                ValidateAliasMapping(aliasDef, classDef, umlClass);
            }

            foreach(KeyDefinition key in classDef.Keys)
                 ValidateKeyDef(key, classDef);

            // Counts IsId keys on the class and every superclass, so an id may be inherited. For
            // example, an id key on the superclass plus another on the class gives 2 and an error.
            // Having no id anywhere is an error only for a concrete class.
            int idCount = 0;
            for(ClassDefinition currentClassDef = classDef; currentClassDef != null; currentClassDef = currentClassDef.SuperClass)
            {
                foreach (KeyDefinition key in currentClassDef.Keys)
                {
                    if (key.IsId)
                        idCount++;
                }
            }

            if (idCount > 1)
                Mapping.Error("sMultipleIDsForClass", classDef.Name);

            if (idCount == 0 && !umlClass.EcoClass.IsAbstract)
                Mapping.Error("sMissingIdForClass", classDef.Name);
                

            foreach (TypeDiscriminator typeDisc in classDef.TypeDiscriminators)
            {
                ValidateTypeDiscriminator(typeDisc, classDef);
            }

            foreach (TypeCondition typeCond in classDef.TypeConditions)
            {
                ValidateTypeCondition(typeCond, classDef, umlClass);
            }

            // Every discriminator declared on the class or on any ancestor needs a value for this
            // class.
            for (ClassDefinition currentDef = classDef; currentDef != null; currentDef = currentDef.SuperClass)
            {
                foreach (TypeDiscriminator t in currentDef.TypeDiscriminators)
                {
                    EnsureDiscriminatorValue(classDef, t, umlClass);
                }
            }

            foreach (StructuralFeatureDefinition structFeature in classDef.Features)
            {
                if (structFeature is AttributeDefinition)
                {
                    ValidateAttributeDefinition(structFeature as AttributeDefinition, classDef, umlClass);
                }
                else if (structFeature is SingleLinkDefinition)
                {
                    ValidateSingleLinkDefinition(structFeature as SingleLinkDefinition, classDef, umlClass);
                }
            }

            // Only concrete classes must map every feature. A model feature needs a mapping when
            // it is persistent and stored in the object, and it is looked up by name in
            // classDef.AllFeatures.
            if (!umlClass.EcoClass.IsAbstract)
            {
                for (int i = 0; i < umlClass.EcoClass.AllStructuralFeatures.Count; i++)
                {
                    IStructuralFeature structFeature = umlClass.EcoClass.AllStructuralFeatures[i];

                    if ((structFeature.EcoStructuralFeature.Persistent) &&
                        (structFeature.EcoStructuralFeature.IsStoredInObject) &&
                        (classDef.AllFeatures[structFeature.Name] == null))
                    {
                        Mapping.Error("sMissingMappingForFeature", classDef.Name, structFeature.Name);
                    }
                }
            }

        }

        /// <summary>
        /// Walks from the class up the superclass chain, looking for type conditions named like the
        /// discriminator. A condition on the class itself always counts; one on an ancestor counts
        /// only if it is IsFinal. A second counting condition is an error naming both classes, and
        /// finding none is an error for concrete classes. For example, if a base class has a
        /// non-final condition for discriminator K, a concrete subclass without its own K condition
        /// gets the missing-value error.
        /// </summary>
        private void EnsureDiscriminatorValue(ClassDefinition classDef, TypeDiscriminator t, IClass umlClass)
        {
            ClassDefinition currentDef = classDef;

            int definedInClasses = 0;
            ClassDefinition definedInClass = null;

            while (currentDef != null)
            {
                foreach (TypeCondition tc in currentDef.TypeConditions)
                {
                    if (tc.Name == t.Name)
                    {
                        // The object casts force a reference comparison, so only the very same
                        // definition counts as the class itself.
                        if ((object)classDef == (object)currentDef || tc.IsFinal)
                        {
                            definedInClasses++;
                            if (definedInClass != null)
                                Mapping.Error("sMultipleDiscriminatorValuesForClass", t.Name, currentDef.Name, definedInClass.Name);
                            definedInClass = currentDef;
                        }
                    }
                }

                currentDef = currentDef.SuperClass;
            }

            if (definedInClasses == 0 && !umlClass.EcoClass.IsAbstract)
                Mapping.Error("sMissingDiscriminatorValuesForClass", t.Name, classDef.Name);
        }


        private void ValidateAliasMapping(AliasDefinition aliasDef, ClassDefinition classDef, IClass umlClass)
        {
            foreach (KeyImplementation keyImpl in aliasDef.Keys)
            {
                ValidateKeyImpl(keyImpl, aliasDef, classDef, umlClass);
            }

            foreach (TypeDiscriminatorImplementation typeDiscImpl in aliasDef.TypeDiscriminators)
            {
                ValidateTypeDiscriminatorImplementation(typeDiscImpl, aliasDef, classDef, umlClass);
            }
        }

        private void ValidateKeyImpl(KeyImplementation keyImpl, AliasDefinition aliasDef, ClassDefinition classDef, IClass umlClass)
        {
        }

        private void ValidateTypeDiscriminator(TypeDiscriminator typeDisc, ClassDefinition classDef)
        {
        }


        /// <summary>
        /// Both checks compare against the empty string only, so a null Name or Value raises no
        /// error here.
        /// </summary>
        private void ValidateTypeCondition(TypeCondition typeCond, ClassDefinition classDef, IClass umlClass)
        {
            if (typeCond.Name == "")
                Mapping.Error("sMissingNameForDiscriminatorValue", classDef.Name);
            if (typeCond.Value == "")
                Mapping.Error("sMissingValueForDiscriminatorValue", classDef.Name, typeCond.Name);
        }

        private void ValidateTypeDiscriminatorImplementation(TypeDiscriminatorImplementation t, AliasDefinition aliasDef, ClassDefinition classDef, IClass umlClass)
        {
            if (t.Name == "")
                Mapping.Error("sMissingNameForDiscriminatorImpl", classDef.Name, aliasDef.Name);
            if (t.ColumnName == "")
                Mapping.Error("sMissingColumnNameForDiscriminatorImpl", classDef.Name, aliasDef.Name, t.Name);
        }

        /// <summary>
        /// Pseudo attributes are not looked up in the model. For the others, a missing feature ends
        /// the check with one error. A feature that exists but is not an attribute, such as an
        /// association end, gets a different error.
        /// </summary>
        private void ValidateAttributeDefinition(AttributeDefinition a, ClassDefinition classDef, IClass umlClass)
        {
            if (!a.Pseudo)
            {
                IStructuralFeature structFeature = umlClass.EcoClass.AllStructuralFeatures.GetItemByName(a.Name);

                if (structFeature == null)
                {
                    Mapping.Error("sAttributeNotInModel", classDef.Name, a.Name);
                    return;
                }

                if (!(structFeature is IAttribute))
                    Mapping.Error("sAttributeDefinedButNotInModel", classDef.Name, a.Name);
            }
        }

        /// <summary>
        /// Uses the same lookup as for attributes, but here the feature must be an association end.
        /// </summary>
        private void ValidateSingleLinkDefinition(SingleLinkDefinition s, ClassDefinition classDef, IClass umlClass)
        {
            IStructuralFeature structFeature = umlClass.EcoClass.AllStructuralFeatures.GetItemByName(s.Name);

            if (structFeature == null)
                Mapping.Error("sSingleLinkNotInModel", classDef.Name, s.Name);
            else
            {
                if (!(structFeature is IAssociationEnd))
                    Mapping.Error("sSingleLinkDefinedButNotInModel", classDef.Name, s.Name);
            }
        }

        private void ValidateKeyDef(KeyDefinition k, ClassDefinition classDef)
        {
        }
    }
}
