/*
 * The constructor loads the shortcut file into a two-column grid and takes every caption from the
 * StringParserService held by ServiceManager. The user edits the rows, and closing with OK
 * rewrites the whole file from the grid. ReadShortCuts is public and static, so other code can
 * read the same file without opening the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.MAF.Base.GUI.Dialogs
{
    /// <summary>
    /// Edits the shortcuts of the command line: each row is a key the user may type and the
    /// command ID it starts. OK writes them to ShortCut.txt beside the program, one
    /// "key=command ID" a line.
    /// </summary>
    public class ShortCutDefDlg : Form
    {
        private DataGridView gridShortCuts = new DataGridView();

        public ShortCutDefDlg()
        {
            // If no StringParserService was registered, this is null and the Parse call below
            // throws.
            StringParserService stringParserService = (StringParserService)ServiceManager.Services.GetService(typeof(StringParserService));
            Text = stringParserService.Parse("${res:DIALOG.ShortCutDefDlg.Title}");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(340, 300);
            gridShortCuts.SetBounds(8, 8, 324, 246);
            gridShortCuts.Columns.Add("Key", stringParserService.Parse("${res:DIALOG.ShortCutDefDlg.Key}"));
            gridShortCuts.Columns.Add("Command", stringParserService.Parse("${res:DIALOG.ShortCutDefDlg.Command}"));
            gridShortCuts.Columns[0].Width = 120;
            gridShortCuts.Columns[1].Width = 150;
            // Keys arrive already trimmed and lower-cased, so a file line "ZX = Line" shows as
            // "zx" and "Line".
            foreach (KeyValuePair<string, string> shortCut in ReadShortCuts())
            {
                gridShortCuts.Rows.Add(shortCut.Key, shortCut.Value);
            }
            Button buttonOK = new Button();
            buttonOK.Text = stringParserService.Parse("${res:DIALOG.Button.OK}");
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.SetBounds(176, 264, 75, 26);
            Button buttonCancel = new Button();
            buttonCancel.Text = stringParserService.Parse("${res:DIALOG.Button.Cancel}");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(257, 264, 75, 26);
            Controls.AddRange(new Control[] { gridShortCuts, buttonOK, buttonCancel });
            // Esc closes the dialog with Cancel. No AcceptButton is set, so Enter does not press
            // OK.
            CancelButton = buttonCancel;
        }

        private static string FileName
        {
            // BaseDirectory is the program's folder, so the file does not depend on the working
            // directory.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShortCut.txt"); }
        }

        /// <summary>
        /// The shortcuts of the file, by key in lower case; none when there is no file.
        /// </summary>
        public static Dictionary<string, string> ReadShortCuts()
        {
            Dictionary<string, string> shortCuts = new Dictionary<string, string>();
            if (File.Exists(FileName))
            {
                foreach (string strLine in File.ReadAllLines(FileName))
                {
                    int nSplit = strLine.IndexOf('=');
                    // A line with no '=' or with '=' first, which would give an empty key, is
                    // skipped. The value keeps any later '='. Keys that differ only in case or
                    // spacing become one entry, and the last line wins.
                    if (nSplit > 0)
                    {
                        shortCuts[strLine.Substring(0, nSplit).Trim().ToLower()] = strLine.Substring(nSplit + 1).Trim();
                    }
                }
            }
            return shortCuts;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Cancel, Esc or the close box leave the file untouched.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            List<string> listLines = new List<string>();
            foreach (DataGridViewRow row in gridShortCuts.Rows)
            {
                // This skips the grid's blank new-entry row and rows missing a cell. Cells are
                // written as typed, not trimmed or lower-cased, and ReadShortCuts normalises them
                // the next time the file is read.
                if (!row.IsNewRow && row.Cells[0].Value != null && row.Cells[1].Value != null)
                {
                    listLines.Add(row.Cells[0].Value + "=" + row.Cells[1].Value);
                }
            }
            // The file is replaced as a whole. With no complete rows it is left empty.
            File.WriteAllLines(FileName, listLines.ToArray());
        }
    }
}
