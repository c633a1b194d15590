/*
 * Labels outlines on the layer named 柱 with text and leader lines. Execute copies text height,
 * content and leader style from MultiColumnLabelDlg into fields. labelMultiColumns then labels the
 * single 柱 figure under a picked point, or else window-selects and passes each 柱 polyline or
 * circle to labelSingleColumn. labelSingleColumn picks an anchor point on the figure, adds the
 * text, and draws zero, one or two leader lines depending on choosedNum. Because the dialog values
 * live in fields, every column labeled in one run shares the same text and style.
 */
using System;
using System.Text;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD.Gui.Column;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    class CmdMultiColumnLabel : AbstractParameterDesignCmd
    {
        double wordHeight;//文字高度
        public string wordContent;//文字内容
        /// <summary>
        /// 1 draws a diagonal and a horizontal leader, 2 draws only the diagonal, and any other
        /// value draws no line and puts the text right next to the anchor.
        /// </summary>
        public int choosedNum;//线性选择
        public bool isOverStriking;

        // 构造函数
        public CmdMultiColumnLabel()
        {
            strID = "DZHBZH";                //多柱标注命令
        }


        /// <summary>
        /// CmdMultiColumnLabel执行方法
        /// </summary>
        public override bool Execute()
        {
            MultiColumnLabelDlg dialog = new MultiColumnLabelDlg(AbstractCmd.stringParserService);
            dialog.InitializeLanguage();
            // The default height offered in the dialog is 450 passed through ApplyScale, so it
            // follows the drawing scale.
            dialog.WordHight = ApplyScale(450);
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                wordHeight = dialog.WordHight;
                wordContent = dialog.wordContent;
                isOverStriking = dialog.isOverStriking;
                choosedNum = dialog.choosedNum;
                // Returns false only when labelMultiColumns reports an interrupted point input; a
                // cancelled dialog still returns true.
                if (!labelMultiColumns())
                {
                    return false;
                }
                return true;
            }
            return true;
        }


        /// <summary>
        /// 选择各个建筑物的"柱"图层后进行标注
        /// </summary>
        /// <returns></returns>
        private bool labelMultiColumns()
        {
            object point1 = null;

            // Any leftover previous selection is un-highlighted and emptied so it does not mix
            // with the temporary set created next.
            vdSelection Previous_SelectSet = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // This named set is emptied and removed again at the end of a normal run.
            vdSelection select = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_Select");            //临时选择集
            if (null != Previous_SelectSet)
            {
                Previous_SelectSet.HighLight = VdConstHighLight.vdhlHighLightOFF;
                Previous_SelectSet.RemoveAll();
            }

            vdFigure Element = null;

            axvdpro.Prompt("Choose object or first point:");            //键入点命令时参数，选择第一个点
            point1 = axvdpro.Utility.GetPoint();

            // When AfterWaitInput reports true, the command stops before anything is labeled and
            // reports false.
            if (true == AfterWaitInput())
            {
                return false;
            }
            else
            {
                if (null != point1)
                {
                    // A hit on a 柱 figure labels just that figure; anything else, including no
                    // hit, treats point1 as the first corner of a window selection.
                    Element = select.SelectAtPoint(point1);
                    if (null != Element && "柱" == Element.LayerName)
                    {
                        labelSingleColumn(Element);
                    }
                    else
                    {
                        axvdpro.Prompt("Window select:");
                        select.StartSelectAtWindow(point1, false);


                        // Only polylines and circles from the window are used; each entry is
                        // checked for null and for the 柱 layer, and everything else is ignored.
                        vdPolyline[] polylineArray = GetPolyLine(select);
                        vdCircle[] circleArray = GetCircle(select);
                        for (int i = 0; i < polylineArray.Length; i++)
                        {
                            if (null != polylineArray[i] && "柱" == polylineArray[i].LayerName)
                            {
                                labelSingleColumn((vdFigure)polylineArray[i]);
                            }
                        }
                        for (int i = 0; i < circleArray.Length; i++)
                        {
                            if (null != circleArray[i] && "柱" == circleArray[i].LayerName)
                            {
                                labelSingleColumn((vdFigure)circleArray[i]);
                            }
                        }
                    }

                }
            }
            // Emptying and removing the temporary set stops its contents from carrying into the
            // next run.
            select.RemoveAll();
            axvdpro.ActiveDocument.Selections.RemoveItem(select);

            return true;
        }


        /// <summary>
        /// Finds anchor pt1 on the figure, places wordContent near it and draws the leader lines
        /// chosen by choosedNum; polylines anchor on a vertex, circles on a point at the center's
        /// height.
        /// </summary>
        private void labelSingleColumn(vdFigure figure)
        {
            double[] pt1 = new double[3];
            double[] pt2 = new double[3];
            double[] pt3 = new double[3];

            //将选择的集构建三个点的坐标
            if (figure is vdPolyline)
            {
                // Rows are vertices with x in column 0 and y in column 1; length is the last
                // vertex index, that is, the vertex count minus one.
                double[,] polylineArray = (double[,])((vdPolyline)figure).VertexList;
                int length = polylineArray.GetLength(0) - 1;
                bool isSquareColumns = isSquareColumniation(polylineArray, length + 1);
                if (isSquareColumns)
                {
                    double[] centerPoint = new double[3];
                    int insertPoint = 0;
                    // For 5 vertices (length 4) the center is the midpoint of vertices 0 and 2;
                    // for 7 vertices it is the midpoint of vertices 0 and 3.
                    if (length == 4)
                    {
                        centerPoint = getCenterPoint(polylineArray[0, 0], polylineArray[0, 1], polylineArray[2, 0], polylineArray[2, 1]);
                    }
                    else if (length == 6)
                    {
                        centerPoint = getCenterPoint(polylineArray[0, 0], polylineArray[0, 1], polylineArray[3, 0], polylineArray[3, 1]);
                    }
                    else if (length == 8)
                    {
                        double[] temp = new double[3];
                        int int0 = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                        int int1 = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                        int int4 = Math.Abs((int)((polylineArray[5, 0] - polylineArray[4, 0] + 0.005) * 100));
                        int int5 = Math.Abs((int)((polylineArray[5, 1] - polylineArray[4, 1] + 0.005) * 100));
                        if (int0 > int4 || int1 > int5)
                        {
                            temp = crossLineLine(polylineArray[1, 0], polylineArray[1, 1], polylineArray[2, 0], polylineArray[2, 1],
                               polylineArray[6, 0], polylineArray[6, 1], polylineArray[7, 0], polylineArray[7, 1]);
                            centerPoint = getCenterPoint(temp[0], temp[1], polylineArray[5, 0], polylineArray[5, 1]);
                        }
                        else
                        {
                            temp = crossLineLine(polylineArray[1, 0], polylineArray[1, 1], polylineArray[2, 0], polylineArray[2, 1],
                                polylineArray[4, 0], polylineArray[4, 1], polylineArray[5, 0], polylineArray[5, 1]);
                            centerPoint = getCenterPoint(temp[0], temp[1], polylineArray[5, 0], polylineArray[5, 1]);

                        }
                    }
                    else if (length == 12)
                    {
                        // The same hundredths comparison, between edge 0–1 and the span from
                        // vertex 10 to vertex 3, chooses whether vertices 3 and 9 or vertices 2
                        // and 8 give the center.
                        int int0 = Math.Abs((int)((polylineArray[1, 0] - polylineArray[0, 0] + 0.005) * 100));
                        int int1 = Math.Abs((int)((polylineArray[1, 1] - polylineArray[0, 1] + 0.005) * 100));
                        int int2 = Math.Abs((int)((polylineArray[3, 0] - polylineArray[10, 0] + 0.005) * 100));
                        int int3 = Math.Abs((int)((polylineArray[3, 1] - polylineArray[10, 1] + 0.005) * 100));
                        if (int0 > int2 || int1 > int3)
                        {
                            centerPoint = getCenterPoint(polylineArray[3, 0], polylineArray[3, 1], polylineArray[9, 0], polylineArray[9, 1]);
                        }
                        else
                        {
                            centerPoint = getCenterPoint(polylineArray[2, 0], polylineArray[2, 1], polylineArray[8, 0], polylineArray[8, 1]);
                        }

                    }

                    // The anchor is the vertex right of the center with the highest y, or vertex 0
                    // when no vertex qualifies.
                    insertPoint = getInsertPoint(polylineArray, centerPoint, length);

                    pt1[0] = polylineArray[insertPoint, 0];
                    pt1[1] = polylineArray[insertPoint, 1];
                }
                else
                {
                    // Irregular outlines use the middle vertex by index: 10 vertices give length 9
                    // and index 4, and length 3 is raised to 4 so index 2 is used instead of 1.
                    if (length == 3)
                    {
                        length += 1;

                    }
                    pt1[0] = polylineArray[length / 2, 0];
                    pt1[1] = polylineArray[length / 2, 1];
                }
            }
            else if (figure is vdCircle)
            {
                // The circle anchor takes x from element 2 of the bounding box array and y from
                // the circle's center.
                double[] centerPoint = (double[])((vdCircle)figure).CenterPoint;
                double[] temp = (double[])figure.GetBoundingBox();

                pt1[0] = temp[2];
                pt1[1] = centerPoint[1];
            }

            //算出三点坐标
            int length1 = System.Text.Encoding.GetEncoding("gb2312").GetBytes(wordContent).Length;
            //设置第一点位置
            pt2[0] = (pt1[0] + Math.Sin(45 / 180.0 * Math.PI) * ApplyScale(500));
            // pt2, where the leader bends, is offset from pt1 by ApplyScale(500) times sin 45°
            // (about 0.707) on both axes, giving a 45° step up and to the right.
            pt2[1] = (pt1[1] + Math.Sin(45 / 180.0 * Math.PI) * ApplyScale(500));
            // For styles 1 and 2 the text goes ApplyScale(100) above the bend; otherwise it sits
            // only about 1.414 units diagonally off the anchor.
            if (choosedNum == 1 || choosedNum == 2)
            {
                pt3[0] = pt2[0];
                pt3[1] = pt2[1] + ApplyScale(100);
            }
            else
            {
                pt3[0] = (pt1[0] + Math.Sin(45 / 180.0 * Math.PI) * 2);
                pt3[1] = (pt1[1] + Math.Sin(45 / 180.0 * Math.PI) * 2);

            }


            // The text is added first so that its bounding box gives the rendered width used for
            // the horizontal leader.
            vdText text = axvdpro.ActiveDocument.Entities.AddText(wordContent, pt3, wordHeight);

            double[] temp1 = (double[])text.GetBoundingBox();
            double difference = temp1[2] - temp1[0];
            text.Invalidate();


            // pt3 is reused as the end of the horizontal line, which is the bend moved right by
            // the text width; e.g. a bend x of 100 and a width of 800 give 900.
            pt3[0] = pt2[0] + difference;
            pt3[1] = pt2[1];

            if (choosedNum == 1)
            {
                vdLine line0 = axvdpro.ActiveDocument.Entities.AddLine(pt1, pt2);
                vdLine line2 = axvdpro.ActiveDocument.Entities.AddLine(pt2, pt3);
                line0.Invalidate();
                line2.Invalidate();

            }
            else if (choosedNum == 2)
            {
                vdLine line3 = axvdpro.ActiveDocument.Entities.AddLine(pt1, pt2);
                line3.Invalidate();
            }

        }

        #region 计算插入点函数
        /// <summary>
        /// 判断是否是规则柱形
        /// </summary>
        /// <param name="polylineArray"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private bool isSquareColumniation(double[,] polylineArray, int length)
        {
            bool temp = false;
            // 5 vertices always count as regular; 7, 9 and 13 vertices count only when edge 0–1 is
            // parallel to edge 2–3, and any other count is irregular.
            if (5 == length)
            {
                temp = true;
            }
            else if (7 == length || 9 == length || 13 == length)
            {
                if (isParallel(polylineArray[0, 0], polylineArray[0, 1], polylineArray[1, 0], polylineArray[1, 1],
                    polylineArray[2,0],polylineArray[2,1],polylineArray[3,0],polylineArray[3,1]))
                {
                    temp = true;
                }
            }
            return temp;
        }
        
        /// <summary>
        /// Builds a Line2D from each pair of endpoints and treats the lines as parallel when the ^
        /// of their directions is within 1e-12 of zero.
        /// </summary>
        private bool isParallel(double start1x, double start1y, double end1x, double end1y,double start2x,double start2y,double end2x,double end2y)
        {
            bool result = false;
            Point2D line1start = new Point2D(start1x, start1y);
            Point2D line1end = new Point2D(end1x, end1y);
            Line2D line1 = new Line2D(line1start, line1end);
             Point2D line2start = new Point2D(start2x, start2y);
            Point2D line2end = new Point2D(end2x, end2y);
            Line2D line2 = new Line2D(line2start, line2end);
            Point2D m_line1start= line1.GetOnePos;
            Point2D m_line2start = line2.GetOnePos;
            double flag = line1.GetDir^line2.GetDir;
            if (Math.Abs(flag)<0.000000000001)
            {
                result = true;
            }
            return result;
        }

        
        /// <summary>
        /// 计算中心点
        /// </summary>
        /// <returns></returns>
        private double[] getCenterPoint(double dx1, double dy1, double dx2, double dy2)
        {
            // Midpoint of the two points with z left at 0; e.g. (0,0) and (4,2) give (2,1).
            double[] centerPoint = new double[3];
            centerPoint[0] = (dx1 + dx2) / 2;
            centerPoint[1] = (dy1 + dy2) / 2;

            return centerPoint;
        }

      
        /// <summary>
        /// 计算柱形中心点的线型Y,X方向都大于中心点，且Y坐标最大值的点
        /// </summary>
        /// <param name="array"></param>
        /// <param name="centerPoint"></param>
        /// <param name="arrayLength"></param>
        /// <returns></returns>
        private int getInsertPoint(double[,] array, double[] centerPoint, int arrayLength)
        {
            // Keeps the highest y seen among vertices with x greater than the center's x, starting
            // from vertex 0's y, so only a strictly higher vertex replaces index 0. Callers pass
            // the last index, so the final vertex is not scanned.
            double y = array[0, 1];
            int j = 0;
            for (int i = 0; i < arrayLength; i++)
            {
                if (array[i, 0] > centerPoint[0] && array[i, 1] > y)
                {
                    y = array[i, 1];
                    j = i;
                }
            }
            return j;
        }

        
        /// <summary>
        /// 两直线交点算法
        /// </summary>
        /// <param name="dx1"></param>
        /// <param name="dy1"></param>
        /// <param name="dx2"></param>
        /// <param name="dy2"></param>
        /// <param name="dx3"></param>
        /// <param name="dy3"></param>
        /// <param name="dx4"></param>
        /// <param name="dy4"></param>
        /// <returns></returns>
        private double[] crossLineLine(double dx1, double dy1, double dx2, double dy2, double dx3, double dy3, double dx4, double dy4)
        {
            // Intersects the infinite lines through the two point pairs in parametric form: r is
            // the ^ of the two directions, t is the ^ of the second direction with the offset
            // between the base points, and the result is base1 + dir1 * t / r.
            double[] centerPoint = new double[3];
            Point2D cross_pos = new Point2D();
            Point2D p1 = new Point2D(dx1, dy1);
            Point2D p2 = new Point2D(dx2, dy2);
            Line2D l1 = new Line2D(p1, p2);
            Point2D p3 = new Point2D(dx3, dy3);
            Point2D p4 = new Point2D(dx4, dy4);
            Line2D l2 = new Line2D(p3, p4);

            Point2D l1_pos = l1.GetOnePos;
            Point2D l2_pos = l2.GetOnePos;

            double r = l1.GetDir ^ l2.GetDir;

            // A near-zero r means the directions are parallel, so null is returned instead of a
            // point.
            if (Math.Abs(r) < 0.000000000001) return null;

            double t = l2.GetDir ^ (l1_pos - l2_pos);

            cross_pos = l1_pos + l1.GetDir * (t / r);
            centerPoint[0] = cross_pos.x;
            centerPoint[1] = cross_pos.y;

            return centerPoint;
        }
        #endregion
        #region 命令行输入提示语
        /// <summary>
        /// 转化Prompt（对单位、大小写无关）
        /// </summary>
        /// <param name="strPrompt">Prompt主语句</param>
        /// <returns>转化后的Prompt语句</returns>
        public override string ConvertPrompt(string strPrompt)
        {
            // Maps the two prompt keys that this class passes to axvdpro.Prompt to localized
            // resource strings; any other key gives an empty string.
            string strTemp = string.Empty;

            switch (strPrompt)
            {
                case "Choose object or first point:":			//选择<对象或第一点>：
                    strTemp = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.AddDimension.Choose object or Chosse first point}");
                    break;
                case "Window select:":							//窗口选择
                    strTemp = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Other corner}");
                    break;
                default:
                    break;
            }

            return strTemp;
        }

        #endregion
    }
}
