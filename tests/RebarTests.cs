/*
 * Exercises the rebar commands and the DotRebarRow class. Bar puts a polyline on a named layer
 * straight into the document, and Points reads its vertices back. Find digs a control out of a
 * dialog so that Cad.FillModeless or Cad.AnswerDialog can set it before Cad.Type runs the command.
 * The checks compare rounded vertex lists, bulges, circle centres or the texts inside inserted
 * blocks. Several also check that CmdMgr.CurCmd is null afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui.Rebar;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.Tests
{
    /// <summary>
    /// The rebar commands; drawing units are 1:100 of the model, so a 150 mm hook is 1.5 long.
    /// </summary>
    public class RebarTests
    {
        /// <summary>
        /// A rebar polyline through the points (x0, y0, x1, y1, ...) on the layer.
        /// </summary>
        private static vdPolyline Bar(string strLayer, params double[] xy)
        {
            // Each pair of values becomes one row with z left at 0. An odd count drops the last
            // value through integer division.
            double[,] vertices = new double[xy.Length / 2, 3];
            for (int i = 0; i < xy.Length / 2; i++)
            {
                vertices[i, 0] = xy[2 * i];
                vertices[i, 1] = xy[2 * i + 1];
            }
            Cad.VDraw.ActiveDocument.Layers.Add(strLayer);
            vdPolyline bar = Cad.VDraw.ActiveDocument.Entities.AddPolyLine(vertices);
            bar.LayerName = strLayer;
            return bar;
        }

        /// <summary>
        /// The vertices as x0, y0, x1, y1, ... rounded to 4 places.
        /// </summary>
        private static double[] Points(vdPolyline bar)
        {
            double[,] vertices = (double[,])bar.VertexList;
            double[] xy = new double[2 * vertices.GetLength(0)];
            for (int i = 0; i < vertices.GetLength(0); i++)
            {
                // Adding 0 turns a rounded -0 into +0.
                xy[2 * i] = Math.Round(vertices[i, 0], 4) + 0;
                xy[2 * i + 1] = Math.Round(vertices[i, 1], 4) + 0;
            }
            return xy;
        }

        private static T Find<T>(Control parent) where T : Control
        {
            // The search is depth-first in Controls order: a control is tested itself before its
            // children, and the first match wins. It returns null when no control of type T
            // exists.
            foreach (Control control in parent.Controls)
            {
                T found = control as T ?? Find<T>(control);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [Fact]
        public void RebarDrawSetsUpTheRebarLayerTakesTwoPointsAndDrawsNothing()
        {
            Cad.NewDrawing();
            // GJ takes the two points and ends without adding figures. The history must end with
            // the input lines, the command name in lower case.
            Cad.Type("GJ", "0,0", "10,0");
            Assert.Empty(Cad.Figures());
            Assert.NotNull(Cad.VDraw.ActiveDocument.Layers.FindName("钢筋线"));
            Assert.Equal("0", (string)Cad.VDraw.ActiveDocument.ActiveLayer);
            Assert.EndsWith("gj\n0,0\n10,0\n", Cad.History.ToString());
        }

        [Fact]
        public void RebarArrayDrawsABarEverySpacingTowardsTheSidePointWithHooksUp()
        {
            Cad.NewDrawing();
            // The first combo box in the dialog is set to index 2 before the command runs. The
            // bars below come out 2 units apart.
            Cad.FillModeless<RebarArrayDlg>(delegate(RebarArrayDlg dialog) { Find<ComboBox>(dialog).SelectedIndex = 2; });
            Cad.Type("HZGJ", "0,0", "10,0", "0,5");
            List<vdPolyline> bars = Cad.Figures<vdPolyline>();
            Assert.Equal(3, bars.Count);
            for (int i = 0; i < 3; i++)
            {
                double y = 2 * i;
                // For y 0 the bar runs 1.5,1.2 to 0,1.2, down to 0,0, along to 10,0, up to 10,1.2
                // and in to 8.5,1.2. That gives legs of 1.5 at both ends.
                Assert.Equal(new double[] { 1.5, y + 1.2, 0, y + 1.2, 0, y, 10, y, 10, y + 1.2, 8.5, y + 1.2 }, Points(bars[i]));
                // Bulge is the tangent of a quarter of the arc's angle, and tan 45° is 1. So the
                // two 1.2 long end segments are half circles.
                Assert.Equal(new double[] { 0, 1, 0, 1, 0, 0 }, Array.ConvertAll((double[])bars[i].BulgeList, delegate(double b) { return Math.Round(b, 6); }));
                Assert.Equal("钢筋线", bars[i].LayerName);
            }
        }

        [Fact]
        public void DotRebarPlacesAFilledDotAtEachPick()
        {
            Cad.NewDrawing();
            // Each pick places one dot, and the empty entry ends the command.
            Cad.Type("HDGJ", "0,0", "3,0", "");
            List<vdCircle> dots = Cad.Figures<vdCircle>();
            Assert.Equal(2, dots.Count);
            Assert.Equal(3, ((double[])dots[1].CenterPoint)[0]);
            // The checks use the second dot, whose centre is the pick 3,0.
            Assert.Equal(0.6, dots[1].Radius, 6);
            Assert.Equal(VdConstFill.VD_FILL_REGULAR, dots[1].FillMode);
            Assert.Equal("钢筋线", dots[1].LayerName);
        }

        [Fact]
        public void DotRebarRowSplitsAFreeSegmentIntoTheDialogCount()
        {
            Cad.NewDrawing();
            // Checking the first check box in the dialog makes HDGJ place rows of dots.
            Cad.FillModeless<DotRebarDlg>(delegate(DotRebarDlg dialog) { Find<CheckBox>(dialog).Checked = true; });
            // The segment from 0,0 to 8,0, given after the second 0,0 entry, comes out as five
            // dots 2 apart, at x 0, 2, 4, 6 and 8.
            Cad.Type("HDGJ", "0,0", "0,0", "8,0");
            List<vdCircle> dots = Cad.Figures<vdCircle>();
            Assert.Equal(5, dots.Count);
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal(2 * i, ((double[])dots[i].CenterPoint)[0], 6);
            }
        }

        [Fact]
        public void DotRebarRowAlongALineIsSpacedAndSitsAgainstItOnThePickedSide()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 0, 0 }, new double[] { 10, 0, 0 });
            Cad.FillModeless<DotRebarDlg>(delegate(DotRebarDlg dialog)
            {
                Find<CheckBox>(dialog).Checked = true;
                Find<ComboBox>(dialog).SelectedIndex = 1;
            });
            // 1,0 finds the line, and the row starts at x 1. With spacing 2 it stops at x 7, since
            // x 9 would pass the end at 8. The side point 5,-3 puts each dot below the line at y
            // -0.6, one radius off.
            Cad.Type("HDGJ", "1,0", "1,0", "8,0.5", "5,-3");
            List<vdCircle> dots = Cad.Figures<vdCircle>();
            Assert.Equal(new double[] { 1, -0.6, 3, -0.6, 5, -0.6, 7, -0.6 }, new double[] {
                ((double[])dots[0].CenterPoint)[0], ((double[])dots[0].CenterPoint)[1], ((double[])dots[1].CenterPoint)[0], ((double[])dots[1].CenterPoint)[1],
                ((double[])dots[2].CenterPoint)[0], ((double[])dots[2].CenterPoint)[1], ((double[])dots[3].CenterPoint)[0], ((double[])dots[3].CenterPoint)[1] });
        }

        [Fact]
        public void DotRebarRowWithASpacingOfNoughtPlacesNothing()
        {
            Cad.NewDrawing();
            Cad.FillModeless<DotRebarDlg>(delegate(DotRebarDlg dialog)
            {
                Find<CheckBox>(dialog).Checked = true;
                Find<ComboBox>(dialog).SelectedIndex = 1;
                // Cad.Field reaches the text box by its field name. A spacing of 0 must end the
                // command without placing any dot.
                Cad.Field<TextBox>(dialog, "textBoxDotDis").Text = "0";
            });
            Cad.Type("HDGJ", "0,0", "0,0", "8,0");
            Assert.Empty(Cad.Figures());
            Assert.Null(BELSAZO.CAD.Gui.CmdMgr.CurCmd);
        }

        [Fact]
        public void FreehandRebarIsDrawnAlongTheTypedPointsAndArc()
        {
            Cad.NewDrawing();
            // a switches to arc input for 10,6 and 13,3, and l switches back to lines for 0,6. The
            // bar must hold four vertices on 钢筋线, and the command must have ended.
            Cad.Type("TSHHJ", "0,0", "10,0", "a", "10,6", "13,3", "l", "0,6", "");
            vdPolyline bar = (vdPolyline)Assert.Single(Cad.Figures());
            Assert.Equal("钢筋线", bar.LayerName);
            Assert.Equal(4, bar.GetNumVerticies());
            Assert.Null(BELSAZO.CAD.Gui.CmdMgr.CurCmd);
        }

        [Fact]
        public void FreehandRebarArcByCentreIsAddedAndInputGoesOn()
        {
            Cad.NewDrawing();
            // With c, 10,5 is the centre and 15,5 the end of a quarter circle of radius 5 from
            // 10,0. Its bulge on the segment from 10,0 is tan(90°/4) = tan 22.5° ≈ 0.414214.
            Cad.Type("TSHHJ", "0,0", "10,0", "a", "c", "10,5", "15,5", "l", "15,10", "");
            vdPolyline bar = (vdPolyline)Assert.Single(Cad.Figures());
            Assert.Equal(new double[] { 0, 0, 10, 0, 15, 5, 15, 10 }, Points(bar));
            Assert.Equal(new double[] { 0, 0.414214, 0, 0 }, Array.ConvertAll((double[])bar.BulgeList, delegate(double b) { return Math.Round(b, 6); }));
        }

        [Fact]
        public void VerticalHookGoesOnTheNearerEndAndTurnsToTheDirectionPoint()
        {
            Cad.NewDrawing();
            vdPolyline bar = Bar("钢筋线", 0, 0, 10, 0);
            // The pick 1,0 is nearer the end 0,0, so the hook goes there. The direction point 0,-1
            // turns it down, adding 0,-1.5 for a length of 1.5.
            Cad.Type("GJJZHG", "1,0", "0,-1");
            Assert.Equal(new double[] { 0, -1.5, 0, 0, 10, 0 }, Points(bar));
        }

        [Fact]
        public void InclinedHookGoesOnAtFortyFiveDegreesBackAlongTheBar()
        {
            Cad.NewDrawing();
            vdPolyline bar = Bar("钢筋线", 0, 0, 10, 0);
            // The pick 9,0 is nearer the end 10,0. A 1.5 leg at 45° back along the bar reaches x
            // 10 - 1.5·cos45° = 8.9393 and y -1.0607.
            Cad.Type("GJJXG", "9,0", "");
            Assert.Equal(new double[] { 0, 0, 10, 0, 8.9393, -1.0607 }, Points(bar));
        }

        [Fact]
        public void CircleHookIsAHalfCircleWithALegBackAlongTheBar()
        {
            Cad.NewDrawing();
            vdPolyline bar = Bar("钢筋线", 0, 0, 10, 0);
            Cad.Type("GJJYG", "9,0", "");
            // The half circle from 10,0 to 10,-1.2 carries bulge -1, turning the opposite way to
            // bulge 1. A 1.2 leg then goes back to 8.8,-1.2.
            Assert.Equal(new double[] { 0, 0, 10, 0, 10, -1.2, 8.8, -1.2 }, Points(bar));
            Assert.Equal(new double[] { 0, -1, 0, 0 }, (double[])bar.BulgeList);
        }

        [Fact]
        public void AnEndWithAHookTakesNoSecondOne()
        {
            Cad.NewDrawing();
            vdPolyline bar = Bar("钢筋线", 0, 1.5, 0, 0, 10, 0);
            // The end 0,0 nearest the pick already has the leg from 0,1.5, so the points stay as
            // they were.
            Cad.Type("GJJYG", "1,0", "");
            Assert.Equal(new double[] { 0, 1.5, 0, 0, 10, 0 }, Points(bar));
        }

        [Fact]
        public void HookToolsLeaveAPolylineOffTheRebarLayerAlone()
        {
            Cad.NewDrawing();
            vdPolyline line = Bar("0", 0, 0, 10, 0);
            // On layer 0, the picked polyline keeps its two points.
            Cad.Type("GJJZHG", "1,0", "");
            Assert.Equal(new double[] { 0, 0, 10, 0 }, Points(line));
        }

        [Fact]
        public void DelHookTakesOffTheHalfCircleHookThenTheStraightHookNearestThePicks()
        {
            Cad.NewDrawing();
            vdPolyline bar = Bar("钢筋线", 0, 1.5, 0, 0, 10, 0, 10, -1.2, 8.8, -1.2);
            // Segment 2, from 10,0 to 10,-1.2, is made a half circle so the bar has the shape
            // GJJYG draws.
            bar.SetBulge(2, -1);
            // The pick 9,0 removes the end hook, its two vertices and its bulge. The pick 1,0 then
            // removes the straight leg to 0,1.5 at the other end.
            Cad.Type("SHWG", "9,0");
            Assert.Equal(new double[] { 0, 1.5, 0, 0, 10, 0 }, Points(bar));
            Assert.Equal(new double[] { 0, 0, 0 }, (double[])bar.BulgeList);
            Cad.Type("SHWG", "1,0");
            Assert.Equal(new double[] { 0, 0, 10, 0 }, Points(bar));
        }

        [Fact]
        public void RebarNumbersKeepTheirOwnNumbers()
        {
            Cad.NewDrawing();
            Bar("钢筋线", 0, 0, 10, 0);
            Bar("钢筋线", 0, 5, 10, 5);
            // A dialog answer is set up before each GJBH run.
            Cad.AnswerDialog<RebarLabelDlg>(delegate { });
            // 3 is the number, 5,0 picks the lower bar and 5,-3 places the label. The second run
            // labels the upper bar 4 at 5,8.
            Cad.Type("GJBH", "3", "5,0", "5,-3");
            Cad.AnswerDialog<RebarLabelDlg>(delegate { });
            Cad.Type("GJBH", "4", "5,5", "5,8");
            List<vdInsert> numbers = Cad.Figures<vdInsert>();
            Assert.Equal(2, numbers.Count);
            Assert.Equal(new double[] { 5, 8 }, Cad.XY(numbers[1].InsertionPoint));
            Assert.Equal("一般尺寸标注", numbers[0].LayerName);
            string[] texts = new string[2];
            for (int i = 0; i < 2; i++)
            {
                // Each insert's block is searched for its text, which must hold that insert's own
                // number.
                foreach (vdFigure figure in Cad.VDraw.ActiveDocument.Blocks.FindName(numbers[i].BlockName))
                {
                    if (figure is vdText)
                    {
                        texts[i] = ((vdText)figure).TextString;
                    }
                }
            }
            Assert.Equal(new string[] { "3", "4" }, texts);
        }

        [Fact]
        public void RebarNumberEndsWhenTheFigureIsNotRebar()
        {
            Cad.NewDrawing();
            Bar("0", 0, 0, 10, 0);
            Cad.AnswerDialog<RebarLabelDlg>(delegate { });
            // The pick 5,0 finds a polyline on layer 0, so no number block is inserted.
            Cad.Type("GJBH", "3", "5,0");
            Assert.Empty(Cad.Figures<vdInsert>());
        }

        [Fact]
        public void RebarNumberTurnsWithTheBar()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Layers.Add("钢筋线");
            Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 0, 0 }, new double[] { 20 * Math.Sqrt(3), 20, 0 }).LayerName = "钢筋线";
            Cad.AnswerDialog<RebarLabelDlg>(delegate { });
            // The bar rises 20 over 20√3, an angle of atan(1/√3) = 30° = π/6. The pick 17.3205,10
            // is its midpoint, since 10√3 ≈ 17.3205.
            Cad.Type("GJBH", "3", "17.3205,10", "5,-3");
            Assert.Equal(Math.PI / 6, Assert.Single(Cad.Figures<vdInsert>()).Rotation, 6);
        }

        [Fact]
        public void RebarLabelInsertsTheNumberAndGradeText()
        {
            Cad.NewDrawing();
            // 3 is the number, 2D20 the grade text and 10,10 the insertion point. The block must
            // store the grade as the string checked below, not as it was typed.
            Cad.Type("GJBZH", "3", "2D20", "10,10");
            vdInsert label = Assert.Single(Cad.Figures<vdInsert>());
            Assert.Equal(new double[] { 10, 10 }, Cad.XY(label.InsertionPoint));
            List<string> texts = new List<string>();
            foreach (vdFigure figure in Cad.VDraw.ActiveDocument.Blocks.FindName(label.BlockName))
            {
                texts.Add(figure is vdText ? ((vdText)figure).TextString : figure.GetType().Name);
            }
            // Block contents are listed in order: the circle by its type name, then the two texts.
            Assert.Equal(new string[] { "vdCircle", "3", "2%%13120" }, texts);
        }

        [Fact]
        public void RebarLabelCancelledAtTheNumberAddsNothing()
        {
            Cad.NewDrawing();
            // An empty entry at the first prompt must end the command.
            Cad.Type("GJBZH", "");
            Assert.Empty(Cad.Figures());
            Assert.Null(BELSAZO.CAD.Gui.CmdMgr.CurCmd);
        }

        [Fact]
        public void RebarRangeRefusesAFigureOffTheRebarLayerThenDimensionsAcrossTheBar()
        {
            Cad.NewDrawing();
            Bar("钢筋线", 0, 0, 10, 0);
            Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 10, 0 }, new double[] { 10, 10, 0 });
            // 5,-2 and 5,4 lie 6 apart on an upright line, which gives the dimension length and
            // the angle π/2. 3,10 picks the plain line and is refused with the message below, then
            // 3,0 picks the bar. The circle sits at 8,0 on the bar, 1 below the last point 8,1.
            Cad.Type("GJFW", "5,-2", "5,4", "3,10", "3,0", "8,1");
            Assert.Contains("所选图元不在\"钢筋线\"层，请从新选取！", Cad.History.ToString());
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(6, dim.DimLength, 6);
            Assert.Equal(Math.PI / 2, dim.Rotation, 6);
            Assert.Equal("钢筋线", dim.LayerName);
            vdCircle circle = Assert.Single(Cad.Figures<vdCircle>());
            Assert.Equal(new double[] { 8, 0 }, Cad.XY(circle.CenterPoint));
            Assert.Equal(1, circle.Radius, 6);
        }

        [Fact]
        public void DotRebarRowFillsFromBothEndsTowardsTheMiddleAndRefusesOneBarTooMany()
        {
            // Over the 300 units from 0,0, four bars fill inward from both ends: 0 and 300 first,
            // then 100 and 200, leaving three gaps of 100. The row is then full, so one more bar
            // must throw.
            DotRebarRow row = new DotRebarRow(new Point2D(0, 0), new Point2D(300, 0), 50, 4);
            row.AddRebar(20, 4, 1, 0);
            double[] xs = new double[4];
            for (int i = 0; i < 4; i++)
            {
                xs[i] = row.RebarList[i].Site.x;
            }
            Assert.Equal(new double[] { 0, 300, 100, 200 }, xs);
            Assert.ThrowsAny<Exception>(delegate { row.AddRebar(20, 1, 1, 0); });
        }
    }
}
