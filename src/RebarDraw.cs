/*
 * Builds rebar outlines with end hooks, turns them into engine polylines, and holds command-line
 * option text for rebar commands. GetSlabRebarLine makes a Polyline2D and calls AddHook for the
 * start and then the end. AddHook finds the end tangent and turn side, asks GetHook for the hook
 * geometry and joins the hook to the bar. The bulges this file gives Polyline2D are arc heights
 * (radius for a half circle, 0.293 × radius for a quarter circle), and CreatePolyine converts each
 * to 2 × height / chord. RebarCmdOption keeps index-matched option words and keys, matches input
 * against them and formats the prompt.
 */
using System;
using System.Collections.Generic;

using BELSAZO.Common.Geometry2D;
using BELSAZO.Common.Types;
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    //--------------------------------
    // class of 配筋图形生成方法，钢筋、板筋、梁筋、柱筋、墙筋等配筋图形的创建，修改，删除总方法
    //--------------------------------
    public class RebarDraw
    {
        /// <summary>
        /// A bulge whose magnitude is below this value counts as a straight segment; the same
        /// margin widens the angle tests in AddHook.
        /// </summary>
        public static double Tolerance = 0.01;

        /// <summary>
        /// Returns null for a null list or fewer than two points; otherwise each point becomes a
        /// vertex added without a bulge argument, and the other overload adds the hooks.
        /// </summary>
        public static Polyline2D GetSlabRebarLine(Point2D_List ptList, double hookLength, double hookRadius,
            HookType startHook, HookDir startDir, HookType endHook, HookDir endDir)
        {
            if (null == ptList || ptList.Count < 2)
            {
                return null;
            }

            Polyline2D pline = new Polyline2D();

            foreach (Point2D pt in ptList)
            {
                pline.AddVertex(pt);
            }

            pline = GetSlabRebarLine(pline, hookLength, hookRadius, startHook, startDir, endHook, endDir);

            return pline;
        }

        /// <summary>
        /// The start hook is added before the end hook; because it goes in front of the bar, the
        /// second AddHook still reads the bar's own last segment.
        /// </summary>
        public static Polyline2D GetSlabRebarLine(Polyline2D pline, double hookLength, double hookRadius, 
            HookType startHook, HookDir startDir, HookType endHook, HookDir endDir)
        {
            //创建钢筋的拐钩
            if (null == pline || pline.VertexCount < 2)
            {
                return null;
            }

            pline = AddHook(pline, hookLength, hookRadius, startHook, startDir, true);
            pline = AddHook(pline, hookLength, hookRadius, endHook, endDir, false);           

            return pline;
        }

        /// <summary>
        /// 为多段线添加一个钩子
        /// </summary>
        /// <param name="pline">要添加钩子的多段线</param>
        /// <param name="hookLength">钩子长度</param>
        /// <param name="radius">圆弧钩（Radius为钩子转圆弧的半径）</param>
        /// <param name="hookType1">钩子类型</param>
        /// <param name="hookDir">钩子方向</param>
        /// <param name="isStartPoint">是否在起点添加钩子</param>
        /// <returns></returns>
        public static Polyline2D AddHook(Polyline2D pline, double hookLength, double radius,
            HookType hookType1, HookDir hookDir, bool isStartPoint)
        {
            if (null == pline || pline.VertexCount < 2)
            {
                return null;
            }

            //确定插入方向
            int cnt = pline.VertexCount;
            Vector2D lineDir;
            Point2D pt1,arcCenter, ptpl;
            if (isStartPoint)
            {
                // A straight first segment takes its direction from the inner vertex and the start
                // vertex, in the same inner-then-end order as the end case, so both ends are
                // treated alike.
                if (Math.Abs(pline.GetBulge(0)) < Tolerance)
                {
                    lineDir = new Vector2D(pline.GetPoint(1), pline.GetPoint(0));
                }
                else
                {
                    Arc2D arc = pline.GetArc(0);

                    arcCenter = arc.Center;
                    ptpl = pline.GetPoint(0);
                    Vector2D segVetcor = (ptpl - arcCenter);
                    Vector2D norVector = segVetcor.Normalize();
                    // On an arc the end tangent is the radius direction turned 90 degrees, and the
                    // bulge sign (negated at the start) picks which tangent is used. The sign
                    // cannot be zero because the bulge failed the Tolerance test.
                    lineDir = norVector.RotateL90 * System.Math.Sign(-pline.GetBulge(0));
                }

                pt1 = pline.GetPoint(0);
            }
            else
            {
                if (Math.Abs(pline.GetBulge(cnt - 2)) < Tolerance)
                {
                    lineDir = new Vector2D(pline.GetPoint(cnt - 2), pline.GetPoint(cnt - 1));
                }
                else
                {
                    Arc2D arc = pline.GetArc(cnt - 2);

                    arcCenter = arc.Center;
                    ptpl = pline.GetPoint(cnt - 1);
                    Vector2D segVetcor = (ptpl - arcCenter);
                    Vector2D norVector = segVetcor.Normalize();
                    // This is the same tangent construction for the last segment, without negating
                    // the bulge sign.
                    lineDir = norVector.RotateL90 * System.Math.Sign(pline.GetBulge(cnt - 2));
                }

                pt1 = pline.GetPoint(cnt - 1);
            }

            //确定是否向左转
            //角度后转，结尾端向上，向左转
            //倒王八钩，结尾端向下，比水平线大105度，小165度，这里取105～165之间的点，相反则取左转
            bool isLeftHook = true;
            // The turn side depends on whether lineDir points into the left half plane (angle
            // above π/2 + Tolerance up to about 3π/2). For DownRight, a bar ending toward +x
            // (angle 0) turns right and the hook runs along -π/2, downward; a bar ending toward -x
            // (angle π) turns left and runs along 3π/2, also downward. UpLeft and other values
            // take the opposite side, so the hook runs upward in both cases.
            switch (hookDir)
            {
                case HookDir.DownRight:
                    if ((lineDir.GetRad2PI - (Math.PI / 2) > Tolerance)
                      && (3 * Math.PI / 2 - lineDir.GetRad2PI > -Tolerance))
                    {
                        isLeftHook = true;
                    }
                    else
                    {
                        isLeftHook = false;
                    }
                    break;
                case HookDir.UpLeft:
                default:
                    if ((lineDir.GetRad2PI - (Math.PI / 2) > Tolerance)
                        && (3 * Math.PI / 2 - lineDir.GetRad2PI > -Tolerance))
                    {
                        isLeftHook = false;
                    }
                    else
                    {
                        isLeftHook = true;
                    }
                    break;
            }

            // GetHook starts the hook at the bar endpoint; HookType.None yields an empty polyline,
            // and the bar is then returned unchanged.
            Polyline2D hookPLine = GetHook(pt1, lineDir, hookType1, isLeftHook, hookLength, radius);
           
            if (null != hookPLine && hookPLine.VertexCount > 0)
            {
                if (isStartPoint)
                {
                    #region 调整顶点顺序
                    // At the start the hook has to end on the bar's first vertex, so its vertex
                    // order is reversed and each bulge is negated, because a bulge's sign gives
                    // the turning sense along the direction of travel.
                    hookPLine.Reverse();
                    
                    for (int i = 0; i < hookPLine.VertexCount; i++)
                    {
                        hookPLine.SetBulge(i, -hookPLine.GetBulge(i));
                    }
                    #endregion

                    // The bar is appended to the reversed hook, and the result replaces pline only
                    // when AddPLine reports success; otherwise the bar comes back without a start
                    // hook.
                    if(hookPLine.AddPLine(pline))
                    {
                        pline = hookPLine;
                    }
                    
                }
                else
                {
                    // At the end the hook already starts on the last vertex, so it is appended as
                    // built.
                    pline.AddPLine(hookPLine);
                }
            }

            return pline;
        }

        /// <summary>
        /// Builds a hook at ptLineEnd from integer codes: nType 1 is a straight leg, 2 a
        /// half-circle return and 3 a diagonal hook. HoopDirection 1 turns +90 degrees from the
        /// line direction and other values turn -90. Angles are in degrees from
        /// GeometryEngine2D.Degree and converted to radians where used. Any other nType returns an
        /// empty polyline.
        /// </summary>
        private Polyline2D GetRebarHook(int nType, double dHoopLength, double dRadius, int HoopDirection,
                Point2D ptLineStt, Point2D ptLineEnd)
        {
            //获取板钢筋的拐钩，创建两段线段
            Polyline2D pline = new Polyline2D();
            double dDegree = GeometryEngine2D.Degree(ptLineStt, ptLineEnd);
            double dAlpha;
            double dAlpha1 = 0.0;

            if (HoopDirection == 1)
            {
                dAlpha = (dDegree + 90) * Math.PI / 180;
            }
            else
            {
                dAlpha = (dDegree - 90) * Math.PI / 180;
            }

            Point2D ptLineMid = new Point2D(), ptLineLast = new Point2D(), pt = new Point2D();
            switch (nType)//Line Type
            {
                // One straight leg of dHoopLength across the bar: with the bar at 0 degrees,
                // HoopDirection 1 and length 100, the leg ends 100 units along +y from ptLineEnd.
                case 1://钢筋为直线
                    //计算钩子终点
                    ptLineLast.x = ptLineEnd.x + dHoopLength * Math.Cos(dAlpha);
                    ptLineLast.y = ptLineEnd.y + dHoopLength * Math.Sin(dAlpha);
                    pline.AddVertex(ptLineEnd);
                    pline.AddVertex(ptLineLast);
                    break;
                // Steps 2 × |dRadius| across the bar (a half circle's diameter) to ptLineMid, then
                // runs dHoopLength back along dDegree + 180, parallel to the bar. The first vertex
                // carries ±dRadius as its arc height, which gives a half circle.
                case 2://板筋为UpRight型
                    //计算钩子中点的坐标值
                    ptLineMid.x = ptLineEnd.x + 2 * Math.Abs(dRadius) * Math.Cos(dAlpha);
                    ptLineMid.y = ptLineEnd.y + 2 * Math.Abs(dRadius) * Math.Sin(dAlpha);

                    //计算钩子中点的坐标值
                    pt.x = .5 * (ptLineEnd.x + ptLineMid.x);
                    pt.y = .5 * (ptLineEnd.y + ptLineMid.y);

                    //计算钩子终点的坐标值
                    ptLineLast.x = ptLineMid.x + dHoopLength * Math.Cos((dDegree + 180) * Math.PI / 180);
                    ptLineLast.y = ptLineMid.y + dHoopLength * Math.Sin((dDegree + 180) * Math.PI / 180);

                    //创建钩子，表示UpRight钩子
                    if (HoopDirection == 1)// 正向－顺时针	
                    {
                        pline.AddVertex(ptLineEnd, dRadius);
                    }
                    else// 反向－逆时针
                    {
                        pline.AddVertex(ptLineEnd, -dRadius);
                    }

                    pline.AddVertex(ptLineMid);
                    pline.AddVertex(ptLineLast);
                    break;
                case 3://板筋为Diag类型
                    ptLineMid.x = ptLineEnd.x + 2 * dRadius * Math.Cos(dAlpha);
                    ptLineMid.y = ptLineEnd.y + 2 * dRadius * Math.Sin(dAlpha);

                    pt.x = .5 * (ptLineEnd.x + ptLineMid.x);
                    pt.y = .5 * (ptLineEnd.y + ptLineMid.y);

                    // Only HoopDirection 1 or 2 sets dAlpha1; any other value leaves it at 0
                    // radians. The point 1.414 × dRadius away at 45 degrees is the chord end of a
                    // quarter circle, and the leg then runs at 135 degrees off the bar.
                    if (HoopDirection == 1)//对角钩，顺时针方向  
                    {
                        dAlpha1 = (dDegree + 45) * Math.PI / 180;
                    }
                    else if (HoopDirection == 2)//对角钩，逆时针方向 
                    {
                        dAlpha1 = (dDegree - 45) * Math.PI / 180;
                    }

                    ptLineMid.x = ptLineEnd.x + 1.414 * dRadius * Math.Cos(dAlpha1);
                    ptLineMid.y = ptLineEnd.y + 1.414 * dRadius * Math.Sin(dAlpha1);
                    if (HoopDirection == 1)//对角钩，顺时针方向  
                    {
                        dAlpha1 = (dDegree + 135) * Math.PI / 180;
                    }
                    else if (HoopDirection == 2)//对角钩，逆时针方向 
                    {
                        dAlpha1 = (dDegree - 135) * Math.PI / 180;
                    }

                    ptLineLast.x = ptLineMid.x + dHoopLength * Math.Cos(dAlpha1);
                    ptLineLast.y = ptLineMid.y + dHoopLength * Math.Sin(dAlpha1);

                    // 0.293 × dRadius is the height of a 90 degree arc, dRadius × (1 - cos 45°).
                    pline.AddVertex(ptLineEnd, -0.293 * dRadius);
                    pline.AddVertex(ptLineMid);
                    pline.AddVertex(ptLineLast);
                    break;
            }

            return pline;
        }

        /// <summary>
        /// 点插入线内的钩子
        /// </summary>
        /// <param name="insertPoint">钩子位置</param>
        /// <param name="lineDir">钩子方向</param>
        /// <param name="hookType1">钩子类型</param>
        /// <param name="isLeftHook">是否向左转</param>
        /// <param name="hookLength">非弧形钩子的长度</param>
        /// <param name="radius">弧形钩的半径</param>
        /// <returns></returns>
        public static Polyline2D GetHook(Point2D insertPoint, Vector2D lineDir,
            HookType hookType1, bool isLeftHook, double hookLength, double radius)
        {

            Polyline2D hook = new Polyline2D();
            // alpha is the bar's outward direction. dAlpha turns it a quarter turn toward the hook
            // side and is used by the Arc and Prep cases.
            double alpha = lineDir.GetRad2PI;
            double dAlpha;
            if (isLeftHook)
            {
                dAlpha = alpha + Math.PI / 2;
            }
            else
            {
                dAlpha = alpha - Math.PI / 2;
            }

            switch (hookType1)
            {
                case HookType.Arc:
                    Point2D ptLineMid, ptLineLast;
                    Vector2D dir1 = Vector2D.GetVector(dAlpha).Normalize();
                    Vector2D dir2 = Vector2D.GetVector(alpha + Math.PI).Normalize();                    

                    // Example: insertPoint (0,0), alpha 0, left hook, radius 10 and hookLength 50
                    // give ptLineMid (0,20) across the 20-unit diameter and ptLineLast (-50,20),
                    // parallel to the bar.
                    ptLineMid = insertPoint + 2 * Math.Abs(radius) * dir1;
                    ptLineLast = ptLineMid + dir2 * hookLength;

                    // Positions use |radius| while the bulge keeps radius's sign, flipped for a
                    // right hook; an arc height equal to the radius makes a half circle.
                    if (isLeftHook)
                    {
                        hook.AddVertex(insertPoint, radius);
                    }
                    else
                    {
                        hook.AddVertex(insertPoint, -radius);
                    }
                    hook.AddVertex(ptLineMid);
                    hook.AddVertex(ptLineLast);
                    break;
                // Turns through a quarter circle to a point 1.414 × |radius| away at 45 degrees
                // toward the hook side, the chord of a 90 degree arc, then runs hookLength at 135
                // degrees from alpha.
                case HookType.Diag:
                    Point2D ptLineMid1, ptLineLast1;
                    if (isLeftHook)//45度
                    {
                        dAlpha = alpha + Math.PI / 4;
                    }
                    else//-45
                    {
                        dAlpha = alpha - Math.PI / 4;
                    }
                    Vector2D dir11 = Vector2D.GetVector(dAlpha).Normalize();
                    if (isLeftHook)//135度
                    {
                        dAlpha = alpha + Math.PI * 3 / 4;
                    }
                    else//-135度
                    {
                        dAlpha = alpha - Math.PI * 3 / 4;
                    }
                    Vector2D dir22 = Vector2D.GetVector(dAlpha).Normalize();                    

                    ptLineMid1 = insertPoint + 1.414 * Math.Abs(radius) * dir11;
                    ptLineLast1 = ptLineMid1 + hookLength * dir22;

                    if (isLeftHook)
                    {
                        // 0.293 × radius is that arc's height; CreatePolyine converts it to 2 ×
                        // 0.293 / 1.414 ≈ 0.414, the bulge of a quarter circle.
                        hook.AddVertex(insertPoint, 0.293 * radius);
                    }
                    else
                    {
                        hook.AddVertex(insertPoint, -0.293 * radius);
                    }
                    hook.AddVertex(ptLineMid1);
                    hook.AddVertex(ptLineLast1);

                    break;
                // A single straight leg of |hookLength| at right angles to the bar, with no arc.
                case HookType.Prep:
                    Vector2D dir33 = Vector2D.GetVector(dAlpha).Normalize();
                    Point2D ptLineMid2, ptLineLast2;
                    ptLineMid2 = insertPoint;
                    ptLineLast2 = ptLineMid2 + dir33 * Math.Abs(hookLength);
                    hook.AddVertex(ptLineMid2);
                    hook.AddVertex(ptLineLast2);

                    break;
                // None and unknown types leave the polyline empty, which AddHook treats as no
                // hook.
                case HookType.None:
                    break;
                default:
                    break;
            }            

            return hook;
        }

        /// <summary>
        /// 通过多段线Polyline2D创建VDraw的PolyLine
        /// </summary>
        /// <param name="vdraw"></param>
        /// <param name="pl"></param>
        /// <returns></returns>
        public static vdPolyline CreatePolyine(AxVDraw vdraw, Polyline2D pl)
        {
            if (null == pl)
            {
                return null;
            }

            //判断是否为闭合多段线 
            int shapeVertexCount = pl.VertexCount;
            // A closed outline gets one extra row that repeats the first vertex, so the engine's
            // vertex list closes explicitly.
            if (pl.IsClosed)
            {
                shapeVertexCount += 1;
            }

            //申明shape的VertexList顶点坐标和bulge值
            double[,] shapeVtxList = new double[shapeVertexCount, 3];
            
            //获取多段线vertexArray顶点坐标
            for (int index = 0; index < pl.VertexCount; index++)
            {
                Point2D tmpPt = pl.GetPoint(index);
                shapeVtxList[index, 0] = tmpPt.x;
                shapeVtxList[index, 1] = tmpPt.y;
                shapeVtxList[index, 2] = 0;                
            }
            if (pl.IsClosed)
            {
                Point2D tmpPt = pl.GetPoint(0);
                shapeVtxList[pl.VertexCount, 0] = tmpPt.x;
                shapeVtxList[pl.VertexCount, 1] = tmpPt.y;
                shapeVtxList[pl.VertexCount, 2] = 0;   //封闭多段线，最后时候点
            }

            //copy多段线Polyline2D的顶点坐标和bulge值至申明Shape对象
            vdPolyline shape = null;
            shape = (vdPolyline)vdraw.CreateInstance(VdConstObjectType.VD_POLYLINE);            
            shape.VertexList = shapeVtxList;
            for (int index = 0; index < pl.VertexCount; index++)
            {
                double tmpBulge = pl.GetBulge(index);
                if (0.0 != tmpBulge)
                {
                    //圆心角（弧度） = 2 * 圆心与两点连接线与水平方向夹角（弧度）
                    double tmpLen = GeometryEngine2D.Dist2P(pl.GetPoint(index), pl.GetPoint(index + 1));
                    // An arc height h over chord c becomes 2h / c; for a half circle of radius 10
                    // the chord is 20, so 2 × 10 / 20 = 1. Zero bulges are skipped and stay
                    // straight.
                    double tmpBulge2 = 2 * tmpBulge / tmpLen;
                    shape.SetBulge(index, tmpBulge2);
                }
            }            

            return shape;
        }

    }

    //------------------
    // class of 设置钢筋命令行的选项
    // 例如： add(s)=3/4 be-add(b)=20mm
    //------------------
    public class RebarCmdOption
    {
        /// <summary>
        /// Text placed before the bracketed options in ToString.
        /// </summary>
        private string promptStr;
        /// <summary>
        /// Option words and short keys are matched by index; the two lists may differ in length,
        /// and a missing entry is simply left out.
        /// </summary>
        private System.Collections.ArrayList options;
        private System.Collections.ArrayList optionKeys;
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int selectedIndex = -1;
        private string defaultValue;
        private bool isDefaultValue;

        public RebarCmdOption()
        {
            promptStr = null;
            options = new System.Collections.ArrayList();
            optionKeys = new System.Collections.ArrayList();
            selectedIndex = -1;
            defaultValue = null;
            isDefaultValue = false;
        }

        public RebarCmdOption(string prePrompt)
        {
            promptStr = prePrompt;
            options = new System.Collections.ArrayList();
            optionKeys = new System.Collections.ArrayList();
            selectedIndex = -1;
            defaultValue = null;
            isDefaultValue = false;
        }

        /// <summary>
        /// Both arrays must be non-null, since ArrayList.AddRange throws ArgumentNullException on
        /// null.
        /// </summary>
        public RebarCmdOption(string prePrompt, string[] options, string[] optionsKeys, string defaultValue)
        {
            this.promptStr = prePrompt;
            this.options = new System.Collections.ArrayList();
            this.options.AddRange(options);
            this.optionKeys = new System.Collections.ArrayList();
            this.optionKeys.AddRange(optionsKeys);
            this.selectedIndex = -1;
            this.defaultValue = defaultValue;
            this.isDefaultValue = false;
        }

        /// <summary>
        /// 设置/获取 提示符
        /// </summary>
        public string PrePrompt
        {
            get { return this.promptStr; }
            set { this.promptStr = value; }
        }

        /// <summary>
        /// 设置/获取 选项数组
        /// </summary>
        public string[] Options
        {
            get
            {
                // Each call returns a fresh array, so changing it does not change the options, and
                // the loops that index this.Options[i] rebuild the copy on every access.
                return this.options.ToArray(typeof(string)) as string[];
            }
            set
            {
                if (null == this.options)
                {
                    this.options = new System.Collections.ArrayList();
                }
                this.options.Clear();
                this.options.AddRange(value);
            }
        }

        /// <summary>
        /// 设置/获取 选项关键字数组
        /// </summary>
        public string[] OptionKeys
        {
            get
            {
                return this.optionKeys.ToArray(typeof(string)) as string[];
            }
            set
            {
                if (null == this.optionKeys)
                {
                    this.optionKeys = new System.Collections.ArrayList();
                }
                this.optionKeys.Clear();
                this.optionKeys.AddRange(value);
            }
        }

        /// <summary>
        /// 设置/获取 默认值
        /// </summary>
        public string DefaultValue
        {
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }

        /// <summary>
        /// 设置/获取默认值状态
        /// </summary>
        public bool IsDefaultValve
        {
            get { return this.isDefaultValue; }
            set { this.isDefaultValue = value; }
        }

        /// <summary>
        /// 添加一条options
        /// </summary>
        /// <param name="opt"></param>
        public void AddOption(string opt)
        {
            if (null == this.options)
            {
                this.options = new System.Collections.ArrayList();
            }
            this.options.Add(opt);
        }

        public void AddOption(string[] opts)
        {
            if (null == this.options)
            {
                this.options = new System.Collections.ArrayList();
            }
            if (null != opts)
            {
                this.options.AddRange(opts);
            }
        }

        /// <summary>
        /// 添加一条optionKeys
        /// </summary>
        /// <param name="opt"></param>
        public void AddOptionKey(string opt)
        {
            if (null == this.optionKeys)
            {
                this.optionKeys = new System.Collections.ArrayList();
            }
            this.optionKeys.Add(opt);
        }

        public void AddOptionKey(string[] opts)
        {
            if (null == this.optionKeys)
            {
                this.optionKeys = new System.Collections.ArrayList();
            }
            if (null != opts)
            {
                this.optionKeys.AddRange(opts);
            }
        }

        /// <summary>
        /// 获取Options或者OptionKeys组中元素最多的个数
        /// </summary>
        public int OptionsCount
        {
            // Counts the longer list, so an index can refer to an option without a key or a key
            // without an option.
            get
            {
                int optionsCnt = 0;
                int optionKeysCnt = 0;
                if (null != this.options)
                {
                    optionsCnt = this.options.Count;
                }
                if (null != this.optionKeys)
                {
                    optionKeysCnt = this.optionKeys.Count;
                }
                return Math.Max(optionsCnt, optionKeysCnt);
            }
        }

        /// <summary>
        /// 当前形状是否已包含该选项
        /// </summary>
        /// <param name="opt"></param>
        /// <returns></returns>
        public bool Contains(string opt)
        {
            // Exact, case-sensitive match against the words and keys, unlike SetSelect, which
            // compares in lower case.
            if (null != this.Options)
            {
                foreach (string eachOpt in this.Options)
                {
                    if (eachOpt == opt) return true;
                }
            }

            if (null != this.OptionKeys)
            {
                foreach (string eachOpt in this.OptionKeys)
                {
                    if (eachOpt == opt) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 选择索引值
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                // Out-of-range values, including negatives, are ignored and the previous selection
                // is kept, so this setter cannot reset to -1.
                if (value < this.OptionsCount && value >= 0)
                {
                    this.selectedIndex = value;
                }
            }
        }

        /// <summary>
        /// 用户选择选项（包含关键字）
        /// </summary>
        public string SelectedOption
        {
            get
            {
                // Builds "option(key)" for the selected index and drops whichever part is missing;
                // with no selection it returns null.
                string str = null;
                if (this.selectedIndex >= 0 && this.selectedIndex < this.options.Count)
                {
                    str += this.options[this.selectedIndex] as string;
                }
                if (this.selectedIndex >= 0 && this.selectedIndex < this.optionKeys.Count)
                {
                    str += "(" + this.optionKeys[this.selectedIndex] + ")";
                }

                return str;
            }
            set
            {
                this.SetSelect(value);
            }
        }

        /// <summary>
        /// 设置用户选择,系统自动报告结果,推荐不写关键字
        /// </summary>
        /// <param name="optionOrKey"></param>
        public bool SetSelect(string optionOrKey)
        {
            // A null argument throws on ToLower. Matching tries option words, then keys, then the
            // combined "option(key)" text, all in lower case, and stops at the first hit.
            optionOrKey = optionOrKey.ToLower();   //指定为小写
            //仅考虑纯种Option或OptionKey的情况
            //分别考虑Options和OptionKeys所填的个数对同一个SelectedIndex的影响，
            if (null != this.Options)
            {
                for (int i = 0; i < this.Options.Length; i++)
                {
                    if (optionOrKey == this.Options[i].ToLower())
                    {
                        this.selectedIndex = i;
                        return true;
                    }
                }
            }
            if (null != this.OptionKeys)
            {
                for (int i = 0; i < this.OptionKeys.Length; i++)
                {
                    if (optionOrKey == this.OptionKeys[i].ToLower())
                    {
                        this.selectedIndex = i;
                        return true;
                    }
                }
            }

            //设置的为Option和OptionKey混合值
            for (int i = 0; i < this.OptionsCount; i++)
            {
                // The try blocks give null once i passes the end of the shorter array. Example:
                // option "add" with key "s" matches "ADD(S)" only here.
                string str = null;
                string str1 = null;
                try
                {
                    str = this.Options[i];
                }
                catch
                {
                    str = null;
                }
                try
                {
                    str1 = this.OptionKeys[i];
                }
                catch
                {
                    str1 = null;
                }

                string optOrKey = null;
                if (null != str)
                {
                    optOrKey += str;
                }
                if (null != str1)
                {
                    optOrKey += "(" + str1 + ")";
                }

                if (null != optOrKey && optOrKey.ToLower() == optionOrKey)
                {
                    this.selectedIndex = i;
                    return true;
                }
            }

            // With no match the previous selection stays unchanged.
            return false;
        }

        /// <summary>
        /// Formats the prompt as text, then [option(key)/...], then &lt;default&gt;. For example,
        /// prompt "Spacing", options "add" and "be-add", keys "s" and "b" and default "20mm" give
        /// "Spacing[add(s)/be-add(b)]&lt;20mm&gt;".
        /// </summary>
        public override string ToString()
        {
            string res = string.Empty;

            if (null != this.PrePrompt)
            {
                res += this.PrePrompt;
            }

            // The bracket part is built only when at least one option word exists, so keys alone
            // are never shown.
            if (null != this.Options && this.Options.Length > 0)
            {
                string opt = "[";
                for (int i = 0; i < this.OptionsCount; i++)
                {
                    string str = null;
                    try
                    {
                        str = this.Options[i];
                    }
                    catch
                    {
                        str = null;
                    }
                    string str1 = null;
                    try
                    {
                        str1 = this.OptionKeys[i];
                    }
                    catch
                    {
                        str1 = null;
                    }
                    
                    if (null != str1)
                    {
                        str += "(" + str1 + ")";
                    }
                    if (null != str)
                    {
                        opt += str + "/";
                    }
                }
                // Removes the trailing slash. If every entry was null this removes the opening
                // bracket instead, leaving "]" of length 1, which the check below keeps out.
                opt = opt.Remove(opt.Length - 1);
                opt += "]";

                if (opt.Length > 1)
                {
                    res += opt;
                }
            }

            if (null != this.defaultValue)
            {
                res += "<" + this.defaultValue + ">";
            }

            return res;
        }
    }
}
