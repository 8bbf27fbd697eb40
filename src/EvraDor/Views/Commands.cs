/*
 * Exposes one shared RoutedCommand, NavigateToClient, which XAML can bind and handle through
 * command routing.
 */
using System.Windows.Input;

namespace EvraDor.Views
{
    public static class Commands
    {
        public static RoutedCommand NavigateToClient = new RoutedCommand();
    }
}
