/*
 * Builds the DevExpress grid columns for the bank reconciliation views: the banded account
 * overview with its bank and bolig bands, the account picker, the bookkeeping and bank transaction
 * lists, quick search, matched rows, account and user overviews, the report, follow-trans and
 * notes. Each public Create method takes a view from its caller and adds columns by field name.
 * Captions come from GetPropertyDisplayString or resource strings, mostly through OpretFelt or
 * OpretBandedFelt, which set width, visibility, editing, display format and custom sorting in one
 * place. Some builders clear and rebuild on every call, some return early once columns exist, some
 * append without checking, and the report builder keeps state in two fields so it rebuilds only
 * when the language changes. Hidden unbound columns named Kodeid_<id> and Tag_<id> are made from
 * the system settings and record tags; this class never fills their values.
 */
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Utility;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Globalization;

namespace BankAfstemningUI.UiHelper
{
    /// <summary>
    /// Holds no state except the two report fields, so the other builders act only on the view they
    /// are given. Because the report tracking lives on the instance, two report views sharing one
    /// instance would share it too: after the first view is built, a call for the second view with
    /// the same language would skip building it.
    /// </summary>
    public class ColumnsCreator
    {
        /// <summary>
        /// Set to 1 once the report columns exist in the view; -1 means nothing has been built yet.
        /// </summary>
        private int _lastRapportColumn = -1;
        /// <summary>
        /// The language the report columns were last captioned in, compared on each
        /// CreateRapportColumns call.
        /// </summary>
        private string _lastRapportLanguage = "da";

        /// <summary>
        /// A banded view only shows a column that sits in a band, so the column is added both to
        /// the view and to the band. Sort mode Custom routes sorting through the view's
        /// CustomColumnSort event, so a handler there decides the order.
        /// </summary>
        BandedGridColumn OpretBandedFelt(GridView gv, GridBand band, string fieldName, string caption, int width, bool visible, bool allowEdit, bool setFormat = false, DevExpress.Utils.FormatType formatType = DevExpress.Utils.FormatType.None, string formatString = "")
        {
            // FieldName is set in the initializer, before the column joins the view, so the column
            // is bound as soon as it is added. Each call makes a new column even when one with the
            // same field name already exists; callers avoid duplicates by clearing the view first.
            BandedGridColumn col = new BandedGridColumn() { FieldName = fieldName };
            gv.Columns.Add(col);
            band.Columns.Add(col);
            // Caption, width and visibility are set after the column is in both the view and the
            // band. Width is a starting size in pixels.
            col.Caption = caption;
            col.Width = width;
            col.Visible = visible;
            // With AllowEdit false the cell cannot be edited but can still be focused and
            // selected.
            col.OptionsColumn.AllowEdit = allowEdit;
            // formatType and formatString are used only when setFormat is true. Otherwise they are
            // ignored even if passed, and the column keeps its default display format.
            if (setFormat)
            {
                col.DisplayFormat.FormatType = formatType;
                col.DisplayFormat.FormatString = formatString;
            }
            col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // The column is returned so callers can keep configuring it, as the dynamic columns do
            // when they set UnboundType to String.
            return col;
        }

        /// <summary>
        /// Builds the search lookup editor for LinkedAccountId. The stored value is AccountId and
        /// the text shown is Name, so the grid cell holds an id but displays the account name.
        /// </summary>
        RepositoryItemSearchLookUpEdit CreateRiLookUp(BandedGridColumn col, ExternalAccountList accountList, DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1)
        {
            // The popup lists the items of accountList. ValueMember and DisplayMember are property
            // names on those items, so they must match ExternalAccount's property names exactly
            // for the stored id to resolve to a shown name.
            var RepositoryItemLookUpEditLadeAdresser = new RepositoryItemSearchLookUpEdit()
            {
                DataSource = accountList,
                ValueMember = "AccountId",
                DisplayMember = "Name"
            };

            // Registering the editor in the persistent repository gives it an owner that disposes
            // it. The same instance is returned so the caller can reuse it elsewhere.
            persistentRepository1.Items.Add(RepositoryItemLookUpEditLadeAdresser);
            // Clearing removes any columns the popup view would build from the data source,
            // leaving only the columns chosen below.
            RepositoryItemLookUpEditLadeAdresser.View.Columns.Clear();

            // Popup columns appear in the order they are added: Name, BankCode, AccountNumber,
            // FinSelskabNr, Art, LikvidStatus, MappingInfo. Each is bound by property name,
            // captioned from ExternalAccount through GetPropertyDisplayString and given its own
            // width.
            var gridColumn = RepositoryItemLookUpEditLadeAdresser.View.Columns.AddField("Name");
            gridColumn.Visible = true;
            var caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Name);
            gridColumn.Caption = caption;
            gridColumn.Width = 100;

            // BankCode and AccountNumber sit next to the name so the user can tell apart accounts
            // whose names are alike.
            gridColumn = RepositoryItemLookUpEditLadeAdresser.View.Columns.AddField("BankCode");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.BankCode);
            gridColumn.Caption = caption;
            gridColumn.Width = 50;

