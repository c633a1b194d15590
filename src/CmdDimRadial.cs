/*
 * Adds a radial dimension to a picked arc or circle. It saves and overrides the active dimension
 * style in PreExecute and restores it in AfterExecute, in the same way as the diameter command.
 * Execute prompts until an arc or circle is picked and anchors the temporary dimension's
 * LinePosition at the figure's centre. It then sets DefPoint1 to the point on the figure nearest
 * the direction of the text point and adds the dimension. DrawDynamicDraft previews the temporary
 * dimension at the cursor, using the shared pickState and figure fields.
 */
using System;
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	class CmdDimRadial : AbstractDimension
	{
		private const int PickState_None = 0;
		private const int PickState_Arc = 1;
		private const int PickState_Circle = 2;

		int pickState;
		vdArc arc1;
		vdCircle circle;
		vdDimension radialDim;
		/// <summary>
		/// Kept unsaved; DrawDynamicDraft draws it as the preview.
		/// </summary>
		vdDimension tempRadialDim;
		VdConstAunits OldDimAunit;
		short OldDimAdec;
		string strOleArrowName;

		public CmdDimRadial()
		{
			this.strID = "BJBZH";
		}

		/// <summary>
		/// Only DefPoint1 and TextPosition follow the cursor; LinePosition keeps the centre set in
		/// Execute.
		/// </summary>
		protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
		{
			if (tempRadialDim != null)
			{
				if (pickState == PickState_Arc || pickState == PickState_Circle)
				{
					double[] textPoition = new double[] { e.currentPoint.x, e.currentPoint.y };
					double[] linePositionEx = null;
					if (pickState == PickState_Arc)
					{
						linePositionEx = GetPointOnFig(arc1, textPoition);
					}
					else if (pickState == PickState_Circle)
					{
						linePositionEx = GetPointOnFig(circle, textPoition);
					}

					tempRadialDim.DefPoint1 = linePositionEx;
					tempRadialDim.TextPosition = textPoition;
					tempRadialDim.Update();
					e.render.DrawEntity(tempRadialDim as vdFigure);
				}
			}
		}
		public override bool PreExecute()
		{
			if (!base.PreExecute())
				return false;

			vdDimstyle vds = this.axvdpro.ActiveDocument.DimStyles.FindName(this.axvdpro.ActiveDocument.ActiveDimStyle);

			OldDimAunit = vds.DimAunit;
			OldDimAdec = vds.DimAdec;
			strOleArrowName = vds.ArrowName;
			vds.DimAunit = VdConstAunits.vdAunit_Decimal;
			vds.DimAdec = 0;
			vds.ArrowName = "VDDIM_DEFAULT";
            // 选择边界：
			pickState = PickState_None;
			arc1 = null;
			circle = null;
			radialDim = null;
			tempRadialDim = null;
			
			return true;
		}

		/// <summary>
		/// Writes back the style values that PreExecute changed.
		/// </summary>
		public override void AfterExecute()
		{
			vdDimstyle vds = this.axvdpro.ActiveDocument.DimStyles.FindName(this.axvdpro.ActiveDocument.ActiveDimStyle);
			vds.DimAunit = OldDimAunit;
			vds.DimAdec = OldDimAdec;
			vds.ArrowName = strOleArrowName;

			base.AfterExecute();
		}
		/// <summary>
		/// Clears the pick state without touching the dimension style.
		/// </summary>
		public override void Initialize()
		{
			// 选择边界：
			pickState = PickState_None;
			arc1 = null;
			circle = null;
			radialDim = null;
			tempRadialDim = null;

			base.Initialize();
		}


		public override bool Execute()
		{
            // 提问过程
            // 选择边界： Pick a arc or circle

            while (true)
            {
                this.axvdpro.Prompt("Pick a arc or circle");
                object objTemp = null;
                vdFigure entity = this.axvdpro.Utility.GetEntity(ref objTemp) as vdFigure;
               
                // When AfterWaitInput returns true, the command ends with false.
                if (this.AfterWaitInput())
                    return false;

                if (entity == null)
                    return false;
                // "VDARC"

                if (entity.Type == "VDARC")
                {
                    arc1 = entity as vdArc;
                    pickState = PickState_Arc;
                }
                
                if (entity.Type == "VDCIRCLE")
                {
                    circle = entity as vdCircle;
                    pickState = PickState_Circle;
                }

                // Entities that are neither arcs nor circles leave pickState at None and prompt
                // again.
                if (pickState == PickState_Arc || pickState == PickState_Circle)
                    break;
            }

			tempRadialDim = base.axvdpro.CreateInstance(VdConstObjectType.VD_DIMENSION) as vdDimension;

			tempRadialDim.dimType = VdConstDimType.VDDIM_RADIAL;

			// The radius line runs from this centre to DefPoint1.
			if (pickState == PickState_Arc && arc1 != null)
			{
				tempRadialDim.LinePosition = arc1.CenterPoint;
			}
			else if (pickState == PickState_Circle && circle != null)
			{
				tempRadialDim.LinePosition = circle.CenterPoint;
			}
			else
			{
				return false;
			}

            // 选择标注线定位点：
            // linePosition:
			this.axvdpro.Prompt("linePosition:");
			double[] textPoition = this.axvdpro.Utility.GetPoint() as double[];

			if (this.AfterWaitInput())
				return false;

			if (textPoition == null)
				return false;

			double[] linePositionEx = null;
			if (pickState == PickState_Arc)
			{
				linePositionEx = GetPointOnFig(arc1, textPoition);
			}
			else if (pickState == PickState_Circle)
			{
				linePositionEx = GetPointOnFig(circle, textPoition);
			}
			
			tempRadialDim.DefPoint1 = linePositionEx;
			tempRadialDim.TextPosition = textPoition;

			// 生成最终图元
			bool result = false;
			// When AddItem succeeds, the last entity is taken as the new dimension and invalidated
			// so it redraws.
			result = base.axvdpro.ActiveDocument.Entities.AddItem(tempRadialDim);
			if (result)
			{
				radialDim = base.axvdpro.ActiveDocument.Entities.Last as vdDimension;
				if (radialDim != null)
				{
					radialDim.Invalidate();
					return true;
				}
			}
			else
			{
				return false;
			}

            

			return true;
		}

		/// <summary>
		/// Any prompt other than these two gives an empty string.
		/// </summary>
		public override string ConvertPrompt(string strPrompt)
		{
			string strTemp = string.Empty;

			switch (strPrompt)
			{
				// 选择边界：
				case "Pick a arc or circle":
					strTemp = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimRadial.Pick a arc or circle}");
					break;
				// 选择标注线定位点：
					case "linePosition:":
					strTemp = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimRadial.linePosition}");
					break;
			}
			return strTemp;
		}

		/// <summary>
		/// Shifts the cursor angle and the end angle up by 2π when they fall below the start angle,
		/// so the sweep runs unbroken from the start. When the cursor lies beyond the sweep, the
		/// end whose circular distance is shorter is used instead. For example, with start 0 and
		/// end π/2, a cursor at 3π/4 is π/4 from the end and 3π/4 from the start, so the end is
		/// chosen. A cursor at 7π/4 is π/4 from the start and 3π/4 from the end, so the start is
		/// chosen.
		/// </summary>
		public double[] GetPointOnFig(vdArc arc, double[] textPoition)
		{
			if (arc == null || textPoition == null)
				return null;

			double angle = this.axvdpro.Utility.geomAngle(arc.CenterPoint, textPoition);
			angle = this.axvdpro.Utility.geomFixAngle(angle);

			double angleStart = this.axvdpro.Utility.geomFixAngle(arc.StartAngle);
			double angleEnd = this.axvdpro.Utility.geomFixAngle(arc.EndAngle);

			// 解决360度角的特殊情况
			if (angle < angleStart)
			{
				angle = angle + 2 * Math.PI;
			}
			if (angleEnd < angleStart)
			{
				angleEnd = angleEnd + 2 * Math.PI;
			}

			double ang3 = angleEnd - angleStart;
			double ang4 = angle - angleStart;
			if (ang3 < ang4)
			{
				double tempang1 = angle - angleStart;
				double tempang2 = angle - angleEnd;
				// Bring each difference into the range 0 to 2π, then take the shorter way round
				// the circle.
				for ( ; tempang1 < 0; tempang1 += 2 * Math.PI)
				{
				}
				for ( ; tempang1 > 2 * Math.PI; tempang1 -= 2 * Math.PI)
				{
				}
				tempang1 = Math.Min(tempang1, 2 * Math.PI - tempang1);

				for ( ; tempang2 < 0; tempang2 += 2 * Math.PI)
				{
				}
				for ( ; tempang2 > 2 * Math.PI; tempang2 -= 2 * Math.PI)
				{
				}
				tempang2 = Math.Min(tempang2, 2 * Math.PI - tempang2);
				if (tempang1 > tempang2)
				{
                    // Recomputed from the arc's own angles, not from the shifted copies.
                    angle = this.axvdpro.Utility.geomFixAngle(arc.EndAngle);
				}
				else
				{
                    angle = this.axvdpro.Utility.geomFixAngle(arc.StartAngle);
				}
			}

			double[] pointOnFig = this.axvdpro.Utility.geomPolar(arc.CenterPoint, angle, arc.Radius) as double[];

			return pointOnFig;
		}

		/// <summary>
		/// Returns the point on the circle in the direction of the text point.
		/// </summary>
		public double[] GetPointOnFig(vdCircle circle, double[] textPoition)
		{
			if (circle == null || textPoition == null)
				return null;

			double angle = this.axvdpro.Utility.geomAngle(circle.CenterPoint, textPoition);
			angle = this.axvdpro.Utility.geomFixAngle(angle);

			double[] pointOnFig = this.axvdpro.Utility.geomPolar(circle.CenterPoint, angle, circle.Radius) as double[];

			return pointOnFig;
		}
	}
}
