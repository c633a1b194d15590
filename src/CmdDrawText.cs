/*
 * Places a single-line text entity through a step-driven prompt sequence. Execute waits for an
 * insertion point and then, depending on the justification mode, asks for height and angle, for an
 * alignment point only, or for an alignment point and a height. It then asks for the string, adds
 * the text, rotates it and applies style and justification. InputDispose handles typed input by
 * the current nStep: it opens the justify or style sub-prompts, rewrites numbers and empty entries
 * into point strings, and posts the result so the pending request completes. nStep and
 * nJustifyMode are shared by both paths, and GetPrompt picks the prompt text from them.
 */
using System;
using System.Text;
using System.Windows.Forms;
using VDrawI5;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
    public class CmdDrawText : AbstractDrawCmd
    {
        /// <summary>
        /// Last text height; Initialize keeps it, so it is the default shown in the height prompt
        /// and reused on empty input or in Align mode.
        /// </summary>
        double dTextHeight;
        /// <summary>
        /// Rotation in radians as returned by geomAngle; InputDispose converts typed degrees into a
        /// point at the wanted angle.
        /// </summary>
        double dTextAngle;
        /// <summary>
        /// Insertion point, or the first alignment point in Align and Fit modes; InputDispose reads
        /// it as a double[] to build relative points.
        /// </summary>
        object ptText;
        string strText;
        /// <summary>
        /// Text style name; like the height it survives Initialize, and Execute falls back to the
        /// active style when it is empty or names no existing style.
        /// </summary>
        string strStyleName;

        vdText obtext;

        /// <summary>
        /// Justification applied to the new text, set by SetJustify and reset by Initialize only
        /// after an Align or Fit run.
        /// </summary>
        VdConstHorJust textHorJustify;
        VdConstVerJust textVerJustify;

        int nJustifyMode;   //-0,1,2  0:默认; 1Justify A; 2Justify F, 则需按对齐方式重画
        public CmdDrawText()
        {
            ptText = null;
            this.dTextHeight = 0.0;
            this.dTextAngle = 0.0;
            obtext = null;
            strText = string.Empty;
            this.strStyleName = string.Empty;

            this.textHorJustify = VdConstHorJust.vdAlignLeft;
            this.textVerJustify = VdConstVerJust.vdAlignTextBottom;
            this.nJustifyMode = 0;
            this.strID = "Text";
        }

        public override void Initialize()
        {
            ptText = null;
            this.dTextAngle = 0.0;
            obtext = null;
            strText = string.Empty;
            // Align and Fit need the second point that only their own run asks for, so the next
            // run goes back to the default justification with mode 0.
            if (this.nJustifyMode != 0)
            {
                this.textHorJustify = VdConstHorJust.vdAlignLeft;
                this.textVerJustify = VdConstVerJust.vdAlignTextBottom;
            }
            this.nJustifyMode = 0;
            base.Initialize();
        }

        public override bool Execute()
        {
            if (string.Empty == strStyleName)
            {
                strStyleName = axvdpro.ActiveDocument.ActiveTextStyle;
            }

            vdTextstyle tstyle = axvdpro.ActiveDocument.TextStyles.FindName(strStyleName);
            if (null == tstyle)
            {
                strStyleName = axvdpro.ActiveDocument.ActiveTextStyle;
            }

            // The step-0 prompt is shown before the first wait; a justify or style choice made
            // through InputDispose changes nStep and nJustifyMode, so the branch taken below
            // reflects that choice.
            Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
            ptText = axvdpro.Utility.GetPoint();
            if (AfterWaitInput())
                return false;
            if (null == ptText)
                return false;

            nStep++;

            string strPrompt = string.Empty;

            object ptSecond = null;
            object ptThird = null;
            // Default mode asks for height, then angle, each from a rubber-band line anchored at
            // the insertion point; the height prompt shows the previous height in brackets with
            // two decimals.
            if (0 == nJustifyMode)
            {
                strPrompt = GetPrompt(this.nStep) + string.Format(" <{0:N2}>", dTextHeight);
                Msg.msgPromptChange.OnPromptChange(strPrompt);

                ptSecond = axvdpro.Utility.GetLine(ptText);
                if (AfterWaitInput())
                    return false;
                if (null != ptSecond)
                {
                    // The height is the distance from the insertion point to the second pick.
                    dTextHeight = axvdpro.Utility.geomDistance(ptText, ptSecond);
                }
                else
                {
                    return false;
                }

                nStep++;

                strPrompt = GetPrompt(this.nStep) + string.Format(" <{0:N0}>", dTextAngle);
                Msg.msgPromptChange.OnPromptChange(strPrompt);

                ptSecond = axvdpro.Utility.GetLine(ptText);
                if (AfterWaitInput())
                    return false;
                if (null != ptSecond)
                {
                    dTextAngle = axvdpro.Utility.geomAngle(ptText, ptSecond);
                }
                else
                {
                    return false;
                }

                // nStep now reaches 3, the string step.
                nStep++;
            }
            else if (1 == nJustifyMode)
            {
                // Align mode keeps the previous dTextHeight and skips step 1, so the second point
                // is asked at step 2, where GetPrompt and InputDispose treat it as a point.
                nStep++;

                strPrompt = GetPrompt(this.nStep);
                Msg.msgPromptChange.OnPromptChange(strPrompt);

                ptSecond = axvdpro.Utility.GetLine(ptText);
                if (AfterWaitInput())
                    return false;
                if (null != ptSecond)
                {
                    dTextAngle = axvdpro.Utility.geomAngle(ptText, ptSecond);
                }
                else
                {
                    return false;
                }

                nStep++;
            }
            else if (2 == nJustifyMode)
            {
                // Fit mode sets nStep explicitly: 2 for the second point and 1 for the height, so
                // that InputDispose parses each typed entry by the matching rule, then 3 for the
                // string.
                nStep = 2;

                strPrompt = GetPrompt(this.nStep);
                Msg.msgPromptChange.OnPromptChange(strPrompt);

                ptSecond = axvdpro.Utility.GetLine(ptText);
                if (AfterWaitInput())
                    return false;
                if (null != ptSecond)
                {
                    dTextAngle = axvdpro.Utility.geomAngle(ptText, ptSecond);
                }
                else
                {
                    return false;
                }

                nStep = 1;
                strPrompt = GetPrompt(this.nStep) + string.Format(" <{0:N2}>", dTextHeight);
                Msg.msgPromptChange.OnPromptChange(strPrompt);
                ptThird = axvdpro.Utility.GetLine(ptText);
                if (AfterWaitInput())
                    return false;
                if (null != ptThird)
                {
                    // The height is measured from the first point to the third pick.
                    dTextHeight = axvdpro.Utility.geomDistance(ptText, ptThird);
                }
                else
                {
                    return false;
                }
                nStep = 3;
            }

            Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
            // While the string is typed only Enter ends input, so spaces stay in the text; Enter
            // and Space are both set as finishers again after the wait.
            Common.aiFinishInputSymbol = new int[] { (int)Keys.Enter };
            axvdpro.Utility.GetString(ref strText);
            if (AfterWaitInput())
                return false;
            Common.aiFinishInputSymbol = new int[] { (int)Keys.Enter, (int)Keys.Space };
            if (null == strText)
                return false;

            // AddText places the text at ptText with dTextHeight; the rotation about ptText by
            // dTextAngle follows before style and justification are set.
            obtext = axvdpro.ActiveDocument.Entities.AddText(strText, ptText, dTextHeight);

            obtext.TextString = strText;
            obtext.Rotate(ptText, dTextAngle);

            obtext.StyleName = strStyleName;
            obtext.VerJustify = textVerJustify;
            obtext.HorJustify = textHorJustify;

            if (nJustifyMode != 0)
            {
                // Align and Fit use ptSecond, the second point picked, as the alignment point;
                // Update then recalculates the entity with these settings.
                obtext.AlignmentPoint = ptSecond;
            }
            obtext.Update();
            obtext.Invalidate();

            return true;
        }

        /// <summary>
        /// Maps a step number to its localized prompt; steps 0 and 2 read differently in Align and
        /// Fit modes, 9 and 10 are the justify and style sub-prompts, and any other step yields an
        /// empty string.
        /// </summary>
        protected override string GetPrompt(int nStepNo)
        {
            string sPrompt = string.Empty;
            switch (nStepNo)
            {
                case 0:
                    if (nJustifyMode == 0)
                    {
                        sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.InsertionPoint}");
                    }
                    else
                    {
                        sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.First Point}");
                    }
                    break;
                case 1:
                    sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.TextHeight}");
                    break;
                case 2:
                    if (nJustifyMode == 0)
                    {
                        sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.TextAngle}");
                    }
                    else
                    {
                        sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.Second Point}");
                    }
                    break;
                case 3:
                    sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.String}");
                    break;
                case 9:
                    sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.Justify}");
                    break;
                case 10:
                    sPrompt = stringParserService.Parse("${res:CMD.Prompt.Text.InputStyleName}");
                    break;
            }
            return sPrompt;
        }

        /// <summary>
        /// 设置文字对齐方式
        /// </summary>
        private void SetJustify(string textJust)
        {
            // Both justification fields are set from an upper-case code; "M" and "MC" both give
            // middle-center, and an unknown code leaves the fields as they were.
            if (textJust == "A")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBaseline;
                this.textHorJustify = VdConstHorJust.vdAlignAlign;
            }
            else if (textJust == "L")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBaseline;
                this.textHorJustify = VdConstHorJust.vdAlignLeft;
            }
            else if (textJust == "F")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBaseline;
                this.textHorJustify = VdConstHorJust.vdAlignFit;
            }
            else if (textJust == "C")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBaseline;
                this.textHorJustify = VdConstHorJust.vdAlignCenter;
            }
            else if (textJust == "M")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextMiddle;
                this.textHorJustify = VdConstHorJust.vdAlignCenter;
            }
            else if (textJust == "R")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBaseline;
                this.textHorJustify = VdConstHorJust.vdAlignRight;
            }
            else if (textJust == "TL")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextTop;
                this.textHorJustify = VdConstHorJust.vdAlignLeft;
            }
            else if (textJust == "TC")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextTop;
                this.textHorJustify = VdConstHorJust.vdAlignCenter;
            }
            else if (textJust == "TR")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextTop;
                this.textHorJustify = VdConstHorJust.vdAlignRight;
            }
            else if (textJust == "ML")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextMiddle;
                this.textHorJustify = VdConstHorJust.vdAlignLeft;
            }
            else if (textJust == "MC")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextMiddle;
                this.textHorJustify = VdConstHorJust.vdAlignCenter;
            }
            else if (textJust == "MR")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextMiddle;
                this.textHorJustify = VdConstHorJust.vdAlignRight;
            }
            else if (textJust == "BL")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBottom;
                this.textHorJustify = VdConstHorJust.vdAlignLeft;
            }
            else if (textJust == "BC")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBottom;
                this.textHorJustify = VdConstHorJust.vdAlignCenter;
            }
            else if (textJust == "BR")
            {
                this.textVerJustify = VdConstVerJust.vdAlignTextBottom;
                this.textHorJustify = VdConstHorJust.vdAlignRight;
            }
        }

        public override void InputDispose(string strIn)
        {
            // Accepted entries for steps 0 to 3, and for any step without its own case, are posted
            // with PostCommandString; rejected entries print a message and return without posting,
            // so the wait goes on.
            string mode = string.Empty;
            int nc = 0;

            switch (nStep)
            {
                //确定点
                case 0:
                    // At step 0, "j" and "s" in either case open the justify and style sub-prompts
                    // instead of giving a point, and nothing is posted.
                    if (strIn.ToLower() == "j")
                    {
                        nStep = 9;
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
                        return;
                    }
                    else if (strIn.ToLower() == "s")
                    {
                        nStep = 10;
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep) + string.Format(" <{0}>", this.strStyleName));
                        return;
                    }
                    mode = "Position";
                    // Any other entry must match the "Position" pattern; a count below 1 is
                    // rejected with a message that differs by mode.
                    nc = CheckRegEx(strIn, mode);
                    if (nc < 1)
                    {
                        if (nJustifyMode == 0)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");
                        }
                        else
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        }
                        return;
                    }
                    break;

                //确定高度
                case 1:
                    if (string.Empty == strIn)
                    {
                        // An empty entry reuses the previous height by posting the point straight
                        // above ptText: with ptText (10,20) and height 2.5 it posts "10,22.5",
                        // whose distance from ptText is 2.5.
                        strIn = string.Format("{0},{1}", ((double[])this.ptText)[0], ((double[])this.ptText)[1] + dTextHeight);
                    }
                    else
                    {
                        mode = "Double";
                        nc = CheckRegEx(strIn, mode);
                        if (nc < 1)
                        {
                            // An entry that is not a number may still be a point, which is posted
                            // unchanged.
                            mode = "Position";
                            nc = CheckRegEx(strIn, mode);
                            if (nc < 1)
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Numerical Distance Or The Second Point}") + "\n");
                                return;
                            }
                        }
                        else
                        {
                            // A plain number becomes the point that distance above ptText, so "3"
                            // at (10,20) posts "10,23".
                            strIn = string.Format("{0},{1}", ((double[])this.ptText)[0], ((double[])this.ptText)[1] + Double.Parse(strIn));
                        }
                    }
                    break;

                //确定文字角度
                case 2:
                    if (string.Empty == strIn)
                    {
                        // At step 2 an empty entry keeps the current angle by posting the point
                        // one unit from ptText along dTextAngle.
                        strIn = string.Format("{0},{1}", ((double[])this.ptText)[0] + Math.Cos(this.dTextAngle), ((double[])this.ptText)[1] + Math.Sin(this.dTextAngle));
                    }
                    else
                    {
                        mode = "Double";
                        nc = CheckRegEx(strIn, mode);
                        if (nc < 1)
                        {
                            mode = "Position";
                            nc = CheckRegEx(strIn, mode);
                            if (nc < 1)
                            {
                                if (nJustifyMode == 0)
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Angle Or The Second Point}") + "\n");
                                }
                                else
                                {
                                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                }
                                return;
                            }
                        }
                        else //输入为角度
                        {
                            // A number is an angle in degrees: 90 gives dt = π/2 and posts about
                            // (x, y+1), from which geomAngle yields π/2.
                            double dt = ((Double.Parse(strIn) * Math.PI) / 180);
                            strIn = string.Format("{0},{1}", ((double[])this.ptText)[0] + Math.Cos(dt), ((double[])this.ptText)[1] + Math.Sin(dt));
                        }
                    }
                    break;
                case 3:

                    // Step 3 posts the typed string unchanged.
                    break;
                case 9: //设置对齐方式
                    if (strIn.ToUpper() == "A" || strIn.ToUpper() == "F" || strIn.ToUpper() == "C" || strIn.ToUpper() == "M" ||
                        strIn.ToUpper() == "R" || strIn.ToUpper() == "TL" || strIn.ToUpper() == "TC" || strIn.ToUpper() == "TR" ||
                        strIn.ToUpper() == "ML" || strIn.ToUpper() == "MC" || strIn.ToUpper() == "MR" ||
                        strIn.ToUpper() == "BL" || strIn.ToUpper() == "BC" || strIn.ToUpper() == "BR")
                    {
                        // Only "A" and "F" change nJustifyMode, to 1 and 2; the other codes keep
                        // the current mode and change only the justification fields.
                        if (strIn.ToUpper() == "A")
                        {
                            this.nJustifyMode = 1;
                        }
                        else if (strIn.ToUpper() == "F")
                        {
                            this.nJustifyMode = 2;
                        }
                        this.SetJustify(strIn.ToUpper());
                        // Control goes back to step 0 with the point prompt and nothing is posted,
                        // so the pending insertion-point request keeps waiting.
                        this.nStep = 0;
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
                        return;
                    }
                    else
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Parameter}") + "\n");
                        return;
                    }
                case 10: //设置文字样式
                    // A non-empty name is accepted only if the document has a text style by that
                    // name; otherwise the error message quotes the name.
                    if (string.Empty != strIn)
                    {
                        vdTextstyle tstyle = axvdpro.ActiveDocument.TextStyles.FindName(strIn);
                        if (null != tstyle)
                        {
                            this.strStyleName = strIn;
                            this.nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
                            return;
                        }
                        else
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Text.Can't Find This TextStyle}") + "\"" + strIn + "\"\n");
                            return;
                        }
                    }
                    else
                    {
                        // An empty entry keeps the current style and returns to step 0.
                        this.nStep = 0;
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
                        return;
                    }
            }
            // Posting the rewritten text lets the pending GetPoint, GetLine or GetString receive
            // it.
            axvdpro.PostCommandString(strIn);
        }
    }
}
