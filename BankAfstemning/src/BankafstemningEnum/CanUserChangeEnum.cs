/*
 * Reads the boolean flag that CanUserChangeValueAttribute attaches to enum members, and maps
 * between members and flags. An instance is bound to one enum type and offers lookup by name and
 * lists of all flagged members. The static methods work from an Enum value or a Type. Lookups go
 * through one static cache shared by all instances and enum types, and a member without the
 * attribute counts as false.
 */
using System;
using System.Collections;
using System.Reflection;

namespace BankAfstemning.BankafstemningEnum
{
    public class CanUserChangeBoolEnum
    {
        /// <summary>
        /// Keyed by the boxed enum value, so members of different enum types stay apart because
        /// Enum equality also compares the type. Only members that carry the attribute are stored.
        /// </summary>
        private static Hashtable _boolValues = new Hashtable();

        public CanUserChangeBoolEnum(Type enumType)
        {
            // Non-enum types are rejected here, so every later reflection call can rely on enum
            // fields.
            if (!enumType.IsEnum) { throw new ArgumentException(String.Format("Supplied type must be an Enum.  Type was {0}", enumType)); }

            EnumType = enumType;
        }

        public Type EnumType { get; }

        public bool GetBoolValue(string valueName)
        {
            // Stays false when Enum.Parse throws, as it does for a null name or one that is not a
            // member. An unknown name therefore reads the same as an unflagged member.
            bool retval = false;
            try
            {
                retval = GetBoolValue((Enum)Enum.Parse(EnumType, valueName));
            }
            catch (Exception)
            {
            }
            return retval;
        }

        public Array GetStringValues()
        {

            // Flags come out in GetFields order. The enum's instance backing field has no
            // attribute, so the same check filters it out.
            ArrayList values = new ArrayList();
            // Look for our bool value associated with fields in this enum
            foreach (FieldInfo fi in EnumType.GetFields())
            {
                // Check for our custom attribute
                if (fi.GetCustomAttributes(typeof(CanUserChangeValueAttribute), false) is CanUserChangeValueAttribute[] attrs && attrs.Length > 0)
                {
                    values.Add(attrs[0].Value);
                }
            }

            return values.ToArray();
        }

        public IList GetListValues()
        {
            Type underlyingType = Enum.GetUnderlyingType(EnumType);
            ArrayList values = new ArrayList();
            // Look for our bool value associated with fields in this enum
            foreach (FieldInfo fi in EnumType.GetFields())
            {
                // Check for our custom attribute
                if (fi.GetCustomAttributes(typeof(CanUserChangeValueAttribute), false) is CanUserChangeValueAttribute[] attrs && attrs.Length > 0)
                {
                    // The key is the member converted to its underlying numeric type, and the
                    // value is its flag. For an int enum, a member Edit = 2 marked true gives the
                    // entry (2, true).
                    values.Add(new DictionaryEntry(Convert.ChangeType(Enum.Parse(EnumType, fi.Name), underlyingType), attrs[0].Value));
                }
            }

            return values;
        }


        public static bool GetBoolValue(Enum value)
        {
            bool retVal;
            Type type = value.GetType();

            if (_boolValues.ContainsKey(value))
            {
                retVal = ((CanUserChangeValueAttribute)_boolValues[value]).Value;
            }
            else
            {
                // Look for our 'CanUserChangeValueAttribute'
                // in the field's custom attributes
                if (!(type.GetField(value.ToString()).GetCustomAttributes(typeof(CanUserChangeValueAttribute), false) is CanUserChangeValueAttribute[] attrs) || attrs.Length <= 0) { return false; }

                _boolValues.Add(value, attrs[0]);
                retVal = attrs[0].Value;
            }

            return retVal;
        }

        public static object Parse(Type type, bool boolValue)
        {
            return Parse(type, boolValue, false);
        }

        public static object Parse(Type type, bool boolValue, bool ignoreCase)
        {
            // Returns the first member in field order whose flag equals boolValue, or null when no
            // flagged member matches.
            object returnValue = null;
            bool enumBoolVal = false;

            if (!type.IsEnum) { throw new ArgumentException(String.Format("Supplied type must be an Enum.  Type was {0}", type)); }

            // Look for our bool value associated with fields in this enum
            foreach (FieldInfo fi in type.GetFields())
            {
                // Check for our custom attribute
                if (fi.GetCustomAttributes(typeof(CanUserChangeValueAttribute), false) is CanUserChangeValueAttribute[] attrs && attrs.Length > 0)
                {
                    enumBoolVal = attrs[0].Value;
                    if (enumBoolVal == boolValue)
                    {
                        returnValue = Enum.Parse(type, fi.Name);
                        break;
                    }
                }
            }

            return returnValue;
        }
    }

    public class CanUserChangeValueAttribute : Attribute
    {
        public CanUserChangeValueAttribute(bool value) { Value = value; }

        public bool Value { get; }
    }

}
