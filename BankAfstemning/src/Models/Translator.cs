/*
 * Holds word-replacement rules, each a From text, a To text and a priority. The rules come either
 * from a '|'-separated string, which fills the shared instance, or from a file with one rule per
 * line, which fills a new instance. Translate applies every rule in ascending priority as a
 * whole-word, case-insensitive regex replacement. GetString writes the rules back in the format
 * LoadDictionary reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BankAfstemning.Models
{
    public class Translator : List<Translate>
    {
        private static Translator _instance;
        public static Translator Instance => _instance ?? (_instance = new Translator());

        private Translator()
        {
        }

        /// <summary>
        /// Entries are separated by '|' and fields by ';'. "bet;betaling;2" gets priority 2, and
        /// "bet;betaling" keeps the default 0. A non-numeric third field makes Convert.ToInt32
        /// throw.
        /// </summary>
        public void LoadDictionary(string dictionaryString)
        {
            this.Clear();

            var entries = dictionaryString.Split('|');
            foreach (var str in entries)
            {
                if (string.IsNullOrWhiteSpace(str))
                {
                    continue;
                }

                var s = str.Split(';');
                if ((s.Length > 2) &&
                    (!string.IsNullOrWhiteSpace(s[0])) && !string.IsNullOrWhiteSpace(s[1]) && (!string.IsNullOrWhiteSpace(s[2])))
                {
                    this.Add(new Translate { From = s[0], To = s[1], Prioritet = Convert.ToInt32(s[2]) });
                    continue;
                }

                // An entry with fewer than two fields or a blank first field is skipped; any other
                // is added with its priority left at 0.
                if ((s.Length <= 1) || string.IsNullOrWhiteSpace(s[0]) || string.IsNullOrWhiteSpace(s[0]))
                {
                    continue;
                }

                this.Add(new Translate { From = s[0], To = s[1] });
            }
        }

        /// <summary>
        /// A missing file leaves the list empty. Each line uses the same field layout, and a line
        /// whose first or second field is blank is skipped.
        /// </summary>
        public Translator(string filename)
        {
            if (!File.Exists(filename))
            {
                return;
            }

            var lines = File.ReadAllLines(filename);
            foreach (var line in lines)
            {
                var s = line.Split(';');
                if ((s.Length > 2) && 
                    (!string.IsNullOrWhiteSpace(s[0]) && (!string.IsNullOrWhiteSpace(s[1])) && (!string.IsNullOrWhiteSpace(s[2]))))
                {
                    this.Add(new Translate {From = s[0],To = s[1],Prioritet = Convert.ToInt32(s[2])});
                }
                else  if ((s.Length > 1) &&
                         !string.IsNullOrWhiteSpace(s[0]) && (!string.IsNullOrWhiteSpace(s[1])))
                {
                        this.Add(new Translate { From = s[0], To = s[1],Prioritet = 0 });
                }
            }
        }

        /// <summary>
        /// OrderBy is stable, so rules with equal priority keep their list order, and each rule
        /// works on the output of the ones before it. From goes into the pattern unescaped and To
        /// is used as a replacement pattern, so regex syntax in either takes effect. Thanks to
        /// "\b", the rule "bet" does not touch "betaling".
        /// </summary>
        public string Translate(string transactionText)
        {
            var sortedList = this.OrderBy(o => o.Prioritet);

            string newText = transactionText;
            foreach (var rule in sortedList)
            {
                var regExp = "\\b" + rule.From + "\\b";
                newText = Regex.Replace(newText, regExp, rule.To, RegexOptions.IgnoreCase);
            }
            return newText;
        }

        /// <summary>
        /// The priority is always written, so "a;b" read by LoadDictionary comes back as "a;b;0".
        /// </summary>
        public string GetString()
        {
            var result = new StringBuilder();
            foreach (var rule in this)
            {
                if (result.Length > 0)
                {
                    result.Append("|");
                }

                result.Append($"{rule.From};{rule.To};{rule.Prioritet}");
            }
            return result.ToString();
        }
    }

    public class Translate
    {
        public int Prioritet { get; set; }

        public string From { get; set; }

        public string To { get; set; }
    }
}
