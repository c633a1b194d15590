/*
 * Draws a symbol made of a V arrow at a base point, a horizontal shelf with one or more text lines
 * on it, and a base line. Execute first collects text lines through WaitKeyInput, then takes the
 * base point p1 and the text position p2. ComputeBG turns p1, p2 and the longest text into arrow,
 * shelf and line points held in fields. CreatBG adds those points as entities, and
 * DrawDynamicDraft draws them as a preview while p2 follows the cursor. InputDispose handles typed
 * input for each step: th sets the text height, and y and n switch bTextDownlead between a shelf
 * on the arrow top and a leader down to a separate shelf.
 */
using System;
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    public class CmdUsedSymbolBZHBG : AbstractUsedSymbolCmd
    {
        private System.Collections.ArrayList aText;		//存放标注内容
        /// <summary>
        /// Base point and text position as returned by Utility.GetPoint; both are cast to double[]
        /// holding x, y and z wherever they are used.
        /// </summary>
        private object p1, p2;			
        private double[] adPtArrowDown;		//　B点坐标（箭头下端点）
        private double[] adPtArrowLeft;		//　A点坐标（箭头左端点）
        private double[] adPtArrowRight;		// C点坐标（箭头右端点）

        private double[] adPtLeft;			//　左下角点坐标
        private double[] adPtRight;			//　右下角点坐标
        private double[] adPtLineLeft;		//　左直线起点坐标
        private double[] adPtLineRight;		//　左直线终点坐标
        /// <summary>
        /// Wraps GetText so each line typed at the text prompt is appended to aText.
        /// </summary>
        private Condition conditionGetText;
        /// <summary>
        /// false draws the shelf from the arrow's top; true closes the arrow top and runs a leader
        /// to a shelf at p2's height. Initialize does not reset it, so the last choice carries
        /// over.
        /// </summary>
        private bool bTextDownlead;           //假如标注里多多行文本,确定这段文本是否是向下引的
        /// <summary>
        /// True only while the th text-height prompt is open; during that time InputDispose checks
        /// input as a number instead of a point.
        /// </summary>
        private bool bTextHeightInput;


        public CmdUsedSymbolBZHBG()
        {
            strID = "BZHBG";			//命令ID

            p1 = p2 = null;
            aText = new System.Collections.ArrayList();

            adPtArrowDown = new double[3];
            adPtArrowLeft = new double[3];
            adPtArrowRight = new double[3];

            adPtLeft = new double[3];
            adPtRight = new double[3];
            adPtLineLeft = new double[3];
            adPtLineRight = new double[3];

            bTextDownlead = false;



            conditionGetText = new Condition(GetText);
        }

        /// <summary>
        /// Accepts every entry as typed, including empty or repeated lines, and returns true.
        /// </summary>
        private bool GetText(string strIn)
        {
            aText.Add(strIn);
            return true;
        }

        public override void Initialize()
        {
            // Clears the points and text from the previous run so a new run starts empty;
            // bTextDownlead keeps its value.
            p1 = p2 = null;
            aText.Clear();
            bTextHeightInput = false;
            base.Initialize();
        }

        public override bool Execute()
        {
            string strMessage = "";

            strMessage = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.BZHBG.GetBGText}");

            // Each pass prompts for one more text line, and the loop ends when WaitKeyInput
            // returns false, so several lines can be entered.
            while (WaitKeyInput(strMessage, conditionGetText))
            {
                ;
            }

            // A cancel during text entry ends the command before any point is requested.
            if (Common.bCancel)
            {
                return false;
            }

            // Moving to the next step makes GetPrompt and InputDispose switch to the base-point
            // stage.
            nStep++;

            if (false != bEscKeyDown)
            {
                return false;
            }

            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

            p1 = axvdpro.Utility.GetPoint();

            if (p1 == null)
            {
                return false;
            }

            nStep++;

            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

            // Repeats until IsSamePoint says p2 differs from p1, so the shelf cannot collapse onto
            // the base point.
            do
            {
                p2 = axvdpro.Utility.GetPoint();
            } while (IsSamePoint(p1, p2));

            if (p2 == null)
            {
                return false;
            }

            nStep++;

            // Entities are created only after both points are in place.
            CreatBG();

            return true;
        }

        /// <summary>
        /// Recomputes the geometry, adds the two arrow legs, then the lines for the current style,
        /// then one text entity for each entry in aText.
        /// </summary>
        private void CreatBG()
        {
            ComputeBG();

            vdLine element = null;
            vdText text = null;

            element = axvdpro.ActiveDocument.Entities.AddLine(adPtArrowDown, adPtArrowLeft);
            element.Invalidate();

            element = axvdpro.ActiveDocument.Entities.AddLine(adPtArrowDown, adPtArrowRight);
            element.Invalidate();

            // Without a lead: a shelf from arrowLeft across the arrow top to adPtRight, plus the
            // base line. With a lead: a closed arrow top, a leader to adPtLeft, a shelf to
            // adPtRight, and the base line.
            if (!bTextDownlead)
            {
                element = axvdpro.ActiveDocument.Entities.AddLine(adPtArrowLeft, adPtRight);
                element.Invalidate();
                element = axvdpro.ActiveDocument.Entities.AddLine(adPtLineLeft, adPtLineRight);
                element.Invalidate();
            }
            else
            {
                element = axvdpro.ActiveDocument.Entities.AddLine(adPtArrowLeft, adPtArrowRight);
                element.Invalidate();
                element = axvdpro.ActiveDocument.Entities.AddLine(adPtArrowDown, adPtLeft);
                element.Invalidate();
                element = axvdpro.ActiveDocument.Entities.AddLine(adPtLeft, adPtRight);
                element.Invalidate();
                element = axvdpro.ActiveDocument.Entities.AddLine(adPtLineLeft, adPtLineRight);
                element.Invalidate();
            }
            double[] x = (double[])adPtLeft.Clone();
            double dHeight = Common.dUsedSymbolTextHeight;
            double[] pStart = (double[])p1;
            double[] pEnd = (double[])p2;
            VdConstHorJust HorJustify = VdConstHorJust.vdAlignLeft;


            // Text is right-justified when p2 lies left of p1, so it extends away from the arrow.
            if (pEnd[0] < pStart[0])
            {
                HorJustify = VdConstHorJust.vdAlignRight;
            }

            // Above p1 the start y drops one height and each line rises 1.1 heights; e.g. height
            // 300 and shelf y 1000 give 1030, 1360 and 1690. Below p1 the loop runs backwards and
            // moves down, so in both cases the first entry is the lowest line.
            if (pEnd[1] >= pStart[1])
            {
                x[1] -= dHeight;

                for (int i = 0; i < aText.Count; i++)
                {
                    x[1] += dHeight * 1.1;
                    vdTextstyle ts = axvdpro.ActiveDocument.TextStyles.FindName(axvdpro.ActiveDocument.ActiveTextStyle);

                    text = axvdpro.ActiveDocument.Entities.AddText((String)aText[i], x, dHeight);
                    text.HorJustify = HorJustify;
                    text.Invalidate();
                }
            }
            else
            {
                for (int i = aText.Count - 1; i >= 0; i--)
                {
                    x[1] -= dHeight * 1.1;
                    vdTextstyle ts = axvdpro.ActiveDocument.TextStyles.FindName(axvdpro.ActiveDocument.ActiveTextStyle);

                    text = axvdpro.ActiveDocument.Entities.AddText((String)aText[i], x, dHeight);
                    text.HorJustify = HorJustify;
                    text.Invalidate();
                }
            }
        }

        /// <summary>
        /// Fills every point field from p1, p2, the text height and the longest text; CreatBG and
        /// DrawDynamicDraft both rely on these fields being current.
        /// </summary>
        private void ComputeBG()
        {
            double[] pStart = (double[])p1;
            double[] pEnd = (double[])p2;

            vdTextstyle ts = axvdpro.ActiveDocument.TextStyles.FindName(axvdpro.ActiveDocument.ActiveTextStyle);
            double dScale = 1;

            dScale = 1;

            // Shelf length is the character count of the longest line times the text height, never
            // less than one height; e.g. 3 characters at height 300 give 900, and no text gives
            // 300.
            double len = dScale * TextArrayMaxLength() * Common.dUsedSymbolTextHeight;

            if (len < Common.dUsedSymbolTextHeight)
            {
                len = Common.dUsedSymbolTextHeight;
            }

            double dHigh = Common.dUsedSymbolTextHeight;
            double dVertialScale = Common.dUsedSymbolTextHeight;

            // dHigh and the arrow half-width dVertialScale flip sign with p2's direction,
            // mirroring the symbol downward or leftward; len flips along with the horizontal sign.
            if (pEnd[1] < pStart[1])
            {
                dHigh = -dHigh;
            }

            if (pEnd[0] < pStart[0])
            {
                dVertialScale = -dVertialScale;
                len = -len;
            }

            if (!bTextDownlead)
            {
                double dup_high = 1.0;
                double dup_VerticalScale_1 = 1.0;
                double dup_VerticalScale_2 = 1.0;

                // Example with height 300, len 900, p1 (0,0) and p2 (2000,500): the arrow legs end
                // at (-300,300) and (300,300), and the shelf ends at (1200,300) before the shift
                // below.
                adPtArrowDown[0] = pStart[0];
                adPtArrowDown[1] = pStart[1];
                adPtArrowDown[2] = pStart[2];

                adPtArrowLeft[0] = pStart[0] - dVertialScale * dup_VerticalScale_2;
                adPtArrowLeft[1] = pStart[1] + dHigh * dup_high;
                adPtArrowLeft[2] = pStart[2];

                adPtArrowRight[0] = pStart[0] + dVertialScale * dup_VerticalScale_1;
                adPtArrowRight[1] = pStart[1] + dHigh * dup_high;
                adPtArrowRight[2] = pStart[2];

                adPtLeft[0] = adPtArrowRight[0];
                adPtLeft[1] = adPtArrowRight[1];
                adPtLeft[2] = adPtArrowRight[2];

                adPtRight[0] = pStart[0] + dVertialScale * dup_VerticalScale_1 + len;
                adPtRight[1] = adPtLeft[1];
                adPtRight[2] = pStart[2];

                adPtLineLeft[0] = pStart[0];
                adPtLineLeft[1] = pStart[1];
                adPtLineLeft[2] = pStart[2];
                // The base line reaches one half-width left of p1 only when p2's x differs from
                // p1's x by more than dTolerance.
                if ((System.Math.Abs(pEnd[0] - pStart[0]) > dTolerance))
                {
                    adPtLineLeft[0] -= dVertialScale * dup_VerticalScale_2;
                }

                adPtLineRight[0] = pStart[0] + dVertialScale * dup_VerticalScale_1;
                adPtLineRight[1] = pStart[1];
                adPtLineRight[2] = pStart[2];

                // When p2 lies beyond the unshifted shelf end, the base line runs to p2.x minus
                // len; in the example that is 2000 - 900 = 1100.
                if (pEnd[0] > pStart[0])
                {
                    if ((pEnd[0]) > (pStart[0] + len + dVertialScale * dup_VerticalScale_1))
                    {
                        adPtLineRight[0] = pEnd[0] - len;
                    }
                }
                else
                {
                    if (pEnd[0] < (pStart[0] + len + dVertialScale))
                    {
                        adPtLineRight[0] = pEnd[0] - len;
                    }
                }

                // pianyi moves the arrow and shelf sideways by how far p2 lies past the shelf end,
                // 2000 - 1200 = 800 in the example, so the tip moves to (800,0) and the shelf ends
                // at p2.x. The base line points are not moved.
                double pianyi = 0;
                if (pEnd[0] > pStart[0])
                {
                    if (pEnd[0] > (pStart[0] + len + dVertialScale * dup_VerticalScale_1))
                    {
                        pianyi = (pEnd[0] - (pStart[0] + len + dVertialScale * dup_VerticalScale_1));
                    }
                }
                else
                {
                    if (pEnd[0] < (pStart[0] + len + dVertialScale * dup_VerticalScale_2))
                    {
                        pianyi = (pEnd[0] - (pStart[0] + len + dVertialScale * dup_VerticalScale_2));
                    }
                }
                adPtArrowDown[0] += pianyi;
                adPtArrowLeft[0] += pianyi;
                adPtArrowRight[0] += pianyi;

                adPtLeft[0] += pianyi;
                adPtRight[0] += pianyi;
            }
            else
            {
                double dup_high = 1.0;
                double dup_VerticalScale_1 = 1.0;
                double dup_VerticalScale_2 = 1.0;
                double dup_lead = 2.2;
                // The shelf height follows p2.y but stays at least 2.2 heights from p1 toward p2;
                // e.g. height 300, p1.y 0 and p2.y 400 give 660.
                adPtLeft[0] = pStart[0];
                adPtLeft[1] = pEnd[1];
                if (pEnd[1] >= pStart[1])
                {
                    if (adPtLeft[1] < pStart[1] + dup_lead * dHigh)
                    {
                        adPtLeft[1] = pStart[1] + dup_lead * dHigh;
                    }
                }
                else
                {
                    if (adPtLeft[1] > pStart[1] + dup_lead * dHigh)
                    {
                        adPtLeft[1] = pStart[1] + dup_lead * dHigh;
                    }
                }

                adPtLeft[2] = pStart[2];

                adPtRight[0] = pStart[0] + dVertialScale * dup_VerticalScale_1 + len;
                adPtRight[1] = adPtLeft[1];
                adPtRight[2] = pStart[2];

                adPtArrowDown[0] = pStart[0];
                adPtArrowDown[1] = pStart[1];
                adPtArrowDown[2] = pStart[2];

                adPtArrowLeft[0] = pStart[0] - dVertialScale * dup_VerticalScale_2;
                adPtArrowLeft[1] = pStart[1] + dHigh * dup_high;
                adPtArrowLeft[2] = pStart[2];

                adPtArrowRight[0] = pStart[0] + dVertialScale * dup_VerticalScale_1;
                adPtArrowRight[1] = pStart[1] + dHigh * dup_high;
                adPtArrowRight[2] = pStart[2];

                adPtLineLeft[0] = pStart[0];
                adPtLineLeft[1] = pStart[1];
                adPtLineLeft[2] = pStart[2];
                if ((System.Math.Abs(pEnd[0] - pStart[0]) > dTolerance))
                {
                    adPtLineLeft[0] -= dVertialScale;
                }

                adPtLineRight[0] = pStart[0] + dVertialScale * dup_VerticalScale_1;
                adPtLineRight[1] = pStart[1];
                adPtLineRight[2] = pStart[2];

                if (pEnd[0] > pStart[0])
                {
                    if ((pEnd[0]) > (pStart[0] + len + dVertialScale * dup_VerticalScale_1))
                    {
                        adPtLineRight[0] = pEnd[0] - len;
                    }
                }
                else
                {
                    if (pEnd[0] < (pStart[0] + len + dVertialScale * dup_VerticalScale_1))
                    {
                        adPtLineRight[0] = pEnd[0] - len;
                    }
                }

                // The same sideways shift as the other style, applied to the arrow and both shelf
                // ends, so the leader from the tip to adPtLeft moves with them.
                double pianyi = 0;
                if (pEnd[0] > pStart[0])
                {
                    if (pEnd[0] > (pStart[0] + len + dVertialScale * dup_VerticalScale_1))
                    {
                        pianyi = (pEnd[0] - (pStart[0] + len + dVertialScale * dup_VerticalScale_1));
                    }
                }
                else
                {
                    if (pEnd[0] < (pStart[0] + len + dVertialScale * dup_VerticalScale_1))
                    {
                        pianyi = (pEnd[0] - (pStart[0] + len + dVertialScale * dup_VerticalScale_1));
                    }
                }
                adPtArrowDown[0] += pianyi;
                adPtArrowLeft[0] += pianyi;
                adPtArrowRight[0] += pianyi;

                adPtLeft[0] += pianyi;
                adPtRight[0] += pianyi;
            }
        }

        /// <summary>
        /// Counts characters with String.Length rather than rendered width, and returns 0 when
        /// there is no text.
        /// </summary>
        private int TextArrayMaxLength()
        {
            int iMaxLength = 0;

            for (int i = 0; i < aText.Count; i++)
            {
                if (iMaxLength < ((String)aText[i]).Length)
                {
                    iMaxLength = ((String)aText[i]).Length;
                }
            }

            return iMaxLength;
        }

        /// <summary>
        /// p2 follows the cursor on every event. Once nStep exceeds 1, the same geometry as CreatBG
        /// is recomputed and drawn with the dynamic pen, without adding anything to the document.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            double[] pTemp = new double[3];

            pTemp[0] = e.currentPoint.x;
            pTemp[1] = e.currentPoint.y;
            pTemp[2] = e.currentPoint.z;
            p2 = pTemp;

            if (1 < nStep)
            {
                ComputeBG();

                e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);

                e.render.Drawline(adPtArrowDown[0], adPtArrowDown[1], adPtArrowDown[2], adPtArrowLeft[0], adPtArrowLeft[1], adPtArrowLeft[2], 0);
                e.render.Drawline(adPtArrowDown[0], adPtArrowDown[1], adPtArrowDown[2], adPtArrowRight[0], adPtArrowRight[1], adPtArrowRight[2], 0);

                if (!bTextDownlead)
                {
                    e.render.Drawline(adPtArrowLeft[0], adPtArrowLeft[1], adPtArrowLeft[2], adPtRight[0], adPtRight[1], adPtRight[2], 0);
                    e.render.Drawline(adPtLineLeft[0], adPtLineLeft[1], adPtLineLeft[2], adPtLineRight[0], adPtLineRight[1], adPtLineRight[2], 0);
                }
                else
                {
                    e.render.Drawline(adPtArrowLeft[0], adPtArrowLeft[1], adPtArrowLeft[2], adPtArrowRight[0], adPtArrowRight[1], adPtArrowRight[2], 0);
                    e.render.Drawline(adPtArrowDown[0], adPtArrowDown[1], adPtArrowDown[2], adPtLeft[0], adPtLeft[1], adPtLeft[2], 0);
                    e.render.Drawline(adPtLeft[0], adPtLeft[1], adPtLeft[2], adPtRight[0], adPtRight[1], adPtRight[2], 0);
                    e.render.Drawline(adPtLineLeft[0], adPtLineLeft[1], adPtLineLeft[2], adPtLineRight[0], adPtLineRight[1], adPtLineRight[2], 0);
                }

                double[] x = (double[])adPtLeft.Clone();
                double dHeight = Common.dUsedSymbolTextHeight;
                double[] pStart = (double[])p1;
                double[] pEnd = (double[])p2;
                VdConstHorJust HorJustify = VdConstHorJust.vdAlignLeft;

                if (pEnd[0] < pStart[0])
                {
                    HorJustify = VdConstHorJust.vdAlignRight;
                }

                if (pEnd[1] >= pStart[1])
                {
                    x[1] -= dHeight;

                    for (int i = 0; i < aText.Count; i++)
                    {
                        x[1] += dHeight * 1.1;
                        vdTextstyle ts = axvdpro.ActiveDocument.TextStyles.FindName(axvdpro.ActiveDocument.ActiveTextStyle);

                        e.render.Drawtext((String)aText[i], x[0], x[1], x[2],
                            ts, dHeight, 0, HorJustify, VdConstVerJust.vdAlignBottom);
                    }
                }
                else
                {
                    for (int i = aText.Count - 1; i >= 0; i--)
                    {
                        x[1] -= dHeight * 1.1;
                        vdTextstyle ts = axvdpro.ActiveDocument.TextStyles.FindName(axvdpro.ActiveDocument.ActiveTextStyle);

                        e.render.Drawtext((String)aText[i], x[0], x[1], x[2],
                            ts, dHeight, 0, HorJustify, VdConstVerJust.vdAlignBottom);
                    }
                }
            }
        }

        /// <summary>
        /// STEP.FIRST asks for the base point, and the next step asks for the text position with
        /// wording that depends on bTextDownlead; any other step gives an empty prompt.
        /// </summary>
        protected override String GetPrompt(int nStepNo)
        {
            String Prompt = String.Empty;

            switch (nStepNo)
            {
                case (int)STEP.FIRST:
                    Prompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.BZHBG.Base point}");

                    break;
                case (int)(STEP.FIRST + 1):
                    if (!bTextDownlead)
                    {
                        Prompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.BZHBG.Text position YCBG}");
                    }
                    else
                    {
                        Prompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.BZHBG.Text position BYCBG}");
                    }

                    break;
                default:
                    break;
            }

            return Prompt;
        }

        public override void InputDispose(string strIn)
        {
            // At the base-point step, th opens a nested height prompt that uses
            // conditionTextHeight and shows the current height to one decimal; the return keeps th
            // itself from being forwarded.
            if (nStep == (int)STEP.FIRST)
            {
                if (strIn.ToLower() == "th")							//　文字高度命令
                {
                    bTextHeightInput = true;

                    string strMessage = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.UsedSymbol.SetTextHeight}");

                    WaitKeyInput(strMessage + string.Format(" <{0:N1}>:",Common.dUsedSymbolTextHeight), conditionTextHeight);

                    bTextHeightInput = false;
                    return;
                }
                else
                {
                    // Other input is checked as a number while the height prompt is open and as a
                    // point otherwise; input that fails prints a message and is not forwarded.
                    if( bTextHeightInput )
                    {
                        string strType = "Double";

                        if (CheckRegEx(strIn, strType) < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo( AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Need Numerical Value}") + "\n");
                            return;
                        }
                    }
                    else
                    {
                        string strType = "Position";

                        if (CheckRegEx(strIn, strType) < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo( AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");
                            return;
                        }
                    }
                }
            }
            else if (nStep == (int)(STEP.FIRST + 1))
            {
                // y and n only switch the style, and the refresh and new prompt make the preview
                // and wording match it; the letter is still forwarded like any other input.
                if (strIn.ToLower() == "y")
                {
                    bTextDownlead = true;
                }
                else if (strIn.ToLower() == "n")
                {
                    bTextDownlead = false;
                }
                else
                {
                    string strType = "Position";

                    if (CheckRegEx(strIn, strType) < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");
                        return;
                    }
                }

                axvdpro.Refresh();
                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            }

            // Input that gets this far is passed back to the control as a command string.
            axvdpro.PostCommandString(strIn);
        }
    }
}
