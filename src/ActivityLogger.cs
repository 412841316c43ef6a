/*
 * Turns graph link and node events and diagnostic messages into entries on one log4net logger,
 * which the constructor creates once and every handler shares. Each message text and format comes
 * from ResourceStrings.Lookup and is filled with the version and full name of the component
 * involved.
 */
using System;
using log4net;

public sealed class ActivityLogger : IGraphEventHandler, IDiagnosticsSink
{
   /// <summary>
   /// Every handler below writes to this logger. It is assigned once in the constructor, and its
   /// logger name comes from ResourceStrings.
   /// </summary>
   private readonly ILog _versionUpdateLog;

   public ActivityLogger()
   {
      _versionUpdateLog = LogManager.GetLogger(ResourceStrings.Lookup(-467505200));
   }

   #region IGraphEventHandler Members

   public void OnLinkCreated(ComponentVersion  clientVersion, GraphEdge  clientResponse)
   {
      // Only GraphEdge.UpdateIsRecommended selects the first text; every other edge value falls to
      // the second.
      var message = (clientResponse == GraphEdge.UpdateIsRecommended)
                       ? ResourceStrings.Lookup(-467505265)
                       : ResourceStrings.Lookup(-467505153);

      _versionUpdateLog.Info(string.Format(ResourceStrings.Lookup(-467505249), 
         clientVersion.Version, clientVersion.GetFullName(), message));
   }

   public void OnLinkRemoved(ComponentVersion  clientVersion, GraphEdge  clientResponse)
   {
   }

   public void OnLinkFailed(Exception  ex, ComponentVersion  commonContext, GraphEdge  clientResponse)
   {
      // Logs at Error level with only the exception's Message, not its stack trace or inner
      // exceptions.
      _versionUpdateLog.Error(string.Format(ResourceStrings.Lookup(-467505246), commonContext.Version, commonContext.GetFullName(), ex.Message));
   }

   public void OnNodeAdded(ComponentVersion  previousVersion, ComponentVersion  currentVersion)
   {
      _versionUpdateLog.Info(string.Format(ResourceStrings.Lookup(-467505333), 
         previousVersion.Version, previousVersion.GetFullName(), currentVersion.Version, currentVersion.GetFullName()));
   }

   public void OnNodeRemoved(ComponentVersion  previousVersion, ComponentVersion  currentVersion)
   {
      _versionUpdateLog.Info(ResourceStrings.Lookup(-467505311));
   }

   public void OnNodeFailed(Exception  ex, ComponentVersion  previousVersion, ComponentVersion  currentVersion)
   {
      _versionUpdateLog.Error(string.Format(ResourceStrings.Lookup(-467505284), currentVersion.Version, currentVersion.GetFullName()));
   }

   #endregion

   #region IDiagnosticsSink Members

   public void WriteLine(string message)
   {
      _versionUpdateLog.Info(message);
   }

   public void WriteError(string message)
   {
      // Prepends a looked-up prefix to the caller's message before logging it.
      _versionUpdateLog.Info(ResourceStrings.Lookup(-467505364) + message);
   }

   #endregion
}
