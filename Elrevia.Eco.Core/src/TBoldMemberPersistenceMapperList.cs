/*
 * Holds member persistence mappers that can be read by position or found by expression name. The
 * constructor adds one TBoldMemberMapperIndex and stores its slot in the shared
 * BoldPMappers.cachedIndex variable. Name lookups use that variable to fetch the index, so they
 * depend on the constructor having registered it.
 */
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.Internal
{
	#region TBoldMemberPersistenceMapperList
    [TUnitName("Elrevia.Eco.Internal.BoldPMappers")]
    public class TBoldMemberPersistenceMapperList : TBoldIndexableList
    {
        private TBoldMemberPersistenceMapper MapperByIndex(int index)
        {
            // Uses "as", so an item at that position that is not a TBoldMemberPersistenceMapper
            // comes back as null instead of throwing.
            return base[index] as TBoldMemberPersistenceMapper;
        }

        private TBoldMemberPersistenceMapper FindMapperByName(string name)
        {
            // Fetches the index through the shared slot variable and casts the result directly, so
            // an item found that is not a mapper throws an InvalidCastException.
            return (TBoldMemberPersistenceMapper)((TBoldMemberMapperIndex)base.get_Indexes(BoldPMappers.cachedIndex)).FindByString(name);
        }

        public TBoldMemberPersistenceMapperList()
        {
            // Reserves room for the single index added on the next line.
            this.SetIndexCapacity(1);
            BoldIndexableList.SetIndexVariable(ref BoldPMappers.cachedIndex, this.AddIndex(new TBoldMemberMapperIndex()));
        }

        #region Properties
        [System.Runtime.CompilerServices.IndexerName("Items")]
        [System.ComponentModel.Browsable(false)]
        public TBoldMemberPersistenceMapper this[int index]
        {
            get
            {
                return this.MapperByIndex(index);
            }
        }

        /// <summary>
        /// Goes straight to the name index, so the lookup is by expression name and not by
        /// position.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public TBoldMemberPersistenceMapper get_MemberMapperByExpressionName(string ExpressionName)
        {
            return this.FindMapperByName(ExpressionName);
        }
        #endregion

    }
    #endregion
}
