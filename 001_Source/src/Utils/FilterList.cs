using System.Collections.Generic;
using TranslationByMarkupExtension;

namespace QuareRen.Utils
{
    /// <summary>
    /// Filters of the open and save dialogs, in the order RTF, DOC, DOCX, TXT, PDF.
    /// </summary>
    internal class FilterList
    {
        #region Privates Fields --------------------------------------------
        private static FilterList m_instance = null;
        /// <summary>
        /// Must stay in the same order as the type names in the constructor: filter index 1 maps to
        /// RTF, 5 to AdobePDF.
        /// </summary>
        private static readonly Enums.StreamType[] m_streamTypes = { Enums.StreamType.RTF, Enums.StreamType.MicrosoftWord972003, Enums.StreamType.MicrosoftWord, Enums.StreamType.TXtext, Enums.StreamType.AdobePDF };
        private List<FilterFile> m_filterFiles = new List<FilterFile>();
        #endregion Privates Fields -----------------------------------------

        private FilterList()
        {
            foreach (string type in new string[] { "RTF", "DOC", "DOCX", "TXT", "PDF" })
            {
                m_filterFiles.Add(new FilterFile(TranslationManager.Translate("General.filterFile" + type), TranslationManager.Translate("General.Extension" + type)));
            }
        }

        #region Public Properties ------------------------------------------
        /// <summary>
        /// Lazily created without locking; translations are read once in the constructor, so a
        /// later language change does not alter the filters.
        /// </summary>
        public static FilterList Instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new FilterList();
                return m_instance;
            }
        }

        /// <summary>
        /// Filter of the open dialog: every type but PDF.
        /// </summary>
        public string filterOpen
        {
            // Drops the last entry, which is PDF only while PDF stays last in the constructor
            // list.
            get { return JoinFilters(m_filterFiles.Count - 1); }
        }

        /// <summary>
        /// Filter of the save dialog: every type.
        /// </summary>
        public string filterSave
        {
            get { return JoinFilters(m_filterFiles.Count); }
        }
        #endregion Public Properties ---------------------------------------

        #region Public Methodes --------------------------------------------
        /// <summary>
        /// Stream type of the 1-based filter index a file dialog returns.
        /// </summary>
        public Enums.StreamType GetType(int _filterIndex)
        {
            // Throws IndexOutOfRangeException for 0 or for any index above 5.
            return m_streamTypes[_filterIndex - 1];
        }
        #endregion Public Methodes -----------------------------------------

        private string JoinFilters(int _count)
        {
            // GetRange throws ArgumentException if _count exceeds the number of filters.
            return string.Join("|", m_filterFiles.GetRange(0, _count).ConvertAll(filterFile => filterFile.Filter));
        }
    }
}
