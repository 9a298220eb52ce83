/*
 * Builds the rows of an alarm overview grid. RefreshData empties the list and then, on a
 * background task, reads alarm rules stored as XML in the system settings and loads bank accounts
 * and matched external accounts. Each external account that has a linked bank account is run
 * through GetRegel, and the first rule that matches adds one AlarmData row. GetAlarmList pairs an
 * empty dataset with its column definitions and a title, so the caller must await RefreshData to
 * fill it.
 */
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using BankAfstemningUI.Interface;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using KonvToolbox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BankAfstemningUI.Properties;

namespace BankAfstemningUI.DisplayClasses
{
    public class AlarmDataset : List<AlarmData>, IRefreshable
    {
        public async Task RefreshData()
        {
            // Clearing happens on the calling thread before the task starts, but every Add below
            // runs on a pool thread, so readers should wait for the returned task before using the
            // list.
            Clear();
            await Task.Run(() =>
            {
                SystemData.Instance.LogHandler.LogDebug("AlarmDataset RefreshData");
                // With no rule text at all, one row is added that carries only the Name text, and
                // the method stops.
                if (string.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.AlarmRegler))
                {
                    Add(new AlarmData
                    {
                        Name = Resources.AlarmDataset_RefreshData_Ingen_alarmer_fundet
                    });
                    return;
                }
                // The rule list is deserialized from the XML string. A null or empty result leaves
                // the list with no rows at all, because the return below skips the placeholder
                // added at the end.
                var regler = SerializerHelper
                    .LoadXmlString<List<AlarmRegel>>(SystemData.Instance.SystemSetting.AlarmRegler);
                if (regler == null || !regler.Any())
                {
                    return;
                }

                var bankAccountList = new BankAccountList(SystemData.Instance.ValdafenDb);
                SystemData.Instance.LogHandler.LogDebug("AlarmDataset RefreshData 1");
                // Bank accounts are fetched for the active user, settings and tags. They serve
                // only as a lookup table for the external accounts below.
                bankAccountList.GetBankAccounts(SystemData.Instance.ActiveUser, SystemData.Instance.UserSettings,
                    SystemData.Instance.SystemSetting.AdressFunctions, SystemData.Instance.TagIdList, true, true);
                SystemData.Instance.LogHandler.LogDebug("AlarmDataset RefreshData 1,1");
                var exAccountList = new ExternalAccountList(SystemData.Instance.ValdafenDb);
                exAccountList.GetMatchedExternalAccounts(
                    SystemData.Instance.ActiveUser, null,
                    new CalcMethodParams()
                    {
                        BenytKontoSaldo = SystemData.Instance.SystemSetting.BenytKontoSaldo,
                        KorrigerForReserved = SystemData.Instance.SystemSetting.KorrigerForReserveredePoster
                    }
                );
                SystemData.Instance.LogHandler.LogDebug("AlarmDataset RefreshData 1,2");

                SystemData.Instance.LogHandler.LogDebug("AlarmDataset RefreshData 2");
                foreach (var acc in exAccountList)
                {
                    // An external account is linked through LinkedAccountId, which must equal a
                    // bank account's AccountId. External accounts with no such bank account
                    // produce no alarm.
                    var b = bankAccountList.Find(p => p.AccountId == acc.LinkedAccountId);
                    if (b == null)
                    {
                        continue;
                    }

                    // Both accounts are flattened into one AccountFormulaFields object, and the
                    // rule patterns are evaluated against its properties.
                    var formelValues = FormulaHelper.AccountsToAccountFormulaFields(b, acc);
                    var final = GetRegel(formelValues, regler);
                    if (final == null)
                    {
                        continue;
                    }

                    // A null FinSelskabNr is shown as 0. The rule supplies Navn and Kommentar, and
                    // the account supplies the rest.
                    var alarmData = new AlarmData
                    {
                        Finselskabnr = acc.FinSelskabNr ?? 0,
                        Konto = acc.Art,
                        Navn = final.Navn,
                        Kommentar = final.Kommentar,
                        ProviderId = acc.ProviderId,
                        ProviderName = acc.ProviderName,
                        Name = acc.Name,
                        BankCode = acc.BankCode,
                        AccountNumber = acc.AccountNumber
                    };
                    Add(alarmData);
                }

                SystemData.Instance.LogHandler.LogDebug("AlarmDataset RefreshData 3");
                // This runs only when rules existed but none matched any account. It adds a single
                // "no alarms" row using Navn and Kommentar.
                if (!this.Any())
                {
                    Add(new AlarmData
                    {
                        Navn = Resources.No_alarms,
                        Kommentar = Resources.No_Alarms_found
                    });
                }
            });
        }

        /// <summary>
        /// Returns the first rule, by ascending Prioritet, whose pattern is true for the given
        /// fields, or null. For example, if rules with Prioritet 1 and 5 both match, the one with 1
        /// is returned. Any exception while parsing or evaluating ends the whole search with null,
        /// so rules after the failing one are not tried.
        /// </summary>
        public AlarmRegel GetRegel(AccountFormulaFields formelValues, List<AlarmRegel> regler)
        {
            try
            {
                
                if (regler != null)
                {
                    foreach (var reg in regler.OrderBy(p=> p.Prioritet))
                    {
                        // The pattern is first rewritten by ReplacePattern for
                        // AccountFormulaFields and then parsed as a DevExpress criteria
                        // expression.
                        var expression = CriteriaOperator.Parse(reg.Pattern.ReplacePattern<AccountFormulaFields>());
                        // The evaluator resolves property names in the expression through the
                        // TypeDescriptor properties of formelValues.
                        var fns1 = TypeDescriptor.GetProperties(formelValues);
                        var eval = new ExpressionEvaluator(fns1, expression);
                        var result = eval.Evaluate(formelValues);

                        // Convert.ToBoolean turns a null result into false, so a rule that yields
                        // null counts as no match.
                        if (Convert.ToBoolean(result))
                        {
                            return reg;
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        public static GridData<AlarmDataset> GetAlarmList()
        {
           
            var gd = new GridData<AlarmDataset>
            {
                Data = new AlarmDataset(),
                Columns = new List<GridColumn>(),
                DataTitle = Resources.Alarmeroversigt
            };
            // Each column's first argument matches an AlarmData property name, and its caption
            // comes from that property's display string. Every column is given the value 50.
            gd.Columns.Add(ColumnsCreator.OpretFelt("Finselskabnr", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.Finselskabnr), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Konto", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.Konto), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Navn", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.Navn), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Kommentar", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.Kommentar), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("ProviderId", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.ProviderId), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("ProviderName", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.ProviderName), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("Name", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.Name), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("BankCode", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.BankCode), 50));
            gd.Columns.Add(ColumnsCreator.OpretFelt("AccountNumber", HelperReflectionExtensions.GetPropertyDisplayString<AlarmData>(i => i.AccountNumber), 50));

            return gd;
        }
    }
}
