/*
 * Keeps a process-wide list of XML statement formats, each with a display name, detection string,
 * name and XSLT version. The list starts with one entry and can be replaced by assigning a JSON
 * description to BankXmlXsltFormater. Lookups compare Name exactly.
 */
using System;
using System.Collections.Generic;
using BankAfstemning.Models;
using Newtonsoft.Json;

namespace BankAfstemning.Integration
{
    public class XsltHandler
    {

        public static string BankXmlXsltFormater
        {
            get => _bankXmlXsltFormater;
            set
            {
                // The raw text is stored before parsing, so it is kept even when parsing fails.
                _bankXmlXsltFormater = value;
                try
                {
                    var formats = JsonConvert.DeserializeObject<XsltFormats>(value);
                    var list = new List<XmlXslType>();
                    foreach (var f in formats.FormatList)
                    {
                        list.Add(new XmlXslType { DisplayName = f.DisplayName, DetectString = f.DetectString, Name = f.Name, XsltVersion = new Version(f.Version) });
                    }
                    // The list is replaced only after every entry has converted, so a failure
                    // keeps the previous formats.
                    BankXmlXsltFormatList.Clear();
                    BankXmlXsltFormatList.AddRange(list);
                }
                catch
                {
                }
            }
        }
        public static List<XmlXslType> BankXmlXsltFormatList { get;set; } = new List<XmlXslType>
        {
            new XmlXslType{DisplayName="Camt 53 v2", DetectString="camt.053.001.02", XsltVersion = new Version("1.0.0.0"),Name="Camt53v2"},
        };

        public static string GetDisplayName(string key)
        {
            var find = BankXmlXsltFormatList.Find(f => f.Name == key);
            // An unknown name gives an empty string, while GetByName gives null instead.
            return find != null ? find.DisplayName : "";
        }

        public static XmlXslType GetByName(string xslName)
        {
            return BankXmlXsltFormatList.Find(f => f.Name == xslName);
        }

        private static string _bankXmlXsltFormater;
    }

    public class XsltFormats
    {
        public XsltFormat[] FormatList { get; set; }
    }


    public class XsltFormat
    {
        public string DisplayName { get; set; }
        public string DetectString { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
    }
}
