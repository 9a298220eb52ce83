namespace BankAfstemningUI.Cron
{
    partial class CronEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CronEditor));
            this.FrequenceTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.MinutesXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.MinuteLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.MinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.IntervalMinutes = new DevExpress.XtraLayout.LayoutControlItem();
            this.MinuteLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.HoursXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.HourLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.HoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.IntervalHours = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.HourLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.DaysXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.DayLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.EndDayDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.StartDayDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.DaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.IntervalDays = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DayOptionalGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DayStartItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DayEndItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DayLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.WeeksXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.weekrg = new DevExpress.XtraEditors.RadioGroup();
            this.WeeksCheckedListBox = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.WeekCheckedListBoxItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.MonthsXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.MonthsLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.WeeklyPeriodicityMonthComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.MonthlyIntervalMonthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.EndMonthDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.StartMonthDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.MonthlyPeriodicityMonthComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.layoutControlGroup9 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.MonthlyPeriodicityItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.MonthlyIntervalItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.WeeklyPeriodicityItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.MonthLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.MonthOptionalGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.StartMonthItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.EndMonthItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.YearsXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.YearLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.EndYearDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.WeeklyPeriodicityYearComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.MonthlyPeriodicityYearComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.YearRepeatNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.MonthsOfYearComboBox = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.StartYearDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ThePeriodicityNumberItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.YearlyDayItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.RecurYearsItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.YearLabelItem = new DevExpress.XtraLayout.SimpleLabelItem();
            this.MultipleMonthItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.YearOptionalGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.StartYearItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.EndYearItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.OnceXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.OnceLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.OnceDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.Once = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DisplayPanel = new DevExpress.XtraEditors.PanelControl();
            this.DisplayLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.datelabel = new DevExpress.XtraEditors.LabelControl();
            this.HumanReadableRichEdit = new DevExpress.XtraRichEdit.RichEditControl();
            this.DateFormula = new KonvToolboxWin.ClipboardTextBox();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.DateFml = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.HumanReadableItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.TimeStampLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.ToCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ToTimeStampTimeEdit = new DevExpress.XtraEditors.TimeEdit();
            this.FromTimeStampTimeEdit = new DevExpress.XtraEditors.TimeEdit();
            this.layoutControlGroup8 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.TimeStampFromItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.TimeStampToItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.ToCheckItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.savebtn = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.FrequenceTabControl)).BeginInit();
            this.FrequenceTabControl.SuspendLayout();
            this.MinutesXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLayoutControl)).BeginInit();
            this.MinuteLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLabel)).BeginInit();
            this.HoursXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HourLayoutControl)).BeginInit();
            this.HourLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HoursNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HourLabel)).BeginInit();
            this.DaysXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DayLayoutControl)).BeginInit();
            this.DayLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayOptionalGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayStartItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayEndItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).BeginInit();
            this.WeeksXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.weekrg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeksCheckedListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeekCheckedListBoxItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.MonthsXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsLayoutControl)).BeginInit();
            this.MonthsLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityMonthComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalMonthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityMonthComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthOptionalGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem13)).BeginInit();
            this.YearsXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.YearLayoutControl)).BeginInit();
            this.YearLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityYearComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityYearComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearRepeatNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsOfYearComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThePeriodicityNumberItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearlyDayItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RecurYearsItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearLabelItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultipleMonthItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearOptionalGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem16)).BeginInit();
            this.OnceXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OnceLayoutControl)).BeginInit();
            this.OnceLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Once)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPanel)).BeginInit();
            this.DisplayPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayLayoutControl)).BeginInit();
            this.DisplayLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateFml)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HumanReadableItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampLayoutControl)).BeginInit();
            this.TimeStampLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToTimeStampTimeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FromTimeStampTimeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampFromItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampToItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // FrequenceTabControl
            // 
            resources.ApplyResources(this.FrequenceTabControl, "FrequenceTabControl");
            this.FrequenceTabControl.Name = "FrequenceTabControl";
            this.FrequenceTabControl.SelectedTabPage = this.MinutesXtraTabPage;
            this.FrequenceTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.MinutesXtraTabPage,
            this.HoursXtraTabPage,
            this.DaysXtraTabPage,
            this.WeeksXtraTabPage,
            this.MonthsXtraTabPage,
            this.YearsXtraTabPage,
            this.OnceXtraTabPage});
            this.FrequenceTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.FrequenceTabControl_SelectedPageChanged);
            // 
            // MinutesXtraTabPage
            // 
            this.MinutesXtraTabPage.Controls.Add(this.MinuteLayoutControl);
            this.MinutesXtraTabPage.Name = "MinutesXtraTabPage";
            resources.ApplyResources(this.MinutesXtraTabPage, "MinutesXtraTabPage");
            // 
            // MinuteLayoutControl
            // 
            this.MinuteLayoutControl.Controls.Add(this.MinutesNumericUpDown);
            resources.ApplyResources(this.MinuteLayoutControl, "MinuteLayoutControl");
            this.MinuteLayoutControl.Name = "MinuteLayoutControl";
            this.MinuteLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.MinuteLayoutControl.Root = this.layoutControlGroup1;
            // 
            // MinutesNumericUpDown
            // 
            resources.ApplyResources(this.MinutesNumericUpDown, "MinutesNumericUpDown");
            this.MinutesNumericUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.MinutesNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MinutesNumericUpDown.Name = "MinutesNumericUpDown";
            this.MinutesNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MinutesNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.MinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyPress);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem1,
            this.IntervalMinutes,
            this.MinuteLabel});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(532, 241);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 22);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(512, 199);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // IntervalMinutes
            // 
            this.IntervalMinutes.Control = this.MinutesNumericUpDown;
            this.IntervalMinutes.Location = new System.Drawing.Point(0, 0);
            this.IntervalMinutes.MinSize = new System.Drawing.Size(87, 22);
            this.IntervalMinutes.Name = "IntervalMinutes";
            this.IntervalMinutes.Size = new System.Drawing.Size(172, 22);
            this.IntervalMinutes.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.IntervalMinutes, "IntervalMinutes");
            this.IntervalMinutes.TextSize = new System.Drawing.Size(62, 13);
            // 
            // MinuteLabel
            // 
            this.MinuteLabel.AllowHotTrack = false;
            this.MinuteLabel.Location = new System.Drawing.Point(172, 0);
            this.MinuteLabel.Name = "MinuteLabel";
            this.MinuteLabel.Size = new System.Drawing.Size(340, 22);
            resources.ApplyResources(this.MinuteLabel, "MinuteLabel");
            this.MinuteLabel.TextSize = new System.Drawing.Size(62, 13);
            // 
            // HoursXtraTabPage
            // 
            this.HoursXtraTabPage.Controls.Add(this.HourLayoutControl);
            this.HoursXtraTabPage.Name = "HoursXtraTabPage";
            resources.ApplyResources(this.HoursXtraTabPage, "HoursXtraTabPage");
            // 
            // HourLayoutControl
            // 
            this.HourLayoutControl.Controls.Add(this.HoursNumericUpDown);
            resources.ApplyResources(this.HourLayoutControl, "HourLayoutControl");
            this.HourLayoutControl.Name = "HourLayoutControl";
            this.HourLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.HourLayoutControl.Root = this.layoutControlGroup2;
            // 
            // HoursNumericUpDown
            // 
            resources.ApplyResources(this.HoursNumericUpDown, "HoursNumericUpDown");
            this.HoursNumericUpDown.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.HoursNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.HoursNumericUpDown.Name = "HoursNumericUpDown";
            this.HoursNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.HoursNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.HoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyPress);
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.IntervalHours,
            this.emptySpaceItem2,
            this.HourLabel});
            this.layoutControlGroup2.Name = "Root";
            this.layoutControlGroup2.Size = new System.Drawing.Size(532, 241);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // IntervalHours
            // 
            this.IntervalHours.Control = this.HoursNumericUpDown;
            this.IntervalHours.Location = new System.Drawing.Point(0, 0);
            this.IntervalHours.MaxSize = new System.Drawing.Size(175, 30);
            this.IntervalHours.MinSize = new System.Drawing.Size(175, 30);
            this.IntervalHours.Name = "IntervalHours";
            this.IntervalHours.Size = new System.Drawing.Size(175, 30);
            this.IntervalHours.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.IntervalHours, "IntervalHours");
            this.IntervalHours.TextSize = new System.Drawing.Size(59, 13);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 30);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(512, 191);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // HourLabel
            // 
            this.HourLabel.AllowHotTrack = false;
            resources.ApplyResources(this.HourLabel, "HourLabel");
            this.HourLabel.Location = new System.Drawing.Point(175, 0);
            this.HourLabel.Name = "HourLabel";
            this.HourLabel.Size = new System.Drawing.Size(337, 30);
            this.HourLabel.TextSize = new System.Drawing.Size(59, 13);
            // 
            // DaysXtraTabPage
            // 
            this.DaysXtraTabPage.Controls.Add(this.DayLayoutControl);
            this.DaysXtraTabPage.Name = "DaysXtraTabPage";
            resources.ApplyResources(this.DaysXtraTabPage, "DaysXtraTabPage");
            // 
            // DayLayoutControl
            // 
            this.DayLayoutControl.Controls.Add(this.EndDayDateEdit);
            this.DayLayoutControl.Controls.Add(this.StartDayDateEdit);
            this.DayLayoutControl.Controls.Add(this.DaysNumericUpDown);
            resources.ApplyResources(this.DayLayoutControl, "DayLayoutControl");
            this.DayLayoutControl.Name = "DayLayoutControl";
            this.DayLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.DayLayoutControl.Root = this.layoutControlGroup3;
            // 
            // EndDayDateEdit
            // 
            resources.ApplyResources(this.EndDayDateEdit, "EndDayDateEdit");
            this.EndDayDateEdit.Name = "EndDayDateEdit";
            this.EndDayDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("EndDayDateEdit.Properties.Buttons"))))});
            this.EndDayDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("EndDayDateEdit.Properties.CalendarTimeProperties.Buttons"))))});
            this.EndDayDateEdit.Properties.DisplayFormat.FormatString = "dd";
            this.EndDayDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndDayDateEdit.Properties.EditFormat.FormatString = "dd";
            this.EndDayDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndDayDateEdit.Properties.Mask.EditMask = resources.GetString("EndDayDateEdit.Properties.Mask.EditMask");
            this.EndDayDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.MonthView;
            this.EndDayDateEdit.StyleController = this.DayLayoutControl;
            this.EndDayDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // StartDayDateEdit
            // 
            resources.ApplyResources(this.StartDayDateEdit, "StartDayDateEdit");
            this.StartDayDateEdit.Name = "StartDayDateEdit";
            this.StartDayDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StartDayDateEdit.Properties.Buttons"))))});
            this.StartDayDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StartDayDateEdit.Properties.CalendarTimeProperties.Buttons"))))});
            this.StartDayDateEdit.Properties.DisplayFormat.FormatString = "dd";
            this.StartDayDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartDayDateEdit.Properties.EditFormat.FormatString = "dd";
            this.StartDayDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartDayDateEdit.Properties.Mask.EditMask = resources.GetString("StartDayDateEdit.Properties.Mask.EditMask");
            this.StartDayDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.MonthView;
            this.StartDayDateEdit.StyleController = this.DayLayoutControl;
            this.StartDayDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // DaysNumericUpDown
            // 
            resources.ApplyResources(this.DaysNumericUpDown, "DaysNumericUpDown");
            this.DaysNumericUpDown.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.DaysNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.DaysNumericUpDown.Name = "DaysNumericUpDown";
            this.DaysNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.DaysNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.DaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyPress);
            // 
            // layoutControlGroup3
            // 
            this.layoutControlGroup3.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.IntervalDays,
            this.emptySpaceItem7,
            this.DayOptionalGroup,
            this.DayLabel,
            this.emptySpaceItem11});
            this.layoutControlGroup3.Name = "Root";
            this.layoutControlGroup3.Size = new System.Drawing.Size(532, 241);
            this.layoutControlGroup3.TextVisible = false;
            // 
            // IntervalDays
            // 
            this.IntervalDays.Control = this.DaysNumericUpDown;
            this.IntervalDays.Location = new System.Drawing.Point(0, 0);
            this.IntervalDays.MinSize = new System.Drawing.Size(83, 22);
            this.IntervalDays.Name = "IntervalDays";
            this.IntervalDays.Size = new System.Drawing.Size(172, 22);
            this.IntervalDays.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.IntervalDays, "IntervalDays");
            this.IntervalDays.TextSize = new System.Drawing.Size(59, 13);
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new System.Drawing.Point(0, 89);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new System.Drawing.Size(512, 132);
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DayOptionalGroup
            // 
            this.DayOptionalGroup.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.DayOptionalGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem3,
            this.DayStartItem,
            this.DayEndItem});
            this.DayOptionalGroup.Location = new System.Drawing.Point(0, 32);
            this.DayOptionalGroup.Name = "DayOptionalGroup";
            this.DayOptionalGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.DayOptionalGroup.Size = new System.Drawing.Size(512, 57);
            resources.ApplyResources(this.DayOptionalGroup, "DayOptionalGroup");
            this.DayOptionalGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.OnlyInCustomization;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(350, 0);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(156, 30);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DayStartItem
            // 
            this.DayStartItem.Control = this.StartDayDateEdit;
            this.DayStartItem.Location = new System.Drawing.Point(0, 0);
            this.DayStartItem.MaxSize = new System.Drawing.Size(175, 30);
            this.DayStartItem.MinSize = new System.Drawing.Size(175, 30);
            this.DayStartItem.Name = "DayStartItem";
            this.DayStartItem.Size = new System.Drawing.Size(175, 30);
            this.DayStartItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.DayStartItem, "DayStartItem");
            this.DayStartItem.TextSize = new System.Drawing.Size(59, 13);
            // 
            // DayEndItem
            // 
            this.DayEndItem.Control = this.EndDayDateEdit;
            this.DayEndItem.Location = new System.Drawing.Point(175, 0);
            this.DayEndItem.MaxSize = new System.Drawing.Size(175, 30);
            this.DayEndItem.MinSize = new System.Drawing.Size(175, 30);
            this.DayEndItem.Name = "DayEndItem";
            this.DayEndItem.Size = new System.Drawing.Size(175, 30);
            this.DayEndItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.DayEndItem, "DayEndItem");
            this.DayEndItem.TextSize = new System.Drawing.Size(59, 13);
            // 
            // DayLabel
            // 
            this.DayLabel.AllowHotTrack = false;
            resources.ApplyResources(this.DayLabel, "DayLabel");
            this.DayLabel.Location = new System.Drawing.Point(172, 0);
            this.DayLabel.MaxSize = new System.Drawing.Size(0, 29);
            this.DayLabel.MinSize = new System.Drawing.Size(61, 29);
            this.DayLabel.Name = "DayLabel";
            this.DayLabel.Size = new System.Drawing.Size(340, 32);
            this.DayLabel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.DayLabel.TextSize = new System.Drawing.Size(59, 13);
            // 
            // emptySpaceItem11
            // 
            this.emptySpaceItem11.AllowHotTrack = false;
            this.emptySpaceItem11.Location = new System.Drawing.Point(0, 22);
            this.emptySpaceItem11.Name = "emptySpaceItem11";
            this.emptySpaceItem11.Size = new System.Drawing.Size(172, 10);
            this.emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // WeeksXtraTabPage
            // 
            this.WeeksXtraTabPage.Controls.Add(this.layoutControl1);
            this.WeeksXtraTabPage.Name = "WeeksXtraTabPage";
            resources.ApplyResources(this.WeeksXtraTabPage, "WeeksXtraTabPage");
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.weekrg);
            this.layoutControl1.Controls.Add(this.WeeksCheckedListBox);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1108, 45, 812, 500);
            this.layoutControl1.Root = this.layoutControlGroup4;
            // 
            // weekrg
            // 
            resources.ApplyResources(this.weekrg, "weekrg");
            this.weekrg.Name = "weekrg";
            this.weekrg.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("weekrg.Properties.Items"), resources.GetString("weekrg.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("weekrg.Properties.Items2"), resources.GetString("weekrg.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("weekrg.Properties.Items4"), resources.GetString("weekrg.Properties.Items5"))});
            this.weekrg.StyleController = this.layoutControl1;
            this.weekrg.SelectedIndexChanged += new System.EventHandler(this.weekrg_SelectedIndexChanged);
            // 
            // WeeksCheckedListBox
            // 
            this.WeeksCheckedListBox.Appearance.BackColor = System.Drawing.Color.White;
            this.WeeksCheckedListBox.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.WeeksCheckedListBox, "WeeksCheckedListBox");
            this.WeeksCheckedListBox.MultiColumn = true;
            this.WeeksCheckedListBox.Name = "WeeksCheckedListBox";
            this.WeeksCheckedListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.WeeksCheckedListBox.StyleController = this.layoutControl1;
            this.WeeksCheckedListBox.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.ItemCheck);
            // 
            // layoutControlGroup4
            // 
            this.layoutControlGroup4.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup4.GroupBordersVisible = false;
            this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.WeekCheckedListBoxItem,
            this.emptySpaceItem9,
            this.emptySpaceItem10,
            this.layoutControlItem2});
            this.layoutControlGroup4.Name = "Root";
            this.layoutControlGroup4.Size = new System.Drawing.Size(532, 241);
            this.layoutControlGroup4.TextVisible = false;
            // 
            // WeekCheckedListBoxItem
            // 
            this.WeekCheckedListBoxItem.Control = this.WeeksCheckedListBox;
            this.WeekCheckedListBoxItem.Location = new System.Drawing.Point(0, 0);
            this.WeekCheckedListBoxItem.MinSize = new System.Drawing.Size(53, 18);
            this.WeekCheckedListBoxItem.Name = "WeekCheckedListBoxItem";
            this.WeekCheckedListBoxItem.Size = new System.Drawing.Size(172, 131);
            this.WeekCheckedListBoxItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.WeekCheckedListBoxItem, "WeekCheckedListBoxItem");
            this.WeekCheckedListBoxItem.TextLocation = DevExpress.Utils.Locations.Right;
            this.WeekCheckedListBoxItem.TextSize = new System.Drawing.Size(44, 13);
            // 
            // emptySpaceItem9
            // 
            this.emptySpaceItem9.AllowHotTrack = false;
            this.emptySpaceItem9.Location = new System.Drawing.Point(0, 131);
            this.emptySpaceItem9.Name = "emptySpaceItem9";
            this.emptySpaceItem9.Size = new System.Drawing.Size(512, 90);
            this.emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem10
            // 
            this.emptySpaceItem10.AllowHotTrack = false;
            this.emptySpaceItem10.Location = new System.Drawing.Point(342, 0);
            this.emptySpaceItem10.Name = "emptySpaceItem10";
            this.emptySpaceItem10.Size = new System.Drawing.Size(170, 131);
            this.emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.weekrg;
            this.layoutControlItem2.Location = new System.Drawing.Point(172, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(170, 131);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // MonthsXtraTabPage
            // 
            this.MonthsXtraTabPage.Controls.Add(this.MonthsLayoutControl);
            this.MonthsXtraTabPage.Name = "MonthsXtraTabPage";
            resources.ApplyResources(this.MonthsXtraTabPage, "MonthsXtraTabPage");
            // 
            // MonthsLayoutControl
            // 
            this.MonthsLayoutControl.Controls.Add(this.WeeklyPeriodicityMonthComboBox);
            this.MonthsLayoutControl.Controls.Add(this.MonthlyIntervalMonthNumericUpDown);
            this.MonthsLayoutControl.Controls.Add(this.EndMonthDateEdit);
            this.MonthsLayoutControl.Controls.Add(this.StartMonthDateEdit);
            this.MonthsLayoutControl.Controls.Add(this.MonthlyPeriodicityMonthComboBox);
            resources.ApplyResources(this.MonthsLayoutControl, "MonthsLayoutControl");
            this.MonthsLayoutControl.Name = "MonthsLayoutControl";
            this.MonthsLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(981, 2, 650, 400);
            this.MonthsLayoutControl.Root = this.layoutControlGroup9;
            // 
            // WeeklyPeriodicityMonthComboBox
            // 
            resources.ApplyResources(this.WeeklyPeriodicityMonthComboBox, "WeeklyPeriodicityMonthComboBox");
            this.WeeklyPeriodicityMonthComboBox.Name = "WeeklyPeriodicityMonthComboBox";
            this.WeeklyPeriodicityMonthComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("WeeklyPeriodicityMonthComboBox.Properties.Buttons"))))});
            this.WeeklyPeriodicityMonthComboBox.StyleController = this.MonthsLayoutControl;
            this.WeeklyPeriodicityMonthComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // MonthlyIntervalMonthNumericUpDown
            // 
            resources.ApplyResources(this.MonthlyIntervalMonthNumericUpDown, "MonthlyIntervalMonthNumericUpDown");
            this.MonthlyIntervalMonthNumericUpDown.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.MonthlyIntervalMonthNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MonthlyIntervalMonthNumericUpDown.Name = "MonthlyIntervalMonthNumericUpDown";
            this.MonthlyIntervalMonthNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MonthlyIntervalMonthNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.MonthlyIntervalMonthNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyPress);
            // 
            // EndMonthDateEdit
            // 
            resources.ApplyResources(this.EndMonthDateEdit, "EndMonthDateEdit");
            this.EndMonthDateEdit.Name = "EndMonthDateEdit";
            this.EndMonthDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("EndMonthDateEdit.Properties.Buttons"))))});
            this.EndMonthDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("EndMonthDateEdit.Properties.CalendarTimeProperties.Buttons"))))});
            this.EndMonthDateEdit.Properties.DisplayFormat.FormatString = "MMMM";
            this.EndMonthDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndMonthDateEdit.Properties.EditFormat.FormatString = "MMMM";
            this.EndMonthDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndMonthDateEdit.Properties.Mask.EditMask = resources.GetString("EndMonthDateEdit.Properties.Mask.EditMask");
            this.EndMonthDateEdit.Properties.VistaCalendarInitialViewStyle = DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearView;
            this.EndMonthDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.YearView;
            this.EndMonthDateEdit.StyleController = this.MonthsLayoutControl;
            this.EndMonthDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // StartMonthDateEdit
            // 
            resources.ApplyResources(this.StartMonthDateEdit, "StartMonthDateEdit");
            this.StartMonthDateEdit.Name = "StartMonthDateEdit";
            this.StartMonthDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StartMonthDateEdit.Properties.Buttons"))))});
            this.StartMonthDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StartMonthDateEdit.Properties.CalendarTimeProperties.Buttons"))))});
            this.StartMonthDateEdit.Properties.DisplayFormat.FormatString = "MMMM";
            this.StartMonthDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartMonthDateEdit.Properties.EditFormat.FormatString = "MMMM";
            this.StartMonthDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartMonthDateEdit.Properties.Mask.EditMask = resources.GetString("StartMonthDateEdit.Properties.Mask.EditMask");
            this.StartMonthDateEdit.Properties.VistaCalendarInitialViewStyle = DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearView;
            this.StartMonthDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.YearView;
            this.StartMonthDateEdit.StyleController = this.MonthsLayoutControl;
            this.StartMonthDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // MonthlyPeriodicityMonthComboBox
            // 
            resources.ApplyResources(this.MonthlyPeriodicityMonthComboBox, "MonthlyPeriodicityMonthComboBox");
            this.MonthlyPeriodicityMonthComboBox.Name = "MonthlyPeriodicityMonthComboBox";
            this.MonthlyPeriodicityMonthComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("MonthlyPeriodicityMonthComboBox.Properties.Buttons"))))});
            this.MonthlyPeriodicityMonthComboBox.StyleController = this.MonthsLayoutControl;
            this.MonthlyPeriodicityMonthComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup9
            // 
            this.layoutControlGroup9.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup9.GroupBordersVisible = false;
            this.layoutControlGroup9.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.MonthlyPeriodicityItem,
            this.MonthlyIntervalItem,
            this.WeeklyPeriodicityItem,
            this.MonthLabel,
            this.emptySpaceItem6,
            this.MonthOptionalGroup,
            this.emptySpaceItem12,
            this.emptySpaceItem13});
            this.layoutControlGroup9.Name = "Root";
            this.layoutControlGroup9.Size = new System.Drawing.Size(532, 241);
            this.layoutControlGroup9.TextVisible = false;
            // 
            // MonthlyPeriodicityItem
            // 
            this.MonthlyPeriodicityItem.Control = this.MonthlyPeriodicityMonthComboBox;
            this.MonthlyPeriodicityItem.Location = new System.Drawing.Point(0, 0);
            this.MonthlyPeriodicityItem.MinSize = new System.Drawing.Size(113, 19);
            this.MonthlyPeriodicityItem.Name = "MonthlyPeriodicityItem";
            this.MonthlyPeriodicityItem.Size = new System.Drawing.Size(238, 19);
            this.MonthlyPeriodicityItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.MonthlyPeriodicityItem, "MonthlyPeriodicityItem");
            this.MonthlyPeriodicityItem.TextLocation = DevExpress.Utils.Locations.Left;
            this.MonthlyPeriodicityItem.TextSize = new System.Drawing.Size(59, 13);
            // 
            // MonthlyIntervalItem
            // 
            this.MonthlyIntervalItem.Control = this.MonthlyIntervalMonthNumericUpDown;
            this.MonthlyIntervalItem.Location = new System.Drawing.Point(0, 29);
            this.MonthlyIntervalItem.MinSize = new System.Drawing.Size(83, 22);
            this.MonthlyIntervalItem.Name = "MonthlyIntervalItem";
            this.MonthlyIntervalItem.Size = new System.Drawing.Size(238, 22);
            this.MonthlyIntervalItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.MonthlyIntervalItem, "MonthlyIntervalItem");
            this.MonthlyIntervalItem.TextSize = new System.Drawing.Size(59, 13);
            // 
            // WeeklyPeriodicityItem
            // 
            this.WeeklyPeriodicityItem.Control = this.WeeklyPeriodicityMonthComboBox;
            resources.ApplyResources(this.WeeklyPeriodicityItem, "WeeklyPeriodicityItem");
            this.WeeklyPeriodicityItem.Location = new System.Drawing.Point(238, 0);
            this.WeeklyPeriodicityItem.MaxSize = new System.Drawing.Size(0, 26);
            this.WeeklyPeriodicityItem.MinSize = new System.Drawing.Size(113, 26);
            this.WeeklyPeriodicityItem.Name = "WeeklyPeriodicityItem";
            this.WeeklyPeriodicityItem.Size = new System.Drawing.Size(274, 29);
            this.WeeklyPeriodicityItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.WeeklyPeriodicityItem.TextSize = new System.Drawing.Size(59, 13);
            // 
            // MonthLabel
            // 
            this.MonthLabel.AllowHotTrack = false;
            this.MonthLabel.Location = new System.Drawing.Point(238, 29);
            this.MonthLabel.MaxSize = new System.Drawing.Size(0, 29);
            this.MonthLabel.MinSize = new System.Drawing.Size(61, 29);
            this.MonthLabel.Name = "MonthLabel";
            this.MonthLabel.Size = new System.Drawing.Size(274, 32);
            this.MonthLabel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.MonthLabel, "MonthLabel");
            this.MonthLabel.TextSize = new System.Drawing.Size(59, 13);
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new System.Drawing.Point(0, 118);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(512, 103);
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // MonthOptionalGroup
            // 
            this.MonthOptionalGroup.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.MonthOptionalGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.StartMonthItem,
            this.EndMonthItem});
            this.MonthOptionalGroup.Location = new System.Drawing.Point(0, 61);
            this.MonthOptionalGroup.Name = "MonthOptionalGroup";
            this.MonthOptionalGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.MonthOptionalGroup.Size = new System.Drawing.Size(512, 57);
            resources.ApplyResources(this.MonthOptionalGroup, "MonthOptionalGroup");
            this.MonthOptionalGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.OnlyInCustomization;
            // 
            // StartMonthItem
            // 
            this.StartMonthItem.Control = this.StartMonthDateEdit;
            this.StartMonthItem.Location = new System.Drawing.Point(0, 0);
            this.StartMonthItem.MaxSize = new System.Drawing.Size(175, 30);
            this.StartMonthItem.MinSize = new System.Drawing.Size(175, 30);
            this.StartMonthItem.Name = "StartMonthItem";
            this.StartMonthItem.Size = new System.Drawing.Size(175, 30);
            this.StartMonthItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.StartMonthItem, "StartMonthItem");
            this.StartMonthItem.TextSize = new System.Drawing.Size(59, 13);
            // 
            // EndMonthItem
            // 
            this.EndMonthItem.Control = this.EndMonthDateEdit;
            this.EndMonthItem.Location = new System.Drawing.Point(175, 0);
            this.EndMonthItem.MaxSize = new System.Drawing.Size(175, 30);
            this.EndMonthItem.MinSize = new System.Drawing.Size(175, 30);
            this.EndMonthItem.Name = "EndMonthItem";
            this.EndMonthItem.Size = new System.Drawing.Size(331, 30);
            this.EndMonthItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.EndMonthItem, "EndMonthItem");
            this.EndMonthItem.TextSize = new System.Drawing.Size(59, 13);
            // 
            // emptySpaceItem12
            // 
            this.emptySpaceItem12.AllowHotTrack = false;
            this.emptySpaceItem12.Location = new System.Drawing.Point(0, 19);
            this.emptySpaceItem12.Name = "emptySpaceItem12";
            this.emptySpaceItem12.Size = new System.Drawing.Size(238, 10);
            this.emptySpaceItem12.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem13
            // 
            this.emptySpaceItem13.AllowHotTrack = false;
            this.emptySpaceItem13.Location = new System.Drawing.Point(0, 51);
            this.emptySpaceItem13.Name = "emptySpaceItem13";
            this.emptySpaceItem13.Size = new System.Drawing.Size(238, 10);
            this.emptySpaceItem13.TextSize = new System.Drawing.Size(0, 0);
            // 
            // YearsXtraTabPage
            // 
            this.YearsXtraTabPage.Controls.Add(this.YearLayoutControl);
            this.YearsXtraTabPage.Name = "YearsXtraTabPage";
            resources.ApplyResources(this.YearsXtraTabPage, "YearsXtraTabPage");
            // 
            // YearLayoutControl
            // 
            this.YearLayoutControl.Controls.Add(this.EndYearDateEdit);
            this.YearLayoutControl.Controls.Add(this.WeeklyPeriodicityYearComboBox);
            this.YearLayoutControl.Controls.Add(this.MonthlyPeriodicityYearComboBox);
            this.YearLayoutControl.Controls.Add(this.YearRepeatNumericUpDown);
            this.YearLayoutControl.Controls.Add(this.MonthsOfYearComboBox);
            this.YearLayoutControl.Controls.Add(this.StartYearDateEdit);
            resources.ApplyResources(this.YearLayoutControl, "YearLayoutControl");
            this.YearLayoutControl.Name = "YearLayoutControl";
            this.YearLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1093, 525, 690, 500);
            this.YearLayoutControl.Root = this.layoutControlGroup6;
            // 
            // EndYearDateEdit
            // 
            resources.ApplyResources(this.EndYearDateEdit, "EndYearDateEdit");
            this.EndYearDateEdit.Name = "EndYearDateEdit";
            this.EndYearDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("EndYearDateEdit.Properties.Buttons"))))});
            this.EndYearDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("EndYearDateEdit.Properties.CalendarTimeProperties.Buttons"))))});
            this.EndYearDateEdit.Properties.DisplayFormat.FormatString = "yyyy";
            this.EndYearDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndYearDateEdit.Properties.EditFormat.FormatString = "yyyy";
            this.EndYearDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndYearDateEdit.Properties.Mask.EditMask = resources.GetString("EndYearDateEdit.Properties.Mask.EditMask");
            this.EndYearDateEdit.Properties.VistaCalendarInitialViewStyle = DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearsGroupView;
            this.EndYearDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.YearsGroupView;
            this.EndYearDateEdit.StyleController = this.YearLayoutControl;
            this.EndYearDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // WeeklyPeriodicityYearComboBox
            // 
            resources.ApplyResources(this.WeeklyPeriodicityYearComboBox, "WeeklyPeriodicityYearComboBox");
            this.WeeklyPeriodicityYearComboBox.Name = "WeeklyPeriodicityYearComboBox";
            this.WeeklyPeriodicityYearComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("WeeklyPeriodicityYearComboBox.Properties.Buttons"))))});
            this.WeeklyPeriodicityYearComboBox.StyleController = this.YearLayoutControl;
            this.WeeklyPeriodicityYearComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // MonthlyPeriodicityYearComboBox
            // 
            resources.ApplyResources(this.MonthlyPeriodicityYearComboBox, "MonthlyPeriodicityYearComboBox");
            this.MonthlyPeriodicityYearComboBox.Name = "MonthlyPeriodicityYearComboBox";
            this.MonthlyPeriodicityYearComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("MonthlyPeriodicityYearComboBox.Properties.Buttons"))))});
            this.MonthlyPeriodicityYearComboBox.StyleController = this.YearLayoutControl;
            this.MonthlyPeriodicityYearComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // YearRepeatNumericUpDown
            // 
            resources.ApplyResources(this.YearRepeatNumericUpDown, "YearRepeatNumericUpDown");
            this.YearRepeatNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.YearRepeatNumericUpDown.Name = "YearRepeatNumericUpDown";
            this.YearRepeatNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.YearRepeatNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.YearRepeatNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyPress);
            // 
            // MonthsOfYearComboBox
            // 
            resources.ApplyResources(this.MonthsOfYearComboBox, "MonthsOfYearComboBox");
            this.MonthsOfYearComboBox.Name = "MonthsOfYearComboBox";
            this.MonthsOfYearComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("MonthsOfYearComboBox.Properties.Buttons"))))});
            this.MonthsOfYearComboBox.StyleController = this.YearLayoutControl;
            this.MonthsOfYearComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // StartYearDateEdit
            // 
            resources.ApplyResources(this.StartYearDateEdit, "StartYearDateEdit");
            this.StartYearDateEdit.Name = "StartYearDateEdit";
            this.StartYearDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StartYearDateEdit.Properties.Buttons"))))});
            this.StartYearDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("StartYearDateEdit.Properties.CalendarTimeProperties.Buttons"))))});
            this.StartYearDateEdit.Properties.DisplayFormat.FormatString = "yyyy";
            this.StartYearDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartYearDateEdit.Properties.EditFormat.FormatString = "yyyy";
            this.StartYearDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartYearDateEdit.Properties.Mask.EditMask = resources.GetString("StartYearDateEdit.Properties.Mask.EditMask");
            this.StartYearDateEdit.Properties.VistaCalendarInitialViewStyle = DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearsGroupView;
            this.StartYearDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.YearsGroupView;
            this.StartYearDateEdit.StyleController = this.YearLayoutControl;
            this.StartYearDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup6
            // 
            this.layoutControlGroup6.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup6.GroupBordersVisible = false;
            this.layoutControlGroup6.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ThePeriodicityNumberItem,
            this.YearlyDayItem,
            this.RecurYearsItem,
            this.YearLabelItem,
            this.MultipleMonthItem,
            this.emptySpaceItem4,
            this.YearOptionalGroup,
            this.emptySpaceItem14,
            this.emptySpaceItem15,
            this.emptySpaceItem16});
            this.layoutControlGroup6.Name = "Root";
            this.layoutControlGroup6.Size = new System.Drawing.Size(532, 241);
            this.layoutControlGroup6.TextVisible = false;
            // 
            // ThePeriodicityNumberItem
            // 
            this.ThePeriodicityNumberItem.Control = this.MonthlyPeriodicityYearComboBox;
            this.ThePeriodicityNumberItem.Location = new System.Drawing.Point(0, 0);
            this.ThePeriodicityNumberItem.MinSize = new System.Drawing.Size(147, 19);
            this.ThePeriodicityNumberItem.Name = "ThePeriodicityNumberItem";
            this.ThePeriodicityNumberItem.Size = new System.Drawing.Size(229, 19);
            this.ThePeriodicityNumberItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.ThePeriodicityNumberItem, "ThePeriodicityNumberItem");
            this.ThePeriodicityNumberItem.TextSize = new System.Drawing.Size(91, 13);
            // 
            // YearlyDayItem
            // 
            this.YearlyDayItem.Control = this.WeeklyPeriodicityYearComboBox;
            this.YearlyDayItem.Location = new System.Drawing.Point(229, 0);
            this.YearlyDayItem.MaxSize = new System.Drawing.Size(0, 26);
            this.YearlyDayItem.MinSize = new System.Drawing.Size(147, 26);
            this.YearlyDayItem.Name = "YearlyDayItem";
            this.YearlyDayItem.Size = new System.Drawing.Size(283, 29);
            this.YearlyDayItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.YearlyDayItem, "YearlyDayItem");
            this.YearlyDayItem.TextSize = new System.Drawing.Size(91, 13);
            // 
            // RecurYearsItem
            // 
            this.RecurYearsItem.Control = this.YearRepeatNumericUpDown;
            this.RecurYearsItem.Location = new System.Drawing.Point(0, 29);
            this.RecurYearsItem.MinSize = new System.Drawing.Size(117, 22);
            this.RecurYearsItem.Name = "RecurYearsItem";
            this.RecurYearsItem.Size = new System.Drawing.Size(229, 22);
            this.RecurYearsItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.RecurYearsItem, "RecurYearsItem");
            this.RecurYearsItem.TextSize = new System.Drawing.Size(91, 13);
            // 
            // YearLabelItem
            // 
            this.YearLabelItem.AllowHotTrack = false;
            this.YearLabelItem.Location = new System.Drawing.Point(229, 29);
            this.YearLabelItem.MaxSize = new System.Drawing.Size(0, 29);
            this.YearLabelItem.MinSize = new System.Drawing.Size(95, 29);
            this.YearLabelItem.Name = "YearLabelItem";
            this.YearLabelItem.Size = new System.Drawing.Size(283, 32);
            this.YearLabelItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.YearLabelItem, "YearLabelItem");
            this.YearLabelItem.TextSize = new System.Drawing.Size(91, 13);
            // 
            // MultipleMonthItem
            // 
            this.MultipleMonthItem.Control = this.MonthsOfYearComboBox;
            this.MultipleMonthItem.Location = new System.Drawing.Point(0, 61);
            this.MultipleMonthItem.MaxSize = new System.Drawing.Size(0, 19);
            this.MultipleMonthItem.MinSize = new System.Drawing.Size(147, 19);
            this.MultipleMonthItem.Name = "MultipleMonthItem";
            this.MultipleMonthItem.Size = new System.Drawing.Size(512, 19);
            this.MultipleMonthItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.MultipleMonthItem, "MultipleMonthItem");
            this.MultipleMonthItem.TextSize = new System.Drawing.Size(91, 13);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 147);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(512, 74);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // YearOptionalGroup
            // 
            this.YearOptionalGroup.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.YearOptionalGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.StartYearItem,
            this.EndYearItem});
            this.YearOptionalGroup.Location = new System.Drawing.Point(0, 90);
            this.YearOptionalGroup.Name = "YearOptionalGroup";
            this.YearOptionalGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.YearOptionalGroup.Size = new System.Drawing.Size(512, 57);
            resources.ApplyResources(this.YearOptionalGroup, "YearOptionalGroup");
            this.YearOptionalGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.OnlyInCustomization;
            // 
            // StartYearItem
            // 
            this.StartYearItem.Control = this.StartYearDateEdit;
            this.StartYearItem.Location = new System.Drawing.Point(0, 0);
            this.StartYearItem.MaxSize = new System.Drawing.Size(233, 30);
            this.StartYearItem.MinSize = new System.Drawing.Size(233, 30);
            this.StartYearItem.Name = "StartYearItem";
            this.StartYearItem.Size = new System.Drawing.Size(233, 30);
            this.StartYearItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.StartYearItem, "StartYearItem");
            this.StartYearItem.TextSize = new System.Drawing.Size(91, 13);
            // 
            // EndYearItem
            // 
            this.EndYearItem.Control = this.EndYearDateEdit;
            this.EndYearItem.Location = new System.Drawing.Point(233, 0);
            this.EndYearItem.MaxSize = new System.Drawing.Size(233, 30);
            this.EndYearItem.MinSize = new System.Drawing.Size(233, 30);
            this.EndYearItem.Name = "EndYearItem";
            this.EndYearItem.OptionsTableLayoutItem.ColumnIndex = 1;
            this.EndYearItem.Size = new System.Drawing.Size(273, 30);
            this.EndYearItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.EndYearItem, "EndYearItem");
            this.EndYearItem.TextSize = new System.Drawing.Size(91, 13);
            // 
            // emptySpaceItem14
            // 
            this.emptySpaceItem14.AllowHotTrack = false;
            this.emptySpaceItem14.Location = new System.Drawing.Point(0, 19);
            this.emptySpaceItem14.Name = "emptySpaceItem14";
            this.emptySpaceItem14.Size = new System.Drawing.Size(229, 10);
            this.emptySpaceItem14.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem15
            // 
            this.emptySpaceItem15.AllowHotTrack = false;
            this.emptySpaceItem15.Location = new System.Drawing.Point(0, 51);
            this.emptySpaceItem15.Name = "emptySpaceItem15";
            this.emptySpaceItem15.Size = new System.Drawing.Size(229, 10);
            this.emptySpaceItem15.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem16
            // 
            this.emptySpaceItem16.AllowHotTrack = false;
            this.emptySpaceItem16.Location = new System.Drawing.Point(0, 80);
            this.emptySpaceItem16.Name = "emptySpaceItem16";
            this.emptySpaceItem16.Size = new System.Drawing.Size(512, 10);
            this.emptySpaceItem16.TextSize = new System.Drawing.Size(0, 0);
            // 
            // OnceXtraTabPage
            // 
            this.OnceXtraTabPage.Controls.Add(this.OnceLayoutControl);
            resources.ApplyResources(this.OnceXtraTabPage, "OnceXtraTabPage");
            this.OnceXtraTabPage.Name = "OnceXtraTabPage";
            // 
            // OnceLayoutControl
            // 
            this.OnceLayoutControl.Controls.Add(this.OnceDateEdit);
            resources.ApplyResources(this.OnceLayoutControl, "OnceLayoutControl");
            this.OnceLayoutControl.Name = "OnceLayoutControl";
            this.OnceLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.OnceLayoutControl.Root = this.layoutControlGroup7;
            // 
            // OnceDateEdit
            // 
            resources.ApplyResources(this.OnceDateEdit, "OnceDateEdit");
            this.OnceDateEdit.Name = "OnceDateEdit";
            this.OnceDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("OnceDateEdit.Properties.Buttons"))))});
            this.OnceDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("OnceDateEdit.Properties.CalendarTimeProperties.Buttons"))))});
            this.OnceDateEdit.StyleController = this.OnceLayoutControl;
            this.OnceDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup7
            // 
            this.layoutControlGroup7.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup7.GroupBordersVisible = false;
            this.layoutControlGroup7.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.Once,
            this.emptySpaceItem5,
            this.emptySpaceItem8});
            this.layoutControlGroup7.Name = "Root";
            this.layoutControlGroup7.Size = new System.Drawing.Size(532, 241);
            this.layoutControlGroup7.TextVisible = false;
            // 
            // Once
            // 
            this.Once.Control = this.OnceDateEdit;
            this.Once.Location = new System.Drawing.Point(0, 0);
            this.Once.Name = "Once";
            this.Once.Size = new System.Drawing.Size(156, 24);
            resources.ApplyResources(this.Once, "Once");
            this.Once.TextSize = new System.Drawing.Size(23, 13);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 24);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(512, 197);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem8
            // 
            this.emptySpaceItem8.AllowHotTrack = false;
            this.emptySpaceItem8.Location = new System.Drawing.Point(156, 0);
            this.emptySpaceItem8.Name = "emptySpaceItem8";
            this.emptySpaceItem8.Size = new System.Drawing.Size(356, 24);
            this.emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DisplayPanel
            // 
            this.DisplayPanel.Controls.Add(this.DisplayLayoutControl);
            resources.ApplyResources(this.DisplayPanel, "DisplayPanel");
            this.DisplayPanel.Name = "DisplayPanel";
            // 
            // DisplayLayoutControl
            // 
            resources.ApplyResources(this.DisplayLayoutControl, "DisplayLayoutControl");
            this.DisplayLayoutControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.DisplayLayoutControl.Controls.Add(this.datelabel);
            this.DisplayLayoutControl.Controls.Add(this.HumanReadableRichEdit);
            this.DisplayLayoutControl.Controls.Add(this.DateFormula);
            this.DisplayLayoutControl.Name = "DisplayLayoutControl";
            this.DisplayLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1148, 128, 650, 400);
            this.DisplayLayoutControl.Root = this.Root;
            // 
            // datelabel
            // 
            resources.ApplyResources(this.datelabel, "datelabel");
            this.datelabel.Name = "datelabel";
            this.datelabel.StyleController = this.DisplayLayoutControl;
            // 
            // HumanReadableRichEdit
            // 
            this.HumanReadableRichEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.HumanReadableRichEdit.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            resources.ApplyResources(this.HumanReadableRichEdit, "HumanReadableRichEdit");
            this.HumanReadableRichEdit.Name = "HumanReadableRichEdit";
            this.HumanReadableRichEdit.Options.HorizontalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
            this.HumanReadableRichEdit.Options.VerticalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
            this.HumanReadableRichEdit.ReadOnly = true;
            this.HumanReadableRichEdit.Unit = DevExpress.Office.DocumentUnit.Millimeter;
            // 
            // DateFormula
            // 
            this.DateFormula.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.DateFormula, "DateFormula");
            this.DateFormula.Name = "DateFormula";
            this.DateFormula.TextChanged += new System.EventHandler(this.OutputTextEdit_EditValueChanged);
            this.DateFormula.Leave += new System.EventHandler(this.OutputTextEdit_Leave);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.DateFml,
            this.layoutControlItem1,
            this.HumanReadableItem,
            this.emptySpaceItem17});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(530, 86);
            this.Root.TextVisible = false;
            // 
            // DateFml
            // 
            this.DateFml.Control = this.DateFormula;
            this.DateFml.Location = new System.Drawing.Point(0, 37);
            this.DateFml.MaxSize = new System.Drawing.Size(0, 29);
            this.DateFml.MinSize = new System.Drawing.Size(80, 29);
            this.DateFml.Name = "DateFml";
            this.DateFml.OptionsTableLayoutItem.ColumnIndex = 1;
            this.DateFml.Size = new System.Drawing.Size(271, 29);
            this.DateFml.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.DateFml, "DateFml");
            this.DateFml.TextSize = new System.Drawing.Size(54, 13);
            this.DateFml.TextChanged += new System.EventHandler(this.DateFml_TextChanged);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.datelabel;
            this.layoutControlItem1.Location = new System.Drawing.Point(271, 37);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(13, 16);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(239, 29);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // HumanReadableItem
            // 
            this.HumanReadableItem.Control = this.HumanReadableRichEdit;
            this.HumanReadableItem.Location = new System.Drawing.Point(0, 0);
            this.HumanReadableItem.MaxSize = new System.Drawing.Size(0, 27);
            this.HumanReadableItem.MinSize = new System.Drawing.Size(127, 27);
            this.HumanReadableItem.Name = "HumanReadableItem";
            this.HumanReadableItem.Size = new System.Drawing.Size(510, 27);
            this.HumanReadableItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.HumanReadableItem, "HumanReadableItem");
            this.HumanReadableItem.TextSize = new System.Drawing.Size(54, 13);
            // 
            // emptySpaceItem17
            // 
            this.emptySpaceItem17.AllowHotTrack = false;
            this.emptySpaceItem17.Location = new System.Drawing.Point(0, 27);
            this.emptySpaceItem17.Name = "emptySpaceItem17";
            this.emptySpaceItem17.Size = new System.Drawing.Size(510, 10);
            this.emptySpaceItem17.TextSize = new System.Drawing.Size(0, 0);
            // 
            // TimeStampLayoutControl
            // 
            this.TimeStampLayoutControl.Controls.Add(this.ToCheckEdit);
            this.TimeStampLayoutControl.Controls.Add(this.ToTimeStampTimeEdit);
            this.TimeStampLayoutControl.Controls.Add(this.FromTimeStampTimeEdit);
            resources.ApplyResources(this.TimeStampLayoutControl, "TimeStampLayoutControl");
            this.TimeStampLayoutControl.Name = "TimeStampLayoutControl";
            this.TimeStampLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1108, 0, 812, 500);
            this.TimeStampLayoutControl.Root = this.layoutControlGroup8;
            // 
            // ToCheckEdit
            // 
            resources.ApplyResources(this.ToCheckEdit, "ToCheckEdit");
            this.ToCheckEdit.Name = "ToCheckEdit";
            this.ToCheckEdit.Properties.Caption = resources.GetString("ToCheckEdit.Properties.Caption");
            this.ToCheckEdit.StyleController = this.TimeStampLayoutControl;
            this.ToCheckEdit.CheckedChanged += new System.EventHandler(this.ToCheckEdit_CheckedChanged);
            // 
            // ToTimeStampTimeEdit
            // 
            resources.ApplyResources(this.ToTimeStampTimeEdit, "ToTimeStampTimeEdit");
            this.ToTimeStampTimeEdit.Name = "ToTimeStampTimeEdit";
            this.ToTimeStampTimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ToTimeStampTimeEdit.Properties.Buttons"))))});
            this.ToTimeStampTimeEdit.StyleController = this.TimeStampLayoutControl;
            this.ToTimeStampTimeEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // FromTimeStampTimeEdit
            // 
            resources.ApplyResources(this.FromTimeStampTimeEdit, "FromTimeStampTimeEdit");
            this.FromTimeStampTimeEdit.Name = "FromTimeStampTimeEdit";
            this.FromTimeStampTimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("FromTimeStampTimeEdit.Properties.Buttons"))))});
            this.FromTimeStampTimeEdit.StyleController = this.TimeStampLayoutControl;
            this.FromTimeStampTimeEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup8
            // 
            this.layoutControlGroup8.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup8.GroupBordersVisible = false;
            this.layoutControlGroup8.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.TimeStampFromItem,
            this.TimeStampToItem,
            this.ToCheckItem});
            this.layoutControlGroup8.Name = "Root";
            this.layoutControlGroup8.Size = new System.Drawing.Size(534, 49);
            this.layoutControlGroup8.TextVisible = false;
            // 
            // TimeStampFromItem
            // 
            this.TimeStampFromItem.Control = this.FromTimeStampTimeEdit;
            this.TimeStampFromItem.Location = new System.Drawing.Point(0, 0);
            this.TimeStampFromItem.Name = "TimeStampFromItem";
            this.TimeStampFromItem.Size = new System.Drawing.Size(285, 29);
            resources.ApplyResources(this.TimeStampFromItem, "TimeStampFromItem");
            this.TimeStampFromItem.TextSize = new System.Drawing.Size(64, 13);
            // 
            // TimeStampToItem
            // 
            this.TimeStampToItem.Control = this.ToTimeStampTimeEdit;
            this.TimeStampToItem.Location = new System.Drawing.Point(320, 0);
            this.TimeStampToItem.Name = "TimeStampToItem";
            this.TimeStampToItem.Size = new System.Drawing.Size(194, 29);
            this.TimeStampToItem.TextSize = new System.Drawing.Size(0, 0);
            this.TimeStampToItem.TextVisible = false;
            // 
            // ToCheckItem
            // 
            this.ToCheckItem.Control = this.ToCheckEdit;
            this.ToCheckItem.Location = new System.Drawing.Point(285, 0);
            this.ToCheckItem.Name = "ToCheckItem";
            this.ToCheckItem.Size = new System.Drawing.Size(35, 29);
            this.ToCheckItem.TextSize = new System.Drawing.Size(0, 0);
            this.ToCheckItem.TextVisible = false;
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.savebtn);
            this.panelControl1.Controls.Add(this.simpleButton2);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // savebtn
            // 
            resources.ApplyResources(this.savebtn, "savebtn");
            this.savebtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.savebtn.Name = "savebtn";
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Name = "simpleButton2";
            // 
            // CronEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.Controls.Add(this.FrequenceTabControl);
            this.Controls.Add(this.DisplayPanel);
            this.Controls.Add(this.TimeStampLayoutControl);
            this.Controls.Add(this.panelControl1);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("CronEditor.IconOptions.Icon")));
            this.Name = "CronEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CronEditor_FormClosing);
            this.Load += new System.EventHandler(this.CronEditor_Load);
            this.Shown += new System.EventHandler(this.CronEditor_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.FrequenceTabControl)).EndInit();
            this.FrequenceTabControl.ResumeLayout(false);
            this.MinutesXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLayoutControl)).EndInit();
            this.MinuteLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLabel)).EndInit();
            this.HoursXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HourLayoutControl)).EndInit();
            this.HourLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HoursNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HourLabel)).EndInit();
            this.DaysXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DayLayoutControl)).EndInit();
            this.DayLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayOptionalGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayStartItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayEndItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).EndInit();
            this.WeeksXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.weekrg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeksCheckedListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeekCheckedListBoxItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.MonthsXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MonthsLayoutControl)).EndInit();
            this.MonthsLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityMonthComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalMonthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityMonthComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthOptionalGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem13)).EndInit();
            this.YearsXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.YearLayoutControl)).EndInit();
            this.YearLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityYearComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityYearComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearRepeatNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsOfYearComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThePeriodicityNumberItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearlyDayItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RecurYearsItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearLabelItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultipleMonthItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearOptionalGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem16)).EndInit();
            this.OnceXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OnceLayoutControl)).EndInit();
            this.OnceLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Once)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPanel)).EndInit();
            this.DisplayPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DisplayLayoutControl)).EndInit();
            this.DisplayLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateFml)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HumanReadableItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampLayoutControl)).EndInit();
            this.TimeStampLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToTimeStampTimeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FromTimeStampTimeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampFromItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampToItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraTab.XtraTabControl FrequenceTabControl;
        private DevExpress.XtraTab.XtraTabPage MinutesXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage HoursXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage DaysXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage WeeksXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage MonthsXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage YearsXtraTabPage;
        private DevExpress.XtraEditors.PanelControl DisplayPanel;
        private DevExpress.XtraLayout.LayoutControl DisplayLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private KonvToolboxWin.ClipboardTextBox DateFormula;
        private DevExpress.XtraLayout.LayoutControlItem DateFml;
        private DevExpress.XtraLayout.LayoutControl MinuteLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private System.Windows.Forms.NumericUpDown MinutesNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlItem IntervalMinutes;
        private DevExpress.XtraLayout.LayoutControl HourLayoutControl;
        private System.Windows.Forms.NumericUpDown HoursNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem IntervalHours;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControl DayLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private System.Windows.Forms.NumericUpDown DaysNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlItem IntervalDays;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControl YearLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraTab.XtraTabPage OnceXtraTabPage;
        private DevExpress.XtraLayout.LayoutControl OnceLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraEditors.DateEdit OnceDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem Once;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraEditors.DateEdit StartYearDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem StartYearItem;
        private DevExpress.XtraEditors.CheckedComboBoxEdit MonthsOfYearComboBox;
        private DevExpress.XtraLayout.LayoutControlItem MultipleMonthItem;
        private System.Windows.Forms.NumericUpDown YearRepeatNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlItem RecurYearsItem;
        private DevExpress.XtraLayout.SimpleLabelItem YearLabelItem;
        private DevExpress.XtraEditors.ComboBoxEdit WeeklyPeriodicityYearComboBox;
        private DevExpress.XtraEditors.ComboBoxEdit MonthlyPeriodicityYearComboBox;
        private DevExpress.XtraLayout.LayoutControlItem ThePeriodicityNumberItem;
        private DevExpress.XtraLayout.LayoutControlItem YearlyDayItem;
        private DevExpress.XtraEditors.ComboBoxEdit MonthlyPeriodicityMonthComboBox;
        private DevExpress.XtraEditors.ComboBoxEdit WeeklyPeriodicityMonthComboBox;
        private System.Windows.Forms.NumericUpDown MonthlyIntervalMonthNumericUpDown;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraEditors.CheckedListBoxControl WeeksCheckedListBox;
        private DevExpress.XtraLayout.LayoutControl TimeStampLayoutControl;
        private DevExpress.XtraEditors.CheckEdit ToCheckEdit;
        private DevExpress.XtraEditors.TimeEdit ToTimeStampTimeEdit;
        private DevExpress.XtraEditors.TimeEdit FromTimeStampTimeEdit;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup8;
        private DevExpress.XtraLayout.LayoutControlItem TimeStampFromItem;
        private DevExpress.XtraLayout.LayoutControlItem TimeStampToItem;
        private DevExpress.XtraLayout.LayoutControlItem ToCheckItem;
        private DevExpress.XtraEditors.DateEdit EndMonthDateEdit;
        private DevExpress.XtraEditors.DateEdit StartMonthDateEdit;
        private DevExpress.XtraEditors.DateEdit EndYearDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem EndYearItem;
        private DevExpress.XtraEditors.DateEdit EndDayDateEdit;
        private DevExpress.XtraEditors.DateEdit StartDayDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem DayStartItem;
        private DevExpress.XtraLayout.LayoutControlItem DayEndItem;
        private DevExpress.XtraLayout.LayoutControl MonthsLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup9;
        private DevExpress.XtraLayout.LayoutControlItem StartMonthItem;
        private DevExpress.XtraLayout.LayoutControlItem EndMonthItem;
        private DevExpress.XtraLayout.LayoutControlItem MonthlyPeriodicityItem;
        private DevExpress.XtraLayout.LayoutControlItem MonthlyIntervalItem;
        private DevExpress.XtraLayout.LayoutControlItem WeeklyPeriodicityItem;
        private DevExpress.XtraLayout.SimpleLabelItem MonthLabel;
        private DevExpress.XtraRichEdit.RichEditControl HumanReadableRichEdit;
        private DevExpress.XtraLayout.LayoutControlItem HumanReadableItem;
        private DevExpress.XtraLayout.LayoutControlGroup DayOptionalGroup;
        private DevExpress.XtraLayout.LayoutControlGroup MonthOptionalGroup;
        private DevExpress.XtraLayout.LayoutControlGroup YearOptionalGroup;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.SimpleLabelItem MinuteLabel;
        private DevExpress.XtraLayout.SimpleLabelItem HourLabel;
        private DevExpress.XtraLayout.SimpleLabelItem DayLabel;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem WeekCheckedListBoxItem;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraEditors.LabelControl datelabel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem13;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem16;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton savebtn;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.RadioGroup weekrg;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
    }
}
