/*
 * Start page that arranges a statistics panel, a messages panel, a financial-unit grid and an
 * alarm grid, and passes double-clicks on either grid to the host as lists of the selected rows.
 * The constructor hooks the shared SystemData layout events, so panel sizes and grid layouts are
 * saved and restored along with the other user settings. UpdateData fills the panels in order:
 * messages first, then statistics on a worker thread behind a wait indicator, then the financial
 * grid. The alarm grid comes last and is shown only when alarm rules are configured.
 */
using BankAfstemning;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BankAfstemningUI.Components
{
    public partial class StartPageUc : UserControl
    {
        /// <summary>
        /// Created anew on each UpdateData call and handed to the statistics panel.
        /// </summary>
        private Statistics _stats;

        public StartPageUc()
        {
            InitializeComponent();

            // In the designer nothing is subscribed, so design surfaces never touch SystemData.
            if (IsInDesignMode)
                return;

            SystemData.Instance.OnSaveLayout += SaveLayout;
            SystemData.Instance.OnLoadLayout += LoadLayout;

            gridUc1.OnGridDoubleClick += FinansDataDblClick;
            gridUc2.OnGridDoubleClick += AlarmDataDblClick;

            // Det er ikke muligt at sætte svg platte når knap ikke er være havde PaintStyle.Standard. Da jeg gerne vil målrette mod ensartet udseende
            // er det løst på denne her måde for i stedet at redigere i den grafik der sendes med på knappen
            gridUc2.DoSetCaptionImage(simpleButton1.ImageOptions.SvgImage);
            gridUc2.DoSetCaptionImagePadding(new Padding { Top = 2, Bottom = 2, Right = 10 });
        }
        protected bool IsInDesignMode
        {
            // DesignMode is not yet set while a constructor runs, so the LicenseManager usage mode
            // is checked as well.
            get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// Both events default to an empty handler, so the double-click handlers can invoke them
        /// even when nothing is subscribed.
        /// </summary>
        public EventHandler<List<AlarmData>> ShowAlarm { get; set; } = (a, b) => { return; };
        public EventHandler<List<FinansenhedsData>> ShowAttuned { get; set; } = (a, b) => { return; };

        private void AlarmDataDblClick(object sender, DevExpress.XtraGrid.Views.Grid.GridView e)
        {
            List<AlarmData> alarmData = new List<AlarmData>();

            int[] rows = e.GetSelectedRows();
            foreach (int rowNo in rows)
            {
                // Negative handles belong to rows without a data object, such as group rows, and
                // are skipped.
                if (rowNo < 0)
                    continue;
                var row = e.GetRow(rowNo) as AlarmData;

                alarmData.Add(row);
            }

            // raise event
            ShowAlarm.Invoke(sender, alarmData);
        }

        private void FinansDataDblClick(object sender, DevExpress.XtraGrid.Views.Grid.GridView dataGrid)
        {
            List<FinansenhedsData> fineData = new List<FinansenhedsData>();

            int[] rows = dataGrid.GetSelectedRows();
            foreach (int rowNo in rows)
            {
                if (rowNo < 0)
                    continue;
                var row = dataGrid.GetRow(rowNo) as FinansenhedsData;

                fineData.Add(row);
            }

            // raise event
            ShowAttuned.Invoke(sender, fineData);
        }

        private void LoadLayout(object sender, SystemData e)
        {
            // Restores the same three sizes that SaveLayout stores, then lets each grid restore
            // its own layout.
            statsUc1.Height = e.UserSettings.StatHeight;
            messagesUc1.Width = e.UserSettings.MessagesWidth;
            gridUc2.Width = e.UserSettings.AlarmWidth;
            gridUc1.LoadLayout();
            gridUc2.LoadLayout();
        }
        private void SaveLayout(object sender, SystemData e)
        {
            e.UserSettings.StatHeight = statsUc1.Height;
            e.UserSettings.MessagesWidth = messagesUc1.Width;
            e.UserSettings.AlarmWidth = gridUc2.Width;
            gridUc1.SaveLayout();
            gridUc2.SaveLayout();
        }

        /// <summary>
        /// This method is async void, so callers cannot await it. If the statistics update throws,
        /// the wait indicator is still stopped, but the grids below are not filled.
        /// </summary>
        public async void UpdateData()
        {
            messagesUc1.LoadInfo();

            _stats = new Statistics();
            statsUc1.StartWait();
            try
            {
                // The update runs on a worker thread. ShowData then builds the graph controls
                // after the await resumes on the calling context.
                await Task.Run(() => statsUc1.UpdateData(_stats));
                statsUc1.ShowData();
            }
            finally
            {
                statsUc1.StopWait();
            }

            GridData<FinansenhedsDataset> res = FinansenhedsDataset.GetFinselskabList();
            gridUc1.Init(res);

            bool visible = false;
            // Any failure while reading or parsing the rules, or while loading alarms, leaves
            // visible false, which hides the alarm grid and its splitter.
            try
            {
                string regler = SystemData.Instance.SystemSetting.AlarmRegler;
                if (!string.IsNullOrWhiteSpace(regler))
                {
                    var regelListe = KonvToolbox.SerializerHelper.LoadXmlString<List<BankAfstemning.Models.AlarmRegel>>(SystemData.Instance.SystemSetting.AlarmRegler);
                    // An empty rule list hides the alarm grid in the same way as missing rules.
                    if (regelListe.Any())
                    {
                        GridData<AlarmDataset> alarmRes = AlarmDataset.GetAlarmList();
                        gridUc2.Init(alarmRes);

                        visible = true;
                    }
                }
            }
            catch
            {
            }

            gridUc2.Visible = visible;
            splitterControl3.Visible = visible;
        }
    }
}
