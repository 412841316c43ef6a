// Stands in for OpenScraping's StructuredDataConfig (namespace OpenScraping.Config), written from
// the program's calls: ParseJsonString reads an extraction config in the relaxed JSON the program
// writes (single quotes, unquoted names, and unquoted values such as "streamStr | read_as_json").
using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace OpenScraping.Config
{
    public sealed class StructuredDataConfig
    {
        private readonly JObject _root;

        private StructuredDataConfig(JObject root)
        {
            _root = root;
        }

        /// <summary>The config as a tree; unquoted values are kept as strings.</summary>
        public JObject Root => _root;

        public static StructuredDataConfig ParseJsonString(string configText)
        {
            if (configText == null)
            {
                throw new ArgumentNullException(nameof(configText));
            }
            RelaxedJsonReader reader = new RelaxedJsonReader(configText);
            JToken token = reader.ReadValue();
            if (!(token is JObject root))
            {
                throw new FormatException("An extraction config must be an object.");
            }
            return new StructuredDataConfig(root);
        }
    }

    /// <summary>
    /// Reads the relaxed JSON of extraction configs; also used for the arguments of transforms.
    /// </summary>
    internal sealed class RelaxedJsonReader
    {
        private readonly string _text;
        private int _position;

        public RelaxedJsonReader(string text)
        {
            _text = text;
        }

        public JToken ReadValue()
        {
            SkipSpace();
            if (_position >= _text.Length)
            {
                throw new FormatException("Unexpected end of config.");
            }
            char c = _text[_position];
            if (c == '{')
            {
                return ReadObject();
            }
            if (c == '[')
            {
                return ReadArray();
            }
            if (c == '\'' || c == '"')
            {
                string quoted = ReadQuoted();
                SkipSpace();
                // A quoted start followed by more text ("'a' | b") is a bare value after all.
                if (_position < _text.Length && _text[_position] != ',' && _text[_position] != '}' && _text[_position] != ']')
                {
                    return new JValue(quoted + ReadBare());
                }
                return new JValue(quoted);
            }
            return new JValue(ReadBare());
        }

        private JObject ReadObject()
        {
            JObject result = new JObject();
            _position++;
            while (true)
            {
                SkipSeparators();
                if (_position >= _text.Length)
                {
                    throw new FormatException("Unclosed object in config.");
                }
                if (_text[_position] == '}')
                {
                    _position++;
                    return result;
                }
                string name = ReadName();
                SkipSpace();
                if (_position >= _text.Length || _text[_position] != ':')
                {
                    throw new FormatException("Expected ':' after '" + name + "' in config.");
                }
                _position++;
                result[name] = ReadValue();
            }
        }

        private JArray ReadArray()
        {
            JArray result = new JArray();
            _position++;
            while (true)
            {
                SkipSeparators();
                if (_position >= _text.Length)
                {
                    throw new FormatException("Unclosed array in config.");
                }
                if (_text[_position] == ']')
                {
                    _position++;
                    return result;
                }
                result.Add(ReadValue());
            }
        }

        private string ReadName()
        {
            char c = _text[_position];
            if (c == '\'' || c == '"')
            {
                return ReadQuoted();
            }
            int start = _position;
            while (_position < _text.Length && _text[_position] != ':' && !char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
            return _text.Substring(start, _position - start);
        }

        private string ReadQuoted()
        {
            char quote = _text[_position++];
            StringBuilder builder = new StringBuilder();
            while (_position < _text.Length && _text[_position] != quote)
            {
                if (_text[_position] == '\\' && _position + 1 < _text.Length)
                {
                    _position++;
                }
                builder.Append(_text[_position++]);
            }
            _position++;
            return builder.ToString();
        }

        /// <summary>
        /// Reads up to the next ',', '}' or ']' that is not inside quotes or brackets.
        /// </summary>
        private string ReadBare()
        {
            int start = _position;
            int depth = 0;
            char quote = '\0';
            while (_position < _text.Length)
            {
                char c = _text[_position];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '(' || c == '{' || c == '[')
                {
                    depth++;
                }
                else if (depth > 0 && (c == ')' || c == '}' || c == ']'))
                {
                    depth--;
                }
                else if (depth == 0 && (c == ',' || c == '}' || c == ']'))
                {
                    break;
                }
                _position++;
            }
            return _text.Substring(start, _position - start).Trim();
        }

        private void SkipSpace()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }

        private void SkipSeparators()
        {
            while (_position < _text.Length && (char.IsWhiteSpace(_text[_position]) || _text[_position] == ','))
            {
                _position++;
            }
        }
    }
}
