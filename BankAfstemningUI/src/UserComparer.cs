/*
 * Sorts key/text pairs so positive keys come before negative ones, and within each group by
 * ordinal text.
 */
using System;
using System.Collections.Generic;

namespace BankAfstemningUI;

public class UserComparer : IComparer<KeyValuePair<int?, string>>
{
    public int Compare(KeyValuePair<int?, string> x, KeyValuePair<int?, string> y)
    {
        //begge er negative sÃ¥ sorter dem efter valuetekst
        if ((x.Key < 0 && y.Key < 0))
            return string.Compare(x.Value, y.Value, StringComparison.Ordinal);
        if ((x.Key < 0 && y.Key > 0))
            return 1;
        if ((x.Key > 0 && y.Key < 0))
            return -1;
        // Pairs where a key is zero or null end up here and compare by text.
        return string.Compare(x.Value, y.Value, StringComparison.Ordinal);
    }
}
