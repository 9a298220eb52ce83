/*
 * Custom-paints cells in the external and bank transaction grids and moves bank transactions into
 * journal lines ("kladdelin") using the auto rules stored as XML in the system settings. The two
 * CustomDrawCell handlers fetch the row behind each cell. They choose a background from its
 * mapping, Ignore and IsTilbageFoert state or from its duplicate level, and put state icons into
 * the "AttachedFiles" column. The BogforAutoLinjer methods check that rules exist, build
 * per-account transaction lists, hand them to TransferKladdelin, then refresh the data and may
 * call TryShowBolig. VisKladdelin, RemoveLinjer and RemoveLinjerExtern act on the rows selected in
 * a grid, and all three first require a normal license.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using KonvToolbox;
using KonvBririZaToolbox.Bolig4Integration;
using UiDialogs = KonvUiToolbox.Dialogs;

namespace BankAfstemningUI
{
    public partial class MainForm
    {
        #region CustomDrawCell

        /// <summary>
        /// Colors external rows by taking the first state that holds: IsMapped, then Ignore, then
        /// IsTilbageFoert. A mapped Normal row with links gets MappedColor. If its linked bank
        /// transactions cannot be found or any lies outside the selected period, its AttachedFiles
        /// cell also gets the WrongPeriod icon. A Normal row with no links, or a PartialMapping
        /// row, gets WrongMapped. A mapped row of any other MappingType gets no color call here.
        /// </summary>
        private void ExternalTransgv_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                var gvExternal = sender as GridView;
                // When the sender is not a GridView, the handler returns and the grid paints the
                // cell with its defaults.
                if (gvExternal == null) return;

                var row = gvExternal.GetRow(e.RowHandle) as ExternalTransaction;
                if (row == null) return;

                // True when this row is among the grid's selected rows; it is passed to every
                // DrawTransactionCells call below.
                var isKeyDown = gvExternal.GetSelectedRows().Contains(e.RowHandle);

                if (row.IsMapped)
                {
                    if (row.MappingType == MappedType.Normal)
                    {
                        if (row.LinkedTransactionIds.Any())
                        {
                            // Keeps the loaded bank transactions whose TransactionId appears among
                            // the row's linked ids, searching the id list once for each bank
                            // transaction.
                            var b = PersistentData.BankTransactionList.Where(bt => bt.TransactionId == row.LinkedTransactionIds.Find(i => i == bt.TransactionId)).ToList();
                            // Example: if one of two linked bank transactions is dated after
                            // GetSelectedToDate, Exists is true and the row is marked as out of
                            // period. Finding none of them counts the same way.
                            if (b.Count <= 0 || b.Exists(c => c.Date < GetSelectedFromDate() || c.Date > GetSelectedToDate()))
                            {
                                DrawTransactionCells(e, row.IsMapped, ColorHelper.MappedColor, isKeyDown);

                                // Only the AttachedFiles cell gets the marker; its background is
                                // filled by hand because setting Handled below stops the grid
                                // painting that cell itself.
                                if (e.Column.Name == "AttachedFiles")
                                {
                                    using var brush = new SolidBrush(ColorHelper.MappedColor);
                                    e.Graphics.FillRectangle(brush, e.Bounds);
                                    ISvgPaletteProvider svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                                    Bitmap cachedBitmap = Properties.Resources.WrongPeriod.Render(svgPaletteProvider, 0.5, DefaultBoolean.Default, DefaultBoolean.Default) as Bitmap;
                                    e.Cache.DrawImage(cachedBitmap, e.Bounds.Location);
                                    // With Handled set, the grid skips its default drawing, so
                                    // this cell shows only the fill and the half-scale icon.
                                    e.Handled = true;
                                }
                            }
                            else
                            {
                                DrawTransactionCells(e, row.IsMapped, ColorHelper.MappedColor, isKeyDown);
                            }
                        }
                        else
                        {
                            DrawTransactionCells(e, row.IsMapped, ColorHelper.WrongMapped, isKeyDown);
                        }
                    }

                    // A separate if rather than else: a Normal row cannot match here, so each
                    // mapped row gets at most one color call.
                    if (row.MappingType == MappedType.PartialMapping)
                    {
                        DrawTransactionCells(e, row.IsMapped, ColorHelper.WrongMapped, isKeyDown);
                    }
                }
                else if (row.Ignore)
                {
                    DrawTransactionCells(e, row.Ignore, ColorHelper.IgnoreColor, isKeyDown);
                }
                else if (row.IsTilbageFoert)
                {
                    DrawTransactionCells(e, row.IsTilbageFoert, ColorHelper.TilbagefortColor, isKeyDown);
                }

                #region Icons

                // Runs for every row after the color branches, mapped or not. When the row has a
                // journal line (KladdeLinId > 0), the calculator icon is drawn at the cell's
                // top-left corner. On a wrong-period cell it lands on top of the WrongPeriod icon.
                if (PersistentData.HasNormalLicense() && e.Column.Name == "AttachedFiles" && row.KladdeLinId > 0)
                {
                    ISvgPaletteProvider svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                    Bitmap aboveImage = Properties.Resources.ic_fluent_calculator_24_filled.Render(svgPaletteProvider, 0.8, DefaultBoolean.Default, DefaultBoolean.Default) as Bitmap;
                    e.Cache.DrawImage(aboveImage, e.Bounds.Location);
                }

                #endregion

            }
            catch
            {
                // omitted
            }
        }

        /// <summary>
        /// Returns the auto rule that would apply to an open bank transaction, or null. Null means
        /// one of these: the transaction is already reversed, ignored, mapped or has a journal
        /// line; no rules are configured; EAgv has no focused row; the focused account is
        /// ExtremeKontoTerminer; or that account has no linked bank account. The rule XML is parsed
        /// again on every call.
        /// </summary>
        private BogfoerRegel HasAutoregel(BankTransaction bt)
        {
            if (bt.IsTilbageFoert || bt.Ignore || bt.IsMapped || bt.KladdeLinId > 0)
                return null;

            if (string.IsNullOrEmpty(SystemData.Instance.SystemSetting.BogforAutoRegler))
                return null;

            // The account comes from the row focused in EAgv, not from the transaction's own
            // BankAccountId.
            if (!DevExpressHelper.GetFocusedRowData(EAgv, out ExternalAccount ea))
                return null;
            if (ea.ReconciliationType == ReconType.ExtremeKontoTerminer)
                return null;

            BankAccount account = PersistentData.ExternalAccountToLinkedBankAccount(ea);
            if (account == null) return null;

            // The transaction is turned into the formula field that GetRegel tests against each
            // deserialized rule.
            TransactionFormulaField transactionField = FormulaHelper.BankTransactionToTransactionFormulaField(bt, account, ea);

            List<BogfoerRegel> bogfRegler = SerializerHelper.LoadXmlString<List<BogfoerRegel>>(SystemData.Instance.SystemSetting.BogforAutoRegler);
            return PersistentData.BankTransactionList.GetRegel(transactionField, bogfRegler);
        }

        /// <summary>
        /// Reports a duplicate level only while ShowDuplicates is on; None makes ColorAmount leave
        /// the cell as it is.
        /// </summary>
        private DubletLevel IsDoublet(BankTransaction bt)
        {
            if (!PersistentData.ShowDuplicates) return DubletLevel.None;
            return bt.DuplicateLevel;
        }

        /// <summary>
        /// Amount cells are colored for every license; the icon logic below runs only with a normal
        /// license and only for the AttachedFiles column.
        /// </summary>
        private void BankTransgv_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            try
            {
                BankTransaction row = DevExpressHelper.GetCurrentRow<BankTransaction>(sender, e);
                if (row == null) return;

                // The Amount column name is built through MakeColName, while AttachedFiles is
                // compared by its literal name.
                if (e.Column.Name.Equals(ColumnHelper.MakeColName("Amount")))
                {
                    ColorAmount(e, row);
                }

                if (!PersistentData.HasNormalLicense()) return;
                if (!e.Column.Name.Equals("AttachedFiles")) return;
                DrawBankCellImage(e, row);
            }
            catch
            {
                // omitted
            }
        }

        /// <summary>
        /// Draws at most one icon. A mapped row gets the wrong-period marker only when it has links
        /// and those links are missing or out of period; otherwise it returns without drawing. For
        /// unmapped rows the first match wins: negative BankAccountId shows the dublet icon, then a
        /// journal line shows the calculator, then files show the attach icon, then a matching auto
        /// rule shows the rule icon. Example: an unmapped row with KladdeLinId 5 and two files
        /// shows only the calculator.
        /// </summary>
        private void DrawBankCellImage(RowCellCustomDrawEventArgs e, BankTransaction row)
        {
            if (row.IsMapped)
            {
                if (!row.LinkedTransactionIds.Any()) return;

                List<ExternalTransaction> b = PersistentData.ExternalTransactionList.Where(bt => bt.TransactionId == row.LinkedTransactionIds.Find(i => i == bt.TransactionId)).ToList();
                // Returns when every linked external transaction was found inside the period,
                // leaving default painting.
                if (b.Count > 0 && !b.Exists(c => c.Date < GetSelectedFromDate() || c.Date > GetSelectedToDate())) return;

                // Handled is set before the manual fill so the grid does not paint over it; the
                // marker is drawn at half scale, the other icons at 0.8.
                e.Handled = true;
                using var brush = new SolidBrush(ColorHelper.MappedColor);
                e.Graphics.FillRectangle(brush, e.Bounds);

                ISvgPaletteProvider svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                Image cachedBitmap = Properties.Resources.WrongPeriod.Render(svgPaletteProvider, 0.5, DefaultBoolean.Default, DefaultBoolean.Default);
                e.Cache.DrawImage(cachedBitmap, e.Bounds.Location);
            }
            else
            {
                // A negative BankAccountId is checked first, so such a row never shows the
                // calculator, attach or rule icon.
                if (row.BankAccountId < 0)
                {
                    ISvgPaletteProvider svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                    Bitmap aboveImage = Properties.Resources.ic_fluent_dublet_24_filled.Render(svgPaletteProvider, 0.8, DefaultBoolean.Default, DefaultBoolean.Default) as Bitmap;
                    e.Cache.DrawImage(aboveImage, e.Bounds.Location);
                    return;
                }
                if (row.KladdeLinId > 0)
                {
                    ISvgPaletteProvider svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                    Bitmap aboveImage = Properties.Resources.ic_fluent_calculator_24_filled.Render(svgPaletteProvider, 0.8, DefaultBoolean.Default, DefaultBoolean.Default) as Bitmap;
                    e.Cache.DrawImage(aboveImage, e.Bounds.Location);
                    return;
                }
                if (row.AttachedFiles?.Any() == true)
                {
                    if (!row.AttachedFiles.Any()) return;
                    ISvgPaletteProvider svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                    Point aboveImageLocation = e.Bounds.Location;
                    e.Cache.DrawImage(Properties.Resources.ic_fluent_attach_24_filled.Render(svgPaletteProvider, 0.8, DefaultBoolean.Default, DefaultBoolean.Default), aboveImageLocation);
                    return;
                }
                // Called for each painted unmapped cell without files or journal line, so rule XML
                // parsing happens during painting.
                if (HasAutoregel(row) == null) return;

                {
                    ISvgPaletteProvider svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
                    Point aboveImageLocation = e.Bounds.Location;
                    e.Cache.DrawImage(Properties.Resources.ic_fluent_rule_24_filled.Render(svgPaletteProvider, 0.8, DefaultBoolean.Default, DefaultBoolean.Default), aboveImageLocation);
                }
            }
        }

        /// <summary>
        /// Maps duplicate levels in pairs onto background colors; PossibleDuplicate has its own
        /// color. Any level other than None gets DiffForegroundColor, even one not named in the
        /// switch, which keeps its background.
        /// </summary>
        private void ColorAmount(RowCellCustomDrawEventArgs e, BankTransaction row)
        {
            DubletLevel isDoublet = IsDoublet(row);
            if (isDoublet == DubletLevel.None) return;

            switch (isDoublet)
            {
                case DubletLevel.Duplicate:
                case DubletLevel.OldDuplicate:
                    e.Appearance.BackColor = ColorHelper.DubletLevelFullColor;
                    break;
                case DubletLevel.BalanceAndAmountMatch:
                case DubletLevel.BalanceAndDateMatch:
                    e.Appearance.BackColor = ColorHelper.BalanceStateDiffColor;
                    break;
                case DubletLevel.TextAndDateMatch:
                case DubletLevel.TextAndAmountMatch:
                    e.Appearance.BackColor = ColorHelper.TextStateDiffColor;
                    break;
                case DubletLevel.AmounAndDateMatch:
                case DubletLevel.AmountMatch:
                    e.Appearance.BackColor = ColorHelper.AmountStateDiffColor;
                    break;
                case DubletLevel.PossibleDuplicate:
                    e.Appearance.BackColor = ColorHelper.DoubleMarkedButKeptColor;
                    break;
            }
            e.Appearance.ForeColor = ColorHelper.DiffForegroundColor;
        }

        #endregion

        #region BogforAutoLinjer

        /// <summary>
        /// For each account except ExtremeKontoTerminer, builds the transactions of the
        /// AfstemFromDate–AfstemToDate period and creates journal lines for them. The first failing
        /// account stops the loop with an error status and skips UpdateData; lines already created
        /// for earlier accounts stay. The finally block restores the panel width and calls
        /// StopWorking on every exit. Exceptions reach ShowError only after that cleanup.
        /// </summary>
        private void AutoBogforAutoLinjerAccounts(ExternalAccountList accounts)
        {
            if (string.IsNullOrEmpty(SystemData.Instance.SystemSetting.BogforAutoRegler))
            {
                SetStatusLbl(Properties.Resources.MainForm_BogforAutoLinjer_Ingen_opsatte_autobogforings_regler, true);
                return;
            }

            try
            {
                // The panel is widened during the run and set back to 225 in the finally block.
                progresspanel.Width = 300;
                SetProgressPosition();

                StartWorking(Properties.Resources.MainForm_AutoMergeAllAccount_Autoafstemmer_konti___);

                try
                {
                    List<BogfoerRegel> bogfRegler = SerializerHelper.LoadXmlString<List<BogfoerRegel>>(SystemData.Instance.SystemSetting.BogforAutoRegler);
                    int noteType = SystemData.Instance.SystemSetting.NoteType;
                    int kladdehovedId = SystemData.Instance.UserSettings.KladdehovedId ?? 0;
                    // An empty or unreadable rule list returns with no status message; the finally
                    // block still resets the panel.
                    if (bogfRegler == null || !bogfRegler.Any()) return;

                    int accountCount = accounts.Count;
                    // The counter advances only for accounts that are processed. Example: with
                    // three accounts and the middle one ExtremeKontoTerminer, the labels read 1 of
                    // 3 and 2 of 3.
                    int accountCounter = 1;

                    foreach (ExternalAccount ea in accounts)
                    {
                        if (ea.ReconciliationType != ReconType.ExtremeKontoTerminer)
                        {
                            Working(progressPanel1.Caption, string.Format(Properties.Resources.MainForm_AutoKonterAllAccount_Konto, ea.Name, accountCounter++, accountCount), true);

                            // An account without a linked id is queried with id 0.
                            BankTransactionList txList = PersistentData.CreateBankTransactionList(
                                ea.LinkedAccountId ?? 0, PersistentData.AfstemFromDate, PersistentData.AfstemToDate, SystemData.Instance.SystemSetting.HandleDoubleTransactions);
                            // Accounts with no transactions in the period are passed over without
                            // creating a TransferKladdelin.
                            if (txList.Count > 0)
                            {
                                TransferKladdelin kladdelin = new TransferKladdelin(SystemData.Instance, ea, PersistentData.ExternalAccountToLinkedBankAccount(ea), true);
                                if (!kladdelin.CreateKladdelin(txList, kladdehovedId, false, noteType, string.Empty, false,
                                          SystemData.Instance.UserSettings.DankladdelinIEn, 
                                          SystemData.Instance.UserSettings.BankaccountFirst, 
                                          SystemData.Instance.UserSettings.EkstraDataAsNote))
                                {
                                    SetStatusLbl(Properties.Resources.MainForm_KLaddelinoprettelseFejl, true);
                                    return;
                                }
                            }
                        }
                    }

                    // The data is refreshed only after every account has succeeded.
                    UpdateData(new UpdateBehavior());

                    SetStatusLbl(Properties.Resources.MainForm_AutoMergeChosenAccount_Postering_er__autokonteret, true);

                    TryShowBolig();
                }
                finally
                {
                    progresspanel.Width = 225;
                    StopWorking();
                }
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message, true, Properties.Resources.MainForm_BogforAutoLinjer_Fejl_ved_oprettelse_af_bogforingslinje_r_);
            }
        }

        /// <summary>
        /// Does nothing unless the VisBolig user setting is on. It then calls VisBolig through
        /// BririZaKald for the current DbId, and only when BririZaRunning returns true.
        /// </summary>
        private static void TryShowBolig()
        {
            if (!SystemData.Instance.UserSettings.VisBolig) return;

            BririZaKald uk = new BririZaKald(SystemData.Instance.DbId);
            if (uk.BririZaRunning())
                uk.VisBolig();
        }

        /// <summary>
        /// Runs the per-account transfer over every account in ExternalAfstemAccountList.
        /// </summary>
        private void AutoBogforAutoLinjerAllAccount()
        {
            AutoBogforAutoLinjerAccounts(PersistentData.ExternalAfstemAccountList);
        }

        /// <summary>
        /// Transfers the whole loaded BankTransactionList, using the external account of its first
        /// item's BankAccountId. Unlike the per-account path it does not call UpdateData
        /// afterwards, and TryShowBolig runs before the success status is set.
        /// </summary>
        private void BogforAutoLinjer()
        {
            if (string.IsNullOrEmpty(SystemData.Instance.SystemSetting.BogforAutoRegler))
            {
                SetStatusLbl(Properties.Resources.MainForm_BogforAutoLinjer_Ingen_opsatte_autobogforings_regler, true);
                return;
            }

            // An empty list returns without a status message.
            if (PersistentData.BankTransactionList.Count == 0) return;

            ExternalAccount ea = PersistentData.BankAccountIdToExternalAccount(PersistentData.BankTransactionList[0].BankAccountId);
            int i = SystemData.Instance.UserSettings.KladdehovedId ?? 0;
            int noteType = SystemData.Instance.SystemSetting.NoteType;
            // ExtremeKontoTerminer accounts are left out here just as in the per-account path.
            if (ea.ReconciliationType == ReconType.ExtremeKontoTerminer) return;
            try
            {
                TransferKladdelin kladdelin = new TransferKladdelin(SystemData.Instance, ea, PersistentData.ExternalAccountToLinkedBankAccount(ea), true);
                if (kladdelin.CreateKladdelin(PersistentData.BankTransactionList, i, false, noteType, string.Empty, false,
                        SystemData.Instance.UserSettings.DankladdelinIEn, 
                        SystemData.Instance.UserSettings.BankaccountFirst,
                        SystemData.Instance.UserSettings.EkstraDataAsNote))
                {
                    TryShowBolig();
                    SetStatusLbl(Properties.Resources.MainForm_BogforAutoLinjer_bogforingslinje_r__overfort_til_bogforingskladde, true);
                }
                else
                    SetStatusLbl(Properties.Resources.MainForm_KLaddelinoprettelseFejl, true);
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message, true, Properties.Resources.MainForm_BogforAutoLinjer_Fejl_ved_oprettelse_af_bogforingslinje_r_);
            }
        }

        #endregion

        /// <summary>
        /// Shows where the journal lines of the selected bank rows were placed. It only considers
        /// rows with KladdeLinId &gt; 0 and does nothing when none are selected.
        /// </summary>
        private void VisKladdelin()
        {
            if (!PersistentData.HasNormalLicense()) return;

            List<BankTransaction> banktx = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv)
                .Where(bt => bt.KladdeLinId > 0).ToList();
            if (banktx.Count == 0) return;

            UserMessages placementResult = new TransferKladdelin(SystemData.Instance).GetPlacement(banktx);

            InfoMessageUc.ShowInfoDialog(Properties.Resources.MainForm_VisKladdelin_Kladde_linje_placering_er_, placementResult);
        }

        /// <summary>
        /// Deletes the journal lines of the selected bank rows that have KladdeLinId &gt; 0, but
        /// only after the user answers Yes.
        /// </summary>
        private void RemoveLinjer()
        {
            if (!PersistentData.HasNormalLicense()) return;

            List<BankTransaction> banktx = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv)
                .Where(bt => bt.KladdeLinId > 0).ToList();
            if (banktx.Count == 0) return;

            if (UiDialogs.QuestionBox(Properties.Resources.MainForm_RemoveLinjer_Onsker_du_at_slette_oprettede_bogforingslinje_r___,
                    Properties.Resources.MainForm_RemoveLinjer_Slet_bogforingslinje_r_, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                return;

            PersistentData.BankTransactionList.RemoveKladdelin(banktx);
            SetStatusLbl(Properties.Resources.MainForm_RemoveLinjer_bogforingslinje_r__slettet_fra_bogforingskladde, true);
        }

        /// <summary>
        /// Unlike RemoveLinjer, it does not filter the selected external rows by KladdeLinId or
        /// check for an empty selection, so the question is shown every time.
        /// </summary>
        private void RemoveLinjerExtern()
        {
            if (!PersistentData.HasNormalLicense()) return;

            List<ExternalTransaction> extx = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            if (UiDialogs.QuestionBox(Properties.Resources.MainForm_RemoveLinjer_Onsker_du_at_slette_oprettede_bogforingslinje_r___,
                    Properties.Resources.MainForm_RemoveLinjer_Slet_bogforingslinje_r_, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes) return;

            PersistentData.BankTransactionList.RemoveKladdelin(extx);

            SetStatusLbl(Properties.Resources.MainForm_RemoveLinjer_bogforingslinje_r__slettet_fra_bogforingskladde, true);
        }

        /// <summary>
        /// Opens GodkendDlg prefilled with the active user's initials and the current time. On OK
        /// it writes the dialog's Kommentar into nytekst and returns true. Any other result leaves
        /// nytekst unchanged and returns false.
        /// </summary>
        private bool RetTekstDialog(ref object nytekst)
        {
            GodkendDlg oDialog = new GodkendDlg(SystemData.Instance.ActiveUser.UserInit, DateTime.Now, "", ""
                , true, GodkendtTyper.Bankbogfoering, false, false) { Text = Properties.Resources.MainForm_BogforLinjer_Bogforingstekst };
            if (oDialog.ShowDialog() != DialogResult.OK)
                return false;
            nytekst = oDialog.Kommentar;
            return true;
        }
    }
}
