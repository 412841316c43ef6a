using System.Collections.Generic;
using PortfolioManager.Util;

/// <summary>
/// Holds names that can be replaced in bulk or extended one at a time.
/// </summary>
public interface INameList : IReferenceDataListener, IView {
    void SetNames(IEnumerable<string> names);
    void AddName(string name);
    string GetName();
    // The include editor asks for the window's dialog service under this name.
    IMessageDialogService GetMessageHost() => GetDialogService();
}
