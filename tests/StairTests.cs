/*
 * Runs the stair commands with the dialog filled by Fill and checks the one block insert each
 * command pastes. Pasted reads that insert and its block's figures. Layers reduces the figures to
 * their sorted distinct layer names. The checks then compare layer sets, dimension text and where
 * the title and scale texts sit.
 */
using System.Collections.Generic;
using System.Linq;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui;

namespace BELSAZO.Tests
{
    public class StairTests
    {
        /// <summary>
        /// A 1800-high flight of 12 risers of 150 on treads of 250, drawn at 1:30.
        /// </summary>
        private static void Fill(AbstractStairDlg dlg)
        {
            dlg.textBox_DrawingName.Text = "TB1";
            dlg.textBox_DrawingScale.Text = "30";
            // 12 risers of 150 make 1800, the height entered here as 1.800.
            dlg.textBox_Height.Text = "1.800";
            dlg.textBox_Ln.Text = "3000";
            dlg.textBox_L1.Text = "3000";
            dlg.textBox_b.Text = "250";
            dlg.textBox_h.Text = "150";
            dlg.textBox_n.Text = "12";
            dlg.uiComboBox_StairType.SelectedIndex = 0;
            dlg.uiCheckBox_Mirror.Checked = false;
        }

        /// <summary>
        /// The figures of the one block insert that the paste placed, with the insert.
        /// </summary>
        private static vdFigure[] Pasted(out vdInsert insert)
        {
            // Assert.Single fails unless the paste left exactly one entity, the insert.
            insert = (vdInsert)Assert.Single(Cad.Figures());
            return Cad.VDraw.ActiveDocument.Blocks.FindName(insert.BlockName).Cast<vdFigure>().ToArray();
        }

        private static string[] Layers(IEnumerable<vdFigure> figures)
        {
            return figures.Select(f => f.LayerName).Distinct().OrderBy(s => s).ToArray();
        }

        [Fact]
        public void SlabStairIsPastedWithItsLayersAtTheInsertionPoint()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<SlabStairDlg>(dlg => Fill(dlg));
            // The only point typed is the insertion point 1000,500.
            Cad.Type("BSHLT", "1000,500");
            vdInsert insert;
            vdFigure[] figures = Pasted(out insert);
            Assert.Equal(new double[] { 1000, 500 }, ((double[])insert.InsertionPoint).Take(2));
            Assert.Equal(new[] { "一般尺寸标注", "图名", "楼梯", "楼梯钢筋注写", "钢筋线" }.OrderBy(s => s), Layers(figures));
            // 12 risers give 11 treads, and 11 × 250 = 2750.
            Assert.Contains(figures.OfType<vdDimension>(), d => d.dimText == "11X250=2750");
            Assert.Contains(figures.OfType<vdText>(), t => t.TextString == "TB1" && t.LayerName == "图名");
        }

        [Fact]
        public void MirroredBeamStairPutsTheScaleLeftOfTheTitle()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<BeamStairDlg>(dlg => { Fill(dlg); dlg.uiCheckBox_Mirror.Checked = true; });
            Cad.Type("LSHLT", "0,0");
            vdInsert insert;
            vdFigure[] figures = Pasted(out insert);
            Assert.Equal(new[] { "一般尺寸标注", "剖断线", "图名", "楼梯", "楼梯钢筋注写", "钢筋线" }.OrderBy(s => s), Layers(figures));
            vdText[] texts = figures.OfType<vdText>().ToArray();
            // The test takes element 0 of the title's text box and element 3 of the scale's text
            // box as their left and right x.
            double dTitleLeft = ((double[])texts.First(t => t.TextString == "TB1").GetTextBox())[0];
            double dScaleRight = ((double[])texts.First(t => t.TextString == "1:30").GetTextBox())[3];
            Assert.True(dScaleRight < dTitleLeft);
        }

        [Fact]
        public void SizeThatIsNotANumberEndsTheCommandWithoutDrawing()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<SlabStairDlg>(dlg => { Fill(dlg); dlg.textBox_b.Text = "abc"; });
            // No insertion point is typed. The tread size abc must end the command without drawing
            // anything.
            Cad.Type("BSHLT");
            Assert.Empty(Cad.VDraw.ActiveDocument.Entities.Cast<vdFigure>());
            Assert.Null(CmdMgr.CurCmd);
        }
    }
}
