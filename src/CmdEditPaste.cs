/*
 * Pastes the clipboard contents as a new figure and lets the user place it while a copy follows
 * the cursor. Execute pastes at the origin, measures the pasted figure's bounding box and keeps a
 * copy in fTemp, which DrawDynamicDraft moves under the cursor while GetPoint waits. The picked
 * point is shifted by half the box size before the real figure is moved there. Oldpt ties the two
 * together: null means the preview copy still sits at the origin, otherwise it holds where the
 * copy was last moved. ConvertPrompt sets nStep to 1 so that InputDispose checks typed text as a
 * position.
 */
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Toolbar mouse click action handler
    /// </summary>
    public class CmdEditPaste : CustomDynamicDrawCmd
    {
        vdFigure figure;		//绘制的图纸
        vdFigure fTemp;		//动态绘制时的镜象图形
        double[] Oldpt;		//原坐标
        /// <summary>
        /// Width and height of the pasted figure's bounding box, set in Execute; half of each is
        /// added to every placement point.
        /// </summary>
        double dDx;
        double dDy;
        public CmdEditPaste()
            : base()
        {
            strID = "PasteClip";
        }

        public override bool Execute()
        {
            // The paste is made at (0,0), and the same origin is the "from" point of the first
            // Move, so moving to a point translates the figure by that point.
            double[] obj = new double[2] { 0, 0 };
            if (!axvdpro.CommandAction.CmdClipPaste(obj))
                return false;
            // Takes the pasted figure to be the last entity the paste appended.
            figure = axvdpro.ActiveDocument.Entities.Last;
            // The box is read as two corners, so with {0,0,4,2} dDx is 4 and dDy is 2.
            double[] d = (double[])figure.GetBoundingBox();
            dDx = d[2] - d[0];
            dDy = d[3] - d[1];

            // The preview moves only this copy, so dragging never moves the real figure.
            fTemp = (vdFigure)figure.Copy();
            figure.HighLight = VdConstHighLight.vdrHighLighted;

            axvdpro.Prompt("Insertion point:");

            double[] InPoint = (double[])axvdpro.Utility.GetPoint();
            // When AfterWaitInput returns true, Execute returns false before the figure is moved.
            if (AfterWaitInput()) return false;

            if (InPoint == null)
            {
                // No point was picked, so the last entity, the pasted figure, is erased and the
                // preview state is reset.
                axvdpro.ActiveDocument.Entities.Last.Erase();
                Oldpt = null;
                return false;
            }
            // Picking (10,10) with a 4 by 2 box gives (12,11), the same spot the preview used.
            InPoint[0] += dDx / 2;
            InPoint[1] += dDy / 2;

            // Resets the preview so the next paste starts again from the origin.
            Oldpt = null;
            figure.Move(obj, InPoint);
            figure.HighLight = VdConstHighLight.vdrNormal;
            figure.Invalidate();
            return true;
        }

        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            // Builds the same half-box offset as Execute so the preview lands where the final
            // figure will.
            double[] InPoint = new double[3];
            InPoint[0] = e.currentPoint.x + dDx / 2;
            InPoint[1] = e.currentPoint.y + dDy / 2;
            InPoint[2] = e.currentPoint.z;

            e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
            // The first frame moves the copy from the origin; later frames move it from its last
            // position, so each Move is an increment and Oldpt is then overwritten in place.
            if (Oldpt == null)
            {
                double[] obj = new double[2] { 0, 0 };
                fTemp.Move(obj, InPoint);
                Oldpt = new double[3];
            }
            else
            {
                fTemp.Move(Oldpt, InPoint);
            }
            Oldpt[0] = InPoint[0];
            Oldpt[1] = InPoint[1];
            Oldpt[2] = InPoint[2];
            e.render.DrawEntity(fTemp);
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strPrompt1 = string.Empty;
            // Only "Insertion point:" is translated; any other prompt yields an empty string and
            // leaves nStep as it was.
            switch (strPrompt)
            {
                case "Insertion point:":
                    strPrompt1 = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    nStep = 1;
                    break;
            }
            return strPrompt1;
        }

        public override void InputDispose(string strIn)
        {
            if (1 == nStep)
            {
                string strRegEx = "Position";
                // While at step 1, text that CheckRegEx matches below index 1 is rejected with an
                // invalid-point message and is not forwarded.
                int index = CheckRegEx(strIn, strRegEx);
                if (index < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
            // Accepted text, or any text outside step 1, is passed on to the drawing control as a
            // command string.
            axvdpro.PostCommandString(strIn);
        }
    }
}
