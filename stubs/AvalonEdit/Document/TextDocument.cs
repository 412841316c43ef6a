// Stands in for ICSharpCode.AvalonEdit.Document (ISegment, ITextSource, TextDocument,
// DocumentLine): a text with its character offsets and its lines.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A range of a text, by offset and length.</summary>
    public interface ISegment
    {
        int Offset { get; }

        int Length { get; }

        int EndOffset { get; }
    }

    /// <summary>Read access to a text.</summary>
    public interface ITextSource
    {
        string Text { get; }

        int TextLength { get; }

        char GetCharAt(int offset);

        string GetText(int offset, int length);

        string GetText(ISegment segment);
    }

    public sealed class TextDocument : ITextSource
    {
        string _text;
        List<DocumentLine> _lines;

        public TextDocument()
            : this(string.Empty)
        {
        }

        public TextDocument(string initialText)
        {
            Text = initialText;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                _lines = SplitLines(_text);
            }
        }

        public int TextLength => _text.Length;

        /// <summary>The lines, the first being number 1; an empty text has one empty line.</summary>
        public IReadOnlyList<DocumentLine> Lines => _lines;

        public int LineCount => _lines.Count;

        public char GetCharAt(int offset)
        {
            return _text[offset];
        }

        public string GetText(int offset, int length)
        {
            return _text.Substring(offset, length);
        }

        public string GetText(ISegment segment)
        {
            return GetText(segment.Offset, segment.Length);
        }

        public DocumentLine GetLineByNumber(int number)
        {
            if (number < 1 || number > _lines.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(number), number, "Line numbers start at 1 and end at LineCount.");
            }
            return _lines[number - 1];
        }

        /// <summary>The line that holds the offset (an offset at a line's end belongs to it).</summary>
        public DocumentLine GetLineByOffset(int offset)
        {
            if (offset < 0 || offset > _text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "The offset is outside the text.");
            }
            int low = 0;
            int high = _lines.Count - 1;
            while (low < high)
            {
                int mid = (low + high + 1) / 2;
                if (_lines[mid].Offset <= offset)
                {
                    low = mid;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return _lines[low];
        }

        /// <summary>Splits at "\r\n", "\r" and "\n"; the delimiter belongs to the line before it.</summary>
        static List<DocumentLine> SplitLines(string text)
        {
            var lines = new List<DocumentLine>();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    int delimiter = c == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
                    lines.Add(new DocumentLine(lines.Count + 1, start, i - start, delimiter));
                    i += delimiter - 1;
                    start = i + 1;
                }
            }
            lines.Add(new DocumentLine(lines.Count + 1, start, text.Length - start, 0));
            return lines;
        }
    }

    /// <summary>One line of a TextDocument; Offset and Length leave out the line delimiter.</summary>
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
            DelimiterLength = delimiterLength;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset => Offset + Length;

        public int DelimiterLength { get; }

        public int TotalLength => Length + DelimiterLength;
    }
}
