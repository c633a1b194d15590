/*
 * Exercises the editing commands by feeding them typed input through Cad.Type and checking the
 * figures left in the drawing. Each test starts from Cad.NewDrawing and draws its lines with the
 * Line command or straight into the document's entity collection. It then runs one command and
 * compares coordinates rounded by Ends. Some tests attach a handler to the static PromptChanged
 * event or set the static Common.bShiftKeyDown flag, and undo that right after the command so
 * later tests see the default state.
 */
using System;
using System.Collections.Generic;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui;

namespace BELSAZO.Tests
{
    public class ModifyTests
    {
        /// <summary>
        /// The ends of a line as x1, y1, x2, y2, rounded to 6 places.
        /// </summary>
        private static double[] Ends(vdFigure line)
        {
            // Both casts throw InvalidCastException when the figure is not a vdLine, so callers
            // pass only lines. Rounding to 6 places absorbs the tiny error left by rotation, where
            // cos 90° is not exactly 0.
            double[] p = (double[])((vdLine)line).StartPoint;
            double[] q = (double[])((vdLine)line).EndPoint;
            return new double[] { Math.Round(p[0], 6), Math.Round(p[1], 6), Math.Round(q[0], 6), Math.Round(q[1], 6) };
        }

        [Fact]
        public void MoveByBaseAndTargetPointRefusingText()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            // The line picked at 5,0 is selected and the empty entry closes the selection. "abc"
            // at the base point prompt is refused and the prompt repeats. Base 0,0 and target 5,5
            // then shift the line by (5,5), from 0,0–10,0 to 5,5–15,5.
            Cad.Type("Move", "5,0", "", "abc", "0,0", "5,5");
            Assert.Contains(Cad.Text("${res:CMD.Prompt.Invalid Point}"), Cad.History.ToString());
            Assert.Equal(new double[] { 5, 5, 15, 5 }, Ends(Assert.Single(Cad.Figures())));
        }

