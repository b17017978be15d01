using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxTx4oleLib;
using QuareRen.Utils;

namespace QuareRen.Tests
{
    /// <summary>
    /// What the tests share: the program's start (translations, options.xml) in a configuration folder of
    /// their own, files in temporary folders, and the closing of the modal dialogs that a command shows.
    /// </summary>
    internal static class TestHelpers
    {
        /// <summary>
        /// Runs once, before TestHelpers is first used. Mono takes the user's folders from these
        /// variables, so they are pointed at a new random folder before the options load, and
        /// options.xml lands there.
        /// </summary>
        static TestHelpers()
        {
            string configFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", configFolder);
            MainController.PreAppDomainInitializer();
            MainController.LoadOptions();
        }

        public static MainForm NewMainForm(FileInfo _fileToOpen = null, FileInfo _parentFile = null)
        {
            return new MainForm(_fileToOpen, _parentFile, 0);
        }

        public static AxTXTextControl TextControl(MainForm _mainForm)
        {
            return _mainForm.Controls.OfType<AxTXTextControl>().Single();
        }

        /// <summary>
        /// Opens the menus on the path and clicks its last item.
        /// </summary>
        public static void ClickMenu(MainForm _mainForm, params string[] _path)
        {
            ToolStripItemCollection items = _mainForm.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in _path)
            {
                // Each menu but the last is opened before its items are searched, and the path
                // must not be empty. '&' and a trailing ellipsis are stripped, so "&Open…" matches
                // "Open".
                item?.ShowDropDown();
                item = items.OfType<ToolStripMenuItem>().First(menuItem => menuItem.Text.Replace("&", "").TrimEnd('…') == text);
                items = item.DropDownItems;
            }
            item.PerformClick();
        }

        public static AxTXTextControl NewTextControl(string _text = "")
        {
            AxTXTextControl textControl = new AxTXTextControl();
            DialogHelpers.NewFile(textControl);
            textControl.Text = _text;
            return textControl;
        }

        public static FileInfo WriteFile(string _name, string _content)
        {
            // A new random folder per file keeps tests that use the same name from sharing one
            // file.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, _name), _content);
            return new FileInfo(Path.Combine(folder, _name));
        }

        /// <summary>
        /// Runs the command and hands each modal dialog it shows to the action that closes it; returns the dialogs.
        /// </summary>
        public static List<Form> WithDialogs(Action _command, Action<Form> _closeDialog, int _waitFor = 0)
        {
            List<Form> dialogs = new List<Form>();
            // A Windows Forms timer ticks on the UI thread, also inside a modal dialog's own
            // message loop. Dialogs are therefore found while _command is still blocked showing
            // them.
            using (Timer timer = new Timer() { Interval = 300 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList takes a copy because closing a dialog changes OpenForms. The list
                    // keeps each dialog from being handled twice.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.Modal && !dialogs.Contains(form)).ToList())
                    {
                        dialogs.Add(dialog);
                        _closeDialog(dialog);
                    }
                };
                timer.Start();
                _command();
                // Dialogs shown after _command returns are waited for, up to 60 s, until _waitFor
                // of them have been seen. 0 means no wait.
                for (DateTime end = DateTime.Now.AddSeconds(60); dialogs.Count < _waitFor && DateTime.Now < end; System.Threading.Thread.Sleep(50))
                    Application.DoEvents();
            }
            return dialogs;
        }

        /// <summary>
        /// Text of a message box (Mono's MessageBoxForm keeps it in a private field).
        /// </summary>
        public static string MessageText(Form _messageBox)
        {
            // This depends on that field name, and GetField gives null where no such field exists.
            return (string)_messageBox.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_messageBox);
        }

        public static IEnumerable<Control> AllControls(Control _parent)
        {
            return _parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(AllControls(control)));
        }

        public static void ClickButton(Form _dialog, string _text)
        {
            // '&' is removed so that a mnemonic like "&OK" matches "OK".
            AllControls(_dialog).OfType<Button>().First(button => button.Text.Replace("&", "") == _text).PerformClick();
        }
    }
}
