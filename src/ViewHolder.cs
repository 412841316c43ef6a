/*
 * Bindable base class that keeps the view given at construction and exposes it read-only.
 */
using PortfolioManager.Util.Binding;

public abstract class ViewHolder<TView> : SimpleBindableObject where TView : IView
{
    private readonly TView view;

    public ViewHolder(TView view)
    {
        this.view = view;
    }

    public TView View
    {
        get { return view; }
    }
}
