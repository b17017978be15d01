/*
 * Starts the main window in-process through NewMainForm, or runs the built program as a separate
 * process through RunProgram, and checks the window title, the loaded text, the recent-file list
 * and options.xml. MainController and Settings.Default are static and shared by every test in the
 * run. For that reason the tests set the values they depend on, such as FirstRun or automatic
 * updates, before they act.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuareRen.Properties;
using QuareRen.Utils;
using Xunit;
using static QuareRen.Tests.TestHelpers;

namespace QuareRen.Tests
{
    /// <summary>
    /// The program's starts and its end.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// A minimal RTF letter; its \par becomes the single line break in the loaded text "Dear
        /// Sir\n".
        /// </summary>
        private const string m_letterRtf = @"{\rtf1\ansi Dear Sir\par}";

        [Fact]
        public void Start_OpensTheWindowOfANewDocumentWithTheOptionsInTheUsersFolder()
        {
            MainForm mainForm = NewMainForm();

            Assert.Equal("PelvaTra-TEXT - Dokument(1).rtf", mainForm.Text);
            Assert.True(File.Exists(Path.Combine(ApplicationInfo.UserAppDataDir, "options.xml")));
        }

        [Fact]
        public void AskAutoUpdatesCheck_AsksOnlyOnTheFirstRun()
        {
            // FirstRun is forced on, so the question appears no matter what earlier tests did.
            Settings.Default.FirstRun = true;

            // Single asserts that exactly one dialog was shown; answering No must switch automatic
            // updates off.
            Form question = WithDialogs(MainController.AskAutoUpdatesCheck, dialog => ClickButton(dialog, "No")).Single();
            Assert.Equal("Do you want the program to check for updates automatically?", MessageText(question));
            Assert.False(MainController.GetAutoUpdate());

            // The second call is expected to show no dialog, so the question comes up only once.
            Assert.Empty(WithDialogs(MainController.AskAutoUpdatesCheck, dialog => dialog.Close()));
        }

        [Fact]
        public void StartWithAFile_OpensItBoundToTheDocumentAndAddsItToTheRecentList()
        {
            FileInfo file = WriteFile("letter.rtf", m_letterRtf);

            MainForm mainForm = NewMainForm(file);

            Assert.Equal("PelvaTra-TEXT - letter.rtf", mainForm.Text);
            Assert.Equal("Dear Sir\n", TextControl(mainForm).Text);
            Assert.Contains(MainController.GetRecentFileList(), item => item.LabelPath == file.FullName);
            // A second window opens the same content under an upper-case file name and must still
            // load its text; WithDialogs closes any dialog it shows so the window cannot block.
            WithDialogs(() => Assert.Equal("Dear Sir\n", TextControl(NewMainForm(WriteFile("LETTER.RTF", m_letterRtf))).Text), dialog => dialog.Close());
        }

        [Fact]
        public void StartWithAFile_ShowsItInItsOwnFonts()
        {
            FileInfo file = WriteFile("letter.rtf", @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs24 Dear Sir\par}");
            MainForm mainForm = NewMainForm(file);

            // The window is shown and pending messages are processed, so the document is displayed
            // before its font is read.
            mainForm.Show();
            Application.DoEvents();

            TextControl(mainForm).Select(0, 4);
            // The expected name comes from a Font created as Arial, so a substituted family still
            // matches. \fs24 counts half-points, so the size is 12.
            Assert.Equal(new Font("Arial", 12).Name, TextControl(mainForm).FontName);
            Assert.Equal(12, TextControl(mainForm).FontSize);
            mainForm.Close();
        }

        [Fact]
        public void StartWithAnUnsupportedFile_ShowsTheMessageAndAnEmptyDocument()
        {
            FileInfo file = WriteFile("letter.xyz", "Dear Sir");
            MainForm mainForm = null;

            // mainForm is assigned inside the command because the unsupported-file message is
            // shown while the window is built, and it must be closed before construction can
            // finish.
            Form message = WithDialogs(() => mainForm = NewMainForm(file), dialog => dialog.Close()).Single();

            Assert.Equal("The type of the file letter.xyz is not supported.", MessageText(message));
            Assert.Equal("PelvaTra-TEXT - Dokument(1).rtf", mainForm.Text);
            Assert.Equal("", TextControl(mainForm).Text);
        }

        [Fact]
        public void StartWithAMissingFile_EndsTheProgram()
        {
            // A missing file ends the program with exit code 0.
            Assert.Equal(0, RunProgram(Path.Combine(Path.GetTempPath(), "missing.rtf")));
        }

        [Theory]
        [InlineData("letter.rtf")]
        [InlineData("LETTER.RTF")]
        public void StartWithTypeOfRun1_ConvertsTheRtfToAPdfBesideItAndEnds(string _name)
        {
            FileInfo file = WriteFile(_name, m_letterRtf);

            // The second argument "1" selects the run that converts the file. Both the lower-case
            // and the upper-case name must produce the PDF.
            Assert.Equal(0, RunProgram(file.FullName, "1"));

            // A PDF file starts with "%PDF", so the check reads only the beginning of the output
            // beside the source.
            Assert.StartsWith("%PDF", File.ReadAllText(Path.ChangeExtension(file.FullName, ".pdf")));
        }

        [Fact]
        public void StartFromAParentProgram_OpensTheContentWithoutBindingTheDocument()
        {
            FileInfo file = WriteFile("report.rtf", m_letterRtf);

            // A second file marks a start from a parent program: the content is loaded, but the
            // title stays that of a new untitled document.
            MainForm mainForm = NewMainForm(file, WriteFile("parent.file", ""));

            Assert.Equal("PelvaTra-TEXT - Dokument(1).rtf", mainForm.Text);
            Assert.Equal("Dear Sir\n", TextControl(mainForm).Text);
        }

        [Fact]
        public void Close_SavesTheRecentListAndAutomaticUpdatesToOptionsXml()
        {
            FileInfo file = WriteFile("letter.rtf", m_letterRtf);
            // Automatic updates are switched off before the window opens, so closing it must write
            // false to options.xml.
            MainController.SetAutoUpdate(false);
            MainForm mainForm = NewMainForm(file);

            mainForm.Show();
            mainForm.Close();

            Options options = Options.Load();
            Assert.Contains(options.RecentItem.FilePathList, item => item.LabelPath == file.FullName);
            Assert.False(options.AutoUpdateEnabled);
        }

        /// <summary>
        /// Runs QuareRen.exe under Mono as a user does; returns its exit code (it must end within a minute).
        /// </summary>
        private static int RunProgram(params string[] _args)
        {
            string program = typeof(MainForm).Assembly.Location;
            // Each argument is wrapped in quotes, so paths with spaces stay single arguments to
            // the program.
            using (Process process = Process.Start(new ProcessStartInfo("mono", "\"" + program + "\" " + string.Join(" ", _args.Select(arg => "\"" + arg + "\""))) { UseShellExecute = false }))
            {
                // After 60000 ms the process is killed. If it still has not exited, -1 is returned
                // instead of an exit code.
                if (!process.WaitForExit(60000))
                    process.Kill();
                return process.HasExited ? process.ExitCode : -1;
            }
        }
    }
}
