using BankAfstemning;
using BankAfstemning.BankafstemningEnum;
using BankAfstemning.Cron;
using BankAfstemningUI.Utility;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTab;
using KonvToolbox;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DayOfWeek = BankAfstemning.Cron.DayOfWeek;

// ReSharper disable StringLiteralTypo
namespace BankAfstemningUI.Cron
{
    public partial class CronEditor : XtraForm
    {
        /// <summary>
        /// Gets or sets the prefix.
        /// </summary>
        /// <value>
        /// The prefix.
        /// </value>
        public string Prefix { get; set; } = "cron";

        /// <summary>
        /// Initializes a new instance of the <see cref="CronEditor"/> class.
        /// </summary>
        /// <param name="cronString">The cron string.</param>
        public CronEditor(string cronString = null)
        {
            // SetupControlValues runs before any loading, so every list and default exists before
            // LoadExistingCron overwrites some of them.
            InitializeComponent();
            SetupControlValues();
            var selectedTabPage = OnceXtraTabPage;
            int? weekIndex = null;
            // The stored text has three shapes: "expression|formula|weekIndex", a bare expression
            // (more than one space), or a bare date formula. For example "0 0 8 ? * MON
            // *|formula|1" gives the expression, the formula and radio index 1.
            if (cronString != null && !string.IsNullOrWhiteSpace(cronString))
            {
                if (cronString.Contains('|'))
                {
                    var parts = cronString.Split('|');
                    inputtext = parts[0];
                    if (parts.Length > 1)
                    {
                        datetxt = parts[1];

                    }

                    // The third part is optional. If it does not parse, TryParse leaves dayIndex
                    // at 0, so the first radio item is selected.
                    if (parts.Length > 2)
                    {
                        int.TryParse(parts[2], out int dayIndex);
                        weekIndex = dayIndex;
                    }
                }
                else if (cronString.Count(c => c == ' ') > 1)
                {
                    inputtext = cronString;
                }
                else
                {
                    datetxt = cronString;
                }

                // datetxt stays null when only an expression was given, so the formula box is then
                // set to null text.
                DateFormula.Text = datetxt;

                var cronType = inputtext.GetTypeFromCron();
                selectedTabPage = GetCronTabFromCron(cronType);

                LoadExistingCron(inputtext, cronType);
            }

            // With no usable input the Once tab stays selected. Setting the page here can raise
            // SelectedPageChanged, which rebuilds inputtext from the controls.
            FrequenceTabControl.SelectedTabPage = selectedTabPage;
            // The stored radio index is selected once the tab and the controls are loaded, so its
            // refresh rebuilds the loaded schedule.
            if (weekIndex.HasValue) weekrg.EditValue = weekIndex.Value;
        }

        string inputtext { get; set; }
        string datetxt { get; set; }

        /// <summary>
        /// Sets the visible tabs.
        /// </summary>
        /// <param name="showTypes">The show types.</param>
        public void SetVisibleTabs(List<CronType> showTypes, bool showtime = true)
        {
            // Each tab is shown only if its type is in the list. Hiding the selected tab does not
            // change FrequenceTabControl.SelectedTabPage here.
            MinutesXtraTabPage.PageVisible = showTypes.Contains(CronType.Minutes);
            HoursXtraTabPage.PageVisible = showTypes.Contains(CronType.Hours);
            DaysXtraTabPage.PageVisible = showTypes.Contains(CronType.Days);
            WeeksXtraTabPage.PageVisible = showTypes.Contains(CronType.Weeks);
            MonthsXtraTabPage.PageVisible = showTypes.Contains(CronType.Months);
            YearsXtraTabPage.PageVisible = showTypes.Contains(CronType.Years);
            OnceXtraTabPage.PageVisible = showTypes.Contains(CronType.Once);
            TimeStampLayoutControl.Visible = showtime;

            // The display area shrinks to 100 when the time row is hidden and is 220 otherwise.
            DisplayLayoutControl.Height = !showtime ? 100 : 220;
        }



