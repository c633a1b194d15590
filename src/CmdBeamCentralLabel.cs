/*
 * Places a beam label made of a leader line and a stack of text rows entered in a dialog. Execute
 * collects the rows, rewrites letter-digit codes in them and then asks for up to three points.
 * When the first pick lands on a beam border arc or line, the start snaps onto that border, the
 * leader is kept square to it, and the third pick is skipped. Before each GetPoint, Execute sets
 * cmdState and the leader fields, and DrawDynamicDraft reads them to draw a live preview with the
 * same CreateCentralLabel that builds the final figures.
 */
using System;
using VDrawI5;
using BELSAZO.DrawLib;

namespace BELSAZO.CAD.Command
{
    using System.Windows.Forms;
    using System.Text.RegularExpressions;

    using BELSAZO.CAD.Gui.beam;

    using BELSAZO.Common.Geometry2D;

    class CmdBeamCentralLabel : AbstractParameterDesignCmd
    {
        /// <summary>
        /// When true, row 0 gets bigSize instead of wordSize.
        /// </summary>
        public bool isMagnify;
        /// <summary>
        /// Label rows from the dialog, rewritten in place by tranferWordContent before any heights
        /// or figures are built.
        /// </summary>
        public string[] wordContent;
        private double bigSize;
        private double wordSize;
        private double[] textsHeight;
        /// <summary>
        /// rowSpace is the extra gap between rows (zero here) and rowMargin is the sideways offset
        /// of the text from the leader end.
        /// </summary>
        private double rowSpace, rowMargin;
        /// <summary>
        /// Set when the first pick hits a beam border; beamBorderLine then holds the border's
        /// direction, and the leader is kept square to it.
        /// </summary>
        private bool hasBeamBorder;
        private Line2D beamBorderLine;
        /// <summary>
        /// Leader start after any snap to the border; null until the first point is picked.
        /// </summary>
        private double[] downLeadStartPoint;
        /// <summary>
        /// Leader length and angle in radians; in the border case the preview rewrites them on
        /// every mouse move.
        /// </summary>
        private double downLeadLength;
        private double downLeadAngle;
        /// <summary>
        /// Point whose side of the leader decides whether the text is placed left or right.
        /// </summary>
        private double[] textPosPoint;
        /// <summary>
        /// Drives DrawDynamicDraft; Execute changes it just before each prompt.
        /// </summary>
        private CmdBeamCentralLabelState cmdState;

        public CmdBeamCentralLabel()
        {
            strID = "LJZHB";
        }

