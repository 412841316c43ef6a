// Stands in for SciChart.Core.Framework (IUpdateSuspender, ISuspendable): a token that holds back
// a chart's redraws until it is disposed.
using System;

namespace SciChart.Core.Framework
{
    public interface ISuspendable
    {
        /// <summary>True while at least one suspender is alive.</summary>
        bool IsSuspended { get; }

        IUpdateSuspender SuspendUpdates();

        /// <summary>Called when the last suspender is disposed.</summary>
        void ResumeUpdates(IUpdateSuspender suspender);
    }

    public interface IUpdateSuspender : IDisposable
    {
        bool IsSuspended { get; }
    }

    /// <summary>The suspender handed out by a chart surface; disposing it twice counts once.</summary>
    internal sealed class UpdateSuspender : IUpdateSuspender
    {
        readonly ISuspendable _target;
        readonly Action _release;
        bool _disposed;

        internal UpdateSuspender(ISuspendable target, Action release)
        {
            _target = target;
            _release = release;
        }

        public bool IsSuspended => !_disposed;

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _release();
        }
    }
}
