// Stand-in of the on-screen keyboard library: GetKeyboardService.GetKeyboard() gives a keyboard
// whose ShowKeyboard shows a small modal window holding the text in a box, with an OK button,
// and returns what was typed.
using System.Windows;
using System.Windows.Controls;

namespace VirtualKeyboardControl
{
    public interface IVirtualKeyboard
    {
        string ShowKeyboard(string text);
    }

    public static class GetKeyboardService
    {
        public static IVirtualKeyboard GetKeyboard() => new KeyboardWindow();
    }

    internal class KeyboardWindow : IVirtualKeyboard
    {
        public string ShowKeyboard(string text)
        {
            var box = new TextBox { Text = text ?? string.Empty, AcceptsReturn = true, MinHeight = 80 };
            var ok = new Button { Content = "OK", IsDefault = true };
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(box);
            panel.Children.Add(ok);
            var window = new Window
            {
                Content = panel,
                Width = 400,
                SizeToContent = SizeToContent.Height,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Topmost = true,
            };
            ok.Click += (sender, args) => window.DialogResult = true;
            window.Loaded += (sender, args) => box.Focus();
            window.ShowDialog();
            return box.Text;
        }
    }
}
