/*
 * Window that plays the system beep sound when it finishes loading; its content is built from XAML
 * by InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Media;

namespace MG4Decode
{
    /// <summary>
    /// Interaction logic for MessageDialog.xaml
    /// </summary>
    public partial class MessageDialog : Window
    {
        public MessageDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SystemSounds.Beep.Play();
        }
    }
}
