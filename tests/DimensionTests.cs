/*
 * Drives dimension commands through the shared Cad harness, typing each command with its points,
 * options and closing empty lines as queued input, then checks the dimensions that are not erased
 * in the drawing. Each test starts with Cad.NewDrawing, which clears the queue and History, so
 * input or messages from an earlier test do not leak in. The tests share one running workbench,
 * and the assembly turns off parallel runs, so they execute one after another. Most expected texts
 * show the measured length times 100, so 30 reads "3000".
 */
using System.Collections.Generic;
using VDrawI5;
using Xunit;

namespace BELSAZO.Tests
{
    public class DimensionTests
    {
        [Fact]
        public void AlignedDimensionMeasuresOnTheDimensionLayerAndRestoresTheLayer()
        {
            Cad.NewDrawing();
            // The two points are 30 by 40 apart, so the aligned length is sqrt(900 + 1600) = 50.
            Cad.Type("DQBZH", "0,0", "30,40", "0,20");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(VdConstDimType.vdDimAligned, dim.dimType);
            Assert.Equal(50, dim.DimLength, 6);
            Assert.Equal("一般尺寸标注", dim.LayerName);
            // The dimension is drawn on its own layer, but the active layer must still be "0" once
            // the command ends.
            Assert.Equal("0", (string)Cad.VDraw.ActiveDocument.ActiveLayer);
        }

        [Fact]
        public void LinearDimensionTurnsVerticalWhenPlacedBesideThePoints()
        {
            Cad.NewDrawing();
            // Placing the dimension at x = 150, beyond both points, gives a vertical measure of
            // the y difference: 30 - 0 = 30.
            Cad.Type("XXBZH", "0,0", "100,30", "150,10");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(30, dim.DimLength, 6);
            Assert.Equal("3000", dim.dimText);
            Assert.Equal("一般尺寸标注", dim.LayerName);
        }

        [Fact]
        public void AngularDimensionBetweenTwoCrossingLines()
        {
            Cad.NewDrawing();
            // The trailing empty line ends each Line command.
            Cad.Type("Line", "-100,0", "100,0", "");
            Cad.Type("Line", "0,-60", "0,100", "");
            // The lines cross at the origin, and the placement at -30,-30 lies in the opposite
            // quadrant from the picks; the angle is still 90.
            Cad.Type("JDBZH", "50,0", "0,50", "-30,-30");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(VdConstDimType.VD_DIMANGULAR, dim.dimType);
            Assert.Equal(90, dim.DimLength, 6);
        }

        [Fact]
        public void AngularDimensionOfTwoLinesMeetingAtACorner()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            Cad.Type("Line", "0,0", "0,100", "");
            Cad.Type("JDBZH", "50,0", "0,50", "30,30");
            Assert.Equal(90, Assert.Single(Cad.Figures<vdDimension>()).DimLength, 6);
        }

        [Fact]
        public void RadialDimensionOfACircle()
        {
            Cad.NewDrawing();
            // The circle goes straight into the entity list, so only the dimension is made through
            // a command.
            Cad.VDraw.ActiveDocument.Entities.AddCircle(new double[] { 0, 0, 0 }, 50);
            Cad.Type("BJBZH", "50,0", "80,80");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(VdConstDimType.VDDIM_RADIAL, dim.dimType);
            Assert.Equal(50, dim.DimLength, 6);
            // The definition point is on the circle toward the placement 80,80, at 45 degrees: 50
            // / sqrt(2) ≈ 35.355 on each axis.
            Assert.Equal(35.355, Cad.XY(dim.DefPoint1)[0], 3);
            Assert.Equal(35.355, Cad.XY(dim.DefPoint1)[1], 3);
        }

