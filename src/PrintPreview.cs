/*
 * Prepares a DevExpress SimpleLink report with one detail area per object in the list, a header
 * built from the titles and the creation time, and a footer from a ProgramInfo. ShowPreview has to
 * run before the document is built: it takes the three templates from the resource dictionary by
 * key, sets the detail count, hooks CreateDetail and hands the link to the preview control. While
 * the document is built, report_CreateDetail supplies each detail area with the object at that
 * index.
 */
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Printing;
using System;
using System.Collections.Generic;
using System.Windows;

public sealed class PrintPreview<TReportContainerObject>
{
    #region Field(s)

    private readonly ReportHeader _reportContainer;

    private readonly ProgramInfo _companyLogoImageProvider;

    private readonly IReadOnlyList<TReportContainerObject> _reportContainerObjects;

    private readonly SimpleLink _reportLink;

    #endregion Field(s)

    /// <summary>
    /// Prepares a report with the given titles for the given detail objects.
    /// </summary>
    /// <param name="reportTitle">Title shown in the page header.</param>
    /// <param name="reportSubTitle">Subtitle shown in the page header.</param>
    /// <param name="reportContainerObjects">One object per detail area.</param>
    public PrintPreview(string reportTitle, string reportSubTitle, IReadOnlyList<TReportContainerObject> reportContainerObjects)
    {
        _reportContainerObjects = reportContainerObjects;
        // The header time is taken once, when this object is constructed, not when the document is
        // built.
        _reportContainer = new ReportHeader(reportTitle, DateTime.Now, reportSubTitle);
        _companyLogoImageProvider = new ProgramInfo(ResourceStrings.Lookup(-467432216));
        _reportLink = new SimpleLink();
    }

    public void ShowPreview(DocumentPreviewControl documentViewControl, ResourceDictionary resourceDictionary, string detailTemplateKey, string pageHeaderTemplateKey, string pageFooterTemplateKey)
    {
        this._reportLink.DetailTemplate = (DataTemplate)resourceDictionary[detailTemplateKey];
        // The count is read here, so objects added to the underlying list later are not printed.
        this._reportLink.DetailCount = (_reportContainerObjects.Count);
        this._reportLink.PageHeaderTemplate = (DataTemplate)resourceDictionary[pageHeaderTemplateKey];
        this._reportLink.PageHeaderData = _reportContainer;
        this._reportLink.PageFooterTemplate = (DataTemplate)resourceDictionary[pageFooterTemplateKey];
        this._reportLink.PageFooterData = _companyLogoImageProvider;
        this._reportLink.CreateDetail += report_CreateDetail;
        documentViewControl.DocumentSource = this._reportLink;
    }

    public void CreateDocument2()
    {
        this._reportLink.CreateDocument(true);
    }

    public void ExportToFile(string name)
    {
        // The link and name are passed on to WatermarkApplier.ApplyTextWatermark; this method does
        // nothing else.
        WatermarkApplier.ApplyTextWatermark(
            this._reportLink,
            name);
    }

    private void report_CreateDetail(object sender, CreateAreaEventArgs e)
    {
        // DetailIndex runs from 0 up to DetailCount - 1, so three objects are printed in list
        // order at indices 0, 1 and 2.
        e.Data = _reportContainerObjects[e.DetailIndex];
    }
}
