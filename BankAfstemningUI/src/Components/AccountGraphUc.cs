using System.Collections.Generic;
using System.Windows.Forms;
using BankAfstemningUI.DisplayClasses;
using DevExpress.XtraCharts;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// One chart of the start page's statistics: the points of a data list as bars, with the
    /// title, the subtitle and, for lists that show dates, the period above the chart. The help
    /// text is the chart's tool tip.
    /// </summary>
    public partial class AccountGraphUc : UserControl
    {
        private string _title;
        private string _subtitle;
        private IDatapointList _data;

        public AccountGraphUc()
        {
            InitializeComponent();
        }

        public string Title
        {
            get => _title;
            set { _title = value; ShowTitles(); }
        }

        public string Subtitle
        {
            get => _subtitle;
            set { _subtitle = value; ShowTitles(); }
        }

        /// <summary>
        /// The name of the chart's series.
        /// </summary>
        public string Navn { get; set; }

        public string Help
        {
            get => tooltip.GetToolTip(chartControl1);
            set => tooltip.SetToolTip(chartControl1, value);
        }

        /// <summary>
        /// The series is bound to the list (Argument and Value of each point), so a refresh of the
        /// list shows after RefreshData.
        /// </summary>
        public IDatapointList Data
        {
            get => _data;
            set
            {
                _data = value;
                chartControl1.Series.Clear();
                if (value != null)
                {
                    var series = new Series(Navn ?? string.Empty, ViewType.Bar)
                    {
                        DataSource = value,
                        ArgumentDataMember = nameof(IDataPoint.Argument)
                    };
                    series.ValueDataMembers.AddRange(new[] { nameof(IDataPoint.Value) });
                    chartControl1.Series.Add(series);
                }
                ShowTitles();
                chartControl1.RefreshData();
            }
        }

        public IEnumerable<string> GetPalettes()
        {
            return chartControl1.GetPaletteNames();
        }

        /// <summary>
        /// baseColorNo 0 gives each series its own colour of the palette; n draws in its n-th
        /// colour.
        /// </summary>
        public void SetPalette(string name, int baseColorNo)
        {
            chartControl1.PaletteName = name;
            chartControl1.PaletteBaseColorNumber = baseColorNo;
            chartControl1.RefreshData();
        }

        private void ShowTitles()
        {
            chartControl1.Titles.Clear();
            chartControl1.Titles.Add(new ChartTitle { Text = _title ?? string.Empty });
            if (!string.IsNullOrEmpty(_subtitle))
                chartControl1.Titles.Add(new ChartTitle { Text = _subtitle });
            if (_data != null && _data.ShowDates)
                chartControl1.Titles.Add(new ChartTitle { Text = $"{_data.FromDate:dd-MM-yyyy} - {_data.ToDate:dd-MM-yyyy}" });
            chartControl1.RefreshData();
        }
    }
}
