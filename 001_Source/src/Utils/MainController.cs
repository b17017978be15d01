/*
 * Keeps application-wide state in static fields: the loaded options, a queue mirroring the
 * recent-files list, one write stream and the current updater. Startup calls
 * PreAppDomainInitializer, then LoadOptions, then AskAutoUpdatesCheck. The recent-file and
 * auto-update setters only change the in-memory options, which reach disk through SaveOptions.
 * CheckUpdates builds an updater whose result comes back through updater_SendResult, which reads
 * that same updater.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using QuareRen.Properties;
using QuareRen.View.Forms;
using TranslationByMarkupExtension;
using UpdaterComponent;

namespace QuareRen.Utils
{
    static class MainController
    {
        #region Privates Fields --------------------------------------------
        /// <summary>
        /// Null while no stream is open; FileStreamOpen sets it, and FileStreamClose closes it and
        /// resets it to null.
        /// </summary>
        private static FileStream myFileStream = null;
        private static Options m_options = new Options();
        /// <summary>
        /// Working copy of the recent list; GetRecentFileList rebuilds it from the options on each
        /// call, so it carries no state between calls.
        /// </summary>
        private static Queue<RecentOneItem> m_recentFileQueue = new Queue<RecentOneItem>();
        private static Updater m_updater = null;
        #endregion Privates Fields -----------------------------------------

        #region Privates Methodes ------------------------------------------

        public static void FileStreamOpen(string _fileFullName)
        {
            try
            {
                // FileMode.Open requires an existing file. A missing file raises
                // FileNotFoundException, which is an IOException, so it lands in the first catch.
                // In every failure case the field keeps whatever value it had before.
                myFileStream = new FileStream(_fileFullName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
            }
            catch (IOException)
            {
                // nepovedlo se otevrit soubor, vyskocime.
            }
            catch (UnauthorizedAccessException)
            {
                // soubor jen pro cteni, vyskocime.
            }
        }

        public static void FileStreamClose()
        {
            if (myFileStream != null)
            {
                myFileStream.Close();
                myFileStream = null;
            }
        }
        #endregion Privates Methodes ---------------------------------------

        #region Public Methodes --------------------------------------------
        /// <summary>
        /// Return list os stored recent item file.
        /// </summary>
        /// <returns></returns>
        public static List<RecentOneItem> GetRecentFileList()
        {
            // Clearing first makes the queue an exact copy of the stored list, in the same order.
            m_recentFileQueue.Clear();
            foreach (RecentOneItem recentItem in m_options.RecentItem.FilePathList)
            {
                m_recentFileQueue.Enqueue(recentItem);
            }
            
            // A new list is returned, so adding or removing entries in it leaves the stored
            // options list untouched; the items themselves are shared.
            return new List<RecentOneItem>(m_options.RecentItem.FilePathList);

        }

        /// <summary>
        /// Set recent item to Queue. If exist, this recent item not set.
        /// </summary>
        public static void SetItemRecentFile(string _label, string _labelPath, bool _pinned = false)
        {
            // Refreshes the queue from the options so the duplicate test and the trim below work
            // on the current list.
            GetRecentFileList();
            RecentOneItem oneFileItem = new RecentOneItem();
            oneFileItem.Label = _label;
            oneFileItem.LabelPath = _labelPath;
            oneFileItem.Pinned = _pinned;

            // test for exist in queque, if yes, return
            bool found = false;
            foreach (RecentOneItem recentItem in m_recentFileQueue)
            {
                // Only LabelPath is compared, using exact, case-sensitive string equality. A match
                // leaves the existing entry unchanged, ignoring the new label and pinned flag.
                if (recentItem.LabelPath == oneFileItem.LabelPath)
                {
                    found = true;
                }
            }

            if (!found)
            {
                m_recentFileQueue.Enqueue(oneFileItem);
                // Caps the list at seven: adding an eighth entry dequeues the oldest one, the
                // first in FilePathList. For example, A..G plus H leaves B..H.
                if (m_recentFileQueue.Count > 7)
                {
                    m_recentFileQueue.Dequeue();
                }

                // The stored list is cleared and refilled rather than replaced, so the options
                // keep the same list object.
                m_options.RecentItem.FilePathList.Clear();
                foreach (RecentOneItem recentItem in m_recentFileQueue)
                {
                    m_options.RecentItem.FilePathList.Add(recentItem);
                }
            }
        }

        public static void LoadOptions()
        {
            // A null result falls back to default options, so m_options is non-null after this
            // call.
            m_options = Options.Load();
            if(m_options == null)
                m_options = new Options();
        }

        public static void SaveOptions()
        {
            Options.Save(m_options);
        }

        /// <summary>
        /// Initializering some atributes before start program.
        /// </summary>
        public static void PreAppDomainInitializer()
        {
            // Initialize translation manager
            TranslationManager.Instance.TranslationProvider = new XmlTranslationProvider(RibbonMarkup.QuareRen);

            //Check if user app data folder exits and copy files
            CheckAndCopyAppData();

        }

        //copies directory files to destination
        public static void CheckAndCopyAppData()
        {
            // Ensures the user folder exists so the file copies below have a target.
            if (!Directory.Exists(ApplicationInfo.UserAppDataDir))
            {
                Directory.CreateDirectory(ApplicationInfo.UserAppDataDir);
            }

            if (!Directory.Exists(ApplicationInfo.UserAppDataDir))
            {
                DirectoryCopy(ApplicationInfo.ApplicationDir, ApplicationInfo.UserAppDataDir, true);
            }

            List<string> filenameList = new List<string>() { "options.xml" };

            foreach (string filename in filenameList)
            {
                // An existing user copy is kept as it is. File.Copy throws if the source file in
                // the application folder is missing.
                if (!File.Exists(Path.Combine(ApplicationInfo.UserAppDataDir, filename)))
                {
                    File.Copy(Path.Combine(ApplicationInfo.ApplicationDir, filename), Path.Combine(ApplicationInfo.UserAppDataDir, filename));
                }
            }

        }

        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the file contents of the directory to copy.
            FileInfo[] files = dir.GetFiles();

            foreach (FileInfo file in files)
            {
                // Create the path to the new copy of the file.
                string temppath = Path.Combine(destDirName, file.Name);

                // Copy the file.
                file.CopyTo(temppath, false);
            }

            // If copySubDirs is true, copy the subdirectories.
            if (copySubDirs)
            {

                // dirs was read before the file copies, and each subfolder is copied by recursing
                // with the same flag, so the whole tree is copied.
                foreach (DirectoryInfo subdir in dirs)
                {
                    // Create the subdirectory.
                    string temppath = Path.Combine(destDirName, subdir.Name);

                    // Copy the subdirectories.
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }


        public static void showSplashScreen(string[] args)
        {
            //spash screen
            SplashForm.ShowSplash();
        }


        /// <summary>
        /// Asks the user for update existence checking 
        /// on first program's run or if the option is not set.
        /// </summary>
        public static void AskAutoUpdatesCheck()
        {
            // The question is asked only once: the flag is cleared first, and any answer other
            // than Yes stores false in the options.
            if (Settings.Default.FirstRun)
            {
                Settings.Default.FirstRun = false;


                m_options.AutoUpdateEnabled = MyUtils.ShowQuestionMessage(TranslationManager.Translate("Messages.AskAutoUpdates_Updater")) == DialogResult.Yes;
            }
        }

        /// <summary>
        /// Checks if new program version is availible and optionally executes an update if exists.
        /// </summary>
        /// <param name="force">if true, shows dialog even there is no update or update exists</param>
        public static void CheckUpdates(bool force)
        {
           
            // Nothing happens unless automatic checks are enabled or the call is forced. Each call
            // creates a fresh updater and subscribes the handler to it.
            if (m_options.AutoUpdateEnabled || force)
            {
                m_updater = new Updater();
                m_updater.URL = ApplicationInfo.UpdaterURL;
                m_updater.ProgramName = ApplicationInfo.AppName;
                // The handler shows the no-update and error messages only while NoUpdatesNotify is
                // true on the updater when the result arrives; it is false when the check starts.
                m_updater.NoUpdatesNotify = false;
                // Three version fields, major.minor.build, are sent; the handler builds the
                // current version the same way for its comparison.
                m_updater.StrVersion = ApplicationInfo.Version.ToString(3);
                m_updater.SendResult += updater_SendResult;

                m_updater.CheckUpdates(force);
            }
        }

        private static void updater_SendResult(Updater.Result e)
        {
            switch (e)
            {
                case Updater.Result.UpdateExists:
                    Updater.Version newVersion = m_updater.CurrentVersion;
                    Updater.Version currVersion = new Updater.Version(ApplicationInfo.Version.ToString(3));

                    // Only major versions are compared. A current 2.4.1 against 3.0.0 inserts the
                    // payable text; against 2.5.0 it inserts the free text.
                    string message = string.Format(TranslationManager.Translate("Messages.NewVersion_Updater"), (newVersion.Major > currVersion.Major ? TranslationManager.Translate("General.Payable_Updater") : TranslationManager.Translate("General.Free_Updater")));

                    if (MyUtils.ShowQuestionMessage(message) == DialogResult.Yes)
                    {
                        m_updater.Navigate();
                    }
                    break;
                case Updater.Result.NoUpdatesFound://no updates available
                    if (m_updater.NoUpdatesNotify)
                    {
                        MyUtils.ShowInformationMessage(TranslationManager.Translate("Messages.CurrentVersion_Updater"));
                    }
                    break;
                case Updater.Result.ErrorCannotAccessServer:
                    if (m_updater.NoUpdatesNotify)
                    {
                        MyUtils.ShowErrorMessage(TranslationManager.Translate("Messages.ErrorCannotAccessServer_Updater"));
                    }
                    break;
                case Updater.Result.ErrorXMLNotValid:
                    if (m_updater.NoUpdatesNotify)
                    {
                        MyUtils.ShowErrorMessage(TranslationManager.Translate("Messages.ErrorXMLNotValid_Updater"));
                    }
                    break;
                // ErrorProgramNotFound and any other result share the program-not-found message.
                case Updater.Result.ErrorProgramNotFound:
                default:
                    if (m_updater.NoUpdatesNotify)
                    {
                        MyUtils.ShowErrorMessage(TranslationManager.Translate("Messages.ErrorProgramNotFound_Updater"));
                    }
                    break;
            }
        }

        public static void SetAutoUpdate(bool _AutoUpdate)
        {
            // Without options, the setter does nothing and GetAutoUpdate reports false.
            if (m_options != null)
            {
                m_options.AutoUpdateEnabled = _AutoUpdate;
            }
        }

        public static bool GetAutoUpdate()
        {
            if (m_options != null)
                return m_options.AutoUpdateEnabled;
            return false;
        }
        #endregion Public Methodes -----------------------------------------

    }

}
