/*
 * Partial WPF Page class; the half shown here has only an empty constructor.
 */
namespace OS_LandaTor_Dalteto_Admin
{
    /// <summary>
    /// Users
    /// </summary>
    public partial class Users : System.Windows.Controls.Page
    {
        public Users()
        {
        }
    }
}