        [Fact]
        public void DiameterDimensionOfACircle()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Entities.AddCircle(new double[] { 0, 0, 0 }, 50);
            Cad.Type("ZHJBZH", "0,50", "0,80");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(VdConstDimType.VDDIM_DIAMETRIC, dim.dimType);
            Assert.Equal(100, dim.DimLength, 6);
        }

        [Fact]
        public void ArcLengthDimensionOfAnArc()
        {
            Cad.NewDrawing();
            // The arc has radius 50 and runs from 0 to pi/2, and 35.3553,35.3553 lies on it at 45
            // degrees.
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 0, 0 }, 50, 0, System.Math.PI / 2);
            Cad.Type("HCHBZH", "35.3553,35.3553", "60,60");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(VdConstDimType.vdDimArcLength, dim.dimType);
            // The arc length is 50 * pi / 2 ≈ 78.54, shown as 7854; N0 uses the current culture,
            // so the expected text carries its group separator.
            Assert.Equal(string.Format("{0:N0}", 7854), dim.dimText);
            Assert.Equal("ArcLength", dim.XProperties.FindName("dimName").Value);
        }

        [Fact]
        public void ParallelChainOfThreeSharesOneLine()
        {
            Cad.NewDrawing();
            // After the first two points and the placement, each further point extends the chain
            // from the previous end, and the empty line ends it. This gives lengths 100, 50 and
            // 100.
            Cad.Type("PXBZH", "500,500", "0,0", "100,0", "50,20", "150,0", "250,0", "");
            List<vdDimension> dims = Cad.Figures<vdDimension>();
            Assert.Equal(new string[] { "10000", "5000", "10000" }, dims.ConvertAll(d => d.dimText));
            // The first dimension ends at 100,0 and the third starts at 150,0, so each shares its
            // ends with its neighbours.
            Assert.Equal(new double[] { 100, 0 }, Cad.XY(dims[0].DefPoint2));
            Assert.Equal(new double[] { 150, 0 }, Cad.XY(dims[2].DefPoint1));
        }

        [Fact]
        public void ParallelTakesATypedAngleThenTypedPoints()
        {
            Cad.NewDrawing();
            // With a 30 degree angle, the 100-long span projects to 100 * cos 30° ≈ 86.60, shown
            // as "8660".
            Cad.Type("PXBZH", "a", "30", "0,0", "100,0", "50,50", "");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(System.Math.PI / 6, dim.Rotation, 6);
            Assert.Equal("8660", dim.dimText);
        }

        [Fact]
        public void TwoDimensionsWithACommonEndAreCombined()
        {
            Cad.NewDrawing();
            Cad.Type("DQBZH", "0,0", "100,0", "50,20");
            Cad.Type("DQBZH", "100,0", "250,0", "175,20");
            // Both dimensions are picked at their placement points. Spans 0..100 and 100..250
            // share the end 100,0 and join into 0..250.
            Cad.Type("BZHHB", "50,20", "175,20");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(new double[] { 250, 0 }, Cad.XY(dim.DefPoint2));
            Assert.Equal("25000", dim.dimText);
        }

        [Fact]
        public void CombineCancelledAtTheFirstPickEndsCleanly()
        {
            Cad.NewDrawing();
            Cad.Type("BZHHB", "");
            // An empty line at the first pick must leave no command running.
            Assert.Null(BELSAZO.CAD.Gui.CmdMgr.CurCmd);
        }

        [Fact]
        public void DimensionIsDividedIntoThree()
        {
            Cad.NewDrawing();
            Cad.Type("DQBZH", "0,0", "300,0", "150,20");
            Cad.Type("BZHDK", "150,20", "n", "3");
            List<vdDimension> dims = Cad.Figures<vdDimension>();
            Assert.Equal(3, dims.Count);
            // A span of 300 split in 3 gives three spans of 100.
            Assert.All(dims, d => Assert.Equal("10000", d.dimText));
            Assert.Contains(Cad.Text("${res:CMD.Prompt.CmdDimDivide.notice.success}"), Cad.History.ToString());
        }

        [Fact]
        public void TypedDistanceDividesFromTheNearerEndAndIsNotLeftForTheNextCommand()
        {
            Cad.NewDrawing();
            Cad.Type("DQBZH", "0,0", "300,0", "150,20");
            // The pick at 290,20 is nearer the 300 end, so 120 is measured back from it: the split
            // falls at 300 - 120 = 180.
            Cad.Type("BZHDK", "290,20", "120");
            // If the typed distance had stayed queued, this command would read "120" as input. The
            // new text "ABC" must instead land on the 0..180 dimension picked at 50,20.
            Cad.Type("GCHCZH", "ABC", "50,20", "");
            List<vdDimension> dims = Cad.Figures<vdDimension>();
            Assert.Equal(new double[] { 180, 0 }, Cad.XY(dims[0].DefPoint2));
            Assert.Equal(new string[] { "ABC", "12000" }, dims.ConvertAll(d => d.dimText));
        }

        [Fact]
        public void AngularDimensionIsNotDivided()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            Cad.Type("Line", "0,0", "0,100", "");
            Cad.Type("JDBZH", "50,0", "0,50", "30,30");
            // The angular dimension is picked and the command is ended with an empty line. Its
            // type must stay unchanged and no second figure may appear.
            Cad.Type("BZHDK", "30,30", "");
            Assert.Equal(VdConstDimType.vdAngularDimension, Assert.Single(Cad.Figures<vdDimension>()).dimType);
        }

        [Fact]
        public void PickingALineWhereADimensionIsWantedIsRefused()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            List<string> prompts = new List<string>();
            System.Action<string> record = delegate(string s) { prompts.Add(s); };
            BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged += record;
            // A pick on the line is rejected, so the pick prompt appears a second time; the empty
            // line then cancels the command.
            Cad.Type("BZHDK", "50,0", "");
            BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged -= record;
            string strPick = Cad.Text("${res:CMD.Prompt.CmdDimDivide.Pick a Rotated dim or Aligned dim}");
            Assert.Equal(2, prompts.FindAll(s => s == strPick).Count);
            Assert.Contains(Cad.Text("${res:CMD.Prompt.CmdDimDivide.notice.cancel-fail to pick dim}"), Cad.History.ToString());
            // Only the line remains, so the refused pick created nothing.
            Assert.Single(Cad.Figures());
        }

        [Fact]
        public void DefinitionPointsAreMovedOntoTheJustifyLine()
        {
            Cad.NewDrawing();
            Cad.Type("DQBZH", "0,0", "100,0", "50,20");
            // Both definition points move to y = -10, the y of the typed point, and keep their x
            // values.
            Cad.Type("CHDQQ", "40,-10", "50,20", "");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(new double[] { 0, -10 }, Cad.XY(dim.DefPoint1));
            Assert.Equal(new double[] { 100, -10 }, Cad.XY(dim.DefPoint2));
        }

        [Fact]
        public void WidthJustifyMovesTheNearerEndToThePoint()
        {
            Cad.NewDrawing();
            Cad.Type("XXBZH", "0,0", "100,0", "50,20");
            // 130,5 is nearer the 100,0 end, so only that end moves, to x = 130. The horizontal
            // measure becomes 130.
            Cad.Type("KDQQ", "130,5", "50,20", "");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(new double[] { 0, 0 }, Cad.XY(dim.DefPoint1));
            Assert.Equal(new double[] { 130, 0 }, Cad.XY(dim.DefPoint2));
            Assert.Equal("13000", dim.dimText);
        }

        [Fact]
        public void AngularDimensionTurnsIntoArcLengthAndBack()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 0, 0 }, 50, 0, System.Math.PI / 2);
            Cad.Type("JDBZH", "35.3553,35.3553", "60,60");
            // The first JDHCH at the placement point turns the angular dimension into an arc
            // length, 50 * pi / 2 → 7854.
            Cad.Type("JDHCH", "60,60");
            vdDimension dim = Assert.Single(Cad.Figures<vdDimension>());
            Assert.Equal(string.Format("{0:N0}", 7854), dim.dimText);
            // A second JDHCH turns it back and clears the text again.
            Cad.Type("JDHCH", "60,60");
            Assert.Equal(string.Empty, dim.dimText);
        }
    }
}
