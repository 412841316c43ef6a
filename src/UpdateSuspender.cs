/*
 * Wraps a chart surface for use in a using block. Construction suspends the surface's updates. The
 * first Dispose releases the suspension and then queues a one-second animated zoom to extents on
 * the surface's dispatcher at context-idle priority, so it runs after pending work. Any later
 * Dispose calls do nothing.
 */
using System;
using System.Windows.Threading;
using SciChart.Charting.Visuals;
using SciChart.Core.Framework;

public sealed class UpdateSuspender : IDisposable
{
    private bool _disposed;
    private readonly SciChartSurface _surface;
    private readonly IUpdateSuspender _updateSuspender;

    public UpdateSuspender(SciChartSurface surface)
    {
        _disposed = false;
        _surface = surface;
        _updateSuspender = surface.SuspendUpdates();
    }

    public void Dispose()
    {
        if (!_disposed)
        {
            _updateSuspender.Dispose();
            ScheduleZoomExtents();
            _disposed = true;
        }
    }

    private void ScheduleZoomExtents()
    {
        TimeSpan duration = TimeSpan.FromSeconds(1d);
        _surface.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action<SciChartSurface, TimeSpan>(AnimateZoomExtents), _surface, duration);
    }

    private static void AnimateZoomExtents(SciChartSurface surface, TimeSpan duration)
    {
        surface.AnimateZoomExtents(duration);
    }
}
