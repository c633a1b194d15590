/*
 * Exercises the column commands against a small test drawing; every test builds a fresh drawing,
 * answers a column dialog in advance through Cad.AnswerDialog, types a command with its picked
 * points, and then checks the figures left on the 柱 or 0 layer. Most tests start from
 * GridWithColumns, which itself starts from Grid, so their coordinates assume two 5 x 5 columns
 * centred on (0,0) and (60,0). A pick at (2.5,1) therefore lands on the right edge of the column
 * at the origin.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui.Column;

namespace BELSAZO.Tests
{
    public class ColumnTests
    {
        /// <summary>
        /// A new drawing with axes at x = 0, 60 and y = 0, 60, drawn with Line on the axis layer.
        /// </summary>
        private static void Grid()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Layers.Add("轴线");
            Cad.VDraw.ActiveDocument.ActiveLayer = "轴线";
            Cad.Type("Line", "-20,0", "80,0", "");
            Cad.Type("Line", "-20,60", "80,60", "");
            Cad.Type("Line", "0,-20", "0,80", "");
            Cad.Type("Line", "60,-20", "60,80", "");
            // Switching back to layer 0 keeps later entities off the 轴线 layer, so the axis-line
            // count checked after a delete stays at four.
            Cad.VDraw.ActiveDocument.ActiveLayer = "0";
        }

        /// <summary>
        /// The grid with a 500 x 500 column (5 x 5 at 1:100) at the crossings (0,0) and (60,0).
        /// </summary>
        private static void GridWithColumns()
        {
            Grid();
            // The empty handler accepts the dialog's defaults, which give the 500 x 500 column.
            Cad.AnswerDialog<AddRectColDlg>(dlg => { });
            Cad.Type("CHFZH", "0,0", "60,0");
        }

        private static double[] Box(vdFigure figure)
        {
            // The box is read as min x, min y, max x, max y, as the asserts here and in the
            // rectangle tests use it.
            return (double[])figure.GetBoundingBox();
        }

        [Fact]
        public void RectColumnsAtTheAxisCrossingsInAWindowWithTheirOffsets()
        {
            Grid();
            // An offset of 100 and -200 at 1:100 moves each column by +1 and -2, so the column at
            // (0,0) spans -2.5+1 to 2.5+1 in x and -2.5-2 to 2.5-2 in y.
            Cad.AnswerDialog<AddRectColDlg>(dlg => { Cad.Field<ComboBox>(dlg, "comboBoxPlacement").SelectedIndex = 1; Cad.Field<TextBox>(dlg, "textBoxHorOffset").Text = "100"; Cad.Field<TextBox>(dlg, "textBoxVerOffset").Text = "-200"; });
            // This window holds the crossings (0,0) and (60,0) but not (0,60) or (60,60), so
            // exactly two columns are expected.
            Cad.Type("CHFZH", "-5,-5", "65,5");
            List<vdPolyline> columns = Cad.Figures<vdPolyline>("柱");
            Assert.Equal(2, columns.Count);
            Assert.Equal(new double[] { -1.5, -4.5, 3.5, 0.5 }, new double[] { Box(columns[0])[0], Box(columns[0])[1], Box(columns[0])[2], Box(columns[0])[3] });
            // For the second column, 60 - 2.5 + 1 gives 58.5.
            Assert.Equal(58.5, Box(columns[1])[0], 6);
        }

        [Fact]
        public void CircleColumnWithAWallGetsItsInnerCircle()
        {
            Grid();
            // A wall of 50 at 1:100 is 0.5 drawing units, so the inner circle's radius is 2.5 -
            // 0.5 = 2.0.
            Cad.AnswerDialog<AddCircleColDlg>(dlg => Cad.Field<TextBox>(dlg, "textBoxThick").Text = "50");
            Cad.Type("CHYZH", "60,60");
            List<vdCircle> columns = Cad.Figures<vdCircle>("柱");
            // Both the outer and the inner circle land on the 柱 layer, outer first.
            Assert.Equal(2, columns.Count);
            Assert.Equal(2.5, columns[0].Radius, 6);
            Assert.Equal(2.0, columns[1].Radius, 6);
            Assert.Equal(new double[] { 60, 60, 0 }, (double[])columns[1].CenterPoint);
        }

        [Fact]
        public void CentralLabelPutsTheLinesAndALeaderAtTheColumn()
        {
            GridWithColumns();
            Cad.AnswerDialog<ColumnCentraLabelDlg>(dlg => { });
            // The first point (2,2) lies inside the column at the origin and becomes the start of
            // the leader.
            Cad.Type("ZHJZHB", "2,2", "10,10");
            List<vdText> texts = Cad.Figures<vdText>();
            Assert.Equal(new string[] { "KZ1", "500x500", "12%%13120", "%%1308@100/200" }, texts.ConvertAll(t => t.TextString).ToArray());
            Assert.Equal(new double[] { 10, 22 }, Cad.XY(texts[0].InsertionPoint));
            // The leader is looked for on layer 0, the layer Grid leaves active.
            vdLine leader = Cad.Figures<vdLine>("0")[0];
            Assert.Equal(new double[] { 2, 2, 0 }, (double[])leader.StartPoint);
        }

        [Fact]
        public void OriginalLabelTurnsWithThePickedColumnEdge()
        {
            GridWithColumns();
            Cad.AnswerDialog<ColumnOrgLabelDlg>(dlg => { });
            // The pick (2.5,1) lies on the column's vertical right edge, so the label is expected
            // to turn by π/2.
            Cad.Type("ZHYWB", "2.5,1", "10,0");
            vdText text = Assert.Single(Cad.Figures<vdText>());
            Assert.Equal("KZ1", text.TextString);
            Assert.Equal(System.Math.PI / 2, text.Rotation, 6);
        }

        [Fact]
        public void MultiLabelLabelsEveryColumnInTheWindow()
        {
            GridWithColumns();
            Cad.AnswerDialog<MultiColumnLabelDlg>(dlg => { });
            // The window encloses both columns; the four lines on layer 0 are the label lines for
            // those two columns.
            Cad.Type("DZHBZH", "-10,-10", "70,10");
            Assert.Equal(2, Cad.Figures<vdText>().Count);
            Assert.Equal(4, Cad.Figures<vdLine>("0").Count);
        }

        [Fact]
        public void DimensionOfAColumnToItsAxes()
        {
            GridWithColumns();
            Cad.Type("BZHCHC", "2.5,1");
            List<vdDimension> dims = Cad.Figures<vdDimension>();
            Assert.Equal(4, dims.Count);
            // Each of the four dimensions reads 250, the 2.5 units from an axis to a side of the
            // column, in millimetres.
            Assert.All(dims, d => Assert.Equal("250", d.dimText));
            // The first dimension starts on the axis x = 0 at the column's bottom edge, y = -2.5.
            Assert.Equal(new double[] { 0, -2.5, 0 }, (double[])dims[0].DefPoint1);
        }

        [Fact]
        public void DimensionOfAColumnOffTheAxesGivesItsSidesInMillimetres()
        {
            Grid();
            Cad.AnswerDialog<AddRectColDlg>(dlg => { });
            // (30,30) lies between the axes, so the column touches none of them and the dimensions
            // give its full 500 sides instead.
            Cad.Type("CHFZH", "30,30");
            Cad.Type("BZHCHC", "32.5,30");
            List<vdDimension> dims = Cad.Figures<vdDimension>();
            Assert.Equal(2, dims.Count);
            Assert.All(dims, d => Assert.Equal("500", d.dimText));
        }

        [Fact]
        public void DimensionOfAColumnBetweenTwoParallelAxesGivesItsSides()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Layers.Add("轴线");
            Cad.VDraw.ActiveDocument.ActiveLayer = "轴线";
            // Two parallel vertical axes at x = -2 and 2 pass through a circle of radius 2.5, so
            // the circle reaches past both of them.
            Cad.Type("Line", "-2,-20", "-2,20", "");
            Cad.Type("Line", "2,-20", "2,20", "");
            Cad.VDraw.ActiveDocument.Layers.Add("柱");
            Cad.VDraw.ActiveDocument.ActiveLayer = "柱";
            // The circle is added straight onto the 柱 layer, without a column command.
            Cad.VDraw.ActiveDocument.Entities.AddCircle(new double[] { 0, 0, 0 }, 2.5);
            Cad.Type("BZHCHC", "0,2.5");
            List<vdDimension> dims = Cad.Figures<vdDimension>();
            Assert.Equal(2, dims.Count);
            Assert.All(dims, d => Assert.Equal("500", d.dimText));
        }

        [Fact]
        public void MagnifyScalesTheColumnWithItsDimensions()
        {
            GridWithColumns();
            Cad.Type("BZHCHC", "2.5,1");
            // Afterwards the column's half-width and its dimensions are both five times larger:
            // 2.5 becomes 12.5 and 250 becomes 1250.
            Cad.Type("ZHFD", "2.5,1", "100", "20");
            Assert.Equal(-12.5, Box(Cad.Figures<vdPolyline>("柱")[0])[0], 6);
            Assert.All(Cad.Figures<vdDimension>(), d => Assert.Equal("1250", d.dimText));
            Assert.Equal(12.5, Cad.Figures<vdDimension>()[0].DimLength, 6);
        }

        [Fact]
        public void SwitchTurnsAColumnDottedAndBack()
        {
            GridWithColumns();
            // The empty answer ends the selection; running the same command a second time turns
            // the column back to solid.
            Cad.Type("XSHBH", "2.5,1", "");
            Assert.Equal(VdConstPen.vdpsDot, Cad.Figures<vdPolyline>("柱")[0].PenStyle);
            Cad.Type("XSHBH", "2.5,1", "");
            Assert.Equal(VdConstPen.vdpsSolid, Cad.Figures<vdPolyline>("柱")[0].PenStyle);
        }

        [Fact]
        public void MoveColumnMovesTheColumn()
        {
            GridWithColumns();
            // Moving from base (0,0) to (10,20) shifts the left edge from -2.5 to 7.5.
            Cad.Type("YDZHZ", "2.5,1", "", "0,0", "10,20");
            Assert.Equal(7.5, Box(Cad.Figures<vdPolyline>("柱")[0])[0], 6);
        }

        [Fact]
        public void DeleteColumnDeletesOnlyColumns()
        {
            GridWithColumns();
            // (0,30) lies on the axis x = 0, so the command sees a line there too; only the column
            // at (60,0) and all four axis lines are expected to remain.
            Cad.Type("SHCHZHZ", "2.5,1", "0,30", "");
            Assert.Single(Cad.Figures<vdPolyline>("柱"));
            Assert.Equal(4, Cad.Figures<vdLine>("轴线").Count);
        }

        [Fact]
        public void HollowAndInfillColumn()
        {
            GridWithColumns();
            Cad.Type("ZHTSH", "2.5,1", "");
            // ZHTSH is checked only for leaving some fill mode other than no fill, while ZHKX must
            // set it back to none.
            Assert.NotEqual(VdConstFill.vdcNoFill, Cad.Figures<vdPolyline>("柱")[0].FillMode);
            Cad.Type("ZHKX", "2.5,1", "");
            Assert.Equal(VdConstFill.vdcNoFill, Cad.Figures<vdPolyline>("柱")[0].FillMode);
        }
    }
}
