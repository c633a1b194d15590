/*
 * Exercises the wall commands and the static WallOperate helpers through the shared Cad helper.
 * Most tests build a drawing from a rectangular or arc grid, axes added by hand on 轴线, or walls
 * typed with HZHXQ. They then run one command and compare the borders on 墙, which Cad.Lines writes
 * as "x1,y1 x2,y2" strings, with expected coordinates. The last three tests call WallOperate
 * directly on lines added to the document, with no command running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Command;

namespace BELSAZO.Tests
{
    public class WallTests
    {
        /// <summary>
        /// The 4 x 3 grid of JXZHW at 0,0 (axes x = 0, 60, 120, 180 and y = 0, 45, 90) with
        /// 200-thick walls along all of it from ZHXBQ.
        /// </summary>
        private static void GridWalls()
        {
            Cad.NewDrawing();
            // Accepting the dialog unchanged gives the grid; the walls lie 1 drawing unit either
            // side of each axis.
            Cad.AnswerDialog<BELSAZO.CAD.Gui.Axis.AddRectAxisDlg>(delegate { });
            Cad.Type("JXZHW", "0,0");
            // The two corners frame the whole grid with a margin of 5, and an empty answer follows
            // them.
            Cad.Type("ZHXBQ", "-5,-5", "185,95", "");
        }

        private static vdLine Line(string strLayer, double x1, double y1, double x2, double y2)
        {
            // Lines go straight into the entities without a command, so a test can place borders
            // or axes on any layer.
            vdLine line = Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { x1, y1, 0 }, new double[] { x2, y2, 0 });
            line.LayerName = strLayer;
            return line;
        }

        private static vdLine WallAt(string strLine)
        {
            // Matches by the same string form that Cad.Lines produces; List.Find returns null when
            // no border matches.
            return Cad.Figures<vdLine>("墙").Find(line => Cad.LineText(line) == strLine);
        }

        [Fact]
        public void WallsAlongTheGridAreTwoThickAndJoinedAtTheCrossings()
        {
            GridWalls();
            List<string> walls = Cad.Lines("墙");
            Assert.Equal(28, walls.Count);
            // The outer borders run round the grid; inner faces stop at the crossing walls.
            Assert.Contains("-1,-1 181,-1", walls);
            Assert.Contains("-1,-1 -1,91", walls);
            // Inside the grid, a face runs only between the crossing walls. For example, it runs
            // from 61 to 119 between axes 60 and 120, less the half-width 1 at each end.
            Assert.Contains("61,1 119,1", walls);
            Assert.Contains("61,1 61,44", walls);
            Assert.Contains("59,46 59,89", walls);
            Assert.Contains("61,44 119,44", walls);
            Assert.Contains("61,46 119,46", walls);
        }

        [Fact]
        public void WallsAlongAnArcGridFollowItsArcs()
        {
            // The first grid runs across angle zero; in the second the radial axes meet the arcs
            // at their start points.
            foreach (string strStart in new[] { "-30", "25" })
            {
                Cad.NewDrawing();
                // The start angle is set in the dialog before YHZHW opens it.
                Cad.AnswerDialog<BELSAZO.CAD.Gui.Axis.AddArcAxisDlg>(dlg => Cad.Field<System.Windows.Forms.TextBox>(dlg, "textBoxStartAngle").Text = strStart);
                Cad.Type("YHZHW", "0,0");
                Cad.Type("ZHXBQ", "-200,-200", "200,200", "");
                List<vdArc> arcs = Cad.Figures<vdArc>("墙");
                Assert.Equal(18, arcs.Count);
                // No wall arc goes round the far side of the 60-degree grid.
                Assert.All(arcs, a => Assert.True((a.EndAngle - a.StartAngle + 4 * Math.PI) % (2 * Math.PI) < Math.PI / 2));
            }
        }

        [Fact]
        public void CrossingArcWallsOpenBothFacesAtEachOther()
        {
            Cad.NewDrawing();
            // Two half circles of radius 50, centred 70 apart: the first spans 0 to π, the second
            // π to 0, so they cross.
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 0, 0 }, 50, 0, Math.PI).LayerName = "轴线";
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 70, 0 }, 50, Math.PI, 0).LayerName = "轴线";
            Line("轴线", -60, 0, 60, 0);
            Line("轴线", -60, 70, 60, 70);
            Cad.Type("ZHXBQ", "-100,-100", "100,150", "");
            // Each face of the lower wall opens between the two faces of the upper one.
            List<string> lower = Cad.Figures<vdArc>("墙").FindAll(a => ((double[])a.CenterPoint)[1] == 0).ConvertAll(
                a => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:0.##} {2:0.##}", a.Radius, a.StartAngle * 180 / Math.PI, a.EndAngle * 180 / Math.PI));
            // Each lower face is cut into three arcs, leaving gaps near 44° and 135° where the
            // upper wall's faces pass through it.
            Assert.Equal(Cad.Sorted("51 -1.12 43.34", "51 45.58 134.42", "51 136.66 181.12", "49 1.17 43.25", "49 45.58 134.42", "49 136.75 178.83"), Cad.Sorted(lower.ToArray()));
        }

        [Fact]
        public void PolylineWallTakesAnArcAndMeetsItAtTheCorner()
        {
            Cad.NewDrawing();
            Cad.Type("HZHXQ", "0,0", "0,60", "a", "30,90", "0,120", "l", "-50,120");
            // The arc turns off the straight wall at a right angle: the inner border runs on to
            // the inner arc at y = dMeet (61.017) and the outer one stops at the outer arc at
            // y = dStop (59.016).
            double dMeet = 90 - Math.Sqrt(29 * 29 - 1);
            double dStop = 90 - Math.Sqrt(31 * 31 - 1);
            Assert.Equal(Cad.Sorted("-1,0 -1,61.017", "1,0 1,59.016", "-50,121 0,121", "-50,119 0,119"), Cad.Lines("墙"));
            List<vdArc> arcs = Cad.Figures<vdArc>();
            arcs.Sort((a, b) => a.Radius.CompareTo(b.Radius));
            Assert.Equal(new double[] { 29, 31 }, arcs.ConvertAll(a => a.Radius).ToArray());
            Assert.All(arcs, a => Assert.Equal("墙", a.LayerName));
            Assert.Equal(Math.Atan2(dMeet - 90, -1), arcs[0].StartAngle, 9);
            Assert.Equal(Math.Atan2(dStop - 90, 1), arcs[1].StartAngle, 9);
            // Both arcs end straight above the centre, where the 119 and 121 faces of the last
            // straight leg begin.
            Assert.All(arcs, a => Assert.Equal(Math.PI / 2, a.EndAngle, 9));
        }

        [Fact]
        public void CopyBorderTakesTheOtherBorderOfTheWallAlong()
        {
            GridWalls();
            // Moving by 0,-20 copies the clicked border 1,1 59,1 and also its partner -1,-1
            // 181,-1, so the count grows from 28 to 30.
            Cad.Type("FZHQX", "30,1", "", "0,0", "0,-20");
            List<string> walls = Cad.Lines("墙");
            Assert.Equal(30, walls.Count);
            Assert.Contains("1,-19 59,-19", walls);
            Assert.Contains("-1,-21 181,-21", walls);
        }

        [Fact]
        public void PolylineWallCentreArcEndsAtThePickedDirection()
        {
            Cad.NewDrawing();
            Cad.TypeThenClick("0,0", "HZHXQ", "50,50", "a", "c", "50,0");
            List<vdArc> arcs = Cad.Figures<vdArc>("墙");
            Assert.Equal(2, arcs.Count);
            // Both arc faces end at angle π.
            Assert.All(arcs, arc => Assert.Equal(Math.PI, arc.EndAngle, 6));
        }

        [Fact]
        public void JoinBorderRefusesAnAxisThenMeetsTwoBordersAtTheirCrossing()
        {
            Cad.NewDrawing();
            Cad.Type("HZHXQ", "0,0", "100,0");
            Cad.Type("HZHXQ", "120,20", "120,100");
            Cad.Type("DGZHW", "0,50", "100,50");
            // The click at 50,50 lands on the DGZHW axis and is refused. The next two clicks pick
            // the upper face of the first wall and the left face of the second.
            Cad.Type("LJQX", "50,50", "50,1", "119,60");
            Assert.Contains(Cad.Text("${res:CMD.Prompt.CmdWallJoinBorder.invalid entity,re-select}"), Cad.History.ToString());
            // The joined faces now meet at 119,1; the other faces keep their ends.
            Assert.Equal(Cad.Sorted("0,1 119,1", "0,-1 100,-1", "119,1 119,100", "121,20 121,100"), Cad.Lines("墙"));
        }

        [Fact]
        public void ModifyWidthWidensTheClickedWallAndRejoinsItsCrossings()
        {
            GridWalls();
            // The width 400 sets the faces 2 either side of axis 60, at 58 and 62, and the
            // crossing faces are trimmed to them. The segment above y 45 keeps its face at 59.
            Cad.TypeThenClick("59,20", "GBQK", "400");
            List<string> walls = Cad.Lines("墙");
            Assert.Contains("58,1 58,44", walls);
            Assert.Contains("62,1 62,44", walls);
            Assert.Contains("1,1 58,1", walls);
            Assert.Contains("62,1 119,1", walls);
            Assert.Contains("59,46 59,89", walls);
        }

        [Fact]
        public void OffsetBorderMovesThePickedBorder()
        {
            GridWalls();
            Cad.Type("QXPY", "30,1", "", "0,0", "0,5");
            List<string> walls = Cad.Lines("墙");
            // The border at y 1 moves by 0,5 to y 6, and no copy stays at the old place.
            Assert.Contains("1,6 59,6", walls);
            Assert.DoesNotContain("1,1 59,1", walls);
        }

        [Fact]
        public void ClearSuperposeRemovesAWallDrawnTwice()
        {
            Cad.NewDrawing();
            Cad.Type("HZHXQ", "0,0", "100,0");
            Cad.Type("HZHXQ", "0,0", "100,0");
            Cad.Type("XCHQX");
            // Of the two identical walls, only one pair of faces is left.
            Assert.Equal(Cad.Sorted("0,1 100,1", "0,-1 100,-1"), Cad.Lines("墙"));
        }

        [Fact]
        public void OverstrikingMakesABorderBoldAndCancelMakesItPlain()
        {
            GridWalls();
            Cad.Type("QXJC", "30,0", "30,1", "");
            // Only the clicked border gets weight 50; every other figure stays at zero or below.
            Assert.Equal(50, (int)WallAt("1,1 59,1").LineWeight);
            Assert.Single(Array.FindAll(Cad.Figures(), f => (int)f.LineWeight > 0));
            Cad.Type("QUXJC", "30,1", "");
            // Cancelling sets the weight back to -1.
            Assert.Equal((VdConstLineWeight)(-1), WallAt("1,1 59,1").LineWeight);
        }

        [Fact]
        public void WallWidthsComeMostCommonFirst()
        {
            Cad.NewDrawing();
            ArrayList borders = new ArrayList();
            borders.Add(Line("墙", 0, 0, 100, 0));
            borders.Add(Line("墙", 0, 4, 100, 4));
            borders.Add(Line("墙", 0, 100, 100, 100));
            borders.Add(Line("墙", 0, 102, 100, 102));
            borders.Add(Line("墙", 0, 200, 100, 200));
            borders.Add(Line("墙", 0, 202, 100, 202));
            // Each border counts its nearest later parallel: 4, 96, 2, 98, 2.
            Assert.Equal(new ArrayList { 2.0, 4.0, 96.0, 98.0 }, WallOperate.SearchWallWidth(borders));
        }

        [Fact]
        public void OtherBorderIsTheOverlappingParallelAtTheWallWidth()
        {
            Cad.NewDrawing();
            vdLine border = Line("墙", 0, 1, 100, 1);
            vdLine other = Line("墙", 0, -1, 100, -1);
            ArrayList candidates = new ArrayList
            {
                Line("墙", 50, -5, 50, 5), Line("墙", 0, 0.5, 100, 0.5), other, Line("墙", 200, -1, 300, -1)
            };
            // Of the candidates, the first crosses the border, the second lies 0.5 away, and the
            // last lies 2 away but does not overlap. Only the third qualifies.
            Assert.Same(other, WallOperate.FindOptimalOtherWallBorder(border, 2.0, candidates));
            // The same shape on 轴线 yields no partner.
            Assert.Null(WallOperate.FindOptimalOtherWallBorder(Line("轴线", 0, 1, 100, 1), 2.0, candidates));
        }

        [Fact]
        public void ParallelBordersGiveTheirSpacingAndOverlapAndCrossingOnesNothing()
        {
            Cad.NewDrawing();
            // The lines lie 2 apart and overlap from x 4 to 10, giving spacing 2 and overlap 6.
            double[] relation = WallOperate.RelationOfParallels(Line("墙", 0, 0, 10, 0), Line("墙", 4, 2, 20, 2));
            Assert.Equal(2, relation[0], 9);
            Assert.Equal(6, relation[1], 9);
            // Lines that are not parallel give zeros for both values.
            Assert.Equal(new double[] { 0, 0 }, WallOperate.RelationOfParallels(Line("墙", 0, 0, 10, 0), Line("墙", 5, -5, 5, 5)));
        }
    }
}
