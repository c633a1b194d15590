/*
 * Checks the beam commands and the crossing helpers DisposeCrossing and BeamOperate on small
 * drawings. In these tests a 250 beam is 2.5 units wide, so its borders sit 1.25 either side of
 * its line, and a 500 column is 5 wide, so its faces sit 2.5 from its centre. Most tests type a
 * command with its answers through the Cad helper and compare the sorted lines on a layer. The
 * last few call the helpers directly with ArrayLists of figures added straight to layer 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui.beam;
using BELSAZO.CAD.Gui.Column;

namespace BELSAZO.Tests
{
    public class BeamTests
    {
        /// <summary>
        /// Draws a line with the Line command on the layer.
        /// </summary>
        private static void Line(string strLayer, string strStart, string strEnd)
        {
            Cad.VDraw.ActiveDocument.Layers.Add(strLayer);
            Cad.VDraw.ActiveDocument.ActiveLayer = strLayer;
            Cad.Type("Line", strStart, strEnd, "");
            // Restoring layer 0 keeps later commands and direct additions off the layer just used.
            Cad.VDraw.ActiveDocument.ActiveLayer = "0";
        }

        /// <summary>
        /// 500 x 500 columns placed with CHFZH at the points.
        /// </summary>
        private static void Columns(params string[] astrPoints)
        {
            // Leaving the dialog untouched gives faces 2.5 from each point, as the cut ends at 2.5
            // and 57.5 in the tests show.
            Cad.AnswerDialog<AddRectColDlg>(delegate { });
            Cad.Type("CHFZH", astrPoints);
        }

        /// <summary>
        /// A 250 beam along y = 0 from x = 0 to 60, its borders drawn on 梁.
        /// </summary>
        private static void Beam()
        {
            Line("梁", "0,1.25", "60,1.25");
            Line("梁", "0,-1.25", "60,-1.25");
        }

        [Fact]
        public void BeamsByAxisAreCutAtColumnsAndCleanedAtTheirCrossing()
        {
            Cad.NewDrawing();
            Line("轴线", "-10,0", "70,0");
            Line("轴线", "-10,60", "70,60");
            Line("轴线", "0,-10", "0,70");
            Line("轴线", "60,-10", "60,70");
            Line("轴线", "30,-10", "30,70");
            Columns("0,0", "60,0", "0,60", "60,60");
            // The window takes in all five axes. Each border stops 2.5 from a column centre; at
            // the T with the x = 30 beam only the near border of the through beam opens, from
            // 28.75 to 31.25, and the branch runs between the near borders, from 1.25 to 58.75.
            Cad.Type("ZHXBL", "-20,-20", "80,80");
            Assert.Equal(Cad.Sorted(
                "2.5,-1.25 57.5,-1.25", "2.5,1.25 28.75,1.25", "31.25,1.25 57.5,1.25",
                "2.5,61.25 57.5,61.25", "2.5,58.75 28.75,58.75", "31.25,58.75 57.5,58.75",
                "-1.25,2.5 -1.25,57.5", "1.25,2.5 1.25,57.5", "58.75,2.5 58.75,57.5", "61.25,2.5 61.25,57.5",
                "28.75,1.25 28.75,58.75", "31.25,1.25 31.25,58.75"), Cad.Lines("梁"));
        }

        [Fact]
        public void BeamByDistanceRunsParallelToTheReferenceAtTheTypedDistance()
        {
            Cad.NewDrawing();
            Line("轴线", "0,-10", "0,70");
            // The point 0,30 picks the reference at x = 0, 3000 becomes 30 units, and the two
            // points set only the extent along it, y = 10 to 50, their x values being ignored.
            Cad.Type("JLJL", "0,30", "d", "3000", "5,10", "8,50");
            Assert.Equal(Cad.Sorted("28.75,10 28.75,50", "31.25,10 31.25,50"), Cad.Lines("梁"));
        }

        [Fact]
        public void PolyBeamTurnsIntoAnArcAndBackToALine()
        {
            Cad.NewDrawing();
            // The arc through 175,25 from 150,0 to 150,50 has centre 150,25 and radius 25, so its
            // borders have radii 23.75 and 26.25, 2.5 apart.
            Cad.Type("HZHXL", "100,0", "150,0", "a", "175,25", "150,50", "l", "100,50", "");
            Assert.Equal(Cad.Sorted("100,-1.25 150,-1.25", "100,1.25 150,1.25", "100,48.75 150,48.75", "100,51.25 150,51.25"), Cad.Lines("梁"));
            List<vdArc> arcs = Cad.Figures<vdArc>();
            Assert.Equal(2, arcs.Count);
            Assert.Equal(new double[] { 150, 25 }, Cad.XY(arcs[0].CenterPoint));
            Assert.Equal(2.5, Math.Abs(arcs[0].Radius - arcs[1].Radius), 6);
        }

        [Fact]
        public void PolyBeamCentreArcEndsAtThePickedDirection()
        {
            Cad.NewDrawing();
            // Seen from the centre 50,0, the point 0,0 lies at angle π, where both border arcs
            // must end.
            Cad.TypeThenClick("0,0", "HZHXL", "50,50", "a", "c", "50,0");
            List<vdArc> arcs = Cad.Figures<vdArc>("梁");
            Assert.Equal(2, arcs.Count);
            Assert.All(arcs, arc => Assert.Equal(Math.PI, arc.EndAngle, 6));
        }

        [Fact]
        public void CopyBorderTakesTheOppositeBorderAlong()
        {
            Cad.NewDrawing();
            Beam();
            // Picking one border and ending the selection still copies both, moved 20 up to 18.75
            // and 21.25.
            Cad.Type("FZHLX", "30,1.25", "", "0,0", "0,20");
            Assert.Equal(Cad.Sorted("0,-1.25 60,-1.25", "0,1.25 60,1.25", "0,18.75 60,18.75", "0,21.25 60,21.25"), Cad.Lines("梁"));
        }

        [Fact]
        public void DeleteBorderErasesOnlyBeamBorders()
        {
            Cad.NewDrawing();
            Beam();
            Line("轴线", "0,0", "60,0");
            // The axis at y = 0 is picked too, but it must stay.
            Cad.Type("SHCHLX", "30,1.25", "30,0", "");
            Assert.Equal(Cad.Sorted("0,-1.25 60,-1.25"), Cad.Lines("梁"));
            Assert.Single(Cad.Lines("轴线"));
        }

        [Fact]
        public void JoinBorderRefusesAnAxisThenMeetsTheTwoBordersAtTheirCorner()
        {
            Cad.NewDrawing();
            Line("轴线", "-20,-20", "-20,20");
            Line("梁", "0,0", "10,0");
            Line("梁", "20,5", "20,20");
            // The pick at -20,0 hits the axis and is refused; the two borders then stretch to meet
            // at their corner at 20,0.
            Cad.Type("LJLX", "-20,0", "5,0", "20,10");
            Assert.Contains(Cad.Text("${res:CMD.Prompt.CmdBeamJoinBorder.invalid entity,re-select}"), Cad.History.ToString());
            Assert.Equal(Cad.Sorted("0,0 20,0", "20,0 20,20"), Cad.Lines("梁"));
        }

        [Fact]
        public void JoinBorderLeavesConcentricBordersOfDifferentRadius()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Layers.Add("梁");
            Cad.VDraw.ActiveDocument.ActiveLayer = "梁";
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 0, 0 }, 20, 0, Math.PI / 2);
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 0, 0 }, 30, Math.PI / 4, 3 * Math.PI / 4);
            Cad.VDraw.ActiveDocument.ActiveLayer = "0";
            // The picks land on arcs of radius 20 and 30 about the same centre; such borders are
            // left as they are, so the second keeps its start at π/4.
            Cad.Type("LJLX", "0,20", "0,30");
            List<vdArc> arcs = Cad.Figures<vdArc>("梁");
            Assert.Equal(2, arcs.Count);
            Assert.Equal(Math.PI / 4, arcs[1].StartAngle, 6);
        }

        [Fact]
        public void ModifyWidthMovesBothBordersOfTheClickedBeamAboutItsAxis()
        {
            Cad.NewDrawing();
            Beam();
            // 400 is 4 units, so the borders at ±1.25 move to ±2 about the beam line y = 0.
            Cad.TypeThenClick("30,1.25", "GBLK", "400");
            Assert.Equal(Cad.Sorted("0,-2 60,-2", "0,2 60,2"), Cad.Lines("梁"));
        }

        [Fact]
        public void ClearSuperposeMergesOverlappingBorders()
        {
            Cad.NewDrawing();
            Line("梁", "0,0", "30,0");
            Line("梁", "20,0", "50,0");
            Line("梁", "0,5", "50,5");
            // The spans 0 to 30 and 20 to 50 on y = 0 overlap and become 0 to 50; the line at y =
            // 5 is only parallel and stays.
            Cad.Type("XCHLX");
            Assert.Equal(Cad.Sorted("0,0 50,0", "0,5 50,5"), Cad.Lines("梁"));
        }

        [Fact]
        public void ClearSuperposeMergesOverlappingArcs()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Layers.Add("梁");
            Cad.VDraw.ActiveDocument.ActiveLayer = "梁";
            Cad.Type("Arc", "c", "0,0", "20,0", "-20,0");
            Cad.Type("Arc", "c", "0,0", "0,20", "0,-20");
            // The first arc runs from 0 to π and the second from π/2 to 3π/2; their union is one
            // arc from 0 to 3π/2.
            Cad.Type("XCHLX");
            vdArc arc = Assert.Single(Cad.Figures<vdArc>("梁"));
            Assert.Equal(0, arc.StartAngle, 6);
            Assert.Equal(1.5 * Math.PI, arc.EndAngle, 6);
        }

        [Fact]
        public void ShiftLineTypeMovesABorderToTheDashedLayerAndBack()
        {
            Cad.NewDrawing();
            Beam();
            Cad.Type("LXSHBH", "30,1.25", "");
            Assert.Equal(Cad.Sorted("0,1.25 60,1.25"), Cad.Lines("梁_虚线"));
            // A second run on the same point moves the border back, leaving the dashed layer
            // empty.
            Cad.Type("LXSHBH", "30,1.25", "");
            Assert.Empty(Cad.Lines("梁_虚线"));
        }

        [Fact]
        public void CrossColumnDisposeCutsBordersBackToTheColumnFace()
        {
            Cad.NewDrawing();
            Beam();
            Columns("60,0");
            // The column at 60,0 has its face at 57.5, so both border ends inside it are cut back
            // there.
            Cad.Type("JXCHL", "-10,-10", "70,10");
            Assert.Equal(Cad.Sorted("0,-1.25 57.5,-1.25", "0,1.25 57.5,1.25"), Cad.Lines("梁"));
        }

        [Fact]
        public void DJStirrupLaysTheStirrupAlongTheChosenBeamAtTheCrossing()
        {
            Cad.NewDrawing();
            Line("梁", "-20,1.25", "20,1.25");
            Line("梁", "-20,-1.25", "20,-1.25");
            Line("梁", "1.25,-20", "1.25,20");
            Line("梁", "-1.25,-20", "-1.25,20");
            // The first two picks are the borders of the beam along x and the next two those of
            // the beam along y. After the selection ends and s is chosen, 0,10 picks the beam
            // along y, so the box is long in y: 1.667 across and 5.833 along, centred on the
            // crossing.
            Cad.Type("LDJ", "-10,1.25", "-10,-1.25", "1.25,10", "-1.25,10", "", "s", "0,10");
            Assert.Equal(new double[] { -0.833, -2.917, 0.833, 2.917 }, StirrupBox());
        }

        [Fact]
        public void DJStirrupOnABeamWithoutCrossingAddsNothing()
        {
            Cad.NewDrawing();
            Beam();
            Cad.Type("LDJ", "30,1.25", "30,-1.25", "", "30,10");
            // CurCmd must be null, so the command has ended rather than waiting for more input.
            Assert.Empty(Cad.Figures<vdPolyline>());
            Assert.Null(BELSAZO.CAD.Gui.CmdMgr.CurCmd);
        }

        /// <summary>
        /// The bounding box, rounded, of the one polyline of the drawing, which is on 钢筋线.
        /// </summary>
        private static double[] StirrupBox()
        {
            vdPolyline stirrup = Assert.Single(Cad.Figures<vdPolyline>());
            Assert.Equal("钢筋线", stirrup.LayerName);
            // Rounding to three places lets the tests compare against short literal arrays.
            return ((double[])stirrup.GetBoundingBox()).Select(d => Math.Round(d, 3)).ToArray();
        }

        [Fact]
        public void AdditionalStirrupLaysTheStirrupAlongThePickedBeamAtTheCrossing()
        {
            Cad.NewDrawing();
            Cad.Type("DGZHW", "0,-10", "0,70");
            Cad.Type("DGZHW", "-10,0", "70,0");
            // These are beams 30 from each axis: one at x = 30 over y 0 to 60 and one at y = 30
            // over x 0 to 60, crossing at 30,30.
            Cad.Type("JLJL", "0,20", "d", "3000", "5,0", "5,60");
            Cad.Type("JLJL", "20,0", "d", "3000", "0,5", "60,5");
            Cad.Type("ZoomExtend");
            // A crossing window over the crossing, its corners beyond the pick aperture of the borders.
            Cad.Type("FJGJ", "40,40", "20,20", "", "30,40");
            // The x = 30 beam is picked at 30,40, and the box has the same 1.667 by 5.833 size as
            // in the plain crossing case, centred on 30,30.
            Assert.Equal(new double[] { 29.167, 27.083, 30.833, 32.917 }, StirrupBox());
        }

        [Fact]
        public void AdditionalStirrupRefusesASelectionWithoutBeams()
        {
            Cad.NewDrawing();
            Line("轴线", "0,0", "60,0");
            Cad.Type("FJGJ", "30,0", "");
            // Only the axis line is left, and no stirrup has been added.
            Assert.Single(Cad.Figures());
            Assert.Null(BELSAZO.CAD.Gui.CmdMgr.CurCmd);
        }

        [Fact]
        public void CentralLabelHangsItsLinesOnALeaderSquareToTheBorder()
        {
            Cad.NewDrawing();
            Beam();
            Cad.AnswerDialog<BeamCentralLabelDlg>(delegate { });
            // The leader keeps the x of the border pick and the y of the second point, so it runs
            // square to the horizontal border from 10,1.25 to 10,20 on layer 0.
            Cad.Type("LJZHB", "10,1.25", "14,20");
            Assert.Equal(Cad.Sorted("10,1.25 10,20"), Cad.Lines("0"));
            List<vdText> texts = Cad.Figures<vdText>();
            Assert.Equal(new string[] { "KL1(2) 250x600", "%%1308@100/200(2)", "2%%13120;4%%13122" }, texts.ConvertAll(t => t.TextString).ToArray());
            Assert.Equal(4, texts[0].Height, 6);
            Assert.Equal(3, texts[1].Height, 6);
        }

        [Fact]
        public void InsituLabelTurnsTheTextAlongTheBorder()
        {
            Cad.NewDrawing();
            Line("梁", "1.25,0", "1.25,60");
            Cad.AnswerDialog<ColumnOrgLabelDlg>(delegate { });
            Cad.Type("LYWB", "1.25,30", "5,30");
            vdText text = Assert.Single(Cad.Figures<vdText>());
            Assert.Equal("KZ1", text.TextString);
            // Along the vertical border, the text is turned by π/2.
            Assert.Equal(Math.PI / 2, text.Rotation, 6);
            Assert.Equal(3, text.Height, 6);
        }

        [Fact]
        public void SectionIsPlacedWithItsOutlineRebarStirrupAndDimensions()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<BeamSectionDlg>(delegate { });
            // The insert holds a single block, whose contents are counted by figure type, with the
            // circles grouped as 2, 4 and 4.
            Cad.Type("LJM", "100,100");
            vdInsert section = Assert.Single(Cad.Figures<vdInsert>());
            vdBlock block = Cad.VDraw.ActiveDocument.Blocks.FindName(section.BlockName);
            Assert.Equal(4, block.OfType<vdLine>().Count());
            Assert.Equal(new string[] { "300", "600" }, block.OfType<vdDimension>().Select(d => d.dimText));
            Assert.Equal(2 + 4 + 4, block.OfType<vdCircle>().Count());
            Assert.Equal(3, block.OfType<vdPolyline>().Count());
            Assert.Equal(new string[] { "2%%13120", "%%1308@100(2)", "4%%13122" }, block.OfType<vdText>().Select(t => t.TextString));
            double[] box = (double[])block.OfType<vdLine>().First().GetBoundingBox();
            Assert.Equal(10, box[2] - box[0], 6);
        }

        [Fact]
        public void BeamMeetsWallWhileTheWallRunsThrough()
        {
            Cad.NewDrawing();
            ArrayList beam = new ArrayList { Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 1.25, 0 }, new double[] { 60, 1.25, 0 }), Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, -1.25, 0 }, new double[] { 60, -1.25, 0 }) };
            ArrayList wall = new ArrayList { Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 30, -20, 0 }, new double[] { 30, 20, 0 }), Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 32, -20, 0 }, new double[] { 32, 20, 0 }) };
            // The wall faces at x = 30 and 32 cut both beam borders, while the wall lines run
            // through unchanged.
            DisposeCrossing.ExcuteCross(Cad.VDraw, beam, wall, new ArrayList());
            Assert.Equal(Cad.Sorted("0,-1.25 30,-1.25", "0,1.25 30,1.25", "32,-1.25 60,-1.25", "32,1.25 60,1.25", "30,-20 30,20", "32,-20 32,20"), Cad.Lines("0"));
        }

        [Fact]
        public void TwoBeamsMeetingAtTheirEndsCloseTheCorner()
        {
            Cad.NewDrawing();
            ArrayList beams = new ArrayList();
            beams.Add(Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 1.25, 0 }, new double[] { 60, 1.25, 0 }));
            beams.Add(Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, -1.25, 0 }, new double[] { 60, -1.25, 0 }));
            beams.Add(Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 58.75, 0, 0 }, new double[] { 58.75, 40, 0 }));
            beams.Add(Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 61.25, 0, 0 }, new double[] { 61.25, 40, 0 }));
            // The L corner closes: the outer borders extend to meet at 61.25,-1.25, and the inner
            // ones are trimmed to meet at 58.75,1.25.
            DisposeCrossing.ExcuteCross(Cad.VDraw, beams, new ArrayList(), new ArrayList());
            Assert.Equal(Cad.Sorted("0,-1.25 61.25,-1.25", "0,1.25 58.75,1.25", "58.75,1.25 58.75,40", "61.25,-1.25 61.25,40"), Cad.Lines("0"));
        }

        [Fact]
        public void ABorderPassingThroughAColumnIsOpened()
        {
            Cad.NewDrawing();
            Beam();
            Columns("30,0");
            Cad.Type("JXCHL", "-10,-10", "70,10");
            Assert.Equal(Cad.Sorted("0,-1.25 27.5,-1.25", "0,1.25 27.5,1.25", "32.5,-1.25 60,-1.25", "32.5,1.25 60,1.25"), Cad.Lines("梁"));
        }

        [Fact]
        public void ABorderPairsWithItsNearestParallel()
        {
            Cad.NewDrawing();
            vdLine a = Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 0, 0 }, new double[] { 60, 0, 0 });
            vdLine b = Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 2.5, 0 }, new double[] { 60, 2.5, 0 });
            vdLine c = Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, 8, 0 }, new double[] { 60, 8, 0 });
            // Although c is listed before b, a pairs with b, 2.5 away, rather than with c, 8 away,
            // and c yields no beam.
            LineEntity beam = (LineEntity)Assert.Single(DisposeCrossing.GetAllLineEntity(new ArrayList { a, c, b }));
            Assert.Equal(2.5, beam.Width, 6);
        }

        [Fact]
        public void TheMostFrequentWidthIsTriedFirstWhenFindingTheOppositeBorder()
        {
            Cad.NewDrawing();
            ArrayList borders = new ArrayList();
            foreach (double y in new double[] { 0, 2.5, 20, 22.5, 40, 44 })
            {
                Cad.VDraw.ActiveDocument.ActiveLayer = "梁";
                borders.Add(Cad.VDraw.ActiveDocument.Entities.AddLine(new double[] { 0, y, 0 }, new double[] { 60, y, 0 }));
            }
            // The gaps 0 to 2.5 and 20 to 22.5 both measure 2.5, while 40 to 44 measures 4, so
            // 2.5, found twice, comes first.
            ArrayList widths = BeamOperate.SearchBeamWidth(borders);
            Assert.Equal(2.5, (double)widths[0], 6);
            // From 20 the width 2.5 finds 22.5 rather than 2.5, which is 17.5 below; given 4
            // alone, the border at 40 finds 44.
            Assert.Same(borders[3], BeamOperate.FindOptimalOtherBeamBorder((vdFigure)borders[2], widths, borders));
            Assert.Same(borders[5], BeamOperate.FindOptimalOtherBeamBorder((vdFigure)borders[4], 4, borders));
        }
    }
}
