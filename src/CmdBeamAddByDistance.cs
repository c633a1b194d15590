/*
 * Adds a beam whose axis is placed by offset from a picked reference line or arc. Execute runs
 * three picks in order: the reference entity gives a direction angle and a point on it, the first
 * pick is projected onto the reference and moved dDistance toward the pick to form the start, and
 * the end pick is projected onto a line through the start parallel to the reference. Width and
 * eccentricity come from the non-modal settings dialog and are scaled. The axis is then handed to
 * BeamOperate.DrawBeamBySingleAxis, and the figures it collects go through
 * ExcuteBeamWallColumnCross. PreExecute hooks the dialog's abort event, and Initialize unhooks it
 * and hides the dialog.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Gui.beam;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
    internal class CmdBeamAddByDistance : AbstractBeamColumnWallCross
    {
        ////////////////////////////////////////////////////////////////////
        //
        //        CmdBeamAddByDistance
        //
        private double BeamWidth;
        /// <summary>
        /// Eccent and BeamWidth are overwritten from the dialog on each Execute and only then
        /// scaled, so the scale is not applied twice to the same value.
        /// </summary>
        private double Eccent;
        private bool IsMainBeam;
        private bool IsRealLine;

        /// <summary>
        /// Created once per command object and shown non-modally, so width and eccentricity can be
        /// changed while picking; Execute reads them only after the end point is picked.
        /// </summary>
        private BeamByAxisDlg addbeambyaxis;

        // 控制参数
        private double dDistance;
        /// <summary>
        /// True only between the two assignments around the distance prompt in InputDispose; it
        /// picks which invalid-input message is written.
        /// </summary>
        bool bInputDis;

        /// <summary>
        /// Validator handed to WaitKeyInput for the distance option; it wraps GetDistance.
        /// </summary>
        private AbstractDrawCmd.Condition conditionDistance = null;
        public CmdBeamAddByDistance()
        {
            this.strID = "JLJL";
            conditionDistance =  new Condition(GetDistance);
            // 初始化
            addbeambyaxis = new BeamByAxisDlg(stringParserService);
            // An owned form stays above the workbench window and is minimized with it.
            addbeambyaxis.Owner = WorkbenchSingleton.Workbench as Form;
        }

        void addbeambyaxis_eventAbort(object sender, EventArgs e)
        {
            // Cancels the pending command action when the dialog reports an abort.
            axvdpro.CommandAction.Cancel();
        }

        private void InitialScale()
        {
            // Converts the dialog's raw values to drawing units; called once per Execute, right
            // after they are read.
            BeamWidth = ApplyScale(BeamWidth);
            Eccent = ApplyScale(Eccent);
        }

        // 距离
        private bool GetDistance(string strIn)
        {
            try
            {
                // int.Parse accepts whole numbers only, so "2.5" or an empty entry fails and
                // returns false, leaving dDistance unchanged; 300 is stored as ApplyScale(300).
                // Nothing in this class resets dDistance, so the last distance stays the default
                // for the next run.
                dDistance = ApplyScale(int.Parse(strIn));

                return true;
            }
            catch
            {
                return false;
            }
        }

        //
        public override bool Execute()
        {
            vdFigure vdFig = null;
            object obj = null;

            double[] ptStart = null;
            double[] ptEnd = null;

            // Reference direction in degrees; GetStartPoint and GetEndPoint convert it with
            // PI/180.
            double dAngle = 0.0;

            // 设置知识库参数
            addbeambyaxis.InitializeLanguage("BeamByLine");

            // 显示设置窗口
            addbeambyaxis.Show();

            // 梁轴线
            #region 获得梁轴线
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // obj is read afterwards as the picked point; the arc branch uses it to find where on
            // the arc the user clicked.
            vdFig = axvdpro.Utility.GetEntity(ref obj);
            if (AfterWaitInput()) return false;
            if (null == vdFig)
            {
                return false;
            }

            Point2D ptLineStart, ptLineEnd;
            // Only lines and arcs can serve as reference; any other entity ends Execute with true
            // and nothing drawn.
            if (vdFig is vdLine)
            {
                vdLine vdl = (vdFigure)vdFig as vdLine;
                ptLineStart = new Point2D(((double[])vdl.StartPoint)[0], ((double[])vdl.StartPoint)[1]);
                ptLineEnd = new Point2D(((double[])vdl.EndPoint)[0], ((double[])vdl.EndPoint)[1]);

                // For a line the reference runs from start to end, and ptLineEnd is the point on
                // the reference used by GetStartPoint.
                dAngle = GeometryEngine2D.Degree(ptLineStart, ptLineEnd);
            }
            else if (vdFig is vdArc)
            {
                vdArc vda = (vdArc)vdFig as vdArc;

                ptLineStart = new Point2D(((double[])vda.CenterPoint)[0], ((double[])vda.CenterPoint)[1]);
                ptLineEnd = new Point2D(((double[])obj)[0], ((double[])obj)[1]);

                // For an arc the reference is the tangent at the clicked position: dTemp is the
                // angle from the centre to the pick, the tangent is 90 degrees more, and a result
                // over 360 is brought back by 360.
                double dTemp = GeometryEngine2D.Degree(ptLineStart, ptLineEnd);
                dAngle = dTemp + 90;

                if (dAngle > 360)
                    dAngle -= 360;

                // ptLineEnd is then moved onto the arc at that angle. Example: centre (0,0),
                // radius 10 and pick (3,4) give dTemp ≈ 53.13, dAngle ≈ 143.13 and ptLineEnd
                // (6,8).
                ptLineEnd.x = ptLineStart.x + vda.Radius * Math.Cos(dTemp * Math.PI / 180.0);
                ptLineEnd.y = ptLineStart.y + vda.Radius * Math.Sin(dTemp * Math.PI / 180.0);
            }
            else
                return true;

            #endregion
            // 梁线的起始点终点
            #region 起始点

            ++nStep;
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // During this step, typing d is handled by InputDispose and lets the user change
            // dDistance; GetStartPoint uses whatever value it holds when the point arrives.
            obj = axvdpro.Utility.GetPoint();
            if (AfterWaitInput()) return false;
            if (null == obj)
            {
                return false;
            }

            GetStartPoint(obj, out ptStart, ptLineEnd, dAngle);


            #endregion
            #region 终点

            nStep++;
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // GetLine rubber-bands from ptStart. The returned point is projected by GetEndPoint,
            // so the end lies on the line through the start parallel to the reference.
            obj = axvdpro.Utility.GetLine(ptStart);
            if (AfterWaitInput()) return false;
            if (null == obj)
            {
                return false;
            }

            GetEndPoint(obj, out ptEnd, ptStart, dAngle);

            #endregion
            // 梁宽度、心偏距
            BeamWidth = addbeambyaxis.BeamWidth;
            // The dialog values are read only now, after both picks, so edits made while picking
            // take effect.
            Eccent = addbeambyaxis.Eccent;
            IsMainBeam = addbeambyaxis.IsMainBeam;

            IsRealLine = addbeambyaxis.IsRealLine;

            // 缩放
            InitialScale();

            // The beam axis layer is initialised and the beam layer made active before any beam
            // figure is created.
            Settings.Instance.InitializeLayer(LayerEnum.BeamAxisModelSpace, DrawArea);
            DrawArea.SetActiveLayer2("梁");

            // A temporary line carries the two computed points as the single axis for the drawing
            // routine.
            vdLine vdRefLine = axvdpro.CreateInstance(VdConstObjectType.vdObjectLine) as vdLine;
            vdRefLine.StartPoint = ptStart;
            vdRefLine.EndPoint = ptEnd;

            // 绘制

            ArrayList arrlstFiguresToAdd = new ArrayList();
            // The figures produced here are collected in arrlstFiguresToAdd, which
            // ExcuteBeamWallColumnCross then processes, so the two calls must stay in this order.
            BeamOperate.DrawBeamBySingleAxis(axvdpro, vdRefLine,
                                                    BeamWidth, Eccent,
                                                    ref arrlstFiguresToAdd);

            ExcuteBeamWallColumnCross(arrlstFiguresToAdd);
            return true;
        }

        // 获得起始点
        private void GetStartPoint(Object obj, out double[] ptStart,
                                    Point2D ptLine, double dAngle)
        {
            // ptStart 是参考线上与参考线垂直的线与输入点的垂线的交点
            // ptLine 是参考线上一点

            // ptLine, ptReference  参考线，垂线过ptLine,垂线与参考线垂直
            Point2D ptReference;
            // ptLine and ptReference are one unit apart along dAngle and so define the reference
            // line.
            ptReference.x = ptLine.x + Math.Cos(dAngle * Math.PI / 180.0);
            ptReference.y = ptLine.y + Math.Sin(dAngle * Math.PI / 180.0);

            // ptIn ；垂线过ptIn,垂线与参考线平行
            Point2D ptIn = new Point2D(((double[])obj)[0], ((double[])obj)[1]);

            // ptOut
            Point2D ptRef;
            // ptRef is one unit from the pick at dAngle + 90 degrees, so the second line is the
            // perpendicular through the pick, and the crossing ptTemp is the pick's foot on the
            // reference.
            ptRef.x = ((double[])obj)[0] + Math.Cos(dAngle * Math.PI / 180.0 + Math.PI / 2.0);
            ptRef.y = ((double[])obj)[1] + Math.Sin(dAngle * Math.PI / 180.0 + Math.PI / 2.0);

            //交点为ptTemp
            Point2D ptTemp = Point2D.ZERO;
            GeometryEngine2D.CrossLineLine(new Line2D(ptLine, ptReference),
                                     new Line2D(ptIn, ptRef),
                                     ref ptTemp);


            // 起点 = 交点 + 增量
            double dAngle2 = GeometryEngine2D.Degree(ptTemp, ptIn) * Math.PI / 180.0;
            // The start moves dDistance from the foot toward the pick. Example: dAngle 0, ptLine
            // (0,0), pick (5,3) and dDistance 2 give ptTemp (5,0), dAngle2 of 90 degrees and start
            // (5,2,0); with dDistance 0 the start is the foot itself.
            ptStart = new double[3];
            ptStart[0] = ptTemp.x + dDistance * Math.Cos(dAngle2);
            ptStart[1] = ptTemp.y + dDistance * Math.Sin(dAngle2);
            ptStart[2] = 0.0;
        }

        // 获得终点
        private void GetEndPoint(Object obj, out double[] ptEnd,
                                    double[] ptStart, double dAngle)
        {
            // ptStart 是参考线上与参考线垂直的线与输入点的垂线的交点
            // ptLine 是参考线上一点

            // ptStart, ptReference  参考线，垂线过ptStart,垂线与参考线垂直
            Point2D ptLine = new Point2D(ptStart[0], ptStart[1]);

            // The direction line here passes through ptStart instead of the reference, so the
            // result is parallel to the reference at the start's offset.
            Point2D ptReference;
            ptReference.x = ptStart[0] + Math.Cos(dAngle * Math.PI / 180.0);
            ptReference.y = ptStart[1] + Math.Sin(dAngle * Math.PI / 180.0);

            // ptIn ；垂线过ptIn,垂线与参考线平行
            Point2D ptIn = new Point2D(((double[])obj)[0], ((double[])obj)[1]);

            // ptOut
            Point2D ptRef;
            ptRef.x = ((double[])obj)[0] + Math.Cos(dAngle * Math.PI / 180.0 + Math.PI / 2.0);
            ptRef.y = ((double[])obj)[1] + Math.Sin(dAngle * Math.PI / 180.0 + Math.PI / 2.0);

            //交点为ptTemp
            Point2D ptTemp = Point2D.ZERO;
            GeometryEngine2D.CrossLineLine(new Line2D(ptIn, ptRef),
                                            new Line2D(ptLine, ptReference),
                                            ref ptTemp);

            // 终点 = 交点
            ptEnd = new double[3];
            // Unlike the start, no distance is added. Example: ptStart (5,2), dAngle 0 and pick
            // (12,7) give end (12,2,0).
            ptEnd[0] = ptTemp.x;
            ptEnd[1] = ptTemp.y;
            ptEnd[2] = 0.0;
        }

        public override bool PreExecute()
        {
            // The abort handler is attached only once the base allows the command to start.
            // Initialize removes it, so each PreExecute must be matched by one Initialize, or the
            // handler would be attached more than once.
            if (!base.PreExecute()) return false;

            // 向设置窗口注册委派
            addbeambyaxis.eventAbort += new BeamByAxisDlg.AbortEventHandler(addbeambyaxis_eventAbort);

            return true;
        }

        /// <summary>
        /// Removal with a new delegate works because delegates compare equal by target and method.
        /// </summary>
        public override void Initialize()
        {
            // 取消向设置窗口注册委派
            addbeambyaxis.eventAbort -= new BeamByAxisDlg.AbortEventHandler(addbeambyaxis_eventAbort);
            // 隐藏设置窗口
            addbeambyaxis.Hide();

            // 初始
            base.Initialize();
        }

        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = string.Empty;
            // Steps 0 to 2 match the reference, start and end picks in Execute; any other step
            // gives an empty prompt.
            switch (nStepNo)
            {
                case 0:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Beam.Select Ref Line}");
                    break;
                case 1:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Beam.First point or[Distance]}");
                    break;
                case 2:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Beam.End point}");
                    break;
                default:
                    break;
            }

            return strPrompt;
        }

        public override void InputDispose(string strIn)
        {
            // Only during the start-point step does d, in any case, open the distance prompt,
            // whose default shows the current dDistance to two decimals, such as <300.00>.
            if (1 == nStep)
            {
                string strDefault = string.Empty;

                if ("d" == strIn.ToLower())
                {
                    bInputDis = true;

                    strDefault = stringParserService.Parse( "${res:CMD.Prompt.Beam.Set Distance}");
                    WaitKeyInput(strDefault + " <" + string.Format("{0:N2}", dDistance) + ">:", conditionDistance);

                    bInputDis = false;
                    return;
                }
            }

            // Other input goes to the control; if the control accepts it, the text is checked
            // against the Position pattern and then the Double pattern, and an error line is
            // written only when neither matches.
            if (axvdpro.PostCommandString(strIn))
            {
                string strProperty = "Position";
                int nMatchNumber = CheckRegEx(strIn, strProperty);

                if (nMatchNumber < 1)
                {
                    strProperty = "Double";
                    nMatchNumber = CheckRegEx(strIn, strProperty);

                    if (nMatchNumber < 1)
                    {
                        if (bInputDis)
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid double}") + "\n");
                        else
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    }
                }
            }

        }
    }
}
