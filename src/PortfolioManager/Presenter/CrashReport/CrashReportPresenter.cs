/*
 * Drives a crash-report window: it renders an ErrorReport's exception as HTML, shows or deletes
 * the screenshot file named by the report, and lets the user save the report as an HTML file or
 * email it over SMTP through MailKit. The constructor builds five commands as closures over the
 * presenter's properties, so FromEmail, UserMessage and IncludeScreenshot are read when a command
 * runs, not when it is built. The closed command deletes the screenshot file, so after it runs the
 * send command can no longer attach the screenshot. Save and send both build their body with
 * RenderHtmlContent, while the view shows the simpler HTML made once in the constructor.
 */
using GalaSoft.MvvmLight.CommandWpf;
using MailKit;
using MailKit.Net.Smtp;
using MimeKit;
using PortfolioManager.Common;
using PortfolioManager.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace PortfolioManager.Presenter.CrashReport
{
   /// <summary>
   /// Default presenter for <see cref="CrashReport"/>
   /// </summary>
   public class CrashReportPresenter: ViewHolder<IFileImageService>
   {
      #region Fields

      private readonly ICommand _loadedCommand;
      private readonly ICommand _closedCommand;
      private readonly ICommand _cancelCommand;
      private readonly ICommand _saveCommand;
      private readonly ICommand _sendCommand;
      private readonly ErrorReport _crashReportDetails;
      /// <summary>
      /// Built once in the constructor, so it always shows the exception as it was when the window
      /// opened.
      /// </summary>
      private readonly String _exceptionRenderedAsHtml;
      /// <summary>
      /// Starts true and is set to false only by the loaded command, when the report has no
      /// readable screenshot file.
      /// </summary>
      private Boolean _isScreenshotTabEnabled;
      /// <summary>
      /// False by default, so the send command attaches the screenshot only after the user turns
      /// this on.
      /// </summary>
      private Boolean _includeScreenshot;
      /// <summary>
      /// Optional sender typed by the user; when it is empty or fails IsValidEmail, the report's
      /// own FromEmail is used instead.
      /// </summary>
      private String _fromEmail;
      private String _userMessage;

      #endregion

      #region Construction

      /// <summary>
      /// Constructor
      /// </summary>
      public CrashReportPresenter(IFileImageService view, ErrorReport crashReportDetails)
         : base(view)
      {
         _crashReportDetails = crashReportDetails;
         _exceptionRenderedAsHtml = RenderExceptionAsHtml(crashReportDetails);

         _isScreenshotTabEnabled = true;
         _loadedCommand = new RelayCommand(() =>
         {
            // A null or blank path is rejected before File.Exists, so a missing screenshot
            // disables the tab rather than reaching the Uri constructor.
            if (!String.IsNullOrWhiteSpace(CrashReportDetails.ScreenshotPath()) && File.Exists(CrashReportDetails.ScreenshotPath()))
            {
               // UriKind.Absolute needs a rooted path; a relative screenshot path throws a
               // UriFormatException here.
               var uri = new Uri(CrashReportDetails.ScreenshotPath(), UriKind.Absolute);
               var image = new BitmapImage();
               image.BeginInit();
               // OnLoad reads the whole file into memory at EndInit and releases it, so the closed
               // command can delete the file while the image is still shown.
               image.CacheOption = BitmapCacheOption.OnLoad;
               // IgnoreImageCache makes WPF read the file again instead of reusing a cached image
               // for the same URI, so new content at an old path is shown.
               image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
               image.UriSource = uri;
               image.EndInit();

               View.SetImage(image);
            }
            else
               IsScreenshotTabEnabled = false;
         });

         _closedCommand = new RelayCommand(() =>
         {
            // Try to delete the image, we don't care about any possible exceptions
            if (!String.IsNullOrWhiteSpace(CrashReportDetails.ScreenshotPath()) && File.Exists(CrashReportDetails.ScreenshotPath()))
            {
               // A failed delete is logged with the product name and swallowed, so closing the
               // window never throws from here.
               try
               {
                  File.Delete(CrashReportDetails.ScreenshotPath());
               }
               catch (Exception exception)
               {
                  (new LogFileNameFormatter()).LogError(Views.ProductInfo.Name, exception, "Failed to delete screenshot file.");
               }
            }
         });

         _cancelCommand = new RelayCommand(() =>
         {
            View.Refresh();
         });

         _saveCommand = new RelayCommand(() =>
         {
            // The path comes back through the out argument; when the view returns false, nothing
            // is written.
            if (View.TryGetImagePath(CrashReportDetails.ApplicationName, CrashReportDetails.ProductName, out String filePath))
            {
               // WriteAllText replaces any existing file, and the saved HTML is the same body the
               // send command emails, including the current UserMessage.
               File.WriteAllText(filePath, RenderHtmlContent(CrashReportDetails, UserMessage));
            }
         });

         // The lambda is async, so Execute returns at the first await while the mail is sent in
         // the background.
         _sendCommand = new RelayCommand(async () =>
         {
            MailboxAddress from;
            String subject;

            // With a valid typed address the sender goes into the subject in square brackets, so
            // the report shows who sent it; otherwise the subject is only the application and
            // product names.
            if (!String.IsNullOrEmpty(FromEmail) && FromEmail.IsValidEmail(true))
            {
               from = new MailboxAddress(String.Empty, FromEmail);
               subject = $"{CrashReportDetails.ApplicationName} {CrashReportDetails.ProductName} [{from}]";
            }
            else
            {
               from = new MailboxAddress(String.Empty, CrashReportDetails.FromEmail);
               subject = $"{CrashReportDetails.ApplicationName} {CrashReportDetails.ProductName}";
            }

            // The recipient address is taken from Subject() on the report, with an empty display
            // name like the sender.
            var to = new MailboxAddress(String.Empty, CrashReportDetails.Subject());

            var message = new MimeMessage();
            var builder = new BodyBuilder();

            message.From.Add(from);
            message.To.Add(to);
            message.Subject = subject;

            builder.HtmlBody = RenderHtmlContent(CrashReportDetails, UserMessage);

            // The file may already have been deleted by the closed command, and the user must have
            // opted in; File.Exists also returns false for a null path.
            if (File.Exists(CrashReportDetails.ScreenshotPath()) && IncludeScreenshot)
            {
               var contentType = new ContentType("image", "png");
               builder.Attachments.Add(CrashReportDetails.ScreenshotPath(), contentType);
            }

            message.Body = builder.ToMessageBody();

            Optional<Exception> exception;
            // The disposable from BeginImageLoad spans only the send, so it is released once the
            // task finishes, whichever result it carries.
            using (IDisposable ignored = View.BeginImageLoad())
            {
               // The blocking SMTP calls run on a thread-pool thread so the window stays
               // responsive; the await resumes on the UI context, where the dialog is then shown.
               Task<Optional<Exception>> task = Task.Run(() => SendEmail(CrashReportDetails, message));
               exception = await task;
            }

            // SendEmail returns its failure as a value instead of throwing, and only the
            // exception's Message reaches the user.
            if (exception.HasValue())
            {
               View.GetDialogService().ShowMessageBox(exception.Value.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
               var msg = $"{CrashReportDetails.ApplicationName} {CrashReportDetails.ProductName} error report has been successfully sent.";
               View.GetDialogService().ShowMessageBox(msg, "Message", MessageBoxButton.OK, MessageBoxImage.Information);
            }
         });
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets the LoadedCommand
      /// </summary>
      public ICommand LoadedCommand => _loadedCommand;

      /// <summary>
      /// Gets the ClosedCommand
      /// </summary>
      public ICommand ClosedCommand => _closedCommand;

      /// <summary>
      /// Gets the CancelCommand
      /// </summary>
      public ICommand CancelCommand => _cancelCommand;

      /// <summary>
      /// Gets the SaveCommand
      /// </summary>
      public ICommand SaveCommand => _saveCommand;

      /// <summary>
      /// Gets the SendCommand
      /// </summary>
      public ICommand SendCommand => _sendCommand;

      /// <summary>
      /// Gets the crash report details
      /// </summary>
      public ErrorReport CrashReportDetails => _crashReportDetails;

      /// <summary>
      /// Gets the exception, rendered as HTML
      /// </summary>
      public String ExceptionRenderedAsHtml => _exceptionRenderedAsHtml;

      /// <summary>
      /// Gets or sets whether the screenshot tab is enabled
      /// </summary>
      public Boolean IsScreenshotTabEnabled
      {
         get => _isScreenshotTabEnabled;
         set => SetProperty(ref _isScreenshotTabEnabled, value, () => IsScreenshotTabEnabled);
      }

      /// <summary>
      /// Gets or sets whether to include the screenshot
      /// </summary>
      public Boolean IncludeScreenshot
      {
         get => _includeScreenshot;
         set => SetProperty(ref _includeScreenshot, value, () => IncludeScreenshot);
      }

      /// <summary>
      /// Gets or sets the from email
      /// </summary>
      public String FromEmail
      {
         get => _fromEmail;
         set => SetProperty(ref _fromEmail, value, () => FromEmail);
      }

      /// <summary>
      /// Gets or sets the user message
      /// </summary>
      public String UserMessage
      {
         get => _userMessage;
         set => SetProperty(ref _userMessage, value, () => UserMessage);
      }

      #endregion

      #region Private methods

      /// <summary>
      /// Sends the email
      /// </summary>
      /// <returns>No value if the email was send successfully, otherwise the exception</returns>
      private static Optional<Exception> SendEmail(ErrorReport crashReportDetails, MimeMessage message)
      {
         Optional<Exception> result;
         // The client is disposed when the method returns, on both the success and the failure
         // path.
         using var client = new SmtpClient();
         try
         {
            // This MailKit overload takes the host from Recipients(), the port from LineLimit(),
            // and false so that SSL is not used at connect time.
            client.Connect(crashReportDetails.Recipients(), crashReportDetails.LineLimit(), false);

            // Note: since we don't have an OAuth2 token, disable the XOAUTH2 authentication mechanism
            client.AuthenticationMechanisms.Remove("XOAUTH2");

            // Authenticate if credentials are available
            if (crashReportDetails.Attachments().HasValue())
               client.Authenticate(crashReportDetails.Attachments().Value.UserName, crashReportDetails.Attachments().Value.UnsecurePassword());

            // Disconnect(true) sends QUIT before closing; the send command treats the
            // OptionFactory result as success only when HasValue() is false.
            client.Send(message);
            client.Disconnect(true);
            result = OptionFactory.GetSharedInstance();
         }
         catch (Exception ex)
         {
            // Any failure in connect, authenticate, send or disconnect lands here, so a mail that
            // was sent before Disconnect threw is still reported as failed.
            result = ex;
         }
         return result;
      }

      /// <summary>
      /// Creates the email body
      /// </summary>
      private static String RenderHtmlContent(ErrorReport crashReportDetails, String message)
      {
         // Each report field is HTML-encoded before going into the template; the exception block
         // goes in as RenderExceptionAsHtml_ built it, with its values encoded there.
         var str = String.Format(Resources.EmailBody_UserMessage,
            HttpUtility.HtmlEncode(crashReportDetails.ApplicationName),                  // Application name
            HttpUtility.HtmlEncode(crashReportDetails.ProductName),                      // Application version
            HttpUtility.HtmlEncode(WindowsVersionHelper.GetWindowsVersionName()),        // OS name
            HttpUtility.HtmlEncode(Environment.Version.ToString()),                     // Framework version
            RenderExceptionAsHtml_(crashReportDetails.Exception));                       // Exception

         // Add the note if any
         if (!String.IsNullOrWhiteSpace(crashReportDetails.LogEntries))
            str += String.Format(Resources.EmailBody_UserNote, HttpUtility.HtmlEncode(crashReportDetails.LogEntries.Trim()).Replace(Environment.NewLine, "<br/>"));

         // Add the user message if any
         if (!String.IsNullOrWhiteSpace(message))
            str += String.Format(Resources.EmailBody_UserDescription, HttpUtility.HtmlEncode(message.Trim()).Replace(Environment.NewLine, "<br/>"));

         // Add the footer
         str += Resources.EmailBody_Footer;

         return str;
      }

      /// <summary>
      /// Renders the exception
      /// </summary>
      private static String RenderExceptionAsHtml(ErrorReport crashReportDetails)
      {
         // Only the top-level exception is rendered here, without inner exceptions, and rows are
         // joined with the line-break resource instead of newlines.
         var renderableException = new ExceptionDetails(crashReportDetails.Exception);
         var stringBuilder = new StringBuilder();

         // The type-name row comes first, ahead of the entries from ExceptionDetails.
         stringBuilder.Append(RenderStringAsHtml(Resources.ExceptionMessage_Error, renderableException.GetExceptionTypeName()));

         foreach (NameValuePair renderableProperty in renderableException.GetEntries())
         {
            stringBuilder.Append(Resources.EmailBody_LineBreak);
            stringBuilder.Append(RenderStringAsHtml(renderableProperty.Name, renderableProperty.Value));
         }

         return stringBuilder.ToString();
      }

      /// <summary>
      /// Renders the specified name/value pair as HTML
      /// </summary>
      private static String RenderStringAsHtml(String name, String value)
      {
         var str = Resources.EmailBody_ExceptionDetail_HtmlTableContent;
         var v = name;
         var u = value;

         return String.Format(str, v, u);
      }

      /// <summary>
      /// Returns the content of the specified exception as HTML.
      /// </summary>
      private static String RenderExceptionAsHtml_(Exception exception)
      {
         var renderableException = new ExceptionDetails(exception);

         // Each nesting level starts with a <br/> and a newline, and every row ends with the
         // newline from AppendLine.
         var stringBuilder = new StringBuilder("<br/>");

         stringBuilder.AppendLine();

         stringBuilder.AppendLine(RenderStringAsHtml_(Resources.ExceptionMessage_Error, renderableException.GetExceptionTypeName()));

         foreach (NameValuePair renderableProperty in renderableException.GetEntries())
            stringBuilder.AppendLine(RenderStringAsHtml_(renderableProperty.Name, renderableProperty.Value));

         // Recursion follows the inner-exception chain, wrapping each inner block in the
         // EmailBody_InnerException template; with one inner exception, the outer rows are
         // followed by one wrapped block and the recursion stops at the inner's null
         // InnerException.
         if (exception.InnerException != null)
         {
            var message = String.Format(Resources.EmailBody_InnerException, RenderExceptionAsHtml_(exception.InnerException));
            stringBuilder.AppendLine(message);
         }

         // The text ends with the newline from the last AppendLine, which the HTML template treats
         // as whitespace.
         return stringBuilder.ToString();
      }

      /// <summary>
      /// Renders the string as HTML.
      /// </summary>
      private static String RenderStringAsHtml_(String name, String value)
      {
         // Encoding runs before the newline replacement, so the inserted <br/> tags are kept as
         // markup and not escaped. For example, "a<b" plus a newline plus "c" becomes
         // "a&lt;b<br/>c".
         var encodedValue = HttpUtility.HtmlEncode(value).Replace(Environment.NewLine, "<br/>");
         return String.Format(Resources.EmailBody_ExceptionDetail, name, encodedValue);
      }

      #endregion
   }
}
