namespace QuareRen.Utils
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    using TranslationByMarkupExtension;

    /// <summary>
    /// Klasa Opcje.
    /// </summary>
    public class Options
    {
        /// <summary>
        /// Variables
        /// </summary>
        private const string m_filename = "options.xml";
        /// <summary>
        /// Defaults to true, so an options file that lacks this element still loads as true: the
        /// serializer starts from a constructed object and only sets what it finds.
        /// </summary>
        private bool m_AutoUpdateEnabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Options"/> class.
        /// Constructor.
        /// </summary>
        public Options()
        {
            Version = 1;
            // Never null after construction, including when the loaded file has no RecentItem
            // element.
            RecentItem = new RecentItems();
        }

        /// <summary>
        /// Gets or sets the version.
        /// Version.
        /// </summary>
        [XmlAttributeAttribute]
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the recent item.
        /// Ostatnie elementy.
        /// </summary>
        public RecentItems RecentItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [auto update enabled].
        /// AutoUpdateEnabled.
        /// </summary>
        public bool AutoUpdateEnabled
        {
            get { return m_AutoUpdateEnabled; }
            set { m_AutoUpdateEnabled = value; }
        }

        /// <summary>
        /// Gets the file path.
        /// Path to file.
        /// </summary>
        /// <value>The file path.</value>
        private static string FilePath
        {
            // The file name is fixed and the folder is the per-user application data folder.
            get { return Path.Combine(ApplicationInfo.UserAppDataDir, m_filename); }
        }

        /// <summary>
        /// Saves the specified options.
        /// </summary>
        public static void Save(Options options)
        {
            try
            {
                XmlSerializer xmlSerial = new XmlSerializer(typeof(Options));
                TextWriter writer = new StreamWriter(FilePath);
                xmlSerial.Serialize(writer, options);
                writer.Close();
            }
            catch (Exception)
            {
                // The caller gets no result. A failure only shows the translated message.
                MyUtils.ShowErrorMessage(TranslationManager.Instance.TranslationProvider.Translate("General.SavingFileError_DocumentSerializer"));
            }
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public static Options Load()
        {
            // Starts from the defaults, so a missing or unreadable file still returns a usable
            // Options. A missing file also shows the error message.
            Options options = new Options();
            FileStream reader = null;
            try
            {
                XmlSerializer xmlSerial = new XmlSerializer(typeof(Options));
                reader = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                options = (Options)xmlSerial.Deserialize(reader);
            }
            catch (Exception)
            {
                MyUtils.ShowErrorMessage(TranslationManager.Instance.TranslationProvider.Translate("General.LoadingFileError_DocumentSerializer"));
            }
            finally
            {
                // reader stays null when opening the file threw.
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return options;
        }
    }
}
