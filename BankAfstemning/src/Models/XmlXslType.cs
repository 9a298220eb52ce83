/*
 * Describes a named XML format by its display name, a detect string and an XSLT text with its
 * version.
 */
using System;

namespace BankAfstemning.Models
{
    public class XmlXslType
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string DetectString { get; set; }

        public string XsltString { get; set; }

        public Version XsltVersion { get; set; }
    }
}
