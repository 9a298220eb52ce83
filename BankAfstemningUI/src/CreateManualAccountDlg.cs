/*
 * Lists check accounts that no active dsbankaccount row links to yet, lets the user pick one, a
 * name and an import type, and on OK inserts a manual bank account for it. Execute builds the
 * dialog, whose constructor fills the grid through GetSql and ReadLikvidkonti. Moving grid focus
 * copies the account name into navnedt, and each edit runs ValidateData, which enables okbtn. Once
 * the dialog closes with OK, Execute calls OpretBankAccount. That method reads the focused grid
 * row and the import type combo, so it depends on the control state the user left behind.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Properties;
using BankAfstemningUI.Utility;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using DevExpress.XtraEditors.Controls;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;

namespace BankAfstemningUI;

public class CreateManualAccountDlg : DevExpress.XtraEditors.XtraForm
{
    /// <summary>
    /// Code list that ReadLikvidkonti searches to turn a row's numeric LikvidStatus into display
    /// text.
    /// </summary>
    private readonly List<Kode> _likvidStatus;
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraEditors.PanelControl panelControl2;
    private DevExpress.XtraGrid.GridControl likvidgc;
    private DevExpress.XtraGrid.Views.Grid.GridView likvidgv;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
    private DevExpress.XtraEditors.SimpleButton okbtn;
    private DevExpress.XtraEditors.SimpleButton simpleButton1;
    private DevExpress.XtraEditors.ImageComboBoxEdit importtypecb;
    private DevExpress.XtraEditors.TextEdit navnedt;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.SimpleButton simpleButton2;
    private OpenFileDialog openFileDialog1;
    private DevExpress.XtraEditors.LabelControl infolbl;

    /// <summary>
    /// Returns true only when the dialog closed with OK, and in that case the account row has
    /// already been inserted; an exception from the insert propagates to the caller.
    /// </summary>
    public static bool Execute(List<Kode> likvidStatus)
    {
        var dlg = new CreateManualAccountDlg(likvidStatus);
        var result = dlg.ShowDialog() == DialogResult.OK;
        if (result)
            dlg.OpretBankAccount();
        return result;
    }

    private CreateManualAccountDlg(List<Kode> likvidStatus)
    {
        InitializeComponent();
        CreateColumns();
        InitControls();
        // The code list must be assigned before the next line, because GetData calls
        // ReadLikvidkonti for each row and that method reads _likvidStatus.
        _likvidStatus = likvidStatus;
        likvidgc.DataSource = BririZaDatabase.GetData(SystemData.Instance.ValdafenDb.DbConnection, GetSql(), ReadLikvidkonti, true);
    }

    /// <summary>
    /// Enum types and XML formats end up in one combo. The enum value goes in as the item's integer
    /// index, which GetSelectedItem and SetSelectedItem read back; XML formats carry their Name as
    /// the value, and OpretBankAccount expects them to report a negative index.
    /// </summary>
    private void InitControls()
    {
        // Fyld ImageComboBoxEdit med hardcodede importtyper og suppler med Xml formater
        foreach (FileBankType sysType in BankafstemningEnum.EnumHelper.GetValues<FileBankType>().Distinct())
        {
            if (sysType == FileBankType.XmlXslType)
                continue;        // Vis ikke XmlXslFormater der defineres som importtyper
                                 // Brug XmlXsl param derfor til at fÃ¥ hele listen af eksisterende XmlXl

            importtypecb.Properties.Items.Add(new ImageComboBoxItem(sysType.GetStringValue(), (int)sysType));

        }

        // Og tilfÃ¸j Xml formater som bankriftyper
        foreach (var importtype in XsltHandler.BankXmlXsltFormatList)
            importtypecb.Properties.Items.Add(new ImageComboBoxItem(importtype.DisplayName, importtype.Name));

    }

    /// <summary>
    /// Does nothing when no LikvidAccount row has focus. Otherwise it runs one batch that inserts
    /// the account and, when the user belongs to a group, adds the new account to that group's
    /// OwnedAccounts.
    /// </summary>
    public void OpretBankAccount()
    {
        if (likvidgv.GetRow(likvidgv.FocusedRowHandle) is LikvidAccount account)
        {
            try
            {
                using var cn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring);
                var sb = new StringBuilder();

                sb.AppendLine("insert into dsbankaccount");
                sb.AppendLine("(CustomerId, Id, ProviderId, ProviderName, Name, Currency, Type, BankCode, AccountNumber, LinkedAccountId, dsuserid, BookedBalance, AvailableBalance, UseValuta, IsCashPool,  ImportType, BenytTilGaengeligSaldo, ValiderDubletter, ImportTypeId, ReconciliationType)");
                // @id fills both Id and ImportType; balances start at 0.00, and the customer id
                // and the flags are fixed literals.
                sb.AppendLine("values(0, @id, @providerid,@ProviderName, @name, @currency, @type, @bankcode, @accountnumber, @linkedaccountid, @dsuserid, 0.00, 0.00, 0, 0, @id, 0, 1, @importTypeId, @ReconciliationType )");
                cn.Open();

                //find DsGruppe og opdater OwnedAccounts
                if (SystemData.Instance.ActiveUser.DsGruppeid.GetValueOrDefault() > 0)
                {
                    //hent liste med eksisterende accs og tilfÃ¸j den nye
                    sb.AppendLine("declare @string nvarchar(MAX)");
                    // Splits the group's OwnedAccounts text on commas, unions it with the new
                    // identity (union also drops duplicates), and concatenates the result back
                    // into a comma list.
                    sb.AppendLine("select  @string = coalesce(@string + ',', '') + cast(Id as nvarchar(5)) from (");
                    sb.AppendLine(string.Format("select cast(string as int) Id from  dbo.{0}((select OwnedAccounts from DsGruppe (NOLOCK) where dsgruppeid = @dsgruppeid),',')", "DsStrListToTable"));
                    sb.AppendLine("union");
                    // SCOPE_IDENTITY returns the identity of the row inserted earlier in this same
                    // batch, so these statements must stay after the insert.
                    sb.AppendLine("select SCOPE_IDENTITY() id) tmp");

                    sb.AppendLine("update DsGruppe");
                    sb.AppendLine("Set OwnedAccounts = @string");
                    sb.AppendLine("where dsgruppeid =  @dsgruppeid");
                }

                using var cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), cn);
                var selectedBankTypeIndex = GetSelectedItem();

                // A negative index marks an XML format item: the row gets the XmlXslType id, and
                // the format name from EditValue goes into importTypeId. Enum items store their
                // index as the id with an empty importTypeId.
                if (selectedBankTypeIndex < 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@id", FileBankType.XmlXslType));
                    cmd.Parameters.Add(new SqlParameter("@importTypeId", importtypecb.EditValue.ToString()));
                }
                else
                {
                    cmd.Parameters.Add(new SqlParameter("@id", selectedBankTypeIndex));
                    cmd.Parameters.Add(new SqlParameter("@importTypeId", ""));
                }


                cmd.Parameters.Add(new SqlParameter("@providerid", account.PengeInstitut));
                cmd.Parameters.Add(new SqlParameter("@ProviderName", account.PengeInstitut));
                cmd.Parameters.Add(new SqlParameter("@name", navnedt.Text));
                cmd.Parameters.Add(new SqlParameter("@currency", "DKK"));
                cmd.Parameters.Add(new SqlParameter("@type", "Manuel"));
                cmd.Parameters.Add(new SqlParameter("@bankcode", account.PIRegNr));
                cmd.Parameters.Add(new SqlParameter("@accountnumber", account.PIKontoNr));
                cmd.Parameters.Add(new SqlParameter("@linkedaccountid", account.CheckKontoId));
                cmd.Parameters.Add(new SqlParameter("@dsuserid", SystemData.Instance.ActiveUser.UserId));
                cmd.Parameters.Add(new SqlParameter("@ReconciliationType", (int)ReconciliationType.Bank));
                // Always added; when the user has no group, the batch never references it and the
                // value is 0.
                cmd.Parameters.Add(new SqlParameter("@dsgruppeid", SystemData.Instance.ActiveUser.DsGruppeid.GetValueOrDefault()));

                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception e)
            {
                // Writes the error to the console, then rethrows it unchanged to Execute's caller.
                Console.WriteLine(e);
                throw;
            }
        }
    }

    /// <summary>
    /// Rutine til at finde det aktuelle valgte item
    /// </summary>
    private int GetSelectedItem()
    {
        try
        {
            // With nothing selected, sel is null and the dereference throws; the catch turns that
            // into 0, the same result as an item whose index is 0.
            var sel = importtypecb.SelectedItem as ImageComboBoxItem;
            return sel.ImageIndex;
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Selects the item whose index equals the given value; if several match, the last one wins,
    /// and if none match, the current selection stays.
    /// </summary>
    private void SetSelectedItem(int index)
    {
        foreach (ImageComboBoxItem item in importtypecb.Properties.Items)
        {
            if (item.ImageIndex == index)
                importtypecb.SelectedItem = item;
        }
    }

    /// <summary>
    /// Maps one reader row to a grid row; KontoTekst becomes ArtNavn and FinSelskabNavn becomes
    /// Finenhedsnavn.
    /// </summary>
    private LikvidAccount ReadLikvidkonti(SqlDataReader dataReader)
    {
        var row = new LikvidAccount
        {
            CheckKontoId = dataReader.SafeGet<int>("CheckKontoId"),
            FinSelskabNr = dataReader.SafeGet<int>("FinSelskabNr"),
            Finenhedsnavn = dataReader.SafeGet<string>("FinSelskabNavn"),
            CheckKontoNavn = dataReader.SafeGet<string>("CheckKontoNavn"),
            PengeInstitut = dataReader.SafeGet<string>("PengeInstitut"),
            PIRegNr = dataReader.SafeGet<string>("PIRegNr"),
            PIKontoNr = dataReader.SafeGet<string>("PIKontoNr"),
            Art = dataReader.SafeGet<string>("Art"),
            ArtNavn = dataReader.SafeGet<string>("KontoTekst"),
        };
        var lvs = dataReader.SafeGet<int>("LikvidStatus");
        // A status of 0 or less leaves LikvidStatus unset. For a status of 3, the text of the code
        // whose KodeId is 3 is shown, and First throws if no code has that id.
        if (lvs > 0) row.LikvidStatus = _likvidStatus.First(k => k.KodeId == lvs).KodeTekst;
        return row;
    }

    /// <summary>
    /// Check accounts are hidden while any dsbankaccount with a null Status or a Status other than
    /// 2 links to them. The LikvidStatus must be null or be one of the codes that BoligKoder builds
    /// into the IN list.
    /// </summary>
    private string GetSql()
    {
        var sb = new StringBuilder();

        sb.AppendLine("select CheckKontoId, C.FinSelskabNr, F.FinSelskabNavn, C.CheckKontoNavn, C.PengeInstitut,  C.PIRegNr, C.PIKontoNr, C.Art, k.KontoTekst,  C.LikvidStatus  from CheckKonto C (NOLOCK)");
        sb.AppendLine("   join FinSelskab f (NOLOCK) on (f.FinSelskabNr = C.FinSelskabNr)");
        sb.AppendLine("   join Finktoplanarter k (NOLOCK) on (k.FinSelskabNr = C.FinSelskabNr and k.Art = C.Art )");
        sb.AppendLine(" where not exists (select * from dsbankaccount A (NOLOCK) where A.LinkedAccountid = c.CheckKontoId ");
        sb.AppendLine("and ((a.Status is null) or ( a.Status <> 2)))");
        sb.AppendLine("and ((C.LikvidStatus is null) or (C.LikvidStatus IN (" + BoligKoder.GetInSqlByKodeGruppe(BoligKoder.LikvidKoder, 1) + ")))");
        return sb.ToString();
    }

    /// <summary>
    /// Each field name has to match a LikvidAccount property so the grid can bind; captions come
    /// from those properties' display strings. CheckKontoId is loaded but hidden.
    /// </summary>
    private void CreateColumns()
    {
        var gridCol = likvidgv.Columns.AddField("CheckKontoId");
        gridCol.Visible = false;
        var caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.CheckKontoId);
        gridCol.Caption = caption;
        gridCol.Width = 80;

        gridCol = likvidgv.Columns.AddField("FinSelskabNr");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.FinSelskabNr);
        gridCol.Caption = caption;
        gridCol.Width = 80;

        gridCol = likvidgv.Columns.AddField("Finenhedsnavn");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.Finenhedsnavn);
        gridCol.Caption = caption;
        gridCol.Width = 150;

        gridCol = likvidgv.Columns.AddField("CheckKontoNavn");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.CheckKontoNavn);
        gridCol.Caption = caption;
        gridCol.Width = 150;

        gridCol = likvidgv.Columns.AddField("PengeInstitut");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.PengeInstitut);
        gridCol.Caption = caption;
        gridCol.Width = 150;

        gridCol = likvidgv.Columns.AddField("PIRegNr");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.PIRegNr);
        gridCol.Caption = caption;
        gridCol.Width = 40;

        gridCol = likvidgv.Columns.AddField("PIKontoNr");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.PIKontoNr);
        gridCol.Caption = caption;
        gridCol.Width = 100;

        gridCol = likvidgv.Columns.AddField("Art");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.Art);
        gridCol.Caption = caption;
        gridCol.Width = 40;

        gridCol = likvidgv.Columns.AddField("ArtNavn");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.ArtNavn);
        gridCol.Caption = caption;
        gridCol.Width = 100;

        gridCol = likvidgv.Columns.AddField("LikvidStatus");
        gridCol.Visible = true;
        caption = HelperReflectionExtensions.GetPropertyDisplayString<LikvidAccount>(i => i.LikvidStatus);
        gridCol.Caption = caption;
        gridCol.Width = 80;

    }

    /// <summary>
    /// Closes the modal dialog with OK, the same as okbtn, so Execute goes on to create the account
    /// for the row that was double-clicked.
    /// </summary>
    private void likvidgv_DoubleClick(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Proposes the check account's own name as the name of the new bank account; the user can then
    /// edit it.
    /// </summary>
    private void ShowSelection()
    {
        if (likvidgv.GetRow(likvidgv.FocusedRowHandle) is LikvidAccount account)
        {
            navnedt.Text = account.CheckKontoNavn;
        }
    }

    private void likvidgv_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
        ShowSelection();
    }

    /// <summary>
    /// Runs only while a row has focus. Choosing Panda changes the file button's text and tooltip
    /// and disables it.
    /// </summary>
    private void ValidateData()
    {
        if (likvidgv.GetRow(likvidgv.FocusedRowHandle) is LikvidAccount account)
        {

            //Skal altid slÃ¥ til panda
            if (GetSelectedItem() == (int)FileBankType.Panda)
            {
                simpleButton2.Text = Resources.EditAccountDlg_importtypecb_SelectedIndexChanged_Intern_konto;
                simpleButton2.ToolTip = Resources.EditAccountDlg_importtypecb_SelectedIndexChanged_Intern_konto_UseEdit;
                simpleButton2.Enabled = false;
            }


            // OK needs a name, a chosen import type, and a bank name on the row, because
            // PengeInstitut becomes both the provider id and the provider name.
            okbtn.Enabled = !string.IsNullOrEmpty(navnedt.Text)
                            && importtypecb.EditValue != null
                            && !string.IsNullOrWhiteSpace(account.PengeInstitut);

            // The info label explains why OK is disabled and clears once it is enabled.
            SetStatusInfo(!okbtn.Enabled ? Resources.CreateManualAccountDlg_ValidateData : "");

        }
    }
    private void navnedt_EditValueChanged(object sender, EventArgs e)
    {
        ValidateData();
    }

    private void importtypecb_SelectedIndexChanged(object sender, EventArgs e)
    {
        ValidateData();
    }

    /// <summary>
    /// Lets the user pick a bank file to set the import type from. Cancelling leaves the combo
    /// unchanged, and any failure is shown in an error box instead of being thrown.
    /// </summary>
    private void simpleButton2_Click(object sender, EventArgs e)
    {
        try
        {
            openFileDialog1.Title = Resources.MainForm_importbankfilbtn_ItemClick_Vaelg_bankfil___;
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;

            var fileName = openFileDialog1.FileName;

            // For XML files, the value is set to the format name, which matches the Name value of
            // an XML format item.
            if (XmlXslImportTypeHelper.IsXmlFileFormat(fileName))
            {
                importtypecb.EditValue = XmlXslImportTypeHelper.GetXmlFileFormatName(fileName);
            }
            else
            {
                // analyser fil og vÃ¦lg fileimporttypen først i items listen
                var fb = new BankFileParser.FindBankType();
                fb.Parse(fileName);

                // Selects the item whose index equals the detected bank type; if none matches, the
                // selection stays as it was.
                SetSelectedItem((int)fb.BankTypeType);
            }
        }
        catch (Exception ex)
        {
            KonvUiToolbox.Dialogs.ErrorBox(ex.Message, Resources.CreateManualAccountDlg_simpleButton2_Click_Der_opstod_en_fejl);
        }
    }

    private void SetStatusInfo(string info)
    {
        infolbl.Text = info;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Setting okbtn's DialogResult to OK is what lets Execute see OK. The combo has Sorted turned
    /// on, so items appear sorted whatever order InitControls adds them in. The grid allows
    /// multiselect, but OpretBankAccount uses only the focused row.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateManualAccountDlg));
        panelControl1 = new DevExpress.XtraEditors.PanelControl();
        infolbl = new DevExpress.XtraEditors.LabelControl();
        okbtn = new DevExpress.XtraEditors.SimpleButton();
        simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
        panelControl2 = new DevExpress.XtraEditors.PanelControl();
        simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
        labelControl1 = new DevExpress.XtraEditors.LabelControl();
        labelControl2 = new DevExpress.XtraEditors.LabelControl();
        importtypecb = new DevExpress.XtraEditors.ImageComboBoxEdit();
        navnedt = new DevExpress.XtraEditors.TextEdit();
        likvidgc = new DevExpress.XtraGrid.GridControl();
        likvidgv = new DevExpress.XtraGrid.Views.Grid.GridView();
        gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
        openFileDialog1 = new OpenFileDialog();
        ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
        panelControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)panelControl2).BeginInit();
        panelControl2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)importtypecb.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)navnedt.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)likvidgc).BeginInit();
        ((System.ComponentModel.ISupportInitialize)likvidgv).BeginInit();
        ((System.ComponentModel.ISupportInitialize)gridView2).BeginInit();
        SuspendLayout();
        // 
        // panelControl1
        // 
        panelControl1.Controls.Add(infolbl);
        panelControl1.Controls.Add(okbtn);
        panelControl1.Controls.Add(simpleButton1);
        resources.ApplyResources(panelControl1, "panelControl1");
        panelControl1.Name = "panelControl1";
        // 
        // infolbl
        // 
        resources.ApplyResources(infolbl, "infolbl");
        infolbl.Name = "infolbl";
        // 
        // okbtn
        // 
        resources.ApplyResources(okbtn, "okbtn");
        okbtn.DialogResult = DialogResult.OK;
        okbtn.Name = "okbtn";
        // 
        // simpleButton1
        // 
        resources.ApplyResources(simpleButton1, "simpleButton1");
        simpleButton1.DialogResult = DialogResult.Cancel;
        simpleButton1.Name = "simpleButton1";
        // 
        // panelControl2
        // 
        panelControl2.Controls.Add(simpleButton2);
        panelControl2.Controls.Add(labelControl1);
        panelControl2.Controls.Add(labelControl2);
        panelControl2.Controls.Add(importtypecb);
        panelControl2.Controls.Add(navnedt);
        resources.ApplyResources(panelControl2, "panelControl2");
        panelControl2.Name = "panelControl2";
        // 
        // simpleButton2
        // 
        resources.ApplyResources(simpleButton2, "simpleButton2");
        simpleButton2.Name = "simpleButton2";
        simpleButton2.Click += simpleButton2_Click;
        // 
        // labelControl1
        // 
        resources.ApplyResources(labelControl1, "labelControl1");
        labelControl1.Name = "labelControl1";
        // 
        // labelControl2
        // 
        resources.ApplyResources(labelControl2, "labelControl2");
        labelControl2.Name = "labelControl2";
        // 
        // importtypecb
        // 
        resources.ApplyResources(importtypecb, "importtypecb");
        importtypecb.Name = "importtypecb";
        importtypecb.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton((ButtonPredefines)resources.GetObject("importtypecb.Properties.Buttons"))});
        importtypecb.Properties.Sorted = true;
        importtypecb.SelectedIndexChanged += importtypecb_SelectedIndexChanged;
        // 
        // navnedt
        // 
        resources.ApplyResources(navnedt, "navnedt");
        navnedt.Name = "navnedt";
        navnedt.EditValueChanged += navnedt_EditValueChanged;
        // 
        // likvidgc
        // 
        resources.ApplyResources(likvidgc, "likvidgc");
        likvidgc.EmbeddedNavigator.Margin = (Padding)resources.GetObject("likvidgc.EmbeddedNavigator.Margin");
        likvidgc.MainView = likvidgv;
        likvidgc.Name = "likvidgc";
        likvidgc.ShowOnlyPredefinedDetails = true;
        likvidgc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            likvidgv,
            gridView2});
        // 
        // likvidgv
        // 
        likvidgv.DetailHeight = 538;
        likvidgv.GridControl = likvidgc;
        likvidgv.Name = "likvidgv";
        likvidgv.OptionsEditForm.PopupEditFormWidth = 1200;
        likvidgv.OptionsFind.AlwaysVisible = true;
        likvidgv.OptionsSelection.MultiSelect = true;
        likvidgv.OptionsView.ShowFooter = true;
        likvidgv.OptionsView.ShowGroupPanel = false;
        likvidgv.FocusedRowChanged += likvidgv_FocusedRowChanged;
        likvidgv.DoubleClick += likvidgv_DoubleClick;
        // 
        // gridView2
        // 
        gridView2.DetailHeight = 538;
        gridView2.GridControl = likvidgc;
        gridView2.Name = "gridView2";
        gridView2.OptionsEditForm.PopupEditFormWidth = 1200;
        // 
        // openFileDialog1
        // 
        openFileDialog1.DefaultExt = "csv";
        resources.ApplyResources(openFileDialog1, "openFileDialog1");
        openFileDialog1.RestoreDirectory = true;
        // 
        // CreateManualAccountDlg
        // 
        AcceptButton = okbtn;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = simpleButton1;
        Controls.Add(likvidgc);
        Controls.Add(panelControl2);
        Controls.Add(panelControl1);
        IconOptions.Icon = (System.Drawing.Icon)resources.GetObject("CreateManualAccountDlg.IconOptions.Icon");
        IconOptions.Image = Resources.NewPlusIcon1;
        Name = "CreateManualAccountDlg";
        ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
        panelControl1.ResumeLayout(false);
        panelControl1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)panelControl2).EndInit();
        panelControl2.ResumeLayout(false);
        panelControl2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)importtypecb.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)navnedt.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)likvidgc).EndInit();
        ((System.ComponentModel.ISupportInitialize)likvidgv).EndInit();
        ((System.ComponentModel.ISupportInitialize)gridView2).EndInit();
        ResumeLayout(false);
    }
}
