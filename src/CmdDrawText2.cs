/*
 * Places a text entity in four steps: the insertion point, a height typed through WaitKeyInput,
 * the string, and the angle, which is either picked as a line from the insertion point or typed in
 * degrees. The entity is added with its string blanked, so that during step 3 DrawDynamicDraft can
 * preview the text turned toward the mouse without the real entity showing. The string is restored
 * once the angle is known. nStep drives the prompts, the preview and InputDispose, so it must
 * advance in the order Execute follows.
 */
using System;
using System.Drawing;
using System.Text;

using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Gui;
using BELSAZO.Common;

namespace BELSAZO.CAD.Command
{
    public class CmdDrawText2 : CustomDynamicDrawCmd
    {
        ////////////////////////////////////////////////////////////////////
        //
        //        text   dynamic
        //
        private double dTextHeight = 0.0;

        /// <summary>
        /// Set from geomAngle on the picked path and in the preview; the typed path stores radians
        /// converted from degrees.
        /// </summary>
        private double dTextAngle = 0.0;

        private Object ptText = null;

        /// <summary>
        /// Last mouse point during the angle step, used only to measure the preview angle.
        /// </summary>
        private Object p2 = null;

        private AbstractDrawCmd.Condition conditionTextHeight = null;

        /// <summary>
        /// Keeps the entered string while the entity itself holds an empty one.
        /// </summary>
        private string strText = string.Empty;

        private vdText obtext = null;

        public CmdDrawText2()
        {
            ptText = p2 = null;
            dTextHeight = 0.0;
            dTextAngle = 0.0;
            obtext = null;
            strText = string.Empty;

            conditionTextHeight = new Condition(GetTextHeight);

            this.strID = "Text";
        }

        private bool GetTextHeight(string strIn)
        {
            try
            {
                // On failure it returns false and dTextHeight keeps its previous value.
                dTextHeight = double.Parse(strIn);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override void Initialize()
        {
            // dTextHeight is left as it is, so the last height becomes the default shown in the
            // next run's height prompt.
            ptText = p2 = null;
            dTextAngle = 0.0;
            obtext = null;
            strText = string.Empty;

            base.Initialize();
        }

        public override bool Execute()
        {
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

            ptText = axvdpro.Utility.GetPoint();
            if (null == ptText)
            {
                return false;
            }

            nStep++;
            string strCondition = GetPrompt(nStep)
                        + " <" + string.Format("{0:N2}", dTextHeight) + ">";

            // The default in angle brackets is the current height, such as <2.50>; after the wait,
            // Common.bCancel tells whether the input was cancelled.
            WaitKeyInput(strCondition, conditionTextHeight);

            if (Common.bCancel) return false;

            nStep++;
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // GetString fills strText by reference, and null means no string was entered.
            axvdpro.Utility.GetString(ref strText);
            if (null == strText)
            {
                return false;
            }

            obtext = axvdpro.ActiveDocument.Entities.AddText(strText,
                                                            ptText,
                                                            dTextHeight) as vdText;

            // Blanking the string keeps the added entity from showing text while the step-3
            // preview draws it.
            obtext.TextString = string.Empty;

            if (null == obtext)
            {
                return false;
            }

            nStep++;
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // The angle is measured from ptText to the second point of the rubber-band line, and
            // the string is restored only after a point is returned.
            object objRefLine = axvdpro.Utility.GetLine(ptText);
            if (null == objRefLine)
            {
                return false;
            }

            obtext.TextString = strText;
            // The geomAngle result goes directly to Rotate about the insertion point.
            dTextAngle = axvdpro.Utility.geomAngle(ptText, objRefLine);

            obtext.Rotate(ptText, dTextAngle);
            obtext.Invalidate();

            return true;
        }

        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = string.Empty;
            switch (nStepNo)
            {
                case 0:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.InsertionPoint}");
                    break;
                case 1:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.TextHeight}");
                    break;
                case 2:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.String}");
                    break;
                case 3:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.TextAngle}");
                    break;
                default:
                    break;
            }

            return strPrompt;
        }

        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            // The preview runs only at step 3, when obtext exists; it draws strText with the
            // entity's style and justification at the angle from ptText to the mouse.
            if (3 == nStep)
            {
                p2 = new double[] { e.currentPoint.x, e.currentPoint.y, e.currentPoint.z };
                e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
                dTextAngle = axvdpro.Utility.geomAngle(ptText, p2);

                double[] p1 = ptText as double[];
                vdTextstyle tstyle = axvdpro.ActiveDocument.TextStyles.FindName(obtext.StyleName);

                e.render.Drawtext(strText,
                    p1[0], p1[1], p1[2],
                    tstyle,
                    dTextHeight, dTextAngle, obtext.HorJustify, obtext.VerJustify);
            }

        }

        public override void InputDispose(string strIn)
        {
            // At step 3 a typed number is read as degrees, so 90 becomes PI/2 radians. Text that
            // does not parse is dropped by the empty catch and nothing is posted.
            if (3 == nStep)
            {
                try
                {
                    dTextAngle = double.Parse(strIn) * Math.PI / 180.0;
                    // The blanked text gets its string back and the typed angle, and the
                    // command is ended with Esc, instead of going on through the picked-line path.
                    obtext.TextString = strText;
                    obtext.Rotate(ptText, dTextAngle);

                    axvdpro.DrawEntity(obtext, (short)0);

                    CmdMgr.Instance.DefaultVDrawCmd("Esc");
                }
                catch
                { ;}
            }
            else
            {
                // At the other steps the text is posted to the control, and only at step 0 does a
                // failed Position match write an invalid-point message.
                if (axvdpro.PostCommandString(strIn))
                {
                    string strProperty = "Position";
                    int nMatchNumber = CheckRegEx(strIn, strProperty);

                    if (nMatchNumber < 1 && 0 == nStep)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    }
                }
            }
        }
    }
}
