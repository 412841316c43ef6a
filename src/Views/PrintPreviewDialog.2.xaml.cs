/*
 * Shows a print preview window for forex margin trades through a PrintPreview helper built from a
 * title, a report name and a trade list. The constructor must load the XAML first, because that
 * fills previewControl through Connect, before the helper is shown in that control. Only then is
 * the document created. The watermark bar item is enabled only outside export-only mode, and a
 * read-only property exposes that choice to bindings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using Microsoft.Win32;

namespace Views
{
	public sealed class ForexMarginTradeOpenPreviewWindow : DXWindow, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Preview of one trade, titled with the given text and no subtitle.
		/// </summary>
		public ForexMarginTradeOpenPreviewWindow(bool isReadOnly, string title, ForexMarginTrade trade)
			: this(isReadOnly, title, string.Empty, new[] { trade })
		{
		}

		private ForexMarginTradeOpenPreviewWindow(bool exportOnly, string title, string reportName, IReadOnlyList<ForexMarginTrade> trades)
		{
			this.printPreview = new PrintPreview<ForexMarginTrade>(title, reportName, trades);
			this.isWatermarkBarItemEnabled = !exportOnly;
			this.InitializeComponent();
			// Pointing DataContext at the window itself lets the XAML bind to
			// IsWatermarkBarItemEnabled.
			base.DataContext = this;
			this.printPreview.ShowPreview(this.previewControl, base.Resources, ResourceStrings.Lookup(-467566840), ResourceStrings.Lookup(-467566843), ResourceStrings.Lookup(-467566806));
			// The public constructor forwards isReadOnly here, so a read-only preview also exports
			// to file before the document is built.
			if (exportOnly)
			{
				this.printPreview.ExportToFile(ResourceStrings.Lookup(-467566868));
			}
			this.printPreview.CreateDocument2();
		}

		public bool IsWatermarkBarItemEnabled
		{
			get
			{
				return this.isWatermarkBarItemEnabled;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467570135), UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			// Connection 1 is the preview control; any other id marks loading as finished.
			if (connectionId == 1)
			{
				this.previewControl = (DocumentPreviewControl)target;
				return;
			}
			this.contentLoaded = true;
		}

		private readonly PrintPreview<ForexMarginTrade> printPreview;

		private readonly bool isWatermarkBarItemEnabled;

		internal DocumentPreviewControl previewControl;

		private bool contentLoaded;
	}
}
