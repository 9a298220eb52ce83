/*
 * Turns a sequence of objects into a DataTable for bulk copying: columns are made from T's
 * property descriptors, then one row is filled per item. With FieldMappings, only properties that
 * have a map become columns, and key maps are dropped when addkeyfield is false; without mappings
 * every property becomes a column. Properties named in boolToJnfields become string columns
 * holding "J" or "N". HandleMappings must run first, because HandleRows writes only into columns
 * it created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace BulkExecute {
    public static class BulklHelper {
        public static DataTable ToDataTable<T>(
            this IEnumerable<T> data,
            FieldMappings mappings = null,
            bool addkeyfield = true,
            List<string> boolToJnfields = null
        ) {
            // Properties are read from the declared type T, so members found only on derived
            // runtime types are ignored.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            HandleMappings(mappings, addkeyfield, properties, table, boolToJnfields);
            HandleRows(data, mappings, addkeyfield, table, properties, boolToJnfields);
            return table;
        }

        private static void HandleRows<T>(
            IEnumerable<T> data,
            FieldMappings mappings,
            bool addKeyField,
            DataTable table,
            PropertyDescriptorCollection properties,
            List<string> boolToJnfields
        ) {
            // Remembers the map for each property name, including a null for unmapped ones, so
            // each lookup runs once per property and not once per item.
            var cache = new Dictionary<string, FieldMap>();
            foreach (T item in data) {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in properties) {
                    if (mappings != null) {
                        if (!cache.TryGetValue(prop.Name, out FieldMap map)) {
                            map = mappings.GetMapFromClassFieldName(prop.Name);
                            cache.Add(prop.Name, map);
                        }

                        // Unmapped or excluded key properties are skipped, matching the columns
                        // HandleMappings left out; writing them would fail because the row has no
                        // such column.
                        if ((map == null) || (map.KeyField && !addKeyField)) {
                        } else if (
                            (boolToJnfields != null)
                            && boolToJnfields.Contains(prop.Name, StringComparer.InvariantCultureIgnoreCase)
                        ) {
                            object boolval = prop.GetValue(item);
                            // Any value that is not a bool, null included, is stored as "N".
                            if (boolval is bool bval) {
                                row[prop.Name] = bval ? "J" : "N";
                            } else {
                                row[prop.Name] = "N";
                            }
                        } else {
                            // A null property value is stored as DBNull.Value, the DataTable form
                            // of a missing value.
                            row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                        }
                    } else if (
                        (boolToJnfields != null) && boolToJnfields.Contains(prop.Name, StringComparer.InvariantCultureIgnoreCase)
                    ) {
                        object boolval = prop.GetValue(item);
                        if (boolval is bool bval) {
                            row[prop.Name] = bval ? "J" : "N";
                        } else {
                            row[prop.Name] = "N";
                        }
                    } else {
                        row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                    }
                }

                table.Rows.Add(row);
            }
        }

        private static void HandleMappings(
            FieldMappings mappings,
            bool addKeyField,
            PropertyDescriptorCollection properties,
            DataTable table,
            List<string> boolToJnfields
        ) {
            if (mappings != null) {
                foreach (FieldMap map in mappings) {
                    // The lookup ignores case, but the column takes the map's spelling of the
                    // name.
                    PropertyDescriptor prop = properties.Find(map.ClassFieldname, true);
                    // | binds tighter than &&, so this means: property found, and either not a key
                    // or keys wanted.
                    if ((prop != null) && !map.KeyField | addKeyField) {
                        if (
                            (boolToJnfields != null)
                            && boolToJnfields.Contains(map.ClassFieldname, StringComparer.InvariantCultureIgnoreCase)
                        ) {
                            table.Columns.Add(map.ClassFieldname, typeof(string));
                        } else {
                            // DataTable columns cannot be Nullable types, so an int? property
                            // gives an int column that accepts DBNull.
                            table.Columns.Add(map.ClassFieldname, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                        }
                    }
                }
            } else {
                foreach (PropertyDescriptor prop in properties) {
                    if (
                        (boolToJnfields != null) && boolToJnfields.Contains(prop.Name, StringComparer.InvariantCultureIgnoreCase)
                    ) {
                        table.Columns.Add(prop.Name, typeof(string));
                    } else {
                        table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                    }
                }
            }
        }
    }
}
