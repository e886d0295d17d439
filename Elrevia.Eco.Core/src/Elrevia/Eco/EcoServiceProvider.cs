/*
 * Builds a runtime model from the attributes on an eco space type, then serves the type system,
 * OCL type service and variable factory derived from it. The constructor does all the building in
 * a fixed order; after that the fields are only read. GetEcoService hands out those three objects
 * by requested interface. ValidateModel checks the built model in stages, and region definitions
 * are parsed from the model on first request and then kept.
 */
namespace Elrevia.Eco{
   using System;
   using System.Collections.Specialized;
   using Elrevia.Eco.Internal.CoreGate;
   using Elrevia.Eco.Internal;
   using Elrevia.Eco.Services;
   using Elrevia.Eco.ObjectRepresentation;
   using Elrevia.Eco.UmlCodeAttributes;
   using System.ComponentModel;
   using Elrevia.Eco.UmlRt;
   using Elrevia.Eco.Persistence.Configuration;

    class EcoServiceProvider : IEcoServiceProvider, ITypeSystemService, IMoldModelProvider {
    internal TBoldSystemTypeInfo typeInfo;
     internal IVariableFactoryService variableFactoryService;
     internal TBoldRegionDefinitions regionDefinitions;
     internal TMoldModel moldModel;
     internal IOclTypeService oclTypeService;
     /// <summary>
     /// Matches the requested type exactly with object.Equals, so only ITypeSystemService,
     /// IOclTypeService and IVariableFactoryService are served, and any other type yields null,
     /// including a related interface. For ITypeSystemService the provider itself is returned.
     /// </summary>
     public object GetEcoService(System.Type serviceType) {
         object  result;
         if (object.Equals(serviceType, typeof(ITypeSystemService))) {
             result = this;
         }
         else {
             if (object.Equals(serviceType, typeof(IOclTypeService))) {
                 result = oclTypeService;
             }
             else {
                 if (object.Equals(serviceType, typeof(IVariableFactoryService))) {
                     result = variableFactoryService;
                 }
                 else {
                     result = null;
                 }
             }
         }
         
         return result;
     }
     
     public TMoldModel MoldModel
     {
         get
         {
             return  this.moldModel;
         }
     }
     public IEcoTypeSystem TypeSystem
     {
         get
         {
             return  this.typeInfo;
         }
     }
     /// <summary>
     /// Runs up to three stages and stops at the first that fails. If the model is not sane, its
     /// own errors are copied and the result is false. Otherwise the structural ModelValidator
     /// runs, and the OCL checker runs only when that validator reports no violations. The result
     /// is true only when both report zero violations. ModelErrors may be null, in which case
     /// messages are dropped but the result is unchanged.
     /// </summary>
     public bool ValidateModel(StringCollection ModelErrors, SqlDatabaseConfig SQLDatabaseConfig) {
         bool  result = false;
         ModelValidator aModelValidator;
         OCLValidityChecker aOCLChecker;
         if (!MoldModel.IsSane) {
             if (ModelErrors != null) {
                 int _ = 0;
                 // The upper bound is Count - 1, so an empty error list gives -1 and the loop body
                 // never runs; the same holds for the two loops below.
                 for (int i = _, _maxi_ = MoldModel.Errors.Count - 1; (i <= _maxi_); i++) {
                     ModelErrors.Add(MoldModel.Errors[i]);
                 }
             }

         }
         else {
             aModelValidator = new ModelValidator(MoldModel, SQLDatabaseConfig);
             aModelValidator.Validate();
             result = aModelValidator.Violations.Count == 0;
             if (ModelErrors != null) {
                 int _ = 0;
                 for (int i = _, _maxi_ = aModelValidator.Violations.Count - 1; (i <= _maxi_); i++) {
                     ModelErrors.Add(aModelValidator.Violations[i]);
                 }

             }
             
             if (result) {
                 aOCLChecker = new OCLValidityChecker(MoldModel, null);
                 aOCLChecker.ValidateModel(TypeSystem, oclTypeService);
                 result = aOCLChecker.Violations.Count == 0;
                 if (ModelErrors != null) {
                     int _ = 0;
                     for (int i = _, _maxi_ = aOCLChecker.Violations.Count - 1; (i <= _maxi_); i++) {
                         ModelErrors.Add(aOCLChecker.Violations[i]);
                     }

                 }
                 
             }
             
         }
         
         return result;
     }
     
