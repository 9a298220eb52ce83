/*
 * Marks a property that CopyProperties leaves out when copying values.
 */
using System;

namespace BankAfstemning.Utility
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertiesCopyIgnoreAttribute : Attribute
    {

    }
}