        /// <summary>
        /// Sets up the control values.
        /// </summary>
        private void SetupControlValues()
        {
            //Month Of Year
            MonthsOfYearComboBox.Properties.Items.Clear();
            // Item values are the int month numbers, and the list text is the current culture's
            // month name. CreateCronFromYears casts the checked values back to int.
            var monthItems = MonthOfYear.GetMonthOfYearList().Select(i => new CheckedListBoxItem((int)i, CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName((int)i).FirstCharToUpper(), CheckState.Unchecked));
            MonthsOfYearComboBox.Properties.Items.AddRange(monthItems.ToArray());

            //Days Of Week
            WeeksCheckedListBox.Items.Clear();
            // Item values are DayOfWeekPeriodicity ints. CreateCronFromWeeks and LoadExistingCron
            // cast them back, so the values must stay ints of that enum.
            var dayOfWeekItems = DayOfWeek.GetSpecificDayOfWeekList().Select(periodicity => new CheckedListBoxItem((int)periodicity, periodicity.GetDisplayValue(), CheckState.Unchecked));
            WeeksCheckedListBox.Items.AddRange(dayOfWeekItems.ToArray());

            //WeeksOfMonth
            WeeklyPeriodicityMonthComboBox.Properties.Items.Clear();
            WeeklyPeriodicityYearComboBox.Properties.Items.Clear();
            // The list order must match the DayOfWeekPeriodicity numbering, because
            // CreateCronFromMonths and CreateCronFromYears cast SelectedIndex straight to that
            // enum.
            var weekDays = DayOfWeek.GetDayOfWeekList().Select(periodicity => periodicity.GetDisplayValue()).ToList();
            WeeklyPeriodicityMonthComboBox.Properties.Items.AddRange(weekDays);
            WeeklyPeriodicityYearComboBox.Properties.Items.AddRange(weekDays);
            WeeklyPeriodicityMonthComboBox.EditValue = DayOfWeek.GetName(DayOfWeekPeriodicity.Day);
            WeeklyPeriodicityYearComboBox.EditValue = DayOfWeek.GetName(DayOfWeekPeriodicity.Day);

            MonthlyPeriodicityMonthComboBox.Properties.Items.Clear();
            MonthlyPeriodicityYearComboBox.Properties.Items.Clear();
            // As with the weekday lists, SelectedIndex is cast to DayOfMonthPeriodicity, so the
            // names must stay in enum order.
            var dayOfMonthNames = DayOfMonth.GetDayOfMonthNames().ToList();
            MonthlyPeriodicityMonthComboBox.Properties.Items.AddRange(dayOfMonthNames);
            MonthlyPeriodicityYearComboBox.Properties.Items.AddRange(dayOfMonthNames);
            MonthlyPeriodicityMonthComboBox.EditValue = DayOfMonth.GetDayOfMonthName(DayOfMonthPeriodicity.First);
            MonthlyPeriodicityYearComboBox.EditValue = DayOfMonth.GetDayOfMonthName(DayOfMonthPeriodicity.First);

            OnceDateEdit.EditValue = DateTime.Today;
            FromTimeStampTimeEdit.Time = DateTime.Today;
            ToTimeStampTimeEdit.Time = DateTime.Today;
            ToCheckEdit.CheckState = CheckState.Unchecked;

            DaysNumericUpDown.Value = 1;
            HoursNumericUpDown.Value = 1;
            MinutesNumericUpDown.Value = 1;

            // A null EditValue means "no bound". The CreateCronFrom* methods test for null to
            // decide between "*", a single value and a range.
            StartDayDateEdit.EditValue = null;
            EndDayDateEdit.EditValue = null;
            StartMonthDateEdit.EditValue = null;
            EndMonthDateEdit.EditValue = null;
            StartYearDateEdit.EditValue = null;
            EndYearDateEdit.EditValue = null;
        }

        /// <summary>
        /// Gets the cron string.
        /// </summary>
        /// <value>
        /// The cron string.
        /// </value>
        public string CronString
        {
            // The result is always "expression|formula|index", the shape the constructor parses.
            // The radio index is written even when the Weeks tab is not selected.
            get
            {
                int selectedindex = Convert.ToInt32(weekrg.EditValue);
                return $"{inputtext}|{DateFormula.Text}|{selectedindex}";
            }
        }

