/*
 * Pairs beam edge figures from a CAD drawing into two-edge beams, and offsets or draws such edges.
 * FindAllBeam gets candidate widths from SearchBeamWidth, ranked by how often they occur. For each
 * width it walks the border list and lets FindOptimalOtherBeamBorder pick each border's partner,
 * removing both from the caller's list as soon as they pair. Both of those judge a pair through
 * RelationOfParallels, which reduces two lines or two concentric arcs to a separation and an
 * overlap, using MidPoint and Distance on the raw point objects. The offset and drawing methods
 * either rewrite an existing line or arc or add new entities to the active document of the given
 * AxVDraw control.
 */
using System;
using System.Collections.Generic;
using VDrawI5;
using System.Collections;
using BELSAZO.Common.Geometry2D;
using BELSAZO.CAD.Gui;
using AxVDrawLib5;
namespace BELSAZO.CAD.Command
{
    public class BeamOperate
    {
        private enum RelationOfBeam
        {
            Unattached = 0,
            //平行搭接
            ParallelAttach = 2,
            //Line上结合
            JoinOnLine = 3,
            IntersectMidMid = 5,
            IntersectMidEnd = 6,
            IntersectEndMid = 10,
            IntersectEndEnd = 14
        };

        public BeamOperate()
        {
        }

        /// <summary>
        /// 查找所有梁的集合，BeamBorder为所有梁边的集合，暂时只支持矩形梁型。
        /// 返回一个 ArrayList ,集合的对象 为 DoubleLine。
        /// </summary>
        /// <param name="BeamBorder">梁边线图形集合</param>
        /// <returns>DoubleLine 的梁集合</returns>
        public static ArrayList FindAllBeam(ArrayList BeamBorder)
        {
            // Collects one DoubleLine per matched pair, in the order the pairs are found.
            ArrayList doubleLine = new ArrayList();

            // 存储宽度的集合
            ArrayList widths = SearchBeamWidth(BeamBorder);
            // Widths are tried most frequent first, so a border that could pair at two widths is
            // claimed at the commoner one. The loop stops early once every border is paired.
            // BeamBorder is the caller's own list: paired borders are taken out of it, and borders
            // left unpaired are still in it on return. An empty input gives an empty result.
            for (int i = 0; i < widths.Count && BeamBorder.Count > 0; i++)
            {
                vdFigure figure;

                // 找到配对边后需要删除 除去的边的集合
                ArrayList  RemoveBorder = new ArrayList();

                // Count is re-read on every pass because each pairing shrinks the list by two.
                for (int j = 0; j < BeamBorder.Count; j++)
                {
                    // Pairing is done against the live list. The border and its partner are removed
                    // at once so no later border in this pass can claim either of them.
                    figure = FindOptimalOtherBeamBorder((vdFigure)BeamBorder[j], (double)widths[i], BeamBorder);
                    if (figure != null)
                    {
                        DoubleLine csLine = new DoubleLine((vdFigure)BeamBorder[j], figure);
                        doubleLine.Add(csLine);
                        RemoveBorder.Add(BeamBorder[j]);
                        int partnerIndex = BeamBorder.IndexOf(figure);
                        BeamBorder.RemoveAt(j);
                        BeamBorder.Remove(figure);
                        // Steps j back so the loop's increment lands on the first border not yet
                        // examined. Example: in [A,B,C,D], j=2 pairs C with A at index 0. After
                        // both removals the list is [B,D], D sits at index 1, and j goes to 0 and
                        // then to 1. If the partner lay after j, only j's slot closes up, and
                        // j-1+1 revisits index j.
                        j -= (partnerIndex >= 0 && partnerIndex < j) ? 2 : 1;
                    }
                }
                // 删除所有 除去的边的  集合
                foreach (vdFigure figure2 in RemoveBorder)
                {
                    BeamBorder.Remove(figure2);
                }
            }
            return doubleLine;
        }

