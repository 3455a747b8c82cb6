/*
 * Parses JSON text with System.Json and converts a DateTime to Unix seconds.
 */
using System;
using System.Json;

namespace GameModel.Json
{
    public static class JsonSerializer
    {
        public static JsonValue Deserialize(string json)
        {
            return JsonValue.Parse(json);
        }
    }

    public static class MethodExtension
    {
        static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long ConvertToTimestamp(this DateTime time)
        {
            // Converts to UTC first, then truncates, so 1970-01-01 00:01:30.9 UTC gives 90.
            return (long)(time.ToUniversalTime() - epoch).TotalSeconds;
        }
    }
}
