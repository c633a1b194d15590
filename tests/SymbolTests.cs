/*
 * Drives the drawing through the shared Cad helper. Each test starts a new drawing, answers any
 * dialog ahead of time, types a command with its answers and points, and then checks the figures
 * left behind. The level-mark tests check layer, text placement and arrow ends. The detail-index
 * test fills three dialog text boxes first. The last test cancels both dialogs and checks that no
 * command is left running.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui;

namespace BELSAZO.Tests
{
    public class SymbolTests
    {
        [Fact]
        public void LevelMarkStacksTheTextLinesAboveTheArrowTowardsTheSecondPoint()
        {
            Cad.NewDrawing();
            // The two texts become two stacked lines, and the empty answer ends the text input
            // before the two points are given.
            Cad.Type("BZHBG", "3.600", "(7.200)", "", "0,0", "20,5");
            Assert.All(Cad.Figures(), f => Assert.Equal("Symbols", f.LayerName));
            Assert.Equal(4, Cad.Figures<vdLine>().Count);
            List<vdText> texts = Cad.Figures<vdText>();
            // The first line sits at y 3.85 and the second at 7.7, so each line rises by 3.85
            // above the arrow.
            Assert.Equal(new double[] { 3.5, 3.85 }, Cad.XY(texts[0].InsertionPoint));
            Assert.Equal("(7.200)", texts[1].TextString);
            Assert.Equal(7.7, Cad.XY(texts[1].InsertionPoint)[1]);
            Assert.Equal(new double[] { 28, 3.5 }, Cad.XY(Cad.Figures<vdLine>()[2].EndPoint));
            // Every figure went on Symbols, yet the active layer must be back to 0 afterwards.
            Assert.Equal("0", (string)Cad.VDraw.ActiveDocument.ActiveLayer);
        }

        [Fact]
        public void PickerStartsTheLevelMarkWhichTurnsDownAndLeftWithTheSecondPoint()
        {
            Cad.NewDrawing();
            // An empty handler accepts the dialog unchanged, so the level-mark prompts follow.
            Cad.AnswerDialog<UsedSymbolDlg>(dlg => { });
            Cad.Type("UsedSymbol", "3.600", "", "0,0", "-20,-5");
            Assert.All(Cad.Figures(), f => Assert.Equal("Symbols", f.LayerName));
            vdText text = Assert.Single(Cad.Figures<vdText>());
            Assert.Equal(VdConstHorJust.vdAlignRight, text.HorJustify);
            // With the second point at -20,-5 the text is right-aligned and lies below and to the
            // left, mirroring the first test.
            Assert.Equal(new double[] { -3.5, -7.35 }, Cad.XY(text.InsertionPoint));
            Assert.Equal(new double[] { 3.5, -3.5 }, Cad.XY(Cad.Figures<vdLine>()[0].EndPoint));
        }

        [Fact]
        public void DetailIndexDrawsTheLeaderCircleAndTheDialogTexts()
        {
            Cad.NewDrawing();
            // The handler fills the index, the DYTH box and the upper text before the dialog
            // returns.
            Cad.AnswerDialog<XTSYDlg>(dlg => { Cad.Field<TextBox>(dlg, "textBoxIndex").Text = "3"; Cad.Field<TextBox>(dlg, "textBoxDYTH").Text = "12"; Cad.Field<TextBox>(dlg, "textBoxUpText").Text = "1-1"; });
            Cad.Type("XTSY", "0,0", "30,0", "0,10", "0,-10");
            Assert.All(Cad.Figures(), f => Assert.Equal("Symbols", f.LayerName));
            Assert.Equal(new double[] { 30, 0 }, Cad.XY(Assert.Single(Cad.Figures<vdLine>()).EndPoint));
            vdCircle circle = Assert.Single(Cad.Figures<vdCircle>());
            // The leader ends at 30,0, the far edge of the radius-5 circle centred 5 short of it.
            Assert.Equal(new double[] { 25, 0 }, Cad.XY(circle.CenterPoint));
            Assert.Equal(5, circle.Radius, 6);
            Assert.Equal(new string[] { "3", "12", "1-1" }, Cad.Figures<vdText>().ConvertAll(t => t.TextString).ToArray());
        }

        [Fact]
        public void CancellingEitherDialogStartsNothing()
        {
            Cad.NewDrawing();
            // Setting DialogResult to Cancel closes the modal dialog as cancelled.
            Cad.AnswerDialog<UsedSymbolDlg>(dlg => dlg.DialogResult = DialogResult.Cancel);
            Cad.Type("UsedSymbol");
            Cad.AnswerDialog<XTSYDlg>(dlg => dlg.DialogResult = DialogResult.Cancel);
            Cad.Type("XTSY");
            Assert.DoesNotContain("bzhbg", Cad.History.ToString());
            Assert.Null(CmdMgr.CurCmd);
            // A stray point after both cancels must draw nothing, so no command may still be
            // waiting for input.
            Cad.Type("0,0");
            Assert.Empty(Cad.Figures());
        }
    }
}