     /// <summary>
     /// Parses the model's region definitions lazily on the first call and returns the cached
     /// object afterwards. The field is assigned before parsing, so a failed Parse throws with the
     /// parser's errors joined into one string, and a later call finds the field already set and
     /// returns that instance without parsing again.
     /// </summary>
     internal TBoldRegionDefinitions BuildRegionDefinitions() {
         TBoldRegionDefinitions result = this.regionDefinitions;
         TBoldRegionParser aRpar;
         if (this.regionDefinitions == null) {
             this.regionDefinitions = new TBoldRegionDefinitions();
             aRpar = new TBoldRegionParser(this.regionDefinitions, this.TypeSystem);
             if (!aRpar.Parse(this.moldModel.RegionDefinitions)) {
                 throw new EBoldBadLockExpression(Elrevia.Eco.Internal.Units.BoldUtils.StringCollectionToString(aRpar.Errors));
             }
             
         }
         
         result = this.regionDefinitions;
         return result;
     }
     
     /// <summary>
     /// Order matters here. Packages and tagged values must be loaded before Boldify, and typeInfo
     /// must exist before TBoldOcl is built, because TypeSystem simply returns typeInfo. The
     /// variable factory is built from that same typeInfo.
     /// </summary>
     public EcoServiceProvider(System.Type ecoSpaceType) {
         // This default model name is used when the type carries no EcoSpaceAttribute.
         string ModelName = "BusinessClasses";
         EcoSpaceAttribute aEcoSpaceTag;
         ReflectionReader Reader;
         object[] _T_EcoSpacePackageTags;
         object[] _T_TaggedValueTags;
         UmlTaggedValueAttribute TagReader;
         aEcoSpaceTag = System.Attribute.GetCustomAttribute(ecoSpaceType, typeof(EcoSpaceAttribute)) as EcoSpaceAttribute;
         if (aEcoSpaceTag != null) {
             ModelName = aEcoSpaceTag.Name;
         }
         
         this.moldModel = new TMoldModel(ModelName);
         Reader = new ReflectionReader();
         _T_EcoSpacePackageTags = System.Attribute.GetCustomAttributes(ecoSpaceType, typeof(EcoSpacePackageAttribute));
         int _ = 0;
                                 // Each EcoSpacePackageAttribute on the type adds its package to
                                 // the same model; with no such attributes the bound is -1 and
                                 // nothing is read.
                                 for (int i = _, _maxi_ = (_T_EcoSpacePackageTags != null? _T_EcoSpacePackageTags.Length : 0) - 1; (i <= _maxi_); i++) {
             Reader.ReadPackage(((EcoSpacePackageAttribute) (_T_EcoSpacePackageTags[i])).Package, this.moldModel);
         }

         _T_TaggedValueTags = System.Attribute.GetCustomAttributes(ecoSpaceType, typeof(UmlTaggedValueAttribute));
         _ = 0;
                                 for (int i = _, _maxi_ = (_T_TaggedValueTags != null? _T_TaggedValueTags.Length : 0) - 1; (i <= _maxi_); i++) {
             TagReader = (UmlTaggedValueAttribute) (_T_TaggedValueTags[i]);
             this.moldModel.SetTVByName(TagReader.Tag, TagReader.Value);
         }

         this.moldModel.Boldify();
         typeInfo = new TBoldSystemTypeInfo(moldModel);
         oclTypeService = new TBoldOcl(TypeSystem);
         variableFactoryService = new Elrevia.Eco.Services.Impl.VariableFactoryServiceImpl(this.typeInfo);
     }
     
     [Browsable(false)]
     public TBoldRegionDefinitions RegionDefinitions
     {
         get
         {
             return this.BuildRegionDefinitions();
         }

     }
     
     [Browsable(false)]
     public IVariableFactoryService VariableFactoryService
     {
         get
         {
             return  this.variableFactoryService;
         }

     }
     
}
}
