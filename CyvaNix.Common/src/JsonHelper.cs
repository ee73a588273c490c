/*
 * Thin wrapper over Newtonsoft.Json whose deserializers log the offending text and return null on
 * any parse failure instead of throwing.
 */
using log4net;
using Newtonsoft.Json;
using System;


namespace CyvaNix.Common
{
    public class JsonHelper
    {
        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T DeserializeObject<T>(string json) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                // Returning null here means callers cannot tell invalid JSON from a JSON null
                // literal.
                Log.Logger.Error("Json:" + json + " Exception", e);
            }

            return null;
        }

        public static object DeserializeObject(string jsonString, Type type)
        {
            try
            {
                return JsonConvert.DeserializeObject(jsonString, type);
            }
            catch (Exception e)
            {
                Log.Logger.Error("Json:" + jsonString + " Exception", e);
            }

            return null;
        }
    }
}
