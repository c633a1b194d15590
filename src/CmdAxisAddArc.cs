/*
 * Builds a curved axis grid around a centre point: concentric arcs and radial lines. A dialog
 * collects ring spacings, angular steps, start angle, radius, direction and an insertion offset.
 * Execute copies these values into the fields, rescales the lengths with InitialScale, asks for an
 * insertion point and calls the entity-adding DrawArcAxis, while DrawDynamicDraft renders the same
 * geometry under the cursor through the render-based overloads. The dialog can also ask to measure
 * an existing axis: the user picks a line, SearchAxisCrossNodeByLine turns its crossings into
 * spacing runs, and the dialog reopens filled with them. ConvertPrompt and InputDispose translate
 * prompts and check typed input for the insertion step.
 */
using System;
using System.Windows.Forms ;
using BELSAZO.Common ;
using BELSAZO.Common.Geometry2D ;
using BELSAZO.Common.Types ;
using BELSAZO.CAD.Gui ;
using BELSAZO.CAD.Gui.Axis ;
using BELSAZO.CAD.Property ;
using System.Collections;

namespace BELSAZO.CAD.Command
{
	internal class CmdAxisAddArc : AbstractParameterDesignCmd
	{
		/// <summary>
		/// Ring groups, indexed together: listLength_Num[i] rings, each listLength_Value[i] further
		/// out than the previous one, starting from radius; the values are in drawing units once
		/// InitialScale has run.
		/// </summary>
		private ArrayList listLength_Num;
		private ArrayList listLength_Value;
		/// <summary>
		/// Angle groups, indexed together: when listAngle_IsDivide[i] is true, listAngle_Value[i]
		/// degrees is the group's whole span split into listAngle_Num[i] steps; otherwise each of
		/// the listAngle_Num[i] steps is listAngle_Value[i] degrees.
		/// </summary>
		private ArrayList listAngle_Num;
		private ArrayList listAngle_IsDivide;
		private ArrayList listAngle_Value;
		/// <summary>
		/// Added directly to the radian step increments in DrawArcAxis, with no degree conversion
		/// in this class.
		/// </summary>
		private double startAngle;
		/// <summary>
		/// Radius of the innermost arc; the outermost arc sits at radius plus the sum of all ring
		/// spacings.
		/// </summary>
		private double radius;
		/// <summary>
		/// When true, radial lines step towards decreasing angles and the arc's end angle is the
		/// start angle minus the total angle.
		/// </summary>
		private bool IsDeasil;
		/// <summary>
		/// IsDrawFirst adds a radial line at the start angle; IsDrawEnd keeps the radial line of
		/// the very last angular step, which is otherwise left out.
		/// </summary>
		private bool IsDrawFirst;
		private bool IsDrawEnd;
		/// <summary>
		/// Insertion offset: the grid centre is placed at the picked point, or the cursor point,
		/// minus this offset.
		/// </summary>
		private double dOffX;
		private double dOffY;
		/// <summary>
		/// Set while the user picks an existing axis to measure; it suppresses the preview and
		/// tells the next dialog pass to load the measured runs.
		/// </summary>
		private bool bMeasureInDrawing;

		public CmdAxisAddArc() 
			: base()
		{
			base.strID = "YHZHW";
		}

		/// <summary>
		/// Converts the dialog lengths, radius and offsets to drawing units in place and leaves the
		/// angles untouched; because the values are overwritten, it must run once per set of values
		/// copied from the dialog.
		/// </summary>
		private void InitialScale()
		{
			for (int i = 0; i < listLength_Value.Count; i++)
				listLength_Value[i] = ApplyScale((double)listLength_Value[i]);

			radius = ApplyScale(radius);

			dOffX = ApplyScale(dOffX);
			dOffY = ApplyScale(dOffY);
		}

#region Method

		protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
		{
			// No preview is drawn while an axis is being picked for measurement, since that pick
			// does not place the grid.
			if (this.bMeasureInDrawing)
                return ;
            // The cursor stands for the insertion point, so the centre is shifted by the offset
            // exactly as Execute does with the picked point.
            Point2D ptOrigin = new Point2D(e.currentPoint.x - dOffX , e.currentPoint.y - dOffY);
            e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
            DrawArcAxis(ptOrigin ,e);
		}

