/*
 * Holds the file identity of one document, either an opened file given through SetFile or an
 * unsaved new one named by the constructor, plus the stream format used for it, which defaults to
 * RTF. The name, extension, directory and path properties all read the same FileInfo, so they
 * change together whenever SetFile replaces it.
 */
using System.IO;
using QuareRen.Utils;

namespace QuareRen.Model
{
    class Document
    {
        #region Fields
        private FileInfo m_currentOpenFile;
        #endregion

        #region Properties

        public FileInfo CurrentOpenFile 
        {
            get { return m_currentOpenFile; }

        }
        public string FileName
        {
            get { return m_currentOpenFile.Name; }
        }

        public string FileExtension
        {
            get { return m_currentOpenFile.Extension; }
        }
        public string FileNameWithExtension
        {
            get
            {
                // if na konci FileName neni pripona, coz nastane v pripade pouziti funkce FileSaveAs a dust.
                if (m_currentOpenFile.Extension != "")
                {
                    return m_currentOpenFile.Name;
                }

                // Extension is empty for names built by the constructor. For example, counter 3
                // gives "Dokument(3)", which is returned here as "Dokument(3).rtf"; the suffix is
                // ".rtf" whatever StreamType holds.
                return m_currentOpenFile.Name + ".rtf";
            }
        }
        public DirectoryInfo FileDirectory
        {
            get { return m_currentOpenFile.Directory; }
        }

        public string FullName
        {
            get { return m_currentOpenFile.FullName; }
        }

        public Enums.StreamType StreamType { get => m_StreamType; set => m_StreamType = value; }

        #endregion

        #region Fields
            private Enums.StreamType m_StreamType = Enums.StreamType.RTF;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for new file.
        /// </summary>
        public Document(int _counterNewFile = 1, string _nameNewFile = null)
        {
            // if _nameNewFile is null create name like "Dokument(1)"
            if (_nameNewFile != null)
            {
                m_currentOpenFile = new FileInfo(_nameNewFile);

                return;
            }

           // FileInfo resolves a relative name like this against the current directory, so
           // FullName points there until SetFile supplies a real path.
           m_currentOpenFile = new FileInfo("Dokument(" + _counterNewFile.ToString() + ")");
        }
        #endregion

        public void SetFile(FileInfo _file)
        {
            m_currentOpenFile = _file;
        }

        public bool TestFile()
        {
            if (m_currentOpenFile.Exists)
            {
                return true;
            }
            return false;
        }
    }
}
