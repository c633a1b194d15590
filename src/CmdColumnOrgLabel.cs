/*
 * Places a text label near a column, turned to follow the column's nearest edge or, for a circle,
 * the direction from its center to the pick. Execute takes the size and content from a dialog and
 * rewrites marked letter-digit pairs into "%%" codes. It then runs singlePointInput once or, in
 * continuous mode, until it returns false. Each round picks the entity at the first point and
 * works out the angle. It then reads style and justification from a throwaway text, previews the
 * label at the cursor while isChoosed is set, and adds the rotated text at the second point.
 */
using System;
using System.Windows.Forms;
using BELSAZO.CAD.Gui.Column;
using BELSAZO.DrawLib;
using BELSAZO.Common.Geometry2D;
using VDrawI5;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
    class CmdColumnOrgLabel : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Text height for both the preview and the placed text, taken from the dialog.
        /// </summary>
        double wordSize = 0;
        public string wordContent;
        public VDrawI5.vdText obtext;
        /// <summary>
        /// True only between the first and second point, which is the only time DrawDynamicDraft
        /// draws.
        /// </summary>
        bool isChoosed ;
        /// <summary>
        /// Holds degrees while the edge is measured and radians once converted. It is reset to 0
        /// after each label, so a pick that hits no column gives horizontal text.
        /// </summary>
        double angle;
        bool isContinue;
        public bool isSteelNum;
        public bool isSteelTitle;
        /// <summary>
        /// Style and justification captured from a temporary text so the preview matches the text
        /// added later.
        /// </summary>
        vdTextstyle textstyle;
        VdConstHorJust horCenter;
        VdConstVerJust verCenter;

        public CmdColumnOrgLabel()
        {
            this.strID = "ZHYWB";
        }

        public override bool Execute()
        {
            ColumnOrgLabelDlg dlg = new ColumnOrgLabelDlg(stringParserService);
            dlg.InitializeLanguage();
            // The dialog starts at the scaled size 300; Cancel ends the command with true and adds
            // nothing.
            dlg.WordSize = ApplyScale(300);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                wordSize = dlg.WordSize;
                wordContent = dlg.wordContent;
                isContinue = dlg.isContinue;
                isSteelNum = dlg.isSteelNum;
                isSteelTitle = dlg.isSteelTitle;
                angle = 0;

                transferWordContent();

                // The loop body is empty because singlePointInput does all the work; labels repeat
                // until it returns false on a cancel or a missing first point.
                if (isContinue)
                {
                    do
                    {

                    } while (singlePointInput());
                    if (AfterWaitInput())
                        return false;
                }
                // Single mode places one label; its result is ignored and only AfterWaitInput
                // decides between false and true.
                if (!isContinue)
                {
                    singlePointInput();
                    if (AfterWaitInput())
                        return false;
                }
                return true;
            }
            return true;
        }


        /// <summary>
        /// Returns true after one label is added, false when either point input is cancelled or no
        /// first point is given. A cancel at the second point adds no text.
        /// </summary>
        bool singlePointInput() 
        {
            axvdpro.Prompt("First point:");
            object p = axvdpro.Utility.GetPoint();
            if (AfterWaitInput())
                return false;
            double[] bp = p as double[];
            if (p != null)
            {
                // A temporary named selection is used only to pick the entity under the first
                // point and is emptied once the angle is known.
                vdSelection vds = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");
                vds.HighLight = VdConstHighLight.NonHighlight;

                vdFigure entity = vds.SelectAtPoint(p);
                if (entity != null)
                {
                    // Entities that are not columns leave angle at its reset value of 0.
                    if (IsColumn(entity) == true)
                    {
                        if (entity is vdPolyline)
                        {
                            // Edge 0, vertex 0 to vertex 1, is taken as nearest first; a later
                            // edge replaces it only when its point-to-line distance is strictly
                            // smaller, so ties keep the earlier edge.
                            double[,] polyvertex = ((vdPolyline)entity).VertexList as double[,];
                            int len = polyvertex.GetLength(0);
                            double dis1, dis2;
                            Point2D basePoint = new Point2D(bp[0], bp[1]);
                            Point2D linePoint1 = new Point2D(polyvertex[0, 0], polyvertex[0, 1]);
                            Point2D linePoint2 = new Point2D(polyvertex[1, 0], polyvertex[1, 1]);
                            dis1 = GeometryEngine2D.DistPL(basePoint, new Line2D(linePoint1, linePoint2));
                            angle = GeometryEngine2D.Degree(linePoint1, linePoint2);

                            // Segments i to i+1, then the closing edge from the last vertex back
                            // to the first when the polyline is flagged as closed and does not
                            // repeat its first vertex.
                            bool closingEdge = ((vdPolyline)entity).flag == VdConstPlineFlag.VdPLINE_Closed
                                && (polyvertex[len - 1, 0] != polyvertex[0, 0] || polyvertex[len - 1, 1] != polyvertex[0, 1]);
                            // Example: a closed rectangle with four distinct vertices gives len 4
                            // and i = 1..3, where i = 3 is the closing edge from vertex 3 to
                            // vertex (3+1)%4 = 0; an open one stops at i = 2.
                            for (int i = 1; i < (closingEdge ? len : len - 1); i++)
                            {
                                linePoint1 = new Point2D(polyvertex[i, 0], polyvertex[i, 1]);
                                linePoint2 = new Point2D(polyvertex[(i + 1) % len, 0], polyvertex[(i + 1) % len, 1]);
                                dis2 = GeometryEngine2D.DistPL(basePoint, new Line2D(linePoint1, linePoint2));
                                if (dis1 > dis2)
                                {
                                    dis1 = dis2;
                                    angle = GeometryEngine2D.Degree(linePoint1, linePoint2);
                                }
                            }
                        }
                        else if (entity is vdCircle)
                        {
                            double[] center = ((vdCircle)entity).CenterPoint as double[];
                            Point2D cPoint = new Point2D(center[0], center[1]);
                            Point2D clickPoint = new Point2D(bp[0], bp[1]);
                            angle = GeometryEngine2D.Degree(cPoint, clickPoint);
                        }
                        // Angles strictly between 90 and 270 are turned by 180 so the label faces
                        // the other way: 135 becomes -45 and 200 becomes 20, while 90 and 270 are
                        // kept.
                        if ((angle > 90) && (angle < 270))
                        {
                            angle = angle - 180;
                        }
                        angle = angle * Math.PI / 180.0;
                    }
                }
                vds.RemoveAll();

                // This text exists only to read its style name and justification and is erased at
                // once; the real label is added after the second point.
                obtext = axvdpro.ActiveDocument.Entities.AddText(wordContent, p, wordSize);
                textstyle = axvdpro.ActiveDocument.TextStyles.FindName(obtext.StyleName);
                horCenter = obtext.HorJustify;
                verCenter = obtext.VerJustify;
                obtext.Erase();
                isChoosed = true;

                axvdpro.Prompt("Second point:");
                object secP = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                    return false;
 
                isChoosed = false;
                // The text is added unrotated at the second point and rotated about that same
                // point, so it stays anchored where the user clicked.
                obtext = axvdpro.ActiveDocument.Entities.AddText(wordContent, secP, wordSize);
                obtext.Rotate(secP, angle);
                obtext.Invalidate();
                // Reset so the next round starts horizontal unless it hits a column.
                angle = 0;
            }
            else
                return false;
            return true;
        }

        protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            if (isChoosed == false)
            {
                return;
            }
            // Draws the content at the cursor with the captured style, justification and radian
            // angle, using the shared dynamic pen and color.
            e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0.0);
            e.render.Drawtext(wordContent,
                e.currentPoint.x, e.currentPoint.y, 0,
                textstyle, wordSize, angle,
                horCenter, verCenter);
        }

        private void transferWordContent() 
        {
            System.Text.RegularExpressions.MatchCollection mc;
            System.Text.RegularExpressions.Regex regS;
            string sNew;

            if (isSteelNum)
            {
                regS = new System.Text.RegularExpressions.Regex("d([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("d", "%%130");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
                regS = new System.Text.RegularExpressions.Regex("D([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("D", "%%131");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
                regS = new System.Text.RegularExpressions.Regex("f([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("f", "%%132");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
                regS = new System.Text.RegularExpressions.Regex("F([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("F", "%%133");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
            }

            if (isSteelTitle)
            {
                regS = new System.Text.RegularExpressions.Regex("L([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("L", "%%135");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
                regS = new System.Text.RegularExpressions.Regex("H([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("H", "%%136");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
                regS = new System.Text.RegularExpressions.Regex("C([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("C", "%%137");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
                regS = new System.Text.RegularExpressions.Regex("I([0-9])");
                mc = regS.Matches(wordContent);
                if (mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count; i++)
                    {
                        sNew = mc[i].ToString().Replace("I", "%%138");
                        wordContent = wordContent.Replace(mc[i].ToString(), sNew);
                    }
                }
            }
        
        }
        public override string ConvertPrompt(string strPrompt)
        {
            // Prompts not listed give an empty string.
            string strPmt = string.Empty;
            switch (strPrompt)
            {
                case "First point:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.First point}");
                    break;
                case "Second point:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Other point}");
                    break;
            }
            return strPmt;
        }
    }
}
