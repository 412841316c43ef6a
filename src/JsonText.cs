using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// The JSON parser of the runtime (JSON.parse): JSON text as runtime values. Objects are new objects
/// of the Object constructor with one writable, enumerable and configurable property per member
/// (a repeated name keeps its last value); arrays are arrays of the Array constructor; numbers are
/// doubles. Text that is not JSON throws the type error with the reader's message.
/// </summary>
internal sealed class JsonParser
{
    private readonly Context context;

    public JsonParser(Context context)
    {
        this.context = context;
    }

    public FormulaValue Parse(string text)
    {
        var reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(text ?? string.Empty), new JsonReaderOptions { MaxDepth = 512 });
        try
        {
            if (!reader.Read())
            {
                throw new JsonException();
            }
            var value = ReadValue(ref reader);
            if (reader.Read())
            {
                throw new JsonException();
            }
            return value;
        }
        catch (Exception exception) when (exception is JsonException || exception is InvalidOperationException || exception is FormatException)
        {
            throw new ErrorDetailException(context.GetTypeError(), exception.Message);
        }
    }

    private FormulaValue ReadValue(ref Utf8JsonReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.StartObject:
                var target = context.GetObjectFactory().Construct(FormulaArguments.Empty);
                while (reader.Read() && reader.TokenType == JsonTokenType.PropertyName)
                {
                    string name = reader.GetString();
                    reader.Read();
                    target.FastAddProperty(name, ReadValue(ref reader), true, true, true);
                }
                return target;
            case JsonTokenType.StartArray:
                var elements = new List<FormulaValue>();
                while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                {
                    elements.Add(ReadValue(ref reader));
                }
                var array = context.GetArrayConstructor().Construct(FormulaArguments.Empty);
                context.GetArrayConstructor().GetPrototypeObject().Push(array, elements.ToArray());
                return array;
            case JsonTokenType.String:
                return reader.GetString();
            case JsonTokenType.Number:
                // 1e400 is Infinity, as in the scripts' own numbers.
                return double.Parse(Encoding.UTF8.GetString(reader.ValueSpan), NumberStyles.Float, CultureInfo.InvariantCulture);
            case JsonTokenType.True:
                return true;
            case JsonTokenType.False:
                return false;
            default:
                return FormulaValue.Null;
        }
    }
}

/// <summary>
/// The JSON writer of the runtime (JSON.stringify): a value as JSON text, or undefined for a value
/// JSON cannot show (undefined, a function). An object shows its own enumerable properties, an
/// object of the Array class its elements; members whose value cannot be shown are left out and
/// such elements written as null, as are numbers that are not finite. The replacer is a function
/// called with the holder, each name and value (its result is written instead), or an array of the
/// names to write. Space indents each level by that many spaces (at most 10) or by that text (its
/// first 10 characters). An object that contains itself throws the type error.
/// </summary>
internal sealed class JsonStringifier
{
    private static readonly JsonSerializerOptions QuoteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private readonly Context context;

    private readonly List<FormulaExpression> stack = new List<FormulaExpression>();

    private IFunctionInvoker replacerFunction;

    private List<string> propertyList;

    private string gap = string.Empty;

    private string indent = string.Empty;

    public JsonStringifier(Context context)
    {
        this.context = context;
    }

    public FormulaValue Stringify(FormulaValue value, FormulaValue replacer, FormulaValue space)
    {
        if (replacer.IsExtended())
        {
            if (replacer.Is<IFunctionInvoker>())
            {
                replacerFunction = replacer.As<IFunctionInvoker>();
            }
            else if (IsArray(replacer.AsExtended()))
            {
                propertyList = new List<string>();
                foreach (var item in IndexNames(replacer.AsExtended()).Select(name => Unwrap(replacer.AsExtended().ResolveName(name))))
                {
                    if ((item.IsString() || item.IsNumber()) && !propertyList.Contains(item.ToString()))
                    {
                        propertyList.Add(item.ToString());
                    }
                }
            }
        }
        space = Unwrap(space);
        if (space.IsNumber())
        {
            gap = new string(' ', (int)Math.Max(0d, Math.Min(10d, FormulaTypeConversion.ToWholeDouble(space))));
        }
        else if (space.IsString())
        {
            gap = space.GetString().Length > 10 ? space.GetString().Substring(0, 10) : space.GetString();
        }
        var wrapper = context.GetObjectFactory().Construct(FormulaArguments.Empty);
        wrapper.FastAddProperty(string.Empty, value, true, true, true);
        string text = Write(string.Empty, wrapper);
        return text == null ? FormulaValue.Undefined : (FormulaValue)text;
    }