        public override bool Execute()
        {
            // Sizes and spacing are recomputed through ApplyScale on each run and the point fields
            // are cleared, so nothing from a previous run is reused.
            bigSize = ApplyScale(400);
            wordSize = ApplyScale(300);
            downLeadStartPoint = null;
            textPosPoint = null;
            rowSpace = ApplyScale(0);
            rowMargin = ApplyScale(100);

            // While the dialog is open, the preview draws nothing for this state.
            cmdState = CmdBeamCentralLabelState.WaitLabelStrings;
            BeamCentralLabelDlg dlg = new BeamCentralLabelDlg(stringParserService);
            if (dlg.ShowDialog() == DialogResult.OK)
            {

                isMagnify = dlg.IsMagnifyFirstRow;
                wordContent = dlg.TotalContent;
                tranferWordContent();
                // With isMagnify set and three rows, this gives ApplyScale(400), ApplyScale(300),
                // ApplyScale(300).
                textsHeight = new double[wordContent.Length];
                for (int i = 0; i < textsHeight.Length; i++)
                {
                    textsHeight[i] = wordSize;
                    if (isMagnify && i == 0)
                        textsHeight[i] = bigSize;
                }
                //无数据输入，返回
                if (wordContent.Length == 1 && wordContent[0] == "")
                    return true;

                // WaitInsertPoint also draws no preview, since there is no start point to show
                // yet.
                cmdState = CmdBeamCentralLabelState.WaitInsertPoint;
                axvdpro.Prompt("First point:");
                object ent = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                    return false;
                if (ent == null) return false;

                #region 初始化downLeadStartPoint数组和beamBorder边界直线数据
                // The entity under the first pick decides whether the label snaps to a beam
                // border; with no entity, or an entity of another kind, the raw pick is kept.
                vdFigure tempFigure = axvdpro.ActiveDocument.GetEntityFromPOINT(ent);
                hasBeamBorder = false;
                downLeadAngle = 0;
                if (tempFigure != null)
                {
                    if (IsBeamBorderArc(tempFigure) || IsBeamBorderLine(tempFigure))
                    {
                        hasBeamBorder = true;
                        if (IsBeamBorderArc(tempFigure))
                        {
                            vdArc tempArc = (vdArc)tempFigure;
                            // The pick is moved radially onto the arc: with center (0,0), radius
                            // 10 and a pick at (3,4), the angle is that of (3,4) and the new point
                            // is (6,8).
                            double tempAngle = axvdpro.Utility.geomAngle(tempArc.CenterPoint, ent);
                            ent = axvdpro.Utility.geomPolar(tempArc.CenterPoint, tempAngle, tempArc.Radius);
                            // The border direction is the radius direction turned 90°, which is
                            // the arc's tangent at the snapped point, so the leader later runs
                            // along the radius.
                            beamBorderLine = new Line2D((Point2D)(double[])ent, Vector2D.GetVector(tempAngle).RotateR90.Normalize());
                        }
                        else if (IsBeamBorderLine(tempFigure))
                        {
                            vdLine tempLine = (vdLine)tempFigure;

                            // This is a line through the pick, square to the border. The start
                            // point becomes where that line meets the infinite border line.
                            double tempAngle = axvdpro.Utility.geomAngle(tempLine.StartPoint, tempLine.EndPoint) + Math.PI / 2.0;
                            object tempEnd = axvdpro.Utility.geomPolar(ent, tempAngle, 1.0);

                            ent = axvdpro.Utility.geomInters((short)0, tempLine.StartPoint, tempLine.EndPoint, ent, tempEnd);
                            // The border line keeps the picked line's own endpoints, so it has
                            // that line's direction.
                            beamBorderLine = new Line2D((Point2D)(double[])tempLine.StartPoint, (Point2D)(double[])tempLine.EndPoint);
                        }
                        else
                        {
                            hasBeamBorder = false;
                        }
                    }
                }


                // This is the snapped point when a border was hit, otherwise the raw first pick.
                downLeadStartPoint = (double[])ent;
                #endregion

                cmdState = CmdBeamCentralLabelState.WaitSecondPoint;
                axvdpro.Prompt("Second point:");
                object secondObj = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                    return false;
                if (secondObj == null) return false;
                #region 初始化downLeadAngle和downLeadLength为以下画线角度和长度
                if (hasBeamBorder)
                {
                    Vector2D insertToSec = new Vector2D((Point2D)downLeadStartPoint, (Point2D)(double[])secondObj);
                    // The leader angle is always one of the border's two normals, chosen by the
                    // sign of GetDir ^ insertToSec. The length is the absolute value of RotateR90
                    // * insertToSec, so the leader stays square to the border wherever the second
                    // point is.
                    downLeadAngle = (beamBorderLine.GetDir ^ insertToSec) > 0 ? beamBorderLine.GetDir.RotateL90.GetRad2PI : beamBorderLine.GetDir.RotateR90.GetRad2PI;
                    downLeadLength = beamBorderLine.GetDir.RotateR90 * insertToSec;
                    downLeadLength = Math.Abs(downLeadLength);
                    textPosPoint = (double[])secondObj;//不需要再选择了
                }
                else
                {
                    // Without a border, the leader goes straight to the second point, and a third
                    // pick only decides which side the text sits on.
                    downLeadAngle = axvdpro.Utility.geomAngle(downLeadStartPoint, secondObj);
                    downLeadLength = axvdpro.Utility.geomDistance(downLeadStartPoint, secondObj);
                    cmdState = CmdBeamCentralLabelState.WaitTextPosition;
                    axvdpro.Prompt("Third point:");
                    object ent2 = axvdpro.Utility.GetPoint();
                    if (ent2 == null) return false;
                    if (AfterWaitInput())
                        return false;
                    textPosPoint = (double[])ent2;
                }
                #endregion

                // The end is rebuilt from angle and length, so in the border case it lies on the
                // normal rather than at the clicked point.
                Vector2D downLeadDir = Vector2D.GetVector(downLeadAngle).Normalize();
                double[] secondPoint = (double[])((Point2D)downLeadStartPoint + downLeadDir * downLeadLength);

                // Switching back to WaitLabelStrings stops the preview once the figures are final.
                cmdState = CmdBeamCentralLabelState.WaitLabelStrings;
                vdFigure[] figs = CreateCentralLabel(wordContent, downLeadStartPoint, secondPoint, textPosPoint, textsHeight, rowSpace, rowMargin);
                foreach (var item in figs)
                {
                    // figs holds the leader first and then one text per row; all are added to the
                    // document before a single Redraw.
                    axvdpro.ActiveDocument.Entities.AddItem(item);
                }

                axvdpro.Redraw();

                return true;
            }
            else
            {
                // A cancelled dialog also returns true, the same as a completed label.
                return true;
            }
        }

        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            double[] currentPoint = new double[2] { e.currentPoint.x, e.currentPoint.y };

