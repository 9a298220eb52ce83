/*
 * Keeps one process-wide set of feature flags built from the Experimental enum. Only members that
 * CanUserChangeBoolEnum marks as changeable are included, and each starts at its DefaultBoolEnum
 * value. SaveString turns the flags into a text form and applies that text back onto the same
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BankAfstemning.BankafstemningEnum;

namespace BankAfstemning.Models
{
    public class ExperimentalFeature
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public Experimental ExperimentalType { get; set; }

        public bool Active { get; set; }
    }

    public class ExperimentalFeatures
    {
        private readonly List<ExperimentalFeature> _internalFeatureList = new List<ExperimentalFeature>();

        /// <summary>
        /// Lazy&lt;T&gt; creates the single instance on first use of Instance. Its default mode
        /// lets only one thread run the factory.
        /// </summary>
        private static readonly Lazy<ExperimentalFeatures> LazyInstance = new Lazy<ExperimentalFeatures>(() => new ExperimentalFeatures());

        private ExperimentalFeatures()
        {
        }

        public static ExperimentalFeatures Instance => LazyInstance.Value;

        public List<ExperimentalFeature> FeatureList
        {
            get
            {
                // The list is built on the first read. If no enum member is changeable it stays
                // empty, and the scan repeats on every read.
                if (_internalFeatureList.Any())
                {
                    return _internalFeatureList;
                }

                foreach (Experimental feature in Enum.GetValues(typeof(Experimental)))
                {
                    if (CanUserChangeBoolEnum.GetBoolValue(feature))
                    {
                        // filter will differ based on what is enable to be changeable by the user
                        ExperimentalFeature newFeature = new ExperimentalFeature
                        {
                            Active = DefaultBoolEnum.GetBoolValue(feature),
                            Name = $"EnumExperimentalType_{feature}",
                            ExperimentalType = feature
                        };

                        _internalFeatureList.Add(newFeature);
                    }
                }

                return _internalFeatureList;
            }
        }

        /// <summary>
        /// Feature flags as a saved string
        /// </summary>
        public string SaveString
        {
            get
            {
                // Writes "Type=True|" or "Type=False|" for each feature, with a trailing pipe
                // after the last entry.
                StringBuilder savedString = new StringBuilder();

                foreach (ExperimentalFeature feature in FeatureList)
                {
                    savedString.Append(feature.ExperimentalType);
                    savedString.Append("=");
                    savedString.Append(feature.Active);
                    savedString.Append("|");
                }
                
                return savedString.ToString();
            }

            set
            {
                // Text that is blank or has no "=" leaves all flags unchanged. Features not named
                // in the text keep their current values.
                if (string.IsNullOrWhiteSpace(value))
                {
                    return;
                }

                if (!value.Contains("="))
                {
                    return;
                }

                foreach (string savedFeatureLine in value.Split('|'))
                {
                    string[] savedFeature = savedFeatureLine.Split('=');

                    // Each piece must be exactly name=value. The empty piece after the trailing
                    // pipe has one part and is skipped.
                    if (savedFeature.Length != 2)
                    {
                        continue;
                    }

                    // Enum.TryParse also accepts numeric text, so "2=True" selects the member with
                    // value 2.
                    if (!Enum.TryParse(savedFeature[0], out Experimental savedType))
                    {
                        continue;
                    }

                    // Do not allow user to change feature settings which is disabled
                    if (!CanUserChangeBoolEnum.GetBoolValue(savedType))
                    {
                        continue;
                    }

                    ExperimentalFeature currentFeature = GetByExperimentalType(savedType);

                    if (currentFeature != null)
                    {
                        // bool.Parse accepts "True" or "False" in any case and throws on anything
                        // else, which aborts the rest of the text.
                        currentFeature.Active = bool.Parse(savedFeature[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for any type missing from FeatureList, including those that cannot be
        /// changed, whatever their default value.
        /// </summary>
        public bool IsExperimentalTypeActive(Experimental search)
        {
            ExperimentalFeature foundFeature = GetByExperimentalType(search);
            return foundFeature != null && foundFeature.Active;
        }

        public ExperimentalFeature GetByExperimentalType(Experimental search)
        {
            return FeatureList.Find(c => c.ExperimentalType == search);
        }
    }
}
