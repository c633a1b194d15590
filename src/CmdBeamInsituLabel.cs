/*
 * Places beam annotation text: a dialog supplies size, content and mode flags, the content is
 * rewritten into %% codes, and then each placement asks for a first point and a second point. The
 * first point probes for a figure; if it is a beam border line or arc, its direction sets the text
 * angle, and a temporary text is added and erased only to read the document's text style and
 * justification. Between the two picks isChoosed lets DrawDynamicDraft draw a preview at the
 * cursor with that style and angle, and the second point inserts and rotates the real text. In
 * continuous mode placements repeat until one is cancelled or yields no first point.
 */
using System;
using System.Windows.Forms;

using BELSAZO.Common.Geometry2D;
using BELSAZO.CAD.Gui.Column;
using VDrawI5;
using AxVDrawLib5;
using System.Text.RegularExpressions;


namespace BELSAZO.CAD.Command
{
    class CmdBeamInsituLabel : AbstractParameterDesignCmd
    {
        // 梁现浇标注参数
        public double wordSize = 0;
        /// <summary>
        /// Label text from the dialog; transferWordContent rewrites it in place before anything is
        /// drawn, so every placement in one run uses the same rewritten string.
        /// </summary>
        public string wordContent;
        /// <summary>
        /// Most recently added text entity; it first holds the temporary measuring text and is then
        /// replaced by the placed label.
        /// </summary>
        public vdText obtext;

        private bool isChoosed = false;   // 已选择第一点 
        /// <summary>
        /// Holds radians once a border has been picked; it is reset to 0 after each placement, so a
        /// first pick that hits no border gives horizontal text.
        /// </summary>
        private double angle = 0.0;    // 选定的两点之间的角度

        //党继续true, 不能继续false
        private bool isContinue = false;

        /// <summary>
        /// Dialog flags choosing which letter-digit groups transferWordContent rewrites: isSteelNum
        /// covers d, D, f and F, and isSteelTitle covers L, H, C and I.
        /// </summary>
        public bool isSteelNum;
        public bool isSteelTitle;

        // 现有梁构件名称标注样式
        VDrawI5.vdTextstyle textstyle;
        // 文字水平对齐方式
        private VDrawI5.VdConstHorJust horCenter;
        // 文字垂直对齐方式
        private VDrawI5.VdConstVerJust verCenter;

        /// <summary>
        /// constructor funciton
        /// </summary>
        public CmdBeamInsituLabel()
        {
            // register strID
            strID = "LYWB";
        }

        public override bool Execute()
        {
            ColumnOrgLabelDlg colOrgLabelDlg = new ColumnOrgLabelDlg(stringParserService);
            colOrgLabelDlg.InitializeLanguage();

            // Seeds the dialog with 300 passed through ApplyScale; whatever the user leaves in
            // that field becomes wordSize.
            colOrgLabelDlg.WordSize = ApplyScale(300);

            if (colOrgLabelDlg.ShowDialog() == DialogResult.OK)
            {
                wordSize = colOrgLabelDlg.WordSize;
                wordContent = colOrgLabelDlg.wordContent;
                isContinue = colOrgLabelDlg.isContinue;
                isSteelNum = colOrgLabelDlg.isSteelNum;
                isSteelTitle = colOrgLabelDlg.isSteelTitle;

                angle = 0.0;
                //字符串转译
                transferWordContent();

                // Continuous mode: the empty loop body repeats placements until singlePointInput
                // returns false, and then a true result from AfterWaitInput makes Execute return
                // false.
                if (isContinue)
                {
                    while (singlePointInput()) ;

                    if (AfterWaitInput())
                    {
                        return false;
                    }
                }

                // isContinue is not changed by the branch above, so exactly one of these two
                // blocks runs; here one placement is made whatever its outcome, then the same
                // AfterWaitInput check decides the result.
                if (!isContinue)
                {
                    // 单点输入
                    singlePointInput();

                    if (AfterWaitInput())
                    {
                        return false;
                    }
                }

                // 命令成功执行
                return true;
            }
            else
            {
                // 若手动结束命令, Execute函数返回值应为true
                // 因为这不是因为外部干扰致命导致的
                return true;
            }
        }