            switch (cmdState)
            {
                case CmdBeamCentralLabelState.WaitLabelStrings:
                    return;
                case CmdBeamCentralLabelState.WaitInsertPoint:
                    {
                        return;
                    }
                case CmdBeamCentralLabelState.WaitSecondPoint:
                    // This mirrors the border branch of Execute, with the cursor as the second
                    // point, and writes downLeadAngle, downLeadLength and textPosPoint on every
                    // move.
                    if (hasBeamBorder)
                    {
                        Vector2D insertToSec = new Vector2D((Point2D)downLeadStartPoint, (Point2D)currentPoint);
                        downLeadAngle = (beamBorderLine.GetDir ^ insertToSec) > 0 ? beamBorderLine.GetDir.RotateL90.GetRad2PI : beamBorderLine.GetDir.RotateR90.GetRad2PI;
                        downLeadLength = beamBorderLine.GetDir.RotateR90 * insertToSec;
                        downLeadLength = Math.Abs(downLeadLength);
                        textPosPoint = currentPoint;//不需要再选择了
                        // geomPolar gives the same end point that Execute builds from a unit
                        // vector and the length.
                        double[] newSecondPoint = (double[])axvdpro.Utility.geomPolar(downLeadStartPoint, downLeadAngle, downLeadLength);

                        vdFigure[] drawFigures = CreateCentralLabel(wordContent, downLeadStartPoint, newSecondPoint, currentPoint, textsHeight, rowSpace, rowMargin);
                        foreach (vdFigure fig in drawFigures)
                            e.render.DrawEntity(fig);
                        return;
                    }
                    else
                    {
                        // Until the third pick exists, the text-side point is the cursor moved by
                        // insertToSec turned left 90°, which keeps the preview text on one side of
                        // the leader.
                        Vector2D insertToSec = new Vector2D((Point2D)downLeadStartPoint, (Point2D)currentPoint);
                        double[] tpoint = new double[] { currentPoint[0] + insertToSec.RotateL90.x, currentPoint[1] + insertToSec.RotateL90.y };
                        vdFigure[] drawFigures2 = CreateCentralLabel(wordContent, downLeadStartPoint, currentPoint, tpoint, textsHeight, rowSpace, rowMargin);
                        foreach (vdFigure fig in drawFigures2)
                            e.render.DrawEntity(fig);
                        return;
                    }
                case CmdBeamCentralLabelState.WaitTextPosition:
                    // The leader is fixed from the stored angle and length; only the text side
                    // follows the cursor.
                    double[] newSecondPoint2 = (double[])axvdpro.Utility.geomPolar(downLeadStartPoint, downLeadAngle, downLeadLength);

                    vdFigure[] drawFigures3 = CreateCentralLabel(wordContent, downLeadStartPoint, newSecondPoint2, currentPoint, textsHeight, rowSpace, rowMargin);
                    foreach (vdFigure fig in drawFigures3)
                        e.render.DrawEntity(fig);
                    return;
            }
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strNewPrompt = string.Empty;
            switch (strPrompt)
            {
                case "First point:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.ColumnCentra.First point}");
                    break;
                case "Second point:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.ColumnCentra.End point}");
                    break;
                case "Third point:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.ColumnCentra.Third point}");
                    break;
            }
            // Prompts not listed convert to an empty string.
            return strNewPrompt;
        }

        /// <summary>
        /// 创建集中标注
        /// </summary>
        /// <param name="labelStrings">标注内容</param>
        /// <param name="InsertPoint">参考点</param>
        /// <param name="secondPoint">确定引线的最后一点，标注将放置于此点方向上</param>
        /// <param name="textDir">决定放置文字的左右，只需要是在引线的上方或下方即可</param>
        /// <param name="textsHeight">文字的高度</param>
        /// <param name="rowSpace">文本之间的行距</param>
        /// <param name="rowMargin">文本与引线的距离</param>
        /// <returns></returns>
        private vdFigure[] CreateCentralLabel(string[] labelStrings, double[] InsertPoint, double[] secondPoint, double[] textDir, double[] textsHeight, double rowSpace, double rowMargin)
        {
            #region 计算出引线最后一点，使得放置标注的点为image的Upper_Left
            // Stack height is the sum of the row heights plus rowSpace between rows: heights 400,
            // 300, 300 with rowSpace 0 give 1000.
            double totalLength = (labelStrings.Length - 1) * rowSpace;
            int i;
            for (i = 0; i < labelStrings.Length; i++)
            {
                totalLength += textsHeight[i];
            }

            Point2D endPoint = (Point2D)secondPoint;
            Vector2D tempV = new Vector2D((Point2D)InsertPoint, endPoint);
            // A leader shorter than the stack is lengthened along its own direction, so a 600-long
            // leader becomes 1000 and the rows fit beside it.
            if (tempV.AbsoluteValue < totalLength)
            {
                endPoint = (Point2D)InsertPoint + tempV.Normalize() * totalLength;
                tempV = new Vector2D((Point2D)InsertPoint, endPoint);
            }
            double leadAngle = tempV.GetRad2PI;
            #endregion

            #region 初始化插入点和旋转角度等参数
            Point2D startPoint = endPoint;
            // Text runs square to the leader. For a leader angle above π, the text is turned a
            // further 180° and verJust becomes 2, so the stack is measured from its far end. For
            // example, leaders straight up (π/2) and straight down (3π/2) both yield rotation 0.
            double angle = leadAngle - Math.PI / 2;
            int verJust = 0;
            if (leadAngle > Math.PI && leadAngle <= 2 * Math.PI)
            {
                angle -= Math.PI;
                verJust = 2;
            }
            Vector2D textDir2 = Vector2D.GetVector(angle).Normalize();
            // The text start sits rowMargin from the leader end along the text direction; for
            // right-justified text it moves the same distance the other way.
            startPoint = endPoint + textDir2 * rowMargin;
            int horJust = 0;/* 1 center  * 0 left  * 2 right*/

            Vector2D tempVec = new Vector2D((Point2D)InsertPoint, (Point2D)textDir);
            // The sign of tempV ^ tempVec picks the side. The result is inverted for leaders above
            // π because their text was turned 180°.
            bool isLeft = (tempV ^ tempVec) < 0;
            if (leadAngle > Math.PI && leadAngle <= 2 * Math.PI)
                isLeft = !isLeft;
            // horJust is 0 (left) when the text is on the left and 2 (right) otherwise; 1 is never
            // used here.
            horJust = isLeft ? 0 : 2;
            if (!isLeft)
            {
                horJust = 2;
                startPoint = endPoint - textDir2 * rowMargin;
            }
            #endregion

            vdText[] texts = CreateMultiText(labelStrings, (double[])startPoint, angle, textsHeight, rowSpace, horJust, verJust);

            #region 创建集中标注的引线
            vdLine downLine = (vdLine)axvdpro.CreateInstance(VdConstObjectType.vdLine);
            downLine.StartPoint = InsertPoint;
            // The leader ends at the possibly lengthened endPoint, not at secondPoint.
            downLine.EndPoint = (double[])endPoint;
            #endregion

            // Index 0 is always the leader, followed by the texts in row order.
            vdFigure[] figs = new vdFigure[1 + texts.Length];

            figs[0] = downLine;
            for (i = 1; i < figs.Length; i++)
            {
                figs[i] = texts[i - 1];
            }

            return figs;
        }

        /// <summary>
        /// 创建多行文字
        /// </summary>
        /// <param name="strArr">所有行的文字信息</param>
        /// <param name="insertPoint">图集左下点（horJust=0;verJust=0）</param>
        /// <param name="rotation">旋转角度</param>
        /// <param name="textHeight">文字的高度</param>
        /// <param name="rowSpace">文本之间的行距</param>
        /// <param name="horJust">水平排列方式0左1中2右</param>
        /// <param name="verJust">垂直排列方式0上1中2下</param>
        /// <returns></returns>
        private vdText[] CreateMultiText(string[] strArr, double[] insertPoint, double rotation, double[] textHeight, double rowSpace, int horJust, int verJust)
        {
            // Missing heights repeat the last one, so {400, 300} for four rows becomes {400, 300,
            // 300, 300}.
            if (textHeight.Length < strArr.Length)
            {
                double[] newTextHeight = new double[strArr.Length];
                for (int j = 0; j < newTextHeight.Length; j++)
                {
                    if (j < textHeight.Length)
                        newTextHeight[j] = textHeight[j];
                    else
                        newTextHeight[j] = textHeight[textHeight.Length - 1];
                }
                textHeight = newTextHeight;
            }
            // heightDir points along the rotation angle, the reading direction of each row; rows
            // advance along widthDir, square to it.
            Vector2D heightDir = Vector2D.GetVector(rotation).Normalize();
            Vector2D widthDir = heightDir.RotateR90;

            double totalLength = rowSpace * (strArr.Length - 1);
            for (int i = 0; i < textHeight.Length; i++)
                totalLength += textHeight[i];

            VdConstHorJust textHorLay;
            switch (horJust)
            {
                case 0:
                    textHorLay = VdConstHorJust.vdhjLeft;
                    break;
                case 1:
                    textHorLay = VdConstHorJust.vdhjMiddle;
                    break;
                case 2:
                    textHorLay = VdConstHorJust.vdhjRight;
                    break;
                default:
                    textHorLay = VdConstHorJust.vdhjLeft;
                    break;
            }
            Point2D pt = (Point2D)insertPoint;
            // verJust 1 or 2 moves the start back along widthDir by half or all of the stack, so
            // the rows end up centered on insertPoint or ending at it; other values act like 0.
            switch (verJust)
            {
                case 0:
                    pt = (Point2D)insertPoint;
                    break;
                case 1:
                    pt = (Point2D)insertPoint - widthDir * (totalLength / 2.0);
                    break;
                case 2:
                    pt = (Point2D)insertPoint - widthDir * (totalLength);
                    break;
                default:
                    pt = (Point2D)insertPoint;
                    break;
            }

            vdText[] texts = new vdText[strArr.Length];
            for (int j = 0; j < strArr.Length; j++)
            {
                texts[j] = (vdText)axvdpro.CreateInstance(VdConstObjectType.vdText);
                // Each row first advances by its own height (plus rowSpace after the first), so
                // with heights 400, 300 and rowSpace 0 the rows sit 400 and 700 from the start.
                if (j == 0)
                {
                    pt += widthDir.Normalize() * textHeight[j];
                }
                else
                {
                    pt += widthDir.Normalize() * (rowSpace + textHeight[j]);
                }

                texts[j].TextString = strArr[j];
                texts[j].InsertionPoint = (double[])pt;
                texts[j].Height = textHeight[j];
                texts[j].Rotation = rotation;
                // All rows share the same rotation and horizontal justification.
                texts[j].HorJustify = textHorLay;
            }
            return texts;
        }

        private void tranferWordContent()
        {
            // In each row, a d, D, f or F directly followed by a digit is replaced by %%130,
            // %%131, %%132 or %%133, keeping the digit, so "d8@200" becomes "%%1308@200".
            for (int i = 0; i < wordContent.Length; i++)
            {
                Regex reg = new Regex(@"d([0-9])");
                MatchCollection mc = reg.Matches(wordContent[i]);
                if (mc.Count > 0)
                {
                    for (int j = 0; j < mc.Count; j++)
                    {
                        string s1 = mc[j].ToString().Replace("d", "%%130");
                        // string.Replace swaps every copy of the matched text, so for a repeated
                        // code such as two "d8" the first match handles both and the later one
                        // finds nothing. The inserted %% codes contain none of the four letters,
                        // so later passes cannot match them again.
                        wordContent[i] = wordContent[i].Replace(mc[j].ToString(), s1);
                    }
                }
                reg = new Regex(@"D([0-9])");
                mc = reg.Matches(wordContent[i]);
                if (mc.Count > 0)
                {
                    for (int j = 0; j < mc.Count; j++)
                    {
                        string s1 = mc[j].ToString().Replace("D", "%%131");
                        wordContent[i] = wordContent[i].Replace(mc[j].ToString(), s1);
                    }
                }
                reg = new Regex(@"f([0-9])");
                mc = reg.Matches(wordContent[i]);
                if (mc.Count > 0)
                {
                    for (int j = 0; j < mc.Count; j++)
                    {
                        string s1 = mc[j].ToString().Replace("f", "%%132");
                        wordContent[i] = wordContent[i].Replace(mc[j].ToString(), s1);
                    }
                }
                reg = new Regex(@"F([0-9])");
                mc = reg.Matches(wordContent[i]);
                if (mc.Count > 0)
                {
                    for (int j = 0; j < mc.Count; j++)
                    {
                        string s1 = mc[j].ToString().Replace("F", "%%133");
                        wordContent[i] = wordContent[i].Replace(mc[j].ToString(), s1);
                    }
                }
            }
        }

        /// <summary>
        /// States in the order Execute passes through them; only DrawDynamicDraft branches on them.
        /// </summary>
        private enum CmdBeamCentralLabelState
        {
            WaitLabelStrings,
            WaitInsertPoint,
            WaitSecondPoint,
            WaitTextPosition,
        }
    }
}
