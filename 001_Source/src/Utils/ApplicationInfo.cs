namespace QuareRen.Utils
{
    using System;
    using System.IO;
    using System.Reflection;
    using Model;
    using TranslationByMarkupExtension;

    /// <summary>
    /// Informacje o aplikacji, nazwa, wersja autor, firma itp. oraz lokalizacje.
    /// </summary>
    internal class ApplicationInfo
    {
        /// <summary>
        /// Pobiera nazwe firmy.
        /// </summary>
        public static string GetCompanyName()
        {
            // Comes from translation resources, unlike CompanyName, which reads the assembly
            // attribute.
            return TranslationManager.Instance.TranslationProvider.Translate("General.CompanyName");
        }

        /// <summary>
        /// Pobiera nazwe wersji.
        /// </summary>
        public static string GetProgramVersion()
        {
            // Only major and minor, e.g. version 2.3.5000.1 gives "2.3".
            return string.Format("{0}.{1}", ProgramVersion.Major, ProgramVersion.Minor);
        }

        /// <summary>
        /// Wersja programu.
        /// </summary>
        public static Version ProgramVersion
        {
            // Read once from this assembly when the class initialises. Version below reads the
            // calling assembly on every access.
            get { return m_programVersion; }
        }

        /// <summary>
        /// Zwraca nazwe programu i nazwe dokumentu w tytul programu.
        /// </summary>
        /// <param name="_doc">_doc</param>
        public static string GetProgramNameText(Document _doc)
        {
            // _doc must not be null. The title is the translated name, " - ", then the file name
            // with extension.
            return TranslationManager.Instance.TranslationProvider.Translate("General.AppName") + " - " + _doc.FileNameWithExtension;
        }
        
        /// <summary>
        /// Wersja programu.
        /// </summary>
        public static Version Version
        {
            // GetCallingAssembly is the assembly of the method calling this getter, so a caller in
            // another assembly gets that assembly's version.
            get { return Assembly.GetCallingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Nazwa programu.
        /// </summary>
        public static string AppName
        {
            get { return "PelvaTra-TEXT"; }
        }

        /// <summary>
        /// Aktualizacje.
        /// </summary>
        public static string UpdaterURL
        {
            get { return Properties.Settings.Default.UpdaterURL; }
        }

        /// <summary>
        /// Nazwa programu.
        /// </summary>
        public static string ProductName
        {
            get { return AppName + " " + Version.ToString(2); }
        }

        /// <summary>
        /// Opis programu.
        /// </summary>
        public static string Description
        {
            get
            {
                // The same calling-assembly rule applies here and in the two properties below. An
                // assembly without the attribute yields "".
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    return ((AssemblyDescriptionAttribute)attributes[0]).Description;
                }
                return "";
            }
        }

        /// <summary>
        /// Prawa autorskie.
        /// </summary>
        public static string CopyrightHolder
        {
            get
            {
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length > 0)
                {
                    return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                }
                return "";
            }
        }

        /// <summary>
        /// Nazwa firm.
        /// </summary>
        public static string CompanyName
        {
            get
            {
                object[] attributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length > 0)
                {
                    return ((AssemblyCompanyAttribute)attributes[0]).Company;
                }
                return "";
            }
        }

        /// <summary>
        /// Katalog firmy.
        /// </summary>
        public static string CompanyDir
        {
            get { return "INTERsoft"; }
        }

        /// <summary>
        /// Sufiks sciezki.
        /// </summary>
        private static string PathSuffix
        {
            // Includes major.minor, so each minor release uses its own folders; 2.3 and 2.4 share
            // no user data.
            get { return Path.Combine(CompanyDir, AppName, Version.ToString(2)); }
        }

        /// <summary>
        /// Katalog aplikacji.
        /// </summary>
        public static string UserAppDataDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PathSuffix); }
        }

        /// <summary>
        /// Katalog na dokumenty.
        /// </summary>
        public static string UserDocumentsDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), PathSuffix); }
        }

        /// <summary>
        /// Wspolny katalog na dokumenty.
        /// </summary>
        public static string CommonDocumentsDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), PathSuffix); }
        }

        /// <summary>
        /// Katalog aplikacji.
        /// </summary>
        public static string ApplicationDir
        {
            // Always the directory of this assembly, whoever calls.
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// variable
        /// </summary>
        private static System.Version m_programVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
    }
}
