/*
 * Builds column lists for a DevExpress expression editor from a type's public properties, and
 * rewrites display names in formula text back to property names. It also adds a DoSql custom
 * criteria function. GetColInfo and ReplacePattern both read DisplayNameAttribute through the
 * GetAttribute extension, so the editor can show translated names while stored formulas keep
 * property names. DoSqlOperator must be registered with CriteriaOperator through Register before
 * formulas can call DoSql. Once registered, it runs a query for a new string and remembers only
 * the last string and its result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Data.Filtering;

namespace BankAfstemning.Formel
{
    public class ColInfoClass
    {
        public ColumnInfo ColInfo { get; set; }
        public string DisplayName { get; set; }
    }

    public static class ColInfoHelper
    {
        /// <summary>
        /// Each public property of T gives one entry. With translate set, DisplayName comes from
        /// DisplayNameAttribute and falls back to the property name when the attribute is absent;
        /// without it, the property name is used directly.
        /// </summary>
        public static List<ColInfoClass> GetColInfo<T>(bool translate)
        {
            List<ColInfoClass> colInfoClassList = new List<ColInfoClass>();
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                ColumnInfo columnInfo = new ColumnInfo()
                {
                    Category = "",
                    Name = property.Name,
                    Parent = null,
                    Type = property.PropertyType
                };
                
                ColInfoClass colInfoClass = new ColInfoClass { ColInfo = columnInfo };
                if (translate)
                {
                    DisplayNameAttribute displayNameAttribute = property.GetAttribute<DisplayNameAttribute>(false);
                    colInfoClass.DisplayName = displayNameAttribute != null ? displayNameAttribute.DisplayName : property.Name;
                            
                }
                else
                {
                    colInfoClass.DisplayName = property.Name;
                }                
                colInfoClassList.Add(colInfoClass);
            }
            
            return colInfoClassList;
        }
        
        /// <summary>
        /// Only attributes declared on the member itself are read, since inherit is false.
        /// SingleOrDefault throws if the attribute occurs more than once. With isRequired, a
        /// missing attribute raises ArgumentException instead of returning null.
        /// </summary>
        public static T GetAttribute<T>(this MemberInfo member, Boolean isRequired) where T : Attribute
        {
            var attribute = member.GetCustomAttributes(typeof(T), false).SingleOrDefault(); 
            if(attribute == null && isRequired) 
            { 
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "The {0} attribute must be defined on member {1}", typeof(T).Name, member.Name)); 
            } 
            return (T)attribute;             
        }

        /// <summary>
        /// For a property Sum marked DisplayName("Total"), the text "[Total]*2" becomes "[Sum]*2".
        /// Properties are tried one after another on the already rewritten text, so an earlier
        /// replacement can be matched again by a later display name. Null or empty input is
        /// returned unchanged.
        /// </summary>
        public static string ReplacePattern<T>(this string pattern)
        {
            string returnStr = pattern;
            if (string.IsNullOrEmpty(returnStr))
            {
                return returnStr;
            }
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                DisplayNameAttribute displayNameAttribute = property.GetAttribute<DisplayNameAttribute>(false);
                if (returnStr.Contains("[" + displayNameAttribute.DisplayName + "]"))
                {
                    returnStr = returnStr.Replace("[" + displayNameAttribute.DisplayName + "]",
                        "[" + property.Name + "]");
                }
            }

            return returnStr;
        }
    }

    public sealed class DoSqlOperator : ICustomFunctionOperatorBrowsable, ICustomFunctionOperatorFormattable
    {
        /// <summary>
        /// IsValidOperandType accepts a type only if it is in this set, so the editor only offers
        /// DoSql with a string argument.
        /// </summary>
        public static readonly HashSet<Type> ValidOperandTypes = new HashSet<Type>
        {
            typeof(string)
        };
        
        private const string FunctionName = "DoSql";
        /// <summary>
        /// These two fields form a one-entry cache shared by every call on the single registered
        /// instance.
        /// </summary>
        private string _lastEvaluate = String.Empty;
        private object _lastResult;

        public static void Register()
        {
            CriteriaOperator.RegisterCustomFunction( new DoSqlOperator());
        }

        public static void UnRegister()
        {
            CriteriaOperator.UnregisterCustomFunction(FunctionName);
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof (object);
        }


        /// <summary>
        /// The first three checks match the lowercased text anywhere, including inside longer words
        /// such as a column named updated_at. The regex matches the remaining keywords only as
        /// whole words, in any case.
        /// </summary>
        private static bool IsValidSelect(string sql)
        {
            if (sql.ToLower().Contains("delete"))
            {
                return false;
            }
            if (sql.ToLower().Contains("update"))
            {
                return false;
            }
            if (sql.ToLower().Contains("insert"))
            {
                return false;
            }
            if (Regex.IsMatch(sql, @"\b(drop|truncate|exec|execute|alter|create|merge)\b", RegexOptions.IgnoreCase))
            {
                return false;
            }

            return true;
        }


        public object Evaluate(params object[] operands)
        {
            if (SystemData.Instance.ValdafenDb == null)
            {
                return null;
            }


            if (operands.Length != 1)
            {
                return null;
            }

            var inpStr = operands[0].ToString();

            // A repeated string returns the cached result without querying. That result can be
            // null, because the string is stored before validation and before the query runs.
            if (_lastEvaluate.Equals(inpStr))
            {
                return _lastResult;
            }

            _lastEvaluate = inpStr;
            _lastResult = null;
            
            if (!IsValidSelect(_lastEvaluate))
            {
                return null;
            }


            try
            {
                using (var cn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
                {
                    cn.Open();
                    // Only the first column of the first row is returned. No rows, or any
                    // exception while connecting or reading, gives null.
                    using (var sqlReader = BaSqlCommand.GetSqlCommand(operands[0].ToString(), cn).ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            _lastResult = sqlReader[0];
                            return _lastResult;
                        }
                    }
                }
            }
            catch
            {
            }
        
            return null;
        }

        public string Name
        {
            get { return FunctionName; }
        }

        
        public FunctionCategory Category
        {
            get { return FunctionCategory.Conversion; }
        }

        public string Description
        {
            get
            {
                return "DoSql(\"sqlstring\")" + Environment.NewLine + Environment.NewLine + "Run Sql function";
            }
        }

        public bool IsValidOperandCount(int count)
        {
            return count == 1;
        }

        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return ValidOperandTypes.Contains(type);
        }

        public int MaxOperandCount
        {
            get { return 1; }
        }

        public int MinOperandCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Rebuilds the call text from the first operand's already formatted string.
        /// </summary>
        public string Format(Type providerType, params string[] operands)
        {
            return "DoSql("+operands[0] +")";
        }
    }
}
