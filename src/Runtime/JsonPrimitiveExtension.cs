/*
 * Reads the non-public Value property of JsonPrimitive by reflection and exposes it as an
 * extension property. It then converts that value with Convert, using invariant culture when no
 * provider is given.
 */
using System;
using System.Globalization;
using System.Json;
using System.Reflection;

/// <summary>
/// Members of JsonPrimitive that the code calls and System.Json keeps internal or lacks.
/// </summary>
public static class JsonPrimitiveExtension
{
    static readonly PropertyInfo valueProperty = typeof(JsonPrimitive).GetProperty("Value", BindingFlags.NonPublic | BindingFlags.Instance);

    extension(JsonPrimitive primitive)
    {
        public object Value
        {
            get { return valueProperty.GetValue(primitive); }
        }
    }

    public static int ToInt32(this JsonPrimitive primitive, IFormatProvider provider = null)
    {
        // Convert rounds to the nearest even number, so a numeric value of 2.5 gives 2 and 3.5
        // gives 4.
        return Convert.ToInt32(primitive.Value, provider ?? CultureInfo.InvariantCulture);
    }

    public static long ToInt64(this JsonPrimitive primitive)
    {
        return Convert.ToInt64(primitive.Value, CultureInfo.InvariantCulture);
    }

    public static float ToSingle(this JsonPrimitive primitive)
    {
        // With invariant culture, a string value of "1.5" parses as 1.5 even where the device
        // culture uses a decimal comma.
        return Convert.ToSingle(primitive.Value, CultureInfo.InvariantCulture);
    }

    public static bool ToBoolean(this JsonPrimitive primitive, IFormatProvider provider)
    {
        return Convert.ToBoolean(primitive.Value, provider ?? CultureInfo.InvariantCulture);
    }

    public static string ToString(this JsonPrimitive primitive, IFormatProvider provider)
    {
        return Convert.ToString(primitive.Value, provider ?? CultureInfo.InvariantCulture);
    }
}
