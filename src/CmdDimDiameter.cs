/*
 * Adds a diametric dimension to a picked arc or circle. PreExecute saves the active dimension
 * style's angle unit, angle decimals and arrow name and then overrides them, and AfterExecute
 * writes the saved values back, so the two have to run as a pair. Execute prompts until an arc or
 * circle is picked and creates the temporary dimension. It then asks for a text point, places both
 * ends of the diameter through GetPointOnFig, and adds the dimension to the document. Once the
 * temporary dimension exists, DrawDynamicDraft previews it at the cursor, using the shared
 * pickState, arc1 and circle.
 */
using System;
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	class CmdDimDiameter : AbstractDimension
	{
		/// <summary>
		/// Record which of arc1 or circle holds the picked figure.
		/// </summary>
		private const int PickState_None = 0;
		private const int PickState_Arc = 1;
		private const int PickState_Circle = 2;

		int pickState;
		vdArc arc1;
		vdCircle circle;
		vdDimension diameterDim;
		vdDimension tempdiameterDim;
		/// <summary>
		/// Dimension style values saved by PreExecute and restored by AfterExecute.
		/// </summary>
		VdConstAunits OldDimAunit;
		short OldDimAdec;
		string strOleArrowName;

		public CmdDimDiameter()
		{
			this.strID = "ZHJBZH";
		}

		/// <summary>
		/// Recomputes both diameter ends from the cursor on every redraw and draws the unsaved
		/// dimension; nothing is drawn before Execute creates it or when GetPointOnFig fails.
		/// </summary>
		protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
		{
			if (tempdiameterDim != null)
			{
				if (pickState == PickState_Arc || pickState == PickState_Circle)
				{
					// The cursor becomes the text position, using only its x and y.
					double[] textPoition = new double[] { e.currentPoint.x, e.currentPoint.y };
					double[] pointOnFig1 = null;
					double[] pointOnFig2 = null;
					bool bifpch = false;

					if (pickState == PickState_Arc)
					{
						bifpch = GetPointOnFig(arc1, textPoition, out pointOnFig1, out pointOnFig2);
					}
					else if (pickState == PickState_Circle)
					{
						bifpch = GetPointOnFig(circle, textPoition, out pointOnFig1, out pointOnFig2);
					}
					else
					{
						return;
					}


					if (bifpch)
					{
						// DefPoint1 and LinePosition take the two opposite ends of the diameter.
						tempdiameterDim.DefPoint1 = pointOnFig1;
						tempdiameterDim.LinePosition = pointOnFig2;
						tempdiameterDim.TextPosition = textPoition;
						tempdiameterDim.Update();
					}
					else
					{
						return;
					}
					e.render.DrawEntity(tempdiameterDim as vdFigure);
					
				}
			}
		}
		public override bool PreExecute()
		{
			if (!base.PreExecute())
				return false;

			// The overrides go onto the style object named as active, so they stay in force until
			// AfterExecute restores them.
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
			diameterDim = null;
			tempdiameterDim = null;

			return true;
		}

		public override void AfterExecute()
		{
			vdDimstyle vds = this.axvdpro.ActiveDocument.DimStyles.FindName(this.axvdpro.ActiveDocument.ActiveDimStyle);
			vds.DimAunit = OldDimAunit;
			vds.DimAdec = OldDimAdec;
			vds.ArrowName = strOleArrowName;

			base.AfterExecute();
		}

		/// <summary>
		/// Resets the pick state as PreExecute does, but leaves the dimension style alone.
		/// </summary>
		public override void Initialize()
		{
			// 选择边界：
			pickState = PickState_None;
			arc1 = null;
			circle = null;
			diameterDim = null;
			tempdiameterDim = null;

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
                // Anything other than a figure comes back as null here.
                vdFigure entity = this.axvdpro.Utility.GetEntity(ref objTemp) as vdFigure;

                // When AfterWaitInput returns true, the command ends with false.
                if (this.AfterWaitInput())
                    return false;

                // A null pick ends the command instead of prompting again.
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

                // Any other entity type leaves pickState at None, so the prompt repeats.
                if (pickState == PickState_Arc || pickState == PickState_Circle)
                    break;
            }
			

			// Created but not yet added to the document; DrawDynamicDraft previews this object.
			tempdiameterDim = base.axvdpro.CreateInstance(VdConstObjectType.VD_DIMENSION) as vdDimension;

			tempdiameterDim.dimType = VdConstDimType.VDDIM_DIAMETRIC;

            // 选择标注线定位点：  
            // linePosition:
			this.axvdpro.Prompt("linePosition:");
			double[] textPoition = this.axvdpro.Utility.GetPoint() as double[];
			if (this.AfterWaitInput())
				return false;

			if (textPoition == null)
				return false;

			double[] pointOnFig1 = null;
			double[] pointOnFig2 = null;
			bool bifpch = false;

			if (pickState == PickState_Arc)
			{
				bifpch = GetPointOnFig(arc1, textPoition, out pointOnFig1, out pointOnFig2);
			}
			else if (pickState == PickState_Circle)
			{
				bifpch = GetPointOnFig(circle, textPoition, out pointOnFig1, out pointOnFig2);
			}
			else
			{
				return false;
			}
			

			// When GetPointOnFig fails, nothing is added and the command returns false.
			if (bifpch)
			{
				tempdiameterDim.DefPoint1 = pointOnFig1;
				tempdiameterDim.LinePosition = pointOnFig2;
				tempdiameterDim.TextPosition = textPoition;
			}
			else
			{
				return false;
			}

			// 生成最终图元
			bool result = false;
			// After a successful AddItem, Entities.Last is taken as the new dimension and
			// invalidated so it redraws.
			result = base.axvdpro.ActiveDocument.Entities.AddItem(tempdiameterDim);
			if (result)
			{
				diameterDim = base.axvdpro.ActiveDocument.Entities.Last as vdDimension;
				if (diameterDim != null)
				{
					diameterDim.Invalidate();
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
		/// Maps the two prompts of this command to resource text; any other prompt gives an empty
		/// string.
		/// </summary>
		public override string ConvertPrompt(string strPrompt)
		{
			string strTemp = string.Empty;

			switch (strPrompt)
			{
				// 选择边界：
				case "Pick a arc or circle":
					strTemp = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDiameter.Pick a arc or circle}");
					break;
				// 选择标注线定位点：
				case "linePosition:":
					strTemp = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDiameter.linePosition}");
					break;
			}
			return strTemp;
		}

		/// <summary>
		/// Takes the angle from the centre to the text point, keeps it inside the sweep, then
		/// places point1 on the arc and point2 half a turn away. For example, with start 0 and end
		/// π/2, a cursor at π is at or past the end, so the angle becomes π/2 and the points lie at
		/// π/2 and 3π/2. For a wrapped arc with start 3π/2 and end π/2, a cursor at π is equally
		/// far from both ends, and a tie goes to the end angle.
		/// </summary>
		public bool GetPointOnFig(vdArc arc, double[] textPoition, out double[] point1, out double[] point2)
		{
			if (arc == null || textPoition == null)
			{
				point1 = null;
				point2 = null;
				return false;
			}

			double angle = this.axvdpro.Utility.geomAngle(arc.CenterPoint, textPoition);
			angle = this.axvdpro.Utility.geomFixAngle(angle);

			double angleStart = this.axvdpro.Utility.geomFixAngle(arc.StartAngle);
			double angleEnd = this.axvdpro.Utility.geomFixAngle(arc.EndAngle);

			// Clamps to the sweep by comparison of normalised angles; an arc whose end angle is
			// below its start angle after normalisation wraps through zero and clamps to the nearer end.
			if (angleStart <= angleEnd && angle <= angleStart)
			{
				angle = angleStart;
			}
			if (angleStart <= angleEnd && angle >= angleEnd)
			{
				angle = angleEnd;
			}
			if (angleEnd < angleStart && angle > angleEnd && angle < angleStart)
			{
				angle = (angle - angleEnd <= angleStart - angle) ? angleEnd : angleStart;
			}

			point1 = this.axvdpro.Utility.geomPolar(arc.CenterPoint, angle, arc.Radius) as double[];
			// The opposite point can lie outside an arc's sweep.
			point2 = this.axvdpro.Utility.geomPolar(arc.CenterPoint, angle + Math.PI, arc.Radius) as double[];

			return true;
		}

		/// <summary>
		/// A circle needs no clamping; the diameter always runs through the cursor direction.
		/// </summary>
		public bool GetPointOnFig(vdCircle circle, double[] textPoition, out double[] point1, out double[] point2)
		{
			if (circle == null || textPoition == null)
			{
				point1 = null;
				point2 = null;
				return false;
			}

			double angle = this.axvdpro.Utility.geomAngle(circle.CenterPoint, textPoition);
			angle = this.axvdpro.Utility.geomFixAngle(angle);

			double[] pointOnFig = this.axvdpro.Utility.geomPolar(circle.CenterPoint, angle, circle.Radius) as double[];

			point1 = this.axvdpro.Utility.geomPolar(circle.CenterPoint, angle, circle.Radius) as double[];
			point2 = this.axvdpro.Utility.geomPolar(circle.CenterPoint, angle + Math.PI, circle.Radius) as double[];

			return true;
		}
	}
}
