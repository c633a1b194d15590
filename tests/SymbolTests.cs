using System.Collections.Generic;
using System.Windows.Forms;
using VDrawI5;
using Xunit;
using BELSAZO.CAD.Gui;

namespace BELSAZO.Tests
{
    public class SymbolTests
    {
        private static List<T> Figures<T>() where T : vdFigure
        {
            List<T> list = new List<T>();
            foreach (vdFigure figure in Cad.Figures())
            {
                Assert.Equal("Symbols", figure.LayerName);
                if (figure is T)
                {
                    list.Add((T)figure);
                }
            }
            return list;
        }

        /// <summary>
        /// The point's x and y, rounded to 6 decimals.
        /// </summary>
        private static double[] Point(object point)
        {
            return new double[] { System.Math.Round(((double[])point)[0], 6), System.Math.Round(((double[])point)[1], 6) };
        }

        [Fact]
        public void LevelMarkStacksTheTextLinesAboveTheArrowTowardsTheSecondPoint()
        {
            Cad.NewDrawing();
            Cad.Type("BZHBG", "3.600", "(7.200)", "", "0,0", "20,5");
            Assert.Equal(4, Figures<vdLine>().Count);
            List<vdText> texts = Figures<vdText>();
            Assert.Equal(new double[] { 3.5, 3.85 }, Point(texts[0].InsertionPoint));
            Assert.Equal("(7.200)", texts[1].TextString);
            Assert.Equal(7.7, Point(texts[1].InsertionPoint)[1]);
            Assert.Equal(new double[] { 28, 3.5 }, Point(Figures<vdLine>()[2].EndPoint));
            Assert.Equal("0", (string)Cad.VDraw.ActiveDocument.ActiveLayer);
        }

        [Fact]
        public void PickerStartsTheLevelMarkWhichTurnsDownAndLeftWithTheSecondPoint()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<UsedSymbolDlg>(dlg => { });
            Cad.Type("UsedSymbol", "3.600", "", "0,0", "-20,-5");
            vdText text = Assert.Single(Figures<vdText>());
            Assert.Equal(VdConstHorJust.vdAlignRight, text.HorJustify);
            Assert.Equal(new double[] { -3.5, -7.35 }, Point(text.InsertionPoint));
            Assert.Equal(new double[] { 3.5, -3.5 }, Point(Figures<vdLine>()[0].EndPoint));
        }

        [Fact]
        public void DetailIndexDrawsTheLeaderCircleAndTheDialogTexts()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<XTSYDlg>(dlg => { Cad.Field<TextBox>(dlg, "textBoxIndex").Text = "3"; Cad.Field<TextBox>(dlg, "textBoxDYTH").Text = "12"; Cad.Field<TextBox>(dlg, "textBoxUpText").Text = "1-1"; });
            Cad.Type("XTSY", "0,0", "30,0", "0,10", "0,-10");
            Assert.Equal(new double[] { 30, 0 }, Point(Assert.Single(Figures<vdLine>()).EndPoint));
            vdCircle circle = Assert.Single(Figures<vdCircle>());
            Assert.Equal(new double[] { 25, 0 }, Point(circle.CenterPoint));
            Assert.Equal(5, circle.Radius, 6);
            Assert.Equal(new string[] { "3", "12", "1-1" }, Figures<vdText>().ConvertAll(t => t.TextString).ToArray());
        }

        [Fact]
        public void CancellingEitherDialogStartsNothing()
        {
            Cad.NewDrawing();
            Cad.AnswerDialog<UsedSymbolDlg>(null);
            Cad.Type("UsedSymbol");
            Cad.AnswerDialog<XTSYDlg>(null);
            Cad.Type("XTSY");
            Assert.DoesNotContain("bzhbg", Cad.History.ToString());
            Assert.Null(CmdMgr.CurCmd);
            Cad.Type("0,0");
            Assert.Empty(Cad.Figures());
        }
    }
}
