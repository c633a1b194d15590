/*
 * Changes the width of picked beams. It gathers every non-deleted beam border line and arc,
 * derives the existing beam widths from them, and asks once for the new width. It then loops over
 * picks. For each picked border, BeamOperate finds the opposite border and the current width. If
 * that width differs from the new one by more than the drawing precision, both borders are offset
 * by half the difference and the inherited beam, wall and column trimming runs. The Offset
 * overloads dispatch on line or arc and pick the direction from a point on the opposite border.
 */
using System;
using VDrawI5;
using BELSAZO.CAD.Command;
using System.Collections;
using BELSAZO.DrawLib;
using System.Windows.Forms;

namespace BELSAZO.CAD.Command
{
    class CmdBeamModifyWidth : AbstractBeamColumnWallCross
    {
        public CmdBeamModifyWidth()
        {
            this.strID = "GBLK";
        }

        /// <summary>
        /// Current width between the picked border and its partner, taken from the first element
        /// returned by RelationOfParallels.
        /// </summary>
        double OldeBeamWidth;
        double NewBeamWidth;
        /// <summary>
        /// Set to 10 to the power of minus Luprec; for example, Luprec 4 gives 0.0001, and width
        /// changes no larger than that are ignored.
        /// </summary>
        double tolerance;
        bool IsDefaultWidth = true;
        /// <summary>
        /// Passes the typed width through ApplyScale. It is called once, right after GetReal, so
        /// every comparison and offset uses the scaled value.
        /// </summary>
        private void InitialScale()
        {
            NewBeamWidth = ApplyScale(NewBeamWidth);
        }

        /// <summary>
        /// 命令入口函数
        /// </summary>
        public override bool Execute()
        {
            ////////////////////////////////////////////////////////////////////////////
            vdSelection dwgSelSet = axvdpro.ActiveDocument.Selections.FindName("A Beam");
            vdFigure PickedBeam = null;
            vdFigure OtherBeamBorder = null;
            object PickPointEnts = null;
            tolerance = Math.Pow(10, -axvdpro.ActiveDocument.Luprec);
            ArrayList OptimalBeam = new ArrayList();        //梁边界线
            // Deleted entities are skipped so they never serve as width samples or partner
            // borders.
            for (int i = 0; i < axvdpro.ActiveDocument.Entities.Count; i++)
            {
                vdFigure TmpBeam = axvdpro.ActiveDocument.Entities[i];
                if (IsBeamBorderLine(TmpBeam) || IsBeamBorderArc(TmpBeam))
                {
                    if (!TmpBeam.Deleted)
                        OptimalBeam.Add(TmpBeam);
                }
            }
            ArrayList AllBeamWidth = new ArrayList();
            // The width list is computed once before picking and is not refreshed after borders
            // are moved.
            AllBeamWidth = BeamOperate.SearchBeamWidth(OptimalBeam);
            ////////////////////////////////////////////////////////////////////////////
            //获取新的梁宽度
            axvdpro.Prompt("Input New Beam Width:");
            // If GetReal returns false the command ends with false, and no border is changed.
            if (!axvdpro.Utility.GetReal(ref NewBeamWidth)) return false;
            if (AfterWaitInput()) return false;     //-----在每个命令发生wait用户输入后要加入
            InitialScale();                         //初始化比例因子
            ////////////////////////////////////////////////////////////////////////////
            //梁调整
            do
            {
                //以前没有晚上的的结构，在退出循环的前提下，总是保存上一个循环的赋值对象（即所以操作对象），ulong结构永远是一个索引
                PickPointEnts = null;       //--(2007-1-26)
                // Both values are reset each pass so the loop condition reflects only this pick;
                // when GetEntity leaves PickPointEnts null, picking stops.
                PickedBeam = null;
                Msg.msgPromptChange.OnPromptChange(stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));
                PickedBeam = axvdpro.Utility.GetEntity(ref PickPointEnts);
                if (AfterWaitInput()) return false;     //获取外界条件是否发生改变--(2007-1-26)
                // An empty pick or a non-beam entity changes nothing, and the loop asks again as
                // long as PickPointEnts is non-null.
                if (PickedBeam != null && (IsBeamBorderArc(PickedBeam) || IsBeamBorderLine(PickedBeam)))
                {
                    if (IsDefaultWidth)
                    {
                        OtherBeamBorder = BeamOperate.FindOptimalOtherBeamBorder(PickedBeam, AllBeamWidth, OptimalBeam);
                        if (OtherBeamBorder != null)
                        {
                            double[] BeamAxialInformation = BeamOperate.RelationOfParallels(PickedBeam, OtherBeamBorder);
                            OldeBeamWidth = BeamAxialInformation[0];
                            if (Math.Abs(OldeBeamWidth - NewBeamWidth) > tolerance)
                            {
                                // Example: an old width of 300 and a new width of 200 give dis =
                                // 50, so each border is offset by 50 and the gap changes by 100 in
                                // total.
                                double dis = (OldeBeamWidth - NewBeamWidth) / 2;
                                // Each side point is copied from the first grip before either
                                // border moves, so the second offset still aims at the picked
                                // border's original position.
                                double[] SidePoint1 = new double[3] { ((double[,])(PickedBeam.Grips))[0, 0], ((double[,])(PickedBeam.Grips))[0, 1], ((double[,])(PickedBeam.Grips))[0, 2] };
                                double[] SidePoint2 = new double[3] { ((double[,])(OtherBeamBorder.Grips))[0, 0], ((double[,])(OtherBeamBorder.Grips))[0, 1], ((double[,])(OtherBeamBorder.Grips))[0, 2] };
                                Offset(ref PickedBeam, dis, SidePoint2);                //关于SidePoint2偏移
                                Offset(ref OtherBeamBorder, dis, SidePoint1);           //关于SidePoint1偏移
                                PickedBeam.Invalidate();
                                OtherBeamBorder.Invalidate();
                                // The full border list is registered for trimming on every changed
                                // pick, and nothing here clears the registration.
                                ExcuteBeamWallColumnCross(OptimalBeam);                  //梁墙柱修剪
                            }
                        }
                    }
                }
            } while (PickPointEnts != null);
            return true;
        }
             
