/*
 * Classifies a transaction by the fixed order Mapped, Returned, Ignored, None. A transaction that
 * is both mapped and ignored therefore counts as Mapped.
 */
using BankAfstemning.Models;

namespace BankAfstemning.Extensions
{
    static class BaseTransActionExt
    {
        public static MappedType CalculateMappingType(this BaseTransAction bt)
        {
            if (bt.IsMapped)
            {
                return MappedType.Mapped;
            }

            if (bt.IsTilbageFoert)
            {
                return MappedType.Returned;
            }

            if (bt.Ignore)
            {
                return MappedType.Ignored;
            }

            return MappedType.None;
        }
    }
}
