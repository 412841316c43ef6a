// Stands in for ICSharpCode.AvalonEdit.Rendering (ITextRunConstructionContext, VisualLineElement,
// VisualLineElementTextRunProperties): the runs of text an editor line is drawn as, each with its
// typeface and brushes, which line transformers change.
using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>What a transformer may read while the runs of some lines are built.</summary>
    public interface ITextRunConstructionContext
    {
        TextDocument Document { get; }
    }

    /// <summary>The look of one run of text.</summary>
    public class VisualLineElementTextRunProperties
    {
        public VisualLineElementTextRunProperties(Typeface typeface, Brush foregroundBrush)
        {
            Typeface = typeface;
            ForegroundBrush = foregroundBrush;
        }

        public Typeface Typeface { get; private set; }

        public Brush ForegroundBrush { get; private set; }

        public void SetTypeface(Typeface value)
        {
            Typeface = value ?? throw new ArgumentNullException(nameof(value));
        }

        public void SetForegroundBrush(Brush value)
        {
            ForegroundBrush = value;
        }

        public VisualLineElementTextRunProperties Clone()
        {
            return (VisualLineElementTextRunProperties)MemberwiseClone();
        }
    }

    /// <summary>A run of document text (by document offset and length) and its look.</summary>
    public class VisualLineElement
    {
        public VisualLineElement(int documentOffset, int documentLength, VisualLineElementTextRunProperties textRunProperties)
        {
            if (documentLength < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(documentLength));
            }
            DocumentOffset = documentOffset;
            DocumentLength = documentLength;
            TextRunProperties = textRunProperties ?? throw new ArgumentNullException(nameof(textRunProperties));
        }

        public int DocumentOffset { get; private set; }

        public int DocumentLength { get; private set; }

        public int DocumentEndOffset => DocumentOffset + DocumentLength;

        public VisualLineElementTextRunProperties TextRunProperties { get; }

        /// <summary>Cuts this element at the document offset: it keeps the part before, and the
        /// returned element (with a copy of the look) holds the part after.</summary>
        public VisualLineElement SplitAt(int documentOffset)
        {
            if (documentOffset <= DocumentOffset || documentOffset >= DocumentEndOffset)
            {
                throw new ArgumentOutOfRangeException(nameof(documentOffset), documentOffset, "The split must fall inside the element.");
            }
            var second = new VisualLineElement(documentOffset, DocumentEndOffset - documentOffset, TextRunProperties.Clone());
            DocumentLength = documentOffset - DocumentOffset;
            return second;
        }
    }
}
