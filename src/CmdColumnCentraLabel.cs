/*
 * Places a multi-line column label in the drawing: a dialog picks one of six label types and the
 * text lines, then the user picks points and the command adds one text entity per line plus a
 * leader line. Execute copies the dialog results and calls insertCentraLabel. That method asks for
 * a first point, then a third point for types 5 and 6, and finally a second point. While those
 * picks are pending, isChoosed lets DrawDynamicDraft preview the same layout at the cursor, using
 * dPoint as the anchor. Both paths share getInsertCoordinate and getQuadrant, so text positions
 * and justification depend on where the second point lies relative to the anchor and on the type
 * number.
 */
using System;
using System.Text.RegularExpressions;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD.Gui.Column;

namespace BELSAZO.CAD.Command
{
    class CmdColumnCentraLabel : AbstractParameterDesignCmd
    {
        /// <summary>
        /// When set, the first text line gets the height bigSize instead of wordSize; Execute
        /// copies the dialog's choice here.
        /// </summary>
        public bool isMagnify;//标注放大

        /// <summary>
        /// Label type from the dialog, 1 to 6; it selects justification, leader drawing and text
        /// placement in insertCentraLabel, DrawDynamicDraft and getInsertCoordinate. Types 5 and 6
        /// also ask for a third point.
        /// </summary>
        public int choosedNum = 1;//有六种类型：1、2、3、4、5、6
        
        /// <summary>
        /// One text entity is created per element, in num order; tranferWordContent rewrites the
        /// elements in place, so the preview also shows the converted strings.
        /// </summary>
        public string[] wordContent;//标注内容
        /// <summary>
        /// Set while the third or second point is awaited and cleared once the second point is
        /// picked; DrawDynamicDraft draws nothing while it is false.
        /// </summary>
        private bool isChoosed = false;
        /// <summary>
        /// Set only after a third point has been taken for types 5 and 6; the preview uses it to
        /// tell the stage before the third pick from the stage after.
        /// </summary>
        private bool isThreePoint = false;//是否三点式标注
        /// <summary>
        /// For type 5 this becomes true when the first-to-third segment's horizontal extent is at
        /// least its vertical extent, which means a horizontal leader was drawn.
        /// </summary>
        private bool isVertical = false;//三点式标注是竖标还是横标

        VdConstVerJust verCenter = VdConstVerJust.vdMidText;//垂直居中
        /// <summary>
        /// Used only by the rotated type 5 preview and reassigned before each use.
        /// </summary>
        VdConstHorJust horCenter;

        vdTextstyle textstyle;
        /// <summary>
        /// Height of the rotated text drawn in the type 5 preview.
        /// </summary>
        private double smallSize;//小字大小
        /// <summary>
        /// Spacing between stacked text lines, and the height of a magnified first line.
        /// </summary>
        private double bigSize;//大字大小
        /// <summary>
        /// Height of each inserted text entity.
        /// </summary>
        private double wordSize;//字大小

        /// <summary>
        /// Anchor for the preview and for getQuadrant: the first point, replaced by the third point
        /// for types 5 and 6.
        /// </summary>
        private double[] dPoint = new double[3];//临时点

        public CmdColumnCentraLabel()
        {
            
            strID = @"ZHJZHB";
        }

        public override bool Execute()
        {
            // Sizes are recomputed through ApplyScale on each run so they follow the current
            // scale; bigSize starts from 400, the other two from 300.
            smallSize = ApplyScale(300);
            bigSize = ApplyScale(400);
            wordSize = ApplyScale(300);

            ColumnCentraLabelDlg dlg = new ColumnCentraLabelDlg(stringParserService);
            dlg.InitializeLanguage();
            dlg.loadPicture();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                choosedNum = dlg.choosedNum;
                isMagnify = dlg.isMagnify;
                wordContent = dlg.content;

                // A single empty line means there is nothing to place, so the command ends with
                // true and inserts nothing.
                if (wordContent.Length == 1 && wordContent[0] == "")
                {
                }
                else
                {
                    // A false result from insertCentraLabel, which comes from an interrupted point
                    // prompt, is passed back; cancelling the dialog still returns true.
                    if (!insertCentraLabel())
                    {
                        return false;
                    }                                       
                }   
                return true;
            }
            else
            {               
                return true;
            }
        }//public override bool Execute() 

