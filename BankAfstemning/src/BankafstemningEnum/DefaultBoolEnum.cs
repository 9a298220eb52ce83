using System.Collections;

namespace BankAfstemning.BankafstemningEnum
{
    using System;
    using System.Reflection;
    /// <summary>
    /// Utility class for working with enums that have
    /// a DefaultBoolValueAttribute attribute associated with them.
    /// </summary>
    public class DefaultBoolEnum
    {
        /// <summary>
        /// The default bool values.
        /// </summary>
        private static readonly Hashtable BoolValues = new Hashtable();

        /// <summary>
        /// Constructor.  Supply an enum type when constructing.
        /// </summary>
        /// <param name="enumType"></param>
        /// <exception cref="ArgumentException"> If type is not an enum.</exception>
        public DefaultBoolEnum(Type enumType)
        {
            // Only enum types are accepted, so the reflection over fields in the other members can
            // assume enum members.
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(
                    $"Supplied type must be an Enum.  Type was {enumType}"
                    );
            }
            this.EnumType = enumType;
        }

        /// <summary>
        /// Any name that does not parse, including null or empty, gives false because the exception
        /// is swallowed. Names match case-sensitively, and a numeric string such as "1" selects the
        /// member with that value.
        /// </summary>
        public bool GetBoolValue( string valueName )
        {
            bool value = false;
            try
            {
                value = GetBoolValue( (Enum)Enum.Parse( this.EnumType, valueName));
            }
            catch ( Exception )
            {
            }
            return value;
        }

        /// <summary>
        /// Returns an array representing valid default bool attribute values
        /// that work with the associated enum type.
        /// </summary>
        /// <returns></returns>
        public Array GetStringValues()
        {
            // Values come in field declaration order. Members without the attribute are skipped,
            // so the array can be shorter than the member count.
            ArrayList values = new ArrayList();

            // Look for our bool value associated with fields in this enum
            foreach (FieldInfo fi in this.EnumType.GetFields())
            {
                // Check for our custom attribute
                if (fi.GetCustomAttributes(typeof(DefaultBoolValueAttribute), false) is DefaultBoolValueAttribute[] attrs && attrs.Length > 0)
                {
                    // Only the first DefaultBoolValueAttribute on a member is used.
                    values.Add(attrs[0].Value);
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Returns a IList representing valid default boolean attribute values 
        /// that work with the specified enum type. (with underlying value)
        /// </summary>
        /// <returns></returns>
        public IList GetListValues()
        {
            // Keys are converted to the underlying numeric type so a bound list gets plain
            // numbers. For Experimental, AttuneHandleTopButtons gives key 1 and value true.
            Type underlyingType = Enum.GetUnderlyingType(this.EnumType);
            ArrayList values = new ArrayList();

            // Look for our bool value associated with fields in this enum
            foreach (FieldInfo fi in this.EnumType.GetFields())
            {
                // Check for our custom attribute
                if (fi.GetCustomAttributes(typeof(DefaultBoolValueAttribute), false) is DefaultBoolValueAttribute[] attrs && attrs.Length > 0)
                {
                    values.Add(new DictionaryEntry(
                                   Convert.ChangeType( Enum.Parse( this.EnumType, fi.Name ), underlyingType ),
                                   attrs[0].Value
                               )
                           );
                }
            }
            return values;
        }

        /// <summary>
        /// Return the associated enum type.
        /// </summary>
        public Type EnumType { get; }

        /// <summary>
        /// Retrieves the default bool value that corresponds the given enum member.
        /// Returns false if the member has no default bool value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool GetBoolValue(Enum value)
        {
            // Results are cached per enum value in a static table shared by all instances. The
            // first lookup reads the attribute by reflection and later ones read the table.
            bool rtn;
            Type type = value.GetType();
            // Checking before Add keeps a second lookup of the same value from throwing on a
            // duplicate key.
            if ( BoolValues.ContainsKey( value ) )
            {
                rtn = ( ( DefaultBoolValueAttribute )BoolValues[value]).Value;
            }
            else if ( type.GetField(value.ToString()).GetCustomAttributes(typeof(DefaultBoolValueAttribute), false) is DefaultBoolValueAttribute[] attrs && attrs.Length > 0)
            {
                BoolValues.Add( value, attrs[0] );
                rtn = attrs[0].Value;
            }
            else
            {
                // Members without the attribute are not cached, so each call reflects on them
                // again.
                return false;
            }

            return rtn;
        }

        /// <summary>
        /// Case-sensitive overload.
        /// </summary>
        public static object Parse(Type type, bool boolValue)
        {
            return Parse(type, boolValue, false);
        }

        public static object Parse(Type type, bool boolValue, bool ignoreCase)
        {
            object rtn = null;
            bool valueBool = false;

            // A non-enum type throws ArgumentException before any field is read.
            if (!type.IsEnum)
            {
                throw new ArgumentException(
                    $"Supplied type must be an Enum.  Type was {type}"
                );
            }

            // Look for our bool value associated with fields in this enum
            foreach (FieldInfo fi in type.GetFields())
            {
                if (fi.GetCustomAttributes(typeof(DefaultBoolValueAttribute), false) is DefaultBoolValueAttribute[] attrs && attrs.Length > 0)
                {
                    valueBool = attrs[0].Value;
                    if (valueBool == boolValue)
                    {
                        rtn = Enum.Parse(type, fi.Name, ignoreCase);
                        break;
                    }
                }
            }
                                    
            return rtn;
        }
    }
}