        [Fact]
        public void CopyToTwoPlaces()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            // The crossing window -50,-50 to 60,40 takes the line. From base 0,0, the two targets
            // make copies shifted by (0,20) and (0,40), so with the source there are three figures
            // and the third is 0,40–10,40.
            Cad.Type("Copy", "-50,-50", "60,40", "", "0,0", "0,20", "0,40");
            Assert.Equal(3, Cad.Figures().Length);
            Assert.Equal(new double[] { 0, 40, 10, 40 }, Ends(Cad.Figures()[2]));
        }

        [Fact]
        public void EraseByWindowTakesOnlyWhatLiesInside()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "10,10", "");
            Cad.Type("Line", "0,100", "200,100", "");
            Cad.Type("Erase", "w", "-50,-50", "60,50", "");
            Assert.Equal(new double[] { 0, 100, 200, 100 }, Ends(Assert.Single(Cad.Figures())));
        }

        [Fact]
        public void RotateBy90DegreesAboutAPoint()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 0, 0 }, 10, 0, Math.PI / 2);
            Cad.Type("Line", "0,0", "10,0", "");
            // all selects the arc and the line. A 90 degree turn about 0,0 takes the line end 10,0
            // to 0,10 and the arc's start angle from 0 to π/2.
            Cad.Type("Rotate", "all", "", "0,0", "90");
            Assert.Equal(new double[] { 0, 0, 0, 10 }, Ends(Assert.Single(Cad.Figures<vdLine>())));
            Assert.Equal(Math.PI / 2, Assert.Single(Cad.Figures<vdArc>()).StartAngle, 6);
        }

        [Fact]
        public void ScaleBy2()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            // l takes the last drawn figure. Scaling by 2 about 0,0 doubles the end 10,0 to 20,0
            // and leaves the start on the base point.
            Cad.Type("Scale", "l", "", "0,0", "2");
            Assert.Equal(new double[] { 0, 0, 20, 0 }, Ends(Assert.Single(Cad.Figures())));
        }

        [Fact]
        public void MirrorAboutALineKeepsTheSourceByDefault()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,10", "");
            // The mirror line runs through 0,-10 and 10,-10, so each y maps to -20 - y: 0,0 goes
            // to 0,-20 and 10,10 to 10,-30. The empty entry takes the default answer and the
            // source stays, giving two figures.
            Cad.Type("Mirror", "5,5", "", "0,-10", "10,-10", "");
            Assert.Equal(2, Cad.Figures().Length);
            Assert.Equal(new double[] { 0, -20, 10, -30 }, Ends(Cad.Figures()[1]));
        }

        [Fact]
        public void OffsetALineBy10ToThePickedSideAfterAMissedPick()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            // After the distance 10, the pick 50,200 finds nothing and the command asks again.
            // 50,0 picks the line and 50,-30 chooses the lower side, so the copy runs at y -10.
            Cad.Type("Offset", "10", "50,200", "50,0", "50,-30");
            Assert.Equal(new double[] { 0, -10, 100, -10 }, Ends(Cad.Figures()[1]));
        }

        [Fact]
        public void TrimALineAtACrossingEdge()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            Cad.Type("Line", "50,-50", "50,50", "");
            // The vertical line picked at 50,40 is the cutting edge. The pick 80,0 lies right of
            // the crossing at x 50, so that part goes and 0,0–50,0 stays.
            Cad.Type("Trim", "50,40", "", "80,0");
            Assert.Equal(new double[] { 0, 0, 50, 0 }, Ends(Cad.Figures()[0]));
        }

        [Fact]
        public void ExtendALineToABoundary()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "40,0", "");
            Cad.Type("Line", "100,-50", "100,50", "");
            // The vertical line at x 100 is the boundary. The pick 35,0 is nearer the end 40,0,
            // which is moved out to 100,0.
            Cad.Type("Extend", "100,40", "", "35,0");
            Assert.Equal(new double[] { 0, 0, 100, 0 }, Ends(Cad.Figures()[0]));
        }

        [Fact]
        public void BreakALineBetweenTwoPointsAfterAMissedPick()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            // The pick 50,200 misses and writes the message checked below. 50,0 then takes the
            // line, and the points 30,0 and 70,0 cut out its middle, leaving 0,0–30,0 and
            // 70,0–100,0.
            Cad.Type("Break", "50,200", "50,0", "30,0", "70,0");
            Assert.Contains(Cad.Text("${res:CMD.Prompt.Break.Can't find entities}"), Cad.History.ToString());
            Assert.Equal(new double[] { 0, 0, 30, 0 }, Ends(Cad.Figures()[0]));
            Assert.Equal(new double[] { 70, 0, 100, 0 }, Ends(Cad.Figures()[1]));
        }

        [Fact]
        public void FilletTwoCrossingLinesWithRadius5()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "-50,0", "50,0", "");
            Cad.Type("Line", "0,-50", "0,50", "");
            // Picks 30,0 and 0,30 keep the positive halves of the lines crossing at 0,0. Radius 5
            // trims them back to 5,0 and 0,5 and joins them with an arc centred at 5,5. That arc
            // runs from π, pointing to 0,5, to 1.5π, pointing to 5,0.
            Cad.Type("Fillet", "5", "30,0", "0,30");
            Assert.Equal(new double[] { 5, 0, 50, 0 }, Ends(Cad.Figures<vdLine>()[0]));
            Assert.Equal(new double[] { 0, 5, 0, 50 }, Ends(Cad.Figures<vdLine>()[1]));
            vdArc arc = Assert.Single(Cad.Figures<vdArc>());
            Assert.Equal(new double[] { 5, 5 }, Cad.XY(arc.CenterPoint));
            Assert.Equal(5, arc.Radius, 6);
            Assert.Equal(Math.PI, arc.StartAngle, 6);
            Assert.Equal(Math.PI * 1.5, arc.EndAngle, 6);
        }

        [Fact]
        public void ExplodeAPolylineIntoLinesAndArcs()
        {
            Cad.NewDrawing();
            // The arc entries 150,50 and 100,100 lie with the start 100,0 on the circle of centre
            // 100,50 and radius 50, which the exploded arc must keep.
            Cad.Type("PolyLine", "0,0", "100,0", "a", "150,50", "100,100", "");
            Cad.Type("Explode", "50,0", "");
            Assert.Single(Cad.Figures<vdLine>());
            Assert.Equal(50, Assert.Single(Cad.Figures<vdArc>()).Radius, 6);
            Assert.Empty(Cad.Figures<vdPolyline>());
        }

        [Fact]
        public void StretchTheCornerOfARectangleCrossedByAWindow()
        {
            Cad.NewDrawing();
            Cad.Type("PolyLine", "0,0", "400,0", "400,200", "0,200", "c");
            // The crossing window 350,150 to 450,250 holds only the vertex 400,200 at index 2. The
            // displacement from 400,200 to 420,220 moves it alone, while vertex 1 at 400,0 stays.
            Cad.Type("Stretch", "c", "350,150", "450,250", "", "400,200", "420,220");
            vdPolyline rectangle = Assert.Single(Cad.Figures<vdPolyline>());
            Assert.Equal(new double[] { 420, 220 }, Cad.XY(rectangle.GetVertexAt(2)));
            Assert.Equal(new double[] { 400, 0 }, Cad.XY(rectangle.GetVertexAt(1)));
        }

        [Fact]
        public void StretchLeavesEveryArcInTheWindowAlone()
        {
            Cad.NewDrawing();
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 0, 0, 0 }, 10, 0, Math.PI / 2);
            Cad.VDraw.ActiveDocument.Entities.AddArc(new double[] { 30, 0, 0 }, 10, 0, Math.PI / 2);
            Cad.Type("Line", "40,0", "100,0", "");
            // The window -20,-20 to 50,20 holds both arcs and the line end 40,0. Moving by (100,0)
            // takes that end to 140,0 while 100,0 stays. The arc at 30,0 keeps its centre even
            // though it lies wholly inside.
            Cad.Type("Stretch", "c", "-20,-20", "50,20", "", "0,0", "100,0");
            Assert.Equal("100,0 140,0", Assert.Single(Cad.Lines()));
            Assert.Equal(new double[] { 30, 0 }, Cad.XY(Cad.Figures<vdArc>()[1].CenterPoint));
        }

        [Fact]
        public void MakeBlockKeepsTheSourceAndInsertBlockPlacesIt()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            // After picking the line at 5,0 and ending the selection, bbbbb1 is given B1 as the
            // name and 0,0 as the base point.
            Cad.Type("bbbbb1", "5,0", "", "B1", "0,0");
            Assert.NotNull(Cad.VDraw.ActiveDocument.Blocks.FindName("B1"));
            // The form that aaaaa1 opens is accepted unchanged. Then 50,50, scale 2 and 90 degrees
            // set the insert, whose rotation is kept in radians as π/2.
            Cad.AnswerDialog<System.Windows.Forms.Form>(delegate { });
            Cad.Type("aaaaa1", "50,50", "2", "90");
            vdInsert insert = Assert.Single(Cad.Figures<vdInsert>());
            Assert.Equal(new double[] { 50, 50 }, Cad.XY(insert.InsertionPoint));
            Assert.Equal(2, insert.Xscale, 6);
            Assert.Equal(Math.PI / 2, insert.Rotation, 6);
            Assert.Single(Cad.Figures<vdLine>());
        }

        [Fact]
        public void SelectionEmptiedInRemoveModeIsRefusedWithoutAskingForPoints()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            List<string> prompts = new List<string>();
            Action<string> onPrompt = delegate(string s) { prompts.Add(s); };
            // The event is static, so the handler is taken off right after the command to keep it
            // from seeing the prompts of later tests.
            BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged += onPrompt;
            // r switches to remove mode, and the second pick at 5,0 takes the only line back out.
            // The empty entry then closes an empty selection, which must end the command before
            // any base point prompt.
            Cad.Type("Move", "5,0", "r", "5,0", "");
            BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged -= onPrompt;
            Assert.Null(CmdMgr.CurCmd);
            Assert.DoesNotContain(Cad.Text("${res:CMD.Prompt.Move.From point}"), prompts);
        }

        [Fact]
        public void ACommandStartedInsideMoveLeavesMoveRunning()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            bool bStarted = false;
            Action<string> onPrompt = delegate(string s)
            {
                // bStarted makes the nested ZoomAll run only at the first base point prompt, even
                // if that prompt is shown again.
                if (!bStarted && s == Cad.Text("${res:CMD.Prompt.Move.From point}"))
                {
                    bStarted = true;
                    CmdMgr.Instance.Run("ZoomAll");
                }
            };
            BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged += onPrompt;
            Cad.Type("Move", "5,0", "", "0,0", "5,5");
            BELSAZO.CAD.Command.Msg.msgPromptChange.PromptChanged -= onPrompt;
            Assert.True(bStarted);
            Assert.Equal(new double[] { 5, 5, 15, 5 }, Ends(Assert.Single(Cad.Figures())));
        }

        [Fact]
        public void ShiftPickTakesAnEntityOutOfTheSelection()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            Cad.Type("Line", "0,100", "10,100", "");
            // The static flag is set only around this command and cleared after it. While it is
            // set, the pick at 5,0 takes the line at y 0 out of the all selection, so only the
            // line at y 100 is erased.
            BELSAZO.CAD.Command.Common.bShiftKeyDown = true;
            Cad.Type("Erase", "all", "5,0", "");
            BELSAZO.CAD.Command.Common.bShiftKeyDown = false;
            Assert.Equal(new double[] { 0, 0, 10, 0 }, Ends(Assert.Single(Cad.Figures())));
        }

        [Fact]
        public void PreselectedEntitiesAreMovedWithoutAskingAgain()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            // The line picked at 5,0 stays selected after Select ends, so Move goes straight to
            // the base point 0,0 and the target 5,5.
            Cad.Type("Select", "5,0", "");
            Cad.Type("Move", "0,0", "5,5");
            Assert.Equal(new double[] { 5, 5, 15, 5 }, Ends(Assert.Single(Cad.Figures())));
        }

        [Fact]
        public void EraseLastOnAnEmptyDrawingTakesNothing()
        {
            Cad.NewDrawing();
            // l finds no figure in the empty drawing. The line drawn afterwards must then be the
            // only figure, untouched by that erase.
            Cad.Type("Erase", "l", "");
            Cad.Type("Line", "0,0", "10,0", "");
            Assert.Equal(new double[] { 0, 0, 10, 0 }, Ends(Assert.Single(Cad.Figures())));
        }
    }
}
