using System.Windows;

namespace MG4Decode
{
    /// <summary>
    /// Interaction logic for UnhandledExceptionDialog.xaml
    /// </summary>
    public partial class UnhandledExceptionDialog : Window
    {
        public UnhandledExceptionDialog()
        {
            InitializeComponent();
        }
    }
}
