/*
 * A titled grid panel shows a GridData<T> source and restores or saves the grid view layout per
 * user from the database. It refreshes IRefreshable data sources on a background worker while a
 * centred progress indicator is visible. Init replaces the columns, binds the data and loads the
 * layout, then starts a refresh when the data supports it; the header button with tag 1 starts the
 * same refresh on demand. On completion the progress indicator is hidden and the view is refreshed
 * on the UI thread, waiting for the control's handle if it is not yet created. Double-clicks are
 * forwarded through OnGridDoubleClick, and the context menu gains an Excel export entry.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using BankAfstemning;

using BankAfstemningUI.Database;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Interface;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Docking2010;
using KonvToolbox;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;

namespace BankAfstemningUI.Components
{ public partial class GridUc : UserControl
    {
        /// <summary>
        /// Worker of the most recent refresh; each RefreshData call replaces it.
        /// </summary>
        private BackgroundWorker _refreshWorker;
        /// <summary>
        /// Defaults to an empty handler so gridView1_DoubleClick can invoke it without a null
        /// check; assigning replaces the handler rather than adding to it.
        /// </summary>
        public EventHandler<GridView> OnGridDoubleClick { get; set; } = (sender, grid) => { };

        public GridUc()
        {
            InitializeComponent();
            // The indicator stays visible until DoneWorking hides it after a refresh.
            progressHandler1.Visible = true;
        }

        public GridUc(bool showProgress)
        {
            InitializeComponent();
            progressHandler1.Visible= showProgress;
        }

        public string Title
        {
            get { return messagesgc.Text; }
            set { messagesgc.Text = value; }
        }

        public void DoSetCaptionImage(SvgImage image)
        {
            messagesgc.CaptionImageOptions.SvgImage = image;
        }

        public void DoSetCaptionImagePadding(Padding padding)
        {
            messagesgc.CaptionImageOptions.Padding = padding;
        }

        public void Init<T>(GridData<T> data)
        {
            // Existing columns are dropped so that repeated Init calls do not accumulate columns
            // from earlier data.
            gridView1.Columns.Clear();
            foreach (var gridColumn in data.Columns)
            {
                gridView1.Columns.Add(gridColumn);
            }

            messagesgc.Text = data.DataTitle;



            gridControl1.DataSource = data.Data;

            // The layout is loaded after the columns and data source are set, so saved settings
            // can apply to the columns just added.
            LoadLayout();


            // Data that is not refreshable is shown as it is, and the progress indicator is not
            // hidden here.
            if (data.Data is IRefreshable refreshable)
            {
                RefreshData(refreshable);
            }
        }


        /// <summary>
        /// Starter refresh i baggrundstråd.
        /// </summary>
        public void RefreshData(IRefreshable data)
        {
            if (data == null)
            {
                return;
            }

            // A running refresh is only asked to cancel. A new worker is created regardless, and
            // the old worker keeps its completion handler.
            if (_refreshWorker != null && _refreshWorker.IsBusy)
            {
                _refreshWorker.CancelAsync();
            }

            _refreshWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
            _refreshWorker.RunWorkerCompleted += _refreshWorker_RunWorkerCompleted;
            _refreshWorker.DoWork += _refreshWorker_DoWork;
            if (!_refreshWorker.IsBusy)
            {
                // The start is queued with Task.Run, so RefreshData returns at once and
                // RunWorkerAsync is called from a thread-pool thread.
                Task.Run(() => { _refreshWorker.RunWorkerAsync(data); });
            }
        }

        private void _refreshWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var refreshData = (IRefreshable)e.Argument;
                if (e.Cancel)
                {
                    return;
                }
                // The worker thread blocks until the data's asynchronous refresh finishes. Any
                // exception is caught and ignored, so a failed refresh completes the same way as a
                // successful one.
                refreshData.RefreshData().Wait();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Hides the progress indicator and, unless cancelled, re-reads the bound data into the
        /// view. Both steps go through Invoke because completion can arrive off the UI thread, and
        /// Invoke requires a created handle.
        /// </summary>
        private void DoneWorking(bool cancelled)
        {
            try
            {
                progressHandler1.Invoke(new MethodInvoker(() =>
                {
                    progressHandler1.Visible = false;
                }));

                if (cancelled == false)
                {
                    gridControl1.Invoke(new MethodInvoker(() =>
                    {

                        gridView1.RefreshData();
                    }));

                }
            }
            catch
            {
            }
        }
        private void _refreshWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Invoke needs a window handle, so without one the finish is deferred until the
                // handle exists.
                if (this.IsHandleCreated)
                {
                    DoneWorking(e.Cancelled);
                }
                else
                {
                    // Waits until the handle exists, then finishes as not cancelled.
                    int finished = 0;
                    EventHandler onHandleCreated = null;
                    onHandleCreated = (s, e1) =>
                    {
                        // The Interlocked flag lets only the first caller finish, since the
                        // handler can run both from the event and from the direct call below.
                        if (System.Threading.Interlocked.Exchange(ref finished, 1) != 0)
                        {
                            return;
                        }

                        this.HandleCreated -= onHandleCreated;
                        DoneWorking(false);
                    };
                    this.HandleCreated += onHandleCreated;
                    // This re-check covers a handle that was created between the first test and
                    // the subscription.
                    if (this.IsHandleCreated)
                    {
                        onHandleCreated(this, EventArgs.Empty);
                    }
                }
            }
            catch
            {
            }
        }

        private void messagesgc_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            // Convert.ToInt32 turns a null Tag into 0, so a header button without a tag does
            // nothing.
            if (Convert.ToInt32(e.Button.Properties.Tag) == 1) //refresh
            {
                // Only a data source that implements IRefreshable can be refreshed, and the
                // progress indicator is shown again before the refresh starts.
                if (gridControl1.DataSource is IRefreshable refreshGrid)
                {
                    progressHandler1.Visible = true;
                    RefreshData(refreshGrid);
                }
            }
        }

       
        private void SetProgressPosition()
        {
            // Example: a 400 by 300 client area and a 100 by 40 indicator give a Left of 150 and a
            // Top of 130.
            progressHandler1.Left = this.ClientSize.Width / 2  - progressHandler1.Width / 2;
            progressHandler1.Top = this.ClientSize.Height / 2  - progressHandler1.Height / 2;
        }

        private void GridUc_Resize(object sender, EventArgs e)
        {
            SetProgressPosition();
        }

        public void LoadLayout()
        {
            // Holding Ctrl and Shift while the layout loads skips the saved layout and keeps the
            // default one.
            if (!(ModifierKeys.HasFlag(Keys.Control) && ModifierKeys.HasFlag(Keys.Shift)))
            {
                var layouts = new Layouts(SystemData.Instance.ValdafenDb);
                // The layout is keyed by fixed application, control and view names plus this
                // control's Name and the active user's initials, so instances with different names
                // keep separate layouts.
                layouts.LoadLayout(gridView1, "Bankafstemning", "GridUc", "gridView1", this.Name, SystemData.Instance.ActiveUser.UserInit);
            }
        }

        public void SaveLayout()
        {
            var layouts = new Layouts(SystemData.Instance.ValdafenDb);
            // The layout is saved under the same key that LoadLayout reads from.
            layouts.SaveLayout(gridView1, "Bankafstemning", "GridUc", "gridView1", this.Name, SystemData.Instance.ActiveUser.UserInit, false);
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            OnGridDoubleClick(sender, gridView1);
        }

        private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e?.Menu != null)
            {
                // The export item starts a new menu group and carries the view that raised the
                // menu in its Tag.
                DXMenuItem export = new DXMenuItem(Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Excel, ExternalTransgv_ExcelExport)
                {
                    BeginGroup = true,
                    Shortcut = Shortcut.CtrlShiftE,
                    Tag = sender
                };

                e.Menu.Items.Add(export);
            }
        }

        void ExternalTransgv_ExcelExport(object sender, EventArgs e)
        {
            // The grid is written in WYSIWYG mode to a randomly named .xlsx file, so the file
            // matches what the view shows, and that file is then passed to ProcessStarter.Start.
            var filename = PathHelper.GetRandomFileName("xlsx");
            XlsxExportOptionsEx options = new XlsxExportOptionsEx { ExportType = DevExpress.Export.ExportType.WYSIWYG };
            gridControl1.ExportToXlsx(filename, options);

            ProcessStarter.Start(filename,false);
        }
    }

}
