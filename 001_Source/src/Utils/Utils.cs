/*
 * Lets a combo box hold items that pair an integer id with display text, with helpers to select an
 * entry by id, by text, or by index with a fallback. It also stores a read-only pair of a file
 * filter and an extension. The selection helpers cast every item to Element, so any combo box
 * passed to them must hold only Element items.
 */
namespace QuareRen.Utils
{
    using System.Windows.Forms;

    public class Element
    {
        public string text { get; set; }
        public int id { get; set; }
        /// <summary>
        /// A ComboBox shows each item through ToString, so the text is what appears in the list.
        /// </summary>
        public override string ToString()
        {
            return this.text;
        }
        public Element()
        {

        }
        public Element(int id, string text)
        {
            this.id = id;
            this.text = text;
        }

        /// <summary>
        /// Selects the first item whose id matches, then stops; if nothing matches, the current
        /// selection stays as it was.
        /// </summary>
        public static void selectedComboBoxById(ComboBox comboBox, int gridValue)
        {
            for (int w = 0; w < comboBox.Items.Count; w++)
            {
                if (((Element)comboBox.Items[w]).id == gridValue)
                {
                    comboBox.SelectedIndex = w;
                    break;
                }
            }
        }

        public static void selectedComboBoxByValue(ComboBox comboBox, string gridValue)
        {
            for (int w = 0; w < comboBox.Items.Count; w++)
            {
                if (((Element)comboBox.Items[w]).text == gridValue)
                {
                    comboBox.SelectedIndex = w;
                    break;
                }
            }
        }

        /// <summary>
        /// Falls back to the first item when the index is too large: with 3 items, index 5 selects
        /// item 0. With no items, nothing is selected.
        /// </summary>
        public static void SelectedIndexComboBox(ComboBox item, int index)
        {
            if (item.Items.Count > index)
                item.SelectedIndex = index;
            else if (item.Items.Count > 0)
                item.SelectedIndex = 0;
        }
    }

    internal class FilterFile
    {
        private string m_Extension;
        private string m_Filter;

        public string Extension
        {
            get { return m_Extension; }
        }

        public string Filter
        {
            get { return m_Filter; }
        }

        /// <summary>
        /// The filter comes first and the extension second, which is the reverse of the property
        /// order.
        /// </summary>
        public FilterFile(string filter, string extension)
        {
            m_Extension = extension;
            m_Filter = filter;
        }
    }
}