    private string Write(string name, FormulaExpression holder)
    {
        var value = holder.ResolveName(name);
        if (replacerFunction != null)
        {
            value = replacerFunction.Invoke(holder, new FormulaValue[] { name, value });
        }
        value = Unwrap(value);
        if (value.Kind == FormulaValue.ValueKind.Null)
        {
            return "null";
        }
        if (value.IsBool())
        {
            return value.GetBool() ? "true" : "false";
        }
        if (value.IsString())
        {
            return Quote(value.GetString());
        }
        if (value.IsNumber())
        {
            // Shown as FormulaValue shows numbers (invariant, shortest round-trip text, no trailing zeros).
            return value.IsExecutionErrors() ? "null" : value.ToString();
        }
        if (value.IsExtended() && !value.Is<IFunctionInvoker>())
        {
            return IsArray(value.AsExtended()) ? WriteArray(value.AsExtended()) : WriteObject(value.AsExtended());
        }
        return null;
    }

    private string WriteObject(FormulaExpression value)
    {
        var names = propertyList ?? value.EnumerateEntries().Where(entry => entry.Value.GetCreditFlag() == true).Select(entry => entry.Key).ToList();
        return WriteMembers(value, '{', '}', names.Select(name => Write(name, value) is string text ? Quote(name) + (gap.Length == 0 ? ":" : ": ") + text : null));
    }

    private string WriteArray(FormulaExpression value)
    {
        return WriteMembers(value, '[', ']', IndexNames(value).Select(name => Write(name, value) ?? "null"));
    }

    /// <summary>
    /// Writes the members (those that are null left out) between the brackets, each on its own
    /// line indented one level deeper when there is a gap; the members are made while the value is
    /// on the stack of the objects being written.
    /// </summary>
    private string WriteMembers(FormulaExpression value, char open, char close, IEnumerable<string> members)
    {
        if (stack.Contains(value))
        {
            throw new ErrorDetailException(context.GetTypeError());
        }
        stack.Add(value);
        string stepBack = indent;
        indent += gap;
        var parts = members.Where(member => member != null).ToList();
        string text;
        if (parts.Count == 0)
        {
            text = open.ToString() + close;
        }
        else if (gap.Length == 0)
        {
            text = open + string.Join(",", parts) + close;
        }
        else
        {
            text = open + "\n" + indent + string.Join(",\n" + indent, parts) + "\n" + stepBack + close;
        }
        stack.RemoveAt(stack.Count - 1);
        indent = stepBack;
        return text;
    }

    /// <summary>
    /// Number, string, boolean and decimal objects stand for the primitive they hold.
    /// </summary>
    private static FormulaValue Unwrap(FormulaValue value)
    {
        var source = value.GetProperty<IExpressionSource>();
        return source == null ? value : source.GetValue();
    }

    private static bool IsArray(FormulaExpression value)
    {
        return value.GetName() == "Array";
    }

    /// <summary>
    /// The names of an array's elements: 0 up to its length.
    /// </summary>
    private static IEnumerable<string> IndexNames(FormulaExpression value)
    {
        uint length = FormulaTypeConversion.ToUInt(value.ResolveName(ResourceStrings.Lookup(-467440394)));
        for (uint index = 0; index < length; index++)
        {
            yield return index.ToString(CultureInfo.InvariantCulture);
        }
    }

    private static string Quote(string text)
    {
        return JsonSerializer.Serialize(text, QuoteOptions);
    }
}
