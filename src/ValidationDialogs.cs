/*
 * Shows modal DevExpress message boxes that stop a user action when a value fails a check, plus
 * fixed warning, information, error and yes/no prompts. Every check returns true with no dialog
 * when the value passes; otherwise it shows an OK box with an exclamation icon and returns false,
 * so callers should go on only on true. The ValidateObject overloads and the two-argument
 * ValidateNotNull all route to the four-argument ValidateNotNull with their own text and caption
 * resource keys. Error reporting shows either a plain message box or a modal exception viewer,
 * depending on the kind of error.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using JetBrains.Annotations;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Util;
using Views;

public sealed class ValidationDialogs {

    /// <summary> This message is displayed to the user under certain circumstances. </summary>
    public static bool ValidateType<T>([NotNull] FrameworkElement window,
                                       [CanBeNull] object o,
                                       [NotNull] string s,
                                       [NotNull] string caption) {
        // T is fixed at compile time and passed on as a Type, so ValidateType<string>(w, null, s,
        // c) shows the box and returns false exactly as a wrong type would.
        return ValidateType(window, typeof(T), o, s, caption);
    }

    /// <summary> This message is displayed to the user under certain circumstances. </summary>
    public static bool ValidateType([NotNull] FrameworkElement window,
                                    [NotNull] Type type,
                                    [CanBeNull] object o,
                                    [NotNull] string s,
                                    [NotNull] string caption) {
        // IsInstanceOfType accepts subclasses and interface implementations and returns false for
        // null; for example, a string checked against typeof(object) passes, while null fails
        // against any type.
        if (type.IsInstanceOfType(o)) {
            return true;
        }

        // The box is owned by window and blocks until dismissed with OK, so false is returned only
        // after the user has seen the message.
        DXMessageBox.Show(window,
                          s,
                          caption,
                          MessageBoxButton.OK,
                          MessageBoxImage.Exclamation);
        return false;
    }

    /// <summary> This message is displayed to the user under certain circumstances. </summary>
    public static bool ValidateNotNull([NotNull] FrameworkElement window,
                                       [CanBeNull] object o,
                                       [NotNull] string s,
                                       [NotNull] string caption) {
        // Only a null reference fails; any non-null value, including an empty string or a boxed
        // default struct, passes without a dialog.
        if (o != null) {
            return true;
        }

        DXMessageBox.Show(window,
                          s,
                          caption,
                          MessageBoxButton.OK,
                          MessageBoxImage.Exclamation);
        return false;
    }

    /// <summary>
    /// Fixed-text variant for callers that have no type-specific message; the two lookup keys
    /// supply the body and the caption.
    /// </summary>
    public static bool ValidateNotNull([NotNull] FrameworkElement window, [CanBeNull] object a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467483051), ResourceStrings.Lookup(-467483021));
    }

    /// <summary>
    /// Each ValidateObject overload is chosen by the compile-time type of the argument and differs
    /// from the others only in its two resource keys; all of them return false after the box for
    /// null and true otherwise.
    /// </summary>
    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] TradingNoteObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467472540), ResourceStrings.Lookup(-467472613));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] DomainEntryVariable a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467473597), ResourceStrings.Lookup(-467473563));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] ParameterBaseObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467473613), ResourceStrings.Lookup(-467474221));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] IncludeObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467474182), ResourceStrings.Lookup(-467474300));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] SymbolObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467474263), ResourceStrings.Lookup(-467474358));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] OutputFieldFormulaObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467474338), ResourceStrings.Lookup(-467474315));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] LayoutObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467474389), ResourceStrings.Lookup(-467474380));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] InstrumentFormulaObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467473960), ResourceStrings.Lookup(-467473935));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] FormulaObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467474031), ResourceStrings.Lookup(-467473997));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] TestingDataSetObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467483136), ResourceStrings.Lookup(-467483097));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] TradeExpenseObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467472475), ResourceStrings.Lookup(-467472551));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] WatchListObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467473235), ResourceStrings.Lookup(-467473342));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] MarketTradingHoursPeriodObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467472993), ResourceStrings.Lookup(-467473075));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] MarketObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467473030), ResourceStrings.Lookup(-467473145));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] MarketTradingHoursTemplateObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467473109), ResourceStrings.Lookup(-467475745));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] TickerBaseObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467475830), ResourceStrings.Lookup(-467475817));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] BrokerageFormulaObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467475781), ResourceStrings.Lookup(-467475885));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] OpenTradeBaseObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467475913), ResourceStrings.Lookup(-467475500));
    }

    public static bool ValidateObject([NotNull] FrameworkElement window, [CanBeNull] PayoutObject a) {
        return ValidationDialogs.ValidateNotNull(window, a, ResourceStrings.Lookup(-467475460), ResourceStrings.Lookup(-467475559));
    }

    /// <summary>
    /// Shows a fixed warning with only an OK button; the caller gets nothing back and execution
    /// continues once the box closes.
    /// </summary>
    public static void ShowWarning([NotNull] FrameworkElement window) {
        MessageBoxResult mboxResult = DXMessageBox.Show(window, ResourceStrings.Lookup(-467476197), ResourceStrings.Lookup(-467474788), MessageBoxButton.OK, MessageBoxImage.Exclamation);
    }

    public static void ShowInformation([NotNull] FrameworkElement window) {
        // Unlike the warnings, no icon argument is passed here, only the text, caption and OK
        // button.
        MessageBoxResult mboxResult = DXMessageBox.Show(window, ResourceStrings.Lookup(-467474759), ResourceStrings.Lookup(-467474875), MessageBoxButton.OK);
    }

    public static void ShowWarning2([NotNull] FrameworkElement window) {
        // Same layout as ShowWarning, but with its own text and caption keys.
        MessageBoxResult mboxResult = DXMessageBox.Show(window, ResourceStrings.Lookup(-467474834), ResourceStrings.Lookup(-467474940), MessageBoxButton.OK, MessageBoxImage.Exclamation);
    }

    public static bool ConfirmAction([NotNull] FrameworkElement window) {
        // Returns true only for Yes; No or any other result gives false, so callers should treat
        // anything but an explicit Yes as a refusal.
        return DXMessageBox.Show(window, ResourceStrings.Lookup(-467474927), ResourceStrings.Lookup(-467431016), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
    }

    public static void ShowError([NotNull] FrameworkElement window) {
        // The Stop icon marks a blocking error; the caption key is the same one both ShowErrors
        // overloads use, so these error boxes share one title.
        MessageBoxResult mboxResult = DXMessageBox.Show(window, ResourceStrings.Lookup(-467474559), ResourceStrings.Lookup(-467439702), MessageBoxButton.OK, MessageBoxImage.Stop);
    }

    public static void ShowErrors(FrameworkElement window, IReadOnlyErrors errors) {
        // Shows the error text prepared by the errors object as it stands; errors must not be null
        // because its ErrorMessage is read directly.
        DXMessageBox.Show(window, errors.ErrorMessage, ResourceStrings.Lookup(-467439702), MessageBoxButton.OK, MessageBoxImage.Stop);
    }

    public static void ShowErrors(FrameworkElement window, ErrorResult message) {
        // Dispatches on the kind of report: a message kind gets a plain error box, an exception
        // kind gets a full viewer.
        switch (message.ErrorType) {
            case ErrorReportKind.ErrorMessage:
                DXMessageBox.Show(window, message.ErrorMessage, ResourceStrings.Lookup(-467439702), MessageBoxButton.OK, MessageBoxImage.Stop);
                break;
            case ErrorReportKind.Exception:
                // GetWindow walks up from the element to its hosting Window and yields null when
                // the element is not in one; the result is handed to the viewer as its owner
                // window.
                Window ownerWindow = Window.GetWindow(window);
                var win = new ExceptionViewer(null, message.Exception, ownerWindow);
                // ShowDialog blocks until the viewer closes, so ShowErrors returns only after the
                // user dismisses it.
                win.ShowDialog();
                break;
            // Any ErrorReportKind value without a case here throws, so a new kind needs its own
            // branch; the exception carries the unmatched value and a looked-up text.
            default: throw new InvalidEnumException(message.ErrorType, ResourceStrings.Lookup(-467474616));
        }
    }

}
