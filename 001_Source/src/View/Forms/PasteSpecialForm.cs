/*
 * Shows a small modal dialog listing the given paste format numbers by their Enums.PasteFormat
 * names in a fixed drop-down list. OK and Cancel set the dialog result, and the caller reads the
 * chosen number through selectClipboardFormats.
 */
using System.Windows.Forms;

using QuareRen.Utils;

namespace QuareRen.View.Forms
{
    /// <summary>
    /// Paste special: choice of one of the formats the clipboard holds.
    /// </summary>
    public class PasteSpecialForm : Form
    {
        #region Privates Fields --------------------------------------------
        private ComboBox m_formatsComboBox = new ComboBox();
        #endregion Privates Fields -----------------------------------------

        public PasteSpecialForm(short[] clipboardFormats)
        {
            Text = "Paste special";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(260, 80);

            m_formatsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_formatsComboBox.SetBounds(10, 10, 240, 20);
            foreach (short format in clipboardFormats)
            {
                // Each entry keeps the format number as its id and the enum name as its label. A
                // number with no named member shows as its digits.
                m_formatsComboBox.Items.Add(new Element(format, ((Enums.PasteFormat)format).ToString()));
            }
            // The first format is preselected.
            Element.SelectedIndexComboBox(m_formatsComboBox, 0);

            Button okButton = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 90, Top = 45 };
            Button cancelButton = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 175, Top = 45 };
            Controls.AddRange(new Control[] { m_formatsComboBox, okButton, cancelButton });
            // Enter accepts and Escape cancels.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Number of the chosen format (Enums.PasteFormat).
        /// </summary>
        public short selectClipboardFormats
        {
            // Gives 0 when nothing is selected, as with an empty format array.
            get { return m_formatsComboBox.SelectedItem == null ? (short)0 : (short)((Element)m_formatsComboBox.SelectedItem).id; }
        }
    }
}
