/*
 * A refreshable list of chart points, with a date window and a flag that says whether dates are
 * shown.
 */
using System;
using System.Collections.Generic;
using BankAfstemningUI.Interface;

namespace BankAfstemningUI.DisplayClasses
{
    public interface IDatapointList:IList<IDataPoint>,IRefreshable
    {
        bool ShowDates { get; set; }

        DateTime FromDate { get; set; }

        DateTime ToDate { get; set; }

    }
}