        /// <summary>
        /// 插入标志
        /// </summary>
        /// <returns></returns>
        private bool insertCentraLabel()
        {
            // After each point prompt, a true result from AfterWaitInput ends the method with
            // false, and any entities already added stay in the drawing.
            axvdpro.Prompt("First point:");
            object point1 = axvdpro.Utility.GetPoint();
            if(AfterWaitInput())
            {
                return false;
            }
            // The cast to double[] does not copy the array, so dPoint is the same array as the
            // picked point, and later changes to that array show up here.
            dPoint = (double[])point1;
            // Reset on every run because the fields keep their values from a previous label.
            isThreePoint = false;
            isVertical = false;
            if (point1 != null)
            {
                vdText[] texts;
                int length = wordContent.Length;

                texts = new vdText[length];

                // Conversion runs before isChoosed turns on the preview, so the preview and the
                // inserted text show the same strings.
                tranferWordContent();//转换特殊字符

                //绘制文本
                isChoosed = true;

                object point3=new object();
                double[] pointStart, pointEnd;
                vdLine lineTemp;
                vdLine line;

                // For types 5 and 6 the third point is picked next, then point1 and point3 are
                // swapped: point1 and dPoint become the third point and point3 the first. The
                // second point is then placed relative to the third point.
                if (choosedNum == 5||choosedNum==6)
                {
                    axvdpro.Prompt("Third point:");
                    point3 = axvdpro.Utility.GetPoint();
                    if (AfterWaitInput())
                    {
                        return false;
                    }

                    object pointTemp = point3;
                    point3 = point1;
                    point1 = pointTemp;
                    dPoint = (double[])point1;
                    isThreePoint = true;
                    if (choosedNum == 5)
                    {
                        pointStart = (double[])point3;
                        pointEnd = (double[])point1;
                        // Type 5 snaps the third point level with the first. If the horizontal
                        // extent is at least the vertical one, isVertical is set and the third
                        // point takes the first point's y; otherwise it takes the first point's x.
                        // Example: first (0,0) and third (10,3) give isVertical true and a third
                        // point of (10,0). Because pointEnd is the same array as point1 and
                        // dPoint, the snapped point becomes the anchor for everything below.
                        if (Math.Abs(pointStart[0] - pointEnd[0]) >= Math.Abs(pointStart[1] - pointEnd[1]))
                        {
                            isVertical = true;
                        }

                        if (isVertical)
                        {
                            pointEnd[1] = pointStart[1];
                        }
                        else
                        {
                            pointEnd[0] = pointStart[0];
                        }

                        lineTemp = axvdpro.ActiveDocument.Entities.AddLine(pointStart, pointEnd);
                        lineTemp.Invalidate();
                    }
                    if (choosedNum == 6)
                    {
                        // Type 6 draws the first-to-third segment as picked, without snapping.
                        line = axvdpro.ActiveDocument.Entities.AddLine(point1, point3);
                        line.Invalidate();
                    }
                }



                axvdpro.Prompt("Second point:");
                object point4 = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                {
                    return false;
                }

                double[] tempPoint = new double[3];
                // Clearing isChoosed stops the preview once the second point is fixed.
                isChoosed=false;
                //计算出最大长度
                int maxLength = 0;
                int i;
                for (i = 0; i < length; i++)
                {
                    if (wordContent[i].Length > maxLength)
                    {
                        maxLength = wordContent[i].Length;
                    }

                }
                

                int quadrant;
                // Quadrant of the second point relative to the anchor (the first point, or the
                // third point for types 5 and 6), as defined in getQuadrant; one value serves
                // every line.
                quadrant = getQuadrant((double[])point4, (double[])point1);

                for (int num = 0; num < length; num++)
                {
                    // Uses the same placement rule as the preview, so the text lands where it was
                    // shown.
                    tempPoint = getInsertCoordinate((double[])point4, (double[])point1, num);                                        
                    texts[num] = axvdpro.ActiveDocument.Entities.AddText(wordContent[num], new double[] { tempPoint[0], tempPoint[1], 0 }, wordSize);                                       
                    if (isMagnify && num == 0)
                    {
                        texts[num].Height = bigSize;
                    }
                    // Types 1, 2, 3 and type 5 with a horizontal leader justify text away from the
                    // anchor. It is left-justified when the second point is in quadrant 1 or 4,
                    // which lie to the right, and right-justified in quadrant 2 or 3. Types 4 and
                    // 6 use the reverse.
                    if (choosedNum == 1 || choosedNum == 2 || choosedNum == 3 || (choosedNum == 5 && isVertical == true))
                    {
                        if (quadrant == 1)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdLeftText;
                        }
                        else if (quadrant == 2)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdRigthText;
                        }
                        else if (quadrant == 3)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdRigthText;
                        }
                        else
                        {
                            texts[num].HorJustify = VdConstHorJust.vdLeftText;
                        }
                    }
                    else if (choosedNum == 4 || (choosedNum == 6))
                    {
                        if (quadrant == 1)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdRigthText;
                        }
                        else if (quadrant == 2)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdLeftText;
                        }
                        else if (quadrant == 3)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdLeftText;
                        }
                        else
                        {
                            texts[num].HorJustify = VdConstHorJust.vdRigthText;
                        }
                    }
                    //特殊处理
                    if (!isVertical && choosedNum == 5 )
                    {
                        // Type 5 with a vertical leader (isVertical false) overrides the
                        // justification above. Each line is rotated by π/2 about (its own x,
                        // anchor y). In quadrants 2 and 4 it is also shifted along x by bigSize
                        // times the line count, plus in 2 and minus in 4. Example: 3 lines with
                        // bigSize 400 move by 1200.
                        if (quadrant == 1)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdLeftText;
                            texts[num].Rotate(new double[] { tempPoint[0], ((double[])point1)[1], 0 }, (Math.PI / 2));
                        }
                        else if (quadrant == 2)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdLeftText;
                            texts[num].Rotate(new double[] { tempPoint[0], ((double[])point1)[1], 0 }, (Math.PI / 2));
                            texts[num].Move(new double[] { tempPoint[0], ((double[])point1)[1], 0 }, new double[] { tempPoint[0] + (bigSize * length), ((double[])point1)[1], 0 });
                        }
                        else if (quadrant == 3)
                        {
                            texts[num].HorJustify = VdConstHorJust.vdRigthText;
                            texts[num].Rotate(new double[] { tempPoint[0], ((double[])point1)[1], 0 }, (Math.PI/2));
                        }
                        else
                        {
                            texts[num].HorJustify = VdConstHorJust.vdRigthText;
                            texts[num].Rotate(new double[] { tempPoint[0], ((double[])point1)[1], 0 }, (Math.PI / 2));
                            texts[num].Move(new double[] { tempPoint[0], ((double[])point1)[1], 0 }, new double[] { tempPoint[0] - (bigSize * length), ((double[])point1)[1], 0 });
                        }
                    }

                    texts[num].Invalidate();
                }

                //绘制线条
                if (choosedNum == 1)
                {
                    // Type 1 draws a straight leader to the second point; type 2 draws no leader.
                    axvdpro.ActiveDocument.Entities.AddLine(point1, point4);
                }
                else if (choosedNum == 3 || (choosedNum == 5 && isVertical))
                {
                    // tempPoint still holds the last line's insertion point, whose x equals the
                    // anchor's x for these types; giving it the second point's y yields a vertical
                    // leader.
                    tempPoint[1] = ((double[])point4)[1];
                    axvdpro.ActiveDocument.Entities.AddLine(point1, tempPoint);
                }
                else if (choosedNum == 4 || choosedNum == 6 || (choosedNum == 5 && !isVertical))
                {
                    // For these types tempPoint's x is the second point's x, so giving it the
                    // anchor's y yields a horizontal leader.
                    tempPoint[1] = ((double[])point1)[1];
                    axvdpro.ActiveDocument.Entities.AddLine(point1, tempPoint);
                }
               
            }
            // Also returns true when the first point is null, in which case nothing is added.
            return true;
        }

        /// <summary>
        /// Draws the preview for the current cursor position. The cursor stands for the second
        /// point, or for the third point of types 5 and 6 before it is picked, with dPoint as the
        /// anchor.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            if (!isChoosed)
            {
                return;
            }

            //绘制调试线
            e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
            // Before a third point exists, type 6 previews like type 1, with a straight line from
            // the anchor to the cursor.
            if (choosedNum == 1 || (choosedNum == 6 && isThreePoint !=true))
            {
                e.render.Drawline(dPoint[0], dPoint[1], dPoint[2], e.currentPoint.x, e.currentPoint.y, 0, 0); 
            }
            bool isEndPointVertical = false;//结束点是竖标还是横标
            // Applies to the cursor the same test that sets isVertical in insertCentraLabel, so
            // type 5 can preview either leader direction before its third point is fixed.
            if (Math.Abs(e.currentPoint.x - dPoint[0]) >= Math.Abs(e.currentPoint.y - dPoint[1]))
            {
                isEndPointVertical = true;
            }

            double[] tempPoint = new double[3];
            int quadrant;
            for (int num = 0; num < wordContent.Length; num++)
            {
                tempPoint = getInsertCoordinate(new double[] { e.currentPoint.x, e.currentPoint.y, 0 }, dPoint, num);//得到文字中点的$出来的一点

                quadrant = getQuadrant(new double[] { e.currentPoint.x, e.currentPoint.y, 0 }, dPoint);

                // These branches follow the justification rules of insertCentraLabel, choosing
                // left or right justification by quadrant for each type and stage.
                if (choosedNum == 1 || choosedNum == 2 || choosedNum == 3 || (choosedNum ==5 && isThreePoint ==true && isVertical == true) || (choosedNum ==6 && isThreePoint !=true))//根据所选项的不同绘制动态标注
                {
                    if (quadrant == 1 || quadrant == 4)
                    {
                        e.render.Drawtext(wordContent[num], tempPoint[0], tempPoint[1], 0, textstyle, 3, 0, VdConstHorJust.vdLeftText, verCenter);
                    }
                    else
                    {
                        e.render.Drawtext(wordContent[num], tempPoint[0], tempPoint[1], 0, textstyle, 3, 0, VdConstHorJust.vdRigthText, verCenter);
                    }
                }
                else if (choosedNum == 4 || (choosedNum == 6 && isThreePoint == true) || (choosedNum ==5 && isEndPointVertical == true && isThreePoint !=true))
                {
                    if (quadrant == 1 || quadrant == 4)
                    {
                        e.render.Drawtext(wordContent[num], tempPoint[0], tempPoint[1], 0, textstyle, 3, 0, VdConstHorJust.vdRigthText, verCenter);
                    }
                    else
                    {
                        e.render.Drawtext(wordContent[num], tempPoint[0], tempPoint[1], 0, textstyle, 3, 0, VdConstHorJust.vdLeftText, verCenter);
                    }
                }

                // Type 5 before its third point, with a vertical-dominant cursor: text is drawn
                // rotated beside a vertical leader, one column per line, starting bigSize to the
                // right of the anchor. Example: anchor x 0 and bigSize 400 give x 400, 800 and
                // 1200 for three lines.
                if (choosedNum == 5 && isThreePoint !=true && !isEndPointVertical)//特殊处理
                {
                    tempPoint[0] = dPoint[0] + ((num + 1) * bigSize);
                    tempPoint[1] = e.currentPoint.y;
                    e.render.Drawtext(wordContent[num], tempPoint[0], tempPoint[1], 0, textstyle, smallSize, (Math.PI / 2), VdConstHorJust.vdRigthText, verCenter);
                    e.render.Drawline(dPoint[0], dPoint[1], dPoint[2], dPoint[0], e.currentPoint.y, 0, 0); 
                }

                // Type 5 after a vertical snap: the rotated columns sit on the anchor's y beside
                // the cursor. In quadrants 1 and 4 the last line ends at the cursor's x; with 3
                // lines and bigSize 400 the offsets are minus 800, minus 400 and 0. In quadrants 2
                // and 3 the columns start bigSize to the right of the cursor.
                if (choosedNum == 5 && isThreePoint == true && !isVertical)//特殊处理，第二项
                {
                    if (quadrant == 1 || quadrant == 4)
                    {
                        tempPoint[0] = e.currentPoint.x - ((wordContent.Length - 1 - num) * bigSize);
                        tempPoint[1] = dPoint[1];
                        if (quadrant == 1)
                        {
                            horCenter = VdConstHorJust.vdLeftText;
                        }
                        else
                        {
                            horCenter = VdConstHorJust.vdRigthText;
                        }
                        e.render.Drawtext(wordContent[num], tempPoint[0], tempPoint[1], 0, textstyle, smallSize, (Math.PI / 2), horCenter, verCenter);
                    }
                    else
                    {
                        if (quadrant == 2)
                        {
                            horCenter = VdConstHorJust.vdLeftText;
                        }
                        else
                        {
                            horCenter = VdConstHorJust.vdRigthText;
                        }
                        tempPoint[0] = e.currentPoint.x + ((num + 1) * bigSize);
                        tempPoint[1] = dPoint[1];
                        e.render.Drawtext(wordContent[num], tempPoint[0], tempPoint[1], 0, textstyle, smallSize, (Math.PI / 2), horCenter, verCenter);
                    }                   
                    e.render.Drawline(dPoint[0], dPoint[1], dPoint[2], e.currentPoint.x, dPoint[1], 0, 0);//特殊处理后的动态画线
                }
            }

            // Final leader for the constrained types: vertical from the anchor to the cursor's y,
            // or horizontal to the cursor's x.
            if (choosedNum == 3 || (choosedNum == 5 && isThreePoint == true && isVertical))//因为只用到了y坐标，所以只进行修改y值
            {
                e.render.Drawline(dPoint[0], dPoint[1], dPoint[2], dPoint[0], e.currentPoint.y, 0, 0);
            }
            else if (choosedNum == 4 || (choosedNum == 6 && isThreePoint == true) || (choosedNum == 5 && isThreePoint !=true && isEndPointVertical == true))//因为只用到了x坐标，所以只进行修改x值
            {
                e.render.Drawline(dPoint[0], dPoint[1], dPoint[2], e.currentPoint.x, dPoint[1], 0, 0);
            }
        }

        /// <summary>
        /// Returns the insertion point of line num, where changePoint1 is the second point or
        /// cursor and changePoint2 is the anchor. By default x is the second point's x. In quadrant
        /// 1 or 2 the lines stack upward and end at the second point; in quadrant 3 or 4 they hang
        /// below it. Example: 3 lines, bigSize 400, second point y 1000 give 1800, 1400, 1000
        /// above, or 600, 200, -200 below.
        /// </summary>
        private double[] getInsertCoordinate(double[] changePoint1, double[] changePoint2, int num)
        {
            int quadrant=getQuadrant(changePoint1, changePoint2);
            int length = wordContent.Length;
            double x, y;
            int maxLength = 0;
            int i;
            for (i = 0; i < length; i++)
            {
                if (wordContent[i].Length > maxLength)
                {
                    maxLength = wordContent[i].Length;
                }

            }

            if (quadrant == 1 || quadrant == 2)
            {
                y = changePoint1[1] + ((length - 1 - num) * bigSize);
                
            }
            else
            {
                y = changePoint1[1] - ((num + 1) * bigSize);                
            }

            x = changePoint1[0];


            // Vertical-leader types keep x on the anchor and flip the stacking so the lines sit on
            // the anchor side of the second point. Above the anchor, the first line is bigSize
            // below the second point; below it, the last line is at the second point.
            if (choosedNum == 3 || (choosedNum == 5 && isVertical && isThreePoint))//因为只用到了y坐标，所以只进行修改y值
            {
                x = changePoint2[0] ;
                if (quadrant == 1 || quadrant == 2)
                {
                    y = changePoint1[1] - (num * bigSize) - bigSize;
                }
                else
                {
                    y = changePoint1[1] + ((length - 1 - num) * bigSize);
                }
            }
            // Horizontal-leader types shift the stack by the vertical offset between the two
            // points, so it is measured from the anchor's y instead. Types 4 and 6 in quadrants 1
            // and 2 add one more unit. Example: second point y 1000, anchor y 0 and 3 lines above
            // give 1800 becoming 800, then 801.
            if(choosedNum == 4 || (choosedNum == 6 && isThreePoint == true) || ( choosedNum == 5 && isVertical != true && isThreePoint == true))//因为只用到了x坐标，所以只进行修改x值
            {

                y = y - (changePoint1[1] - changePoint2[1]);
                if (choosedNum == 4 || choosedNum == 6)
                {
                    if (quadrant == 1 || quadrant == 2)
                    {
                        y = y + 1;
                    }
                }
                 
            }

            return new double[] { x, y, 0 };
        }

        /// <summary>
        /// Classifies point1 relative to point2: 1 is same-or-greater x and above, 2 is left and
        /// level-or-above, 3 is left and below, and 4 is everything else. So a point directly above
        /// is 1, a point level to the left is 2, and points level to the right, directly below or
        /// equal to point2 are 4.
        /// </summary>
        private int getQuadrant(double[] point1,double[] point2)
        {            
            int quadrant=1;
            if (point1[0] >= point2[0] && point1[1] > point2[1])
            {
                quadrant = 1;
            }
            else if (point1[0] < point2[0] && point1[1] >= point2[1])
            {
                quadrant = 2;
            }
            else if (point1[0] < point2[0] && point1[1] < point2[1])
            {
                quadrant = 3;
            }
            else
            {
                quadrant = 4;
            }
            return quadrant;
        }

        /// <summary>
        /// Maps the three prompt texts used by insertCentraLabel to localized resource strings. The
        /// second-point prompt uses the End point resource, and any other prompt yields an empty
        /// string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strResult = string.Empty;
            switch (strPrompt)
            {
                case "First point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.ColumnCentra.First point}");                    
                    break;
                case "Second point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.ColumnCentra.End point}"); 
                    break;
                case "Third point:":
                    strResult = stringParserService.Parse("${res:CMD.Prompt.ColumnCentra.Third point}");
                    break; 
            }

            return strResult;
        }

        /// <summary>
        /// Rewrites each line in place: a d, D, f or F followed by a digit becomes %%130, %%131,
        /// %%132 or %%133 respectively, and the digit is kept. Example: "4d25" becomes "4%%13025".
        /// The passes are case-sensitive and run in that order; the inserted codes contain no
        /// letters, so a later pass cannot match them.
        /// </summary>
        private void tranferWordContent()
        {
            MatchCollection matches;
            Regex r;
            string replaceString;
            for (int i = 0; i < wordContent.Length; i++)
            {
                r = new Regex("d([0-9])");
                matches = r.Matches(wordContent[i]);
                if (matches.Count > 0)
                {
                    for (int j = 0; j < matches.Count; j++)
                    {
                        // string.Replace changes every occurrence of the matched text, so a
                        // repeated match such as a second "d2" is already handled by the first
                        // iteration, and later iterations find nothing to replace.
                        replaceString=matches[j].ToString().Replace("d", "%%130");
                        wordContent[i] = wordContent[i].Replace(matches[j].ToString(), replaceString);
                    }
                }

                r = new Regex("D([0-9])");
                matches = r.Matches(wordContent[i]);
                if (matches.Count > 0)
                {
                    for (int j = 0; j < matches.Count; j++)
                    {
                        replaceString = matches[j].ToString().Replace("D", "%%131");
                        wordContent[i] = wordContent[i].Replace(matches[j].ToString(), replaceString);
                    }
                }

                r = new Regex("f([0-9])");
                matches = r.Matches(wordContent[i]);
                if (matches.Count > 0)
                {
                    for (int j = 0; j < matches.Count; j++)
                    {                        
                        replaceString = matches[j].ToString().Replace("f", "%%132");
                        wordContent[i] = wordContent[i].Replace(matches[j].ToString(), replaceString);
                    }
                }

                r = new Regex("F([0-9])");
                matches = r.Matches(wordContent[i]);
                if (matches.Count > 0)
                {
                    for (int j = 0; j < matches.Count; j++)
                    {
                        replaceString = matches[j].ToString().Replace("F", "%%133");
                        wordContent[i] = wordContent[i].Replace(matches[j].ToString(), replaceString);
                    }
                }
            }
        }
    }
}