        /// <summary>
        /// Gets the cron human readable.
        /// </summary>
        /// <value>
        /// The cron human readable.
        /// </value>
        public string CronHumanReadable
        {
            get
            {
                // The full three-part string goes to CronUtility, which may return null. An empty
                // string is returned then.
                return CronUtility.GetDescription(CronString)?.HumanReadable ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        public string GetDescription(string expression)
        {
            return CronUtility.GetDescription(expression)?.HumanReadable ?? string.Empty;
        }

        /// <summary>
        /// Gets the cron output.
        /// </summary>
        /// <returns></returns>
        public string GetCronOutput()
        {
            return CronString;
        }

        /// <summary>
        /// Gets the cron status.
        /// </summary>
        /// <returns></returns>
        public bool GetCronStatus()
        {
            // This is true only when the dialog closed through savebtn, whose DialogResult is OK.
            return DialogResult == DialogResult.OK;
        }

        /// <summary>
        /// Handles the Click event of the ClearButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            // Controls are reset first, and inputtext is cleared afterwards. Any change events
            // fired by the reset would otherwise rebuild inputtext from the defaults after it was
            // cleared.
            SetupControlValues();
            inputtext = string.Empty;
        }

        /// <summary>
        /// Handles the Click event of the ResetButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            // The controls are reloaded from the current inputtext. Because RefreshCron keeps
            // inputtext in step with the controls, this re-applies the latest built expression.
            var cronType = inputtext.GetTypeFromCron();
            FrequenceTabControl.SelectedTabPage = GetCronTabFromCron(cronType);
            LoadExistingCron(inputtext, cronType);
        }

        /// <summary>
        /// Handles the SelectedPageChanged event of the FrequenceTabControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TabPageChangedEventArgs"/> instance containing the event data.</param>
        private void FrequenceTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            RefreshCron();
        }

        /// <summary>
        /// Handles the ValueChanged event of the Input control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ValueChangedRefreshCron(object sender, EventArgs e)
        {
            RefreshCron();
        }

        /// <summary>
        /// Handles the KeyUp event of the Input control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void Input_KeyPress(object sender, KeyEventArgs e)
        {
            // Validate pushes the typed text into Value before the expression is rebuilt. Without
            // it the refresh would read the previous number while the user is still typing.
            if (sender is NumericUpDown nup) nup.Validate();
            RefreshCron();
        }

