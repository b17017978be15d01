/*
 * Describes the XML shape of the recent-files list kept in the options: a FilePathList element
 * holding one RecentOneItem element per entry, each with a label, a path and a pinned flag.
 * MainController treats LabelPath as the key that decides whether an entry is already present.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuareRen.Utils
{
    [System.Serializable]
    public class RecentItems
    {
       [System.Xml.Serialization.XmlIgnore]
       private List<RecentOneItem> m_FilePathList = new List<RecentOneItem>();

        [System.Xml.Serialization.XmlArray("FilePathList")]
        [System.Xml.Serialization.XmlArrayItem(typeof(RecentOneItem), ElementName = "RecentOneItem")]
        public List<RecentOneItem> FilePathList
        {
            get { return m_FilePathList; }
            set { m_FilePathList = value; }
        }
    }



    [XmlRoot("RecentItems")]
    public class RecentOneItem
    {
        private bool m_pinned;
        /// <summary>
        /// The strings start empty and Pinned starts false, so a deserialized item that lacks an
        /// element keeps these values.
        /// </summary>
        private string m_label = "";
        private string m_labelPath = "";
        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public string LabelPath
        {
            get { return m_labelPath; }
            set { m_labelPath = value; }
        }

        public bool Pinned
        {
            get { return m_pinned; }
            set { m_pinned = value; }
        }
    }

}