        /// <summary>
        /// Loops the dialog until it closes without a measure request. OK draws the grid; a measure
        /// request lets the user pick a line and then reopens the dialog filled with the measured
        /// runs. Returns false on empty input, interrupted point picking or a missing point.
        /// </summary>
        public override bool Execute()
        {
            AddArcAxisDlg frmArcDlg = new BELSAZO.CAD.Gui.Axis.AddArcAxisDlg(stringParserService);
            frmArcDlg.Owner=(Form)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;
            frmArcDlg.InitializeLanguage();
            ArrayList temp_listLength_Num = new ArrayList();
            ArrayList temp_listAngle_Num = new ArrayList();
            do
            {
                // Cleared at the top of every pass, so the loop ends unless this pass's dialog
                // asks for another measurement.
                frmArcDlg.bMeasureInDrawing = false;
                // The results of the previous pass's pick are handed to the dialog before it is
                // shown again.
                if (this.bMeasureInDrawing)
                {
                    frmArcDlg.GetParaFromManual(temp_listLength_Num, temp_listAngle_Num);
                    this.bMeasureInDrawing = false;
                }
			    if (frmArcDlg.ShowDialog() == DialogResult.OK)
			    {
                    // With neither ring nor angle groups there is nothing to draw, so the command
                    // ends.
                    if (frmArcDlg.listLength_Num.Count == 0 && frmArcDlg.listAngle_Num.Count == 0)
                        return false;
				    // The lists are copied into new ArrayLists, so later dialog passes do not
				    // change the values used for drawing.
				    this.listLength_Num = new ArrayList(frmArcDlg.listLength_Num);
				    this.listLength_Value = new ArrayList(frmArcDlg.listLength_Value);
				    this.listAngle_Num = new ArrayList(frmArcDlg.listAngle_Num);
				    this.listAngle_IsDivide = new ArrayList(frmArcDlg.listAngle_IsDivide);
				    this.listAngle_Value = new ArrayList(frmArcDlg.listAngle_Value);
                    this.startAngle = frmArcDlg.startAngle;
                    this.radius = frmArcDlg.radius;
                    this.IsDeasil = frmArcDlg.IsDeasil;
                    this.IsDrawFirst = frmArcDlg.IsDrawFirst;
				    this.IsDrawEnd = frmArcDlg.IsDrawEnd;
				    this.dOffX = frmArcDlg.dInsertX;
				    this.dOffY = frmArcDlg.dInsertY;

				    // Must follow the copies above, because it scales the freshly copied values in
				    // place.
				    InitialScale();

				    axvdpro.Prompt("Insertion point:");
				    double[] ptOrigin = (double[])axvdpro.Utility.GetPoint();
				    // A true result from AfterWaitInput ends the command before the point is used.
				    if (AfterWaitInput())
				    {
					    return false;
				    }
				    if ( ptOrigin == null )
					    return false ;
				    Settings.Instance.InitializeLayer( BELSAZO.DrawLib.LayerEnum.Axis , DrawArea) ;

				    // Applies the same offset subtraction as the preview, so the drawn grid lands
				    // where the preview showed it.
				    DrawArcAxis(new Point2D(ptOrigin[0] - dOffX , ptOrigin[1] - dOffY));

                }
                else if (frmArcDlg.bMeasureInDrawing)
                {
                    // The search fills the first list with run counts and the second with spacing
                    // values; both are cleared so that only this pick's runs reach the dialog.
                    this.bMeasureInDrawing = true;
                    temp_listLength_Num.Clear();
                    temp_listAngle_Num.Clear();
                    axvdpro.Prompt("Select Axis:");
                    object voidEntity = new object();
                    object enlist = axvdpro.Utility.GetEntity(ref voidEntity);
                    if (AfterWaitInput())
                    {
                        return false;
                    }
                    // Only a picked line is measured; any other entity leaves the lists empty and
                    // the dialog simply reopens.
                    if (enlist is VDrawI5.vdLine)
                        SearchAxisCrossNodeByLine((VDrawI5.vdLine)enlist ,ref temp_listLength_Num ,ref temp_listAngle_Num);
                }
                // A manual start position makes the reopened dialog keep its location instead of
                // being centred again.
                frmArcDlg.StartPosition = FormStartPosition.Manual;
            } while (frmArcDlg.bMeasureInDrawing);

            return true;
        }

