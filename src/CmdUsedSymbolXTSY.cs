/*
 * Places an XTSY symbol in several steps. A dialog first collects the index, the DYTH value and
 * the upper and lower texts. Then the user picks a base point and a second point. After the second
 * point, the base class builds the figures, and they are added to the active document. Two more
 * points are then requested. nStep advances after each successful step, and GetPrompt and
 * InputDispose use it to choose prompts and keyboard options.
 */
namespace BELSAZO.CAD.Command
{
    using System;
    using BELSAZO.CAD.Gui;

    public class CmdUsedSymbolXTSY : AbstractUsedSymbolCmd
    {
        private object p1;
        private object p2;
        private object p3;
        private object p4;
        /// <summary>
        /// These defaults are restored by Initialize, so each run of the command starts from the
        /// same values.
        /// </summary>
        private string strIndex = "1";
        private string strDYTH = "-";
        private string strUpText = string.Empty;
        private string strDownText = string.Empty;

        public CmdUsedSymbolXTSY() : base()
        {
            this.strID = "XTSY";
            p2 = this.p1 = p3 = this.p4 = null;
        }

        public override bool Execute()
        {
            XTSYDlg dlg = new XTSYDlg(AbstractCmd.stringParserService);
            // Cancelling the dialog ends the command before any point is requested.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                nStep++;
                strIndex = dlg.strIndex;
                strDYTH = dlg.strDYTH;
                strUpText = dlg.strUpText;
                strDownText = dlg.strDownText;
            }
            else return false;

            Msg.msgPromptChange.OnPromptChange(GetPrompt(base.nStep));
            // A null point ends the command, and nothing is added to the document.
            p1 = axvdpro.Utility.GetPoint();
            if (p1 == null) return false;
            nStep++;

            Msg.msgPromptChange.OnPromptChange(GetPrompt(base.nStep));
            do
            {
                // The point is requested again while it matches p1, so the symbol is never built
                // from two identical points.
                p2 = axvdpro.Utility.GetLine(p1);
            } while (IsSamePoint(p1, p2));
            if (p2 == null) return false;
            // Runs only once both points are set, and before the remaining two points are picked.
            ComputeXTSY();
            nStep++;

            Msg.msgPromptChange.OnPromptChange(GetPrompt(base.nStep));
            do p3 = axvdpro.Utility.GetPoint();
            while (base.IsSamePoint(p1, p3));

            if (p3 == null) return false;
            nStep++;

            Msg.msgPromptChange.OnPromptChange(GetPrompt(base.nStep));
            do p4 = axvdpro.Utility.GetPoint();
            while (IsSamePoint(p1, p4));
            if (p4 == null) return false;
            nStep++;

            return true;
        }

        public override void Initialize()
        {
            // Resets the points and the dialog values before the base reset, so a new run does not
            // reuse the last symbol's input.
            this.p1 = this.p2 = this.p3 = this.p4 = null;
            strIndex = "1";
            strDYTH = "-";
            strUpText = string.Empty;
            strDownText = string.Empty;
            base.Initialize();
        }

        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            // Tracks the cursor as a three-element x, y, z array while the line is being picked.
            this.p2 = new double[3] { e.currentPoint.x, e.currentPoint.y, e.currentPoint.z };
        }
        private void ComputeXTSY()
        {
            System.Collections.ArrayList listGragh = null;
            // listGragh starts as null and is filled by the base method through the ref argument;
            // each figure is added to the active document's entities and invalidated so that it
            // redraws.
            ComputeLargeReferenceCircle(p1, p2, strIndex, strDYTH, strUpText, strDownText, ref listGragh);
            foreach (VDrawI5.vdFigure figure in listGragh)
            {
                axvdpro.ActiveDocument.Entities.AddItem(figure);
                figure.Invalidate();
            }
        }
        protected override string GetPrompt(int nStepNo)
        {

            string strPrompt = string.Empty;
            // Only steps 1 and 2 have prompt text; every other step gets an empty string.
            switch (nStepNo)
            {
                case 1:
                    strPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.XTSY.Base point}");
                    break;
                case 2:
                    strPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.XTSY.Circle Radius}");
                    break;
                default:
                    break;
            }
            return strPrompt;
        }
        public override void InputDispose(string strIn)
        {
            // At step 1, typing "th" in any letter case asks for the text height instead of being
            // sent to the drawing control. The default is shown to one decimal place, so a height
            // of 3.5 appears as " <3.5>:".
            if (this.nStep == 1 && strIn.ToLower() == "th")
            {
                string strPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.SetTextHeight}");
                this.WaitKeyInput(strPrompt + string.Format(" <{0:N1}>:", Common.dUsedSymbolTextHeight), conditionTextHeight);
                return;
            }
            axvdpro.PostCommandString(strIn);
        }

    }
}
