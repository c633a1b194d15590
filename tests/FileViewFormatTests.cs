/*
 * Drives the CAD user interface the way a user would and checks what each command leaves behind:
 * file save and open, clipboard copy and paste, zoom and pan, screen layout, layers, colours, line
 * types, weights, text and dimension styles, shortcuts and printing. Each test starts with
 * Cad.NewDrawing, types commands and their point inputs through Cad.Type, and then reads back the
 * drawing's figures, document settings or the rendered picture. Where a command opens a dialog,
 * the test registers the answer first with AnswerFileDialog or AnswerDialog and only then types
 * the command. View turns the control's picture into a string so two views can be compared for
 * equality, and ToolBarCombo finds the colour, line type and weight combo boxes on the main
 * window's toolbar.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property.Layer;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.MAF.Base.GUI.Dialogs;

namespace BELSAZO.Tests
{
    public class FileViewFormatTests
    {
        /// <summary>
        /// What the drawing control shows, as the bytes of its picture.
        /// </summary>
        private static string View()
        {
            // A 32-bit ARGB bitmap the size of the control gives four bytes per pixel, so two
            // captures compare equal only when every pixel matches.
            using (Bitmap bitmap = new Bitmap(Cad.VDraw.Width, Cad.VDraw.Height, PixelFormat.Format32bppArgb))
            {
                Cad.VDraw.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, bitmap.PixelFormat);
                // Stride can include row padding, so Stride * Height copies the whole locked
                // buffer, not just Width * 4 bytes per row.
                byte[] bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                // The bits are unlocked before returning; the using block then disposes the
                // bitmap.
                bitmap.UnlockBits(data);
                // Base64 makes the pixel bytes a string, so Assert.Equal and NotEqual can compare
                // whole views.
                return Convert.ToBase64String(bytes);
            }
        }

        private static T Find<T>(Control parent, string strName) where T : Control
        {
            // Searches every descendant and takes the first match; no match throws
            // IndexOutOfRangeException, and a control of another type throws InvalidCastException.
            return (T)parent.Controls.Find(strName, true)[0];
        }

        [Fact]
        public void SaveAsCloseAndOpenBringTheLinesBack()
        {
            // A GUID name gives each run its own temporary drawing file.
            string strPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".vds");
            Cad.NewDrawing();
            // Three points and an empty entry end the command, giving two segments: (0,0)-(100,0)
            // and (100,0)-(100,50).
            Cad.Type("Line", "0,0", "100,0", "100,50", "");
            // The save dialog's answer is queued before SaveAs, and again before Open, because the
            // dialog appears during the typed command.
            Cad.AnswerFileDialog(strPath);
            Cad.Type("SaveAs");
            Cad.Type("Close");
            Cad.AnswerFileDialog(strPath);
            Cad.Type("Open");
            // The file is deleted before the asserts, so a failing assert does not leave it
            // behind.
            File.Delete(strPath);
            Assert.Equal(2, Cad.Figures().Length);
            // The second figure is the second segment; its end point comes back with z = 0.
            Assert.Equal(new double[] { 100, 50, 0 }, (double[])((vdLine)Cad.Figures()[1]).EndPoint);
        }

        [Fact]
        public void CancelledOpenOpensNothing()
        {
            Cad.NewDrawing();
            // Keeping the control object lets Assert.Same show that a cancelled Open did not swap
            // in another drawing.
            object drawing = Cad.VDraw;
            Cad.AnswerFileDialog(null);
            Cad.Type("Open");
            Assert.Same(drawing, Cad.VDraw);
            // Drawing a line afterwards shows the open drawing still accepts commands, and it
            // holds only that one line.
            Cad.Type("Line", "0,0", "10,0", "");
            Assert.Single(Cad.Figures());
        }

        [Fact]
        public void CopyClipThenPasteClipAddsACopyAtTheTypedPointAlsoInAnotherDrawing()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "100,50", "");
            // The two points lie on the first and second segments, picking both; the empty entry
            // ends the selection.
            Cad.Type("CopyClip", "50,0", "100,25", "");
            Cad.Type("PasteClip", "200,200");
            // Two original lines plus one pasted figure. Its box 200,200 to 300,250 is the 100 by
            // 50 extent of both lines, so the selection's lower-left corner (0,0) lands on the
            // typed point.
            Assert.Equal(3, Cad.Figures().Length);
            Assert.Equal(new double[] { 200, 200, 300, 250 }, (double[])Cad.Figures()[2].GetBoundingBox());
            // The clipboard outlives the drawing it came from; pasting into a fresh drawing gives
            // the same single figure.
            Cad.NewDrawing();
            Cad.Type("PasteClip", "200,200");
            Assert.Equal(new double[] { 200, 200, 300, 250 }, (double[])Assert.Single(Cad.Figures()).GetBoundingBox());
        }

        [Fact]
        public void CutClipTakesTheSelectionAwayForPasteClip()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            // Picking at 50,0 selects the line; CutClip removes it from the drawing and keeps it
            // for PasteClip.
            Cad.Type("CutClip", "50,0", "");
            Assert.Empty(Cad.Figures());
            Cad.Type("PasteClip", "0,0");
            // Pasted at 0,0, the cut line's box starts at the typed point again: 0,0 to 100,0.
            Assert.Equal(new double[] { 0, 0, 100, 0 }, (double[])Cad.Figures()[0].GetBoundingBox());
        }

        [Fact]
        public void ZoomAndPanChangeTheView()
        {
            Cad.NewDrawing();
            // A long, flat line makes any zoom or pan change the rendered picture.
            Cad.Type("Line", "0,0", "2000,100", "");
            string strStart = View();
            Cad.Type("ZoomWindow", "0,0", "100,50");
            Assert.NotEqual(strStart, View());
            Cad.Type("ZoomPrevious");
            // ZoomPrevious must restore the picture byte for byte, not just roughly.
            Assert.Equal(strStart, View());
            Cad.Type("ZoomAll");
            string strAll = View();
            // The starting view differs from ZoomAll, so the initial view does not already frame
            // this line.
            Assert.NotEqual(strStart, strAll);
            // Panning by 100 units along x moves the whole-drawing view.
            Cad.Type("Pan", "0,0", "100,0");
            Assert.NotEqual(strAll, View());
        }

        [Fact]
        public void CleanScreenTwiceRestoresTheLayout()
        {
            Cad.NewDrawing();
            Form mainWindow = (Form)WorkbenchSingleton.Workbench;
            // The main window is shown, and DoEvents processes pending layout messages, so the
            // control sizes read below are the real laid-out sizes.
            mainWindow.Show();
            Application.DoEvents();
            Size size = Cad.VDraw.Size;
            Cad.Type("CleanScreen");
            Application.DoEvents();
            Size fullSize = Cad.VDraw.Size;
            Cad.Type("CleanScreen");
            Application.DoEvents();
            // Hiding before the asserts keeps a failing assert from leaving the window open.
            mainWindow.Hide();
            // The first CleanScreen gives the drawing control more height; the second must bring
            // back the exact earlier size.
            Assert.True(fullSize.Height > size.Height);
            Assert.Equal(size, Cad.VDraw.Size);
        }

        [Fact]
        public void LayerMakesANewCurrentLayerThatTheNextLineIsOn()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<LayerPropertiesDlg>(delegate(LayerPropertiesDlg dialog)
            {
                // The callback names the layer, creates it and makes it current, in that order,
                // inside the dialog the Layer command opens.
                Find<TextBox>(dialog, "NewName").Text = "Walls";
                Find<Button>(dialog, "DIALOG.LayerPropertiesDlg.New").PerformClick();
                Find<Button>(dialog, "DIALOG.LayerPropertiesDlg.Current").PerformClick();
            });
            Cad.Type("Layer");
            Cad.Type("Line", "0,0", "10,0", "");
            Assert.Equal("Walls", Cad.Figures()[0].LayerName);
        }

        /// <summary>
        /// The toolbar combo box of colours (0), line types (1) or line weights (2).
        /// </summary>
        private static ComboBox ToolBarCombo(int nIndex)
        {
            ToolStrip toolBar = null;
            foreach (Control control in ((Form)WorkbenchSingleton.Workbench).Controls)
            {
                // StatusStrip derives from ToolStrip, so it is skipped explicitly; the loop keeps
                // the last other ToolStrip among the window's direct children, or null if there is
                // none.
                toolBar = control is StatusStrip ? toolBar : control as ToolStrip ?? toolBar;
            }
            // The combos sit at toolbar items 2, 3 and 4, so index 0 maps to item 2; a null
            // toolbar throws here.
            return (ComboBox)((ToolStripControlHost)toolBar.Items[2 + nIndex]).Control;
        }

        [Fact]
        public void RedPickedInTheColourComboColoursTheNextLine()
        {
            Cad.NewDrawing();
            // IndexOf returns -1 if the text is missing, which would clear the selection instead
            // of choosing Red.
            ToolBarCombo(0).SelectedIndex = ToolBarCombo(0).Items.IndexOf("Red");
            Cad.Type("Line", "0,0", "10,0", "");
            // The test expects Red to be stored as colour index 1 on the new line's pen.
            Assert.Equal(1, Cad.Figures()[0].PenColor.ColorIndex);
        }

        [Fact]
        public void TheColourComboFollowsTheActiveDrawing()
        {
            Cad.NewDrawing();
            ToolBarCombo(0).SelectedIndex = ToolBarCombo(0).Items.IndexOf("Red");
            Cad.NewDrawing();
            // A fresh drawing shows ByLayer, and closing it shows Red again, so the combo reflects
            // whichever drawing is active.
            Assert.Equal("ByLayer", ToolBarCombo(0).Text);
            Cad.Type("Close");
            Assert.Equal("Red", ToolBarCombo(0).Text);
        }

        [Fact]
        public void TheLastLineTypeOfTheComboIsTheNextLinesPen()
        {
            Cad.NewDrawing();
            ToolBarCombo(1).SelectedIndex = ToolBarCombo(1).Items.Count - 1;
            Cad.Type("Line", "0,0", "10,0", "");
            // The expected pen style is 100 plus the last line type's index; with 4 line types
            // that is 103.
            Assert.Equal(100 + Cad.VDraw.ActiveDocument.LineTypes.Count - 1, (int)Cad.Figures()[0].PenStyle);
        }

        [Fact]
        public void ALineWeightOfTheComboIsTheNextLinesWidth()
        {
            Cad.NewDrawing();
            // The combo item text has no space before mm, while the picker item in a later test
            // has one.
            ToolBarCombo(2).SelectedIndex = ToolBarCombo(2).Items.IndexOf("0.50mm");
            Cad.Type("Line", "0,0", "10,0", "");
            Assert.Equal(0.5, Cad.Figures()[0].PenWidth);
        }

        /// <summary>
        /// Answers the drawing control's next picker by choosing the item of that text.
        /// </summary>
        private static void Pick(string strItem)
        {
            Cad.AnswerDialog<Form>(delegate(Form dialog)
            {
                // The picker's first control is taken to be its list; setting SelectedIndex is the
                // whole answer.
                ListBox list = (ListBox)dialog.Controls[0];
                list.SelectedIndex = list.Items.IndexOf(strItem);
            });
        }

        [Fact]
        public void ColorWithThePickerColoursTheNextLine()
        {
            Cad.NewDrawing();
            Pick("Red");
            Cad.Type("Color");
            Cad.Type("Line", "0,0", "10,0", "");
            Assert.Equal(1, Cad.Figures()[0].PenColor.ColorIndex);
        }

        [Fact]
        public void LineTypeWithThePickerDashesTheNextLine()
        {
            Cad.NewDrawing();
            Pick("Dash");
            Cad.Type("LineType");
            Cad.Type("Line", "0,0", "10,0", "");
            Assert.Equal(VdConstPen.vdPenDash, Cad.Figures()[0].PenStyle);
        }

        [Fact]
        public void LineWeightWithThePickerGivesTheNextLineThatWeightInMillimetres()
        {
            Cad.NewDrawing();
            // The picker's weight text includes a space; the resulting width is still 0.5.
            Pick("0.50 mm");
            Cad.Type("LineWeight");
            Cad.Type("Line", "0,0", "10,0", "");
            Assert.Equal(0.5, Cad.Figures()[0].PenWidth);
        }

        [Fact]
        public void TextStyleMakesANewCurrentStyle()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<TextStyleDlg>(delegate(TextStyleDlg dialog)
            {
                Find<TextBox>(dialog, "NewName").Text = "Notes";
                Find<Button>(dialog, "DIALOG.TextStyleDlg.New").PerformClick();
                Find<Button>(dialog, "DIALOG.TextStyleDlg.Current").PerformClick();
            });
            Cad.Type("TextStyle");
            Assert.Equal("Notes", Cad.VDraw.ActiveDocument.ActiveTextStyle);
        }

        [Fact]
        public void DimStyleMakesANewCurrentStyle()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<DimensionStyleManagerDlg>(delegate(DimensionStyleManagerDlg dialog)
            {
                Find<TextBox>(dialog, "NewName").Text = "Beams";
                // The text height is filled in before New, so the new style is created with 3.5.
                Find<TextBox>(dialog, "TextHeight").Text = "3.5";
                Find<Button>(dialog, "DIALOG.DimensionStyleManagerDlg.New").PerformClick();
                Find<Button>(dialog, "DIALOG.DimensionStyleManagerDlg.Current").PerformClick();
            });
            Cad.Type("DimStyle");
            Assert.Equal("Beams", Cad.VDraw.ActiveDocument.ActiveDimStyle);
            Assert.Equal(3.5, Cad.VDraw.ActiveDocument.DimStyles.FindName("Beams").TextHeight);
        }

        [Fact]
        public void AShortCutStartsItsCommand()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<ShortCutDefDlg>(delegate(ShortCutDefDlg dialog)
            {
                ((DataGridView)dialog.Controls[0]).Rows.Add("zz", "Line");
            });
            Cad.Type("ShortCut");
            Cad.Type("zz", "0,0", "10,0", "");
            // Removing ShortCut.txt from the base directory keeps the zz definition from remaining
            // after this test.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShortCut.txt"));
            Assert.Single(Cad.Figures());
        }

        [Fact]
        public void PrintShowsThePreview()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            bool bShown = false;
            // Records whether a form captioned Print preview came up while Print ran.
            Cad.AnswerDialog<Form>(delegate(Form dialog) { bShown = dialog.Text == "Print preview"; });
            Cad.Type("Print");
            Assert.True(bShown);
        }
    }
}
