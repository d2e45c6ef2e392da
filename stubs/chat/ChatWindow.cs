/*
 * Stand-in for the chat program's group window (not the chat program): a small Windows Forms
 * window, run with mono, whose title is the group name given as its first argument; a second
 * argument is posted as its first message. Messages are listed above an input box; what is typed
 * or pasted into the box is posted when the send key is pressed (Enter, Ctrl+Enter or Alt+S), a
 * pasted image as "[图片 WxH]". In the list, Ctrl+A selects all messages and Ctrl+C copies the
 * selected ones, each as a "name time" line followed by its text. Every posted message is also
 * written to standard output.
 *   mono ChatWindow.exe <group name> [first message]
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

public class ChatWindow : Form
{
    private readonly ListBox _messages = new ListBox();
    private readonly TextBox _input = new TextBox();
    private Image _pastedImage;

    public ChatWindow(string group, string firstMessage)
    {
        Text = group;
        Size = new Size(480, 420);
        _messages.Dock = DockStyle.Fill;
        _messages.SelectionMode = SelectionMode.MultiExtended;
        _messages.FormattingEnabled = true;
        _messages.Format += (s, e) => e.Value = e.Value.ToString().Replace("\r", "").Replace("\n", " | ");
        _messages.KeyDown += Messages_KeyDown;
        _input.Dock = DockStyle.Bottom;
        _input.Multiline = true;
        _input.Height = 90;
        _input.KeyDown += Input_KeyDown;
        Controls.Add(_messages);
        Controls.Add(_input);
        if (!string.IsNullOrEmpty(firstMessage)) Post("群友", firstMessage);
        Shown += (s, e) => _input.Focus();
    }

    private void Post(string sender, string text)
    {
        string message = sender + " " + DateTime.Now.ToString("HH:mm:ss") + "\r\n" + text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        _messages.Items.Add(message);
        _messages.TopIndex = _messages.Items.Count - 1;
        Console.WriteLine("[" + Text + "] " + message);
        Console.Out.Flush();
    }

    private void Messages_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Control && e.KeyCode == Keys.A)
        {
            for (int i = 0; i < _messages.Items.Count; i++) _messages.SetSelected(i, true);
            e.Handled = true;
        }
        else if (e.Control && e.KeyCode == Keys.C && _messages.SelectedItems.Count > 0)
        {
            Clipboard.SetText(string.Join("\r\n", _messages.SelectedItems.Cast<string>()) + "\r\n");
            e.Handled = true;
        }
    }

    private void Input_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Control && e.KeyCode == Keys.V)
        {
            if (Clipboard.ContainsImage())
                _pastedImage = Clipboard.GetImage();
            else
                _input.Paste(Clipboard.GetText());
            e.Handled = e.SuppressKeyPress = true;
        }
        else if ((e.KeyCode == Keys.Enter && !e.Shift) || (e.Alt && e.KeyCode == Keys.S))
        {
            e.Handled = e.SuppressKeyPress = true;
            if (_pastedImage != null)
            {
                Post("我", "[图片 " + _pastedImage.Width + "x" + _pastedImage.Height + "]");
                _pastedImage = null;
            }
            if (_input.Text.Trim().Length > 0) Post("我", _input.Text);
            _input.Clear();
        }
    }

    [STAThread]
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: mono ChatWindow.exe <group name> [first message]");
            return;
        }
        Application.Run(new ChatWindow(args[0], args.Length > 1 ? args[1] : null));
    }
}
