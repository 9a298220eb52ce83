using System;
using System.Reflection;
using BankAfstemning.Formel;
using KonvToolbox;

namespace BankAfstemning.Utility
{
    public static class PropertiesCopy
    {
        /// <summary>
        /// Copies same-named readable properties into destination; a missing, read-only,
        /// private-set, static or non-assignable target is skipped.
        /// </summary>
        public static void CopyProperties(this object source, object destination)
        {
            // If any of the source , destination  is null
            // throw exception
            if (source == null || destination == null)
            {
                throw new Exception("Source or/and Destination Objects are null");
            }

            // Getting the Types of source and destination object

            var t2 = (destination).GetType();
            var t1 = (source).GetType();

            // Collect all the valid properties to map
            foreach (var p1 in t1.GetProperties())
            {
                // Check for the custom attributes - skip if set
                var b = p1.GetAttribute<PropertiesCopyIgnoreAttribute>(false);

                if (b != null || !p1.CanRead)
                {
                    continue;
                }

                var p2 = t2.GetProperty(p1.Name);

                if (!DoSetValue(p2, p1))
                {
                    continue;
                }

                // Reference values are assigned as they are, so both objects then share them.
                p2?.SetValue(destination, p1.GetValue(source, null), null);
            }
        }

        // check to see if value should be set
        private static bool DoSetValue(PropertyInfo targetProperty, PropertyInfo srcProp)
        {
            if (targetProperty == null)
            {
                return false;
            }
            //check for missing set method
            if (!targetProperty.CanWrite)
            {
                return false;
            }
             
            //check for private set method
            if (targetProperty.GetSetMethod(true) != null && targetProperty.GetSetMethod(true).IsPrivate)
            {
                return false;
            }

            //check for static set method
            // ReSharper disable once ComplexConditionExpression
            if (targetProperty.GetSetMethod() == null || (targetProperty.GetSetMethod().Attributes & MethodAttributes.Static) != 0)
            {
                return false;
            }

            //check for assignable types
            if (!targetProperty.PropertyType.IsAssignableFrom(srcProp.PropertyType))
            {
                return false;
            }

            return true;
        }

    }
}
