/*
 * Persists objects as JSON text under keys of an INI section, with the section name as the
 * extension receiver and the authentication service from DataManager as the store. Write
 * serializes each item with Json.NET and sends all pairs in one WriteINIData call, then hands the
 * NativeError back to the caller. Reading goes through a private batch method that calls
 * ReadINIData, throws IniPersistenceException when the call reports failure, and deserializes each
 * returned value back to T. The public single-key Read falls back to a default factory when the
 * key is absent from the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using BriviVik.Modules.Services.Futures;
using torsafen;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// Wraps a failed NativeError so the read path can raise it. The message is taken from the
    /// error's note, and the whole error stays available through Error.
    /// </summary>
    public class IniPersistenceException : Exception
    {
        public IniPersistenceException(NativeError error)
            : base(error.note) 
        {
            this.Error = error;
        }

        public NativeError Error { get; }
    }
    public static class AuthenticationClrExtensions
    {
        /// <summary>
        /// The field is static readonly, so the service is fetched once, when the class is first
        /// initialized. Whatever DataManager.Instance holds at that moment is used for every later
        /// call.
        /// </summary>
        private static readonly IAuthenticationClr authentication = DataManager.Instance.AuthenService;

        public static NativeError Write<T>(this string section, Func<T, string> keySelector, IEnumerable<T> datas)
        {
            // Each item becomes one pair, keyed by keySelector, with the item's full JSON as the
            // value. Two items with the same key are both sent.
            var keyAndValueList = datas.Select(x => new NativeDataPair
            {
                key = keySelector(x),
                value = JsonConvert.SerializeObject(x)
            }).ToList();

            return authentication.WriteINIData(section, keyAndValueList);
        }

        private static IReadOnlyDictionary<string, T> Read<T>(this string section, IEnumerable<string> keys)
        {
            List<string> keyList = keys.ToList();
            var result = new List<NativeDataPair>();
            NativeError error = authentication.ReadINIData(section, keyList, ref result);
            if (!error.Succcess)
            {
                throw new IniPersistenceException(error);
            }
            // A repeated key in the result makes ToDictionary throw. A value that is not valid
            // JSON for T makes deserialization throw.
            return result.ToDictionary(x => x.key, x => JsonConvert.DeserializeObject<T>(x.value));
        }

        public static NativeError Write<T>(this string section, string key, T data)
        {
            return Write(section, _ => key, new[] { data });
        }
        public static T Read<T>(this string section, string key)
        {
            return Read(section, key, () => default(T));
        }
        public static T Read<T>(this string section, string key, Func<T> defaultValue)
        {
            T value;
            // A failed read throws instead of using the default. Only a key that is missing from
            // an otherwise successful result reaches defaultValue.
            if (Read<T>(section, new[] { key }).TryGetValue(key, out value))
            {
                return value;
            }
            return defaultValue();
        }
    }
}