        /// <summary>
        /// 点选的依据
        /// </summary>
        /// <returns></returns>
        private bool singlePointInput()
        {
            // 1.确定文字标注的插入点,即矩形的中点
            axvdpro.Prompt(("First point:"));
            // The result is passed on to the drawing library as an object and also read as a
            // double array for its x and y.
            object pickPoint = axvdpro.Utility.GetPoint();
            // When AfterWaitInput reports true right after the first pick, nothing is drawn, and
            // the false result also ends a continuous loop.
            if (AfterWaitInput())
            {
                return false;
            }

            double[] pstPoint = (double[])pickPoint;
            if (pickPoint != null)
            {
                // 搜索图元所绘制的图层，获得边界块是否插入
                VDrawI5.vdSelection objSel = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");

                objSel.HighLight = (VDrawI5.VdConstHighLight)0;
                // SelectAtPoint gives the figure under the first point, or null, in which case
                // angle keeps its reset value of 0.
                VDrawI5.vdFigure selectedFigure = objSel.SelectAtPoint(pickPoint);

                // 根据点选的梁边界确定文字角度
                if (selectedFigure != null)
                {
                    // Only figures passing one of the beam-border tests change the angle; any
                    // other figure is treated like an empty pick.
                    if (IsBeamBorderLine(selectedFigure) || IsBeamBorderArc(selectedFigure))
                    {
                        if (selectedFigure is VDrawI5.vdLine)
                        {
                            VDrawI5.vdLine selectedLine = (VDrawI5.vdLine)selectedFigure;
                            double[] startPoint = (double[])selectedLine.StartPoint;
                            double[] endPoint = (double[])selectedLine.EndPoint;
                            Point2D p1 = new Point2D(startPoint[0], startPoint[1]);
                            Point2D p2 = new Point2D(endPoint[0], endPoint[1]);
                            // A line gives the direction from its start point to its end point, in
                            // degrees.
                            this.angle = GeometryEngine2D.Degree(p1, p2);
                        }
                        else if (selectedFigure is vdArc)
                        {
                            double[] centPoint = (double[])((vdArc)selectedFigure).CenterPoint;
                            Point2D centP = new Point2D(centPoint[0], centPoint[1]);
                            Point2D newPoint = new Point2D(pstPoint[0], pstPoint[1]);
                            // For an arc, the direction from the centre to the picked point is
                            // radial, and adding 90 turns it into the tangent there; a pick
                            // straight above the centre gives 90 + 90 = 180, which the next step
                            // folds to 0.
                            angle = GeometryEngine2D.Degree(centP, newPoint) + 90;
                        }

                        // 保持文字朝上并转为弧度
                        if (angle > 90.0 && angle < 270.0)
                        {
                            // Example: 200 becomes 20 and 135 becomes -45; exactly 90 or 270 is
                            // outside the open range and is kept.
                            angle = angle - 180.0;
                        }
                        // Degrees to radians, the unit that Rotate and Drawtext receive here: 20
                        // degrees gives about 0.349.
                        angle *= Math.PI / 180;
                    }
                }

                // 删除选择集
                objSel.RemoveAll();
                // 绘制预览文字
                obtext = axvdpro.ActiveDocument.Entities.AddText(wordContent, pickPoint, wordSize);
                // The text added just above exists only so that its style name and justification
                // can be read for the preview; it is erased right after.
                this.textstyle = axvdpro.ActiveDocument.TextStyles.FindName(obtext.StyleName);
                this.horCenter = obtext.HorJustify;
                this.verCenter = obtext.VerJustify;
                obtext.Erase();

                // 标记已选择第一点
                isChoosed = true;

                // 2.输入文字标注的插入点
                axvdpro.Prompt(("Second point:"));
                // The second pick is the insertion point; DrawDynamicDraft follows the cursor with
                // the preview until this call returns.
                object pickPoint2 = axvdpro.Utility.GetPoint();
                // Cancelling here returns false before isChoosed is cleared and before any text is
                // placed.
                if (AfterWaitInput())
                {
                    return false;
                }

                // 标记未选择第一点
                isChoosed = false;

                // The real label is inserted at the second point and rotated about that same
                // point, so the insertion point stays where it was picked.
                obtext = axvdpro.ActiveDocument.Entities.AddText(wordContent, pickPoint2, wordSize);
                obtext.Rotate(pickPoint2, angle);
                obtext.Invalidate();

                // Reset so that the next placement in continuous mode starts horizontal unless its
                // first pick hits a border.
                angle = 0.0;
            }
            else
            {
                // A null first point also ends the continuous loop.
                return false;
            }
            return true;
        }


