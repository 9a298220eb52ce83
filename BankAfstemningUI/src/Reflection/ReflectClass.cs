using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BankAfstemningUI.Reflection
{
    /// <summary>
    /// A property of a data source: whether it carries the attribute asked for, and its caption.
    /// </summary>
    public class PropertyFoundInfo
    {
        public string PropertyName { get; set; }
        public bool PropertyFound { get; set; }
        public string DisplayName { get; set; }
    }

    public static class ReflectClass
    {
        /// <summary>
        /// One entry for each public property of the data source's item type (the element type of a
        /// list): PropertyFound tells whether the property carries the attribute of that type name
        /// (e.g. "DisplayNameAttribute"); DisplayName is its display name.
        /// </summary>
        public static List<PropertyFoundInfo> GetPropertyListWithAttributeValue(object dataSource, string attributeName)
        {
            var itemType = ListBindingHelper.GetListItemType(dataSource);
            return TypeDescriptor.GetProperties(itemType).Cast<PropertyDescriptor>()
                .Select(p => new PropertyFoundInfo
                {
                    PropertyName = p.Name,
                    PropertyFound = p.Attributes.Cast<System.Attribute>().Any(a => a.GetType().Name == attributeName),
                    DisplayName = p.DisplayName
                }).ToList();
        }
    }
}
