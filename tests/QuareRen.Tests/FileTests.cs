/*
 * Exercises the File menu through whole main forms and through DialogHelpers on bare text
 * controls: naming new documents, the file-type filters, the recent-files list, opening, saving,
 * Save As, printing and Page Setup. Files are written by WriteFile, opened with OpenFileShortcut
 * and read back from disk to check what was written. MainController holds the recent-files list
 * across forms, so one form's open shows up in the next form's menu. Its FileStreamClose is called
 * before a file is opened again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AxTx4oleLib;
using QuareRen.Model;
using QuareRen.Utils;
using Xunit;
using static QuareRen.Tests.TestHelpers;

namespace QuareRen.Tests
{
    /// <summary>
    /// The File menu.
    /// </summary>
    public class FileTests
    {
        [Fact]
        public void New_EmptiesTheTextAndNamesTheNextDocument()
        {
            MainForm mainForm = NewMainForm();
            TextControl(mainForm).Text = "draft";

            // The form starts with a first document, so New must name the next one Dokument(2).rtf
            // and empty the text.
            ClickMenu(mainForm, "File", "New");

            Assert.Equal("PelvaTra-TEXT - Dokument(2).rtf", mainForm.Text);
            Assert.Equal("", TextControl(mainForm).Text);
        }

        [Fact]
        public void FilterList_OpensFourTypesSavesFiveAndGivesTheTypeOfEachIndex()
        {
            Assert.Equal("Rich Text Format (*.rtf)|*.rtf|Word 97-2003 Document (*.doc)|*.doc|Word Document (*.docx)|*.docx|Text Document (*.txt)|*.txt", FilterList.Instance.filterOpen);
            Assert.EndsWith("|Text Document (*.txt)|*.txt|PDF Document (*.pdf)|*.pdf", FilterList.Instance.filterSave);
            // GetType takes the 1-based filter index of the save list: index 2 gives
            // MicrosoftWord972003 and index 5 gives AdobePDF. PDF is only in the save filter,
            // after the four types that can be opened.
            Assert.Equal(new[] { Enums.StreamType.RTF, Enums.StreamType.MicrosoftWord972003, Enums.StreamType.MicrosoftWord, Enums.StreamType.TXtext, Enums.StreamType.AdobePDF },
                Enumerable.Range(1, 5).Select(FilterList.Instance.GetType).ToArray());
        }

        [Fact]
        public void RecentFiles_OpenTheChosenFile()
        {
            FileInfo file = WriteFile("letter.txt", "Dear Sir");
            // Opening the file in one form enters it in the shared recent list, so a second, fresh
            // form can reopen it from its menu.
            NewMainForm(file);
            MainForm mainForm = NewMainForm();

            ClickMenu(mainForm, "File", "Recent files", "letter.txt");

            Assert.Equal("PelvaTra-TEXT - letter.txt", mainForm.Text);
            Assert.Equal("Dear Sir", TextControl(mainForm).Text);
        }

        [Fact]
        public void RecentFiles_KeepTheLastSevenDistinctFiles()
        {
            string[] paths = Enumerable.Range(1, 8).Select(i => "/letters/letter" + i + ".rtf").ToArray();

            // Nine calls with eight distinct paths, the last one repeated. The list must hold
            // letter2 to letter8 once each, in the order added. The oldest is dropped and the
            // repeat adds no second entry.
            foreach (string path in paths.Concat(new[] { paths[7] }))
                MainController.SetItemRecentFile(Path.GetFileName(path), path);

            Assert.Equal(paths.Skip(1), MainController.GetRecentFileList().Select(item => item.LabelPath));
        }

        [Fact]
        public void OpenABrokenFile_ShowsTheErrorAndGivesANewDocument()
        {
            // The content begins like a ZIP archive, which a .docx is, but the rest cannot be
            // read.
            FileInfo file = WriteFile("letter.docx", "PK\u0003\u0004broken");
            Document document = new Document(3);
            bool opened = true;

            // The error message box is closed. The open must report failure and leave a fresh
            // document named Dokument(1), even though the document passed in was numbered 3.
            Form message = WithDialogs(() => opened = DialogHelpers.OpenFileShortcut(NewTextControl(), file, ref document, true), dialog => dialog.Close()).Single();

            Assert.False(opened);
            Assert.StartsWith("The file " + file.FullName + " cannot be opened", MessageText(message));
            Assert.Equal("Dokument(1)", document.FileName);
        }

        [Fact]
        public void Save_WritesTheBoundFileBackInItsTypeWithTheSameText()
        {
            FileInfo file = WriteFile("letter.rtf", @"{\rtf1\ansi Dear Sir\par}");
            AxTXTextControl textControl = NewTextControl();
            Document document = new Document(1);
            DialogHelpers.OpenFileShortcut(textControl, file, ref document, true);
            textControl.SelectAll();
            // Bolding the whole text makes a change that must reach the file: the saved RTF has to
            // contain a bold control word.
            DialogHelpers.FontBold(textControl);

            Assert.True(DialogHelpers.SaveFile(textControl, ref document));

            Assert.Contains(@"\b", File.ReadAllText(file.FullName));
            MainController.FileStreamClose();
            DialogHelpers.OpenFileShortcut(textControl, file, ref document, true);
            // The trailing \par of the written RTF comes back as the final newline.
            Assert.Equal("Dear Sir\n", textControl.Text);
            MainController.FileStreamClose();

            // A new document saved where a folder has its name: the message names the file chosen.
            Document newDocument = new Document(1);
            Directory.SetCurrentDirectory(file.DirectoryName);
            // A folder occupies the default name of the new document, so the save must fail. The
            // Save As dialog is accepted with Save and the message that follows with OK. The
            // second dialog must be the error naming the full path chosen.
            Directory.CreateDirectory("Dokument(1).rtf");
            List<Form> dialogs = WithDialogs(() => DialogHelpers.SaveFile(textControl, ref newDocument), dialog => ClickButton(dialog, dialog.Text == "Save As" ? "Save" : "OK"), 2);
            Assert.StartsWith("The file " + Path.Combine(file.DirectoryName, "Dokument(1).rtf") + " cannot", MessageText(dialogs[1]));
        }

        [Fact]
        public void SaveAs_GivesTheNameTheNewExtensionAndConvertsTheFile()
        {
            FileInfo file = WriteFile("letter.rtf", @"{\rtf1\ansi Dear Sir\par}");
            AxTXTextControl textControl = NewTextControl();
            Document document = new Document(1);
            DialogHelpers.OpenFileShortcut(textControl, file, ref document, true);
            Directory.SetCurrentDirectory(file.DirectoryName);

            // Saving as MicrosoftWord swaps .rtf for .docx, updates the document's type, and must
            // write a file that a fresh control reads back to the same text.
            WithDialogs(() => DialogHelpers.SaveAsFile(textControl, Enums.StreamType.MicrosoftWord, ref document), dialog => ClickButton(dialog, "Save"));

            Assert.Equal("letter.docx", document.FileName);
            Assert.Equal(Enums.StreamType.MicrosoftWord, document.StreamType);
            AxTXTextControl reopened = NewTextControl();
            DialogHelpers.OpenFileShortcut(reopened, document.CurrentOpenFile, ref document, false);
            Assert.Equal("Dear Sir\n", reopened.Text);
            MainController.FileStreamClose();
        }

        [Fact]
        public void Print_PrintsTheTextOnThePrinterChosen()
        {
            // The default printer is expected to write each job as a file into the PDF folder of
            // the user profile. The folder's file count before printing is the baseline.
            string printedFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            int printedBefore = Directory.Exists(printedFolder) ? Directory.GetFiles(printedFolder).Length : 0;

            WithDialogs(() => DialogHelpers.PrintPage(NewTextControl("Dear Sir")), dialog => ClickButton(dialog, "OK"));

            // Printing finishes after the dialog returns, so this polls up to 100 times at 200 ms,
            // about 20 seconds, for the new file.
            for (int i = 0; i < 100 && (!Directory.Exists(printedFolder) || Directory.GetFiles(printedFolder).Length == printedBefore); i++)
                Thread.Sleep(200);
            Assert.Equal(printedBefore + 1, Directory.GetFiles(printedFolder).Length);
        }

        [Fact]
        public void PageSetup_ShowsOnlyThePageSetupDialogAndKeepsItsMargins()
        {
            AxTXTextControl textControl = NewTextControl();

            Form dialog = WithDialogs(() => DialogHelpers.PageSetup(textControl), pageSetup => ClickButton(pageSetup, "OK")).Single();

            Assert.Equal("Page Setup", dialog.Text);
            // Accepting the dialog unchanged must keep the margins within 50 of 1800 and 1440.
            Assert.InRange(textControl.PageMarginL, 1750, 1850);
            Assert.InRange(textControl.PageMarginT, 1390, 1490);
        }
    }
}