        // 查找轴线与线对象的交点
        private void SearchAxisCrossNodeByLine(VDrawI5.vdLine figure ,ref ArrayList list_Num, ref ArrayList list_Value)
        {
            // Collects the points where the picked line crosses nearly perpendicular lines and
            // arcs centred on it, sorts them along the line, and appends runs of equal spacing to
            // list_Num (counts) and list_Value (spacing in dialog units). With no entities in the
            // document, nothing is appended.
            if (axvdpro.ActiveDocument.Entities.Count == 0)
                return;

            Point2D_List temp_ptCrossLine = new Point2D_List();
            Point2D temp_ptCross = default(Point2D);
            Point2D ptArcCross = default(Point2D);
            Point2D p1 = new Point2D(((double[])figure.StartPoint)[0], ((double[])figure.StartPoint)[1]);
            Point2D p2 = new Point2D(((double[])figure.EndPoint)[0] ,((double[])figure.EndPoint)[1]);
            VDrawI5.vdFigure item = axvdpro.ActiveDocument.Entities.Start;
            // Walks the document's entities with Start and Next, visiting Count items, with the
            // index starting at 1.
            for (int i = 1;i <= axvdpro.ActiveDocument.Entities.Count;i++,item = axvdpro.ActiveDocument.Entities.Next)
            {
                if (item is VDrawI5.vdLine && item.ID != figure.ID)
                {
                    VDrawI5.vdLine curLine = (VDrawI5.vdLine)item;
                    Point2D p3 = new Point2D(((double[])curLine.StartPoint)[0] ,((double[])curLine.StartPoint)[1]);
                    Point2D p4 = new Point2D(((double[])curLine.EndPoint)[0] ,((double[])curLine.EndPoint)[1]);
                    double dAngle = GeometryEngine2D.Degree(p1, p2, p3, p4);
                    // A line counts only if its angle to the picked line is within one degree of
                    // 90 or 270 and the two segments actually cross, that is, CrossSegSeg returns
                    // 1.
                    if ((Math.Abs(dAngle - 90) < 1 || Math.Abs(dAngle - 270) < 1) && GeometryEngine2D.CrossSegSeg(p1,p2,p3,p4,ref temp_ptCross) == 1)
                        temp_ptCrossLine.Add(temp_ptCross);
                }
                else if (item is VDrawI5.vdArc && item.ID != figure.ID)
                {
                    VDrawI5.vdArc curArc = (VDrawI5.vdArc)item;
                    Arc2D curArc2D = new Arc2D();
                    curArc2D.Center = new Point2D(((double[])curArc.CenterPoint)[0] ,((double[])curArc.CenterPoint)[1]);
                    curArc2D.Radius = curArc.Radius;
                    curArc2D.StartAng = curArc.StartAngle;
                    double dSweepAngle = curArc.EndAngle - curArc.StartAngle;
                    // An arc whose end angle is below its start angle wraps past zero, so a full
                    // turn is added; for example, start 5.5 and end 0.5 radians give a sweep of
                    // about 1.283.
                    if (curArc.EndAngle < curArc.StartAngle)
                        dSweepAngle += 2 * Math.PI;
                    curArc2D.SweepAng = dSweepAngle;
                    // Only arcs whose centre lies on the picked line are used, so the line runs
                    // radially through them and their crossings measure ring spacing.
                    if (GeometryEngine2D.IsOnLine(curArc2D.Center, p1, p2) && GeometryEngine2D.CrossSegArc(p1,p2,curArc2D,ref temp_ptCross,ref ptArcCross) == 1)
                        temp_ptCrossLine.Add(temp_ptCross);
                }
            }

            // Sorting along the direction p1 to p2 makes consecutive points neighbours, so their
            // distances are the gaps between adjacent axes.
            temp_ptCrossLine.SortDir(new Vector2D(p1 ,p2));

            int nTemp = 0;
            double varTemp = 0;
            // With fewer than two crossings this loop does not run and no runs are added.
            for (int i = 1; i < temp_ptCrossLine.Count; i++)
            {
                double var = Math.Abs(GeometryEngine2D.Dist2P(temp_ptCrossLine[i] ,temp_ptCrossLine[i - 1]));
                // Converts each gap back to unscaled dialog units, the inverse of InitialScale.
                var = AntiScale(var);
                // A gap within 1 of the current run's first gap extends that run; otherwise a new
                // run starts. Crossings at 0, 6000, 12000 and 15000 give gaps of 6000, 6000 and
                // 3000, and so runs (2, 6000) and (1, 3000). A zero gap never gets extended,
                // because varTemp must be positive.
                if (list_Value.Count > 0 && Math.Abs(varTemp - var) < 1 && 0 < varTemp)
                {
                    nTemp = (int)list_Num[list_Num.Count - 1];
                    nTemp++;
                    list_Num[list_Num.Count - 1] = nTemp;
                }
                else
                {
                    nTemp = 1;
                    list_Num.Add(nTemp);
                    list_Value.Add(var);
                    varTemp = var;
                }
            }
        }
        #endregion

