/*
 * Tests the update check by writing a versions list to a temporary file and pointing the update
 * address at it, so no server is needed. A null list gives a path in a folder that is never
 * created, which stands for a server that cannot be reached. The installed version is 3.5.6813.
 * MainController's dialogs are caught by WithDialogs and compared by their text, while Updater's
 * results are collected from its SendResult event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuareRen.Properties;
using QuareRen.Utils;
using UpdaterComponent;
using Xunit;
using static QuareRen.Tests.TestHelpers;

namespace QuareRen.Tests
{
    /// <summary>
    /// Updates: the window's commands, MainController's check and the UpdaterComponent library.
    /// </summary>
    public class UpdateTests
    {
        /// <summary>
        /// 3.6.0 has the same major number as 3.5.6813; the theory expects it to be offered as
        /// free, and 4.0.0 as payable.
        /// </summary>
        private const string m_newerVersion = "<programs><PelvaTra-TEXT version=\"3.6.0\" link=\"http://127.0.0.1:8000/\" /></programs>";
        private const string m_sameVersion = "<programs><PelvaTra-TEXT version=\"3.5.6813\" link=\"http://127.0.0.1:8000/\" /></programs>";
        /// <summary>
        /// The list names a different program, so the check cannot find this one.
        /// </summary>
        private const string m_otherProgram = "<programs><TERMO version=\"9.0.0\" link=\"http://127.0.0.1:8000/\" /></programs>";
        /// <summary>
        /// The list is cut off, so it does not parse as XML.
        /// </summary>
        private const string m_invalidXml = "<programs><PelvaTra-TEXT";

        [Fact]
        public void AutomaticUpdates_AreSwitchedFromTheHelpMenu()
        {
            // Updates are switched on first so that the menu click must turn them off.
            MainController.SetAutoUpdate(true);

            ClickMenu(NewMainForm(), "Help", "Automatic updates");

            Assert.False(MainController.GetAutoUpdate());
        }

        /// <summary>
        /// With _force true the check also reports the outcomes without a newer version. With it
        /// false, only a newer version is shown, and a null message means no dialog at all.
        /// </summary>
        [Theory]
        [InlineData(m_newerVersion, true, "A new version of the program is available (free). Do you want to download it?")]
        [InlineData("<programs><PelvaTra-TEXT version=\"4.0.0\" link=\"http://127.0.0.1:8000/\" /></programs>", false, "A new version of the program is available (payable). Do you want to download it?")]
        [InlineData(m_sameVersion, true, "You have the current version of the program.")]
        [InlineData(m_sameVersion, false, null)]
        [InlineData(m_otherProgram, true, "The program was not found on the update server.")]
        [InlineData(m_invalidXml, true, "The list of versions on the update server is not valid.")]
        [InlineData(null, true, "The update server cannot be reached.")]
        [InlineData(null, false, null)]
        public void CheckUpdates_ShowsANewerVersionAlwaysAndTheRestWhenAsked(string _versionsList, bool _force, string _message)
        {
            MainController.SetAutoUpdate(true);
            Settings.Default["UpdaterURL"] = new Uri(VersionsFile(_versionsList)).AbsoluteUri;

            List<Form> dialogs = WithDialogs(() =>
            {
                MainController.CheckUpdates(_force);
                // When no dialog is expected, events are processed for 3 seconds so a late dialog
                // would still be caught. When one is expected, the loop ends at once and
                // WithDialogs waits up to 60 seconds for it.
                for (DateTime end = DateTime.Now.AddSeconds(_message == null ? 3 : 0); DateTime.Now < end; Thread.Sleep(50))
                    Application.DoEvents();
            }, dialog => dialog.Close(), _message == null ? 0 : 1);

            Assert.Equal(_message == null ? new string[0] : new[] { _message }, dialogs.Select(MessageText).ToArray());
        }

        [Fact]
        public void CheckUpdatesSynchronusly_SendsTheResultAndFindsTheLinkOfANewerVersion()
        {
            Updater updater = NewUpdater(m_newerVersion);

            // A newer version sets CurrentVersion to the server's 3.6.0 and LinkFileName to its
            // link.
            Assert.Equal(new[] { Updater.Result.NewVersion }, CheckSynchronusly(updater, false));
            Assert.Equal("3.6.0", updater.CurrentVersion.ToString());
            Assert.Equal("http://127.0.0.1:8000/", updater.LinkFileName);

            // The same version reports CurrentVersion only when _notifyWhenNoUpdates is true;
            // otherwise nothing is sent.
            Assert.Equal(new[] { Updater.Result.CurrentVersion }, CheckSynchronusly(NewUpdater(m_sameVersion), true));
            Assert.Empty(CheckSynchronusly(NewUpdater(m_sameVersion), false));
            Assert.Equal(new[] { Updater.Result.ProgramNotFound }, CheckSynchronusly(NewUpdater(m_otherProgram), false));
            Assert.Equal(new[] { Updater.Result.XMLNotValid }, CheckSynchronusly(NewUpdater(m_invalidXml), false));
            Assert.Equal(new[] { Updater.Result.CannotAccessServer }, CheckSynchronusly(NewUpdater(null), false));
        }

        [Fact]
        public void Version_ParsesThreePartsAndComparesMajorMinorBuild()
        {
            Assert.Equal("3.5.6813", new Updater.Version("3.5.6813").ToString());
            Assert.True(new Updater.Version("4.0.0") > new Updater.Version("3.9.9"));
            // Parts are compared as numbers, so 3.10.0 is greater than 3.9.9 because 10 is greater
            // than 9.
            Assert.True(new Updater.Version("3.10.0") > new Updater.Version("3.9.9"));
            Assert.True(new Updater.Version("3.5.6814") > new Updater.Version("3.5.6813"));
            Assert.False(new Updater.Version("3.5.6813") > new Updater.Version("3.5.6813"));
            Assert.False(new Updater.Version("3.5.6813") < new Updater.Version("3.5.6813"));
            Assert.True(new Updater.Version("3.5.6813") < new Updater.Version("3.6.0"));
            // A string with only two parts gives 0.0.0.
            Assert.Equal("0.0.0", Updater.Version.FromString("3.5").ToString());
        }

        /// <summary>
        /// Path of a versions list holding the text given; null gives a path where no file is.
        /// </summary>
        private static string VersionsFile(string _versionsList)
        {
            // The random folder is never created, so the path given for null never holds a file.
            return _versionsList == null
                ? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "wersje_programow.xml")
                : WriteFile("wersje_programow.xml", _versionsList).FullName;
        }

        private static Updater NewUpdater(string _versionsList)
        {
            // The updater gets the list's path, the program's name as it appears in the lists, and
            // the installed version 3.5.6813.
            return new Updater() { URL = VersionsFile(_versionsList), ProgramName = "PelvaTra-TEXT", StrVersion = "3.5.6813" };
        }

        private static Updater.Result[] CheckSynchronusly(Updater _updater, bool _notifyWhenNoUpdates)
        {
            List<Updater.Result> results = new List<Updater.Result>();
            // The synchronous check has sent every result by the time it returns, so the list is
            // complete when it is read.
            _updater.SendResult += results.Add;
            _updater.CheckUpdatesSynchronusly(_notifyWhenNoUpdates);
            return results.ToArray();
        }
    }
}
