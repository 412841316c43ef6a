/*
 * Exposes a WPF UIElement chart together with a method that renders it.
 */
using System.Windows;

public interface IChartHost {
    void Render();
    UIElement Chart { get; }
}