        #region AddArcAxisCmd
        //绘制弧形轴线
        private void DrawArcAxis(Point2D ptOrigin)
        {
            // Adds the grid to the active document as entities; the render overload below repeats
            // the same computation for the preview, so any change to the geometry belongs in both.
            // Example: ring group (2, 1000), radius 5000 and one angle group of 3 steps of 10
            // degrees give arcs at 5000, 6000 and 7000, and radial lines at +10, +20 and +30
            // degrees from the start angle, the last one only with IsDrawEnd.
            double[] refPoint = { ptOrigin.x, ptOrigin.y, 0.0 };

            //非正交轴线 长度和
            double dTotalLength = 0;
            for (int i = 0; i < listLength_Num.Count; i++)
            {
                dTotalLength += (int)listLength_Num[i] * (double)listLength_Value[i];
            }
            //非正交轴线 角度和
            double dTotalAngle = 0.0;
            for (int i = 0; i < listAngle_Num.Count; i++)
            {
                // A divided group contributes its value once, as its whole span; an undivided
                // group contributes count times value.
                if ((bool)listAngle_IsDivide[i])
                {
                    dTotalAngle += (double)listAngle_Value[i] * Math.PI / 180.0;
                }
                else
                {
                    dTotalAngle += (int)listAngle_Num[i] * (double)listAngle_Value[i] * Math.PI / 180.0;
                }
            }
            //总弧长
            double dMinExtend = 0.0;
            // dTotalAngle is in radians here, so this is the outer arc length. The result only
            // feeds the overshoot size below.
            double dLengthAngle = (radius + dTotalLength) * dTotalAngle;

            if (listLength_Num.Count != 0)
            {
                // This is how far radial lines reach past the inner and outer arcs, and it also
                // sets the stub length when there are no angle groups. It is a fifth of the
                // average ring-group length or of the outer arc length per angle group, whichever
                // is larger; in the example above that is max(2000/1/5 = 400, about 3665/1/5 =
                // 733), so 733.
                dMinExtend = dTotalLength / listLength_Num.Count / 5;
            }
            if (listAngle_Num.Count != 0)
            {
                dMinExtend = Math.Max(dMinExtend, dLengthAngle / listAngle_Num.Count / 5);
            }

            double[] _refPoint = refPoint;
            double dMinArc = radius;
            double dMaxArc = radius + dTotalLength;
            double dStartAngle = startAngle;
            // The angle that the overshoot subtends on the outer arc; with no angle groups, the
            // rings are drawn only as short stubs of this sweep from the start angle.
            double dSweepAngle = dMinExtend / dMaxArc;
            double dEndAngle;

            // With IsDeasil the span runs backwards from the start angle, matching the negative
            // steps used for the radial lines.
            if (IsDeasil)
                dEndAngle = dStartAngle - dTotalAngle;
            else
                dEndAngle = dStartAngle + dTotalAngle;


            // Every entity created below goes onto this layer.
            DrawArea.SetActiveLayer2("轴线");
            #region 绘制各式轴线
            if (listLength_Num.Count != 0)
            {
                double dTempLength = dMinArc;

                if (listAngle_Num.Count != 0)
                {
                    // Full rings spanning the whole angle are drawn only when angle groups exist.
                    AddArc(_refPoint, dMinArc, dStartAngle, dEndAngle, IsDeasil);
                    for (int i = 0; i < listLength_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listLength_Num[i]; j++)
                        {
                            dTempLength += (double)listLength_Value[i];
                            AddArc(_refPoint, dTempLength, dStartAngle, dEndAngle, IsDeasil);
                        }
                    }
                }
                else
                {
                    AddArc(_refPoint, dMinArc, dStartAngle, dStartAngle + dSweepAngle, false);
                    for (int i = 0; i < listLength_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listLength_Num[i]; j++)
                        {
                            dTempLength += (double)listLength_Value[i];
                            AddArc(_refPoint, dTempLength, dStartAngle, dStartAngle + dSweepAngle,
                                false);
                        }
                    }

                    // Without angle groups, the only radial line is the optional one at the start
                    // angle.
                    if (IsDrawFirst)
                        AddLine(_refPoint, dStartAngle, dMinArc, dMaxArc, dMinExtend);
                }
            }
            #endregion
            #region 绘制各式半径方向线
            if (listAngle_Num.Count != 0)
            {
                double dTempAngle = dStartAngle;
                if (listLength_Num.Count != 0)
                {
                    if (IsDrawFirst)
                        AddLine(_refPoint, dStartAngle, dMinArc, dMaxArc, dMinExtend);
                    for (int i = 0; i < listAngle_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listAngle_Num[i]; j++)
                        {
                            // Skips only the very last step of the last group unless IsDrawEnd is
                            // set; every other step always produces a line.
                            if (i + 1 != listAngle_Num.Count || j + 1 != (int)listAngle_Num[i] || IsDrawEnd)
                            {
                                if ((bool)listAngle_IsDivide[i])
                                {
                                    // Math.Pow gives -1 when IsDeasil is true and 1 otherwise,
                                    // setting the step direction; a divided group of 30 degrees
                                    // with 3 steps advances 10 degrees per line.
                                    dTempAngle +=  System.Math.Pow(-1.0, IsDeasil ? 1:0) * (double)listAngle_Value[i] /
                                            (int)listAngle_Num[i] * Math.PI / 180.0;
                                }
                                else
                                {
                                    dTempAngle +=  System.Math.Pow(-1.0, IsDeasil ? 1:0) * (double)listAngle_Value[i] *
                                        Math.PI / 180.0;
                                }
                                AddLine(_refPoint, dTempAngle, dMinArc, dMaxArc, dMinExtend);
                            }
                        }
                    }
                }
                else
                {
                    double dTempLength = dMinArc;
                    // With no ring groups, a single arc at the radius carries the radial lines,
                    // and dMaxArc equals radius, so each line runs from the radius minus the
                    // overshoot to the radius plus the overshoot.
                    AddArc(_refPoint, dMinArc, dStartAngle, dEndAngle, IsDeasil);
                    if (IsDrawFirst)
                        AddLine(_refPoint, dStartAngle, dMinArc, dMaxArc, dMinExtend);
                    for (int i = 0; i < listAngle_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listAngle_Num[i]; j++)
                        {
                            if (i + 1 != listAngle_Num.Count || j + 1 != (int)listAngle_Num[i] || IsDrawEnd)
                            {
                                if ((bool)listAngle_IsDivide[i])
                                {
                                    dTempAngle +=   System.Math.Pow(-1.0, IsDeasil ? 1 : 0) * (double)listAngle_Value[i] /
                                        (int)listAngle_Num[i] * Math.PI / 180.0;
                                }
                                else
                                {
                                    dTempAngle +=   System.Math.Pow(-1.0, IsDeasil ? 1 : 0) * (double)listAngle_Value[i] *
                                        Math.PI / 180.0;
                                }
                                AddLine(_refPoint, dTempAngle, dMinArc, dMaxArc, dMinExtend);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// With IsDeasil the angles are swapped, so when the span was laid out backwards from the
        /// start angle, the library still receives the lower angle first.
        /// </summary>
        private void AddArc(object CenterPoint, double Radius, double StartAngle, double EndAngle, bool IsDeasil)
        {
            if (IsDeasil)
            {
                axvdpro.ActiveDocument.Entities.AddArc(CenterPoint, Radius, EndAngle, StartAngle).Invalidate();
            }
            else
            {
                axvdpro.ActiveDocument.Entities.AddArc(CenterPoint, Radius, StartAngle, EndAngle).Invalidate();
            }
        }
        // 两点画直线
        private void AddLine(double[] refPoint, double Angle, double dMin, double dMax, double dExtend)
        {
            // Both ends lie on the ray at Angle from the centre: one dExtend inside the inner
            // radius and one dExtend beyond the outer radius.
            Point2D ptMin = new Point2D((dMin - dExtend) * Math.Cos(Angle) + refPoint[0],
                (dMin - dExtend) * Math.Sin(Angle) + refPoint[1]);
            Point2D ptMax = new Point2D((dMax + dExtend) * Math.Cos(Angle) + refPoint[0],
                (dMax + dExtend) * Math.Sin(Angle) + refPoint[1]);

            Common.AddLine(axvdpro, ptMin, ptMax).Invalidate();
		}
		#endregion

		/// <summary>
		/// Preview twin of the entity-adding DrawArcAxis: it computes the same totals, overshoot,
		/// rings and radial lines, but sends everything to the event's render instead of the
		/// document, so nothing is stored.
		/// </summary>
		private void DrawArcAxis(Point2D ptOrigin , AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            double[] refPoint = { ptOrigin.x, ptOrigin.y, 0.0 };

            //非正交轴线 长度和
            double dTotalLength = 0;
            for (int i = 0; i < listLength_Num.Count; i++)
            {
                dTotalLength += (int)listLength_Num[i] * (double)listLength_Value[i];
            }
            //非正交轴线 角度和
            double dTotalAngle = 0.0;
            for (int i = 0; i < listAngle_Num.Count; i++)
            {
                if ((bool)listAngle_IsDivide[i])
                {
                    dTotalAngle += (double)listAngle_Value[i] * Math.PI / 180.0;
                }
                else
                {
                    dTotalAngle += (int)listAngle_Num[i] * (double)listAngle_Value[i] * Math.PI / 180.0;
                }
            }
            //总弧长
            double dMinExtend = 0.0;
            double dLengthAngle = (radius + dTotalLength) * dTotalAngle;

            if (listLength_Num.Count != 0)
            {
                dMinExtend = dTotalLength / listLength_Num.Count / 5;
            }
            if (listAngle_Num.Count != 0)
            {
                dMinExtend = Math.Max(dMinExtend, dLengthAngle / listAngle_Num.Count / 5);
            }

            double[] _refPoint = refPoint;
            double dMinArc = radius;
            double dMaxArc = radius + dTotalLength;
            double dStartAngle = startAngle;
            double dSweepAngle = dMinExtend / dMaxArc;
            double dEndAngle;

            if (IsDeasil)
                dEndAngle = dStartAngle - dTotalAngle;
            else
                dEndAngle = dStartAngle + dTotalAngle;


            #region 绘制各式轴线
            if (listLength_Num.Count != 0)
            {
                double dTempLength = dMinArc;

                if (listAngle_Num.Count != 0)
                {
                    AddArc(_refPoint, dMinArc, dStartAngle, dEndAngle, IsDeasil , e);
                    for (int i = 0; i < listLength_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listLength_Num[i]; j++)
                        {
                            dTempLength += (double)listLength_Value[i];
                            AddArc(_refPoint, dTempLength, dStartAngle, dEndAngle, IsDeasil, e);
                        }
                    }
                }
                else
                {
                    AddArc(_refPoint, dMinArc, dStartAngle, dStartAngle + dSweepAngle, false , e);
                    for (int i = 0; i < listLength_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listLength_Num[i]; j++)
                        {
                            dTempLength += (double)listLength_Value[i];
                            AddArc(_refPoint, dTempLength, dStartAngle, dStartAngle + dSweepAngle, false, e);
                        }
                    }

                    if (IsDrawFirst)
                        AddLine(_refPoint, dStartAngle, dMinArc, dMaxArc, dMinExtend, e);
                }
            }
            #endregion
            #region 绘制各式半径方向线
            if (listAngle_Num.Count != 0)
            {
                double dTempAngle = dStartAngle;
                if (listLength_Num.Count != 0)
                {
                    if (IsDrawFirst)
                        AddLine(_refPoint, dStartAngle, dMinArc, dMaxArc, dMinExtend,e);
                    for (int i = 0; i < listAngle_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listAngle_Num[i]; j++)
                        {
                            if (i + 1 != listAngle_Num.Count || j + 1 != (int)listAngle_Num[i] || IsDrawEnd)
                            {
                                if ((bool)listAngle_IsDivide[i])
                                {
                                    dTempAngle += Math.Pow(-1.0, IsDeasil ? 1 : 0) * (double)listAngle_Value[i] /
                                             (int)listAngle_Num[i] * Math.PI / 180.0;
                                }
                                else
                                {
                                    dTempAngle += Math.Pow(-1.0, IsDeasil ? 1 : 0) * (double)listAngle_Value[i] *
                                        Math.PI / 180.0;
                                }
                                AddLine(_refPoint, dTempAngle, dMinArc, dMaxArc, dMinExtend,e);
                            }
                        }
                    }
                }
                else
                {
                    double dTempLength = dMinArc;
					AddArc( _refPoint , dMinArc , dStartAngle , dEndAngle , IsDeasil , e ) ;
                    if (IsDrawFirst)
                        AddLine(_refPoint, dStartAngle, dMinArc, dMaxArc, dMinExtend, e);
                    for (int i = 0; i < listAngle_Num.Count; i++)
                    {
                        for (int j = 0; j < (int)listAngle_Num[i]; j++)
                        {
                            if (i + 1 != listAngle_Num.Count || j + 1 != (int)listAngle_Num[i] || IsDrawEnd)
                            {
                                if ((bool)listAngle_IsDivide[i])
                                {
                                    dTempAngle += Math.Pow(-1.0, IsDeasil ? 1 : 0) * (double)listAngle_Value[i] /
                                         (int)listAngle_Num[i] * Math.PI / 180.0;
                                }
                                else
                                {
                                    dTempAngle += Math.Pow(-1.0, IsDeasil ? 1 : 0) * (double)listAngle_Value[i] *
                                        Math.PI / 180.0;
                                }
                                AddLine(_refPoint, dTempAngle, dMinArc, dMaxArc, dMinExtend, e);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Draws the arc on the preview render with the same angle swap as the entity version;
        /// CenterPoint must be a three-element double array.
        /// </summary>
        private void AddArc(object CenterPoint, double Radius, double StartAngle, double EndAngle, bool IsDeasil, AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            double[] _CenterPoint = (double[])CenterPoint;
            if (IsDeasil)
				e.render.Drawarc( _CenterPoint[0] , _CenterPoint[1] , _CenterPoint[2] , Radius , EndAngle , StartAngle ) ;
            else
				e.render.Drawarc( _CenterPoint[0] , _CenterPoint[1] , _CenterPoint[2] , Radius , StartAngle , EndAngle ) ;
        }

        /// <summary>
        /// Draws the radial line on the preview render at zero elevation.
        /// </summary>
        private void AddLine(double[] refPoint, double Angle, double dMin, double dMax, double dExtend, AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            Point2D ptMin = new Point2D((dMin - dExtend) * Math.Cos(Angle) + refPoint[0],
                (dMin - dExtend) * Math.Sin(Angle) + refPoint[1]);
            Point2D ptMax = new Point2D((dMax + dExtend) * Math.Cos(Angle) + refPoint[0],
                (dMax + dExtend) * Math.Sin(Angle) + refPoint[1]);

            e.render.Drawline(ptMin.x, ptMin.y, 0.0, ptMax.x, ptMax.y, 0.0, 0.0);
        }

        public override void InputDispose(string strIn)
        {
            // nStep becomes 1 when the insertion prompt is converted; at that step, typed text
            // must match the position pattern, otherwise an invalid-point message is shown and
            // nothing is forwarded.
            if (nStep == 1)
            {
                string strPosition = "Position";
                int iCheckRegEx = CheckRegEx(strIn, strPosition);

                if (iCheckRegEx < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
            // Accepted input is passed on to the drawing control's command line.
            axvdpro.PostCommandString(strIn);
        }
        /// <summary>
        /// Maps the prompts issued by Execute to localized text; converting the insertion prompt
        /// also switches InputDispose to point validation. Any other prompt returns an empty
        /// string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strMessage = string.Empty;
            switch (strPrompt)
            {
                case "Insertion point:":
                    strMessage = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    nStep = 1;
                    break;
                case "Select Axis:":
                    strMessage = stringParserService.Parse("${res:CMD.Prompt.Axis.Select Axis}");
                    break;
            }
            return strMessage;
        }


    }
}
