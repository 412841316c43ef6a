// Stands in for DevExpress.Xpf.Printing.SimpleLink: a report made of DetailCount detail areas,
// each filled by the CreateDetail event, under a page header and above a page footer given as
// templates and data. CreateDocument asks for every detail's data; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Xpf.Printing
{
    public class SimpleLink : LinkBase
    {
        readonly List<object> _details = new List<object>();

        public DataTemplate DetailTemplate { get; set; }

        /// <summary>How many detail areas the document has; CreateDetail is raised once for
        /// each.</summary>
        public int DetailCount { get; set; }

        public DataTemplate PageHeaderTemplate { get; set; }

        public object PageHeaderData { get; set; }

        public DataTemplate PageFooterTemplate { get; set; }

        public object PageFooterData { get; set; }

        /// <summary>Raised for each detail area, with DetailIndex from 0 to DetailCount - 1; the
        /// handler sets the area's Data.</summary>
        public event EventHandler<CreateAreaEventArgs> CreateDetail;

        /// <summary>The detail data gathered by the last CreateDocument, in order.</summary>
        public IReadOnlyList<object> Details => _details;

        protected override void CreateDocumentCore()
        {
            _details.Clear();
            for (int i = 0; i < DetailCount; i++)
            {
                var args = new CreateAreaEventArgs(i);
                CreateDetail?.Invoke(this, args);
                _details.Add(args.Data);
            }
        }
    }
}