        /// <summary>
        /// 查找当前所有边界中最多的数据值，返回一个 arraylist ，其中 [0]为首选数据，[1]为次首选数据。
        /// </summary>
        /// <param name="BeamBorders">当前边界</param>
        /// <returns>数据值 的集合</returns>
        public static ArrayList SearchBeamWidth(ArrayList BeamBorders)
        {
            // 存储宽度的集合
            ArrayList Widths = new ArrayList();

            //  存储各个宽度的权重
            ArrayList Counts = new ArrayList();

            // Each border i casts at most one vote. The vote is the smallest positive separation
            // to any border at index i or later that also overlaps it. A border paired with itself
            // gives separation 0 and is filtered out, so the last border in the list never votes.
            for (int i = 0; i < BeamBorders.Count; i++)
            {
                // 定义小的宽度
                double SmallestWidth = 1e+100;
                for (int j = i; j < BeamBorders.Count; j++)
                {
                    double[] relation = RelationOfParallels((vdFigure)BeamBorders[i], (vdFigure)BeamBorders[j]);
                    if (relation[0] > 0 && relation[1] > 0 && relation[0] < SmallestWidth)
                    {
                        SmallestWidth = relation[0];
                    }
                }

                if (SmallestWidth < 1e+100)
                {
                    // 还为进行添加任何东西 直接 进行添加
                    if (Widths.Count == 0)
                    {
                        Widths.Add(SmallestWidth);
                        Counts.Add(1);
                    }
                    else
                    {
                        bool IsExist = false;
                        // 查看是否存在
                        int Pos = 0;
                        // Widths are matched by exact double equality, so separations that differ
                        // only by rounding are counted as separate widths.
                        for (; IsExist == false && Pos < Widths.Count; Pos++)
                        {
                            if (SmallestWidth == (double)Widths[Pos])
                            {
                                IsExist = true;
                            }
                        }

                        if (IsExist)
                        {
                            // 由于 上面++ 用掉了1次 所以减去 1
                            Pos--;

                            // 对应的值增加
                            Counts[Pos] =  (int)Counts[Pos] + 1;

                            // Bubbles the entry whose count just rose toward the front, so Widths
                            // stays in descending order of count. The strict comparison keeps the
                            // earlier-seen width ahead on a tie. Example: votes 200, 300, 300 give
                            // [200:1], then [200:1, 300:1], then 300 reaches 2 and swaps ahead,
                            // giving [300, 200].
                            for (int tmp = Pos; tmp > 0; tmp--)
                            {
                                if ((int)Counts[tmp] > (int)Counts[tmp - 1])
                                {
                                    // 进行交换
                                    double tmpWidth = (double)Widths[tmp - 1];
                                    int TmpCount = (int)Counts[tmp - 1];

                                    Widths[tmp - 1] = Widths[tmp];
                                    Counts[tmp - 1] = Counts[tmp];

                                    Widths[tmp] = tmpWidth;
                                    Counts[tmp] = TmpCount;
                                }
                            }
                        }
                        else if (IsExist == false)
                        {
                            Widths.Add(SmallestWidth);
                            Counts.Add(1);
                        }
                    }
                }
            }
            // Only the widths are returned; the counts serve only for ordering. No qualifying
            // pairs give an empty list.
            return Widths;
        }