        /// <summary>
        /// Handles the ItemCheck event of the Input control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ItemCheckEventArgs"/> instance containing the event data.</param>
        private void ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            RefreshCron();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the ToCheckEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ToCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            ToTimeStampTimeEdit.Enabled = ToCheckEdit.Checked;
            RefreshCron();
        }

        /// <summary>
        /// Refreshes the cron.
        /// </summary>
        private void RefreshCron()
        {
            // This is the single place where the controls are turned back into inputtext. The
            // description and the next date are then derived from it.
            inputtext = CreateCronPiece();
            ChangeHumanReadable();
        }

        /// <summary>
        /// Handles the EditValueChanged event of the OutputTextEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OutputTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            ShowNextFireDate();
        }

        /// <summary>
        /// Handles the Leave event of the OutputTextEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OutputTextEdit_Leave(object sender, EventArgs e)
        {
            ShowNextFireDate();
        }

        /// <summary>
        /// Changes the human readable.
        /// </summary>
        private void ChangeHumanReadable()
        {
            var result = CronUtility.GetDescription(inputtext);
            // A null description clears the text.
            HumanReadableRichEdit.Text = result?.HumanReadable;
            ShowNextFireDate();
        }

        /// <summary>
        /// Loads the existing cron.
        /// </summary>
        /// <param name="cronString">The cron string.</param>
        /// <param name="cronType">Type of the cron.</param>
        private void LoadExistingCron(string cronString, CronType? cronType)
        {
            // An expression the parser cannot read leaves all controls at their current values.
            var cron = CronParser.GetCronObjectFromString(cronString);
            if (cron is null)
            {
                return;
            }

            // Common options
            FromTimeStampTimeEdit.Time = cron.TimeStampFrom;
            // The To time is checked only when the expression holds an upper time bound. It is
            // never unchecked here.
            if (cron.TimeStampTo != null)
            {
                ToTimeStampTimeEdit.Time = cron.TimeStampTo.Value;
                ToCheckEdit.CheckState = CheckState.Checked;
            }

            OnceDateEdit.EditValue = cron.Date;

            //Time options
            if (cronType == CronType.Minutes && cron.TimeStampFrom.Minute > 0)
            {
                MinutesNumericUpDown.Value = cron.TimeStampFrom.Minute;
            }
            else if (cronType == CronType.Hours && cron.TimeStampFrom.Hour > 0)
            {
                HoursNumericUpDown.Value = cron.TimeStampFrom.Hour;
            }

            // day options
            if (int.TryParse(cron.RepeatingDay, out int repeatingDay) && cronType != null)
            {
                switch (cronType)
                {
                    case CronType.Days:
                        DaysNumericUpDown.Value = repeatingDay;
                        break;
                    case CronType.Months:
                        MonthlyPeriodicityMonthComboBox.EditValue = DayOfMonth.GetDayOfMonthName((DayOfMonthPeriodicity)repeatingDay);
                        break;
                    case CronType.Years:
                        MonthlyPeriodicityYearComboBox.EditValue = DayOfMonth.GetDayOfMonthName((DayOfMonthPeriodicity)repeatingDay);
                        break;
                }
            }

            if (int.TryParse(cron.DayFrom, out int dayFrom))
            {
                // Only the day part matters, and CreateCronFromDays reads back .Day. Today's year
                // and January, which has 31 days, just make a valid date.
                StartDayDateEdit.DateTime = new DateTime(DateTime.Today.Year, 1, dayFrom, 0, 0, 0, DateTimeKind.Local);
            }

            if (int.TryParse(cron.DayTo, out int dayTo))
            {
                EndDayDateEdit.DateTime = new DateTime(DateTime.Today.Year, 1, dayTo, 0, 0, 0, DateTimeKind.Local);
            }

            //month options
            if (int.TryParse(cron.RepeatingMonth, out int repeatingMonth))
            {
                MonthlyIntervalMonthNumericUpDown.Value = repeatingMonth;
            }
            else if (cron.RepeatingMonth?.Contains(",") ?? false)
            {
                var monthsOfYear = cron.RepeatingMonth.Split(',').Select(s => int.TryParse(s, out int i) ? (MonthOfYearPeriodicity)i : (MonthOfYearPeriodicity)(-1));
                foreach (var item in MonthsOfYearComboBox.Properties.Items.ToList().Where(item => monthsOfYear.Contains((MonthOfYearPeriodicity)(int)item.Value)))
                {
                    item.CheckState = CheckState.Checked;
                }
            }

            if (int.TryParse(cron.MonthFrom, out int monthFrom))
            {
                // Only the month part matters. Today's year and the first day fill the rest of the date.
                StartMonthDateEdit.DateTime = new DateTime(DateTime.Today.Year, monthFrom, 1, 0, 0, 0, DateTimeKind.Local);
            }

            if (int.TryParse(cron.MonthTo, out int monthTo))
            {
                EndMonthDateEdit.DateTime = new DateTime(DateTime.Today.Year, monthTo, 1, 0, 0, 0, DateTimeKind.Local);
            }

            //year options
            if (int.TryParse(cron.YearPeriodicity, out int yearPeriodicity))
            {
                YearRepeatNumericUpDown.Value = yearPeriodicity;
            }

            if (int.TryParse(cron.YearFrom, out int yearFrom))
            {
                // Only the year part matters. CreateCronFromYears reads back .Year.
                StartYearDateEdit.DateTime = new DateTime(yearFrom, 1, 1, 0, 0, 0, DateTimeKind.Local);
            }

            if (int.TryParse(cron.YearTo, out int yearTo))
            {
                EndYearDateEdit.DateTime = new DateTime(yearTo, 1, 1, 0, 0, 0, DateTimeKind.Local);
            }

            // Day of week options
            if (cron.DayOfWeeks != null)
            {
                var cronDaysOfWeek = cron.DayOfWeeks.ToList();
                switch (cronType)
                {
                    case CronType.Weeks:
                        foreach (var item in WeeksCheckedListBox.Items.ToList().Where(item => cronDaysOfWeek.Contains((DayOfWeekPeriodicity)(int)item.Value)))
                        {
                            item.CheckState = CheckState.Checked;
                        }

                        break;
                    case CronType.Months:
                        // Only the first weekday is used for Months and Years, because each combo
                        // holds a single choice.
                        WeeklyPeriodicityMonthComboBox.EditValue = DayOfWeek.GetName(cronDaysOfWeek.FirstOrDefault());
                        break;
                    case CronType.Years:
                        WeeklyPeriodicityYearComboBox.EditValue = DayOfWeek.GetName(cronDaysOfWeek.FirstOrDefault());
                        break;
                }
            }

            // Day Of Month options
            if (cron.DayOfMonth is { } dayOfMonthPeriodicity)
            {
                switch (cronType)
                {
                    case CronType.Months:
                        MonthlyPeriodicityMonthComboBox.EditValue = DayOfMonth.GetDayOfMonthName(dayOfMonthPeriodicity);
                        break;
                    case CronType.Years:
                        MonthlyPeriodicityYearComboBox.EditValue = DayOfMonth.GetDayOfMonthName(dayOfMonthPeriodicity);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the cron tab from cron.
        /// </summary>
        /// <param name="inputCronType">Type of the input cron.</param>
        /// <returns></returns>
        private XtraTabPage GetCronTabFromCron(CronType? inputCronType)
        {
            // Null or any type without its own tab, including Once, falls back to the Once tab.
            if (inputCronType != null)
            {
                switch (inputCronType)
                {
                    case CronType.Minutes:
                        return MinutesXtraTabPage;
                    case CronType.Hours:
                        return HoursXtraTabPage;
                    case CronType.Days:
                        return DaysXtraTabPage;
                    case CronType.Weeks:
                        return WeeksXtraTabPage;
                    case CronType.Months:
                        return MonthsXtraTabPage;
                    case CronType.Years:
                        return YearsXtraTabPage;
                }
            }

            return OnceXtraTabPage;
        }

        /// <summary>
        /// Creates the cron piece.
        /// </summary>
        /// <returns></returns>
        private string CreateCronPiece()
        {

            var selectedTabPage = FrequenceTabControl.SelectedTabPage;
            // Each {Name} placeholder is filled by whichever step knows that field. Fields still
            // unfilled at the end get the defaults in the last FormatValues call.
            var result = $"{{Seconds}} {{Minutes}} {{Hours}} {{DayOfMonth}} {{Month}} {{DayOfWeek}} {{Year}}";

            // The Minutes and Hours tabs write their own time fields, because there the interval
            // replaces the minute or hour value.
            if (FrequenceTabControl.SelectedTabPage != MinutesXtraTabPage && FrequenceTabControl.SelectedTabPage != HoursXtraTabPage)
            {
                // (Seconds)
                var formattedSeconds = FromTimeStampTimeEdit.Time.Second.ToString();
                // Minutes
                var formattedMinutes = FromTimeStampTimeEdit.Time.Minute.ToString();
                // Hours
                var formattedHours = FromTimeStampTimeEdit.Time.Hour.ToString();

                // With a To time, each time field becomes a from-to range. For example, 08:00:00
                // to 17:30:00 gives "0-0 0-30 8-17".
                if (ToCheckEdit.Checked)
                {
                    formattedSeconds = $"{formattedSeconds}-{ToTimeStampTimeEdit.Time.Second}";
                    formattedMinutes = $"{formattedMinutes}-{ToTimeStampTimeEdit.Time.Minute}";
                    formattedHours = $"{formattedHours}-{ToTimeStampTimeEdit.Time.Hour}";
                }

                result = result.FormatValues(new { Seconds = formattedSeconds, Minutes = formattedMinutes, Hours = formattedHours });
            }

            if (selectedTabPage == MinutesXtraTabPage)
            {
                result = CreateCronFromMinutes(result);
            }

            if (selectedTabPage == HoursXtraTabPage)
            {
                result = CreateCronFromHours(result);
            }

            if (selectedTabPage == DaysXtraTabPage)
            {
                result = CreateCronFromDays(result);
            }

            if (selectedTabPage == WeeksXtraTabPage)
            {
                result = CreateCronFromWeeks(result);
            }

            if (selectedTabPage == MonthsXtraTabPage)
            {
                result = CreateCronFromMonths(result);
            }

            if (selectedTabPage == YearsXtraTabPage)
            {
                result = CreateCronFromYears(result);
            }

            if (selectedTabPage == OnceXtraTabPage)
            {
                result = CreateCronFromOnce(result);
            }

            // Either the day OR the weekday must be used, one of them must always be a ?.
            result = EnsureOnlyOneDay(result);
            //Format final result
            result = result.FormatValues(new { Seconds = "*", Minutes = "*", Hours = "*", DayOfMonth = "*", Month = "*", DayOfWeek = "?", Year = "*" });
            return result;
        }

        /// <summary>
        /// Ensures the only one day.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string EnsureOnlyOneDay(string result)
        {
            // If DayOfMonth is already filled, DayOfWeek becomes "?". If only DayOfWeek is filled,
            // DayOfMonth becomes "?". If both are still open, the final defaults give "*" and "?".
            if (!result.Contains("{DayOfMonth}"))
            {
                return result.FormatValues(new { DayOfWeek = "?" });
            }

            if (!result.Contains("{DayOfWeek}"))
            {
                return result.FormatValues(new { DayOfMonth = "?" });
            }

            return result;
        }

        /// <summary>
        /// Creates the cron from minutes.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string CreateCronFromMinutes(string result)
        {
            var formattedSeconds = FromTimeStampTimeEdit.Time.Second.ToString();
            if (ToCheckEdit.Checked)
            {
                formattedSeconds = $"{formattedSeconds}-{ToTimeStampTimeEdit.Time.Second}";
            }

            result = result.FormatValues(new { DayOfMonth = "*/1", Hours = "*", Minutes = $"*/{MinutesNumericUpDown.Value}", Seconds = formattedSeconds });

            return result;
        }

        /// <summary>
        /// Creates the cron from hours.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string CreateCronFromHours(string result)
        {
            var formattedSeconds = FromTimeStampTimeEdit.Time.Second.ToString();
            var formattedMinutes = FromTimeStampTimeEdit.Time.Minute.ToString();
            if (ToCheckEdit.Checked)
            {
                formattedSeconds = $"{formattedSeconds}-{ToTimeStampTimeEdit.Time.Second}";
                formattedMinutes = $"{formattedMinutes}-{ToTimeStampTimeEdit.Time.Minute}";
            }

            result = result.FormatValues(new { DayOfMonth = "*/1", Hours = $"*/{HoursNumericUpDown.Value}", Minutes = formattedMinutes, Seconds = formattedSeconds });

            return result;
        }

        /// <summary>
        /// Creates the cron from days.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string CreateCronFromDays(string result)
        {
            string formattedDayOfMonth = "*";

            //If start date is set use the starting date
            if (StartDayDateEdit.EditValue != null)
            {
                formattedDayOfMonth = $"{StartDayDateEdit.DateTime.Day}";
            }

            //if end date is set use the ending day or the default starting day
            if (EndDayDateEdit.EditValue != null)
            {
                formattedDayOfMonth = StartDayDateEdit.EditValue != null ? StartDayDateEdit.DateTime.Day.ToString() : "1";
                formattedDayOfMonth = $"{formattedDayOfMonth}-{EndDayDateEdit.DateTime.Day}";
            }

            result = result.FormatValues(new { DayOfMonth = $"{formattedDayOfMonth}/{DaysNumericUpDown.Value}" });

            return result;
        }

        /// <summary>
        /// Creates the cron from weeks.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string CreateCronFromWeeks(string result)
        {
            // With nothing or everything checked, ShortenWeekDays returns "*". EnsureOnlyOneDay
            // then sets DayOfMonth to "?".
            var dayOfWeekList = WeeksCheckedListBox.Items.GetCheckedValues().Cast<DayOfWeekPeriodicity>();
            result = result.FormatValues(new { DayOfWeek = ShortenWeekDays(dayOfWeekList) });
            return result;
        }

        private string ShortenWeekDays(IEnumerable<DayOfWeekPeriodicity> weekDays)
        {
            if (DayOfWeek.IsEveryWeekInList(weekDays) || !weekDays.Any())
            {
                return "*";
            }

            // Days without a short name are skipped, so they add no empty comma entries.
            return weekDays.Select(days => DayOfWeek.GetShortWeekDayName(days)).Aggregate((current, next) => string.IsNullOrWhiteSpace(next) ? current : current + "," + next);
        }
        /// <summary>
        /// Creates the cron from months.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string CreateCronFromMonths(string result)
        {
            string formattedMonths = "*";
            //If start date is set use the starting date
            if (StartMonthDateEdit.EditValue != null)
            {
                formattedMonths = $"{StartMonthDateEdit.DateTime.Month}";
            }

            //if end date is set use the ending day or the default starting day
            if (EndMonthDateEdit.EditValue != null)
            {
                // As for days, a missing start month defaults to 1. For example, an end of May and
                // an interval of 2 give "1-5/2".
                formattedMonths = StartMonthDateEdit.EditValue != null ? StartMonthDateEdit.DateTime.Month.ToString() : "1";
                formattedMonths = $"{formattedMonths}-{EndMonthDateEdit.DateTime.Month}";
            }

            // A combo with no selection has SelectedIndex -1, which is cast to the enum as is.
            var dayOfWeek = CreateDayOfWeekFromPeriodicityWeekDay((DayOfWeekPeriodicity)WeeklyPeriodicityMonthComboBox.SelectedIndex, (DayOfMonthPeriodicity)MonthlyPeriodicityMonthComboBox.SelectedIndex);
            var day = CreateDayOfMonthFromPeriodicityWeekDay((DayOfWeekPeriodicity)WeeklyPeriodicityMonthComboBox.SelectedIndex, (DayOfMonthPeriodicity)MonthlyPeriodicityMonthComboBox.SelectedIndex);

            result = result.FormatValues(new { DayOfMonth = day, Month = $"{formattedMonths}/{MonthlyIntervalMonthNumericUpDown.Value}", DayOfWeek = dayOfWeek });

            return result;
        }

        /// <summary>
        /// Creates the day of month from periodicity week day.
        /// </summary>
        /// <param name="dayOfWeekPeriodicity">The day of week periodicity.</param>
        /// <param name="dayOfMonthPeriodicity">The day of month periodicity.</param>
        /// <returns></returns>
        private string CreateDayOfMonthFromPeriodicityWeekDay(DayOfWeekPeriodicity dayOfWeekPeriodicity, DayOfMonthPeriodicity dayOfMonthPeriodicity)
        {
            switch (dayOfWeekPeriodicity)
            {
                case DayOfWeekPeriodicity.Day:
                    // For Day the result is the ordinal, or "L". For WeekDay it is the ordinal
                    // with "W", or "LW". Any real weekday leaves the day of month as "?".
                    return dayOfMonthPeriodicity == DayOfMonthPeriodicity.Last ? "L" : ((int)dayOfMonthPeriodicity).ToString();
                case DayOfWeekPeriodicity.WeekDay:
                    return dayOfMonthPeriodicity == DayOfMonthPeriodicity.Last ? "LW" : $"{(int)dayOfMonthPeriodicity}W";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// Creates the day of week from periodicity week day.
        /// </summary>
        /// <param name="dayOfWeekPeriodicity">The day of week periodicity.</param>
        /// <param name="dayOfMonthPeriodicity">The day of month periodicity.</param>
        /// <returns></returns>
        private string CreateDayOfWeekFromPeriodicityWeekDay(DayOfWeekPeriodicity dayOfWeekPeriodicity, DayOfMonthPeriodicity dayOfMonthPeriodicity)
        {
            // Day and WeekDay are handled through the day-of-month field, so the weekday field
            // gets "?".
            if (dayOfWeekPeriodicity == DayOfWeekPeriodicity.Day || dayOfWeekPeriodicity == DayOfWeekPeriodicity.WeekDay)
            {
                return "?";
            }

            if (dayOfMonthPeriodicity == DayOfMonthPeriodicity.Last)
            {
                // The "L" form takes Quartz's weekday number, Sunday = 1. For example, Monday
                // (index 0) gives "2L".
                return ((int)dayOfWeekPeriodicity + 1) % 7 + 1 + "L";
            }

            var shortWeekDayName = DayOfWeek.GetShortWeekDayName(dayOfWeekPeriodicity);
            if (shortWeekDayName != null)
            {
                // This is the nth-weekday form. For example, a short name of MON and ordinal 2
                // give "MON#2".
                return $"{shortWeekDayName}#{(int)dayOfMonthPeriodicity}";
            }

            if (dayOfWeekPeriodicity == DayOfWeekPeriodicity.WeekDay)
            {
                return DayOfWeek.GetShortWeekDayName(DayOfWeekPeriodicity.Monday) + "-" + DayOfWeek.GetShortWeekDayName(DayOfWeekPeriodicity.Friday);
            }

            if (dayOfWeekPeriodicity == DayOfWeekPeriodicity.Day)
            {
                return DayOfWeek.GetShortWeekDayName(DayOfWeekPeriodicity.Monday) + "-" + DayOfWeek.GetShortWeekDayName(DayOfWeekPeriodicity.Sunday);
            }

            return "*";
        }

        /// <summary>
        /// Creates the cron from years.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string CreateCronFromYears(string result)
        {
            string formattedmonthsOfTheYear;
            var monthsOfTheYear = MonthsOfYearComboBox.Properties.GetItems().GetCheckedValues()?.Cast<int>().ToList() ?? new List<int>();
            // If all twelve months are checked the field collapses to "*". If none are checked the
            // join is empty and is replaced by "*" below.
            if (MonthOfYear.GetMonthOfYearList().Cast<int>().All(monthsOfTheYear.Contains))
            {
                formattedmonthsOfTheYear = "*";
            }
            else
            {
                formattedmonthsOfTheYear = string.Join(",", monthsOfTheYear.Distinct());
            }

            string formattedYears = "*";
            //If start date is set use the starting date
            if (StartYearDateEdit.EditValue != null)
            {
                formattedYears = $"{StartYearDateEdit.DateTime.Year}";
            }

            //if end date is set use the ending day or the default starting day
            if (EndYearDateEdit.EditValue != null)
            {
                // A missing start year falls back to "1". For example, only an end year of 2030
                // and a repeat of 1 give "1-2030/1".
                formattedYears = StartYearDateEdit.EditValue != null ? StartYearDateEdit.DateTime.Year.ToString() : "1";
                formattedYears = $"{formattedYears}-{EndYearDateEdit.DateTime.Year}";
            }

            var dayOfWeek = CreateDayOfWeekFromPeriodicityWeekDay((DayOfWeekPeriodicity)WeeklyPeriodicityYearComboBox.SelectedIndex, (DayOfMonthPeriodicity)MonthlyPeriodicityYearComboBox.SelectedIndex);
            var day = CreateDayOfMonthFromPeriodicityWeekDay((DayOfWeekPeriodicity)WeeklyPeriodicityYearComboBox.SelectedIndex, (DayOfMonthPeriodicity)MonthlyPeriodicityYearComboBox.SelectedIndex);

            result = result.FormatValues(new
            {
                DayOfMonth = day,
                Month = !string.IsNullOrWhiteSpace(formattedmonthsOfTheYear) ? formattedmonthsOfTheYear : "*",
                DayOfWeek = dayOfWeek,
                Year = $"{formattedYears}/{YearRepeatNumericUpDown.Value}"
            });

            return result;
        }

        /// <summary>
        /// Creates the cron from once.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private string CreateCronFromOnce(string result)
        {
            int formattedDay, formattedMonth, formattedYear;

            // Without a date the day, month and year placeholders stay open, and the final
            // defaults turn them into "*".
            if (OnceDateEdit.EditValue is DateTime date)
            {
                formattedDay = date.Day;
                formattedMonth = date.Month;
                formattedYear = date.Year;
            }
            else
            {
                return result;
            }

            result = result.FormatValues(new { DayOfMonth = formattedDay, Month = formattedMonth, Year = formattedYear });

            return result;
        }

        /// <summary>
        /// Sets the last position.
        /// </summary>
        private void SetLastPosition()
        {
            // Settings can be absent, for example before a user is set, so position handling is
            // then skipped.
            if (SystemData.Instance.UserSettings == null)
            {
                return;
            }

            // Only the left key is tested. The other three are read on the assumption that
            // SaveLastPosition always writes all four together.
            if (SystemData.Instance.UserSettings.HasDynamicSetting(Prefix + "left"))
            {
                // Keys are Prefix plus the field name, so forms with different Prefix values keep
                // separate positions.
                Left = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "left");
                Top = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "top");
                Width = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "width");
                Height = SystemData.Instance.UserSettings.GetDynamicSetting<int>(Prefix + "height");
            }
        }

        /// <summary>
        /// Saves the last position.
        /// </summary>
        private void SaveLastPosition()
        {
            if (SystemData.Instance.UserSettings == null)
            {
                return;
            }

            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "left", Left.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "top", Top.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "width", Width.ToString());
            SystemData.Instance.UserSettings.AddDynamicSetting(Prefix + "height", Height.ToString());
            // The position is saved on every close, whether OK or Cancel.
            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
        }

        /// <summary>
        /// Handles the Load event of the CronEditor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CronEditor_Load(object sender, EventArgs e)
        {
            SetLastPosition();
        }

        /// <summary>
        /// Handles the FormClosing event of the CronEditor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void CronEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveLastPosition();
        }

        /// <summary>
        /// Handles the Shown event of the CronEditor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CronEditor_Shown(object sender, EventArgs e)
        {
            // This runs after the saved position is applied in Load, so it acts on the restored
            // bounds.
            this.EnsureFormIsVisible(400, 600);
        }

        private void DateFml_TextChanged(object sender, EventArgs e)
        {
            ShowNextFireDate();
        }

        private void ShowNextFireDate()
        {


            try
            {
                var selectedindex = 0;
                // The radio index only feeds the calculation on the Weeks tab. Elsewhere 0 is
                // passed.
                if (FrequenceTabControl.SelectedTabPage == WeeksXtraTabPage)
                {
                    selectedindex = Convert.ToInt32(weekrg.EditValue);
                }
                var nextrun = CronUtility.GetNextFireDate(inputtext, DateFormula.Text, selectedindex);
                datelabel.Text = string.Format(Properties.Resources.GenerelSettingsUc_SetDatoLabel__0__beregnet_ud_fra_dagsdato, nextrun.ToShortDateString());
            }
            catch
            {
                datelabel.Text = Properties.Resources.GenerelSettingsUc_SetDatoLabel__ikke_gyldig_datoformel_;
            }

        }

        private void weekrg_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshCron();
        }
    }
}
