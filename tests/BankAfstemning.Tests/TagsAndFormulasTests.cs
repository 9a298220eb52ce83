/*
 * Checks record tags, tag formulas, the DoSql function, alarm rules and the translation of bank
 * texts on one bank account. The constructor adds an account with balance -1200 and credit limit
 * 500 and two bank lines, and keeps that account. It then registers DoSql and empties the shared
 * tag list so no test sees another's tags. Formula evaluates the text after the Fml_ prefix with
 * the fields built from the account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using KonvToolbox;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Tags, tag formulas, alarm rules and the translation of bank texts, on one bank account that
    /// is 700 over its credit limit of 500.
    /// </summary>
    public class TagsAndFormulasTests : StandInDatabase
    {
        private readonly BankAccount _account;

        public TagsAndFormulasTests()
        {
            Execute(@"insert into DSBankAccount (DSUserId, Id, Name, BankCode, AccountNumber, BookedBalance, KreditRamme) values (0, 'k1', 'Drift', '1234', '0001234567', -1200, 500)
                      insert into DSBankTransaction (DSBankAccountId, Id, [Date], Amount) values (1, 't1', '2024-03-04', 10), (1, 't2', '2024-03-05', 20)");
            var list = new BankAccountList(Db);
            list.GetBankAccounts(null, null, null, null, true);
            _account = list.Single();
            DoSqlOperator.Register();
            DsRecordTags.Instance.Clear();
        }

        private string Formula(string formula) => _account.DoFormula("Fml_" + formula, FormulaHelper.AccountsToTagFormulaField(_account));

        /// <summary>
        /// The tag list keeps the database of its first save, as the program has one, so one test saves.
        /// </summary>
        [Fact]
        public void Tags_AreSavedAndLoaded_AFormulaTagIsComputedForTheAccount_AndATagMarkedNegativeIsDeleted()
        {
            DsRecordTags.Instance.Add(new DsRecordTag { Title = "Ansvar", TagType = TagType.Simple });
            DsRecordTags.Instance.Add(new DsRecordTag { Title = "Poster", TagType = TagType.Formula,
                Formula = "Iif([Saldo] < -[Kredit ramme], 'Over ramme', 'Ok') + ' ' + DoSql('select count(*) from DSBankTransaction')" });

            // Save, clear and load again, so the asserts read what the database holds.
            DsRecordTags.Instance.Save(Db);
            DsRecordTags.Instance.Clear();
            var tags = DsRecordTags.Instance.Load(Db);

            Assert.Equal(new[] { "Ansvar", "Poster" }, tags.Select(t => t.Title));
            Assert.Equal(new[] { 0, 1 }, tags.Select(t => (int)t.TagType));
            // -1200 is below -500, giving Over ramme, and DoSql counts the two bank lines: Over
            // ramme 2.
            Assert.Equal("Over ramme 2", Formula(tags[1].Formula));

            // A reference row on account 1 for the simple tag, to see it go with the tag.
            Execute($"insert into DsRecordTagReference (DsRecordTagID, Tabelnavn, RecordId, Value) values ({tags[0].DsRecordTagId}, 'DSBANKACCOUNT', 1, 'x')");
            tags[1].Title = "Poster2";
            // A negative id marks the tag for deletion on the next save, which also removes its
            // references; the renamed tag is updated.
            tags[0].DsRecordTagId = -tags[0].DsRecordTagId;
            DsRecordTags.Instance.Save(Db);

            Assert.Equal(new[] { "Poster2" }, DsRecordTags.Instance.Select(t => t.Title));
            Assert.Equal(0, Scalar<int>("select count(*) from DsRecordTagReference"));
        }

        [Fact]
        public void DoSql_RunsOnlySelects_AndAFailedQueryGivesNoValue()
        {
            // A select gives its value as text; a delete, run twice, a failing select and a drop
            // each give null, and both lines stay.
            Assert.Equal("2", Formula("DoSql('select count(*) from DSBankTransaction')"));
            Assert.Null(Formula("DoSql('delete from DSBankTransaction')"));
            Assert.Null(Formula("DoSql('delete from DSBankTransaction')"));
            Assert.Null(Formula("DoSql('select nothing from NoTable')"));
            Assert.Null(Formula("DoSql('drop table DSBankTransaction')"));
            Assert.Equal(2, Scalar<int>("select count(*) from DSBankTransaction"));
        }

        [Fact]
        public void AFormulaThatCannotBeComputed_GivesNoValue()
        {
            // An unknown field gives null, as does a name without the Fml_ prefix.
            Assert.Null(Formula("[No such field] + 1"));
            Assert.Null(_account.DoFormula("Fml", FormulaHelper.AccountsToTagFormulaField(_account)));
        }

        [Fact]
        public void AlarmRules_FromTheSettings_MatchTheAccountByTheirPatterns()
        {
            var rules = new List<AlarmRegel>
            {
                new AlarmRegel { Navn = new CData("Kredit"), Prioritet = 2, Pattern = "[Saldo] < -[Kredit ramme]" },
                new AlarmRegel { Navn = new CData("Ikke afstemt"), Prioritet = 1, Pattern = "IsNull([Afstemt til dato])" },
                new AlarmRegel { Navn = new CData("Stor saldo"), Prioritet = 0, Pattern = "[Saldo] > 1000000" }
            };
            // The rules go through an XML round trip before they are matched.
            var stored = rules.SaveToXmlString().LoadXmlString<List<AlarmRegel>>();
            var fields = FormulaHelper.AccountsToAccountFormulaFields(_account, null);

            // Ascending priority puts Ikke afstemt (1) before Kredit (2); Stor saldo fails, as
            // -1200 is not above 1000000.
            var matched = stored.OrderBy(r => r.Prioritet).Where(r => Matches(r, fields)).Select(r => (string)r.Navn);

            Assert.Equal(new[] { "Ikke afstemt", "Kredit" }, matched);
        }

        private static bool Matches(AlarmRegel rule, AccountFormulaFields fields)
        {
            // The pattern is rewritten for AccountFormulaFields before DevExpress parses it, then
            // evaluated against that object's properties.
            var criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(rule.Pattern.ReplacePattern<AccountFormulaFields>());
            var evaluator = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(System.ComponentModel.TypeDescriptor.GetProperties(fields), criteria);
            return Convert.ToBoolean(evaluator.Evaluate(fields));
        }

        [Fact]
        public void BankTexts_AreTranslatedByTheSettingsDictionary_InPriorityOrder()
        {
            // Entries are split on | and their parts on ;, the third part being a priority. The
            // entry with no search text and the one without a separator are not kept, leaving two;
            // the first gets priority 0, as GetString shows.
            var settings = new SystemSettings { Dictionary = "husl;Husleje|Husleje jan;Husleje januar;1|;ingen|x" };
            settings.Load();

            Assert.Equal(2, Translator.Instance.Count);
            // husl turns HUSL into Husleje, then the priority 1 entry turns Husleje jan into
            // Husleje januar.
            Assert.Equal("Husleje januar HUSLEJEN", Translator.Instance.Translate("HUSL jan HUSLEJEN"));
            Assert.Equal("husl;Husleje;0|Husleje jan;Husleje januar;1", Translator.Instance.GetString());
            // Translator is one shared instance, so its entries are removed for the other tests.
            Translator.Instance.Clear();
        }
    }
}