        /// <summary>
        /// 偏移一个边界线,偏移的线为当前图元
        /// </summary>
        /// <param name="Border1">被 偏移的边</param>
        /// <param name="distance">偏移的距离</param>
        public static bool OffsetBoder(vdFigure Border1, double distance)
        {
            // Lines are moved through GeometryEngine2D.LineOffset, with the same distance at both
            // ends. Their endpoints are rewritten in place with z set to 0. Figures that are
            // neither line nor arc are left untouched, and true is returned in every case.
            if (Border1 as vdLine != null)
            {
                vdLine line = Border1 as vdLine;
                Point2D Start = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
                Point2D End = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);
                GeometryEngine2D.LineOffset(ref Start, ref End, distance, distance);

                double[] NewStart = new double[3];
                double[] NewEnd = new double[3];

                NewStart[0] = Start.x;
                NewStart[1] = Start.y;
                NewStart[2] = 0;

                NewEnd[0] = End.x;
                NewEnd[1] = End.y;
                NewEnd[2] = 0;

                line.StartPoint = NewStart;
                line.EndPoint = NewEnd;
                line.Invalidate();
            }
            else if (Border1 as vdArc != null)
            {
                vdArc arc = Border1 as vdArc;

                // Arcs run anticlockwise, so a positive distance shrinks the radius whether or not
                // the arc crosses angle zero, the same side as for lines. Equal angles leave the
                // radius unchanged.
                if (arc.EndAngle > arc.StartAngle)
                {
                    arc.Radius -= distance;
                }
                else if (arc.EndAngle < arc.StartAngle)
                {
                    arc.Radius -= distance;
                }
                arc.Invalidate();
            }
            return true;
        }

