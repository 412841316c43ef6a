/*
 * Hosts the user editor window: after the XAML components load, it builds a UserItemDescriptor
 * over itself and the user set and binds it as data context.
 */
using PortfolioManager.DatabaseModel;


using System.Windows;

[ViewName("EditUser")]
public sealed partial class EditUserWindow : Views.IEditUserView, IWindowHost, ICurrencyListener, IView
{
    private readonly UserItemDescriptor m_EditUserWindowModel;
    public EditUserWindow(IPersistentObjectSet<UserObject> userList)
    {
        InitializeComponent();
        m_EditUserWindowModel = new UserItemDescriptor(this, userList);
        DataContext = GetViewModel();
    }

    public UserItemDescriptor GetViewModel()
    {
        return m_EditUserWindowModel;
    }

    System.Windows.Threading.Dispatcher IView.Dispatcher
    {
        get { return Dispatcher; }
    }

    /// <summary>
    /// An IView refresh closes the window.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}