        /// <summary>
        /// 动态绘制输出文字
        /// </summary>
        /// <param name="e"></param>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            // The preview is drawn only between the first and second picks.
            if (!isChoosed)
            {
                return;
            }

            e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
            // Uses the style and justification read from the erased text and the current angle, so
            // the preview matches the label that will be placed.
            e.render.Drawtext(wordContent,
                            e.currentPoint.x,
                            e.currentPoint.y,
                            0,
                            this.textstyle,
                            wordSize,
                            angle,
                            horCenter,
                            verCenter);
        }


        /// <summary>
        /// 判定垂直方向的余弦值
        /// </summary>
        /// <param name="dx1">起点x</param>
        /// <param name="dy1">起点y</param>
        /// <param name="dx2">终点x</param>
        /// <param name="dy2">终点y</param>
        /// <param name="dx">当前点</param>
        /// <param name="dy">当前点</param>
        /// <returns></returns>
        private bool isBetweenTwoPoints(double dx1,
                                        double dy1,
                                        double dx2,
                                        double dy2,
                                        double dx,
                                        double dy)
        {
            // Two x values within 0.005 of each other mean a vertical segment; the point then
            // qualifies by x alone, which also avoids dividing by dx1 - dx2 below.
            if (Math.Abs(dx1 - dx2) < 0.005)
            {
                if (Math.Abs(dx1 - dx) < 0.005)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (Math.Abs(dy1 - dy2) < 0.005)
            {
                // Likewise, a horizontal segment compares only the y values.
                if (Math.Abs(dy1 - dy) < 0.005)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Otherwise the point's fractional position along x and along y must agree within
            // 0.005: for (0,0)-(10,10) and point (5,5) both ratios are 0.5, so the result is true;
            // point (5,6) gives 0.5 and 0.6, so false.
            double fBLength = (dx1 - dx) / (dx1 - dx2);
            double fBWidth = (dy1 - dy) / (dy1 - dy2);
            if (Math.Abs(fBLength - fBWidth) < 0.005)
            {
                return true;
            }
            return false;
        }


        private void transferWordContent()
        {
            System.Text.RegularExpressions.MatchCollection matchCol;
            System.Text.RegularExpressions.Regex reg;

            string replaceStr;

            //钢筋数量转译
            if (isSteelNum)
            {
                // Each pattern matches a letter followed by one digit, and only the letter is
                // replaced: in "4d25" the match "d2" becomes "%%1302", and the text becomes
                // "4%%13025".
                reg = new System.Text.RegularExpressions.Regex("d([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("d", "%%130");
                        // string.Replace swaps every occurrence, so repeated identical matches
                        // such as two "d2" are all rewritten on the first pass, and the later ones
                        // find nothing left to replace.
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }

                // The inserted codes hold only % and digits, so later patterns never re-match text
                // produced by earlier ones; upper- and lower-case letters get separate patterns
                // because this Regex matching is case-sensitive.
                reg = new System.Text.RegularExpressions.Regex("D([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("D", "%%131");
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }

                reg = new System.Text.RegularExpressions.Regex("f([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("f", "%%132");
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }

                reg = new System.Text.RegularExpressions.Regex("F([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("F", "%%133");
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }
            }

            //构件标题转译
            if (isSteelTitle)
            {
                // Title letters use the same scheme with their own codes, and they run after the
                // number group when both flags are set.
                reg = new System.Text.RegularExpressions.Regex("L([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("L", "%%135");
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }

                reg = new System.Text.RegularExpressions.Regex("H([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("H", "%%136");
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }

                reg = new System.Text.RegularExpressions.Regex("C([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("C", "%%137");
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }

                reg = new System.Text.RegularExpressions.Regex("I([0-9])");
                matchCol = reg.Matches(wordContent);
                if (matchCol.Count > 0)
                {
                    for (int j = 0; j < matchCol.Count; j++)
                    {
                        replaceStr = matchCol[j].ToString().Replace("I", "%%138");
                        wordContent = wordContent.Replace(matchCol[j].ToString(), replaceStr);
                    }
                }
            }
        }

        public override string ConvertPrompt(string strPrompt)
        {
            // Only the two point prompts have resource strings; any other prompt maps to an empty
            // string.
            string strNewPrompt = string.Empty;
            switch (strPrompt)
            {
                case "First point:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.First point}");
                    break;
                case "Second point:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.Other point}");
                    break;
            }
            return strNewPrompt;
        }
    }
}
