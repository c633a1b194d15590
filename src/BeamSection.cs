/*
 * Models a rectangular beam cross-section as an outline, one stirrup set inside the cover, and
 * lists of tie bars, other plan bars and rows of dot bars for the top, waist, bottom and other
 * positions. The Add methods append bars in call order, and PlanBar and DotBar flatten those lists
 * into typed arrays. The row-position methods find each top or bottom row's centre line from the
 * outline's InsertPoint, b0, h0, the cover and the stirrup diameter. Later rows are stacked inward
 * in list order, so the order in which rows are added decides where they sit. The private
 * Distribute method lays rows out along any direction within a given distance.
 */
using System;
using System.Collections;

using BELSAZO.CAD;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    //梁截面类
    class BeamSection
    {
        /// <summary>
        /// Supplies InsertPoint, b0 and h0, which every stirrup and row position below is measured
        /// from.
        /// </summary>
        private BeamSectionOutline outline1;                //梁截面边框
        /// <summary>
        /// The only stirrup. SetStirrup replaces it with a new object instead of editing this one.
        /// </summary>
        private PlanRebar stirrup1;                         //箍筋
        private ArrayList tieBars1;                         //拉筋列表
        private ArrayList otherPlanRebar;                   //其它面钢筋
        /// <summary>
        /// Holds DotRebarRow objects. Index 0 is the row nearest the top face, and
        /// GetUpperRebarSite places each later entry further down.
        /// </summary>
        private ArrayList upperLongitudinalBars1;           //上部纵筋钢筋列表
        private ArrayList waistRebars1;                     //腰筋列表
        /// <summary>
        /// Holds DotRebarRow objects. Index 0 is the row nearest the bottom face, and
        /// GetLowerRebarSite places each later entry further up.
        /// </summary>
        private ArrayList lowerLongitudinalBars1;           //下部纵筋列表
        private ArrayList otherDotRebar1;                   //其它点钢筋

        private int maxRebarListCount;                      //钢筋列表中最多的钢筋根数

        /// <summary>
        /// Together with maxCovertThickness, this sets the inclusive range the CoverThickness
        /// setter accepts.
        /// </summary>
        private double minCoverThickness = 10;              //最小保护层厚度
        private double maxCovertThickness = 40;             //最大保护层厚度
        private double coverThickness1;                     //保护层厚度 1：表示外侧与内部钢筋间的距离，从外侧开始数
        private double upperRebarSpace;                     //上部钢筋一排多根时的间距
        /// <summary>
        /// Clear gap between adjacent upper rows, added on top of their half diameters. The
        /// constructor leaves it at 0, so rows then touch face to face.
        /// </summary>
        private double upperRebarRowSpace;                  //上部钢筋按行排列时的行间距
        private double lowerRebarSpace;                      //下部钢筋一排多根时的间距
        private double lowerRebarRowSpace;                  //下部钢筋按行排列时的行间距
        
        //构造函数
        public BeamSection(int sectionTypeIndex)
        {
            // The section type index is passed straight to the new outline. Its sizes are read
            // right after this to size the stirrup.
            outline1 = new BeamSectionOutline();            //B1或B2截面
            outline1.SectionTypeIndex = sectionTypeIndex;

            // The field is written directly, so the setter's range check is skipped here; 15 lies
            // inside the 10 to 40 range anyway.
            coverThickness1 = 15;                           //保护层厚度
            double diameter1 = 8;                           //箍筋直径
            int rebarClass1 = 1;                            //箍筋钢筋等级
            int index1 = 1;                                 //箍筋序号
            // The reference point sits half a stirrup diameter inside the cover line on both axes.
            // With cover 15 and diameter 8 it is InsertPoint plus (19, 19).
            double[] insertion1 = new double[]{ outline1.InsertPoint[0]
                        + CoverThickness + diameter1 / 2,
                        outline1.InsertPoint[1]
                        + CoverThickness + diameter1 / 2 };  //箍筋参照点
            // With cover 15 and diameter 8, the width is b0 - 30 - 8 = b0 - 38, and the height
            // below is h0 - 38.
            double b1 = outline1.b0 - 2 * CoverThickness - diameter1;   //箍筋宽度
            double h1 = outline1.h0 - 2 * CoverThickness - diameter1;   //箍筋高度

            stirrup1 = new PlanRebar(insertion1, b1, h1, diameter1,
                rebarClass1, index1);                       //箍筋

            maxRebarListCount = 0;                          //钢筋列表中最多的钢筋根数

            // Every list starts empty so the counts, the flattening properties and the Add methods
            // work before any bar exists.
            tieBars1 = new ArrayList();                     //拉筋列表
            otherPlanRebar = new ArrayList();               //其它面钢筋
            upperLongitudinalBars1 = new ArrayList();       //上部纵筋钢筋列表
            waistRebars1 = new ArrayList();                 //腰筋列表
            lowerLongitudinalBars1 = new ArrayList();       //下部纵筋列表
            otherDotRebar1 = new ArrayList();               //其它点钢筋
        }

        //梁截面轮廓线属性
        public BeamSectionOutline OutLine
        {
            get { return outline1; }
            set { outline1 = value; }
        }

        //计算该梁截面上的所有面钢筋
        public PlanRebar[] PlanBar
        {
            get
            {
                // The stirrup always comes first, then tie bars, then other plan bars, each group
                // in the order it was added.
                ArrayList planBarList = new ArrayList();
                planBarList.Add(stirrup1);
                for (int i = 0; i < tieBars1.Count; i++)
                {
                    planBarList.Add((PlanRebar)tieBars1[i]);
                }

                for (int i = 0; i < otherPlanRebar.Count; i++)
                {
                    planBarList.Add((PlanRebar)otherPlanRebar[i]);
                }

                return (PlanRebar[])planBarList.ToArray(typeof(PlanRebar));
            }
        }

        //计算该梁截面上的所有一般点筋
        public DotRebar[] DotBar
        {
            get
            {
                // Bars are collected row by row in this fixed group order: upper, waist, lower,
                // other. Every entry must be a DotRebarRow, and its RebarList items must be
                // DotRebar for the final ToArray call to succeed.
                ArrayList dotBarList = new ArrayList();

                //将上部纵筋列表中的钢筋转化为点筋，并保存到dotBarList中
                for (int i = 0; i < upperLongitudinalBars1.Count; i++)
                {
                    dotBarList.AddRange(((DotRebarRow)upperLongitudinalBars1[i]).RebarList);
                }

                //将腰筋列表中的钢筋转化为点筋，并保存到dotBarList中
                for (int i = 0; i < waistRebars1.Count; i++)
                {
                    dotBarList.AddRange(((DotRebarRow)waistRebars1[i]).RebarList);
                }

                //将下部纵筋列表中的钢筋转化为点筋，并保存到dotBarList中
                for (int i = 0; i < lowerLongitudinalBars1.Count; i++)
                {
                    dotBarList.AddRange(((DotRebarRow)lowerLongitudinalBars1[i]).RebarList);
                }

                //将其它点筋列表中的列转化为点筋，并保存到dotBarList中
                for (int i = 0; i < otherDotRebar1.Count; i++)
                {
                    dotBarList.AddRange(((DotRebarRow)otherDotRebar1[i]).RebarList);
                }

                //返回点筋数组
                return (DotRebar[])dotBarList.ToArray(typeof(DotRebar));
            }
        }

        //保护层厚度
        public double CoverThickness
        {
            set
            {
                // Both bounds are inclusive, so 10 and 40 are accepted. Any other value throws,
                // and the old cover is kept.
                if (value < minCoverThickness || value > maxCovertThickness)
                {
                    throw new Exception("保护层厚度应在："
                        + minCoverThickness + "和"
                        + maxCovertThickness + "之间");
                }
                else
                {
                    // The stored stirrup is not rebuilt here; call SetStirrup afterwards to place
                    // it at the new cover.
                    coverThickness1 = value;
                }
            }
            get
            {
                return coverThickness1;
            }
        }

        //箍筋起点坐标
        public double[] StirrupInsertion
        {
            get
            {
                // Recomputed on every call from the current cover and stirrup diameter. It can
                // therefore differ from the stirrup's own insertion if the cover changed after
                // that stirrup was built.
                double[] stirrupInsertion = new double[]{
                    outline1.InsertPoint[0] + CoverThickness + stirrup1.Diameter/2,
                    outline1.InsertPoint[1] + CoverThickness + stirrup1.Diameter/2};

                return stirrupInsertion;
            }
        }

        //第一排上部纵筋位置
        public double[,] FirstUpperRebarSite
        {
            get
            {
                // Row index 0 reads the first list entry, so with no rows the bare inner-face line
                // (-1) is returned instead.
                if (UpperRebarRowCount >= 1)
                {
                    return GetUpperRebarSite(0);
                }
                else
                {
                    return GetUpperRebarSite(-1);
                }
            }
        }

        //最后一排上部纵筋位置
        public double[,] EndUpperRebarSite
        {
            // With no rows this asks for index -1 and gets the stirrup's inner-face line.
            // Otherwise it returns the last, innermost row.
            get { return GetUpperRebarSite(UpperRebarRowCount - 1); }
        }

        //上部钢筋排数
        public int UpperRebarRowCount
        {
            get
            {
                // Yields 0 if reading the count throws.
                try
                {
                    return upperLongitudinalBars1.Count;
                }
                catch
                {
                    return 0;
                }
            }
        }

        //下部钢筋排数
        public int LowerRebarRowCount
        {
            get
            {
                try
                {
                    return lowerLongitudinalBars1.Count;
                }
                catch
                {
                    return 0;
                }
            }
        }

        //钢筋列表中最多的钢筋根数
        public int MaxRebarListCount
        {
            // Stored exactly as given, with no check.
            set{ maxRebarListCount = value; }
            get{ return maxRebarListCount; }
        }

        //获取指定排上部纵筋位置,注意rowIndex是从0开始，如果是剖面图第一排，rowIndex为0，不是为1
        //即UpperRebarRowCount=0，表示上部纵筋列表中还没有纵筋，那么按截面图第一排的位置来计算
        public double[,] GetUpperRebarSite(int rowIndex)
        {
            // Index -1 is the line along the inner face of the stirrup's top leg, spanning between
            // its two side legs. For InsertPoint (0,0), b0 300, h0 500, cover 15 and stirrup 8,
            // this gives x from 23 to 277 at y 477.
            if (rowIndex == -1)
            {
                double startX = outline1.InsertPoint[0] + CoverThickness + stirrup1.Diameter;
                double endX = outline1.InsertPoint[0] + outline1.b0 - CoverThickness - stirrup1.Diameter;
                double rebarY = outline1.InsertPoint[1] + outline1.h0 - coverThickness1 - stirrup1.Diameter;

                double[,] site = {{ startX, rebarY }, { endX, rebarY }};
                return site;
            }
            else if (rowIndex == 0)
            {
                // Row 0's centre line lies half its largest diameter below the inner face. In the
                // example, a 20 mm row sits at y 467. This branch runs before the count check, so
                // with no rows the list index throws.
                double[,] rowRebarSite = GetUpperRebarSite(-1);

                double[] sY = { rowRebarSite[0, 1], rowRebarSite[1, 1] };
                sY[0] = rowRebarSite[0, 1]
                    - ((DotRebarRow)upperLongitudinalBars1[0]).MaxDiameter / 2;
                sY[1] = rowRebarSite[1, 1]
                    - ((DotRebarRow)upperLongitudinalBars1[0]).MaxDiameter / 2;

                rowRebarSite[0, 1] = sY[0];
                rowRebarSite[1, 1] = sY[1];
                return rowRebarSite;
            }
            else if (rowIndex >= -1 && rowIndex < UpperRebarRowCount)
            {
                // Each row is found by recursing to the previous row and stepping down by half the
                // previous row's largest diameter, the row gap, and half this row's largest
                // diameter. With 20 mm rows and a 25 gap, row 1 lands at 467 - 10 - 25 - 10 = 422.
                double[,] rowRebarSite = GetUpperRebarSite(rowIndex - 1);
                double[] sY = { rowRebarSite[0, 1], rowRebarSite[1, 1] };
                sY[0] = rowRebarSite[0, 1]
                    - ((DotRebarRow)upperLongitudinalBars1[rowIndex - 1]).MaxDiameter / 2
                    - upperRebarRowSpace
                    - ((DotRebarRow)upperLongitudinalBars1[rowIndex]).MaxDiameter / 2;
                sY[1] = sY[0];

                rowRebarSite[0, 1] = sY[0];
                rowRebarSite[1, 1] = sY[1];
                return rowRebarSite;
            }
            else
            {
                // Any index below -1, or at or beyond the row count, ends up here.
                throw new Exception("上部钢筋排数 " + rowIndex + " 错误！");
            }
        }

        //获取指定排下部纵筋位置,注意rowIndex是从0开始，如果是剖面图第一排，rowIndex为0，不是为1
        //即LowerRebarRowCount=0，表示下部纵筋列表中还没有纵筋，那么按截面图第一排的位置来计算
        public double[,] GetLowerRebarSite(int rowIndex)
        {
            // Mirrors the upper case: the line along the inner face of the stirrup's bottom leg.
            // Rows are stacked upward from it by adding half diameters and lowerRebarRowSpace.
            if (rowIndex == -1)
            {
                double startX = outline1.InsertPoint[0] + CoverThickness + stirrup1.Diameter;
                double endX = outline1.InsertPoint[0] + outline1.b0 - CoverThickness - stirrup1.Diameter;
                double rebarY = outline1.InsertPoint[1] + coverThickness1 + stirrup1.Diameter;

                double[,] site = { { startX, rebarY }, { endX, rebarY } };
                return site;
            }
            else if (rowIndex == 0)
            {
                double[,] rowRebarSite = GetLowerRebarSite(-1);

                double[] sY = { rowRebarSite[0, 1], rowRebarSite[1, 1] };
                sY[0] = rowRebarSite[0, 1]
                    + ((DotRebarRow)lowerLongitudinalBars1[0]).MaxDiameter / 2;
                sY[1] = rowRebarSite[1, 1]
                    + ((DotRebarRow)lowerLongitudinalBars1[0]).MaxDiameter / 2;

                rowRebarSite[0, 1] = sY[0];
                rowRebarSite[1, 1] = sY[1];
                return rowRebarSite;
            }
            else if (rowIndex >= -1 && rowIndex < LowerRebarRowCount)
            {
                double[,] rowRebarSite = GetLowerRebarSite(rowIndex - 1);
                double[] sY = { rowRebarSite[0, 1], rowRebarSite[1, 1] };
                sY[0] = rowRebarSite[0, 1]
                    + ((DotRebarRow)lowerLongitudinalBars1[rowIndex - 1]).MaxDiameter / 2
                    + lowerRebarRowSpace
                    + ((DotRebarRow)lowerLongitudinalBars1[rowIndex]).MaxDiameter / 2;
                sY[1] = sY[0];

                rowRebarSite[0, 1] = sY[0];
                rowRebarSite[1, 1] = sY[1];
                return rowRebarSite;
            }
            else
            {
                throw new Exception("下部钢筋排数 " + rowIndex + " 错误！");
            }
        }

        //修改箍筋属性
        public bool SetStirrup(double rebarDiameter, int rebarClass, int index)
        {
            // The new stirrup is sized from the outline and the current cover in the same way as
            // in the constructor, so a cover set before this call is applied here.
            double[] insertion1 = new double[]{
                    outline1.InsertPoint[0] + CoverThickness + rebarDiameter / 2,
                    outline1.InsertPoint[1] + CoverThickness + rebarDiameter / 2 };  //箍筋参照点
            double b1 = outline1.b0 - 2 * CoverThickness - rebarDiameter;   //箍筋宽度
            double h1 = outline1.h0 - 2 * CoverThickness - rebarDiameter;   //箍筋高度

            stirrup1 = new PlanRebar(insertion1, b1, h1, rebarDiameter, 
                rebarClass, index);                       //箍筋
            // Returns true on every path; a failure shows up only as an exception.
            return true;
        }

        //增加拉筋
        public void AddTieBar(PlanRebar tieBar1)
        {
            // Appended as given, with no duplicate or null check. The bar comes out of PlanBar
            // after the stirrup.
            tieBars1.Add(tieBar1);
        }

        //增加其它面钢筋
        public void AddOtherPlanRebar(PlanRebar planRebar1)
        {
            otherPlanRebar.Add(planRebar1);
        }

        //增加上部纵筋
        public void AddUpperRebar(DotRebarRow rebarRow1)
        {
            // The call order decides stacking: the first upper row added is drawn nearest the top
            // face.
            upperLongitudinalBars1.Add(rebarRow1);
        }

        //增加腰筋
        public void AddWaistRebar(DotRebarRow rebarRow1)
        {
            waistRebars1.Add(rebarRow1);
        }

        //增加下部纵筋
        public void AddLowerRebar(DotRebarRow rebarRow1)
        {
            // The first lower row added is drawn nearest the bottom face.
            lowerLongitudinalBars1.Add(rebarRow1);
        }

        //增加其它点筋
        public void AddOtherDotRebarRow(DotRebarRow rebarRow1)
        {
            otherDotRebar1.Add(rebarRow1);
        }

               //按给定的距离分布一排钢筋
        private bool Distribute(Point2D pt1, Point2D pt2, Vector2D dir, double dis,
            double RowSpace, ref ArrayList RowList1, out string information)
        {
            // Works on an array of the same row objects, then writes them back into the caller's
            // list in the same order.
            DotRebarRow[] rowList = (DotRebarRow[])RowList1.ToArray(typeof(DotRebarRow));

            double totalDis = dis;                      //距离总长度
            double rebarTotalDia = 0;                   //钢筋总直径,不包含搭接距离
            double rowTotalSpace = 0;                   //钢筋排间距总长度
            for (int i = 0; i < rowList.Length; i++)
            {
                rebarTotalDia += rowList[i].MaxDiameter;
                rowTotalSpace += RowSpace;
            }

            // The rows fit if the distance covers every row's largest diameter plus one gap
            // between each neighbouring pair. For rows of 20 and 25 with a gap of 25, 70 is
            // needed, so a dis of 60 fails and leaves the rows untouched.
            if (totalDis < (rebarTotalDia + rowTotalSpace - RowSpace))
            {
                information = "钢筋行数太多，所给距离内不能布置下所给钢筋！";
                return false;
            }
            else
            {
                // The first row's centre line is the given line moved half that row's diameter
                // along dir. With an empty list this index throws instead.
                Point2D startPt = pt1 + dir.Normalize() * rowList[0].MaxDiameter / 2; 
                Point2D endPt = pt2 + dir.Normalize() * rowList[0].MaxDiameter / 2;
                rowList[0].StartPoint = new Point2D(startPt.x, startPt.y);
                rowList[0].EndPoint = new Point2D(endPt.x, endPt.y);
                for (int i = 1; i < rowList.Length; i++)
                {
                    // Each later row moves on from the previous centre line by half the previous
                    // diameter, the gap, and half its own. In the example, the 25 row lands 10 +
                    // 10 + 25 + 12.5 = 57.5 from the given line.
                    startPt = startPt + dir.Normalize() *
                        (rowList[i - 1].MaxDiameter / 2 + RowSpace + rowList[i].MaxDiameter / 2);
                    endPt = endPt + dir.Normalize() *
                        (rowList[i - 1].MaxDiameter / 2 + RowSpace + rowList[i].MaxDiameter / 2);
                    rowList[i].StartPoint = new Point2D(startPt.x, startPt.y);
                    rowList[i].EndPoint = new Point2D(endPt.x, endPt.y);
                }

                // The list is refilled from the array, so the caller sees the same rows now
                // carrying their new start and end points.
                RowList1.Clear();
                RowList1.AddRange(rowList);
                information = "success";
                return true;
            }
        }
    }
}
