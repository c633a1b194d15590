/*
 * Covers basic typed input on a new drawing: drawing lines, refusing text at a point prompt, undo
 * and redo, command names in any case with the empty entry repeating, and opening a second
 * drawing.
 */
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui;

namespace BELSAZO.Tests
{
    public class StartTests
    {
        [Fact]
        public void LineDrawsAClosedTriangle()
        {
            Cad.NewDrawing();
            // @0,50 is relative to the last point 100,0, giving 100,50. c closes back to 0,0,
            // making three lines.
            Cad.Type("Line", "0,0", "100,0", "@0,50", "c");
            vdFigure[] lines = Cad.Figures();
            Assert.Equal(3, lines.Length);
            double[] end = (double[])((vdLine)lines[1]).EndPoint;
            Assert.Equal(new double[] { 100, 50 }, new double[] { end[0], end[1] });
            Assert.Equal(new double[] { 0, 0 }, Cad.XY(((vdLine)lines[2]).EndPoint));
        }

        [Fact]
        public void PointPromptRefusesTextAndKeepsWaiting()
        {
            Cad.NewDrawing();
            // abc is refused with the message checked below and the prompt keeps waiting, so 10,0
            // still ends the one line.
            Cad.Type("Line", "0,0", "abc", "10,0", "");
            Assert.Contains(Cad.Text("${res:CMD.Prompt.Need Point Or Parameter}"), Cad.History.ToString());
            Assert.Single(Cad.Figures());
        }

        [Fact]
        public void UndoTakesTheCommandAwayAndRedoBringsItBack()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "10,10", "");
            // Undo removes both lines of the single Line command at once, and Redo restores both.
            Cad.Type("Undo");
            Assert.Empty(Cad.Figures());
            Cad.Type("Redo");
            Assert.Equal(2, Cad.Figures().Length);
        }

        [Fact]
        public void CommandIdsAreCaseInsensitiveAndEmptyLineRepeats()
        {
            Cad.NewDrawing();
            Cad.Type("line", "0,0", "10,0", "");
            // The empty entry repeats Line, so 0,5 to 10,5 adds a second line.
            Cad.Type("", "0,5", "10,5", "");
            Assert.Equal(2, Cad.Figures().Length);
        }

        [Fact]
        public void NewOpensASecondDrawing()
        {
            Cad.NewDrawing();
            Cad.Type("Line", "0,0", "10,0", "");
            object first = Cad.VDraw;
            // A second NewDrawing gives Cad.VDraw another object, and the new drawing holds none
            // of the first one's figures.
            Cad.NewDrawing();
            Assert.NotSame(first, Cad.VDraw);
            Assert.Empty(Cad.Figures());
        }
    }
}
