// Stands in for ICSharpCode.AvalonEdit.Folding (NewFolding, FoldingManager, FoldingSection): the
// foldable ranges of a document, replaced by a folding strategy's newest list.
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>A folding a strategy proposes: a range and its title.</summary>
    public class NewFolding : ISegment
    {
        public NewFolding()
        {
        }

        public NewFolding(int start, int end)
        {
            if (end < start)
            {
                throw new ArgumentException("The end offset must not be before the start offset.");
            }
            StartOffset = start;
            EndOffset = end;
        }

        public int StartOffset { get; set; }

        public int EndOffset { get; set; }

        public string Name { get; set; }

        public bool DefaultClosed { get; set; }

        int ISegment.Offset => StartOffset;

        int ISegment.Length => EndOffset - StartOffset;
    }

    /// <summary>A folding held by a FoldingManager.</summary>
    public sealed class FoldingSection
    {
        internal FoldingSection(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }

        public int EndOffset { get; }

        public string Title { get; set; }

        public bool IsFolded { get; set; }
    }

    public class FoldingManager
    {
        readonly List<FoldingSection> _foldings = new List<FoldingSection>();

        public FoldingManager(TextDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public TextDocument Document { get; }

        /// <summary>The foldings, ordered by start offset.</summary>
        public IEnumerable<FoldingSection> AllFoldings => _foldings;

        /// <summary>Replaces the foldings with the new ones (ordered by start offset). A folding
        /// that stays keeps its folded state. When firstErrorOffset is not negative, the old
        /// foldings from that offset on are kept, because the strategy could not read past it.</summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            if (newFoldings == null)
            {
                throw new ArgumentNullException(nameof(newFoldings));
            }
            var old = _foldings.ToList();
            var updated = new List<FoldingSection>();
            int previousStart = int.MinValue;
            foreach (var newFolding in newFoldings)
            {
                if (newFolding.StartOffset < previousStart)
                {
                    throw new ArgumentException("newFoldings must be sorted by start offset.");
                }
                previousStart = newFolding.StartOffset;
                if (firstErrorOffset >= 0 && newFolding.StartOffset >= firstErrorOffset)
                {
                    continue;
                }
                var kept = old.FirstOrDefault(f => f.StartOffset == newFolding.StartOffset && f.EndOffset == newFolding.EndOffset);
                var section = new FoldingSection(newFolding.StartOffset, newFolding.EndOffset)
                {
                    Title = newFolding.Name,
                    IsFolded = kept != null ? kept.IsFolded : newFolding.DefaultClosed
                };
                updated.Add(section);
            }
            if (firstErrorOffset >= 0)
            {
                updated.AddRange(old.Where(f => f.StartOffset >= firstErrorOffset));
            }
            _foldings.Clear();
            _foldings.AddRange(updated.OrderBy(f => f.StartOffset));
        }
    }
}
