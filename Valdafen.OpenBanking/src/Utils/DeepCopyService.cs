/*
 * Copies and converts objects by serializing them to JSON with Newtonsoft and reading that JSON
 * back. The typed variants embed full assembly-qualified type names so runtime derived types
 * survive. When reading such text back, StringToObject limits which named types may be created
 * through KnownTypesBinder. Copy<T, F> converts between two types and checks the result by
 * serializing it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Valdafen.OpenBanking.Utils
{
    public class DeepCopyService
    {
        /// <summary>
        /// Null gives default(T). Embedded type names make the copy keep the runtime type of every
        /// object, not just the declared T.
        /// </summary>
        public T Copy<T>(T item)
        {
            if (item == null) return default(T);

            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full
            };
            var json = JsonConvert.SerializeObject(item, settings);
            var result = JsonConvert.DeserializeObject<T>(json, settings);


            return result;
        }

        /// <summary>
        /// Serializes the source as F, reads it as T, then serializes T again. If the two JSON
        /// strings differ, for example because T lacks a property or orders properties differently,
        /// notSuccessful runs, but the converted result is still returned. The numeric converters
        /// make both strings use the same fixed eight-decimal text.
        /// </summary>
        public static T Copy<T, F>(F item, Action notSuccessful = null)
        {
            if (item == null) return default(T);

            var converters = new JsonConverter[] {new DecimalJsonConverter(), new DoubleJsonConverter(), new FloatJsonConverter()};
            var json = JsonConvert.SerializeObject(item, Formatting.None, converters);
            var result = JsonConvert.DeserializeObject<T>(json, converters);

            var json2 = JsonConvert.SerializeObject(result, Formatting.None, converters);
            if (json2 != json)
            {
                notSuccessful?.Invoke();
            }

            return result;
        }

        public string ObjectToSting<T>(T item, bool typeInString = true)
        {
            // Null gives an empty string rather than the JSON literal null.
            if (item == null) return "";
            if (typeInString)
            {
                var settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full
                };
                var json = JsonConvert.SerializeObject(item, settings);
                return json;
            }
            {
                var json = JsonConvert.SerializeObject(item);
                return json;
            }
        }

        public T StringToObject<T>(string jsonString, bool typeInString = true)
        {
            // Only null short-circuits; an empty or blank string goes to the deserializer.
            if (jsonString == null) return default(T);
            if (typeInString)
            {
                // The binder is built per call from T, so the allowed types depend on the
                // requested target type.
                var settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full,
                    SerializationBinder = new KnownTypesBinder(typeof(T))
                };

                var result = JsonConvert.DeserializeObject<T>(jsonString, settings);
                return result;
            }
            {
                var result = JsonConvert.DeserializeObject<T>(jsonString);
                return result;
            }
        }

        /// <summary>
        /// Binds only the type names that ObjectToSting writes for T: the types of the assemblies that
        /// hold T and its generic arguments outside the framework, the framework's generic collections
        /// and arrays of them, object, strings and the framework's value types. Any other type named in
        /// the text is refused, so the text cannot create it.
        /// </summary>
        private class KnownTypesBinder : DefaultSerializationBinder
        {
            /// <summary>
            /// The assemblies whose types may be created: those of T and of its generic arguments,
            /// excluding namespaces that start with "System".
            /// </summary>
            private readonly HashSet<Assembly> _assemblies = new HashSet<Assembly>();

            public KnownTypesBinder(Type type)
            {
                AddAssemblies(type);
            }

            /// <summary>
            /// Recurses through generic arguments. For Dictionary&lt;string, List&lt;MyDto&gt;&gt;,
            /// only the assembly holding MyDto is added; string's and the collections' namespaces
            /// start with "System" and are skipped.
            /// </summary>
            private void AddAssemblies(Type type)
            {
                if (type.Namespace == null || !type.Namespace.StartsWith("System")) _assemblies.Add(type.Assembly);
                foreach (var argument in type.IsGenericType ? type.GetGenericArguments() : Type.EmptyTypes) AddAssemblies(argument);
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // The base binder resolves the name first, so a name that loads no type fails
                // there; a resolved type that is not allowed is then refused with a
                // JsonSerializationException.
                var type = base.BindToType(assemblyName, typeName);
                if (!IsKnown(type)) throw new JsonSerializationException($"Type {type.FullName} is not allowed here.");
                return type;
            }

            private bool IsKnown(Type type)
            {
                // An array is allowed exactly when its element type is allowed, checked
                // recursively for jagged arrays.
                if (type.IsArray) return IsKnown(type.GetElementType());
                // A generic type from a known assembly, from System.Collections.Generic, or
                // Nullable<> is allowed only when every type argument is allowed. For example,
                // List<MyDto> passes when MyDto's assembly is known, but List<SomeFrameworkClass>
                // does not.
                if (type.IsGenericType && (_assemblies.Contains(type.Assembly) || type.Namespace == "System.Collections.Generic" || type.GetGenericTypeDefinition() == typeof(Nullable<>)))
                    return type.GetGenericArguments().All(IsKnown);
                // A value type passes only when it comes from the core library; any other class
                // passes only when its assembly is known, apart from string and object.
                return _assemblies.Contains(type.Assembly) || type == typeof(string) || type == typeof(object) || (type.IsValueType && type.Assembly == typeof(object).Assembly);
            }
        }
    }
}
