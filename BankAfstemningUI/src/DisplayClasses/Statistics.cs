/*
 * Computes the dashboard's five chart data sets. Update fixes the date window, then refreshes the
 * data sets one after another. Each Int method replaces its GraphDataInfo with a new one, fills it
 * from a datapoint list, and sets its title and subtitle. The Get methods only return the stored
 * object, so they return null until Update or the matching Int method has run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BankAfstemningUI.DisplayClasses
{
    public class Statistics
    {
        private DateTime _fromdate;
        private DateTime _todate;
        private GraphDataInfo _getAfstemte;
        private GraphDataInfo _getMappede;
        private GraphDataInfo _getAutoMappede;
        private GraphDataInfo _getMappedeMonth;
        private GraphDataInfo _getBankfordeling;

        private async Task UpdateStats()
        {
            _fromdate = Utility.DataHelper.GetStatFromDate();
            // Adding one day and subtracting one minute makes a to-date at midnight cover that day
            // up to 23:59 in the inclusive BETWEEN filters.
            _todate = Utility.DataHelper.GetStatToDate().AddDays(1).AddMinutes(-1);
            // The calls run one after another. If one throws, the data sets after it keep their
            // previous objects.
            await IntGetAfstemte();
            await IntGetMappede();
            await IntGetMappedeMonth();
            await IntGetBankfordeling();
            await IntGetAutoMappede();
        }

        public async Task Update()
        {
         await   UpdateStats();
        }

        public GraphDataInfo GetAfstemte()
        {
            return _getAfstemte;
        }

        private async Task IntGetAfstemte()
        {
           
            _getAfstemte = new GraphDataInfo {Data = new AfstemteDatapointList {FromDate = _fromdate, ToDate = _todate } };
            await _getAfstemte.Data.RefreshData();
            // Depends on AfstemteDatapointList adding exactly two points, read here by position.
            var attuned = _getAfstemte.Data[0].Value;
            var unattuned = _getAfstemte.Data[1].Value;
            var sum = attuned + unattuned;
            double statpct = 0;
            // The values are doubles, so this is not integer division. Math.Round uses banker's
            // rounding: 1 of 8 gives 12.5, shown as 12 %. A zero sum leaves the result at 0 %.
            if (sum != 0)
                statpct = Math.Round((attuned*1/(sum*1) * 100),0);
            _getAfstemte.Title = Properties.Resources.Statistics_IntGetAfstemte_Afstemte_konti;
            _getAfstemte.Subtitle = $"{statpct} % ";
        }

        public GraphDataInfo GetMappede()
        {
            return _getMappede;
        }

        public async Task IntGetMappede()
        {
            // Uses the window stored by the last UpdateStats. Called before any Update, both dates
            // are still DateTime.MinValue.
            _getMappede = new GraphDataInfo { Data = new MappedeUgeDatapointList {FromDate = _fromdate, ToDate = _todate } };
            await _getMappede.Data.RefreshData();
            // The subtitle is the total count over all weeks, formatted with invariant culture.
            double sum = _getMappede.Data.Sum(v => v.Value);
            _getMappede.Title = Properties.Resources.Statistics_IntGetMappede_Afstemte_pr__uge;
            _getMappede.Subtitle = sum.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public GraphDataInfo GetAutoMappede()
        {
            return _getAutoMappede;
        }
        private string IntGetAutoMappedHelp()
        {
            var helptext = new System.Text.StringBuilder();
            helptext.AppendLine(Properties.Resources.Statistics_IntGetAutoMappedHelp_Hvor_mange_af_posterne_i_perioden_er);
            helptext.AppendLine(Properties.Resources.Statistics_IntGetAutoMappedHelp_Autoafstemt__Automatisk_afstemt_af_programmet);
            helptext.AppendLine(Properties.Resources.Statistics_IntGetAutoMappedHelp_Brugerafstemt__Manuelt_afstemt_af_bruger);
            return helptext.ToString();
        }

        public async Task IntGetAutoMappede()
        {
            _getAutoMappede = new GraphDataInfo {Data = new AutoMappedeDatapointList {FromDate = _fromdate, ToDate = _todate}};
            await _getAutoMappede.Data.RefreshData();
            // Points are found by their resource labels, and a missing group counts as 0. For
            // example, 30 automatic and 10 user mappings give 75 %.
            double autoafstemt = _getAutoMappede.Data.FirstOrDefault(a => a.Argument.Equals(Properties.Resources.Statistics_IntGetAutoMappede_Autoafstemt))?.Value ?? 0;
            double brugerafstemt = _getAutoMappede.Data.FirstOrDefault(a => a.Argument.Equals(Properties.Resources.Statistics_IntGetAutoMappede_Brugerafstemt))?.Value ?? 0;
            var sum = autoafstemt + brugerafstemt;
            double statpct = 0;
            if (sum != 0)
                statpct = Math.Round((autoafstemt * 1 / (sum * 1) * 100), 0);
            _getAutoMappede.Title = Properties.Resources.Statistics_IntGetAutoMappede_Autoafstemt;
            _getAutoMappede.Subtitle = $"{statpct} % ";
            _getAutoMappede.Help = IntGetAutoMappedHelp();
        }

        public GraphDataInfo GetMappedeMonth()
        {
            return _getMappedeMonth;
        }

        public async Task IntGetMappedeMonth()
        {
            _getMappedeMonth = new GraphDataInfo {Data = new MappedeMaanedDatapointList {FromDate = _fromdate, ToDate = _todate } };
            await _getMappedeMonth.Data.RefreshData();
            double sum = _getMappedeMonth.Data.Sum(v => v.Value);
            _getMappedeMonth.Title = Properties.Resources.Statistics_IntGetMappedeMonth_Afstemte_pr__måned;
            _getMappedeMonth.Subtitle = sum.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public GraphDataInfo GetBankfordeling()
        {
            return _getBankfordeling;
        }

        public async Task IntGetBankfordeling()
        {
            // The bank list gets no dates because its query has no date filter.
            _getBankfordeling = new GraphDataInfo {Data = new BankerDatapointList()};
            await _getBankfordeling.Data.RefreshData();
            double sum = _getBankfordeling.Data.Sum(v => v.Value);
            _getBankfordeling.Title = Properties.Resources.Statistics_IntGetBankfordeling_Antal_Banker;
            _getBankfordeling.Subtitle = sum.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
