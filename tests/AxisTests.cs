/*
 * Runs the axis commands on a fresh drawing through the Cad helper and checks the lines, arcs and
 * layers they leave. Grid tests accept the dialog defaults, or first clear one of its tables or
 * tick a box, so every expected number traces back to those defaults. Figures the axis commands
 * make are expected on 轴线, while plain Line figures must survive those commands.
 */
using System;
using System.Collections.Generic;
using VDrawI5;
using Xunit;

namespace BELSAZO.Tests
{
    public class AxisTests
    {
        [Fact]
        public void SingleAxisGoesOnTheAxisLayer()
        {
            Cad.NewDrawing();
            Cad.Type("DGZHW", "0,0", "100,0");
            vdLine axis = Assert.Single(Cad.Figures<vdLine>());
            Assert.Equal("轴线", axis.LayerName);
            Assert.Equal(new List<string> { "0,0 100,0" }, Cad.Lines());
            // Layer 0 must still be active afterwards, so drawing the axis on 轴线 does not change
            // the active layer.
            Assert.Equal("0", (string)Cad.VDraw.ActiveDocument.ActiveLayer);
        }

        [Fact]
        public void RectangularGridPutsThreeBaysAndTwoDepthsAtTheInsertionPoint()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<BELSAZO.CAD.Gui.Axis.AddRectAxisDlg>(delegate { });
            // From x = 10 the bays give x = 10, 70, 130 and 190, and from y = 20 the depths give y
            // = 20, 65 and 110; a third of 60 is 20, hence horizontals from -10 to 210 and
            // verticals from 0 to 130.
            Cad.Type("JXZHW", "10,20");
            // 3 x 6000 and 2 x 4500 at 1:100 are 60 and 45 drawing units; lines overhang by a
            // third of a bay.
            Assert.Equal(new List<string>
            {
                "-10,110 210,110", "-10,20 210,20", "-10,65 210,65",
                "10,0 10,130", "130,0 130,130", "190,0 190,130", "70,0 70,130"
            }, Cad.Lines());
            Assert.All(Cad.Figures(), f => Assert.Equal("轴线", f.LayerName));
        }

        [Fact]
        public void ArcGridDrawsArcAxesAndRadialAxes()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<BELSAZO.CAD.Gui.Axis.AddArcAxisDlg>(delegate { });
            Cad.Type("YHZHW", "0,0");
            List<vdArc> arcs = Cad.Figures<vdArc>();
            Assert.Equal(new double[] { 60, 105, 150 }, arcs.ConvertAll(a => a.Radius).ToArray());
            Assert.All(arcs, a => Assert.Equal(Math.PI / 3, a.EndAngle - a.StartAngle, 9));
            List<vdLine> radials = Cad.Figures<vdLine>();
            Assert.Equal(5, radials.Count);
            // Five radials split the 60 degree span into steps of 15 degrees, measured by Atan2 of
            // each end point about the centre at the origin.
            for (int i = 0; i < 5; i++)
            {
                double[] end = (double[])radials[i].EndPoint;
                Assert.Equal(i * 15.0, Math.Atan2(end[1], end[0]) * 180 / Math.PI, 9);
            }
            Assert.All(Cad.Figures(), f => Assert.Equal("轴线", f.LayerName));
        }

        [Fact]
        public void AngleOnlyArcGridDrawsRadialsThatOvershootTheArc()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<BELSAZO.CAD.Gui.Axis.AddArcAxisDlg>(dlg => Cad.Field<System.Windows.Forms.DataGridView>(dlg, "gridLength").Rows.Clear());
            // A fifth of 62.83 is 12.566, so the radial at angle 0 runs from 60 - 12.566 = 47.434
            // to 60 + 12.566 = 72.566.
            Cad.Type("YHZHW", "0,0");
            // The arc of radius 60 over 60 degrees is 62.83 long; the radials overshoot it by a fifth of that.
            Assert.Contains("47.434,0 72.566,0", Cad.Lines());
        }

        [Fact]
        public void ClockwiseArcGridWithoutAnglesDrawsShortArcs()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<BELSAZO.CAD.Gui.Axis.AddArcAxisDlg>(dlg => { Cad.Field<System.Windows.Forms.DataGridView>(dlg, "gridAngle").Rows.Clear(); Cad.Field<System.Windows.Forms.CheckBox>(dlg, "checkBoxDeasil").Checked = true; });
            Cad.Type("YHZHW", "0,0");
            List<vdArc> arcs = Cad.Figures<vdArc>();
            // There is one arc per radius; in the check below, adding 2π before the remainder
            // keeps a clockwise span positive.
            Assert.Equal(3, arcs.Count);
            // Each arc is a short stub from the start angle, not nearly a full circle.
            Assert.All(arcs, a => Assert.True((a.EndAngle - a.StartAngle + 2 * Math.PI) % (2 * Math.PI) < 0.5));
        }

        [Fact]
        public void DeleteErasesPickedAxesOnly()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "100,0", "");
            Cad.Type("DGZHW", "0,10", "100,10");
            // Both the plain line and the axis are picked, yet only the axis may be erased.
            Cad.Type("SHCHZHX", "50,0", "50,10", "");
            Assert.Equal(new List<string> { "0,0 100,0" }, Cad.Lines());
        }

        [Fact]
        public void DuplicateAxisIsRemoved()
        {
            Cad.NewDrawing();
            Cad.Type("DGZHW", "0,0", "100,0");
            // The span 20 to 80 lies inside the first axis on the same line, so this is the only
            // duplicate; the axis at y = 10 stays.
            Cad.Type("DGZHW", "20,0", "80,0");
            Cad.Type("DGZHW", "0,10", "100,10");
            Cad.Type("XCHZHX");
            Assert.Equal(new List<string> { "0,0 100,0", "0,10 100,10" }, Cad.Lines());
            Assert.Contains(Cad.Text("${res:CMD.Prompt.Arc.delete number}") + "1", Cad.History.ToString());
        }

        [Fact]
        public void OffsetCopiesTheAxisToThePickedSideAndRefusesATextDistance()
        {
            Cad.NewDrawing();
            Cad.Type("DGZHW", "0,0", "100,0");
            // The text abc is refused with the prompt checked below; the point 30,-15 then sets
            // both the side and the distance, 15.
            Cad.Type("TJZHX", "50,0", "abc", "30,-15", "");
            Assert.Contains(Cad.Text("${res:CMD.Prompt.Offset.Need Distance Or Two Point Or Parameter}"), Cad.History.ToString());
            Assert.Equal(new List<string> { "0,-15 100,-15", "0,0 100,0" }, Cad.Lines());
            Assert.All(Cad.Figures(), f => Assert.Equal("轴线", f.LayerName));
        }

        [Fact]
        public void WindowCutTrimsCrossingAxesAndErasesThoseInside()
        {
            Cad.NewDrawing();
            Cad.Type("DGZHW", "0,0", "100,0");
            Cad.Type("DGZHW", "45,-5", "55,-5");
            Cad.Type("Line", "0,5", "100,5", "");
            // The crossing axis keeps only its parts outside x 40 to 60, the short axis lying
            // inside the window is erased, and the non-axis line at y = 5 stays whole.
            Cad.Type("ZHXJC", "40,-10", "60,10");
            Assert.Equal(new List<string> { "0,0 40,0", "0,5 100,5", "60,0 100,0" }, Cad.Lines());
        }
    }
}