        /// <summary>
        /// Offsets a line or arc towards the given side point.
        /// </summary>
        /// <param name="f">Line or arc to offset</param>
        /// <param name="dis">distance.</param>
        /// <param name="SidePoint">point on the side to offset towards</param>
        /// <returns> if success</returns>
        private bool Offset(ref VDrawI5.vdFigure f, double dis, double[] SidePoint)
        {
            // Dispatches to the line or arc overload and writes the result back through ref. Any
            // other figure type returns false and is left unchanged.
            if (f is VDrawI5.vdLine)
            {
                VDrawI5.vdLine p = f as VDrawI5.vdLine;
                bool temp = Offset(ref p, dis, SidePoint);
                f = p as vdFigure;
                return temp;
            }
            else if (f is vdArc)
            {
                vdArc p = f as vdArc;
                bool temp = Offset(ref p, dis, SidePoint);
                f = p as vdFigure;
                return temp;
            }
            return false;
        }
        //沿着线垂直方向偏移（指向线另一侧）
        private bool Offset(ref VDrawI5.vdLine line, double dis)
        {
            // Both endpoints are shifted by the same distance perpendicular to the line via
            // MovePointByLineV, written back into the point arrays and reassigned before Update.
            double[] pos1 = (double[])line.StartPoint;
            double[] pos2 = (double[])line.EndPoint;

            BELSAZO.Common.Geometry2D.Point2D StartPoint = new BELSAZO.Common.Geometry2D.Point2D(pos1[0], pos1[1]);
            BELSAZO.Common.Geometry2D.Point2D EndPoint = new BELSAZO.Common.Geometry2D.Point2D(pos2[0], pos2[1]);
            BELSAZO.Common.Geometry2D.Point2D OffsetStartPoint = BELSAZO.Common.Geometry2D.GeometryEngine2D.MovePointByLineV(StartPoint, StartPoint, EndPoint, dis);
            BELSAZO.Common.Geometry2D.Point2D OffsetEndPoint = BELSAZO.Common.Geometry2D.GeometryEngine2D.MovePointByLineV(EndPoint, StartPoint, EndPoint, dis);
            pos1[0] = OffsetStartPoint.x;
            pos1[1] = OffsetStartPoint.y;
            pos2[0] = OffsetEndPoint.x;
            pos2[1] = OffsetEndPoint.y;
            line.StartPoint = (double[])pos1;
            line.EndPoint = (double[])pos2;
            line.Update();
            return true;

        }
        //沿着线垂直方向偏移（指向SidePoint一侧）
        private bool Offset(ref VDrawI5.vdLine line, double dis, double[] SidePoint)
        {
            BELSAZO.Common.Geometry2D.Point2D StartPoint = new BELSAZO.Common.Geometry2D.Point2D(((double[])(line.StartPoint))[0], ((double[])(line.StartPoint))[1]);
            BELSAZO.Common.Geometry2D.Point2D EndPoint = new BELSAZO.Common.Geometry2D.Point2D(((double[])(line.EndPoint))[0], ((double[])(line.EndPoint))[1]);
            // v1 is the line direction turned left 90 degrees, and v2 points from the start point
            // to the side point. The sign of their dot product tells which side of the line the
            // side point is on.
            BELSAZO.Common.Geometry2D.Vector2D v1 = new BELSAZO.Common.Geometry2D.Vector2D(StartPoint, EndPoint).RotateL90;
            BELSAZO.Common.Geometry2D.Vector2D v2 = new BELSAZO.Common.Geometry2D.Vector2D(StartPoint, new BELSAZO.Common.Geometry2D.Point2D(SidePoint[0], SidePoint[1]));
            double dot = v1 * v2;
            // Only a negative dot product flips the distance, so a side point lying exactly on the
            // line keeps the original sign.
            if (dot < 0) dis = -dis;
            return Offset(ref line, dis);
        }
        //弧线垂直方向偏移（指向弧线另一侧）
        private bool Offset(ref vdArc arc, double dis)
        {
            // Radius shrinks by dis and is clamped at zero; for example, radius 100 with dis 30
            // gives 70, and with dis 120 gives 0.
            double NewRadius = arc.Radius - dis;
            if (NewRadius <= 0) NewRadius = 0;
            arc.Radius = NewRadius;
            arc.Update();
            return true;

        }
        //弧线垂直方向偏移（指向SidePoint一侧）
        private bool Offset(ref vdArc arc, double dis, double[] SidePoint)
        {
            double[] Center = (double[])arc.CenterPoint;
            // Distance from the arc centre to the side point in the XY plane only.
            double LineDis = Math.Sqrt((SidePoint[0] - Center[0]) * (SidePoint[0] - Center[0]) + (SidePoint[1] - Center[1]) * (SidePoint[1] - Center[1]));
            // A side point outside the circle flips the sign so the radius grows. Example: radius
            // 100, side point 150 from the centre and dis 50 give radius 150, moving the arc
            // toward that point.
            if (LineDis > arc.Radius) dis = -dis;
            return Offset(ref arc, dis);
        }

        /// <summary>
        /// Only the width prompt is mapped, and it sets nStep to 0; any other prompt returns an
        /// empty string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {

            string TmpString = string.Empty;
            switch (strPrompt)
            {
                case "Input New Beam Width:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.Beam.Input New BeamWidth}");
                    nStep = 0;
                    break;
            }
            return TmpString;
        }

        public override void InputDispose(string strIn)
        {
            // Every typed input, at any stage of the command, must pass the "Double" check;
            // anything else shows the invalid-input message and is dropped without being posted.
            string check0 = @"Double";
            int check = this.CheckRegEx(strIn, check0);
            if (check < 1)
            {
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                return;
            }
            axvdpro.PostCommandString(strIn);
        }
    }
}
