/*
 * Exercises the drawing, text and block commands by typing input sequences through Cad.Type, often
 * with a deliberately bad entry such as "abc" placed before the good one. The tests then check,
 * through Told, that the matching prompt appeared in the command history, and check the resulting
 * entities. Dialog-driven commands have their dialogs answered in advance with Cad.AnswerDialog.
 * When several handlers are passed, the test treats each one as the answer to the next showing of
 * that dialog, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui.Block;
using BELSAZO.CAD.Gui.Text;

namespace BELSAZO.Tests
{
    public class DrawTests
    {
        /// <summary>
        /// Compares only the first expected.Length values, to 6 decimals, so a 2D expectation can
        /// be checked against a 3D point or a longer array.
        /// </summary>
        private static void Near(double[] expected, object actual)
        {
            double[] values = (double[])actual;
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], values[i], 6);
            }
        }

        private static bool Told(string strKey)
        {
            // The resource key is resolved to its displayed text first, because the history holds
            // the prompt as the user saw it.
            return Cad.History.ToString().Contains(Cad.Text("${res:" + strKey + "}"));
        }

        [Fact]
        public void ArcThroughThreePointsRunsCounterClockwiseThroughTheSecond()
        {
            Cad.NewDrawing();
            // The three points lie on the circle centred at (50,0) with radius 50. Running
            // counterclockwise from (100,0) at angle 0 through (50,50) at π/2 ends at (0,0), at
            // angle π.
            Cad.Type("Arc", "100,0", "50,50", "0,0");
            vdArc arc = Assert.Single(Cad.Figures<vdArc>());
            Near(new double[] { 50, 0 }, Cad.XY(arc.CenterPoint));
            Assert.Equal(50, arc.Radius, 9);
            Assert.Equal(0, arc.StartAngle, 9);
            Assert.Equal(Math.PI, arc.EndAngle, 9);
        }

        [Fact]
        public void ArcByCentreStartAndEndRefusesTextForAPoint()
        {
            Cad.NewDrawing();
            // After "c" and the centre, "abc" must be refused. The start (50,0) and the end (0,50)
            // then give radius 50 and a quarter turn.
            Cad.Type("Arc", "c", "0,0", "abc", "50,0", "0,50");
            Assert.True(Told("CMD.Prompt.Invalid Point"));
            vdArc arc = Assert.Single(Cad.Figures<vdArc>());
            Near(new double[] { 0, 0 }, Cad.XY(arc.CenterPoint));
            Assert.Equal(50, arc.Radius, 9);
            Assert.Equal(Math.PI / 2, arc.EndAngle - arc.StartAngle, 9);
        }

        [Fact]
        public void CircleByCentreAndTypedRadiusRefusesText()
        {
            Cad.NewDrawing();
            Cad.Type("Circle", "c", "10,20", "abc", "50");
            Assert.True(Told("CMD.Prompt.Circle.Need Radius Or Point"));
            vdCircle circle = Assert.Single(Cad.Figures<vdCircle>());
            Assert.Equal(new double[] { 10, 20 }, Cad.XY(circle.CenterPoint));
            Assert.Equal(50, circle.Radius, 9);
        }

        [Fact]
        public void CircleByTwoDiameterPointsAndFromTheCentreByTypedDiameterOrPoint()
        {
            Cad.NewDrawing();
            Cad.Type("Circle", "2p", "0,0", "100,0");
            // The "d" option takes a diameter, so 10 gives radius 5; in the next command the point
            // (30,40) is 50 from the centre, a 3-4-5 triangle.
            Cad.Type("Circle", "c", "0,0", "d", "10");
            Cad.Type("Circle", "c", "0,0", "30,40");
            List<vdCircle> circles = Cad.Figures<vdCircle>();
            Assert.Equal(new double[] { 50, 0 }, Cad.XY(circles[0].CenterPoint));
            // Radii are rounded to 9 places so the list compares exactly.
            Assert.Equal(new double[] { 50, 5, 50 }, circles.ConvertAll(c => Math.Round(c.Radius, 9)));
        }

        [Fact]
        public void CircleThroughThreePointsAndNoneThroughThreeOnALine()
        {
            Cad.NewDrawing();
            Cad.Type("Circle", "3p", "0,0", "10,0", "0,10");
            // These three points are collinear, so no second circle may appear, and Assert.Single
            // checks that.
            Cad.Type("Circle", "3p", "0,0", "10,0", "20,0");
            vdCircle circle = Assert.Single(Cad.Figures<vdCircle>());
            Assert.Equal(new double[] { 5, 5 }, Cad.XY(circle.CenterPoint));
        }

        [Fact]
        public void EllipseByAxisEndsAndTypedMinorHalfAxis()
        {
            Cad.NewDrawing();
            // The two axis ends (0,0) and (0,100) fix the major axis; the typed 20 is the half
            // minor axis, so the box spans x from -20 to 20.
            Cad.Type("Ellipse", "0,0", "0,100", "abc", "20");
            Assert.True(Told("CMD.Prompt.Need Numerical Distance Or The Second Point"));
            vdEllipse ellipse = Assert.Single(Cad.Figures<vdEllipse>());
            Near(new double[] { -20, 0, 20, 100 }, ellipse.GetBoundingBox());
        }

        [Fact]
        public void RectangleByTwoCornersRefusesText()
        {
            Cad.NewDrawing();
            Cad.Type("Rect", "abc", "0,0", "100,50");
            Assert.True(Told("CMD.Prompt.Invalid Point"));
            vdPolyline rect = Assert.Single(Cad.Figures<vdPolyline>());
            Near(new double[] { 0, 0, 100, 50 }, rect.GetBoundingBox());
        }

        [Fact]
        public void RectangleByAreaTakesTheTypedWidth()
        {
            Cad.NewDrawing();
            // An area of 100 with a width of 5 gives a length of 100 / 5 = 20.
            Cad.Type("Rect", "0,0", "a", "100", "w", "5");
            vdPolyline rect = Assert.Single(Cad.Figures<vdPolyline>());
            Near(new double[] { 0, 0, 20, 5 }, rect.GetBoundingBox());
        }

        [Fact]
        public void HexagonOfRadiusFiftyRefusesAFractionalSideCount()
        {
            Cad.NewDrawing();
            // "6.5" is refused as a side count before 6 is taken; "i" and 50 set the radius that
            // the vertex checks below rely on.
            Cad.Type("Polygon", "6.5", "6", "0,0", "i", "50");
            Assert.True(Told("CMD.Prompt.Polygon.Need a Integer"));
            vdPolyline hexagon = Assert.Single(Cad.Figures<vdPolyline>());
            // Seven vertices for six sides: the checks below cover vertices 0 to 5, each at
            // 60-degree steps from (50,0), and the seventh is left unchecked.
            Assert.Equal(7, hexagon.GetNumVerticies());
            for (int i = 0; i < 6; i++)
            {
                Near(new double[] { 50 * Math.Cos(i * Math.PI / 3), 50 * Math.Sin(i * Math.PI / 3) }, hexagon.GetVertexAt(i));
            }
        }

        [Fact]
        public void DoubleLineOfWidthTenAlongThreePointsAfterAWidthRefused()
        {
            Cad.NewDrawing();
            // With a width of 10 the lines sit 5 either side of the path. At the corner (100,0)
            // the outer pair meets at (105,-5) and the inner pair at (95,5).
            Cad.Type("DoubleLine", "w", "abc", "10", "0,0", "100,0", "100,100", "");
            // Cad.Sorted makes the check independent of the order in which the lines were made.
            Assert.Equal(Cad.Sorted("0,-5 105,-5", "0,5 95,5", "105,-5 105,100", "95,5 95,100"), Cad.Lines());
        }

        [Fact]
        public void DoubleLineGoingOnStraightKeepsBothPairs()
        {
            Cad.NewDrawing();
            Cad.Type("DoubleLine", "w", "10", "0,0", "100,0", "200,0", "");
            // A straight continuation through (100,0) leaves four separate segments, not two
            // merged ones.
            Assert.Equal(Cad.Sorted("0,-5 100,-5", "0,5 100,5", "100,-5 200,-5", "100,5 200,5"), Cad.Lines());
        }

        [Fact]
        public void PolyLineWithAnArcSegmentRefusesText()
        {
            Cad.NewDrawing();
            // In "a" mode, (150,50) is a point on the arc from (100,0) to (100,100). That arc is a
            // counterclockwise half circle about (100,50), so its bulge is 1.
            Cad.Type("PolyLine", "0,0", "abc", "100,0", "a", "150,50", "100,100");
            Assert.True(Told("CMD.Prompt.Need Point Or Parameter"));
            vdPolyline pline = Assert.Single(Cad.Figures<vdPolyline>());
            Assert.Equal(3, pline.GetNumVerticies());
            Assert.Equal(0, pline.GetBulge(0), 9);
            Assert.Equal(1, pline.GetBulge(1), 9);
        }

        [Fact]
        public void PolyLine2WithAnArcSegment()
        {
            Cad.NewDrawing();
            Cad.Type("PolyLine2", "0,0", "100,0", "arc", "150,50", "100,100", "");
            vdPolyline pline = Assert.Single(Cad.Figures<vdPolyline>());
            Assert.Equal(3, pline.GetNumVerticies());
            Assert.Equal(1, pline.GetBulge(1), 9);
        }

        [Fact]
        public void Line2DrawsUntilUEndsIt()
        {
            Cad.NewDrawing();
            // u ends Line2, so the asserts expect three lines in all; the last of them starts at
            // (0,50), the point typed after u.
            Cad.Type("Line2", "0,0", "100,0", "100,50", "u", "0,50");
            Cad.Type("Line", "0,100", "");
            List<vdLine> lines = Cad.Figures<vdLine>();
            Assert.Equal(3, lines.Count);
            Assert.Equal(new double[] { 0, 50 }, Cad.XY(lines[2].StartPoint));
        }

        /// <summary>
        /// The drawing holds one text, "Hello" at 10,20, of height 5, turned 30 degrees.
        /// </summary>
        private static void OneHelloAt10And20OfHeightFiveTurned30Degrees()
        {
            vdText text = Assert.Single(Cad.Figures<vdText>());
            Assert.Equal("Hello", text.TextString);
            Near(new double[] { 10, 20 }, Cad.XY(text.InsertionPoint));
            Assert.Equal(5, text.Height, 9);
            // π/6 is the 30 degrees typed in the tests.
            Assert.Equal(Math.PI / 6, text.Rotation, 9);
        }

        [Fact]
        public void TextOfHeightFiveAtAnAngleRefusesTextForTheHeight()
        {
            Cad.NewDrawing();
            Cad.Type("Text", "10,20", "abc", "5", "30", "Hello");
            Assert.True(Told("CMD.Prompt.Need Numerical Distance Or The Second Point"));
            OneHelloAt10And20OfHeightFiveTurned30Degrees();
        }

        [Fact]
        public void TextJustifiedAAlignsFFitsAndTheNextTextStartsAtItsPoint()
        {
            Cad.NewDrawing();
            // The "a" justification takes its height from the two points, while "f" also needs a
            // height, the 5.
            Cad.Type("Text", "j", "a", "0,0", "50,0", "Aligned");
            Cad.Type("Text", "j", "f", "0,10", "50,10", "5", "Fitted");
            Cad.Type("Text", "0,20", "5", "0", "Plain");
            List<vdText> texts = Cad.Figures<vdText>();
            Assert.Equal(VdConstHorJust.vdAlignAlign, texts[0].HorJustify);
            Assert.Equal(VdConstHorJust.vdAlignFit, texts[1].HorJustify);
            Assert.Equal(VdConstHorJust.vdAlignLeft, texts[2].HorJustify);
        }

        [Fact]
        public void SecondTextCommandByClassNameWithATypedAngle()
        {
            Cad.NewDrawing();
            // This command takes the text before the angle, unlike Text, which asks for the angle
            // first.
            Cad.Type("CmdDrawText2", "10,20", "abc", "5", "Hello", "30");
            OneHelloAt10And20OfHeightFiveTurned30Degrees();
        }

        [Fact]
        public void BlockOfTwoLinesInsertedElsewhereAtScaleTwoAndTurned()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "10,10", "");
            // One pick on each of the two lines selects both for the block.
            Cad.Type("Select", "5,0", "10,5", "");
            Cad.AnswerDialog<MakeBlockDialog>(d => Cad.Field<TextBox>(d, "textBoxBlockName").Text = "B1");
            Cad.Type("MakeBlock");
            Cad.AnswerDialog<InsertBlockDialog>(d => { Cad.Field<TextBox>(d, "textBoxXScale").Text = "2"; Cad.Field<TextBox>(d, "textBoxRotation").Text = "90"; });
            Cad.Type("InsertBlock", "abc", "200,100");
            Assert.True(Told("CMD.Prompt.Invalid Point"));
            vdInsert insert = Assert.Single(Cad.Figures<vdInsert>());
            Assert.Equal("B1", insert.BlockName);
            // With the base at the origin, a scale of 2 and a 90-degree turn map (10,10) to
            // (-20,20). Placed at (200,100), the box is 180 to 200 by 100 to 120.
            Near(new double[] { 180, 100, 200, 120 }, insert.GetBoundingBox());
            // The two source lines are still counted after the block is made, as two lines.
            Assert.Equal(2, Cad.Figures<vdLine>().Count);
        }

        [Fact]
        public void InsertBlockWithSeparateScalesCancelledAtItsPointInsertsNothing()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            Cad.Type("Select", "5,0", "");
            Cad.AnswerDialog<MakeBlockDialog>(d => Cad.Field<TextBox>(d, "textBoxBlockName").Text = "B5");
            Cad.Type("MakeBlock");
            // Picking the scale with separate rates means the command asks for a point; the empty
            // answer there must end it without an insert.
            Cad.AnswerDialog<InsertBlockDialog>(d => { Cad.Field<CheckBox>(d, "checkBoxPickScale").Checked = true; Cad.Field<CheckBox>(d, "checkBoxSameRate").Checked = false; });
            Cad.Type("InsertBlock", "");
            Assert.Empty(Cad.Figures<vdInsert>());
        }

        [Fact]
        public void AttributeDefinedTurnedShowsItsValueInTheInsertedBlock()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            Cad.AnswerDialog<DefAttribDialog>(d => Cad.Field<TextBox>(d, "textBoxTextRotation").Text = "90");
            Cad.Type("DefineAttribute", "abc", "5,5");
            Assert.True(Told("CMD.Prompt.Invalid Point"));
            // (5,6) picks the attribute defined at (5,5), and (5,0) picks the line.
            Cad.Type("Select", "5,0", "5,6", "");
            Cad.AnswerDialog<MakeBlockDialog>(d => Cad.Field<TextBox>(d, "textBoxBlockName").Text = "B2");
            Cad.Type("MakeBlock");
            Cad.AnswerDialog<InsertBlockDialog>(d => { });
            Cad.Type("InsertBlock", "100,0", "Beam1");
            vdInsert insert = Assert.Single(Cad.Figures<vdInsert>());
            // Explode(false) returns the insert's parts, which this test searches for the
            // displayed attribute text.
            vdText shown = (vdText)Array.Find((object[])insert.Explode(false), p => p is vdText);
            Assert.Equal("Beam1", shown.TextString);
            Assert.Equal(Math.PI / 2, shown.Rotation, 9);
            // The attribute keeps its (5,5) offset from the block base, so an insert at (100,0)
            // shows it at (105,5).
            Near(new double[] { 105, 5 }, Cad.XY(shown.InsertionPoint));
            Cad.AnswerDialog<InsertBlockDialog>(d => Cad.Field<CheckBox>(d, "checkBoxExplode").Checked = true);
            // With explode checked, the value is left as a plain text among the drawing's figures.
            Cad.Type("InsertBlock", "200,0", "Col2");
            Assert.Contains(Cad.Figures<vdText>(), t => t.TextString == "Col2");
        }

        [Fact]
        public void MakeBlockPicksItsBasePointRefusingTextAndConvertsTheLine()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            Cad.Type("Select", "5,0", "");
            Cad.AnswerDialog<MakeBlockDialog>(
                d => { d.IsPickingBasePoint = true; d.DialogResult = DialogResult.Cancel; },
                d =>
                {
                    Cad.Field<TextBox>(d, "textBoxBlockName").Text = "B3";
                    Cad.Field<ComboBox>(d, "comboBoxSource").SelectedIndex = 1;
                });
            Cad.Type("MakeBlock", "abc", "10,0");
            Assert.True(Told("CMD.Prompt.Invalid Point"));
            Near(new double[] { 10, 0, 0 }, Cad.VDraw.ActiveDocument.Blocks.FindName("B3").origin);
            vdInsert insert = (vdInsert)Assert.Single(Cad.Figures());
            // The line itself is gone and only an insert remains, covering the line's old extent
            // from (0,0) to (10,0).
            Near(new double[] { 0, 0, 10, 0 }, insert.GetBoundingBox());
        }

        [Fact]
        public void MakeBlockSelectionAfterABasePointPickEndsWithEnter()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            Cad.AnswerDialog<MakeBlockDialog>(
                d => { d.IsPickingBasePoint = true; d.DialogResult = DialogResult.Cancel; },
                d => { d.IsSelectingObject = true; d.DialogResult = DialogResult.Cancel; },
                d => Cad.Field<TextBox>(d, "textBoxBlockName").Text = "B4");
            Cad.Type("MakeBlock", "10,0", "5,0", "");
            // The empty answer ends the selection and must not be read as a bad point.
            Assert.False(Told("CMD.Prompt.Invalid Point"));
            Assert.Equal(1, Cad.VDraw.ActiveDocument.Blocks.FindName("B4").Count);
        }

        [Fact]
        public void TextModifyChangesThePickedTextAndPassesOverOtherEntities()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,-10", "50,-10", "");
            Cad.Type("Text", "0,0", "5", "0", "Old");
            Cad.AnswerDialog<CmdTextModifyDlg>(d => d.textBox_Content.Text = "New");
            // (20,-10) hits the line, which the command passes over; (2,2) hits the text.
            Cad.Type("TYBJ", "20,-10", "2,2", "");
            Assert.Equal("New", Assert.Single(Cad.Figures<vdText>()).TextString);
        }

        [Fact]
        public void MultiInputPlacesOneTextPerLineDownwardsRefusingText()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<CmdTextMultiInputDlg>(d => d.richTextBox_Content.Text = "first\nsecond\nthird");
            Cad.Type("DHSHR", "abc", "0,100");
            Assert.True(Told("CMD.Prompt.Invalid Point"));
            List<vdText> texts = Cad.Figures<vdText>();
            Assert.Equal(new[] { "first", "second", "third" }, texts.ConvertAll(t => t.TextString));
            Assert.Equal(3.5, texts[0].Height, 9);
            // The default height 3.5 with a line step of 5.25 places the third line two steps
            // below 100.
            Near(new double[] { 0, 100 - 2 * 5.25 }, Cad.XY(texts[2].InsertionPoint));
        }

        [Fact]
        public void MultiInputWithALimitOfNoCharactersKeepsEachLineWhole()
        {
            Cad.NewDrawing();
            // A limit of 0 characters leaves each input line whole, as one text.
            Cad.AnswerDialog<CmdTextMultiInputDlg>(d => { d.richTextBox_Content.Text = "first\nsecond"; d.textBox_MaxWords.Text = "0"; });
            Cad.Type("DHSHR", "0,100");
            Assert.Equal(new[] { "first", "second" }, Cad.Figures<vdText>().ConvertAll(t => t.TextString));
        }
    }
}