        /// <summary>
        /// 偏移一个边界线,偏移的边界线为指定 的vdFigure，如果 DeleOld 为真 则偏移的为当前图元
        /// </summary>
        /// <param name="DeleOld">为偏移 旧图元 为 真，偏移新图元为 假</param>
        public static bool OffsetBoder(AxVDraw axvdpro, vdFigure Border1, double distance, bool DeleOld)
        {
            // Computes the same offset geometry as the overload above. With DeleOld true it moves
            // Border1 itself. With DeleOld false it adds a new entity to the active document and
            // leaves Border1 unchanged. The new entity is not handed back to the caller, and true
            // is returned in every case.
            if (Border1 as vdLine != null)
            {
                vdLine line = Border1 as vdLine;

                Point2D Start = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
                Point2D End = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);
                GeometryEngine2D.LineOffset(ref Start, ref End, distance, distance);

                double[] NewStart = new double[3];
                double[] NewEnd = new double[3];

                NewStart[0] = Start.x;
                NewStart[1] = Start.y;
                NewStart[2] = 0;

                NewEnd[0] = End.x;
                NewEnd[1] = End.y;
                NewEnd[2] = 0;

                if (DeleOld)
                {
                    line.StartPoint = NewStart;
                    line.EndPoint = NewEnd;
                    line.Invalidate();
                }
                else
                {
                    vdLine newLine = axvdpro.ActiveDocument.Entities.AddLine(NewStart, NewEnd);
                    newLine.Invalidate();
                }
            }
            else if (Border1 as vdArc != null)
            {
                vdArc arc = Border1 as vdArc;

                double Radius;

                // Unlike the overload above, equal angles fall into the else branch and shrink the
                // radius too.
                if (arc.EndAngle > arc.StartAngle)
                {
                    Radius = arc.Radius - distance;
                }
                else
                {
                    Radius = arc.Radius - distance;
                }

                if (DeleOld)
                {
                    arc.Radius = Radius;
                    arc.Invalidate();
                }
                else
                {
                    // The added arc keeps Border1's centre and both angles; only the radius
                    // differs.
                    vdArc newarc = axvdpro.ActiveDocument.Entities.AddArc(arc.CenterPoint, Radius, arc.StartAngle, arc.EndAngle);
                    newarc.Invalidate();
                }
            }
            return true;
        }

        /// <summary>
        /// 探查首选边界
        /// </summary>
        /// <param name="Border1">边界1</param>
        /// <param name="BeamWidth">搭边数值</param>
        /// <param name="BeamBorder">查询边界区域</param>
        public static vdFigure FindOptimalOtherBeamBorder(vdFigure Border1, double BeamWidth, ArrayList BeamBorder)
        {
            vdFigure Result = null;
            // A negative width is treated as its magnitude.
            BeamWidth = Math.Abs(BeamWidth);

            ArrayList Borders = new ArrayList();
            ArrayList Datas = new ArrayList();
            // outvalue holds the best score so far. Its starting value stands for no candidate, so
            // Result stays null when nothing qualifies.
            double outvalue = 1e+100;
            // 筛选区域
            if (BeamOperate.IsBeamBorderArc(Border1) || BeamOperate.IsBeamBorderLine(Border1))
            {
                vdLine border1AsLine = Border1 as vdLine;
                vdArc border1AsArc = Border1 as vdArc;
                // Only candidates of Border1's own type are kept: lines whose extended
                // intersection with Border1 is null, or arcs. Each must also show positive
                // separation and positive overlap in RelationOfParallels, where arcs off Border1's
                // centre get {0,0} and drop out. Border1 itself gives zero separation, so it can
                // never be its own partner.
                for (int i = 0; i < BeamBorder.Count; i++)
                {
                    //check type
                    vdLine border1TypedAsLine = BeamBorder[i] as vdLine;
                    vdArc border1TypedAsArc = BeamBorder[i] as vdArc;
                    if (border1AsLine != null && border1TypedAsLine != null && border1AsLine.IntersectWith(border1TypedAsLine, VdConstInters.VdIntExtendBoth) == null)
                    {
                        double[] relation = BeamOperate.RelationOfParallels(border1AsLine, border1TypedAsLine);
                        if (relation[0] > 0 && relation[1] > 0)
                        {
                            Borders.Add(border1TypedAsLine);
                            Datas.Add(relation);
                        }
                    }
                    // 线段和一个圆弧的关系
                    else if (border1AsArc != null && border1TypedAsArc != null)
                    {
                        double[] relation = BeamOperate.RelationOfParallels(border1AsArc, border1TypedAsArc);
                        if (relation[0] > 0 && relation[1] > 0)
                        {
                            Borders.Add(border1TypedAsArc);
                            Datas.Add(relation);
                        }
                    }
                }

                // 寻找最优配对
                for (int i = 0; i < Borders.Count; i++)
                {
                    vdLine border1TypedAsLine = Borders[i] as vdLine;
                    vdArc border1TypedAsArc = Borders[i] as vdArc;
                    if (BeamWidth != 0)
                    {
                        // 如果是 线
                        if (border1AsLine != null && border1TypedAsLine != null && border1TypedAsLine.Length != 0)
                        {
                            // The score is the length of a vector of two relative errors. v1 is
                            // how far the separation misses BeamWidth; v2 is the share of the
                            // candidate's length that does not overlap Border1. Example: BeamWidth
                            // 300, separation 250, candidate length 4000, overlap 3000 gives
                            // v1=0.167, v2=0.25, score 0.300. The strict < keeps the earlier
                            // candidate on a tie.
                            double v1 = Math.Abs(((double[])Datas[i])[0] - BeamWidth) / BeamWidth;
                            double v2 = Math.Abs(border1TypedAsLine.Length - ((double[])Datas[i])[1]) / border1TypedAsLine.Length;
                            double value = Math.Sqrt(v1 * v1 + v2 * v2);
                            if (value < outvalue)
                            {
                                outvalue = value;
                                Result = border1TypedAsLine;
                            }
                        }
                        else if (border1AsArc != null && border1TypedAsArc != null
                            && border1AsArc.EndAngle != border1AsArc.StartAngle)
                        {
                            // For arcs, v2 is measured against Border1's own angular span, not the
                            // candidate's.
                            double Angle = Math.Abs(border1AsArc.EndAngle - border1AsArc.StartAngle);
                            double v1 = Math.Abs(((double[])Datas[i])[0] - BeamWidth) / BeamWidth;
                            double v2 = Math.Abs(Angle - ((double[])Datas[i])[1]) / Angle;
                            double value = Math.Sqrt(v1 * v1 + v2 * v2);
                            if (value < outvalue)
                            {
                                outvalue= value;
                                Result = border1TypedAsArc;
                            }
                        }
                    }
                    else
                    {
                        if (border1AsLine != null && border1TypedAsLine != null && border1TypedAsLine.Length != 0)
                        {
                            // With BeamWidth 0 there is no target width to divide by, so v1 is the
                            // raw separation in drawing units rather than a ratio.
                            double v1 = Math.Abs(((double[])Datas[i])[0]);
                            double v2 = Math.Abs(border1TypedAsLine.Length - ((double[])Datas[i])[1]) / border1TypedAsLine.Length;
                            double value = Math.Sqrt(v1 * v1 + v2 * v2);
                            if (value < outvalue)
                            {
                                outvalue = value;
                                Result = border1TypedAsLine;
                            }
                        }
                        else if (border1AsArc != null && border1TypedAsArc != null && border1AsArc.EndAngle != border1AsArc.StartAngle)
                        {
                            double Angle = Math.Abs(border1AsArc.EndAngle - border1AsArc.StartAngle);
                            double v1 = Math.Abs(((double[])Datas[i])[0]);
                            double v2 = Math.Abs(Angle - ((double[])Datas[i])[1]) / Angle;
                            double value = Math.Sqrt(v1 * v1 + v2 * v2);
                            if (value < outvalue)
                            {
                                outvalue = value;
                                Result = border1TypedAsArc;
                            }
                        }
                    }
                }
            }
            return Result;
        }

        public static vdFigure FindOptimalOtherBeamBorder(vdFigure Border1, ArrayList BeamWidths, ArrayList BeamBorder)
        {
            // 尝试次选择

            vdFigure Result = null;
            int i = 0;
            // The loop's iteration clause does the work: it searches with BeamWidths[i] and
            // advances i. The condition stops at the first non-null result, so widths are tried in
            // list order. An empty list returns null.
            for (; Result == null && i < BeamWidths.Count; Result = BeamOperate.FindOptimalOtherBeamBorder(Border1, (double)BeamWidths[i], BeamBorder), i++) ;
            return Result;
        }

        public static vdFigure FindOptimalOtherBeamBorder(vdFigure Border1, ArrayList BeamBorder)
        {
            vdFigure Result = null;
            return Result;
        }

        /// <summary>
        /// 计算两个Border的关系
        /// </summary>
        public static double[] RelationOfParallels(vdFigure Border1, vdFigure Border2)
        {
            // Result[0] is the separation and Result[1] the overlap. Both stay 0 unless the pair
            // is two lines whose extended intersection is null, or two arcs with exactly equal
            // centre x and y.
            double[] Result = new double[2];
            // 结果值初始化
            Result[0] = 0;
            Result[1] = 0;

            vdLine border1AsLine = Border1 as vdLine;
            vdArc border1AsArc = Border1 as vdArc;

            vdLine border2AsLine = Border2 as vdLine;
            vdArc border2AsArc = Border2 as vdArc;

            if (border1AsLine != null && border2AsLine != null && border1AsLine.IntersectWith(border2AsLine, VdConstInters.VdIntExtendBoth) == null)
            {
                // A copy of Border1 turned a quarter turn about its own midpoint gives a
                // perpendicular through that midpoint; Border1 itself is not moved.
                vdLine tmpLine = (vdLine)border1AsLine.Copy();
                object MidPointOfLine2 = MidPoint(tmpLine.StartPoint, tmpLine.EndPoint);

                // 1.5707963267948966 PI/2
                tmpLine.Rotate(MidPointOfLine2, Math.PI / 2);

                // Target1 is Border1's midpoint and Target2 is the perpendicular's crossing with
                // Border2's extended line, so the distance between them is the gap between the two
                // lines.
                object Target1 = border1AsLine.IntersectWith(tmpLine, VdConstInters.VdIntExtendBoth);
                object Target2 = border2AsLine.IntersectWith(tmpLine, VdConstInters.VdIntExtendBoth);

                // 获取距离
                double tmpWidth = Distance(Target1, Target2);
                // 距离记录
                Result[0] = tmpWidth;

                object middle2 = BeamOperate.MidPoint(border2AsLine.StartPoint, border2AsLine.EndPoint);
                // This is how far Border2's midpoint lies from that crossing, which is the
                // unsigned shift between the two midpoints along the lines.
                double offsetdistance = BeamOperate.Distance(middle2, Target2);
                //线的centor偏离的距离
                Result[1] = Math.Min(border1AsLine.Length / 2 - offsetdistance, border2AsLine.Length / 2)
                    + Math.Min(border1AsLine.Length / 2 + offsetdistance, border2AsLine.Length / 2);
            }
            else if (border1AsArc != null && border2AsArc != null && ((double[])border1AsArc.CenterPoint)[0] == ((double[])border2AsArc.CenterPoint)[0] && ((double[])border1AsArc.CenterPoint)[1] == ((double[])border2AsArc.CenterPoint)[1])
            {
                // For concentric arcs the separation is the radius difference. The overlap uses
                // the same interval formula on angles, with each mid-angle averaged from start and
                // end. Example: spans 1.0 and 0.6 with mid-angles 0.2 apart give
                // min(0.3,0.3)+min(0.7,0.3)=0.6.
                Result[0] = Math.Abs(border1AsArc.Radius - border2AsArc.Radius);
                double middleAngle1 = (border1AsArc.StartAngle + border1AsArc.EndAngle) / 2;
                double middleAngle2 = (border2AsArc.StartAngle + border2AsArc.EndAngle) / 2;
                double Angle1 = Math.Abs(border1AsArc.EndAngle - border1AsArc.StartAngle);
                double Angle2 = Math.Abs(border2AsArc.EndAngle - border2AsArc.StartAngle);
                double offsetAngle = Math.Abs(middleAngle2 - middleAngle1);
                //弧的centor偏离的角度
                Result[1] = Math.Min(Angle1 / 2 - offsetAngle, Angle2 / 2)
                    + Math.Min(Angle1 / 2 + offsetAngle, Angle2 / 2);
            }
            return Result;
        }
        /// <summary>
        /// 更加单轴线，梁边宽，偏心距，自动绘制梁的两条边并返回
        /// </summary>
        /// <param name="axvdpro">axvdpro</param>
        /// <param name="Axis">轴线</param>
        /// <param name="BeamWidth">梁宽</param>
        /// <param name="Eccent">偏心距</param>
        /// <param name="listLine">存储两边的数组</param>
        public static bool DrawBeamBySingleAxis(AxVDraw axvdpro, vdFigure Axis, double BeamWidth, double Eccent, ref System.Collections.ArrayList listLine)
        {
            // Adds both edges to the active document and appends them to listLine, first edge
            // first; the axis itself is not changed. listLine must already exist. True is returned
            // even when Axis is neither line nor arc and nothing is drawn.
            if (Axis as vdLine != null)
            {
                vdLine line = Axis as vdLine;

                Point2D Start = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
                Point2D End = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);
                // The first edge lies BeamWidth/2+Eccent from the axis, on the side LineOffset
                // takes for a positive distance.
                GeometryEngine2D.LineOffset(ref Start, ref End, BeamWidth / 2 + Eccent, BeamWidth / 2 + Eccent);

                double[] NewStart = new double[3];
                double[] NewEnd = new double[3];

                NewStart[0] = Start.x;
                NewStart[1] = Start.y;
                NewStart[2] = 0;

                NewEnd[0] = End.x;
                NewEnd[1] = End.y;
                NewEnd[2] = 0;

                vdLine Line = axvdpro.ActiveDocument.Entities.AddLine(NewStart, NewEnd);

                Line.Invalidate();

                listLine.Add(Line);
                // Offsets the already shifted Start and End again, so the second edge lies one
                // full BeamWidth from the first, at Eccent-BeamWidth/2 from the axis. Example:
                // width 300 and eccentricity 50 put the edges at 200 and -100.
                GeometryEngine2D.LineOffset(ref Start, ref End, -BeamWidth, -BeamWidth);

                NewStart[0] = Start.x;
                NewStart[1] = Start.y;
                NewStart[2] = 0;

                NewEnd[0] = End.x;
                NewEnd[1] = End.y;
                NewEnd[2] = 0;

                Line = axvdpro.ActiveDocument.Entities.AddLine(NewStart, NewEnd);
                Line.Invalidate();
                listLine.Add(Line);
            }
            else if (Axis as vdArc != null)
            {
                vdArc arc = Axis as vdArc;

               // For arcs the eccentricity shifts both radii outward by the same amount. Both
               // arcs are added to listLine.
               vdArc arc1= axvdpro.ActiveDocument.Entities.AddArc(arc.CenterPoint, arc.Radius - BeamWidth/2+Eccent, arc.StartAngle, arc.EndAngle);
               arc1.Invalidate();
               vdArc arc2 = axvdpro.ActiveDocument.Entities.AddArc(arc.CenterPoint, arc.Radius + BeamWidth/2+Eccent, arc.StartAngle, arc.EndAngle);
               arc2.Invalidate();
               listLine.Add(arc1);
               listLine.Add(arc2);
            }
            return true;
        }
        /// <summary>
        /// 判断vdFigure是否为Arc或Line
        /// </summary>
        public static bool IsBeamBorder(vdFigure figure)
        {
            // True only for a line or an arc on the beam layer.
            if (BeamOperate.IsBeamBorderLine(figure) || BeamOperate.IsBeamBorderArc(figure))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断是否为梁边
        /// 通过检查图层为“梁”而且Entity类型为vdLine
        /// </summary>
        /// <param name="figure">检查对象</param>
        /// <returns>基于检查结果返回布尔值</returns>
        public static bool IsBeamBorderLine(vdFigure figure)
        {
            // The layer name is compared exactly, so any variant spelling of it fails.
            if (figure as vdLine != null && figure.LayerName == "梁")
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// 判断是否为梁边
        /// 通过检查图层为“梁”而且Entity类型为vdArc
        /// </summary>
        /// <param name="figure">检查对象</param>
        /// <returns>基于检查结果返回布尔值</returns>
        public static bool IsBeamBorderArc(vdFigure figure)
        {
            if (figure as vdArc != null && figure.LayerName == "梁")
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// 比较 两个图元是否在同一个位置,不考虑颜色与线性
        /// </summary>
        public static bool IsFigureEquals(vdFigure fig1, vdFigure fig2)
        {
            // Only x and y are compared, with exact equality, so z, colour and linetype are
            // ignored. Lines match in either direction. Arcs need equal centre, radius and both
            // angles. A line and an arc never match.
            vdLine line1 = fig1 as vdLine;
            vdArc arc1 = fig1 as vdArc;

            vdLine line2 = fig2 as vdLine;
            vdArc arc2 = fig2 as vdArc;

            if (line1 != null && line2 != null && ((double[])line1.StartPoint)[0] == ((double[])line2.StartPoint)[0] && ((double[])line1.StartPoint)[1] == ((double[])line2.StartPoint)[1]
                && ((double[])line1.EndPoint)[0] == ((double[])line2.EndPoint)[0] && ((double[])line1.EndPoint)[1] == ((double[])line2.EndPoint)[1])
            {
                return true;
            }
            if (line1 != null && line2 != null && ((double[])line1.StartPoint)[0] == ((double[])line2.EndPoint)[0] && ((double[])line1.StartPoint)[1] == ((double[])line2.EndPoint)[1]
                && ((double[])line1.EndPoint)[0] == ((double[])line2.StartPoint)[0] && ((double[])line1.EndPoint)[1] == ((double[])line2.StartPoint)[1])
            {
                return true;
            }
            if (arc1 != null && arc2 != null && ((double[])arc1.CenterPoint)[0] == ((double[])arc2.CenterPoint)[0] && ((double[])arc1.CenterPoint)[1] == ((double[])arc2.CenterPoint)[1]
                && arc1.Radius == arc2.Radius && arc1.StartAngle == arc2.StartAngle && arc1.EndAngle == arc2.EndAngle)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 计算 两点距离
        /// </summary>
        /// <param name="Point1">点1</param>
        /// <param name="Point2">点2</param>
        public static double Distance(object Point1, object Point2)
        {
            // -1 is the result when the two points differ in length or have a length other than 2
            // or 3, e.g. a 2-element array against a 3-element one.
            double Result = -1;

            // A missing point, such as an absent intersection, yields 0 rather than -1.
            // RelationOfParallels then sees zero separation and the pair is rejected.
            if (Point1 == null || Point2 == null)
            {
                return 0;
            }

            double[] FPoint = Point1 as double[];

            if (FPoint == null)
            {
                // A two-dimensional array is flattened in row-major order into a three-element
                // buffer. Converted points therefore always take the 3D branch, with unfilled
                // coordinates left at 0.
                FPoint = new double[3];

                double[,] TmpMax = Point1 as double[,];
                int i = 0;
                foreach (double d in TmpMax)
                {
                    FPoint[i] = d;
                    i++;
                    if (i > 3)
                    {
                        break;
                    }
                }
            }

            double[] SPoint = Point2 as double[];

            if (SPoint == null)
            {
                SPoint = new double[3];
                double[,] TmpMax = Point2 as double[,];
                int i = 0;
                foreach (double d in TmpMax)
                {
                    SPoint[i] = d;
                    i++;
                    if (i > 3)
                    {
                        break;
                    }
                }
            }


            if (FPoint.Length == 2 && SPoint.Length == 2)
            {
                Result = Math.Sqrt((SPoint[0] - FPoint[0]) * (SPoint[0] - FPoint[0]) + (SPoint[1] - FPoint[1]) * (SPoint[1] - FPoint[1]));
            }
            else if (FPoint.Length == 3 && SPoint.Length == 3)
            {
                Result = Math.Sqrt((SPoint[0] - FPoint[0]) * (SPoint[0] - FPoint[0]) + (SPoint[1] - FPoint[1]) * (SPoint[1] - FPoint[1]) + (SPoint[2] - FPoint[2]) * (SPoint[2] - FPoint[2]));

            }
            return Result;
        }
        /// <summary>
        /// 计算中点的坐标
        /// </summary>
        public static double[] MidPoint(object Point1, object Point2)
        {
           // The result always has three elements. z is 0 for 2D inputs, and all three are 0 when
           // the lengths differ or are not 2 or 3.
           double [] MidPoint=new double[3];

            double[] FPoint = Point1 as double[];

            if (FPoint == null)
            {
                // Two-dimensional input is flattened the same way as in Distance.
                FPoint = new double[3];

                double[,] TmpMax = Point1 as double[,];
                int i = 0;
                foreach (double d in TmpMax)
                {
                    FPoint[i] = d;
                    i++;
                    if (i > 3)
                    {
                        break;
                    }
                }
            }

            double[] SPoint = Point2 as double[];

            if (SPoint == null)
            {
                SPoint = new double[3];
                double[,] TmpMax = Point2 as double[,];
                int i = 0;
                foreach (double d in TmpMax)
                {
                    SPoint[i] = d;
                    i++;
                    if (i > 3)
                    {
                        break;
                    }
                }
            }

            if (FPoint.Length == 2 && SPoint.Length == 2)
            {
                MidPoint[0] = (SPoint[0] + FPoint[0]) / 2;
                MidPoint[1] = (SPoint[1] + FPoint[1]) / 2;
                MidPoint[2] = 0;
            }
            else if (FPoint.Length == 3 && SPoint.Length == 3)
            {
                MidPoint[0] = (SPoint[0] + FPoint[0]) / 2;
                MidPoint[1] = (SPoint[1] + FPoint[1]) / 2;
                MidPoint[2] = (SPoint[2] + FPoint[2]) / 2;
            }
             
            return MidPoint;
        }

    }
}
