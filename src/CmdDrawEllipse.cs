/*
 * Draws a rotated ellipse from three picks. In mode 1 (the default, chosen by typing "a") the
 * first two points are the ends of the major axis. In mode 2 (typing "c") the first point is the
 * centre and the second sets the major radius. The direction from the first point to the second
 * gives the rotation angle. The distance from the centre to the third point gives the minor
 * length; while that point is awaited, DrawDynamicDraft previews the ellipse. InputDispose checks
 * typed text and posts valid input to the control as if it had been picked.
 */
using System;
using VDrawI5;
using BELSAZO.CAD.Gui;
using AxVDrawLib5;
using BELSAZO.Common;


namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Summary description for CmdDrawEllipse.
    /// </summary>
    public class CmdDrawEllipse : CustomDynamicDrawCmd
    {
        /// <summary>
        /// Points picked so far, stored as double arrays boxed in object; Initialize clears them.
        /// </summary>
        object p1 = null, p2 = null, p3 = null;
        double dMajorLength = 0.0;
        double dMinorLength = 0.0;
        double[] adCenterPt;
        double dEllipseAngle = 0.0;
        /// <summary>
        /// Picks the first-pick meaning: 1 for axis endpoints, 2 for centre. Initialize does not
        /// reset it, so the mode chosen in one run carries into the next run of the same instance.
        /// </summary>
        int nMode = 1;
        /// <summary>
        /// 构造方法
        /// </summary>
        public CmdDrawEllipse()
        {
            strID = "Ellipse";
        }

        public override void Initialize()
        {
            p1 = p2 = p3 = null;
            base.Initialize();
        }

        #region AbstractDrawCmd 实现
        /// <summary>
        /// 必须
        /// </summary>
        public override bool Execute()
        {
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            p1 = axvdpro.Utility.GetPoint();
            // AfterWaitInput is checked before the null test; if it reports true, the command
            // ends.
            if (AfterWaitInput())
            {
                return false;
            }

            if (p1 == null)
            {
                return false;
            }

            // Get second point
            nStep++; // Advance the prompt string
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // Keeps asking while the second point equals the first, which rules out a zero-length
            // major axis.
            do
            {
                p2 = axvdpro.Utility.GetLine(p1);
                if (AfterWaitInput())
                {
                    return false;
                }
            } while (IsSamePoint(p1, p2));
            if (p2 == null)
            {
                return false;
            }
            adCenterPt = new double[3];
            // Example in mode 1: p1 (0,0) and p2 (10,0) give a distance of 10, a major length of
            // 5, a centre of (5,0,0) and an angle of 0.
            dMajorLength = axvdpro.Utility.geomDistance(p1, p2);
            if (1 == nMode)
            {
                dMajorLength /= 2;
                adCenterPt[0] = (((double[])p1)[0] + ((double[])p2)[0]) / 2;
                adCenterPt[1] = (((double[])p1)[1] + ((double[])p2)[1]) / 2;
                adCenterPt[2] = 0;
            }
            else if (2 == nMode)
            {
                // In mode 2 the centre is p1 itself, and the full distance to p2 is used as the
                // major length.
                adCenterPt = (double[])p1;
            }
            // The angle is computed from p1 to p2 in both modes, so the second point always fixes
            // the major-axis direction.
            dEllipseAngle = axvdpro.Utility.geomAngle(p1, p2);

            // Get third point
            nStep++; // Advance the prompt string

            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // Rejects a third point that matches the second point or the centre, either of which
            // would give a degenerate minor axis.
            do
            {
                p3 = axvdpro.Utility.GetLine(adCenterPt);
                if (AfterWaitInput())
                {
                    return false;
                }
            } while (IsSamePoint(p2, p3) || IsSamePoint(adCenterPt, p3));
            if (p3 == null)
            {
                return false;
            }
            // The plain distance to the centre is used, not one measured across the major axis.
            // Example: centre (5,0) with p3 (5,3) or (8,0) both give a minor length of 3.
            dMinorLength = axvdpro.Utility.geomDistance(adCenterPt, p3);
            CreateEllipse();
            return true;
        }



        /// <summary>
        /// The ellipse is added aligned to the axes and then rotated about its centre by the axis
        /// angle.
        /// </summary>
        private void CreateEllipse()
        {
            object ell = axvdpro.ActiveDocument.Entities.AddEllipse(adCenterPt, dMajorLength, dMinorLength);
            ((vdFigure)ell).Rotate(adCenterPt, dEllipseAngle);
            ((vdFigure)ell).Invalidate();
        }

        /// <summary>
        /// Runs only at step 2. On each event it builds a throwaway ellipse using the same centre,
        /// lengths and rotation as CreateEllipse, but it never adds that ellipse to the document.
        /// It overwrites p3 and dMinorLength, and Execute sets them again once the real pick
        /// arrives.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            //以动态拉出的椭圆为预览

            if (2 == nStep)
            {
                double[] ceDrawLine = new double[3] { 0, 0, 0 };
                ceDrawLine[0] = e.currentPoint.x;
                ceDrawLine[1] = e.currentPoint.y;
                ceDrawLine[2] = e.currentPoint.z;
                p3 = ceDrawLine;
                dMinorLength = axvdpro.Utility.geomDistance(adCenterPt, p3);
                //得到一个临时的椭圆
                vdEllipse ellNew = (vdEllipse)axvdpro.CreateInstance(VdConstObjectType.VD_ELLIPSE);
                //画指定颜色的线
                e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
                //定义椭圆
                ellNew.CenterPoint = adCenterPt;
                ellNew.MajorLength = dMajorLength;
                ellNew.MinorLength = dMinorLength;
                ellNew.Rotate(adCenterPt, dEllipseAngle);
                //画椭圆
                e.render.DrawEntity(ellNew);
            }
        }
        #endregion
        /// <summary>
        /// Steps 0 and 1 word their prompts according to nMode; step 2 is the same in both modes;
        /// any other step gets an empty prompt.
        /// </summary>
        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = string.Empty;
            switch (nStepNo)
            {
                case 0:
                    if (1 == nMode)
                    {
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Ellipse.First point}");
                    }
                    else if (2 == nMode)
                    {
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Ellipse.Center point}");
                    }
                    break;
                case 1:
                    if (1 == nMode)
                    {
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Ellipse.Second point}");
                    }
                    else if (2 == nMode)
                    {
                        strPrompt = stringParserService.Parse("${res:CMD.Prompt.Ellipse.SetRadius}");
                    }
                    break;
                case 2:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Ellipse.SetMinorAxis}");
                    break;
            }
            return strPrompt;
        }


        #region 数据输入

        /// <summary>
        /// At step 0, "c" or "a" switches the mode and refreshes the prompt without posting
        /// anything; any other text must be a position. At step 2, either a position or a plain
        /// number is accepted. Every other step requires a position. Rejected input shows a message
        /// and is not posted.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            if (nStep == 0)
            {
                if (strIn.ToLower() == "c")
                {
                    nMode = 2;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                    return;
                }
                else if (strIn.ToLower() == "a")
                {
                    nMode = 1;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                    return;
                }
                else
                {
                    string strPattern = "Position";
                    int nCheck = CheckRegEx(strIn, strPattern);
                    if (nCheck < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}")+"\n");
                        return;
                    }
                }
            }
            else if (2 == nStep)
            {
                string strPattern = "Position";
                int nCheck = CheckRegEx(strIn, strPattern);
                if (nCheck < 1)
                {
                    strPattern = "Double";
                    nCheck = CheckRegEx(strIn, strPattern);
                    if (nCheck < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Numerical Distance Or The Second Point}")+"\n");
                        return;
                    }
                    // A number d becomes the point (centre x + d, centre y), whose distance from
                    // the centre is d. Example: centre (5,0) and input "3" post "8, 0", giving a
                    // minor length of 3.
                    strIn = string.Format("{0}, {1}", adCenterPt[0] + double.Parse(strIn), adCenterPt[1]);
                }
            }
            else
            {
                string strPattern = "Position";
                int nCheck = CheckRegEx(strIn, strPattern);
                if (nCheck < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}")+"\n");
                    return;
                }
            }

            axvdpro.PostCommandString(strIn);
        }
        #endregion
    }
    //end CmdDrawEllipse
}
