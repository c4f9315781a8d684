/*
 * Modal message window. The two-argument constructor shows the text and sets the owner, which must
 * be a Window or null. OK sets DialogResult to true, which closes a window opened with ShowDialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NorneTo.View
{
    /// <summary>
    /// Interaction logic for MessageBoxCustom.xaml
    /// </summary>
    public partial class MessageBoxCustom : Window
    {
        public MessageBoxCustom()
        {
            InitializeComponent();
            
        }

        public MessageBoxCustom(string texto, object owner)
        {
            InitializeComponent();
            lb_text.Content = texto;
            this.Owner = (Window)owner;
        }

        private void bt_ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
