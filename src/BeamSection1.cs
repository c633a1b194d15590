/*
 * Holds the parameters of one beam cross-section and draws it into a VectorDraw document: the
 * outline, stirrup hoops, upper, lower and waist bars, dimensions and a rebar label. Callers fill
 * the public fields in real units, call ApplyScale to turn every length into drawing units, then
 * call the Draw methods, all of which place their geometry relative to insertPt. Stirrup and tie
 * shapes are first built as Polyline2D objects by GetRebarWithHoopPolyLine, GetRebarHoopPolyLine
 * and GetRecStirrupWithFillet, then passed to DrawPolyLine. DrawOutLine records where the
 * section's entities start in the document, and Scale later resizes every entity from that point
 * on and gathers them into allVdFigure.
 */
using System;
using System.Collections;
using BELSAZO.Common.Geometry2D;
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.CAD.Command;


namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Lengths are kept in one unit system at a time; scaleCount tracks how many ApplyScale
    /// divisions are still in force, so AntiScale can undo them.
    /// </summary>
    internal class BeamSection1
    {
        /// <summary>
        /// Origin of the section as { x, y }: the outline, bars and stirrups are all offset from
        /// it, with b0 running in +x and h0 in +y from this point.
        /// </summary>
        public double[] insertPt;
        /// <summary>
        /// The set that Scale fills with every figure the section drew.
        /// </summary>
        public vdSelection allVdFigure;
        /// <summary>
        /// The index in the document's entities of the first figure DrawOutLine added.
        /// </summary>
        private int firstFigure;
        /// <summary>
        /// Passed unchanged to BeamSectionOutline for both the outline and its dimensions; no other
        /// method here reads it.
        /// </summary>
        public int outLineType;
        public string drawingName;
        /// <summary>
        /// Divisor applied by ApplyScale to every length, also used by DrawRebarIndex for the text
        /// height and by Scale for the resize factor; zero turns ApplyScale and AntiScale into
        /// no-ops.
        /// </summary>
        public double scale;
        /// <summary>
        /// Number of ApplyScale calls that AntiScale has not yet reversed.
        /// </summary>
        private int scaleCount;
        //1-梯形
        public double b0;
        public double h0;
        public double a1;
        public double b1;
        public double c1;
        public double d1;
        //2-T型
        public double a2;
        public double b2;
        public double altitude;

        /// <summary>
        /// Read only to choose the grade symbol in the text label.
        /// </summary>
        public RebarClass mainRebarClass;
        public RebarClass stirrupClass;

        /// <summary>
        /// Each item is one row as an ArrayList of six boxed values: [0] a double diameter and [1]
        /// an int count for the first bar type, [3] a double diameter and [4] an int count for the
        /// second. Row 0 is the row nearest the face, the top face for upperRebar and the bottom
        /// face for lowerRebar. Unboxing needs exactly these types; an int stored at [0] throws on
        /// the cast.
        /// </summary>
        public ArrayList upperRebar;
        public ArrayList lowerRebar;

        public double stirrupDia;
        /// <summary>
        /// Its parity decides the stirrup layout: an even count draws count / 2 nested hoops, an
        /// odd count draws count / 2 hoops plus one straight tie.
        /// </summary>
        public int stirrupLegCount;
        public double stirrupSpace;

        public double waistRebarDia;
        public int waistRebarRowCount;

        /// <summary>
        /// When true, GetWaistRebarYvalue ignores waistRebarRowCount and uses
        /// AutoCaculateWaistRowCount instead.
        /// </summary>
        public bool isAutoWaist;
        /// <summary>
        /// Written by GetWaistRebarYvalue each time it runs in auto mode; nothing else reads it.
        /// </summary>
        private int autoWaistRebarRowCount;

        /// <summary>
        /// Used only by the two spacing checks; drawing positions use disToboundary instead.
        /// </summary>
        public double coverThickness;

        /// <summary>
        /// Smallest clear gap between bars in one upper row accepted by CheckUpperRebar;
        /// lowerRebarMinSpace plays the same part for CheckLowerRebar.
        /// </summary>
        public double upperRebarMinSpace;
        public double lowerRebarMinSpace;

        public string warnUpperMinSpace;
        public string warnLowerMinSpace;
        public string warnStirrupLegsCount;

        /// <summary>
        /// Drawn diameter of every bar dot and the offset unit for stirrup and bar positions:
        /// stirrup centrelines sit half a line weight inside disToboundary, bar centres one and a
        /// half.
        /// </summary>
        public double rebarLineWeight;
        public double hookRadius;
        public double hookLength;

        /// <summary>
        /// Gap from the outline edge to the outer face of the stirrup line, applied on all four
        /// sides.
        /// </summary>
        public double disToboundary;

        /// <summary>
        /// Centre-to-centre distance between neighbouring upper rows; lowerRowSpace is the same for
        /// the lower rows.
        /// </summary>
        public double upperRowSpace;
        public double lowerRowSpace;

        public BeamSection1()
        {
            Initialize();
        }

        /// <summary>
        ///初始化参数值
        /// </summary>
        public void Initialize()
        {
            // A fresh array places the section at the document origin until the caller sets it.
            insertPt = new double[2];
            outLineType = 1;
            drawingName = "1-1";
            scale = 30;
            // Zeroing scaleCount forgets any earlier ApplyScale, so AntiScale after Initialize
            // changes nothing and all lengths are back in unscaled units.
            scaleCount = 0;
            
            b0 = 300;
            h0 = 600;
            a1 = 100;
            b1 = 100;
            c1 = 100;
            d1 = 100;
            
            a2 = 100;
            b2 = 100;
            altitude = 3;

            mainRebarClass = RebarClass.PHRB335;
            stirrupClass = RebarClass.PHPB300;
            upperRebar = new ArrayList();
            lowerRebar = new ArrayList();
            
            stirrupDia = 8;
            stirrupLegCount = 2;
            stirrupSpace = 100;            

            waistRebarDia = 10;            
            waistRebarRowCount = 0;
            isAutoWaist = true;
            
            coverThickness = 15;

            upperRebarMinSpace = 30;
            lowerRebarMinSpace = 25;

            warnUpperMinSpace = "";
            warnLowerMinSpace = "";
            warnStirrupLegsCount = "";

            rebarLineWeight = 15.0;//两倍钢筋线宽
            // With the default line weight of 15 this gives a bend radius of 15 and a hook length
            // of 75.
            hookRadius = rebarLineWeight;
            hookLength = 5* rebarLineWeight;

            disToboundary = 15;

            upperRowSpace = 25;
            lowerRowSpace = 25;
        }

        /// <summary>
        /// 按照比例缩小参数
        /// 注意，只能进行一次该操作
        /// </summary>
        public void ApplyScale()
        {
            // Every length is divided by scale, while the diameters, stirrupSpace and the counts
            // stay as entered, so DrawRebarIndex writes them in their entered units. For example,
            // scale 30 turns b0 = 300 into 10 and rebarLineWeight = 15 into 0.5.
            if (scale != 0)
            {
                b0 /= scale;
                h0 /= scale;
                a1 /= scale;
                b1 /= scale;
                c1 /= scale;
                d1 /= scale;
                a2 /= scale;
                b2 /= scale;
                coverThickness /= scale;
                upperRebarMinSpace /= scale;
                lowerRebarMinSpace /= scale;
                rebarLineWeight /= scale;
                hookRadius /= scale;
                hookLength /= scale;
                disToboundary /= scale;
                upperRowSpace /= scale;
                lowerRowSpace /= scale;
                // Counting each call lets AntiScale multiply back once per division, even if
                // ApplyScale ran twice.
                this.scaleCount++;
            }
        }

        /// <summary>
        /// 还原参数
        /// </summary>
        public void AntiScale()
        {
            // Multiplies by the current scale once per pending ApplyScale; if scale changed in
            // between, the restored values differ from the originals. Two ApplyScale calls at 30
            // take b0 from 300 to 1/3, and this loop takes it back to 300.
            while (scaleCount != 0 && scale != 0)
            {
                b0 *= scale;
                h0 *= scale;
                a1 *= scale;
                b1 *= scale;
                c1 *= scale;
                d1 *= scale;
                a2 *= scale;
                b2 *= scale;
                coverThickness *= scale;
                upperRebarMinSpace *= scale;
                lowerRebarMinSpace *= scale;
                rebarLineWeight *= scale;
                hookRadius *= scale;
                hookLength *= scale;
                disToboundary *= scale;
                upperRowSpace *= scale;
                lowerRowSpace *= scale;
                this.scaleCount--;
            }
        }
        
        /// <summary>
        /// 在给定参数下进行逻辑检查
        /// </summary>
        /// <param name="warnInformation">输出提示信息</param>
        /// <returns>始终返回false，检查结果见提示信息</returns>
        public bool CheckUpperRebar(out string warnInformation)
        {
            //计算：横向每行显示的钢筋数量            
            if (upperRebar != null && upperRebar.Count > 0)
            {
                // Every row is checked; the first one whose clear gap is too small sets the
                // message and ends the check.
                for (int i = 0; i < upperRebar.Count; i++)
                {
                    ArrayList row_i = (ArrayList)upperRebar[i];
                    // Bars in the row of both types; these unboxing casts throw if a row holds
                    // other types, and nothing here catches that.
                    int dotNumInRow_i = (int)row_i[1] + (int)row_i[4];
                    //计算第i排的配筋宽度sum
                    double sum_i = (int)row_i[1] * (double)row_i[0] + (int)row_i[4] * (double)row_i[3];
                    // Width left for gaps after the cover on both sides and the bar diameters. For
                    // example, b0 = 300, cover 15 and three bars of 20 leave 300 − 30 − 60 = 210,
                    // so two gaps of 105, which passes a minimum of 30.
                    double last = b0 - 2 * coverThickness - sum_i;
                    double curSpace = last / (dotNumInRow_i - 1);
                    if (curSpace < upperRebarMinSpace)
                    {
                        warnInformation = "上部第 " + i.ToString() + " 层钢筋间距不能满足钢筋最小净距要求！请重新配筋！";
                        return false;
                    }
                }
                // Reached only when every row passes; the message, not the return value, tells
                // success from failure.
                warnInformation = "Upper rebar success!";
                return false;
            }
            else
            {
                warnInformation = "没有上部钢筋！请重新配置上部钢筋";             
                return false;
            }
        }

        /// <summary>
        /// 在给定参数下进行逻辑检查
        /// </summary>
        /// <param name="warnInformation">输出提示信息</param>
        /// <returns>始终返回false，检查结果见提示信息</returns>
        public bool CheckLowerRebar(out string warnInformation)
        {
            //计算：横向每行显示的钢筋数量            
            if (lowerRebar != null && lowerRebar.Count > 0)
            {
                // Same rule as CheckUpperRebar, applied to lowerRebar with lowerRebarMinSpace.
                for (int i = 0; i < lowerRebar.Count; i++)
                {
                    ArrayList row_i = (ArrayList)lowerRebar[i];
                    int dotNumInRow_i = (int)row_i[1] + (int)row_i[4];
                    //计算第i排的配筋宽度sum
                    double sum_i = (int)row_i[1] * (double)row_i[0] + (int)row_i[4] * (double)row_i[3];

                    double last = b0 - 2 * coverThickness - sum_i;
                    double curSpace = last / (dotNumInRow_i - 1);
                    if (curSpace < lowerRebarMinSpace)
                    {
                        warnInformation = "下部第 " + i.ToString() + " 层钢筋间距不能满足钢筋最小净距要求！请重新配筋！";
                        return false;
                    }
                }
                warnInformation = "Lower rebar success!";
                return false;
            }
            else
            {
                warnInformation = "没有下部钢筋！请重新配置下部钢筋！";
                return false;
            }
        }

        public bool CheckStirrup(out string warnInformation)
        {
            //下部只需满足两个钢筋拼接箍筋
            int upperDotNums = 0; int lowerDotNums = 0;
            // Only the first row of each list counts, since the hoop legs wrap those bars; an
            // empty or null list leaves its count at 0 and so fails the leg test below.
            if (upperRebar != null && upperRebar.Count > 0)
            {
                ArrayList row_i = (ArrayList)upperRebar[0];
                upperDotNums = (int)row_i[1] + (int)row_i[4];
            }
            if (lowerRebar != null && lowerRebar.Count > 0)
            {
                ArrayList row_i = (ArrayList)lowerRebar[0];
                lowerDotNums = (int)row_i[1] + (int)row_i[4];
            }

            // A hoop leg needs a bar to wrap, so four legs with only three bars in the first upper
            // row fail here.
            if (upperDotNums < stirrupLegCount)
            {
                warnInformation = "上部第一排钢筋数量不足，不满足箍筋间距！需调整钢筋数量";
                return false;
            }
            if (lowerDotNums < stirrupLegCount)
            {
                warnInformation = "下第一排钢筋数量不足，不满足箍筋间距！需调整钢筋数量";
                return false;
            }
            warnInformation = "Stirrup success!";
            // Unlike the two spacing checks, this one returns true on success.
            return  true;
        }

        //获取最大钢筋行数：上部钢筋行数与下部钢筋行数的较大值
        public int GetUpperRebarMaxColumnCount()
        {
            // upperRebar must not be null here, since its Count is read directly; an empty list
            // gives 0.
            int iMaxCount = 0;            
            for (int i = 0; i < upperRebar.Count; i++)
            {
                ArrayList row_i = (ArrayList)upperRebar[i];
                int iCol_i = (int)row_i[1] + (int)row_i[4];
                if (iMaxCount < iCol_i)
                {
                    iMaxCount = iCol_i;
                }
            }
            return iMaxCount;
        }

        public int GetLowerRebarMaxColumnCount()
        {
            int iMaxCount = 0;
            for (int i = 0; i < lowerRebar.Count; i++)
            {
                ArrayList row_i = (ArrayList)lowerRebar[i];
                int iCol_i = (int)row_i[1] + (int)row_i[4];
                if (iMaxCount < iCol_i)
                {
                    iMaxCount = iCol_i;
                }
            }
            return iMaxCount;
        }

        /// <summary>
        /// The widest row across both lists sets the bar spacing that stirrup hoops and ties step
        /// by.
        /// </summary>
        public int GetMaxColumnCount()
        {
            int maxColumn = GetUpperRebarMaxColumnCount();
            int lowerColumn = GetLowerRebarMaxColumnCount();
            return Math.Max(maxColumn, lowerColumn);
        }

        /// <summary>
        /// 绘制构件横截面轮廓
        /// </summary>
        /// <param name="vdraw"></param>
        public void DrawOutLine(AxVDrawLib5.AxVDraw vdraw)
        {
            // Remembering the entity count before drawing marks where this section's figures
            // begin; Scale resizes everything from this index on, so DrawOutLine must run before
            // the other Draw calls and before Scale.
            firstFigure = vdraw.ActiveDocument.Entities.Count;
            BeamSectionOutline outline = new BeamSectionOutline(this.outLineType, this.a1, this.a2, 
                this.b0, this.b1, this.b2, this.c1, this.d1, this.h0);
            // The outline object is rebuilt from the current fields, so it draws at whatever scale
            // ApplyScale has left them in.
            outline.Draw(vdraw, this.insertPt);
        }

        /// <summary>
        /// 绘制矩形梁横截面中的箍筋
        /// </summary>
        /// <param name="vdraw"></param>
        public void DrawStirrup(AxVDrawLib5.AxVDraw vdraw)
        {
            // Loops ceil(stirrupLegCount / 2) times: four legs give two passes, three legs also
            // give two, the second being the tie.
            int numBetweenGap = 0;
            if (this.stirrupLegCount % 2 == 0)
            {
                numBetweenGap = stirrupLegCount / 2;
            }
            else
            {
                numBetweenGap = (stirrupLegCount + 1) / 2;
            }
            
            // Index 0 is the outer hoop; each later index asks GetStirrupCorner for a hoop one bar
            // spacing further in, or for the tie on the last pass of an odd leg count.
            for (int i = 0; i < numBetweenGap; i++)
            {                
                double iRadius = this.hookRadius;
                double iHookLength = this.hookLength;
                Point2D[] corner = GetStirrupCorner(i);
                if (corner != null)
                {
                    Polyline2D pline = null;
                    if (corner.Length == 2)
                    {
                        // Two points mean a tie: a straight bar with a hook at each end, built
                        // with hook type 2.
                        pline = GetRebarWithHoopPolyLine(2, iHookLength, iRadius, 1, corner[0], corner[1]);
                    }
                    if (corner.Length == 4)
                    {
                        // Four corners mean a closed hoop with rounded corners and two 45-degree
                        // end hooks.
                        pline = GetRecStirrupWithFillet(corner, iRadius, iHookLength);
                    }
                    if (pline != null)//draw polyline
                    {
                        this.DrawPolyLine(vdraw, pline);
                    }                
                }
            }
        }

        //num:0 - numBetweenGap - 1 
        private Point2D[] GetStirrupCorner(int num)//获取矩形梁横截面中的箍筋 角点
        {
            #region 判断参数
            // Both lists need a first row; if either is missing or empty there is nothing to wrap
            // and no corners are returned.
            ArrayList upperFirstRow = null;
            if (this.upperRebar != null && this.upperRebar.Count > 0)
            {
                upperFirstRow = (ArrayList)this.upperRebar[0];
            }

            ArrayList lowerFirstRow = null;
            if (this.lowerRebar != null && this.lowerRebar.Count > 0)
            {
                lowerFirstRow = (ArrayList)this.lowerRebar[0];
            }
            if (upperFirstRow == null || lowerFirstRow == null)
            {
                return null;
            }

            int upperRow0Count = (int)upperFirstRow[1] + (int)upperFirstRow[4];
            int lowerRow0Count = (int)lowerFirstRow[1] + (int)lowerFirstRow[4];
            int maxColumnCount = GetMaxColumnCount();
            // A hoop needs at least two bars in each first row and two columns overall to span
            // between.
            if (upperRow0Count < 2 ||
                lowerRow0Count < 2 ||
                maxColumnCount < 2)
            {
                return null;
            }
            #endregion

            int numBetweenGap = 0;//箍筋间隑的总数
            // Positions available for hoops, ceil(min / 2) of the smaller first row. First rows of
            // 3 and 4 bars give 2.
            int scale = Math.Min(upperRow0Count, lowerRow0Count);
            if (scale % 2 == 0)
            {
                numBetweenGap = scale / 2;
            }
            else
            {
                numBetweenGap = (scale + 1) / 2;
            }
            // Hoops needed, ceil(stirrupLegCount / 2) counting the tie. Six legs against first
            // rows of 4 bars need 3 against the 2 available, so every call returns null and no
            // stirrup is drawn.
            bool isTieRebar = (stirrupLegCount % 2 == 0) ? false : true;//奇数时是否拼接
            
            int numHoopBetweenGap = stirrupLegCount / 2;//一边(左-中或中-右)的箍筋个数
            if (isTieRebar) { ++numHoopBetweenGap; }

            // Rejects an index outside the hoop range or a layout needing more hoops than the bars
            // allow.
            if (num < 0 || num >= numHoopBetweenGap ||
                numHoopBetweenGap > numBetweenGap ||
                insertPt == null)
            {
                return null;
            }
            // For an odd leg count the last index is the single tie, not a hoop.
            if (isTieRebar && num == numHoopBetweenGap - 1)//绘制拼接箍筋
            {
                return GetTieRebarCorner();
            }
            int id = num;//relative index
            // Bars are spread evenly across the inner width less three line widths, matching
            // DrawDotRebarRow, so each nested hoop steps inward by one bar spacing per side. For
            // example, b0 = 10, disToboundary = 0.5, rebarLineWeight = 0.5 and 4 columns give
            // 7.5 / 3 = 2.5.
            double perSpace = (this.b0 - 2 * this.disToboundary - 3 * this.rebarLineWeight) / (maxColumnCount - 1);
            // The stirrup centreline runs half a line weight inside disToboundary, one line weight
            // outside the bar centres, so the hoop passes around the outer bars; each deeper hoop
            // moves id bar spacings in from both sides.
            double xL = this.insertPt[0] + this.disToboundary + this.rebarLineWeight / 2 + id * perSpace;//左下角的X轴
            double xR = insertPt[0] + b0 - disToboundary - this.rebarLineWeight / 2 - id * perSpace;//右上角的X轴
            // All hoops share the same top and bottom, inset the same way as the sides.
            double yB = insertPt[1] + this.disToboundary + this.rebarLineWeight / 2;//左下角的Y轴
            double yT = insertPt[1] + this.h0 - this.disToboundary - this.rebarLineWeight / 2;//右上角的Y轴
            Point2D pLB = new Point2D(xL, yB);//左下角
            Point2D pRB = new Point2D(xR, yB);//右下角
            Point2D pRT = new Point2D(xR, yT);//右上角
            Point2D pLT = new Point2D(xL, yT);//左上角

            // Corners in the order left-bottom, right-bottom, right-top, left-top, the order
            // GetRecStirrupWithFillet walks.
            return new Point2D[] { pLB, pRB, pRT, pLT };
        }

        private Point2D[] GetTieRebarCorner()//获取矩形梁横截面中的拼接箍筋 角点
        {
            #region check pre conditions
            // Same first-row test as GetStirrupCorner, but a tie needs more than two bars in each
            // first row and more than two columns, since it must fall between the outer bars.
            ArrayList upperFirstRow = null;
            if (this.upperRebar != null && this.upperRebar.Count > 0)
            {
                upperFirstRow = (ArrayList)this.upperRebar[0];
            }
            ArrayList lowerFirstRow = null;
            if (this.lowerRebar != null && this.lowerRebar.Count > 0)
            {
                lowerFirstRow = (ArrayList)this.lowerRebar[0];
            }
            if (upperFirstRow == null || lowerFirstRow == null)
            {
                return null;
            }
            int upperRow0Count = (int)upperFirstRow[1] + (int)upperFirstRow[4];
            int lowerRow0Count = (int)lowerFirstRow[1] + (int)lowerFirstRow[4];
            int maxColumnCount = GetMaxColumnCount();
            if (upperRow0Count <= 2 ||
                lowerRow0Count <= 2 ||
                maxColumnCount <= 2)
            {
                return null;
            }
            #endregion

            bool isMaxCountOdd = (maxColumnCount % 2 == 0) ? false : true;//最大列数为奇数
            bool isUpperCountOdd = (upperRow0Count % 2 == 0) ? false : true;//上部第一排为奇数
            bool isLowerCountOdd = (lowerRow0Count % 2 == 0) ? false : true;//下部第一排为奇数
            
            int colIndex = -1;            
            // If either first row is odd the tie goes at the middle column of the widest row: 5
            // columns give index 2, 4 columns give 1. If both are even it takes the smaller of the
            // two row half-counts less one, so first rows of 4 and 6 give min(1, 2) = 1.
            if (isUpperCountOdd || isLowerCountOdd)
            {
                if (isMaxCountOdd)
                {
                    colIndex = maxColumnCount / 2;
                }
                else
                {
                    colIndex = maxColumnCount / 2 - 1;
                }
            }
            else
            {
                //先/2 - 1会出现错误,因此选小的
                colIndex = Math.Min(upperRow0Count / 2 - 1,
                                    lowerRow0Count / 2 - 1);

            }
            // Column 0 is the outer hoop leg, so only an inner column takes a tie.
            if (colIndex > 0 && colIndex < maxColumnCount && insertPt != null)
            {
                double perSpace = (this.b0 - 2 * this.disToboundary - 3 * this.rebarLineWeight) / (maxColumnCount - 1);//两倍钢筋线宽+一倍箍筋线宽
                // Same x formula and spacing as the hoop legs, so the tie lines up with the column
                // colIndex hoops would reach; the tie runs vertically between the hoop's top and
                // bottom y values.
                double x1 = this.insertPt[0] + this.disToboundary + this.rebarLineWeight / 2 + colIndex * perSpace;//垂直段的X轴
                double y1BeforeMove = this.insertPt[1] + this.disToboundary + this.rebarLineWeight / 2;//垂直段的1#Y轴
                double y2BeforeMove = this.insertPt[1] + this.h0 - this.disToboundary - this.rebarLineWeight / 2;//垂直段的2#Y轴
                return new Point2D[] { new Point2D(x1, y1BeforeMove), new Point2D(x1, y2BeforeMove) };
            }
            return null;//not match condition
        }

        /// <summary>
        /// 绘制梁上部钢筋
        /// </summary>
        /// <param name="vdraw"></param>
        public void DrawUpperRebar(AxVDrawLib5.AxVDraw vdraw)
        {
            //获取上部钢筋行间距
            double iRowSpace = this.upperRowSpace;
            //获取上部钢筋最大列数
            int iMaxColumn = GetMaxColumnCount();

            // A null list draws nothing; each row is drawn independently by index.
            if (upperRebar != null)
            {                
                for (int i = 0; i < upperRebar.Count; i++)
                {
                    ArrayList row_i = (ArrayList)upperRebar[i];
                    // Because iMaxColumn is the widest row across both lists, the width test in
                    // DrawDotRebarRow never drops one of these rows.
                    DrawDotRebarRow(vdraw, true, i, iRowSpace, iMaxColumn, row_i);                    
                }
            }
        }

        /// <summary>
        /// 绘制梁下部钢筋
        /// </summary>
        /// <param name="vdraw"></param>
        public void DrawLowerRebar(AxVDrawLib5.AxVDraw vdraw)
        {
            //获取下部钢筋行间距
            double iRowSpace = this.lowerRowSpace;
            //获取下部钢筋最大列数
            int iMaxColumn = GetMaxColumnCount();

            if (lowerRebar != null)
            {
                for (int i = 0; i < lowerRebar.Count; i++)
                {
                    ArrayList row_i = (ArrayList)lowerRebar[i];                    
                    DrawDotRebarRow(vdraw, false, i, iRowSpace, iMaxColumn, row_i);                    
                }
            }
        }
        
        /// <summary>
        /// 在给定的绘图仪上绘制上/下方钢筋的某一行
        /// </summary>
        /// <param name="vdraw"></param>
        /// <param name="isUpper">True：上方钢筋，False：下方钢筋</param>
        /// <param name="rowIndex">表示第几排钢筋</param>
        /// <param name="rowSpace">上/下方钢筋的行间距</param>
        /// <param name="columnCount">表示上/下方钢筋的最大列数</param>
        /// <param name="row_i">第一个：直径，第二个：【第一类型】的个数，第三个：边间距，第四个：直径，第五个：【第二类型】的个数，第六个：边间距</param>
        private void DrawDotRebarRow(AxVDrawLib5.AxVDraw vdraw, bool isUpper, int rowIndex, 
            double rowSpace, int columnCount, ArrayList row_i)
        {
            #region Check Pre Conditions
            // A row without exactly six items, or with no insertion point, is skipped without
            // drawing.
            if (row_i == null || row_i.Count != 6 || insertPt == null)
            {
                return;
            }

            double dotDia1 = -1;
            int dotNum1 = -1;
            
            double dotDia2 = -1;
            int dotNum2 = -1;

            #region 转型
            // Any row whose values are not boxed as double and int is skipped here instead of
            // throwing.
            try
            {
                dotDia1 = (double)row_i[0];
                dotNum1 = (int)row_i[1];

                dotDia2 = (double)row_i[3];
                dotNum2 = (int)row_i[4];
            }
            catch
            {
                return;
            }
            #endregion 

            //一排的点数必须大于0            
            if (dotDia1 < 0 || dotNum1 < 0 || 
                dotDia2 < 0 || dotNum2 < 0 ||
                dotNum1 + dotNum2 > columnCount)
            {
                // Negative values, the -1 defaults or a row wider than columnCount end the method
                // without drawing.
                return;
            }

            #endregion
            //钢筋的Y轴
            double yValue = -1;
            // Rows step inward from the face by rowSpace. With h0 = 600, disToboundary = 15, line
            // weight 15 and the insertion point at y = 0, upper row 0 sits at 600 − 15 − 22.5 =
            // 562.5 and row 1 at 537.5 for a row spacing of 25.
            if (isUpper)//上部钢筋
            {
                yValue = this.insertPt[1] + this.h0 - this.disToboundary - this.rebarLineWeight - this.rebarLineWeight / 2 - rowIndex * rowSpace;
            }
            else//下部钢筋
            {
                // Lower rows mirror the upper ones from the bottom face: row 0 at 37.5 in the same
                // example.
                yValue = this.insertPt[1] + this.disToboundary + this.rebarLineWeight + this.rebarLineWeight / 2 + rowIndex * rowSpace;
            }

            //本排钢筋个数
            int iRowCount = dotNum1 + dotNum2;
            double[] xValues;
            // The outer bars sit one and a half line weights inside disToboundary, so the gap
            // between them is b0 − 2·disToboundary − 3·lineWeight, shared evenly. For b0 = 300,
            // disToboundary = 15, line weight 15 and four bars: 225 / 3 = 75, giving x = 37.5,
            // 112.5, 187.5 and 262.5.
            if (iRowCount > 1)
            {
                //每个钢筋的间距
                double space = (b0 - 2 * this.disToboundary - 3 * this.rebarLineWeight ) / (iRowCount - 1);
                //钢筋的横坐标
                xValues = new double[iRowCount];

                //为了保持数据的中心对称性，采用左右向中心递进绘图
                if (iRowCount % 2 == 0)
                {
                    // Filling pairs from both ends at once makes the bars mirror each other about
                    // the centre, whatever rounding the spacing carries.
                    for (int i = 0; i < iRowCount / 2; i++)
                    {
                        xValues[i] = this.insertPt[0] + this.disToboundary + this.rebarLineWeight + this.rebarLineWeight / 2 + space * i;
                        xValues[iRowCount - 1 - i] = this.insertPt[0] + this.b0 - this.disToboundary - this.rebarLineWeight - this.rebarLineWeight / 2 - space * i;
                    }
                }
                else
                {
                    // With an odd count the middle bar is put exactly at b0 / 2 and the others are
                    // paired outward from it.
                    xValues[(iRowCount - 1) / 2] = this.insertPt[0] + this.b0 / 2;
                    for (int i = 0; i < (iRowCount - 1) / 2; i++)
                    {
                        xValues[i] = this.insertPt[0] + this.disToboundary + this.rebarLineWeight + this.rebarLineWeight / 2 + space * i;
                        xValues[iRowCount - 1 - i] = this.insertPt[0] + this.b0 - this.disToboundary - this.rebarLineWeight - this.rebarLineWeight / 2 - space * i;
                    }

                }
            }
            else if (iRowCount == 1)
            {
                // A single bar sits at the centre of the width.
                xValues = new double[1] { insertPt[0] + b0 / 2 };
            }
            else
            {
                // A row with no bars draws nothing.
                return;
            }

            for (int i = 0; i < xValues.Length; i++)
            {
                // Each bar is a solid circle whose diameter is the line weight.
                double[] pt1 = new double[2] { xValues[i], yValue };
                //实心点
                VDrawI5.vdCircle c1 = vdraw.ActiveDocument.Entities.AddCircle(pt1, this.rebarLineWeight / 2);
                c1.FillMode = VDrawI5.VdConstFill.vdSFModeSolidFill;
                c1.Invalidate();
            }
        }

        /// <summary>
        /// 绘制梁的腰筋及拉筋
        /// </summary>
        /// <param name="vdraw"></param>
        public void DrawWaistRebar(AxVDrawLib5.AxVDraw vdraw)
        {
            // Rows come from GetWaistRebarYvalue, which can throw when the upper and lower bars
            // leave no room; no waist rows returns before drawing.
            double[] yValues = this.GetWaistRebarYvalue();
            if (yValues == null)
            {
                return;
            }
            // Same x positions as the outermost main bars on each side.
            double xL = this.insertPt[0] + this.disToboundary + this.rebarLineWeight + this.rebarLineWeight / 2;//左侧的X轴
            double xR = this.insertPt[0] + this.b0 - this.disToboundary - this.rebarLineWeight - this.rebarLineWeight / 2;//右侧的X轴
            double radius = this.hookRadius;//两倍钢筋直径
            double iHookLength = this.hookLength;//五倍钢筋直径            
            
            for (int i = 0; i < yValues.Length; i++)//绘制腰筋 以及 拉钩
            {
                double[] ptL = new double[2] { xL, yValues[i] };
                double[] ptR = new double[2] { xR, yValues[i] };
                // The tie endpoints are one line weight outside each bar and one line weight
                // above, so the tie line passes over the pair of bars.
                Point2D ptStt = new Point2D(ptL[0] - rebarLineWeight, ptL[1] + rebarLineWeight);
                Point2D ptEnd = new Point2D(ptR[0] + rebarLineWeight, ptR[1] + rebarLineWeight);

                //腰筋钢筋
                VDrawI5.vdCircle cL = vdraw.ActiveDocument.Entities.AddCircle(ptL, this.rebarLineWeight / 2);
                cL.FillMode = VDrawI5.VdConstFill.vdSFModeSolidFill;
                VDrawI5.vdCircle cR = vdraw.ActiveDocument.Entities.AddCircle(ptR, this.rebarLineWeight / 2);
                cR.FillMode = VDrawI5.VdConstFill.vdSFModeSolidFill;

                //拉筋
                Polyline2D pline = this.GetRebarWithHoopPolyLine(2, iHookLength, radius, 1, ptStt, ptEnd);
                // Each tie is a straight bar with a 90-degree-type hook at both ends, Direction 1.
                if (pline != null)
                {
                    DrawPolyLine(vdraw, pline);
                }
            }
        }    

        /// <summary>
        /// Returns the y values of the waist rows, spread evenly between the innermost upper and
        /// lower rows, or null when no rows are wanted.
        /// </summary>
        private double[] GetWaistRebarYvalue()
        {
            //计算腰筋行数(Y): 如果是自动计算且自动计算要求必须大于0
            int numOfWaistRebarRow = this.waistRebarRowCount;

            // In auto mode the count comes from AutoCaculateWaistRowCount and overrides
            // waistRebarRowCount.
            if (this.isAutoWaist)
            {                
                autoWaistRebarRowCount = AutoCaculateWaistRowCount();
                numOfWaistRebarRow = this.autoWaistRebarRowCount;
            }

            // Zero or a negative count means no waist bars.
            if (numOfWaistRebarRow <= 0 || insertPt == null)
            {
                return null;
            }
            //计算腰筋布置区域的Y值
            double sumUpperSpace = disToboundary + rebarLineWeight;
            double sumLowerSpace = disToboundary + rebarLineWeight;
            if (this.upperRebar != null)
            {
                int numUpperRow = this.upperRebar.Count;
                // One upper row with disToboundary 15 and line weight 15 gives 15 + 15 + 15 + 0 =
                // 45.
                sumUpperSpace += numUpperRow * rebarLineWeight + (numUpperRow - 1) * upperRowSpace;
            }
            if (this.lowerRebar != null)
            {
                int numLowerRow = this.lowerRebar.Count;
                sumLowerSpace += numLowerRow * rebarLineWeight + (numLowerRow - 1) * lowerRowSpace;
            }

            //腰筋布置区域：相对面板坐标系
            double minY = insertPt[1] + sumLowerSpace;
            double maxY = insertPt[1] + this.h0 - sumUpperSpace;
            // Throws when the bands of upper and lower bars meet or overlap.
            if (minY >= maxY)
            {
                throw new Exception("上部钢筋与下部钢筋距离太近，无法布置腰筋！");
            }               

            //均匀分配
            double[] dOutYvalue = new double[numOfWaistRebarRow];
            // The free height is cut into count + 1 equal parts so no waist row lands on either
            // band. With h0 = 600 and bands of 45 at top and bottom, two rows get 510 / 3 = 170,
            // giving y = 215 and 385.
            double iSpace = (maxY - minY ) / (numOfWaistRebarRow+1);
            for (int i = 0; i < numOfWaistRebarRow; i++)
            {
                dOutYvalue[i] = minY + (i + 1) * iSpace;
            }
            return dOutYvalue;
        }

        /// <summary>
        /// Always two waist rows, whatever the section size.
        /// </summary>
        private int AutoCaculateWaistRowCount()
        {
            return 2;
        }

        /// <summary>
        /// Builds a closed hoop from four corners with rounded corners and two 45-degree hooks at
        /// the right-top corner; anything other than four corners returns null.
        /// </summary>
        private Polyline2D GetRecStirrupWithFillet(Point2D[] ptCorner, double dRadius, double dHoopLength)
        {
            Polyline2D PLnStirrup = new Polyline2D();     //创建箍筋多段线            
            Polyline2D PLnHoop = null;
            Polyline2D PLnHoop2 = null;

            if (ptCorner.Length != 4)
            {
                return null;
            }

            Point2D ptNewStt;
            Point2D ptNewEnd;
            Point2D ptNewEndInc;
            Point2D ptHoopSp = new Point2D();

            // The edges are walked from corner 2 round to corner 1, that is right-top to left-top,
            // down the left, along the bottom and up the right, so the hoop starts and ends at the
            // right-top corner.
            int[] iCircleIndex = new int[] { 2, 3, 0, 1 };
            foreach (int iArray in iCircleIndex)
            {
                int iStt = iArray;
                // iEnd is the next corner and iInc the one after it, both wrapped past 3, so each
                // pass knows the edge it draws and the edge that follows.
                int iEnd = iStt + 1;
                if (iEnd > 3)
                {
                    iEnd -= 4;
                }
                int iInc = iStt + 2;
                if (iInc > 3)
                {
                    iInc -= 4;
                }
                
                ptNewStt = ptCorner[iStt];
                ptNewEnd = ptCorner[iEnd];
                ptNewEndInc = ptCorner[iEnd];
                // Both ends of the edge are pulled in by the bend radius, and ptNewEndInc is the
                // point that radius along the following edge, so the corner is replaced by an arc
                // from ptNewEnd to ptNewEndInc.
                ptNewStt = GeometryEngine2D.MovePointByLine(ptNewStt, ptCorner[iStt], ptCorner[iEnd], dRadius);
                ptNewEnd = GeometryEngine2D.MovePointByLine(ptNewEnd, ptCorner[iEnd], ptCorner[iStt], dRadius);
                ptNewEndInc = GeometryEngine2D.MovePointByLine(ptNewEndInc, ptCorner[iEnd], ptCorner[iInc], dRadius);

                //求得折弯线的法线角度
                double dAngle = GeometryEngine2D.Degree(ptNewStt, ptNewEnd);
                dAngle = ((dAngle + 90) * Math.PI) / 180;
                ptHoopSp.x = ptNewEnd.x + dRadius * Math.Cos(dAngle);
                ptHoopSp.y = ptNewEnd.y + dRadius * Math.Sin(dAngle);

                // The last edge, right-bottom to right-top, stops short of the top corner and ends
                // in a 45-degree hook instead of a fillet.
                if (iStt == 1)
                {
                    //带拉钩的箍筋计算
                    PLnHoop = GetRebarHoopPolyLine(3, dHoopLength, dRadius, 1, ptNewStt, ptNewEnd);
                    //加上折线值
                    PLnStirrup.AddVertex(ptNewStt); //角点
                    PLnStirrup.AddVertex(ptNewEnd); //角点
                    PLnStirrup.AddPLine(PLnHoop);   //加上箍筋的拉钩
                }
                else if (iStt == 2)
                {
                    //带拉钩的箍筋计算
                    PLnHoop2 = GetRebarHoopPolyLine(3, dHoopLength, dRadius, 2, ptNewEnd, ptNewStt);
                    // The first edge starts with a 45-degree hook built back from its start point,
                    // then takes the left-top fillet like the middle edges.
                    PLnStirrup.AddVertex(ptNewStt); //角点
                    PLnStirrup.AddVertex(ptNewEnd, 0.293 * dRadius); //角点
                    PLnStirrup.AddVertex(ptNewEndInc); //角点
                    PLnStirrup.AddPLine(PLnHoop2);   //加上箍筋的拉钩
                }
                else
                {
                    //加上折线值
                    PLnStirrup.AddVertex(ptNewStt); //角点
                    // The corner vertex carries a stored bulge of 0.293 × dRadius; DrawPolyLine
                    // turns it into the engine's bulge by dividing twice its value by the chord to
                    // ptNewEndInc.
                    PLnStirrup.AddVertex(ptNewEnd, 0.293 * dRadius); //角点
                    PLnStirrup.AddVertex(ptNewEndInc); //角点
                }
            }
            // Negates the bulges stored at vertex 1 and at the third vertex from the end; the sign
            // decides which side of its chord each arc bows to.
            PLnStirrup.SetBulge(1, (-1) * PLnStirrup.GetBulge(1));
            PLnStirrup.SetBulge(PLnStirrup.VertexCount - 3, 
                (-1) * PLnStirrup.GetBulge(PLnStirrup.VertexCount - 3));

            return PLnStirrup;
        }

        /// <summary>
        /// 生成一根线段以及它两端的拉钩
        /// </summary>
        /// <param name="nType">拉钩类型：直钩（1），90度弯钩（2），45度弯钩（3）</param>
        /// <param name="dHoopLength">拉钩长度</param>
        /// <param name="dRadius">圆角半径</param>
        /// <param name="Direction">拉钩方向：1或2</param>
        /// <param name="ptLineStt">起始点</param>
        /// <param name="ptLineEnd">终止点</param>
        private Polyline2D GetRebarWithHoopPolyLine(int nType, double dHoopLength, 
            double dRadius, int Direction, Point2D ptLineStt, Point2D ptLineEnd)
        {         
            // Shortens the segment by dRadius at both ends, then joins an end hook, the straight
            // run and a start hook into one polyline; a Direction other than 1 or 2 returns null.
            Polyline2D PLine;
            PLine = null;

            Polyline2D PLnMtoS; //绘制闭合线
            Polyline2D PLnStoM; //绘制闭合线           
            
            Point2D ptNewStt; //折线起点
            Point2D ptNewEnd; //折线终点
            ptNewStt = ptLineStt; ptNewEnd = ptLineEnd;
            
            //求得上边线起始终止点坐标和顶点Bulge值
            ptNewStt = GeometryEngine2D.MovePointByLine(ptNewStt, ptLineStt, ptLineEnd, dRadius);
            // Each end is moved toward the other by the bend radius, leaving room for the hook's
            // bend.
            ptNewEnd = GeometryEngine2D.MovePointByLine(ptNewEnd, ptLineEnd, ptLineStt, dRadius);

            // Direction 1 puts the end hook on the right of travel and the start hook, built from
            // end back to start, on that line's left, so both hooks turn to the same side of the
            // bar.
            if (Direction == 1)
            {
                //计算带拉钩的折线
                PLine = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 2, ptNewStt, ptNewEnd);
                
                //连接两条拉钩
                PLnMtoS = new Polyline2D();
                PLnMtoS.AddVertex(ptNewStt);
                PLnMtoS.AddVertex(ptNewEnd);
                PLine.AddPLine(PLnMtoS);
                
                //连接上下两段拉钩的余下部分
                PLnStoM = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 1, ptNewEnd, ptNewStt);
                PLine.AddPLine(PLnStoM);
            }
            else if (Direction == 2)
            {
                // Direction 2 swaps the hook sides, then forces the bulges at vertex 1 and the
                // third from the end positive so those arcs bow the same way.
                PLine = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 1, ptNewStt, ptNewEnd);
                PLnStoM = new Polyline2D();
                PLnStoM.AddVertex(ptNewStt);
                PLnStoM.AddVertex(ptNewEnd);
                PLine.AddPLine(PLnStoM);

                //连接两条拉钩
                PLnMtoS = GetRebarHoopPolyLine(nType, dHoopLength, dRadius, 2, ptNewEnd, ptNewStt);
                PLine.AddPLine(PLnMtoS);

                PLine.SetBulge(1, Math.Abs(PLine.GetBulge(1)));
                PLine.SetBulge(PLine.VertexCount - 3, Math.Abs(PLine.GetBulge(PLine.VertexCount - 3)));
            }
            return PLine;
        }
        
        /// <summary>
        /// Builds one hook at ptLineEnd, turned to the left of the stt-to-end direction for
        /// HoopDirection 1 and to the right for 2. An nType outside 1 to 3 returns an empty
        /// polyline.
        /// </summary>
        private Polyline2D GetRebarHoopPolyLine(int nType, double dHoopLength, 
            double dRadius, int HoopDirection, Point2D ptLineStt, Point2D ptLineEnd)
        {
            Polyline2D PLine = new Polyline2D();
            // Angle is in degrees, since each use converts it to radians with π / 180.
            double Angle = GeometryEngine2D.Degree(ptLineStt, ptLineEnd);
            double AngleNew = 0.0;
            double Dangle = 0.0;

            //计算所在梁段的角度(从0到360度)
            //将弯角修改为垂直于原先的线

            //判断弯角在绘制方向的左方或者右方
            if (HoopDirection == 1)
            {
                // Adding 90 degrees turns counter-clockwise, to the left of travel; subtracting
                // turns to the right.
                AngleNew = ((Angle + 90) * Math.PI) / 180;
            }
            else if (HoopDirection == 2)
            {
                AngleNew = ((Angle - 90) * Math.PI) / 180;
            }

            Point2D ptHoopEnd = new Point2D();             //拉钩结束点
            Point2D ptHoopSp = new Point2D();             //辅助点
            Point2D ptHoopSp1 = new Point2D();             //辅助点1

            // Type 1 is a plain perpendicular stub, type 2 a U-turn back along the bar, type 3 a
            // 45-degree bend.
            switch (nType)
            {
                //只有一个拉钩
                case 1:
                    // Two vertices: the line end and a point dHoopLength away at right angles.
                    ptHoopEnd.x = ptLineEnd.x + dHoopLength * Math.Cos(AngleNew);
                    ptHoopEnd.y = ptLineEnd.y + dHoopLength * Math.Sin(AngleNew);

                    PLine.AddVertex(ptLineEnd);
                    PLine.AddVertex(ptHoopEnd);
                    break;

                //90度弯头            
                case 2:
                    // The turn point is two radii off the line at right angles, and the hook runs
                    // back parallel to the bar from there.
                    ptHoopSp.x = ptLineEnd.x + 2 * dRadius * Math.Cos(AngleNew);
                    ptHoopSp.y = ptLineEnd.y + 2 * dRadius * Math.Sin(AngleNew);

                    ptHoopSp1.x = (ptLineEnd.x + ptHoopSp.x) * 0.5;
                    ptHoopSp1.y = (ptLineEnd.y + ptHoopSp.y) * 0.5;
                    
                    //计算拉钩折线的线段的起点和终点,拉钩长度
                    ptHoopEnd.x = ptHoopSp.x + dHoopLength * Math.Cos(((Angle + 180) * Math.PI) / 180);
                    // With a stored bulge of −dRadius on a chord of 2 × dRadius, DrawPolyLine sets
                    // a bulge of −1, a half circle in the usual bulge convention.
                    ptHoopEnd.y = ptHoopSp.y + dHoopLength * Math.Sin(((Angle + 180) * Math.PI) / 180);

                    //加上折线值
                    PLine.AddVertex(ptLineEnd, -dRadius);    //差一个圆角值dRadius的点1
                    PLine.AddVertex(ptHoopSp); //拉钩的转折点2
                    PLine.AddVertex(ptHoopEnd);//拉钩的终点3
                    break;

                //45度弯头
                case 3:
                    // For the 45-degree hook this first turn point is only a midpoint candidate;
                    // it is overwritten below.
                    ptHoopSp.x = ptLineEnd.x + 2 * dRadius * Math.Cos(AngleNew);
                    ptHoopSp.y = ptLineEnd.y + 2 * dRadius * Math.Sin(AngleNew);
                    
                    ptHoopSp1.x = (ptLineEnd.x + ptHoopSp.x) * 0.5;
                    ptHoopSp1.y = (ptLineEnd.y + ptHoopSp.y) * 0.5;

                    //计算45度拉钩折线的线段的起点和终点
                    //计算拉钩的90度弯点
                    if (HoopDirection == 1)
                    {
                        Dangle = ((Angle + 45) * Math.PI) / 180;
                    }
                    else if (HoopDirection == 2)
                    {
                        Dangle = ((Angle - 45) * Math.PI) / 180;
                    }

                    // The bend end sits 1.414 radii from the line end, 45 degrees off the bar
                    // toward the hook side.
                    ptHoopSp.x = ptLineEnd.x + 1.414 * dRadius * Math.Cos(Dangle);
                    ptHoopSp.y = ptLineEnd.y + 1.414 * dRadius * Math.Sin(Dangle);

                    //计算拉钩折线的线段的起点和终点,拉钩长度
                    if (HoopDirection == 1)
                    {
                        Dangle = ((Angle + 135) * Math.PI) / 180;
                    }
                    else if (HoopDirection == 2)
                    {
                        Dangle = ((Angle - 135) * Math.PI) / 180;
                    }

                    // The hook leaves the bend at 135 degrees from the bar direction, toward the
                    // hook side, for dHoopLength.
                    ptHoopEnd.x = ptHoopSp.x + dHoopLength * Math.Cos(Dangle);
                    ptHoopEnd.y = ptHoopSp.y + dHoopLength * Math.Sin(Dangle);

                    //加上折线值
                    PLine.AddVertex(ptLineEnd, -0.293 * dRadius);
                    PLine.AddVertex(ptHoopSp);
                    PLine.AddVertex(ptHoopEnd);
                    break;
            }

            return PLine;
        }

        /// <summary>
        /// Copies a Polyline2D into a new document polyline with z = 0, repeating the first point
        /// at the end when it is closed, then converts each stored bulge for the engine.
        /// </summary>
        private VDrawI5.vdPolyline DrawPolyLine(AxVDrawLib5.AxVDraw vdraw, Polyline2D pline)
        {
            int nVertex = pline.VertexCount;
            if (pline.IsClosed)
            {
                nVertex++;
            }
            double[,] dVertex = new double[nVertex, 3];
            Point2D ptTemp;
            //增加顶点
            for (int i = 0; i < pline.VertexCount; i++)
            {
                ptTemp = pline.GetPoint(i);
                dVertex[i, 0] = ptTemp.x; dVertex[i, 1] = ptTemp.y; dVertex[i, 2] = 0;
            }
            if (pline.IsClosed)
            {
                ptTemp = pline.GetPoint(0);
                dVertex[pline.VertexCount, 0] = ptTemp.x; dVertex[pline.VertexCount, 1] = ptTemp.y; dVertex[pline.VertexCount, 2] = 0;
            }
            VDrawI5.vdPolyline polyL = null;            
            // The vertex array is passed boxed as object, as AddPolyLine expects.
            polyL = vdraw.ActiveDocument.Entities.AddPolyLine((object)dVertex);
                
            //设置弧度
            for (int i = 0; i < pline.VertexCount; i++)
            {
                // A stored bulge becomes 2 × bulge / chord, the chord being the distance to the
                // next vertex: −dRadius over a chord of 2 × dRadius gives −1.
                double bulge = pline.GetBulge(i);
                if (bulge != 0)
                {
                    double tmpDist = GeometryEngine2D.Dist2P(pline.GetPoint(i), pline.GetPoint(i + 1));
                    double tmpBulge = 2 * bulge / tmpDist;
                    polyL.SetBulge(i, tmpBulge);
                }
            }
            // Update rebuilds the entity after its bulges change, and Invalidate redraws it.
            polyL.Update();
            polyL.Invalidate();

            return polyL;
        }       

        /// <summary>
        /// Builds a fresh outline from the current fields, so its dimensions match DrawOutLine only
        /// if the fields are unchanged between the two calls.
        /// </summary>
        public void DimOutLine(AxVDrawLib5.AxVDraw vdraw)
        {
            BeamSectionOutline outline = new BeamSectionOutline(this.outLineType, this.a1, this.a2,
                this.b0, this.b1, this.b2, this.c1, this.d1, this.h0);
            outline.DimSection(vdraw, this.insertPt);
        }

        /// <summary>
        /// Writes the rebar right of the section: the upper rows at the top, the stirrup in the
        /// middle and the lower rows at the bottom, each as count, grade symbol and diameter.
        /// </summary>
        public void DrawRebarIndex(AxVDrawLib5.AxVDraw vdraw)
        {
            // The text height is 3.5 × scale and the labels start one text height right of the
            // right edge of width b0.
            double textHeight = 3.5 * scale;
            double x = insertPt[0] + b0 + textHeight;
            vdraw.ActiveDocument.Entities.AddText(GetRowsText(upperRebar), new double[] { x, insertPt[1] + h0 - textHeight, 0 }, textHeight);
            // For example, an HPB300 stirrup of diameter 8 at 100 with two legs gives the symbol
            // followed by "8@100(2)".
            string stirrup = GetGradeSymbol(stirrupClass) + stirrupDia + "@" + stirrupSpace + "(" + stirrupLegCount + ")";
            vdraw.ActiveDocument.Entities.AddText(stirrup, new double[] { x, insertPt[1] + (h0 - textHeight) / 2, 0 }, textHeight);
            vdraw.ActiveDocument.Entities.AddText(GetRowsText(lowerRebar), new double[] { x, insertPt[1], 0 }, textHeight);
        }

        /// <summary>
        /// Scales every figure drawn since DrawOutLine by 1 / (scale × drawingScale) about the
        /// insertion point, so the section stands at its own scale, and puts it into allVdFigure.
        /// </summary>
        public void Scale(AxVDrawLib5.AxVDraw vdraw, double drawingScale)
        {
            // Entities.Count is read on each pass, and deleted figures are neither scaled nor
            // collected; allVdFigure must be assigned by the caller first, since Initialize leaves
            // it null.
            for (int i = firstFigure; i < vdraw.ActiveDocument.Entities.Count; i++)
            {
                vdFigure figure = vdraw.ActiveDocument.Entities[i];
                if (!figure.Deleted)
                {
                    // scale 30 and drawingScale 1 shrink each figure to 1/30 about the insertion
                    // point.
                    figure.Scale(insertPt, 1 / (scale * drawingScale));
                    allVdFigure.AddItem(figure);
                }
            }
        }

        /// <summary>
        /// The rows of a rebar list, such as "2%%13120 2%%13118" for two rows of two bars.
        /// </summary>
        private string GetRowsText(ArrayList rows)
        {
            // Rows are joined by single spaces; a second bar type joins its own row with "+".
            string text = "";
            foreach (ArrayList row in rows)
            {
                // Each part is count, grade symbol, then diameter, all rows using mainRebarClass.
                text += (text.Length > 0 ? " " : "") + row[1] + GetGradeSymbol(mainRebarClass) + row[0];
                if ((int)row[4] > 0)
                {
                    text += "+" + row[4] + GetGradeSymbol(mainRebarClass) + row[3];
                }
            }
            return text;
        }

        /// <summary>
        /// The text code of the grade's symbol, as the labels write d (%%130) and D (%%131).
        /// </summary>
        private static string GetGradeSymbol(RebarClass rebarClass)
        {
            // Every class other than PHPB300 gets the second symbol.
            return rebarClass == RebarClass.PHPB300 ? "%%130" : "%%131";
        }
    }
}
