using System;
using Newtonsoft.Json;

namespace Valdafen.OpenBanking.Utils
{
    public class DeepCopyService
    {
        /// <summary>
        /// Deep copy by a JSON round trip that records full assembly-qualified type names, so
        /// derived types held in base-typed members come back as their own type.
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
        /// Copies between two types through JSON, writing numbers in the fixed eight-decimal string
        /// form so values compare as text rather than by binary representation.
        /// </summary>
        public static T Copy<T, F>(F item, Action notSuccessful = null)
        {
            if (item == null) return default(T);

            var converters = new JsonConverter[] {new DecimalJsonConverter(), new DoubleJsonConverter(), new FloatJsonConverter()};
            var json = JsonConvert.SerializeObject(item, Formatting.None, converters);
            var result = JsonConvert.DeserializeObject<T>(json, converters);

            // Serialising the result again and comparing the text flags any member that was
            // dropped or changed by the conversion; the result is returned either way.
            var json2 = JsonConvert.SerializeObject(result, Formatting.None, converters);
            if (json2 != json)
            {
                notSuccessful?.Invoke();
            }

            return result;
        }

        /// <summary>
        /// A null item gives an empty string, not the text "null".
        /// </summary>
        public string ObjectToSting<T>(T item, bool typeInString = true)
        {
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
            // Only null is checked here; an empty string goes on to the deserialiser.
            if (jsonString == null) return default(T);
            if (typeInString)
            {
                var settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full
                };

                var result = JsonConvert.DeserializeObject<T>(jsonString, settings);
                return result;
            }
            {
                var result = JsonConvert.DeserializeObject<T>(jsonString);
                return result;
            }
        }
    }
}
