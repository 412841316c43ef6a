using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;

public sealed class DocumentPanelManager
{
    #region fields

    private readonly System.Collections.Generic.Dictionary<string, IJobFactory> _displayedUserControls;

    private readonly LogFileNameFormatter _logger;
    private readonly Window _owner;
    private readonly DockLayoutManager _dockLayoutManager;
    private readonly DocumentGroup _documentGroup;
    /// <summary>
    /// Incremented per added panel and never reset, so panel names stay unique even after panels
    /// close.
    /// </summary>
    private int _displayedContentNumber;
    #endregion

    public DocumentPanelManager(Window owner, DockLayoutManager dockLayoutManager, DocumentGroup documentGroup)
    {
      
        _logger = new LogFileNameFormatter();
        _owner = owner;
        _dockLayoutManager = dockLayoutManager;
        _documentGroup = documentGroup;
        _displayedContentNumber = 0;
        _displayedUserControls = new Dictionary<string, IJobFactory>();
        // Removes the closed panel's entry from the map; without this handler entries would
        // accumulate.
        _dockLayoutManager.DockItemClosed += DockContentRemoved;
        
    }

    #region public API

    public Window GetOwnerWindow()
    {
        var instance = this;

        return instance._owner;
    }

    public Dispatcher GetDispatcher()
    {
        var instance = this;
        return instance.GetOwnerWindow().Dispatcher;
    }

    /// <summary>Displays the user control within a window - document content area.</summary>
    public void AddDocument(Func<IJobFactory> controlToDisplayCreator, string caption)
    {
        var instance = this;
        var documentPanel =
            instance._dockLayoutManager.DockController.AddDocumentPanel(instance._documentGroup);
        // The factory is called after the panel exists; if it throws, the empty panel is left in
        // the group.
        var controlToDisplay = controlToDisplayCreator();

        documentPanel.ShowCloseButton = true;
        documentPanel.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        documentPanel.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        DevExpress.Xpf.Docking.DocumentPanel.SetMDISize(documentPanel, new Size(500,450));

        documentPanel.Caption = caption;
        documentPanel.Content = controlToDisplay.CreateJob();
        // The post-increment gives the first panel number 0, the next 1, and so on.
        documentPanel.Name = string.Format(ResourceStrings.Lookup(-467535564), _displayedContentNumber++);
        // Add throws on a duplicate name; the unique counter keeps names distinct.
        _displayedUserControls.Add(documentPanel.Name, controlToDisplay);
        instance._dockLayoutManager.DockController.Activate(documentPanel);

        // Runs only after the panel is activated, so the control is already visible when notified.
        controlToDisplay.OnUserControlAdded();
    }
    #endregion

    #region privates

    /// <summary>Occurs when a document window is closed.</summary>
    private void DockContentRemoved(object sender, DevExpress.Xpf.Docking.Base.ItemEventArgs e)
    {
        if (e.Item is DocumentPanel documentPanel)
        {
            _dockLayoutManager.DockController.RemovePanel(documentPanel);

            // A panel without a name or without a map entry was not added here and is logged as an
            // error.
            if (!String.IsNullOrWhiteSpace(documentPanel.Name))
            {
                if (_displayedUserControls.ContainsKey(documentPanel.Name))
                {
                    _displayedUserControls.Remove(documentPanel.Name);
                    // Returning skips the error log for panels tracked by this manager.
                    return;
                }
            }

            _logger.LogError(string.Format(ResourceStrings.Lookup(-467534113), documentPanel.Name));
        }
    }
    #endregion
}
