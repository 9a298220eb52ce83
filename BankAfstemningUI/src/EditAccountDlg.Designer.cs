namespace BankAfstemningUI
{
    using System.ComponentModel;
    using System.Linq;
    using DevExpress.Utils;
    using DevExpress.XtraBars.Docking2010;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.ButtonPanel;
    using DevExpress.XtraEditors.ButtonsPanelControl;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraTab;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Views.Grid;
    using BankFileParser.Extensions;
    using KonvBririZaToolbox.Db;
    using BankAfstemningUI.Utility;

    public class EditAccountDlg : Form
    {
        public static bool Execute(System.Collections.Generic.List<global::BankAfstemning.Models.BankAccount> accounts, bool editUser = true, bool editTags = true, int changeAccountType = 0, bool changeFileType =true)
        {
            EditAccountDlg dlg;
            if (accounts.Count == 1)
            {
                dlg = new EditAccountDlg(accounts[0], editUser, editTags, changeAccountType, changeFileType);
            }
            else
            {
                dlg = new EditAccountDlg(accounts, editUser, editTags, changeAccountType);
            }
            var result = dlg.ShowDialog() == DialogResult.OK;
            if (result)
            {
                dlg.OpdaterBankAccount();
            }

            return result;
        }

        private readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int?, string>> _userList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int?, string>>();
        private readonly global::BankAfstemning.Models.BankAccount _bankAccount;
        private readonly System.Collections.Generic.List<global::BankAfstemning.Models.BankAccount> _bankAccountList;
        private bool _cancel;
        private EditAccountDlg(global::BankAfstemning.Models.BankAccount account, bool editUser, bool editTags, int editType, bool changeFileType = true)
        {
            this.InitializeComponent();
            this._bankAccount = account;
            this.StartUpInit(false);
            this.navnedt.EditValue = this._bankAccount.Name;
            this.navnedt.Enabled = true;
            this.dictionarygc.Enabled = editTags;
            this.kontotagslbl.Enabled = editTags;
            this.LoadLanguages();

            if (this._bankAccount.ImportType >= 0)
            {
                if (this._bankAccount.ImportType == (int)global::BankFileParser.Enums.FileBankType.ExtendedXml)
                {
                    importtypecb.EditValue = _bankAccount.ImportTypeId;
                }
                else
                {
                    SetSelectedItem(this._bankAccount.ImportType);
                }
            }
            this.banknameedt.Text = this._bankAccount.ProviderName;
            this.ansvarligcb.EditValue = account.AnsvarligId;
            this.kontostatuscb.EditValue = account.Status;
            this.HandleEditType(editType);
            this.kontotypeedt.Text = account.Type;
            this.ansvarligcb.Enabled = editUser;
            this.memoEdit1.Text = account.Kommentar;
            this.valutachk.Checked = account.BenytValuta;
            this.cashpoolchk.Checked = account.IsCashPool;
            this.tilgaenchk.Checked = account.BenytTilGaengeligSaldo;
            this.Validerdubletterchk.Checked = account.ValiderDubletter;
            this.krditrammeedt.Text = account.KreditRamme?.ToString("n2");
            this.primopredt.EditValue = this._bankAccount.PrimoSaldoDate;
            this.primosaldoedt.Text = this._bankAccount.PrimoSaldo?.ToString("n2");
            this.cronedit.Text = account.DatoFml;
            this.oprindelsecb.EditValue = account.ReconciliationType;
            this.oprindelseimportcb.EditValue = account.ReconciliationFileBankType;
            this.cronedit.Enabled = editUser;
            this.kontostatuscb.Enabled = editUser;
            this.sprogcbe.EditValue = account.ReportLanguage;
            this.HandleManual(this.kontotypeedt.Text == "Manuel" & changeFileType);

            this.banknameedt.Visible = true;
            this.banknamelabel.Visible = true;
            this.valutachk.Enabled = editUser;
            this.cashpoolchk.Enabled = editUser;
            this.tilgaenchk.Enabled = editUser;
            this.Validerdubletterchk.Enabled = editUser;
            this.krditrammeedt.Enabled = editUser;
            this.sprogcbe.Enabled = editUser;
        }

        private EditAccountDlg(System.Collections.Generic.List<global::BankAfstemning.Models.BankAccount> accounts, bool editUser, bool editTags, int editType)
        {
            this.InitializeComponent();
            this._bankAccountList = accounts;
            this.LoadLanguages();
            this.StartUpInit(true);

            this.edit1chk.Enabled = editUser;
            this.edit6chk.Enabled = editTags;
            this.HandleEditType(editType);
            this.navnedt.Text = BankAfstemningUI.Properties.Resources.EditAccountDlg_EditAccountDlg_flere;
            this.HandleAllManual(accounts);
            this.navnedt.Enabled = false;

            this.banknameedt.Enabled = false;
            this.banknameedt.Visible = false;
            this.banknamelabel.Visible = false;
        }

        private void HandleManual(bool isManual)
        {
            this.navnedt.Enabled = isManual;
            this.importtypecb.Visible = isManual;
            this.importtypecb.Enabled = isManual;
            this.labelControl7.Visible = isManual;
            this.simpleButton2.Visible = isManual;
            this.banknameedt.Enabled = isManual;
        }

        private void StartUpInit(bool show)
        {
            this.ShowClear(show);
            this.SetBrugere();
            this.SetStatus();
            this.ShowColumns(show);
            this.ShowTags();

            foreach (global::BankFileParser.Enums.FileBankType importType in BankafstemningEnum.EnumHelper.GetValues<global::BankFileParser.Enums.FileBankType>().Distinct())
            {
                if (importType == global::BankFileParser.Enums.FileBankType.ExtendedXml)
                {
                    continue;
                }
                this.importtypecb.Properties.Items.Add(new ImageComboBoxItem(importType.GetStringValue(), (int)importType));
            }
            foreach (global::BankFileParser.Enums.FileBankType importType in BankafstemningEnum.EnumHelper.GetValues<global::BankFileParser.Enums.FileBankType>().Distinct())
            {
                if (importType == global::BankFileParser.Enums.FileBankType.InternAccount)
                {
                    continue;
                }
                this.oprindelseimportcb.Properties.Items.Add(new ImageComboBoxItem(importType.GetStringValue(), importType));
            }
            foreach (var editorType in global::BankAfstemning.Integration.XsltHandler.BankXmlXsltFormatList)
            {
                this.importtypecb.Properties.Items.Add(new ImageComboBoxItem(editorType.DisplayName, editorType.Name));
                this.oprindelseimportcb.Properties.Items.Add(new ImageComboBoxItem(editorType.DisplayName, editorType.Name));
            }
            foreach (global::BankAfstemning.Models.ReconType editorType in Enum.GetValues(typeof(global::BankAfstemning.Models.ReconType)))
            {
                var item = new ImageComboBoxItem(BankAfstemningUI.Properties.Resources.ResourceManager.GetString("EnumReconType_" + editorType.ToString())) { Value = editorType };
                this.oprindelsecb.Properties.Items.Add(item);
            }
            this.HandleManual(false);
        }
        private void HandleAllManual(System.Collections.Generic.List<global::BankAfstemning.Models.BankAccount> accounts)
        {
            var isManual = !accounts.Exists(m => !m.IsManual);
            HandleManual(isManual);
        }

        private void ShowColumns(bool show)
        {
            var opretHeader = new BankAfstemningUI.UiHelper.ColumnsCreator();
            this.dictionarygv.Columns.Clear();
            if (show)
                opretHeader.OpretFelt(this.dictionarygv, "Edit", BankAfstemningUI.Properties.Resources.EditAccountDlg_ShowColumns_Tag_edit, 50, true, true, false);

            opretHeader.OpretFelt(this.dictionarygv, "Caption", BankAfstemningUI.Properties.Resources.EditAccountDlg_ShowColumns_Tag_navn, 100);
            opretHeader.OpretFelt(this.dictionarygv, "Value", BankAfstemningUI.Properties.Resources.TagsUc_ShowColumns_Value, 100, true, true);
        }

        private static string DoFormel(string formula, global::BankAfstemning.Formel.AccountFormulaFields formelValues)
        {
            if (string.IsNullOrEmpty(formula))
            {
                return null;
            }

            try
            {
                var expression = DevExpress.Data.Filtering.CriteriaOperator.Parse(global::BankAfstemning.Formel.ColInfoHelper.ReplacePattern<global::BankAfstemning.Formel.AccountFormulaFields>(formula.Substring(4)));
                var expEvaluator = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(System.ComponentModel.TypeDescriptor.GetProperties(formelValues), expression);
                return expEvaluator.Evaluate(formelValues)?.ToString() ?? null;
            }
            catch
            {
                return null;
            }
        }

        System.Collections.Generic.List<BankAfstemningUI.DisplayClasses.TagValue> _tagValues;

        private void ShowTags()
        {
            _tagValues = new System.Collections.Generic.List<BankAfstemningUI.DisplayClasses.TagValue>();
            var data = global::BankAfstemning.Models.DsRecordTags.Instance.Load(global::BankAfstemning.SystemData.Instance.ValdafenDb);
            if (data.Any())
            {
                foreach (var dsRecordTag in data)
                {
                    var tag = new BankAfstemningUI.DisplayClasses.TagValue
                    {
                        DsRecordTagID = dsRecordTag.DsRecordTagId,
                        Caption = dsRecordTag.Title,
                        TagType = dsRecordTag.TagType
                    };

                    if (dsRecordTag.TagType == global::BankAfstemning.Models.TagType.Value)
                    {
                        if (this._bankAccount != null)
                        {
                            var kv = this._bankAccount.TagValue.FirstOrDefault(d => d.Key == dsRecordTag.DsRecordTagId);
                            tag.DsRecordTagReferenceId = kv.Key;
                            tag.Value = kv.Value;
                        }
                    }
                    else
                    {
                        if (this._bankAccount != null)
                        {
                            var extAccount = BankAfstemningUI.Cache.PersistentData.IdToExternalAccount(this._bankAccount.LinkedAccountId);
                            var values = global::BankAfstemning.Formel.FormulaHelper.AccountsToAccountFormulaFields(this._bankAccount, extAccount);
                            tag.Value = DoFormel("Fml_" + dsRecordTag.Formula, values);
                        }
                    }

                    _tagValues.Add(tag);

                }

                _tagValues = _tagValues.OrderBy(o => o.Caption).ToList();
                this.dictionarygc.DataSource = _tagValues;
                this.dictionarygc.RefreshDataSource();
            }
        }

        private void ShowClear(bool show)
        {
            this.Clear1chk.Visible = show;
            this.clear2chk.Visible = show;
            this.clear3chk.Visible = show;
            this.datonulstikchk.Visible = show;
            this.bewhaviorgc.Visible = !show;
            this.kontotypegc.Visible = !show;
            this.cashpoolchk.Visible = !show;
            this.tilgaenchk.Visible = !show;
            this.Validerdubletterchk.Visible = global::BankAfstemning.SystemData.Instance.SystemSetting.AutoMarkLevels.Any();
            this.trangc.Visible = false;

            this.trangc.CustomHeaderButtons[0].Properties.Visible = show;
            this.opfolggc.CustomHeaderButtons[0].Properties.Visible = show;
            this.reportgc.CustomHeaderButtons[0].Properties.Visible = show;
            this.bewhaviorgc.CustomHeaderButtons[0].Properties.Visible = show;

            this.edit1chk.Visible = show;
            this.edit2chk.Visible = show;
            this.edit4chk.Visible = show;
            this.edit5chk.Visible = show;
            this.edit6chk.Visible = show;
            this.SetEnabled(show);
        }

        private void SetEnabled(bool show)
        {
            // 1
            this.ansvarligcb.Enabled = this.edit1chk.Checked || !show;
            this.Clear1chk.Enabled = this.edit1chk.Checked || !show;
            // 2
            this.krditrammeedt.Enabled = this.edit2chk.Checked || !show;
            this.clear2chk.Enabled = this.edit2chk.Checked || !show;

            this.SetEnabled(this.opfolggc, show);
            this.SetEnabled(this.reportgc, show);
            this.SetEnabled(this.trangc, show);
            this.SetEnabled(this.bewhaviorgc, show);
            // 4
            this.kontostatuscb.Enabled = this.edit4chk.Checked || !show;
            // 5
            this.memoEdit1.Enabled = this.edit5chk.Checked || !show;
            this.clear3chk.Enabled = this.edit5chk.Checked || !show;
            // 6
            this.dictionarygc.Enabled = this.edit6chk.Checked || !show;
        }
        private void SetEnabled(GroupControl gc, bool show)
        {
            bool t = !show;
            if (gc.CustomHeaderButtons[0].Properties.Visible)
            {
                t = gc.CustomHeaderButtons[0].IsChecked ?? !show;
            }
            foreach (var c in gc.Controls)
            {
                ((Control)c).Enabled = t;
            }
        }

        private int _editType;
        private void HandleEditType(int editType)
        {
            _editType = editType;
            this.kontotypeedt.Enabled = editType == 1;
            this.primogc.Visible = editType == 2;
            this.manuelskiftbtn.Visible = editType == 1;
        }
        private void FillComboBox()
        {
            foreach (var userKv in _userList)
            {
                var child = new ImageComboBoxItem(userKv.Value) { Value = userKv.Key };
                this.ansvarligcb.Properties.Items.Add(child);
            }
        }

        private void SetBrugere()
        {
            var tabel = global::BankAfstemning.SystemData.Instance.UserHandler.GetValidUser();
            this.ansvarligcb.Properties.Items.Clear();
            if (tabel == null)
                return;

            this._userList.Add(new System.Collections.Generic.KeyValuePair<int?, string>(null, ""));
            foreach (System.Data.DataRow dataRow in tabel.Rows)
            {
                this._userList.Add(new System.Collections.Generic.KeyValuePair<int?, string>(dataRow.SafeGet<int?>("DsUserId"), dataRow.SafeGet<string>("brugernavn")));
            }

            foreach (var kode in BankAfstemningUI.Database.DbFunctions.GetActivekoder())
            {
                var name = string.Format(BankAfstemningUI.Properties.Resources.EditAccountDlg_SetBrugere_Adr, kode.KodeTekst);
                this._userList.Add(new System.Collections.Generic.KeyValuePair<int?, string>(-kode.KodeId, name));
            }

            this._userList.Sort(new UserComparer());
            FillComboBox();

        }

        private void SetStatus()
        {
            this.kontostatuscb.Properties.Items.Clear();
            var allready = new ImageComboBoxItem("") { Value = null };
            this.kontostatuscb.Properties.Items.Add(allready);
            foreach (global::BankAfstemning.Models.BankAccountState type in Enum.GetValues(typeof(global::BankAfstemning.Models.BankAccountState)))
            {
                var item = new ImageComboBoxItem(BankAfstemningUI.Properties.Resources.ResourceManager.GetString("EnumDisplayNames_" + type.ToString())) { Value = (int)type };
                this.kontostatuscb.Properties.Items.Add(item);
            }

        }

        private bool AnyEdits()
        {
            return edit1chk.Checked || edit2chk.Checked || trangc.CustomHeaderButtons[0].IsChecked == true || edit4chk.Checked || edit5chk.Checked || edit6chk.Checked || this._editType > 0
                || opfolggc.CustomHeaderButtons[0].IsChecked == true || reportgc.CustomHeaderButtons[0].IsChecked == true || bewhaviorgc.CustomHeaderButtons[0].IsChecked == true;
        }

        private void UpdateTags1(BankAfstemning.Models.BankAccount bankAccount)
        {
            try
            {
                using (var connection = new System.Data.SqlClient.SqlConnection(BankAfstemning.SystemData.Instance.ValdafenDb.Connectionstring))
                {
                    connection.Open();
                    try
                    {
                        foreach (BankAfstemningUI.DisplayClasses.TagValue tagValue in _tagValues)
                        {
                            if (tagValue.TagType == global::BankAfstemning.Models.TagType.Value)
                            {
                                if (tagValue.Edit)
                                {
                                    var sb = new System.Text.StringBuilder();
                                    sb.AppendLine("delete from DsRecordTagReference where Tabelnavn = 'DSBANKACCOUNT' and recordid = @recordId and DsRecordTagID = @tagId");
                                    var hasValue = !string.IsNullOrWhiteSpace(tagValue.Value);
                                    if (hasValue)
                                    {
                                        sb.AppendLine("insert into DsRecordTagReference (dsRecordTagID, Tabelnavn, recordid, value) values(@tagId,'DSBANKACCOUNT',@recordId, @value)");
                                    }
                                    using (var cmd = BankAfstemning.BaSqlCommand.GetSqlCommand(sb.ToString(), connection))
                                    {
                                        cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@recordId", bankAccount.AccountId));
                                        cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@tagId", tagValue.DsRecordTagID));
                                        if (hasValue)
                                        {
                                            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@value", tagValue.Value));
                                        }
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                throw;
            }
        }

        private void UpdateTags(BankAfstemning.Models.BankAccount bankAccount)
        {
            try
            {
                using (var connection = new System.Data.SqlClient.SqlConnection(BankAfstemning.SystemData.Instance.ValdafenDb.Connectionstring))
                {
                    connection.Open();
                    try
                    {
                        var sb = new System.Text.StringBuilder();
                        sb.AppendLine("delete from DsRecordTagReference where Tabelnavn = 'DSBANKACCOUNT' and recordid = @recordId");
                        using (var cmd = BankAfstemning.BaSqlCommand.GetSqlCommand(sb.ToString(), connection))
                        {
                            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@recordId", bankAccount.AccountId));
                            cmd.ExecuteNonQuery();
                        }

                        sb = new System.Text.StringBuilder();
                        var parameters = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>();
                        foreach (BankAfstemningUI.DisplayClasses.TagValue tagValue in _tagValues)
                        {
                            if (tagValue.TagType == global::BankAfstemning.Models.TagType.Value)
                            {
                                if (!string.IsNullOrWhiteSpace(tagValue.Value))
                                {
                                    var n = parameters.Count;
                                    sb.AppendLine($"insert into DsRecordTagReference (dsRecordTagID, Tabelnavn, recordid, value) values(@tagId{n},'DSBANKACCOUNT',@recordId, @value{n})");
                                    parameters.Add(new System.Data.SqlClient.SqlParameter($"@tagId{n}", tagValue.DsRecordTagID));
                                    parameters.Add(new System.Data.SqlClient.SqlParameter($"@value{n}", tagValue.Value));
                                }
                            }
                        }


                        if (sb.Length > 0)
                        {
                            using (var cmd = BankAfstemning.BaSqlCommand.GetSqlCommand(sb.ToString(), connection))
                            {
                                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@recordId", bankAccount.AccountId));
                                cmd.Parameters.AddRange(parameters.ToArray());
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                throw;
            }

        }

        public void OpdaterBankAccount()
        {
            if (this._bankAccount != null)
            {
                this.OpdaterBankAccount(this._bankAccount, false);
                UpdateTags(this._bankAccount);
            }
            else
            {
                if (this.AnyEdits())
                {
                    foreach (var bankAccount in this._bankAccountList)
                    {
                        this.OpdaterBankAccount(bankAccount, true);
                        if (this.edit6chk.Checked)
                        {
                            UpdateTags1(bankAccount);
                        }
                    }
                }
            }
        }

        public void OpdaterBankAccount(global::BankAfstemning.Models.BankAccount bankAccount, bool validateFields)
        {
            try
            {
                using (var connection = new System.Data.SqlClient.SqlConnection(BankAfstemning.SystemData.Instance.ValdafenDb.Connectionstring))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendLine("update dsbankaccount");
                    sb.AppendLine("Set");
                    if (validateFields)
                    {
                        if (!this.BuildEditSql(sb))
                        {
                            return;
                        }
                    }
                    else
                    {
                        this.AddAllEditSql(sb);

                    }

                    sb.AppendLine("where DsbankaccountId = @dsbankaccountId");
                    connection.Open();

                    using (var cmd = BankAfstemning.BaSqlCommand.GetSqlCommand(sb.ToString(), connection))
                    {
                        if (validateFields)
                        {
                            this.AddEditParams(cmd);
                        }
                        else
                        {
                            this.AddFullParams(cmd);
                        }

                        cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@dsbankaccountId", bankAccount.AccountId));
                        cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AccountImportSetup", bankAccount.AccountImport == null ? Convert.DBNull : bankAccount.AccountImport.GetAsXml()));

                        cmd.ExecuteNonQuery();
                    }

                    connection.Close();

                    if (!validateFields || (this.edit1chk.Checked && (this.Clear1chk.Checked || !string.IsNullOrWhiteSpace(this.ansvarligcb.EditValue?.ToString()))))
                    {
                        if (this.ansvarligcb.EditValue == null || (validateFields && this.Clear1chk.Checked))
                        {
                            bankAccount.AnsvarligId = null;
                        }
                        else
                        {
                            bankAccount.AnsvarligId = Convert.ToInt32(this.ansvarligcb.EditValue);
                        }
                    }

                    if (!validateFields || (this.kontotypeedt.Enabled && !string.IsNullOrWhiteSpace(this.kontotypeedt.Text)))
                    {
                        bankAccount.Type = this.kontotypeedt.Text;
                    }
                    if (!validateFields || (this.edit5chk.Checked && (this.clear3chk.Checked || !string.IsNullOrWhiteSpace(this.memoEdit1.Text))))
                    {
                        bankAccount.Kommentar = validateFields && this.clear3chk.Checked ? null : this.memoEdit1.Text;
                    }
                    if (!validateFields)
                    {
                        bankAccount.BenytValuta = this.valutachk.Checked;
                        bankAccount.IsCashPool = this.cashpoolchk.Checked;
                        bankAccount.BenytTilGaengeligSaldo = this.tilgaenchk.Checked;
                    }
                    if (!validateFields || bewhaviorgc.CustomHeaderButtons[0].IsChecked == true)
                    {
                        bankAccount.ValiderDubletter = this.Validerdubletterchk.Checked;
                    }

                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        private void AddAllEditSql(System.Text.StringBuilder sb)
        {
            sb.AppendLine(" AnsvarligId = @id");
            sb.AppendLine(",Status = @status");
            sb.AppendLine(",UseValuta = @benytvaluta");
            sb.AppendLine(",IsCashPool = @cashpool");
            sb.AppendLine(",BenytTilGaengeligSaldo = @benytTilGaengeligSaldo");
            sb.AppendLine(",ValiderDubletter = @validerDubletter");
            sb.AppendLine(",PrimoSaldo = @primoSaldo" + ",");
            sb.AppendLine(" PrimoSaldoDate = @primoSaldoDate, ");
            sb.AppendLine(" Kommentar = @kommentar");
            sb.AppendLine(",KreditRamme = @kreditRamme");
            sb.AppendLine(",ReportLanguage = @reportLanguage");
            sb.AppendLine(",DatoFml = @datofml");
            sb.AppendLine(",Type = @kontotype");
            sb.AppendLine(",Name = @name");
            sb.AppendLine(",ProviderId = @providername");
            sb.AppendLine(",ProviderName = @providername");
            sb.AppendLine(",ImportType = @ImportType");
            sb.AppendLine(",ImportTypeId = @ImportTypeId");
            sb.AppendLine(",AccountImportSetup = @AccountImportSetup");
            sb.AppendLine(",ReconciliationType = @reconciliationType");
            sb.AppendLine(",ReconciliationFileBankType = @reconciliationFileBankType");
        }

        private void AddFullParams(System.Data.SqlClient.SqlCommand cmd)
        {
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", this.ansvarligcb.EditValue == null ? Convert.DBNull : Convert.ToInt32(this.ansvarligcb.EditValue)));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@status", this.kontostatuscb.EditValue == null ? Convert.DBNull : Convert.ToInt32(this.kontostatuscb.EditValue)));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kommentar", string.IsNullOrWhiteSpace(this.memoEdit1.Text) ? Convert.DBNull : this.memoEdit1.Text));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kreditRamme", string.IsNullOrWhiteSpace(this.krditrammeedt.Text) ? Convert.DBNull : Convert.ToDecimal(this.krditrammeedt.Text)));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@reportLanguage", string.IsNullOrWhiteSpace(this.sprogcbe.EditValue?.ToString()) ? Convert.DBNull : this.sprogcbe.EditValue?.ToString()));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@benytvaluta", this.valutachk.Checked ? 1 : 0));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@cashpool", this.cashpoolchk.Checked ? 1 : 0));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@datofml", string.IsNullOrWhiteSpace(this.cronedit.Text) ? Convert.DBNull : this.cronedit.Text));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@benytTilGaengeligSaldo", this.tilgaenchk.Checked ? 1 : 0));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@validerDubletter", this.Validerdubletterchk.Checked ? 1 : 0));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kontotype", string.IsNullOrWhiteSpace(this.kontotypeedt.Text) ? Convert.DBNull : this.kontotypeedt.Text));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@primoSaldo", string.IsNullOrWhiteSpace(this.primosaldoedt.Text) ? Convert.DBNull : Convert.ToDecimal(this.primosaldoedt.Text)));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@primoSaldoDate", string.IsNullOrWhiteSpace(this.primopredt.Text) ? Convert.DBNull : Convert.ToDateTime(this.primopredt.Text)));

            int importType = this.GetSelectedItem();
            if (this.importtypecb.SelectedItem == null)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importType", (object)this._bankAccount.ImportType ?? Convert.DBNull));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importTypeId", (object)this._bankAccount.ImportTypeId ?? Convert.DBNull));
            }
            else if (importType < 0)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importType", global::BankFileParser.Enums.FileBankType.ExtendedXml));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importTypeId", this.importtypecb.EditValue.ToString()));
            }
            else
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importType", importType));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importTypeId", ""));
            }
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@reconciliationType", this.oprindelsecb.EditValue ?? Convert.DBNull));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@reconciliationFileBankType", this.oprindelseimportcb.EditValue ?? Convert.DBNull));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", this.navnedt.Text));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@providername", this.banknameedt.Text));
        }

        private int GetSelectedItem()
        {
            try
            {
                var item = this.importtypecb.SelectedItem as ImageComboBoxItem;
                return item.ImageIndex;
            }
            catch
            {
                return 0;
            }
        }
        private void SetSelectedItem(int index)
        {
            foreach (ImageComboBoxItem item in this.importtypecb.Properties.Items)
            {
                if (item.ImageIndex == index)
                {
                    this.importtypecb.SelectedItem = item;
                }
            }

        }
        private void AddEditParams(System.Data.SqlClient.SqlCommand cmd)
        {
            if (this.Clear1chk.Checked)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", Convert.DBNull));
            }
            else if (!string.IsNullOrWhiteSpace(this.ansvarligcb.EditValue?.ToString()))
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@id", this.ansvarligcb.EditValue == null ? Convert.DBNull : Convert.ToInt32(this.ansvarligcb.EditValue)));
            }

            if (!string.IsNullOrWhiteSpace(this.kontostatuscb.EditValue?.ToString()))
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@status", this.kontostatuscb.EditValue == null ? Convert.DBNull : Convert.ToInt32(this.kontostatuscb.EditValue)));
            }

            if (this.clear3chk.Checked)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kommentar", Convert.DBNull));
            }
            else if (!string.IsNullOrWhiteSpace(this.memoEdit1.Text))
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kommentar", string.IsNullOrWhiteSpace(this.memoEdit1.Text) ? Convert.DBNull : this.memoEdit1.Text));
            }

            if (this.datonulstikchk.Checked)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@datofml", Convert.DBNull));
            }
            else if (!string.IsNullOrWhiteSpace(this.cronedit.Text))
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@datofml", string.IsNullOrWhiteSpace(this.cronedit.Text) ? Convert.DBNull : this.cronedit.Text));
            }

            if (this.clear2chk.Checked)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kreditRamme", Convert.DBNull));
            }
            else if (!string.IsNullOrWhiteSpace(this.krditrammeedt.Text))
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kreditRamme", string.IsNullOrWhiteSpace(this.krditrammeedt.Text) ? Convert.DBNull : Convert.ToDecimal(this.krditrammeedt.Text)));
            }

            if (bewhaviorgc.CustomHeaderButtons[0].IsChecked == true)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@validerDubletter", this.Validerdubletterchk.Checked ? 1 : 0));
            }

            if (!string.IsNullOrWhiteSpace(this.sprogcbe.Text))
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@reportLanguage", string.IsNullOrWhiteSpace(this.sprogcbe.EditValue?.ToString()) ? Convert.DBNull : this.sprogcbe.EditValue?.ToString()));
            }

            if (!string.IsNullOrWhiteSpace(this.kontotypeedt.EditValue?.ToString()))
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@kontotype", this.kontotypeedt.EditValue == null ? Convert.DBNull : this.kontotypeedt.EditValue?.ToString()));
            }

            if (this.navnedt.Enabled)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@name", this.navnedt.Text));
            }

            if (this.banknameedt.Enabled)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@providername", this.banknameedt.Text));
            }

            if (this.importtypecb.Enabled)
            {
                int importType = this.GetSelectedItem();
                if (importType < 0)
                {
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importType", global::BankFileParser.Enums.FileBankType.ExtendedXml));
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importTypeId", this.importtypecb.EditValue.ToString()));
                }
                else
                {
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importType", importType));
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@importTypeId", ""));
                }
            }
            if (trangc.Visible == true)
            {
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@reconciliationType", this.oprindelsecb.EditValue));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@reconciliationFileBankType", this.oprindelseimportcb.EditValue));
            }
        }

        private bool BuildEditSql(System.Text.StringBuilder sb)
        {
            bool added = false;
            if (edit1chk.Checked)
            {
                if (!string.IsNullOrWhiteSpace(ansvarligcb.EditValue?.ToString()) || Clear1chk.Checked)
                {
                    sb.AppendLine(" AnsvarligId = @id");
                    added = true;
                }
            }
            if (edit4chk.Checked)
            {
                if (!string.IsNullOrWhiteSpace(kontostatuscb.EditValue?.ToString()))
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine(" Status = @status");
                    added = true;
                }
            }
            if (edit5chk.Checked)
            {
                if (!string.IsNullOrWhiteSpace(this.memoEdit1.Text) || this.clear3chk.Checked)
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine("Kommentar = @kommentar");
                    added = true;
                }
            }
            if (opfolggc.CustomHeaderButtons[0].IsChecked == true)
            {
                if (!string.IsNullOrWhiteSpace(this.cronedit.Text) || this.datonulstikchk.Checked)
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine("DatoFml = @datofml");
                    added = true;
                }
            }
            if (edit2chk.Checked)
            {
                if (!string.IsNullOrWhiteSpace(krditrammeedt.Text) || clear2chk.Checked)
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine("KreditRamme = @kreditRamme");
                    added = true;
                }
            }
            if (reportgc.CustomHeaderButtons[0].IsChecked == true)
            {
                if (!string.IsNullOrWhiteSpace(this.sprogcbe.Text))
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine("ReportLanguage = @reportLanguage");
                    added = true;
                }
            }
            if (this.kontotypeedt.Enabled)
            {
                if (!string.IsNullOrWhiteSpace(kontotypeedt.Text))
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine("Type = @kontotype");
                    added = true;
                }
            }
            if (bewhaviorgc.CustomHeaderButtons[0].IsChecked == true)
            {
                if (added)
                    sb.AppendLine(", ");
                sb.AppendLine("ValiderDubletter = @validerDubletter");
                added = true;
            }

            if (this.navnedt.Enabled)
            {
                if (!string.IsNullOrWhiteSpace(navnedt.Text))
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine("Name = @name");
                    added = true;
                }
            }
            if (this.importtypecb.Enabled)
            {
                if (!string.IsNullOrWhiteSpace(importtypecb.Text))
                {
                    if (added)
                        sb.AppendLine(", ");
                    sb.AppendLine("ImportType = @importType");
                    sb.AppendLine(",ImportTypeId = @ImportTypeId");
                    added = true;
                }
            }
            if (this.trangc.Visible)
            {
                if (added)
                    sb.AppendLine(", ");
                sb.AppendLine("ReconciliationType = @reconciliationType");
                sb.AppendLine(",ReconciliationFileBankType = @reconciliationFileBankType");
            }
            return added;
        }

        private void textEdit1_DoubleClick(object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.kontotypeedt.Text))
            {
                this.kontotypeedt.Text = "Manuel";
            }

            this.HandleManual(this.kontotypeedt.Text.Equals("Manuel"));
        }

        private bool CanClose()
        {
            bool ok1 = true;
            if (string.IsNullOrWhiteSpace(this.kontotypeedt.Text) && !this.Clear1chk.Visible)
            {
                SetStatusInfo(BankAfstemningUI.Properties.Resources.EditAccountDlg_CanClose_Kontotype);
                ok1 = false;
            }
            else
            {
                if (this.kontotypeedt.Text == "Manuel")
                {
                    if (this.importtypecb.EditValue == null)
                    {
                        SetStatusInfo(BankAfstemningUI.Properties.Resources.EditAccountDlg_CanClose_Importtype);
                        ok1 = false;
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(this.navnedt.Text))
                    {
                        SetStatusInfo(BankAfstemningUI.Properties.Resources.EditAccountDlg_CanClose_Navn);
                        ok1 = false;
                    }
                }
            }

            return ok1;
        }

        private void EditAccountDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_cancel)
                e.Cancel = !CanClose();

            this.SaveLastPosition();
        }

        private void multilineButtonEdit1_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var frm = new BankAfstemningUI.Cron.CronEditor(cronedit.EditValue?.ToString() ?? string.Empty);
            var remove = new System.Collections.Generic.List<global::BankAfstemning.Cron.CronType>() { global::BankAfstemning.Cron.CronType.identifier, global::BankAfstemning.Cron.CronType.Time, global::BankAfstemning.Cron.CronType.webheader, global::BankAfstemning.Cron.CronType.ftpheader };
            frm.SetVisibleTabs(BankafstemningEnum.EnumHelper.GetValues<global::BankAfstemning.Cron.CronType>().Except(remove).ToList(), false);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                cronedit.EditValue = frm.CronString;
            }
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            if (this.kontotypeedt.Text.Equals("Manuel"))
            {
                this.kontotypeedt.Text = "Account";
            }
            else
            {
                this.kontotypeedt.Text = "Manuel";
            }

            this.HandleManual(this.kontotypeedt.Text.Equals("Manuel"));
        }

        private void cronedit_EditValueChanged(object sender, EventArgs e)
        {
            this.datoresultlbl.Text = string.Empty;
            var val = cronedit.Text;
            if (!string.IsNullOrEmpty(val))
            {
                try
                {
                    var d = global::BankAfstemning.Cron.CronUtility.GetNextFireDate(val);
                    this.datoresultlbl.Text = string.Format(BankAfstemningUI.Properties.Resources.GenerelSettingsUc_SetDatoLabel__0__beregnet_ud_fra_dagsdato, d.ToShortDateString());
                }
                catch
                {
                    this.datoresultlbl.Text = BankAfstemningUI.Properties.Resources.GenerelSettingsUc_SetDatoLabel__ikke_gyldig_datoformel_ ;
                }
            }
        }

        private void okbtn_Click(object sender, EventArgs e)
        {
            dictionarygv.PostEditor();
        }

        private void SetLastPosition()
        {
            if (global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountLeft > 0)
            {
                this.Left = global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountLeft;
                this.Top = global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountTop;
                this.Width = global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountWidth;
                this.Height = global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountHeight;

            }
        }
        private void SaveLastPosition()
        {
            global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountLeft = this.Left;
            global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountTop = this.Top;
            global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountWidth = this.Width;
            global::BankAfstemning.SystemData.Instance.UserSettings.EditAccountHeight = this.Height;
            global::BankAfstemning.SystemData.Instance.UserSettings.Save(global::BankAfstemning.SystemData.Instance.ValdafenDb, global::BankAfstemning.SystemData.Instance.ActiveUser);
        }
        private void EditAccountDlg_Shown(object sender, EventArgs e)
        {
            this.EnsureFormIsVisible( 675, 560);
        }
        private void EditAccountDlg_Load(object sender, EventArgs e)
        {
            this.SetLastPosition();
        }

        private void simpleButton2_Click_1(object sender, EventArgs e)
        {
            this.FindFileType(importtypecb);
        }

        private void FindFileType(ImageComboBoxEdit fileEdit)
        {
            try
            {
                int fileType;
                if (int.TryParse(this.importtypecb.Text, out fileType) && fileType == (int)global::BankFileParser.Enums.FileBankType.InternAccount)
                {
                    global::BankAfstemningUI.Components.UcDialog dlg = new global::BankAfstemningUI.Components.UcDialog(null, true) { Text = BankAfstemningUI.Properties.Resources.MainForm_Choosefinance, FormBorderStyle = FormBorderStyle.Sizable, StartPosition = FormStartPosition.CenterParent, Prefix = "FinansKonto" };
                    var uc = new BankAfstemningUI.Components.FinanceAccountUc();
                    dlg.Height = uc.Height + dlg.HeightMargin;
                    dlg.Width = uc.Width + dlg.WidthMargin;
                    uc.Dock = DockStyle.Fill;
                    dlg.Controls.Add(uc);
                    uc.BringToFront();
                    if (this._bankAccount.AccountImport != null)
                    {
                        uc.FinselskabNr = this._bankAccount.AccountImport.FinselskabNr;
                        uc.Art = this._bankAccount.AccountImport.Art;
                        uc.InvertAmount = this._bankAccount.AccountImport.InvertAmount;
                    }
                    var ok = dlg.ShowDialog() == DialogResult.OK;
                    if (ok)
                    {
                        if (uc.FinselskabNr.HasValue && uc.Art != null)
                        {
                            this._bankAccount.AccountImport = new global::BankAfstemning.Models.AccountImportSetup() { FinselskabNr = uc.FinselskabNr.Value, Art = uc.Art, InvertAmount = uc.InvertAmount };
                        }
                    }
                }
                else
                {
                    this.openFileDialog1.Title = BankAfstemningUI.Properties.Resources.MainForm_importbankfilbtn_ItemClick_Vaelg_bankfil___;
                    if (this.openFileDialog1.ShowDialog() != DialogResult.OK)
                        return;

                    var fileName = this.openFileDialog1.FileName;

                    if (global::BankAfstemning.Utility.XmlXslImportTypeHelper.IsXmlFileFormat(fileName))
                    {
                        fileEdit.EditValue = global::BankAfstemning.Utility.XmlXslImportTypeHelper.GetXmlFileFormatName(fileName);
                    }
                    else
                    {
                        global::BankFileParser.FindBankType findBankType = new global::BankFileParser.FindBankType();
                        findBankType.Parse(fileName);
                        if (fileEdit == this.importtypecb)
                            SetSelectedItem((int)findBankType.BankTypeType);
                        else
                            fileEdit.EditValue = findBankType.BankTypeType;
                    }
                }
            }
            catch (System.Exception ex)
            {
                KonvUiToolbox.Dialogs.ErrorBox(ex.Message, BankAfstemningUI.Properties.Resources.CreateManualAccountDlg_simpleButton2_Click_Der_opstod_en_fejl);
            }
        }

        private void simpleButton3_Click(object sender, EventArgs e)
        {
            FindFileType(this.oprindelseimportcb);
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            _cancel = true;
        }

        private void SetStatusInfo(string info)
        {
            this.infolbl.Text = info;
        }

        private void dictionarygv_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var view = sender as GridView;
            if (view == null)
                return;
            var selectedRows = view.GetSelectedRows();
            if (selectedRows.Length != 1)
            {
                e.Cancel = true;
            }
            var tagValue = view.GetRow(selectedRows[0]) as BankAfstemningUI.DisplayClasses.TagValue;
            if (tagValue != null && tagValue.TagType != global::BankAfstemning.Models.TagType.Value)
            {
                e.Cancel = true;
            }

        }

        private void dictionarygv_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if (view == null)
                return;
            var tagValue = (BankAfstemningUI.DisplayClasses.TagValue)view.GetRow(e.RowHandle);

            if (tagValue != null && tagValue.TagType != global::BankAfstemning.Models.TagType.Value)
            {
                e.Appearance.BackColor = BankAfstemningUI.UiHelper.ColorHelper.TranslateColor(SystemColors.ButtonFace);
                e.Appearance.ForeColor = BankAfstemningUI.UiHelper.ColorHelper.TranslateColor(System.Drawing.Color.Black);
            }
        }

        private void LoadLanguages()
        {
            foreach (var val in global::BankAfstemning.SystemSettings.Languages)
            {
                this.sprogcbe.Properties.Items.Add(new ImageComboBoxItem(val.Value) { Value = val.Key });
            }
        }

        private void importtypecb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.importtypecb.EditValue?.ToString()))
            {
                int t;
                if (int.TryParse(this.importtypecb.EditValue.ToString(), out t))
                {
                    if (t == (int)global::BankFileParser.Enums.FileBankType.InternAccount)
                    {
                        this.simpleButton2.Text = BankAfstemningUI.Properties.Resources.EditAccountDlg_importtypecb_SelectedIndexChanged_Intern_konto;
                        if (this._bankAccount?.AccountImport != null)
                        {
                            this.simpleButton2.ToolTip = string.Format(BankAfstemningUI.Properties.Resources.EditAccountDlg_importtype_setup,  this._bankAccount.AccountImport.FinselskabNr,  this._bankAccount.AccountImport.Art, this._bankAccount.AccountImport.InvertAmount ? BankAfstemningUI.Properties.Resources.EditAccountDlg_importtypecb_SelectedIndexChanged_Ja : BankAfstemningUI.Properties.Resources.EditAccountDlg_importtypecb_SelectedIndexChanged_Nej);
                        }
                    }
                    else
                    {
                        this.simpleButton2.ToolTip = "";
                    }
                }
                else
                {
                    this.simpleButton2.ToolTip = "";
                }
            }
            else
            {
                this.simpleButton2.ToolTip = "";
            }
        }

        private void oprindelsecb_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.oprindelsecb.EditValue?.ToString()))
            {
                var val = Convert.ToInt32(this.oprindelsecb.EditValue);
                this.oprindelseimportcb.Visible = val == (int)global::BankAfstemning.Models.ReconType.File;
                this.simpleButton3.Visible = val == (int)global::BankAfstemning.Models.ReconType.File;
                this.labelControl10.Visible = val == (int)global::BankAfstemning.Models.ReconType.File;
            }
        }

        private void groupControl2_CustomButtonChecked(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            SetEnabled(true);
        }

        private void groupControl2_CustomButtonUnchecked(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            SetEnabled(true);
        }

        private void edit1chk_CheckedChanged(object sender, EventArgs e)
        {
            SetEnabled(true);
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditAccountDlg));
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions2 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions3 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions4 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.infolbl = new DevExpress.XtraEditors.LabelControl();
            this.okbtn = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.primosaldoedt = new DevExpress.XtraEditors.TextEdit();
            this.primosaldolbl = new DevExpress.XtraEditors.LabelControl();
            this.primopredt = new DevExpress.XtraEditors.DateEdit();
            this.primoprlbl = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.sprogcbe = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.kontotagslbl = new DevExpress.XtraEditors.LabelControl();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.edit6chk = new DevExpress.XtraEditors.CheckEdit();
            this.ansvarligcb = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.dictionarygc = new DevExpress.XtraGrid.GridControl();
            this.dictionarygv = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.banknameedt = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.banknamelabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.krditrammeedt = new DevExpress.XtraEditors.TextEdit();
            this.Clear1chk = new DevExpress.XtraEditors.CheckEdit();
            this.clear2chk = new DevExpress.XtraEditors.CheckEdit();
            this.clear3chk = new DevExpress.XtraEditors.CheckEdit();
            this.kontostatuscb = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.edit5chk = new DevExpress.XtraEditors.CheckEdit();
            this.edit4chk = new DevExpress.XtraEditors.CheckEdit();
            this.edit2chk = new DevExpress.XtraEditors.CheckEdit();
            this.edit1chk = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.navnedt = new DevExpress.XtraEditors.TextEdit();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.primogc = new DevExpress.XtraEditors.GroupControl();
            this.reportgc = new DevExpress.XtraEditors.GroupControl();
            this.kontotypegc = new DevExpress.XtraEditors.GroupControl();
            this.kontotypeedt = new DevExpress.XtraEditors.TextEdit();
            this.manuelskiftbtn = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl42 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.importtypecb = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.bewhaviorgc = new DevExpress.XtraEditors.GroupControl();
            this.Validerdubletterchk = new DevExpress.XtraEditors.CheckEdit();
            this.valutachk = new DevExpress.XtraEditors.CheckEdit();
            this.cashpoolchk = new DevExpress.XtraEditors.CheckEdit();
            this.tilgaenchk = new DevExpress.XtraEditors.CheckEdit();
            this.opfolggc = new DevExpress.XtraEditors.GroupControl();
            this.cronedit = new BankAfstemningUI.Components.MultilineButtonEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.datoresultlbl = new DevExpress.XtraEditors.LabelControl();
            this.datonulstikchk = new DevExpress.XtraEditors.CheckEdit();
            this.trangc = new DevExpress.XtraEditors.GroupControl();
            this.oprindelseimportcb = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.oprindelsecb = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.primosaldoedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.primopredt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.primopredt.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sprogcbe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit6chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ansvarligcb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dictionarygc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dictionarygv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.banknameedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.krditrammeedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Clear1chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clear2chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clear3chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontostatuscb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit5chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit4chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit2chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit1chk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).BeginInit();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.primogc)).BeginInit();
            this.primogc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reportgc)).BeginInit();
            this.reportgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontotypegc)).BeginInit();
            this.kontotypegc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontotypeedt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.importtypecb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bewhaviorgc)).BeginInit();
            this.bewhaviorgc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Validerdubletterchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valutachk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cashpoolchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilgaenchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opfolggc)).BeginInit();
            this.opfolggc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cronedit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datonulstikchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trangc)).BeginInit();
            this.trangc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oprindelseimportcb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.oprindelsecb.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.infolbl);
            this.panelControl1.Controls.Add(this.okbtn);
            this.panelControl1.Controls.Add(this.simpleButton1);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // infolbl
            // 
            resources.ApplyResources(this.infolbl, "infolbl");
            this.infolbl.Name = "infolbl";
            // 
            // okbtn
            // 
            resources.ApplyResources(this.okbtn, "okbtn");
            this.okbtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okbtn.Name = "okbtn";
            this.okbtn.Click += new System.EventHandler(this.okbtn_Click);
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // primosaldoedt
            // 
            resources.ApplyResources(this.primosaldoedt, "primosaldoedt");
            this.primosaldoedt.Name = "primosaldoedt";
            this.primosaldoedt.Properties.DisplayFormat.FormatString = "n2";
            this.primosaldoedt.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.primosaldoedt.Properties.EditFormat.FormatString = "n2";
            this.primosaldoedt.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // primosaldolbl
            // 
            resources.ApplyResources(this.primosaldolbl, "primosaldolbl");
            this.primosaldolbl.Name = "primosaldolbl";
            // 
            // primopredt
            // 
            resources.ApplyResources(this.primopredt, "primopredt");
            this.primopredt.Name = "primopredt";
            this.primopredt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("primopredt.Properties.Buttons"))))});
            this.primopredt.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("primopredt.Properties.CalendarTimeProperties.Buttons"))))});
            // 
            // primoprlbl
            // 
            resources.ApplyResources(this.primoprlbl, "primoprlbl");
            this.primoprlbl.Name = "primoprlbl";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // sprogcbe
            // 
            resources.ApplyResources(this.sprogcbe, "sprogcbe");
            this.sprogcbe.Name = "sprogcbe";
            this.sprogcbe.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("sprogcbe.Properties.Buttons"))))});
            // 
            // panelControl2
            // 
            this.panelControl2.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.panelControl2.Appearance.Options.UseBackColor = true;
            this.panelControl2.Controls.Add(this.xtraTabControl1);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.kontotagslbl);
            this.xtraTabPage1.Controls.Add(this.memoEdit1);
            this.xtraTabPage1.Controls.Add(this.edit6chk);
            this.xtraTabPage1.Controls.Add(this.ansvarligcb);
            this.xtraTabPage1.Controls.Add(this.dictionarygc);
            this.xtraTabPage1.Controls.Add(this.banknameedt);
            this.xtraTabPage1.Controls.Add(this.labelControl2);
            this.xtraTabPage1.Controls.Add(this.banknamelabel);
            this.xtraTabPage1.Controls.Add(this.labelControl1);
            this.xtraTabPage1.Controls.Add(this.labelControl3);
            this.xtraTabPage1.Controls.Add(this.krditrammeedt);
            this.xtraTabPage1.Controls.Add(this.Clear1chk);
            this.xtraTabPage1.Controls.Add(this.clear2chk);
            this.xtraTabPage1.Controls.Add(this.clear3chk);
            this.xtraTabPage1.Controls.Add(this.kontostatuscb);
            this.xtraTabPage1.Controls.Add(this.labelControl4);
            this.xtraTabPage1.Controls.Add(this.edit5chk);
            this.xtraTabPage1.Controls.Add(this.edit4chk);
            this.xtraTabPage1.Controls.Add(this.edit2chk);
            this.xtraTabPage1.Controls.Add(this.edit1chk);
            this.xtraTabPage1.Controls.Add(this.labelControl6);
            this.xtraTabPage1.Controls.Add(this.navnedt);
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            this.xtraTabPage1.Name = "xtraTabPage1";
            // 
            // kontotagslbl
            // 
            resources.ApplyResources(this.kontotagslbl, "kontotagslbl");
            this.kontotagslbl.Name = "kontotagslbl";
            // 
            // memoEdit1
            // 
            resources.ApplyResources(this.memoEdit1, "memoEdit1");
            this.memoEdit1.Name = "memoEdit1";
            // 
            // edit6chk
            // 
            resources.ApplyResources(this.edit6chk, "edit6chk");
            this.edit6chk.Name = "edit6chk";
            this.edit6chk.Properties.Caption = resources.GetString("edit6chk.Properties.Caption");
            this.edit6chk.Tag = "1";
            this.edit6chk.CheckedChanged += new System.EventHandler(this.edit1chk_CheckedChanged);
            // 
            // ansvarligcb
            // 
            resources.ApplyResources(this.ansvarligcb, "ansvarligcb");
            this.ansvarligcb.Name = "ansvarligcb";
            this.ansvarligcb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ansvarligcb.Properties.Buttons"))))});
            // 
            // dictionarygc
            // 
            resources.ApplyResources(this.dictionarygc, "dictionarygc");
            this.dictionarygc.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("dictionarygc.EmbeddedNavigator.Margin")));
            this.dictionarygc.MainView = this.dictionarygv;
            this.dictionarygc.Name = "dictionarygc";
            this.dictionarygc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dictionarygv});
            // 
            // dictionarygv
            // 
            this.dictionarygv.DetailHeight = 538;
            this.dictionarygv.GridControl = this.dictionarygc;
            this.dictionarygv.Name = "dictionarygv";
            this.dictionarygv.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.dictionarygv.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.dictionarygv.OptionsEditForm.PopupEditFormWidth = 1200;
            this.dictionarygv.OptionsView.ShowGroupPanel = false;
            this.dictionarygv.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.dictionarygv_CustomDrawCell);
            this.dictionarygv.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.dictionarygv_ShowingEditor);
            // 
            // banknameedt
            // 
            resources.ApplyResources(this.banknameedt, "banknameedt");
            this.banknameedt.Name = "banknameedt";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // banknamelabel
            // 
            resources.ApplyResources(this.banknamelabel, "banknamelabel");
            this.banknamelabel.Name = "banknamelabel";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // krditrammeedt
            // 
            resources.ApplyResources(this.krditrammeedt, "krditrammeedt");
            this.krditrammeedt.Name = "krditrammeedt";
            this.krditrammeedt.Properties.DisplayFormat.FormatString = "n2";
            this.krditrammeedt.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.krditrammeedt.Properties.EditFormat.FormatString = "n2";
            this.krditrammeedt.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // Clear1chk
            // 
            resources.ApplyResources(this.Clear1chk, "Clear1chk");
            this.Clear1chk.Name = "Clear1chk";
            this.Clear1chk.Properties.Caption = resources.GetString("Clear1chk.Properties.Caption");
            this.Clear1chk.Tag = "2";
            // 
            // clear2chk
            // 
            resources.ApplyResources(this.clear2chk, "clear2chk");
            this.clear2chk.Name = "clear2chk";
            this.clear2chk.Properties.Caption = resources.GetString("clear2chk.Properties.Caption");
            this.clear2chk.Tag = "2";
            // 
            // clear3chk
            // 
            resources.ApplyResources(this.clear3chk, "clear3chk");
            this.clear3chk.Name = "clear3chk";
            this.clear3chk.Properties.Caption = resources.GetString("clear3chk.Properties.Caption");
            this.clear3chk.Tag = "2";
            // 
            // kontostatuscb
            // 
            resources.ApplyResources(this.kontostatuscb, "kontostatuscb");
            this.kontostatuscb.Name = "kontostatuscb";
            this.kontostatuscb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("kontostatuscb.Properties.Buttons"))))});
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // edit5chk
            // 
            resources.ApplyResources(this.edit5chk, "edit5chk");
            this.edit5chk.Name = "edit5chk";
            this.edit5chk.Properties.Caption = resources.GetString("edit5chk.Properties.Caption");
            this.edit5chk.Tag = "1";
            this.edit5chk.CheckedChanged += new System.EventHandler(this.edit1chk_CheckedChanged);
            // 
            // edit4chk
            // 
            resources.ApplyResources(this.edit4chk, "edit4chk");
            this.edit4chk.Name = "edit4chk";
            this.edit4chk.Properties.Caption = resources.GetString("edit4chk.Properties.Caption");
            this.edit4chk.Tag = "1";
            this.edit4chk.CheckedChanged += new System.EventHandler(this.edit1chk_CheckedChanged);
            // 
            // edit2chk
            // 
            resources.ApplyResources(this.edit2chk, "edit2chk");
            this.edit2chk.Name = "edit2chk";
            this.edit2chk.Properties.Caption = resources.GetString("edit2chk.Properties.Caption");
            this.edit2chk.Tag = "1";
            this.edit2chk.CheckedChanged += new System.EventHandler(this.edit1chk_CheckedChanged);
            // 
            // edit1chk
            // 
            resources.ApplyResources(this.edit1chk, "edit1chk");
            this.edit1chk.Name = "edit1chk";
            this.edit1chk.Properties.Caption = resources.GetString("edit1chk.Properties.Caption");
            this.edit1chk.Tag = "1";
            this.edit1chk.CheckedChanged += new System.EventHandler(this.edit1chk_CheckedChanged);
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // navnedt
            // 
            resources.ApplyResources(this.navnedt, "navnedt");
            this.navnedt.Name = "navnedt";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.primogc);
            this.xtraTabPage2.Controls.Add(this.reportgc);
            this.xtraTabPage2.Controls.Add(this.kontotypegc);
            this.xtraTabPage2.Controls.Add(this.bewhaviorgc);
            this.xtraTabPage2.Controls.Add(this.opfolggc);
            this.xtraTabPage2.Controls.Add(this.trangc);
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            this.xtraTabPage2.Name = "xtraTabPage2";
            // 
            // primogc
            // 
            this.primogc.Controls.Add(this.primopredt);
            this.primogc.Controls.Add(this.primoprlbl);
            this.primogc.Controls.Add(this.primosaldoedt);
            this.primogc.Controls.Add(this.primosaldolbl);
            resources.ApplyResources(this.primogc, "primogc");
            this.primogc.Name = "primogc";
            // 
            // reportgc
            // 
            this.reportgc.Controls.Add(this.sprogcbe);
            this.reportgc.Controls.Add(this.labelControl8);
            this.reportgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("reportgc.CustomHeaderButtons"), ((bool)(resources.GetObject("reportgc.CustomHeaderButtons1"))), buttonImageOptions1, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("reportgc.CustomHeaderButtons2"))), resources.GetString("reportgc.CustomHeaderButtons3"), ((int)(resources.GetObject("reportgc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("reportgc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("reportgc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("reportgc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("reportgc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("reportgc.CustomHeaderButtons9"))), resources.GetObject("reportgc.CustomHeaderButtons10"), ((int)(resources.GetObject("reportgc.CustomHeaderButtons11"))))});
            this.reportgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.reportgc, "reportgc");
            this.reportgc.Name = "reportgc";
            this.reportgc.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonUnchecked);
            this.reportgc.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonChecked);
            // 
            // kontotypegc
            // 
            this.kontotypegc.Controls.Add(this.kontotypeedt);
            this.kontotypegc.Controls.Add(this.manuelskiftbtn);
            this.kontotypegc.Controls.Add(this.labelControl42);
            this.kontotypegc.Controls.Add(this.simpleButton2);
            this.kontotypegc.Controls.Add(this.importtypecb);
            this.kontotypegc.Controls.Add(this.labelControl7);
            resources.ApplyResources(this.kontotypegc, "kontotypegc");
            this.kontotypegc.Name = "kontotypegc";
            // 
            // kontotypeedt
            // 
            resources.ApplyResources(this.kontotypeedt, "kontotypeedt");
            this.kontotypeedt.Name = "kontotypeedt";
            this.kontotypeedt.Properties.DisplayFormat.FormatString = "n2";
            this.kontotypeedt.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.kontotypeedt.Properties.EditFormat.FormatString = "n2";
            this.kontotypeedt.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.kontotypeedt.DoubleClick += new System.EventHandler(this.textEdit1_DoubleClick);
            // 
            // manuelskiftbtn
            // 
            resources.ApplyResources(this.manuelskiftbtn, "manuelskiftbtn");
            this.manuelskiftbtn.Name = "manuelskiftbtn";
            this.manuelskiftbtn.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // labelControl42
            // 
            resources.ApplyResources(this.labelControl42, "labelControl42");
            this.labelControl42.Name = "labelControl42";
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click_1);
            // 
            // importtypecb
            // 
            resources.ApplyResources(this.importtypecb, "importtypecb");
            this.importtypecb.Name = "importtypecb";
            this.importtypecb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("importtypecb.Properties.Buttons"))))});
            this.importtypecb.Properties.Sorted = true;
            this.importtypecb.SelectedIndexChanged += new System.EventHandler(this.importtypecb_SelectedIndexChanged);
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // bewhaviorgc
            // 
            this.bewhaviorgc.Controls.Add(this.Validerdubletterchk);
            this.bewhaviorgc.Controls.Add(this.valutachk);
            this.bewhaviorgc.Controls.Add(this.cashpoolchk);
            this.bewhaviorgc.Controls.Add(this.tilgaenchk);
            this.bewhaviorgc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("bewhaviorgc.CustomHeaderButtons"), ((bool)(resources.GetObject("bewhaviorgc.CustomHeaderButtons1"))), buttonImageOptions2, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("bewhaviorgc.CustomHeaderButtons2"))), resources.GetString("bewhaviorgc.CustomHeaderButtons3"), ((int)(resources.GetObject("bewhaviorgc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("bewhaviorgc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("bewhaviorgc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("bewhaviorgc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("bewhaviorgc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("bewhaviorgc.CustomHeaderButtons9"))), resources.GetObject("bewhaviorgc.CustomHeaderButtons10"), ((int)(resources.GetObject("bewhaviorgc.CustomHeaderButtons11"))))});
            this.bewhaviorgc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.bewhaviorgc, "bewhaviorgc");
            this.bewhaviorgc.Name = "bewhaviorgc";
            this.bewhaviorgc.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonUnchecked);
            this.bewhaviorgc.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonChecked);
            // 
            // Validerdubletterchk
            // 
            resources.ApplyResources(this.Validerdubletterchk, "Validerdubletterchk");
            this.Validerdubletterchk.Name = "Validerdubletterchk";
            this.Validerdubletterchk.Properties.Caption = resources.GetString("Validerdubletterchk.Properties.Caption");
            // 
            // valutachk
            // 
            resources.ApplyResources(this.valutachk, "valutachk");
            this.valutachk.Name = "valutachk";
            this.valutachk.Properties.Caption = resources.GetString("valutachk.Properties.Caption");
            // 
            // cashpoolchk
            // 
            resources.ApplyResources(this.cashpoolchk, "cashpoolchk");
            this.cashpoolchk.Name = "cashpoolchk";
            this.cashpoolchk.Properties.Caption = resources.GetString("cashpoolchk.Properties.Caption");
            // 
            // tilgaenchk
            // 
            resources.ApplyResources(this.tilgaenchk, "tilgaenchk");
            this.tilgaenchk.Name = "tilgaenchk";
            this.tilgaenchk.Properties.Caption = resources.GetString("tilgaenchk.Properties.Caption");
            // 
            // opfolggc
            // 
            this.opfolggc.Controls.Add(this.cronedit);
            this.opfolggc.Controls.Add(this.labelControl5);
            this.opfolggc.Controls.Add(this.datoresultlbl);
            this.opfolggc.Controls.Add(this.datonulstikchk);
            this.opfolggc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("opfolggc.CustomHeaderButtons"), ((bool)(resources.GetObject("opfolggc.CustomHeaderButtons1"))), buttonImageOptions3, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("opfolggc.CustomHeaderButtons2"))), resources.GetString("opfolggc.CustomHeaderButtons3"), ((int)(resources.GetObject("opfolggc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("opfolggc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("opfolggc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("opfolggc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("opfolggc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("opfolggc.CustomHeaderButtons9"))), resources.GetObject("opfolggc.CustomHeaderButtons10"), ((int)(resources.GetObject("opfolggc.CustomHeaderButtons11"))))});
            this.opfolggc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.opfolggc, "opfolggc");
            this.opfolggc.Name = "opfolggc";
            this.opfolggc.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonUnchecked);
            this.opfolggc.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonChecked);
            // 
            // cronedit
            // 
            resources.ApplyResources(this.cronedit, "cronedit");
            this.cronedit.Name = "cronedit";
            this.cronedit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cronedit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.multilineButtonEdit1_ButtonClick);
            this.cronedit.EditValueChanged += new System.EventHandler(this.cronedit_EditValueChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // datoresultlbl
            // 
            resources.ApplyResources(this.datoresultlbl, "datoresultlbl");
            this.datoresultlbl.Name = "datoresultlbl";
            // 
            // datonulstikchk
            // 
            resources.ApplyResources(this.datonulstikchk, "datonulstikchk");
            this.datonulstikchk.Name = "datonulstikchk";
            this.datonulstikchk.Properties.Caption = resources.GetString("datonulstikchk.Properties.Caption");
            this.datonulstikchk.Tag = "2";
            // 
            // trangc
            // 
            this.trangc.Controls.Add(this.oprindelseimportcb);
            this.trangc.Controls.Add(this.simpleButton3);
            this.trangc.Controls.Add(this.labelControl9);
            this.trangc.Controls.Add(this.labelControl10);
            this.trangc.Controls.Add(this.oprindelsecb);
            this.trangc.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton(resources.GetString("trangc.CustomHeaderButtons"), ((bool)(resources.GetObject("trangc.CustomHeaderButtons1"))), buttonImageOptions4, ((DevExpress.XtraBars.Docking2010.ButtonStyle)(resources.GetObject("trangc.CustomHeaderButtons2"))), resources.GetString("trangc.CustomHeaderButtons3"), ((int)(resources.GetObject("trangc.CustomHeaderButtons4"))), ((bool)(resources.GetObject("trangc.CustomHeaderButtons5"))), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("trangc.CustomHeaderButtons6"))), ((bool)(resources.GetObject("trangc.CustomHeaderButtons7"))), ((bool)(resources.GetObject("trangc.CustomHeaderButtons8"))), ((bool)(resources.GetObject("trangc.CustomHeaderButtons9"))), resources.GetObject("trangc.CustomHeaderButtons10"), ((int)(resources.GetObject("trangc.CustomHeaderButtons11"))))});
            this.trangc.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            resources.ApplyResources(this.trangc, "trangc");
            this.trangc.Name = "trangc";
            this.trangc.CustomButtonUnchecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonUnchecked);
            this.trangc.CustomButtonChecked += new DevExpress.XtraBars.Docking2010.BaseButtonEventHandler(this.groupControl2_CustomButtonChecked);
            // 
            // oprindelseimportcb
            // 
            resources.ApplyResources(this.oprindelseimportcb, "oprindelseimportcb");
            this.oprindelseimportcb.Name = "oprindelseimportcb";
            this.oprindelseimportcb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("oprindelseimportcb.Properties.Buttons"))))});
            this.oprindelseimportcb.Properties.Sorted = true;
            // 
            // simpleButton3
            // 
            resources.ApplyResources(this.simpleButton3, "simpleButton3");
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click);
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // oprindelsecb
            // 
            resources.ApplyResources(this.oprindelsecb, "oprindelsecb");
            this.oprindelsecb.Name = "oprindelsecb";
            this.oprindelsecb.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.oprindelsecb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("oprindelsecb.Properties.Buttons"))))});
            this.oprindelsecb.Properties.Sorted = true;
            this.oprindelsecb.SelectedIndexChanged += new System.EventHandler(this.oprindelsecb_SelectedIndexChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "csv";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // EditAccountDlg
            // 
            this.AcceptButton = this.okbtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButton1;
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.panelControl1);
            this.Name = "EditAccountDlg";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditAccountDlg_FormClosing);
            this.Load += new System.EventHandler(this.EditAccountDlg_Load);
            this.Shown += new System.EventHandler(this.EditAccountDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.primosaldoedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.primopredt.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.primopredt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sprogcbe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit6chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ansvarligcb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dictionarygc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dictionarygv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.banknameedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.krditrammeedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Clear1chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clear2chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clear3chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontostatuscb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit5chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit4chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit2chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit1chk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navnedt.Properties)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.primogc)).EndInit();
            this.primogc.ResumeLayout(false);
            this.primogc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reportgc)).EndInit();
            this.reportgc.ResumeLayout(false);
            this.reportgc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontotypegc)).EndInit();
            this.kontotypegc.ResumeLayout(false);
            this.kontotypegc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontotypeedt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.importtypecb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bewhaviorgc)).EndInit();
            this.bewhaviorgc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Validerdubletterchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valutachk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cashpoolchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tilgaenchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opfolggc)).EndInit();
            this.opfolggc.ResumeLayout(false);
            this.opfolggc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cronedit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datonulstikchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trangc)).EndInit();
            this.trangc.ResumeLayout(false);
            this.trangc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oprindelseimportcb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.oprindelsecb.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SimpleButton okbtn;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.ImageComboBoxEdit ansvarligcb;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraEditors.TextEdit krditrammeedt;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.CheckEdit clear3chk;
        private DevExpress.XtraEditors.CheckEdit clear2chk;
        private DevExpress.XtraEditors.CheckEdit Clear1chk;
        private DevExpress.XtraEditors.CheckEdit valutachk;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ImageComboBoxEdit kontostatuscb;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl datoresultlbl;
        private DevExpress.XtraEditors.CheckEdit datonulstikchk;
        private DevExpress.XtraEditors.TextEdit kontotypeedt;
        private DevExpress.XtraEditors.LabelControl labelControl42;
        private DevExpress.XtraEditors.CheckEdit tilgaenchk;
        private BankAfstemningUI.Components.MultilineButtonEdit cronedit;
        private DevExpress.XtraEditors.SimpleButton manuelskiftbtn;
        private DevExpress.XtraEditors.DateEdit primopredt;
        private DevExpress.XtraEditors.LabelControl primoprlbl;
        private DevExpress.XtraEditors.TextEdit primosaldoedt;
        private DevExpress.XtraEditors.LabelControl primosaldolbl;
        private DevExpress.XtraGrid.GridControl dictionarygc;
        private DevExpress.XtraGrid.Views.Grid.GridView dictionarygv;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit navnedt;
        private DevExpress.XtraEditors.ImageComboBoxEdit importtypecb;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private DevExpress.XtraEditors.CheckEdit cashpoolchk;
        private DevExpress.XtraEditors.LabelControl infolbl;
        private DevExpress.XtraEditors.CheckEdit edit1chk;
        private DevExpress.XtraEditors.CheckEdit edit6chk;
        private DevExpress.XtraEditors.CheckEdit edit5chk;
        private DevExpress.XtraEditors.CheckEdit edit4chk;
        private DevExpress.XtraEditors.CheckEdit edit2chk;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.ImageComboBoxEdit sprogcbe;
        private DevExpress.XtraEditors.CheckEdit Validerdubletterchk;
        private DevExpress.XtraEditors.TextEdit banknameedt;
        private DevExpress.XtraEditors.LabelControl banknamelabel;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.ImageComboBoxEdit oprindelseimportcb;
        private DevExpress.XtraEditors.ImageComboBoxEdit oprindelsecb;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.GroupControl trangc;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.LabelControl kontotagslbl;
        private DevExpress.XtraEditors.GroupControl opfolggc;
        private DevExpress.XtraEditors.GroupControl primogc;
        private DevExpress.XtraEditors.GroupControl reportgc;
        private DevExpress.XtraEditors.GroupControl kontotypegc;
        private DevExpress.XtraEditors.GroupControl bewhaviorgc;
    }
}
