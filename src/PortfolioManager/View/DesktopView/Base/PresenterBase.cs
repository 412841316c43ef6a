using System;
using System.Windows;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.View.DesktopView.Base
{
    /// <summary>
    /// Base of the presenters that drive one view: it holds the view, finds the services the view
    /// offers, runs work on the UI thread and hands commands to the view that receives them.
    /// </summary>
    public abstract class PresenterBase<TView> : SimpleBindableObject where TView : class
    {
        protected TView m_View;
        private readonly object[] services;

        /// <summary>
        /// The services are what the view's owner hands the presenter beside the view.
        /// </summary>
        protected PresenterBase(TView view, params object[] services)
        {
            m_View = view;
            this.services = services ?? new object[0];
        }

        public TView GetView()
        {
            return m_View;
        }

        /// <summary>
        /// A service is what the view itself offers (a file chooser, ...), else the first of the
        /// given services of that kind (a wait indicator, ...); null when there is none.
        /// </summary>
        protected T GetService<T>() where T : class
        {
            if (m_View is T fromView)
            {
                return fromView;
            }
            foreach (object service in services)
            {
                if (service is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the action on the UI thread: at once when already there (or with no application),
        /// otherwise queued and waited for.
        /// </summary>
        protected void InvokeOnUIThread(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Hands the command to the view's command receiver; a view without one answers with a
        /// command error.
        /// </summary>
        protected ReturnMessage SendCommand(int commandType, params object[] arguments)
        {
            ICommandReceiver receiver = GetService<ICommandReceiver>();
            if (receiver == null)
            {
                return new ReturnMessage(EReturnMessage.CommandError, commandType.ToString());
            }
            return receiver.Receive(commandType, arguments);
        }

        /// <summary>
        /// Tells the bindings that every property may have changed.
        /// </summary>
        protected void UpdateProperties()
        {
            RaisePropertyChanged(string.Empty);
        }
    }

    /// <summary>
    /// A view that carries out the commands its presenter sends.
    /// </summary>
    public interface ICommandReceiver
    {
        ReturnMessage Receive(int commandType, object[] arguments);
    }

    /// <summary>
    /// How a command went.
    /// </summary>
    public enum EReturnMessage
    {
        NoError,
        CommandError,
    }

    /// <summary>
    /// The answer to a command: how it went and, for an error, its message.
    /// </summary>
    public sealed class ReturnMessage
    {
        public ReturnMessage(EReturnMessage type, string message)
        {
            Type = type;
            Message = message;
        }

        public EReturnMessage Type { get; }

        public string Message { get; }
    }
}