            gridColumn = RepositoryItemLookUpEditLadeAdresser.View.Columns.AddField("AccountNumber");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.AccountNumber);
            gridColumn.Caption = caption;
            gridColumn.Width = 100;

            // At width 30 the company-number column is the narrowest in the popup, as is the
            // status column below.
            gridColumn = RepositoryItemLookUpEditLadeAdresser.View.Columns.AddField("FinSelskabNr");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.FinSelskabNr);
            gridColumn.Caption = caption;
            gridColumn.Width = 30;

            gridColumn = RepositoryItemLookUpEditLadeAdresser.View.Columns.AddField("Art");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Art);
            gridColumn.Caption = caption;
            gridColumn.Width = 50;

            // The popup binds to the string form LikvidStatusAsString but takes its caption from
            // LikvidStatus, so the header matches the account grid's LikvidStatus column.
            gridColumn = RepositoryItemLookUpEditLadeAdresser.View.Columns.AddField("LikvidStatusAsString");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.LikvidStatus);
            gridColumn.Caption = caption;
            gridColumn.Width = 30;

            // MappingInfo is added last, so it is the rightmost popup column.
            gridColumn = RepositoryItemLookUpEditLadeAdresser.View.Columns.AddField("MappingInfo");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.MappingInfo);
            gridColumn.Caption = caption;
            gridColumn.Width = 50;

            // Attaching the editor to the column makes the grid cell show Name for the stored
            // AccountId and lets the search popup set a new id.
            col.ColumnEdit = RepositoryItemLookUpEditLadeAdresser;
            // An empty NullText leaves cells without a linked account blank.
            RepositoryItemLookUpEditLadeAdresser.NullText = string.Empty;
            // This is the same instance that CreateKontooversigtKolonner returns to its caller.
            return RepositoryItemLookUpEditLadeAdresser;
        }

        /// <summary>
        /// Opret kolonner til bank-kontooversigten
        /// </summary>
        public RepositoryItemSearchLookUpEdit CreateKontooversigtKolonner(BandedGridView accountgv, GridBand bankBand, GridBand boligBand, ExternalAccountList accountList, DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1)
        {
            // Starts from an empty view on every call, so calling again rebuilds all columns,
            // including the address-function and tag columns from the current settings.
            accountgv.Columns.Clear();

            // The two bools after the width are visible and allowEdit. AccountId and ProviderId go
            // into the bank band hidden, and every column built through OpretBandedFelt in this
            // method has allowEdit false.
            OpretBandedFelt(accountgv, bankBand, "AccountId", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AccountId), 50, false, false);
            OpretBandedFelt(accountgv, bankBand, "ProviderId", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.ProviderId), 150, false, false);
            // ProviderName, Name and Type are the first bank-band columns visible at start; the
            // balance and sync columns that follow begin hidden.
            OpretBandedFelt(accountgv, bankBand, "ProviderName", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.ProviderName), 150, true, false);
            OpretBandedFelt(accountgv, bankBand, "Name", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Name), 150, true, false);
            OpretBandedFelt(accountgv, bankBand, "Type", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Type), 150, true, false);
            // "n2" shows two decimals with group separators: 1234.5 shows as "1.234,50" under
            // da-DK and "1,234.50" under en-US.
            OpretBandedFelt(accountgv, bankBand, "BookedBalance", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.BookedBalance), 150, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            // AvailableBalance and the two averages use the same two-decimal "n2" format as
            // BookedBalance.
            OpretBandedFelt(accountgv, bankBand, "AvailableBalance", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AvailableBalance), 150, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretBandedFelt(accountgv, bankBand, "WeekAvg", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.WeekAvg), 80, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretBandedFelt(accountgv, bankBand, "MonthAvg", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.MonthAvg), 80, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            // Currency, BankCode and AccountNumber carry no display format; their values show as
            // the bound property gives them.
            OpretBandedFelt(accountgv, bankBand, "Currency", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Currency), 80, false, false);
            OpretBandedFelt(accountgv, bankBand, "BankCode", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.BankCode), 50, true, false);
            OpretBandedFelt(accountgv, bankBand, "AccountNumber", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AccountNumber), 150, true, false);
            OpretBandedFelt(accountgv, bankBand, "BankLoginOwnerInit", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.BankLoginOwnerInit), 150, true, false);
            // The three LastSyncronized columns start hidden and have no display format, unlike
            // LastBankSync below, whose format is built from the culture.
            OpretBandedFelt(accountgv, bankBand, "LastSyncronized", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastSyncronized), 80, false, false);
            OpretBandedFelt(accountgv, bankBand, "LastSyncronizedOk", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastSyncronizedOk), 80, false, false);
            OpretBandedFelt(accountgv, bankBand, "LastSyncronizedResult", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastSyncronizedResult), 150, false, false);
            // The display format joins the current culture's short date and short time patterns.
            // Under da-DK, for example, that gives "dd-MM-yyyy HH:mm", shown as "05-03-2024
            // 14:30".
            OpretBandedFelt(accountgv, bankBand, "LastBankSync", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastBankSync), 80, false, false, true, DevExpress.Utils.FormatType.DateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
            OpretBandedFelt(accountgv, bankBand, "SyncStatus", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.SyncStatus), 80, false, false);

            // Ansvarlig and the reconciliation and approval fields after it all go into the bank
            // band. Of these, only Ansvarlig starts visible.
            OpretBandedFelt(accountgv, bankBand, "Ansvarlig", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Ansvarlig), 50, true, false);
            OpretBandedFelt(accountgv, bankBand, "BenytValuta", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.BenytValuta), 50, false, false);
            OpretBandedFelt(accountgv, bankBand, "AfstemtTilDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AfstemtTilDato), 50, false, false);
            OpretBandedFelt(accountgv, bankBand, "AfstemtAf", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AfstemtAf), 50, false, false);
            OpretBandedFelt(accountgv, bankBand, "GodkendtSidstDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.GodkendtSidstDato), 50, false, false);
            OpretBandedFelt(accountgv, bankBand, "LastReportDate", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastReportDate), 50, false, false);
            OpretBandedFelt(accountgv, bankBand, "GodkendtAf", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.GodkendtAf), 50, false, false);
            OpretBandedFelt(accountgv, bankBand, "Grupper", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Grupper), 50, false, false);
            // The caption is read before the column is built and, like the rest of this grid,
            // comes from BankAccount.
            var columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LinkedAccountId);

            // Built by hand rather than through OpretBandedFelt so it can get a Name and a lookup
            // editor. Its sort mode is therefore left at the grid default, not Custom.
            var LinkedAccountIdCol = new BandedGridColumn();
            accountgv.Columns.Add(LinkedAccountIdCol);
            // Placed in boligBand, not bankBand, so it sits with the bolig columns.
            boligBand.Columns.Add(LinkedAccountIdCol);
            // Name gives the column an identifier apart from its field binding. FieldName is what
            // binds it to LinkedAccountId on each row.
            LinkedAccountIdCol.Name = "LinkedAccountId";
            LinkedAccountIdCol.FieldName = "LinkedAccountId";
            LinkedAccountIdCol.Visible = true;
            LinkedAccountIdCol.Caption = columnCaption;
            // At 200 pixels this is the widest column in the grid, leaving room for the account
            // name the lookup shows. AllowEdit is never set to false here, so this is the one
            // column in this method that stays editable.
            LinkedAccountIdCol.Width = 200;

            // The lookup editor is returned to the caller so the same instance can be used outside
            // this grid.
            var riSLU = CreateRiLookUp(LinkedAccountIdCol, accountList, persistentRepository1);

            // These bolig-band columns are added after the lookup column, so in that band they
            // come after it, in this order.
            OpretBandedFelt(accountgv, boligBand, "FinSelskabNr", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabNr), 80, true, false);
            OpretBandedFelt(accountgv, boligBand, "FinansenhedTekst", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinansenhedTekst), 80, true, false);
            OpretBandedFelt(accountgv, boligBand, "FinSelskabsNavn", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabsNavn), 150, true, false);
            OpretBandedFelt(accountgv, boligBand, "FinSelskabsGruppe", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabsGruppe), 100, true, false);
            // Art starts visible in the bolig band; FinSelskabNr, FinansenhedTekst and
            // FinSelskabsNavn also start visible.
            OpretBandedFelt(accountgv, boligBand, "Art", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Art), 150, true, false);
            // The "_fml" field is unbound. Its text has to come from the view's unbound-column
            // data event, matched on this field name, so renaming it here needs the same change
            // there.
            OpretBandedFelt(accountgv, boligBand, "LikvidStatus_fml", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LikvidStatus), 150, true, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
            // Status_fml is unbound like LikvidStatus_fml but is placed in the bank band. It needs
            // the same handling in the unbound-data event, keyed on "Status_fml".
            OpretBandedFelt(accountgv, bankBand, "Status_fml", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Status), 80, true, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
            // Dato through ImportTypeStr go into the bank band hidden. Only KreditRamme gets the
            // "n2" number format.
            OpretBandedFelt(accountgv, bankBand, "Dato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Dato), 150, false, false);
            OpretBandedFelt(accountgv, bankBand, "PriorDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.PriorDato), 150, false, false);
            OpretBandedFelt(accountgv, bankBand, "Kommentar", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Kommentar), 150, false, false);
            OpretBandedFelt(accountgv, bankBand, "KreditRamme", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.KreditRamme), 150, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretBandedFelt(accountgv, bankBand, "SidstePostDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.SidstePostDato), 150, false, false);
            OpretBandedFelt(accountgv, bankBand, "Alarm", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Alarm), 150, false, false);
            OpretBandedFelt(accountgv, bankBand, "ImportTypeStr", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.ImportTypeStr), 150, false, false);

            // One hidden unbound column is created per configured address function, named
            // "Kodeid_" plus its id, e.g. "Kodeid_12". Cell values must come from the unbound-data
            // handler using that name.
            var adressefunktionList = BoligKoder.AdresseFunktionsKoder;

            // If no address functions are configured, none of these columns are created.
            if (SystemData.Instance.SystemSetting.AdressFunctions != null)
            {
                // Ids are handled in the order the setting lists them, so the columns appear in
                // that order. A repeated id would add a second column with the same field name.
                foreach (var adresseId in SystemData.Instance.SystemSetting.AdressFunctions)
                {
                    // If GetByKodeId returns null, ?. gives a null kodeTekst rather than throwing,
                    // and the whitespace check below treats that like blank text.
                    var kodeTekst = BoligKoder.GetByKodeId(adressefunktionList, adresseId)?.KodeTekst;
                    // An id with no matching code, or with blank code text, gets no column, so a
                    // header is never empty.
                    if (!string.IsNullOrWhiteSpace(kodeTekst))
                    {
                        // For example, id 12 whose code text is "Kontakt" gives a hidden,
                        // read-only column with field "Kodeid_12", caption "Kontakt" and width
                        // 150, placed in the bolig band.
                        OpretBandedFelt(accountgv, boligBand, $"Kodeid_{adresseId}", kodeTekst, 150, false, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
                    }
                }
            }

            // One hidden unbound column per record tag, named "Tag_" plus the tag id. Tags with a
            // blank title are skipped.
            var tagList = DsRecordTags.Instance.Load(SystemData.Instance.ValdafenDb);
            // foreach requires Load to return a non-null sequence; there is no null check here as
            // there is for AdressFunctions.
            foreach (var tag in tagList)
            {
                if (!string.IsNullOrWhiteSpace(tag.Title))
                {
                    // Tag columns go into the bank band, unlike the address-function columns. For
                    // example, tag id 7 titled "Vip" gives a hidden unbound column "Tag_7"
                    // captioned "Vip".
                    OpretBandedFelt(accountgv, bankBand, $"Tag_{tag.DsRecordTagId}", tag.Title, 150, false, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
                }
            }

            // Returns the lookup editor built by CreateRiLookUp, which is already registered in
            // persistentRepository1 and attached to the LinkedAccountId column.
            return riSLU;
        }

        /// <summary>
        /// Opret kolonner til bank-kontooversigten
        /// </summary>
        public void CreateKontoValgKolonner(GridView kontovalgView, bool isReport = false)
        {
            // Cleared first, so repeated calls rebuild the whole set instead of appending to it.
            kontovalgView.Columns.Clear();

            // Visible is set to true only for FinSelskabNr, Art, Name, ProviderId and
            // ProviderName; AccountId's visibility is left to AddField's default, and every other
            // column starts hidden. Columns added straight through AddField keep the grid's
            // default sort mode. Those made through OpretFelt (Type, Dato, PriorDato, the dynamic
            // columns and the sync columns) use custom sorting.
            var gridColumn = kontovalgView.Columns.AddField("FinSelskabNr");
            gridColumn.Visible = true;
            var caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.FinSelskabNr);
            gridColumn.Caption = caption;
            gridColumn.Width = 80;
            gridColumn.OptionsColumn.AllowEdit = false;

            // Every column in this picker is read-only. AllowEdit is set false on each one,
            // whether it is built here or through OpretFelt.
            gridColumn = kontovalgView.Columns.AddField("FinSelskabsNavn");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.FinSelskabsNavn);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("FinansenhedTekst");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.FinansenhedTekst);
            gridColumn.Caption = caption;
            gridColumn.Width = 80;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("Art");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Art);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("Name");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Name);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("Godkendt");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Godkendt);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("LastReportDate");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.LastReportDate);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // From here some captions come from CommonAccountFields rather than ExternalAccount.
            // Only the field name binds, so the bound rows just need properties with these names.
            gridColumn = kontovalgView.Columns.AddField("LastSyncronizedOk");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<CommonAccountFields>(i => i.LastSyncronizedOk);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("SidstePostDato");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<CommonAccountFields>(i => i.SidstePostDato);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("BankCode");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<CommonAccountFields>(i => i.BankCode);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;


            gridColumn = kontovalgView.Columns.AddField("AccountNumber");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<CommonAccountFields>(i => i.AccountNumber);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // Type is built through OpretFelt, hidden and read-only, so unlike the hand-built
            // columns around it, it sorts through CustomColumnSort.
            OpretFelt(kontovalgView, "Type", HelperReflectionExtensions.GetPropertyDisplayString<CommonAccountFields>(i => i.Type), 150, false, false);

            // This column has no data field. It is found by its Name, "DrawOnIt", so that name has
            // to stay as it is.
            gridColumn = kontovalgView.Columns.AddField(string.Empty);
            gridColumn.Visible = false;
            gridColumn.Name = "DrawOnIt";
            gridColumn.Width = 20;
            gridColumn.MinWidth = 20;
            gridColumn.OptionsColumn.AllowEdit = false;

            // GodkendtAf, TilDato and AfstemtAf follow the DrawOnIt column in the same hidden,
            // read-only, width-150 form.
            gridColumn = kontovalgView.Columns.AddField("GodkendtAf");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.GodkendtAf);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // TilDato has no display format here, so it shows in the grid's default date form.
            gridColumn = kontovalgView.Columns.AddField("TilDato");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.TilDato);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("AfstemtAf");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.AfstemtAf);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // Visible is not set here, so the visibility AddField gives a new column applies.
            gridColumn = kontovalgView.Columns.AddField("AccountId");
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.AccountId);
            gridColumn.Caption = caption;
            gridColumn.Width = 50;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("FinSelskabsGruppe");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.FinSelskabsGruppe);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;


            // ProviderId is visible in this picker, while the banded account grid keeps it hidden.
            gridColumn = kontovalgView.Columns.AddField("ProviderId");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.ProviderId);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("ProviderName");
            gridColumn.Visible = true;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.ProviderName);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("Kommentar");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Kommentar);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // The number format is set directly here rather than through OpretFelt. With "n2",
            // -5000 shows as "-5.000,00" under da-DK.
            gridColumn = kontovalgView.Columns.AddField("KreditRamme");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.KreditRamme);
            gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn.DisplayFormat.FormatString = "n2";
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // BookedBalance and UltimoDiff below get the same two-decimal format as KreditRamme,
            // with captions from CommonAccountFields and ExternalAccount respectively.
            gridColumn = kontovalgView.Columns.AddField("BookedBalance");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<CommonAccountFields>(i => i.BookedBalance);
            gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn.DisplayFormat.FormatString = "n2";
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("UltimoDiff");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.UltimoDiff);
            gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn.DisplayFormat.FormatString = "n2";
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("Alarm");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Alarm);
            gridColumn.Caption = caption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            gridColumn = kontovalgView.Columns.AddField("Ansvarlig");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.Ansvarlig);
            gridColumn.Caption = caption;
            gridColumn.Width = 80;
            gridColumn.OptionsColumn.AllowEdit = false;

            // BenytValuta is hidden and narrow, at 50 pixels, like AccountId.
            gridColumn = kontovalgView.Columns.AddField("BenytValuta");
            gridColumn.Visible = false;
            caption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.BenytValuta);
            gridColumn.Caption = caption;
            gridColumn.Width = 50;
            gridColumn.OptionsColumn.AllowEdit = false;

            // Dato and PriorDato take their captions from BankAccount, not ExternalAccount, and
            // are hidden with custom sorting.
            OpretFelt(kontovalgView, "Dato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Dato), 150, false, false);
            OpretFelt(kontovalgView, "PriorDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.PriorDato), 150, false, false);

            // Same address-function logic as the banded grid, except the columns go straight into
            // the view with no band. Ids with no code or blank code text are skipped.
            var adressefunktionList = BoligKoder.AdresseFunktionsKoder;

            if (SystemData.Instance.SystemSetting.AdressFunctions != null)
            {
                foreach (var adresseId in SystemData.Instance.SystemSetting.AdressFunctions)
                {
                    var kodeTekst = BoligKoder.GetByKodeId(adressefunktionList, adresseId)?.KodeTekst;
                    if (!string.IsNullOrWhiteSpace(kodeTekst))
                    {
                        // Each column is a hidden, read-only unbound string column named "Kodeid_"
                        // plus the id, so its values must come from this view's unbound-data
                        // handler.
                        OpretFelt(kontovalgView, $"Kodeid_{adresseId}", kodeTekst, 150, false, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
                    }
                }
            }

            // Tags are loaded again for this view, and blank titles are skipped as in the other
            // builders.
            var tagList = DsRecordTags.Instance.Load(SystemData.Instance.ValdafenDb);
            foreach (var tag in tagList)
            {
                if (!string.IsNullOrWhiteSpace(tag.Title))
                {
                    OpretFelt(kontovalgView, $"Tag_{tag.DsRecordTagId}", tag.Title, 150, false, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
                }
            }

            // Sync status and weekly or monthly averages are added only outside the report picker,
            // after the tag columns, so they end up last.
            if (!isReport)
            {
                // The format joins the culture's short date and short time patterns. Under en-US
                // that gives "M/d/yyyy h:mm tt".
                OpretFelt(kontovalgView, "LastBankSync", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastBankSync), 80, false, false, true, DevExpress.Utils.FormatType.DateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
                OpretFelt(kontovalgView, "SyncStatus", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.SyncStatus), 80, false, false);
                // WeekAvg and MonthAvg take their captions from ExternalAccount here, while the
                // banded and overview grids use BankAccount.
                OpretFelt(kontovalgView, "WeekAvg", HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.WeekAvg), 80, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
                OpretFelt(kontovalgView, "MonthAvg", HelperReflectionExtensions.GetPropertyDisplayString<ExternalAccount>(i => i.MonthAvg), 80, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");

            }
        }

        /// <summary>
        /// Runs only on an empty view: once columns exist, later calls return at once and do not
        /// refresh captions or layout.
        /// </summary>
        public void CreateBogholderiKolonner(GridView externalTransgv)
        {

            // Any column at all, including one added elsewhere, makes this return without adding
            // the rest of the set.
            if (externalTransgv.Columns.Count > 0)
                return;

            // Date, Text, Amount, CreationDate and AttachedFiles start visible; the rest start
            // hidden. Every column here is read-only and is added directly, so none uses custom
            // sorting.
            var col = externalTransgv.Columns.AddField("Date");
            col.Visible = true;
            var columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Date);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("Text");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Text);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("Amount");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Amount);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
            // Two decimals with group separators: -250 shows as "-250,00" under da-DK and 1234.5
            // as "1,234.50" under en-US.
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n2";

            col = externalTransgv.Columns.AddField("Currency");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Currency);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            // The caption is taken from BankTransaction even though this grid lists
            // ExternalTransaction rows. The field name alone decides the binding.
            col = externalTransgv.Columns.AddField("MappingTypeString");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.MappingTypeString);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("CreationDate");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.CreationDate);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            // BilagsNr is hidden at width 80. The Afstemt columns that follow are also hidden and
            // read-only, at widths of 50 to 150.
            col = externalTransgv.Columns.AddField("BilagsNr");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.BilagsNr);
            col.Caption = columnCaption;
            col.Width = 80;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("AfstemtNote");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.AfstemtNote);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("Afstemt");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Afstemt);
            col.Caption = columnCaption;
            col.Width = 50;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("AfstemtAf");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.AfstemtAf);
            col.Caption = columnCaption;
            col.Width = 50;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("AfstemtDen");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.AfstemtDen);
            col.Caption = columnCaption;
            col.Width = 80;
            col.OptionsColumn.AllowEdit = false;

            // "Unbound" is a decimal column with no data field. Its running values must come from
            // the unbound-data event. It is created with AddVisible and then hidden here, so it
            // starts out hidden.
            var gridColumn = externalTransgv.Columns.AddVisible("Unbound", Properties.Resources.ColumnsCreator_CreateBogholderiKolonner_Lobende);
            // Being a decimal unbound column, its cell values must be supplied as decimals by the
            // view's unbound-data handler; the "n2" format then shows them with two decimals.
            gridColumn.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            gridColumn.OptionsColumn.AllowEdit = false;
            gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn.DisplayFormat.FormatString = "n2";
            gridColumn.Visible = false;
            // The cell colours come from ColorHelper, the same pair the bank grid's running column
            // uses.
            gridColumn.AppearanceCell.BackColor = ColorHelper.UnboundBackgroundColor;
            gridColumn.AppearanceCell.ForeColor = ColorHelper.UnboundForegroundColor;

            // This column has no data field and is identified by the Name "AttachedFiles". Code
            // that looks for that name depends on the exact spelling.
            col = externalTransgv.Columns.AddField(string.Empty);
            col.Visible = true;
            col.Name = "AttachedFiles";
            col.Width = 20;
            col.MinWidth = 20;
            col.OptionsColumn.AllowEdit = false;

            // TransactionId is added after the running and AttachedFiles columns and is hidden,
            // with width 50.
            col = externalTransgv.Columns.AddField("TransactionId");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.TransactionId);
            col.Caption = columnCaption;
            col.Width = 50;
            col.OptionsColumn.AllowEdit = false;

            col = externalTransgv.Columns.AddField("UserMessage");
            col.Visible = false;
            // A memo editor lets multi-line messages show in full. Editing is still turned off
            // below.
            col.ColumnEdit = new RepositoryItemMemoEdit();
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.UserMessage);
            col.Caption = columnCaption;
            col.Width = 80;
            col.OptionsColumn.AllowEdit = false;
        }

        /// <summary>
        /// Same build-once rule as the bookkeeping grid: a view that already has columns is left as
        /// it is.
        /// </summary>
        public void CreateBankKolonner(GridView bankTransgv)
        {

            if (bankTransgv.Columns.Count > 0)
                return;

            // TransactionId comes first here and starts hidden. Date, Text, Amount, the running
            // column and AttachedFiles start visible, and every column is read-only.
            var col = bankTransgv.Columns.AddField("TransactionId");
            col.Visible = false;
            var columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.TransactionId);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("Date");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Date);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("Text");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Text);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("Amount");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Amount);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n2";

            col = bankTransgv.Columns.AddField("Currency");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Currency);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            // Balance and RemainingAmount below use "n2" like Amount, so 1234.5 shows as
            // "1.234,50" under da-DK.
            col = bankTransgv.Columns.AddField("Balance");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Balance);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n2";

            col = bankTransgv.Columns.AddField("RemainingAmount");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.RemainingAmount);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n2";

            // Type, MappingTypeString, State, DuplicateLevelStr and IsAutoMapped are hidden,
            // read-only text columns with no display format.
            col = bankTransgv.Columns.AddField("Type");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Type);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("MappingTypeString");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.MappingTypeString);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("ExtraData");
            col.Visible = false;
            // The memo editor lets multi-line ExtraData show across lines. AllowEdit is still set
            // false below, so it cannot be changed.
            col.ColumnEdit = new RepositoryItemMemoEdit();
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.ExtraData);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("State");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.State);
            col.Caption = columnCaption;
            col.Width = 80;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("UserMessage");
            col.Visible = false;
            col.ColumnEdit = new RepositoryItemMemoEdit();
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.UserMessage);
            col.Caption = columnCaption;
            col.Width = 80;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("DuplicateLevelStr");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.DuplicateLevelStr);
            col.Caption = columnCaption;
            col.Width = 80;
            col.OptionsColumn.AllowEdit = false;

            col = bankTransgv.Columns.AddField("IsAutoMapped");
            col.Visible = false;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.IsAutoMapped);
            col.Caption = columnCaption;
            col.Width = 80;
            col.OptionsColumn.AllowEdit = false;


            // This reuses the resource caption of the bookkeeping running column, and here the
            // column stays visible.
            var gridColumn = bankTransgv.Columns.AddVisible("Unbound", Properties.Resources.ColumnsCreator_CreateBogholderiKolonner_Lobende);
            gridColumn.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            gridColumn.OptionsColumn.AllowEdit = false;
            gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn.DisplayFormat.FormatString = "n2";
            // Unlike in the bookkeeping grid, this running column is left visible, so it shows
            // from the start.
            gridColumn.Visible = true;
            gridColumn.AppearanceCell.BackColor = ColorHelper.UnboundBackgroundColor;
            gridColumn.AppearanceCell.ForeColor = ColorHelper.UnboundForegroundColor;

            // This is the same no-field column with Name "AttachedFiles" as in the bookkeeping
            // grid. Its 20-pixel MinWidth stops it from being resized narrower than 20 pixels.
            col = bankTransgv.Columns.AddField(string.Empty);
            col.Visible = true;
            col.Name = "AttachedFiles";
            col.Width = 20;
            col.MinWidth = 20;
            col.OptionsColumn.AllowEdit = false;
        }

        /// <summary>
        /// Builds the columns only when the view is empty.
        /// </summary>
        public void CreateSearchKolonner(GridView bankTransgv)
        {
            if (bankTransgv.Columns.Count > 0)
                return;

            // All columns go through OpretFelt, so they sort through CustomColumnSort and are
            // read-only. TransactionId, FinselskabNr and Art start hidden.
            OpretFelt(bankTransgv, "TransactionId", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.TransactionId), 150, false, false);
            OpretFelt(bankTransgv, "Placering", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.Placering), 150, true, false);
            // FinselskabNr is spelled with a lower-case s to match the QuickSearchResult property
            // used for its caption, not the FinSelskabNr field of the account grids.
            OpretFelt(bankTransgv, "FinselskabNr", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.FinselskabNr), 80, false, false);
            OpretFelt(bankTransgv, "Art", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.Art), 80, false, false);
            OpretFelt(bankTransgv, "Date", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.Date), 150, true, false);
            OpretFelt(bankTransgv, "Text", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.Text), 150, true, false);
            // Amount is the only search column with a display format: "n2", two decimals.
            OpretFelt(bankTransgv, "Amount", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.Amount), 150, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            // Ignore, IsMapped and IsTilbageFoert are narrow, 60-pixel visible columns placed
            // before MatchType.
            OpretFelt(bankTransgv, "Ignore", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.Ignore), 60, true, false);
            OpretFelt(bankTransgv, "IsMapped", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.IsMapped), 60, true, false);
            OpretFelt(bankTransgv, "IsTilbageFoert", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.IsTilbageFoert), 60, true, false);
            OpretFelt(bankTransgv, "MatchType", HelperReflectionExtensions.GetPropertyDisplayString<QuickSearchResult>(i => i.MatchType), 150, true, false);
        }

        /// <summary>
        /// Matched bank rows reuse the BankTransaction display names for their captions. The view
        /// is built once and then left unchanged.
        /// </summary>
        public void CreateMatchedKolonner(GridView matchgv)
        {

            if (matchgv.Columns.Count > 0)
                return;

            // Five columns, all visible and read-only, in the order Date, Text, CreationDate,
            // Amount, Currency. None uses custom sorting, since OpretFelt is not used.
            var col = matchgv.Columns.AddField("Date");
            col.Visible = true;
            var columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Date);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = matchgv.Columns.AddField("Text");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Text);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = matchgv.Columns.AddField("CreationDate");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.CreationDate);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            // Amount is the only formatted column here: "n2", so 1234.5 shows as "1.234,50" under
            // da-DK.
            col = matchgv.Columns.AddField("Amount");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Amount);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n2";

            col = matchgv.Columns.AddField("Currency");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<BankTransaction>(i => i.Currency);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
        }

        /// <summary>
        /// Captions come from ExternalTransaction. The view is built once and then left unchanged.
        /// </summary>
        public void CreateMatchedBankKolonner(GridView matchgv)
        {

            if (matchgv.Columns.Count > 0)
                return;

            // The field names, order, widths and formats match CreateMatchedKolonner. Only the
            // type the captions are read from differs.
            var col = matchgv.Columns.AddField("Date");
            col.Visible = true;
            var columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Date);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = matchgv.Columns.AddField("Text");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Text);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = matchgv.Columns.AddField("CreationDate");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.CreationDate);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;

            col = matchgv.Columns.AddField("Amount");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Amount);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            col.DisplayFormat.FormatString = "n2";

            col = matchgv.Columns.AddField("Currency");
            col.Visible = true;
            columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<ExternalTransaction>(i => i.Currency);
            col.Caption = columnCaption;
            col.Width = 150;
            col.OptionsColumn.AllowEdit = false;
        }

        /// <summary>
        /// Cleared first, so every call rebuilds the full set, including the configured
        /// address-function and tag columns.
        /// </summary>
        public void CreateAccountOverViewKolonner(GridView accountgv)
        {
            accountgv.Columns.Clear();

            // Every column goes through OpretFelt, so all of them sort through CustomColumnSort
            // and none is editable. AccountId and ProviderId start hidden.
            OpretFelt(accountgv, "AccountId", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AccountId), 50, false, false);
            OpretFelt(accountgv, "ProviderId", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.ProviderId), 150, false, false);
            OpretFelt(accountgv, "ProviderName", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.ProviderName), 150, true, false);
            OpretFelt(accountgv, "Name", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Name), 150, true, false);
            OpretFelt(accountgv, "Type", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Type), 150, true, false);
            // The reconciliation, alarm and approval columns start hidden at width 150.
            OpretFelt(accountgv, "AfstemtTilDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AfstemtTilDato), 150, false, false);
            OpretFelt(accountgv, "AfstemtAf", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AfstemtAf), 150, false, false);
            OpretFelt(accountgv, "Alarm", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Alarm), 150, false, false);
            OpretFelt(accountgv, "LastReportDate", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastReportDate), 150, false, false);
            OpretFelt(accountgv, "GodkendtSidstDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.GodkendtSidstDato), 150, false, false);
            OpretFelt(accountgv, "GodkendtAf", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.GodkendtAf), 150, false, false);
            // Primo and ultimo balances and their differences are shown with two decimals, e.g.
            // 1234.5 as "1.234,50" under da-DK.
            OpretFelt(accountgv, "AccountBalancePrimo", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.AccountBalancePrimo), 150, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretFelt(accountgv, "BankBalancePrimo", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.BankBalancePrimo), 150, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            // The difference columns only display values the bound rows already carry; nothing is
            // computed here.
            OpretFelt(accountgv, "DifferencePrimo", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.DifferencePrimo), 150, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretFelt(accountgv, "AccountBalanceUltimo", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.AccountBalanceUltimo), 150, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretFelt(accountgv, "BankBalanceUltimo", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.BankBalanceUltimo), 150, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretFelt(accountgv, "DifferenceUltimo", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.DifferenceUltimo), 150, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");

            // AdmStopDAto is bound exactly as spelled, matching the DisplayAccountoverview
            // property named in its caption lambda.
            OpretFelt(accountgv, "AdmStartDato", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.AdmStartDato), 80, false, false);
            OpretFelt(accountgv, "AdmStopDAto", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.AdmStopDAto), 80, false, false);
            OpretFelt(accountgv, "Dato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Dato), 150, true, false);
            OpretFelt(accountgv, "PriorDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.PriorDato), 150, true, false);
            // WeekAvg and MonthAvg start hidden, with the same "n2" format as the balance columns.
            OpretFelt(accountgv, "WeekAvg", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.WeekAvg), 80, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretFelt(accountgv, "MonthAvg", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.MonthAvg), 80, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretFelt(accountgv, "Currency", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Currency), 80, false, false);
            OpretFelt(accountgv, "Grupper", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Grupper), 80, false, false);
            // BankCode, AccountNumber and Ansvarlig start visible; BankLoginOwnerInit and
            // Kommentar start hidden.
            OpretFelt(accountgv, "BankCode", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.BankCode), 50, true, false);
            OpretFelt(accountgv, "AccountNumber", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AccountNumber), 150, true, false);
            OpretFelt(accountgv, "BankLoginOwnerInit", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.BankLoginOwnerInit), 150, false, false);
            OpretFelt(accountgv, "Ansvarlig", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Ansvarlig), 150, true, false);
            OpretFelt(accountgv, "Kommentar", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Kommentar), 150, false, false);
            OpretFelt(accountgv, "LastSyncronized", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastSyncronized), 80, false, false);
            OpretFelt(accountgv, "LastSyncronizedOk", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastSyncronizedOk), 80, false, false);
            OpretFelt(accountgv, "LastSyncronizedResult", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastSyncronizedResult), 150, false, false);
            // LastBankSync gets no display format here, unlike the banded and picker grids, so it
            // shows in the grid's default date form.
            OpretFelt(accountgv, "LastBankSync", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LastBankSync), 80, false, false);
            OpretFelt(accountgv, "FinSelskabNr", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabNr), 150, true, false);
            OpretFelt(accountgv, "KreditRamme", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.KreditRamme), 150, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            // Captions mix BankAccount and DisplayAccountoverview. Binding needs only that the
            // bound rows expose each field name.
            OpretFelt(accountgv, "DifferenceKreditRamme", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.DifferenceKreditRamme), 150, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");

            OpretFelt(accountgv, "FinSelskabsNavn", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabsNavn), 150, false, false);
            OpretFelt(accountgv, "FinSelskabsGruppe", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabsGruppe), 100, false, false);
            OpretFelt(accountgv, "Art", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Art), 150, true, false);
            // LikvidkontoStatus is a bound field here, whereas the banded grid shows likvid status
            // through the unbound LikvidStatus_fml column.
            OpretFelt(accountgv, "LikvidkontoStatus", HelperReflectionExtensions.GetPropertyDisplayString<DisplayAccountoverview>(i => i.LikvidkontoStatus), 150, true, false);
            OpretFelt(accountgv, "SidstePostDato", HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.SidstePostDato), 150, false, false);
            // The code list is read once and looked up for each configured id, as in the other
            // account builders.
            var adressefunktionList = BoligKoder.AdresseFunktionsKoder;

            // If no address functions are configured, the overview gets no Kodeid columns.
            if (SystemData.Instance.SystemSetting.AdressFunctions != null)
            {
                foreach (var adresseId in SystemData.Instance.SystemSetting.AdressFunctions)
                {
                    var kodeTekst = BoligKoder.GetByKodeId(adressefunktionList, adresseId)?.KodeTekst;
                    if (!string.IsNullOrWhiteSpace(kodeTekst))
                    {
                        // Hidden, read-only unbound string columns named "Kodeid_" plus the id.
                        // Their values must come from this view's unbound-data handler.
                        OpretFelt(accountgv, $"Kodeid_{adresseId}", kodeTekst, 150, false, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
                    }
                }
            }

            // Tags are reloaded on every rebuild, and each tag with a non-blank title adds a
            // hidden unbound column "Tag_" plus its id.
            var tagList = DsRecordTags.Instance.Load(SystemData.Instance.ValdafenDb);
            foreach (var tag in tagList)
            {
                if (!string.IsNullOrWhiteSpace(tag.Title))
                {
                    OpretFelt(accountgv, $"Tag_{tag.DsRecordTagId}", tag.Title, 150, false, false).UnboundType = DevExpress.Data.UnboundColumnType.String;
                }
            }
        }

        /// <summary>
        /// Cleared first, so repeated calls do not duplicate the user columns.
        /// </summary>
        public void CreateUserOverViewKolonner(GridView accountgv)
        {
            accountgv.Columns.Clear();

            // Six visible, read-only columns, all captioned from DisplayUser and each 150 pixels
            // wide.
            OpretFelt(accountgv, "UserInit", HelperReflectionExtensions.GetPropertyDisplayString<DisplayUser>(i => i.UserInit), 150, true, false);
            OpretFelt(accountgv, "UserName", HelperReflectionExtensions.GetPropertyDisplayString<DisplayUser>(i => i.UserName), 150, true, false);
            OpretFelt(accountgv, "GroupName", HelperReflectionExtensions.GetPropertyDisplayString<DisplayUser>(i => i.GroupName), 150, true, false);
            OpretFelt(accountgv, "KontoAdgang", HelperReflectionExtensions.GetPropertyDisplayString<DisplayUser>(i => i.KontoAdgang), 150, true, false);
            OpretFelt(accountgv, "KontoTilknytningAdgang", HelperReflectionExtensions.GetPropertyDisplayString<DisplayUser>(i => i.KontoTilknytningAdgang), 150, true, false);
            OpretFelt(accountgv, "UserTypeString", HelperReflectionExtensions.GetPropertyDisplayString<DisplayUser>(i => i.UserTypeString), 150, true, false);
        }

        /// <summary>
        /// The field name must match a property on the bound row type, or the cell stays empty. The
        /// caption has no effect on binding. Sort mode Custom sends sorting through the view's
        /// CustomColumnSort event.
        /// </summary>
        public GridColumn OpretFelt(GridView gv, string fieldName, string caption, int width, bool visible = true, bool allowEdit = false, bool setFormat = false, DevExpress.Utils.FormatType formatType = DevExpress.Utils.FormatType.None, string formatString = "")
        {
            // AddField both creates the column and adds it to gv.Columns, so the returned column
            // is already part of the view.
            GridColumn col = gv.Columns.AddField(fieldName);
            col.Caption = caption;
            col.Width = width;
            col.Visible = visible;
            col.OptionsColumn.AllowEdit = allowEdit;
            // As in OpretBandedFelt, the format arguments count only when setFormat is true;
            // otherwise the default display format stays.
            if (setFormat)
            {
                col.DisplayFormat.FormatType = formatType;
                col.DisplayFormat.FormatString = formatString;
            }
            // Set on every column this overload makes, so any grid built through it must handle
            // CustomColumnSort for these columns to sort in the order it decides.
            col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            return col;
        }

        /// <summary>
        /// Creates a column that belongs to no view. The caller has to add it to a view's Columns
        /// before it shows.
        /// </summary>
        public static GridColumn OpretFelt(string fieldName, string caption, int width, bool visible = true, bool allowEdit = false, bool setFormat = false, DevExpress.Utils.FormatType formatType = DevExpress.Utils.FormatType.None, string formatString = "")
        {
            // Field, caption, width and visibility are set in the initializer. Apart from not
            // joining a view, it sets the same options as the instance overload.
            var col = new GridColumn { FieldName = fieldName, Caption = caption, Width = width, Visible = visible };
            col.OptionsColumn.AllowEdit = allowEdit;
            if (setFormat)
            {
                col.DisplayFormat.FormatType = formatType;
                col.DisplayFormat.FormatString = formatString;
            }
            col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            return col;
        }

        /// <summary>
        /// Report columns are appended without clearing first. Only CreateRapportColumns calls
        /// this, and it clears the view beforehand, so each column appears once.
        /// </summary>
        private void CreateReportColumnsNew(GridView rapportgv)
        {
            // The Bank column's caption comes from a resource string rather than a display name.
            // The other captions come from RapportTransaction.
            OpretFelt(rapportgv, "Bank", Properties.Resources.ColumnsCreator_CreateReportColumnsNew_Saldo_pr_, 150, true, false);
            // FinselskabNr, Art and BilagsNr start hidden; Date and BankTransDate start visible at
            // width 60.
            OpretFelt(rapportgv, "FinselskabNr", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.FinselskabNr), 50, false, false);
            OpretFelt(rapportgv, "Art", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.Art), 60, false, false);
            OpretFelt(rapportgv, "Date", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.Date), 60, true, false);
            OpretFelt(rapportgv, "BilagsNr", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.BilagsNr), 60, false, false);
            OpretFelt(rapportgv, "BankTransDate", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.BankTransDate), 60, true, false);


            // BankNote uses a memo editor so multi-line notes show in full, but it starts hidden
            // and read-only.
            var gridColumn = rapportgv.Columns.AddField("BankNote");
            gridColumn.Visible = false;
            gridColumn.ColumnEdit = new RepositoryItemMemoEdit();
            var columnCaption = HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.BankNote);
            gridColumn.Caption = columnCaption;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // ExtText is visible and shown as a memo. Its caption is a resource string, so it
            // changes with the resource language.
            gridColumn = rapportgv.Columns.AddField("ExtText");
            gridColumn.Visible = true;
            gridColumn.ColumnEdit = new RepositoryItemMemoEdit();
            gridColumn.Caption = Properties.Resources.ColumnsCreator_CreateReportColumnsNew_Bogforing;
            gridColumn.Width = 150;
            gridColumn.OptionsColumn.AllowEdit = false;

            // This column has no data field and is looked up by the Name "afstemt". It starts
            // hidden with a fixed 15-pixel minimum width.
            gridColumn = rapportgv.Columns.AddField(string.Empty);
            gridColumn.Visible = false;
            gridColumn.Name = "afstemt";
            gridColumn.Width = 15;
            gridColumn.MinWidth = 15;
            gridColumn.OptionsColumn.AllowEdit = false;

            // Diff starts hidden and Saldo visible, both in "n2": a balance of -1234.5 shows as
            // "-1.234,50" under da-DK.
            OpretFelt(rapportgv, "Diff", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.Diff), 80, false, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            OpretFelt(rapportgv, "Saldo", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.Saldo), 80, true, false, true, DevExpress.Utils.FormatType.Numeric, "n2");
            // Valuta is the last report column and starts hidden.
            OpretFelt(rapportgv, "Valuta", HelperReflectionExtensions.GetPropertyDisplayString<RapportTransaction>(i => i.Valuta), 60, false, false);
        }

        /// <summary>
        /// Rebuilds the report columns only on the first call or when the language changes; later
        /// calls with the same language keep the existing columns and any user layout on them.
        /// Captions come from resources and display names, so a language switch must rebuild to
        /// pick up the new text.
        /// </summary>
        public void CreateRapportColumns(GridView rapportgv, string language)
        {
            // _lastRapportColumn starts at -1, so the first call always builds. After that, 1
            // marks the report layout as built, and only a different language triggers a rebuild.
            if (_lastRapportColumn != 1 || !_lastRapportLanguage.Equals(language))
            {
                // Clearing removes the old columns together with any width, visibility or order
                // the user set on them before the rebuild. Trace: first call with "da" builds
                // because the marker is -1; a second call with "da" skips; a call with "en"
                // rebuilds because the language differs.
                rapportgv.Columns.Clear();
                CreateReportColumnsNew(rapportgv);
            }

            // Recorded after the check so the next call compares against the layout now shown.
            // Equals is ordinal and case-sensitive, so "DA" and "da" count as different languages.
            _lastRapportColumn = 1;
            _lastRapportLanguage = language;
        }

        /// <summary>
        /// Appends columns without clearing, so the view must be empty when this is called or the
        /// columns repeat.
        /// </summary>
        public void CreateFollowTransKolonner(GridView gridView)
        {
            // All nine columns start visible and read-only with custom sorting. Noter is the
            // narrowest at 20 pixels, and Amount has no display format here.
            OpretFelt(gridView, "Noter", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.Noter), 20, true, false);
            OpretFelt(gridView, "Placering", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.Placering), 60, true, false);
            OpretFelt(gridView, "Info", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.Info), 80, true, false);
            OpretFelt(gridView, "FinselskabNr", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.FinselskabNr), 40, true, false);
            OpretFelt(gridView, "Art", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.Art), 60, true, false);
            OpretFelt(gridView, "Date", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.Date), 60, true, false);
            OpretFelt(gridView, "BilagsNr", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.BilagsNr), 60, true, false);
            OpretFelt(gridView, "Text", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.Text), 100, true, false);
            OpretFelt(gridView, "Amount", HelperReflectionExtensions.GetPropertyDisplayString<FollowTransResult>(i => i.Amount), 80, true, false);
        }

        /// <summary>
        /// Appends columns without clearing, so the view must be empty when this is called.
        /// </summary>
        public void CreateNoteKolonner(GridView gridView)
        {
            // FileType comes first at 20 pixels; the other four note columns are 60 pixels wide,
            // visible and read-only with custom sorting.
            OpretFelt(gridView, "FileType", HelperReflectionExtensions.GetPropertyDisplayString<DisplayNote>(i => i.FileType), 20, true, false);
            OpretFelt(gridView, "Dato", HelperReflectionExtensions.GetPropertyDisplayString<DisplayNote>(i => i.Dato), 60, true, false);
            OpretFelt(gridView, "NoteType", HelperReflectionExtensions.GetPropertyDisplayString<DisplayNote>(i => i.NoteType), 60, true, false);
            OpretFelt(gridView, "Bemaerkning", HelperReflectionExtensions.GetPropertyDisplayString<DisplayNote>(i => i.Bemaerkning), 60, true, false);
            OpretFelt(gridView, "Tekst", HelperReflectionExtensions.GetPropertyDisplayString<DisplayNote>(i => i.Tekst), 60, true, false);
        }
    }
}
