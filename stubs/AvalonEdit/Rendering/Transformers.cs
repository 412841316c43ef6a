// Stands in for ICSharpCode.AvalonEdit.Rendering (IVisualLineTransformer, ColorizingTransformer,
// DocumentColorizingTransformer): transformers that change the look of parts of the runs an editor
// builds; a document colorizer is called once for each document line the runs cover.
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface IVisualLineTransformer
    {
        /// <summary>Changes the elements (runs ordered by offset) built for some lines.</summary>
        void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements);
    }

    public abstract class ColorizingTransformer : IVisualLineTransformer
    {
        /// <summary>The elements being transformed; set only during Transform.</summary>
        protected IList<VisualLineElement> CurrentElements { get; private set; }

        public void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements)
        {
            if (elements == null)
            {
                throw new ArgumentNullException(nameof(elements));
            }
            if (CurrentElements != null)
            {
                throw new InvalidOperationException("Transform is already running.");
            }
            CurrentElements = elements;
            try
            {
                Colorize(context);
            }
            finally
            {
                CurrentElements = null;
            }
        }

        protected abstract void Colorize(ITextRunConstructionContext context);

        /// <summary>Applies the action to the text between the two document offsets: elements
        /// crossing either offset are split there first, so only that text changes.</summary>
        protected void ChangeVisualElements(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (endOffset <= startOffset)
            {
                return;
            }
            SplitAt(startOffset);
            SplitAt(endOffset);
            foreach (var element in CurrentElements.ToList())
            {
                if (element.DocumentOffset >= startOffset && element.DocumentEndOffset <= endOffset)
                {
                    action(element);
                }
            }
        }

        void SplitAt(int offset)
        {
            for (int i = 0; i < CurrentElements.Count; i++)
            {
                var element = CurrentElements[i];
                if (element.DocumentOffset < offset && offset < element.DocumentEndOffset)
                {
                    CurrentElements.Insert(i + 1, element.SplitAt(offset));
                    return;
                }
            }
        }
    }

    public abstract class DocumentColorizingTransformer : ColorizingTransformer
    {
        /// <summary>The context of the running Transform; null outside it.</summary>
        protected ITextRunConstructionContext CurrentContext { get; private set; }

        protected override void Colorize(ITextRunConstructionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            if (CurrentElements.Count == 0)
            {
                return;
            }
            CurrentContext = context;
            try
            {
                int start = CurrentElements.Min(e => e.DocumentOffset);
                int end = CurrentElements.Max(e => e.DocumentEndOffset);
                var line = context.Document.GetLineByOffset(start);
                while (true)
                {
                    ColorizeLine(line);
                    if (line.EndOffset >= end || line.LineNumber == context.Document.LineCount)
                    {
                        break;
                    }
                    line = context.Document.GetLineByNumber(line.LineNumber + 1);
                }
            }
            finally
            {
                CurrentContext = null;
            }
        }

        /// <summary>Changes the look of parts of one document line with ChangeLinePart.</summary>
        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>Applies the action to the text between the two document offsets.</summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            ChangeVisualElements(startOffset, endOffset, action);
        }
    }
}
