// Stands in for JsonNode, the JSON reader plug-in the game uses to read its master data:
// JsonNode.Parse, the [string] and [int] indexers, Count and Get<T>(). The parsing itself is
// System.Text.Json's (JsonDocument / JsonElement).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

public class JsonNode
{
    readonly JsonElement element;

    JsonNode(JsonElement element)
    {
        this.element = element;
    }

    /// <summary>Parses a JSON text; throws a FormatException when it is not valid JSON.</summary>
    public static JsonNode Parse(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json ?? string.Empty))
            {
                return new JsonNode(doc.RootElement.Clone());
            }
        }
        catch (JsonException e)
        {
            throw new FormatException("JsonNode.Parse: not valid JSON: " + e.Message, e);
        }
    }

    /// <summary>The member of an object by name; throws KeyNotFoundException when absent.</summary>
    public JsonNode this[string key]
    {
        get
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                throw new InvalidOperationException("JsonNode: [\"" + key + "\"] on a " + element.ValueKind);
            }
            JsonElement value;
            if (!element.TryGetProperty(key, out value))
            {
                throw new KeyNotFoundException("JsonNode: no member \"" + key + "\"");
            }
            return new JsonNode(value);
        }
    }

    /// <summary>The item of an array by position (or an object's member by its position).</summary>
    public JsonNode this[int index]
    {
        get
        {
            if (element.ValueKind == JsonValueKind.Array)
            {
                if (index < 0 || index >= element.GetArrayLength())
                {
                    throw new IndexOutOfRangeException("JsonNode: index " + index + " outside the array");
                }
                return new JsonNode(element[index]);
            }
            if (element.ValueKind == JsonValueKind.Object)
            {
                int i = 0;
                foreach (JsonProperty p in element.EnumerateObject())
                {
                    if (i++ == index) return new JsonNode(p.Value);
                }
                throw new IndexOutOfRangeException("JsonNode: index " + index + " outside the object");
            }
            throw new InvalidOperationException("JsonNode: [" + index + "] on a " + element.ValueKind);
        }
    }

    /// <summary>Items of an array or members of an object; 0 for a plain value.</summary>
    public int Count
    {
        get
        {
            if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
            if (element.ValueKind == JsonValueKind.Object)
            {
                int n = 0;
                foreach (JsonProperty p in element.EnumerateObject()) n++;
                return n;
            }
            return 0;
        }
    }

    /// <summary>
    /// The value as T. Dictionary&lt;string, object&gt; keeps the document's member order, with each
    /// value as a plain object (see ToPlain); string gives a string's text (or the JSON text of
    /// anything else); numbers (long, int, double, float, ...) and bool convert; List&lt;object&gt;
    /// gives an array's items; anything else goes to System.Text.Json.
    /// </summary>
    public T Get<T>()
    {
        return (T)Get(typeof(T));
    }

    object Get(Type type)
    {
        if (type == typeof(JsonNode)) return this;
        if (type == typeof(string))
        {
            if (element.ValueKind == JsonValueKind.String) return element.GetString();
            if (element.ValueKind == JsonValueKind.Null) return null;
            return element.GetRawText();
        }
        if (type == typeof(object)) return ToPlain(element);
        if (type == typeof(Dictionary<string, object>))
        {
            Expect(JsonValueKind.Object, type);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            foreach (JsonProperty p in element.EnumerateObject())
            {
                dic[p.Name] = ToPlain(p.Value);
            }
            return dic;
        }
        if (type == typeof(List<object>))
        {
            Expect(JsonValueKind.Array, type);
            List<object> list = new List<object>();
            foreach (JsonElement item in element.EnumerateArray()) list.Add(ToPlain(item));
            return list;
        }
        if (type == typeof(bool))
        {
            if (element.ValueKind == JsonValueKind.True) return true;
            if (element.ValueKind == JsonValueKind.False) return false;
        }
        Type numberType = Nullable.GetUnderlyingType(type) ?? type;
        if (IsNumberType(numberType))
        {
            if (element.ValueKind == JsonValueKind.Null && numberType != type) return null;
            return ToNumber(numberType);
        }
        try
        {
            return JsonSerializer.Deserialize(element.GetRawText(), type);
        }
        catch (JsonException e)
        {
            throw new InvalidCastException("JsonNode: cannot read " + element.ValueKind + " as " + type.Name + ": " + e.Message, e);
        }
    }

    void Expect(JsonValueKind kind, Type type)
    {
        if (element.ValueKind != kind)
        {
            throw new InvalidCastException("JsonNode: cannot read " + element.ValueKind + " as " + type.Name);
        }
    }

    static bool IsNumberType(Type t)
    {
        return t == typeof(long) || t == typeof(int) || t == typeof(short) || t == typeof(byte)
            || t == typeof(ulong) || t == typeof(uint) || t == typeof(double) || t == typeof(float)
            || t == typeof(decimal);
    }

    object ToNumber(Type type)
    {
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (element.ValueKind == JsonValueKind.Number)
        {
            long l;
            if (element.TryGetInt64(out l)) return Convert.ChangeType(l, type, inv);
            return Convert.ChangeType(element.GetDouble(), type, inv);
        }
        if (element.ValueKind == JsonValueKind.String)
        {
            // A number written as a string ("3") also reads as a number.
            double d;
            if (double.TryParse(element.GetString(), NumberStyles.Float, inv, out d))
            {
                return Convert.ChangeType(d, type, inv);
            }
        }
        if (element.ValueKind == JsonValueKind.True) return Convert.ChangeType(1, type, inv);
        if (element.ValueKind == JsonValueKind.False) return Convert.ChangeType(0, type, inv);
        throw new InvalidCastException("JsonNode: cannot read " + element.ValueKind + " as " + type.Name);
    }

    /// <summary>
    /// A value as a plain object: a string as string; an integer as long; any other number as a
    /// JsonNode.Number (its ToString is the number's JSON text, e.g. "0.5", whatever the culture);
    /// true/false as bool; null as the text "NULL" (the master data's own mark for "none"); an
    /// object or array as a JsonNode (its ToString is its JSON text).
    /// </summary>
    static object ToPlain(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number:
                long l;
                if (e.TryGetInt64(out l)) return l;
                return new Number(e.GetRawText(), e.GetDouble());
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            case JsonValueKind.Null: return "NULL";
            default: return new JsonNode(e.Clone());
        }
    }

    /// <summary>The JSON text of this value.</summary>
    public override string ToString()
    {
        return element.GetRawText();
    }

    /// <summary>
    /// A JSON number that is not a whole number, as JsonNode hands it out in plain values: ToString
    /// gives the number's text as written in the document (invariant, e.g. "0.5"); converts to double.
    /// </summary>
    public sealed class Number : IConvertible
    {
        readonly string text;
        readonly double value;

        public Number(string text, double value)
        {
            this.text = text;
            this.value = value;
        }

        public double Value { get { return value; } }

        public static implicit operator double(Number n) { return n.value; }

        public override string ToString() { return text; }

        public override bool Equals(object obj) { return obj is Number n && n.value.Equals(value); }

        public override int GetHashCode() { return value.GetHashCode(); }

        // IConvertible, so Convert.ToDouble / ToSingle / ToInt32 accept it.
        TypeCode IConvertible.GetTypeCode() { return TypeCode.Object; }
        bool IConvertible.ToBoolean(IFormatProvider p) { return value != 0; }
        byte IConvertible.ToByte(IFormatProvider p) { return Convert.ToByte(value); }
        char IConvertible.ToChar(IFormatProvider p) { throw new InvalidCastException(); }
        DateTime IConvertible.ToDateTime(IFormatProvider p) { throw new InvalidCastException(); }
        decimal IConvertible.ToDecimal(IFormatProvider p) { return Convert.ToDecimal(value); }
        double IConvertible.ToDouble(IFormatProvider p) { return value; }
        short IConvertible.ToInt16(IFormatProvider p) { return Convert.ToInt16(value); }
        int IConvertible.ToInt32(IFormatProvider p) { return Convert.ToInt32(value); }
        long IConvertible.ToInt64(IFormatProvider p) { return Convert.ToInt64(value); }
        sbyte IConvertible.ToSByte(IFormatProvider p) { return Convert.ToSByte(value); }
        float IConvertible.ToSingle(IFormatProvider p) { return (float)value; }
        string IConvertible.ToString(IFormatProvider p) { return text; }
        object IConvertible.ToType(Type t, IFormatProvider p) { return Convert.ChangeType(value, t, p); }
        ushort IConvertible.ToUInt16(IFormatProvider p) { return Convert.ToUInt16(value); }
        uint IConvertible.ToUInt32(IFormatProvider p) { return Convert.ToUInt32(value); }
        ulong IConvertible.ToUInt64(IFormatProvider p) { return Convert.ToUInt64(value); }
    }
}
