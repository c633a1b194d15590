/*
 * Runs the built-in polyline command and adapts its prompts and typed input. ConvertPrompt turns
 * each English engine prompt into a localized string and records nStep, the stage of the command.
 * InputDispose reads the stage set by the most recent prompt, expands short option keywords, and
 * rejects input that does not fit that stage. Accepted input is posted back with
 * PostCommandString.
 */
using System;
using VDrawI5;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    public class CmdDrawPolyLine : AbstractDrawCmd
    {
        public CmdDrawPolyLine()
        {
            strID = @"PolyLine";
        }

        /// <summary>
        /// Delegates to the command manager's default drawing command for the PolyLine identifier;
        /// its prompts and input then pass through the two overrides below.
        /// </summary>
        public override bool Execute()
        {
            return CmdMgr.Instance.DefaultVDrawCmd(strID);
        }   //public override bool Execute()



        public override string ConvertPrompt(string strPrompt)
        {
            // Unlisted prompts return an empty string and leave nStep at its previous value. Steps
            // 4, 8 and 9 share one resource string but set different steps.
            string strResult = string.Empty;
            switch (strPrompt)
            {
                case "Specify Start Point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify Start Point}");
                    nStep = 0;
                    break;
                case "Specify Next Point or [Arc,Close,Undo]:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify Next Point or [Arc,Close,Undo]}");
                    nStep = 1;
                    break;
                case "Specify Second Point of Arc or [Angle,CEnter,Close,Line,Radius,Second pt,Undo]:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify Second point of Arc or[Angle,CEnter,Close,Line,Radius,Undo]}");
                    nStep = 2;
                    break;
                case "Specify Included Angle of Arc:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify Included Angle of Arc}");
                    nStep = 3;
                    break;
                case "Specify End Point of Arc:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify End Point of Arc}");
                    nStep = 4;
                    break;
                case "Specify center point of arc:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify center point of arc}");
                    nStep = 5;
                    break;
                case "Segment Angle  (+=ccw, -=cw):":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Segment Angle  (+=ccw, -=cw)}");
                    nStep = 6;
                    break;
                case "Specify radius of arc:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify radius of arc}"); 
                    nStep = 7;
                    break;
                case "Specify endpoint of arc or [Angle]:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify End Point of Arc}"); 
                    nStep =8;
                    break;
                case "Specify End Point of Arc or [CEnter,Radius]:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify End Point of Arc}"); 
                    nStep = 9;
                    break;
                default:
                    break;
            }
            ((System.Windows.Forms.Control)axvdpro).Refresh();
            return strResult;
        }

        public override void InputDispose(string strIn)
        {
            // At the next-point stage, a, c and u are compared without regard to case, expanded to
            // arc, close and undo, and posted directly, skipping the checks below.
            if (1 == nStep)//特殊处理
            {
                if (strIn.ToLower() == "a" || strIn.ToLower() == "c" || strIn.ToLower() == "u")
                {
                    if (strIn.ToLower() == "a")
                    {
                        strIn = "arc";
                    }
                    else if (strIn.ToLower() == "c")
                    {
                        strIn = "close";
                    }
                    else if (strIn.ToLower() == "u")
                    {
                        strIn = "undo";
                    }

                    axvdpro.PostCommandString(strIn);
                    return;
                }                                   
            }
            else if (2 == nStep)//特殊处理
            {                
                // At the arc second-point stage the two-letter forms ce and cl tell center from
                // close; a, l, r and u expand to angle, line, radius and undo.
                if (strIn.ToLower() == "a" || strIn.ToLower() == "ce" || strIn.ToLower() == "cl" || strIn.ToLower() == "l" || strIn.ToLower() == "r" || strIn.ToLower() == "u")
                {
                    if (strIn.ToLower() == "a")
                    {
                        strIn = "angle";
                    }
                    else if (strIn.ToLower() == "ce")
                    {
                        strIn = "center";
                    }
                    else if (strIn.ToLower() == "cl")
                    {
                        strIn = "close";
                    }
                    else if (strIn.ToLower() == "l")
                    {
                        strIn = "line";
                    }
                    else if (strIn.ToLower() == "r")
                    {
                        strIn = "radius";
                    }
                    else if (strIn.ToLower() == "u")
                    {
                        strIn = "undo";
                    }
                    axvdpro.PostCommandString(strIn);
                    return;
                }
            }
            else if (4 == nStep || 9 == nStep)
            {
                // Steps 4 and 9 accept only the centre and radius keywords. Any other text falls
                // through to the point check.
                if (strIn.ToLower() == "ce" || strIn.ToLower() == "r")
                {
                    if (strIn.ToLower() == "ce")
                    {
                        strIn = "center";
                    }
                    else if (strIn.ToLower() == "r")
                    {
                        strIn = "radius";
                    }
                    axvdpro.PostCommandString(strIn);
                    return;
                }
            }

            //检查输入的是角度还是其他
            string strRegExp = "Double";
            // A CheckRegEx result below 1 is treated as no match for the named pattern.
            int nCheckResult = CheckRegEx(strIn, strRegExp);

            // Angle stages 3 and 6 reject anything that fails the Double check: a message is shown
            // and nothing is posted.
            if (3 == nStep || 6 == nStep)
            {
                if (nCheckResult < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Angle}")+"\n");
                    return;
                }
            }

            strRegExp = "Position";
            nCheckResult = CheckRegEx(strIn, strRegExp);

            // Input that fails the Position check is judged by stage. At step 7 a number is
            // accepted as the radius, and anything else gets a message. Steps 0 and 5 require a
            // point, and steps 1, 2 and 4 require a point or a keyword. At other steps, such as a
            // number given at step 3 or 6, the input falls through and is posted.
            if (nCheckResult <1)
            {
                if (7 == nStep)
                {
                    strRegExp = "Double";
                    nCheckResult = CheckRegEx(strIn, strRegExp);
                    if (nCheckResult < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.PolyLine.Need Radius Or Point}") + "\n");
                        return;
                    }
                }
                if (0 == nStep || 5 == nStep)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
                else if (1 == nStep || 2 == nStep || 4 == nStep)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");
                    return;
                }
            }                          

            // Reached by points and by values the current stage accepts; the text is posted
            // unchanged.
            axvdpro.PostCommandString(strIn);
            return;
        }//public override void InputDispose(string strIn)
    }
}
