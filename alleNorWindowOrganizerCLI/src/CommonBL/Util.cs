using alleNor.CommonBL.Exceptions;
using System;
using System.Collections.Generic;

namespace alleNor.CommonBL
{
    public static class Util
    {
        /// <summary>
        /// Parses "-key value" and "/key value" pairs into a case-insensitive dictionary; a key
        /// followed by another key, or by nothing, gets a null value.
        /// </summary>
        public static Dictionary<string, string> ParseParams(string[] args)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < args.Length; i++)
            {
                if (!IsKey(args[i]))
                {
                    throw new ArgumentException("Unexpected argument: " + args[i]);
                }
                string key = args[i].Substring(1);
                if (result.ContainsKey(key))
                {
                    throw new DuplicateKeyException(key);
                }
                bool hasValue = i + 1 < args.Length && !IsKey(args[i + 1]);
                result[key] = hasValue ? args[++i] : null;
            }
            return result;
        }

        private static bool IsKey(string arg)
        {
            return arg.StartsWith("-") || arg.StartsWith("/");
        }
    }
}
