/*
 * Places extra stirrup outlines where selected straight and curved beams cross. Execute splits the
 * selection into straight and curved beams, and the three crossing routines fill four parallel
 * lists: an outline sized from both beam widths, each beam's direction in degrees and the crossing
 * point. Each outline becomes two drawing polylines, one rotated to each beam's direction. While
 * the command waits for a point, DrawDynamicDraft previews one set, chosen from the cursor or
 * fixed by typing f or s in InputDispose, and the picked point makes the final choice before that
 * set is added to the drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.Diagnostics;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property;
using BELSAZO.DrawLib;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using VDrawI5;
using AxVDrawLib5;


namespace BELSAZO.CAD.Command
{
	internal class CmdBeamAddtionalStirrup : AbstractBeamSelect
	{
		#region 数据成员
		/// <summary>
		/// Straight beams found in the selection, filled by Execute and read by the line-line and
		/// line-arc crossing routines.
		/// </summary>
		private ArrayList listLineBeam;
		/// <summary>
		/// Curved beams found in the selection; each has an outer and an inner edge arc plus a
		/// centre arc.
		/// </summary>
		private ArrayList listArcBeam;
		/// <summary>
		/// Drawing polylines rotated to the first beam's direction, one per crossing; index i
		/// matches listPolyline_D2 and the crossing lists.
		/// </summary>
		private ArrayList listPolyline_D1;
		/// <summary>
		/// The same outlines rotated to the second beam's direction.
		/// </summary>
		private ArrayList listPolyline_D2;
		/// <summary>
		/// Direction of the first beam at each crossing, in degrees; for a curved beam it is the
		/// tangent, the radius angle plus 90, and may exceed 360.
		/// </summary>
		private ArrayList listAngle1;
		/// <summary>
		/// Direction of the second beam at each crossing, in the same form as listAngle1.
		/// </summary>
		private ArrayList listAngle2;
		/// <summary>
		/// Crossing point of each recorded pair; only index 0 is used to choose the direction.
		/// </summary>
		private ArrayList listCross;

		/// <summary>
		/// 1 picks listPolyline_D1 and 2 picks listPolyline_D2; the -1 set by Initialize means no
		/// set has been chosen yet.
		/// </summary>
		private int  nDirection;
		/// <summary>
		/// Set once the user types f or s; from then on neither the cursor nor the picked point
		/// changes nDirection.
		/// </summary>
		private bool bInputDir;

		#endregion


		#region 函数成员
		public CmdBeamAddtionalStirrup()
		{
			strID = "FJGJ";
		}

		/// <summary>
		/// Clears state from an earlier run before the base class resets, with nDirection back at
		/// -1 and bInputDir false so the next preview chooses the direction from the cursor again.
		/// </summary>
		public override void Initialize()
		{
			listLineBeam = null ;
			listArcBeam = null;

			listAngle1 = null;
			listAngle2 = null;
			listCross = null;

			nDirection = -1;
			bInputDir = false;

			base.Initialize ();
		}

		/// <summary>
		/// Called while Execute waits in GetPoint; at step 2 it redoes the cursor-based direction
		/// choice and draws every outline of the chosen set, using e.currentPoint only to pick the
		/// direction.
		/// </summary>
		protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
		{
			if(2 == nStep)
			{
				// The choice is skipped once the user has fixed the direction, and when no
				// crossing was found.
				if(!bInputDir && listCross.Count > 0)
				{
					#region 自动判断方向
					double[] arrPt = new double[3];arrPt[0] = e.currentPoint.x ; arrPt[1] = e.currentPoint.y ; arrPt[2] = e.currentPoint.z;

					Point2D ptCross = (Point2D)listCross[0];
					// Direction from the first crossing to the cursor, in degrees; that single
					// crossing decides the direction for all outlines.
					double dAngleHV = GeometryEngine2D.Degree(ptCross,new Point2D(arrPt[0],arrPt[1]));
				
					double dAngle1 = (double)listAngle1[0];
					double dAngle2 = (double)listAngle2[0];

					// Each beam axis is tried in both senses, a and a+180, because the cursor may
					// lie on either side of the crossing.
					double dAngle1_1 = dAngle1+180;
					double dAngle2_1 = dAngle2+180;

					if(dAngle1 > 360) dAngle1 -= 360;
					if(dAngle2 > 360) dAngle2 -= 360;
					if(dAngle1_1 > 360) dAngle1_1 -= 360;
					if(dAngle2_1 > 360) dAngle2_1 -= 360;

					double dAngle1_2;
					// The absolute difference is folded into 0..90, giving the acute angle between
					// the cursor ray and the axis: with a=0 and the cursor at 30 degrees,
					// |30-0|=30 and |30-180|=150 folds to 30, so dAngle1_2 is 30.
					double dAngle1_0 = Math.Abs(dAngleHV - dAngle1);
					double dAngle1_0_1 = Math.Abs(dAngleHV - dAngle1_1);
					if(dAngle1_0 > 180) dAngle1_0 = dAngle1_0-180;
					if(dAngle1_0 > 90) dAngle1_0 = 180 - dAngle1_0;
					if(dAngle1_0_1 > 180) dAngle1_0_1 = dAngle1_0_1-180;
					if(dAngle1_0_1 > 90) dAngle1_0_1 = 180 - dAngle1_0_1;
					if(dAngle1_0 > dAngle1_0_1) dAngle1_2 = dAngle1_0_1;
					else dAngle1_2 = dAngle1_0;

					double dAngle2_2;
					double dAngle2_0 = Math.Abs(dAngleHV - dAngle2);
					double dAngle2_0_1 = Math.Abs(dAngleHV - dAngle2_1);
					if(dAngle2_0 > 180) dAngle2_0 = dAngle2_0-180;
					if(dAngle2_0 > 90) dAngle2_0 = 180 - dAngle2_0;
					if(dAngle2_0_1 > 180) dAngle2_0_1 = dAngle2_0_1-180;
					if(dAngle2_0_1 > 90) dAngle2_0_1 = 180 - dAngle2_0_1;
					if(dAngle2_0 > dAngle2_0_1) dAngle2_2 = dAngle2_0_1;
					else dAngle2_2 = dAngle2_0;

					// The beam whose axis lies nearer the cursor direction wins: with beam 1 at 0,
					// beam 2 at 90 and the cursor at 30, 30 is not above 60, so direction 1. A tie
					// also gives 1.
					if(dAngle1_2 > dAngle2_2) nDirection = 2;
					else nDirection = 1;
					#endregion
				}


				// listPolyline_D1 and listPolyline_D2 have the same length, since Execute adds to
				// both in one loop.
				for(int i=0;i<listPolyline_D1.Count;i++)
				{
					VDrawI5.vdPolyline plCur = null;
					if(1 == nDirection)
						plCur = (VDrawI5.vdPolyline)listPolyline_D1[i];
					else if(2 == nDirection)
						plCur = (VDrawI5.vdPolyline)listPolyline_D2[i];

					e.render.DrawEntity((vdFigure)plCur);
				}
				
			}

		}

		/// <summary>
		/// Runs the whole command: selection, crossing search, building both polyline sets, waiting
		/// for a point, then adding the chosen set. Returns false when nothing is selected, the
		/// wait is cancelled or no point comes back.
		/// </summary>
		public override bool Execute()
		{
			#region 选择对象
			// The drawing control's previous selection set is used when it holds figures, so a
			// selection made before the command starts is reused.
			VDrawI5.vdSelection selSet = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

			if(selSet.Count == 0)
			{
				// The count is tested again after Select, so the command returns false if this set
				// is still empty.
				if(false == Select())
					return false;
			}
			foreach(vdFigure mVdFigure in selSet)
			{
				mVdFigure.HighLight = VdConstHighLight.vdhlDot;
			}

			if(selSet.Count == 0)	
				return false;

			ArrayList listSelSet = new ArrayList();
			foreach(vdFigure mvdFigure in selSet)
				listSelSet.Add(mvdFigure);

            // DisposeCrossing splits the selection into straight and curved beam objects, the
            // types the crossing routines cast to.
            listLineBeam = DisposeCrossing.GetAllLineEntity(listSelSet);
            listArcBeam = DisposeCrossing.GetAllArcEntity(listSelSet);

			// Advances the step counter tested by GetPrompt, DrawDynamicDraft and InputDispose;
			// the preview and the f and s keys act only at step 2.
			nStep++;

			#endregion

			ArrayList listPL = new ArrayList();
			listPolyline_D1 = new ArrayList();
			listPolyline_D2 = new ArrayList();

			listAngle1 = new ArrayList();
			listAngle2 = new ArrayList();
			listCross = new ArrayList();
			// The order of these three calls fixes the order of entries: line-line crossings
			// first, then line-arc, then arc-arc, so index 0, used for the direction choice, is
			// the first line-line crossing when there is one.
			LineEntityCross(listLineBeam,ref listPL,ref listCross,ref listAngle1,ref listAngle2);
			LineArcEntityCross(listLineBeam,listArcBeam,ref listPL,ref listCross,ref listAngle1,ref listAngle2);
			ArcEntityCross(listArcBeam,ref listPL,ref listCross,ref listAngle1,ref listAngle2);

			#region 处理箍筋
			double dAngle1;
			double dAngle2;
			// The crossing routines add one outline to listPL per crossing, from the two beams'
			// widths. Its index has to match listAngle1, listAngle2 and listCross.
			for(int i=0;i<listPL.Count;i++)
			{
				Polyline2D pl = (Polyline2D)listPL[i];
				
				// Stored angles are in degrees while Rotate takes radians.
				dAngle1 = (double)listAngle1[i] * Math.PI /180;
				dAngle2 = (double)listAngle2[i] * Math.PI /180;

				double[] arrPt = (double[])DrawArea.PointToObject((Point2D)listCross[i]);

				VDrawI5.vdPolyline pLine = CreatePolyLine(axvdpro,pl);
				// Moving from (0,0,0) to the crossing shifts the outline by the crossing
				// coordinates, so its origin lands on the crossing, and the rotation then pivots
				// about that same point.
				pLine.Move(new double[3],arrPt);
				pLine.Rotate(arrPt,dAngle1);
				listPolyline_D1.Add(pLine);

				// A second, separate polyline is created for the other direction, so the two sets
				// share no entity.
				pLine = CreatePolyLine(axvdpro,pl);
				pLine.Move(new double[3],arrPt);
				pLine.Rotate(arrPt,dAngle2);
				listPolyline_D2.Add(pLine);
			}

			// Reaching step 2 makes the direction prompt, the preview and the f and s keys active
			// during the wait below.
			nStep ++;
			#endregion

			Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

			// Blocks until the user picks a point; meanwhile DrawDynamicDraft draws the preview
			// and InputDispose handles typed text.
			Object ojGetInput = this.axvdpro.Utility.GetPoint();
			// AfterWaitInput returning true ends the command without adding any polyline.
			if(true == AfterWaitInput())
				return false;

			if(null == ojGetInput)
				return false;

			#region 判断方向
			// The picked point decides the direction by the same folding rule as the preview, so
			// the final set matches what was last shown unless f or s was typed.
			if(!bInputDir && listCross.Count > 0)
			{
				Point2D ptCross = (Point2D)listCross[0];
				double dAngleHV = GeometryEngine2D.Degree(ptCross,new Point2D(((double[])ojGetInput)[0],((double[])ojGetInput)[1]));

				dAngle1 = (double)listAngle1[0];
				dAngle2 = (double)listAngle2[0];

				double dAngle1_1 = dAngle1+180;
				double dAngle2_1 = dAngle2+180;

				if(dAngle1 > 360) dAngle1 -= 360;
				if(dAngle2 > 360) dAngle2 -= 360;
				if(dAngle1_1 > 360) dAngle1_1 -= 360;
				if(dAngle2_1 > 360) dAngle2_1 -= 360;

				double dAngle1_2;
				double dAngle1_0 = Math.Abs(dAngleHV - dAngle1);
				double dAngle1_0_1 = Math.Abs(dAngleHV - dAngle1_1);
				if(dAngle1_0 > 180) dAngle1_0 = dAngle1_0-180;
				if(dAngle1_0 > 90) dAngle1_0 = 180 - dAngle1_0;
				if(dAngle1_0_1 > 180) dAngle1_0_1 = dAngle1_0_1-180;
				if(dAngle1_0_1 > 90) dAngle1_0_1 = 180 - dAngle1_0_1;
				if(dAngle1_0 > dAngle1_0_1) dAngle1_2 = dAngle1_0_1;
				else dAngle1_2 = dAngle1_0;

				double dAngle2_2;
				double dAngle2_0 = Math.Abs(dAngleHV - dAngle2);
				double dAngle2_0_1 = Math.Abs(dAngleHV - dAngle2_1);
				if(dAngle2_0 > 180) dAngle2_0 = dAngle2_0-180;
				if(dAngle2_0 > 90) dAngle2_0 = 180 - dAngle2_0;
				if(dAngle2_0_1 > 180) dAngle2_0_1 = dAngle2_0_1-180;
				if(dAngle2_0_1 > 90) dAngle2_0_1 = 180 - dAngle2_0_1;
				if(dAngle2_0 > dAngle2_0_1) dAngle2_2 = dAngle2_0_1;
				else dAngle2_2 = dAngle2_0;

				if(dAngle1_2 > dAngle2_2) nDirection = 2;
				else nDirection = 1;
			}
			#endregion
			
			// The hatch layer setup runs once before the loop; each added polyline is then given
			// its own named layer.
			Settings.Instance.InitializeLayer(LayerEnum.vdHATCH,DrawArea);
			for(int i=0;i<listPolyline_D1.Count;i++)
			{
				VDrawI5.vdPolyline plCur = null;
				if(1 == nDirection)
					plCur = (VDrawI5.vdPolyline)listPolyline_D1[i];
				else if(2 == nDirection)
					plCur = (VDrawI5.vdPolyline)listPolyline_D2[i];

				// Only the chosen set is added to the document; the other set is never added.
				axvdpro.ActiveDocument.Entities.AddItem(plCur);
				plCur.LayerName = "钢筋线";

				plCur.Invalidate();
			}
			return true;
		}

		/// <summary>
		/// Turns a Polyline2D into a drawing-control polyline with the same vertices, closed flag
		/// and arcs.
		/// </summary>
		private VDrawI5.vdPolyline CreatePolyLine(AxVDrawLib5.AxVDraw axvdpro,Polyline2D pline)
		{
			VDrawI5.vdPolyline pPolyline = (VDrawI5.vdPolyline)axvdpro.CreateInstance(VdConstObjectType.vdPolyline);
			pPolyline.VertexList = Common.TransPLineToDouble(pline);
			if(true == pline.IsClosed)
			{
				pPolyline.flag = VdConstPlineFlag.vdUPClosed;
			}
			for(int i = 0; i < pline.VertexCount; i ++)
			{
				double bulge = pline.GetBulge(i);
				double len = GeometryEngine2D.Dist2P(pline.GetPoint(i),pline.GetPoint(i+1));
				// The standard polyline bulge is 2*h/c for arc height h over chord c, so the
				// Polyline2D value is taken as a height in drawing units: height 5 on a chord of
				// 10 gives 1.0, a half circle.
				double dBulge = 2 * bulge/len;
				pPolyline.SetBulge(i,dBulge);
			}
			return pPolyline;
		}





		#region 线条交点
		/// <summary>
		/// Checks each unordered pair of straight beams once and records a crossing when their edge
		/// lines meet in one of the accepted patterns.
		/// </summary>
		private void LineEntityCross(ArrayList listLineEntity,ref ArrayList listPL,ref ArrayList listCross,ref ArrayList listAngle1,ref ArrayList listAngle2)
		{	
			Point2D ptCross=new Point2D();

			Point2D pt_1 = new Point2D();
			Point2D pt_2 = new Point2D();
			Point2D pt_3 = new Point2D();
			Point2D pt_4 = new Point2D();

			for(int i=0;i<listLineEntity.Count;i++)
			{
				for(int j=i+1;j<listLineEntity.Count;j++)
				{
					LineEntity LineEntity1 = (LineEntity)listLineEntity[i];
					LineEntity LineEntity2 = (LineEntity)listLineEntity[j];
				
					double dAngle = 0;
					double dAngle1 = 0;
					double dAngle2 = 0;
					// Pairs whose centre-line directions differ by under 0.1 degree, or by nearly
					// 360, are skipped as parallel, since their centre lines have no single
					// meeting point.
					dAngle = GeometryEngine2D.Degree(LineEntity1.ptStart,LineEntity1.ptEnd)
						   - GeometryEngine2D.Degree(LineEntity2.ptStart,LineEntity2.ptEnd);
					if(Math.Abs(dAngle) < 0.1 || Math.Abs(dAngle - 360) < 0.1)
					{
						continue;
					}

					// Each beam has an up and a down edge segment; the four results test up-up,
					// up-down, down-up and down-down, with 1 taken as a crossing.
					int nCross1 = GeometryEngine2D.CrossSegSeg(LineEntity1.ptUpLineStart,LineEntity1.ptUpLineEnd,
						     LineEntity2.ptUpLineStart,LineEntity2.ptUpLineEnd,ref pt_1);
					int nCross2 = GeometryEngine2D.CrossSegSeg(LineEntity1.ptUpLineStart,LineEntity1.ptUpLineEnd,
						     LineEntity2.ptDownLineStart,LineEntity2.ptDownLineEnd,ref pt_2);
					int nCross3 = GeometryEngine2D.CrossSegSeg(LineEntity1.ptDownLineStart,LineEntity1.ptDownLineEnd,
						     LineEntity2.ptUpLineStart,LineEntity2.ptUpLineEnd,ref pt_3);
					int nCross4 = GeometryEngine2D.CrossSegSeg(LineEntity1.ptDownLineStart,LineEntity1.ptDownLineEnd,
    					 LineEntity2.ptDownLineStart,LineEntity2.ptDownLineEnd,ref pt_4);

					// Accepted when all four edges cross, when one edge of the first beam crosses
					// both edges of the second, or when both edges of the first beam cross one
					// edge of the second; other combinations, such as three crossings, record
					// nothing.
					if( (nCross1 == 1 && nCross2 == 1 && nCross3 == 1 && nCross4 == 1) ||  //四线重叠
						(nCross1 == 0 && nCross2 == 0 && nCross3 == 1 && nCross4 == 1) ||
						(nCross1 == 1 && nCross2 == 1 && nCross3 == 0 && nCross4 == 0) ||
						(nCross1 == 0 && nCross2 == 1 && nCross3 == 0 && nCross4 == 1) ||
						(nCross1 == 1 && nCross2 == 0 && nCross3 == 1 && nCross4 == 0) )
					{
						// The crossing point is where the infinite centre lines meet, not one of
						// the edge crossings.
						GeometryEngine2D.CrossLineLine(new Line2D(LineEntity1.ptStart,LineEntity1.ptEnd),
							                           new Line2D(LineEntity2.ptStart,LineEntity2.ptEnd),ref ptCross);
							
						dAngle1 = GeometryEngine2D.Degree(LineEntity1.ptStart,LineEntity1.ptEnd);
						dAngle2 = GeometryEngine2D.Degree(LineEntity2.ptStart,LineEntity2.ptEnd);

						// The outline is sized from both widths, and the four appends together
						// keep the parallel lists aligned.
						listPL.Add(CmdBeamDJStirrup.AddStirrup(LineEntity1.Width,LineEntity2.Width));
						listAngle1.Add(dAngle1);
						listAngle2.Add(dAngle2);
						listCross.Add(ptCross);
					}
				}
			}
		}

		/// <summary>
		/// Tests each straight beam against each curved beam, using the line's two edge segments
		/// against the arc's outer and inner edge arcs.
		/// </summary>
		private void LineArcEntityCross(ArrayList listLineEntity,ArrayList listArcEntity,ref ArrayList listPL,ref ArrayList listCross,ref ArrayList listAngle1,ref ArrayList listAngle2)
		{
			Point2D pt_1 = new Point2D(); 
			Point2D pt_2 = new Point2D();
			Point2D pt_3 = new Point2D();
			Point2D pt_4 = new Point2D();
			Point2D pt_5 = new Point2D();
			Point2D pt_6 = new Point2D();
			Point2D pt_7 = new Point2D();
			Point2D pt_8 = new Point2D();

			foreach(LineEntity LineEntity1 in listLineEntity)
			{
				foreach(ArcEntity ArcEntity1 in listArcEntity)
				{
					// Sweep is end minus start, plus 2*pi when the end angle is smaller, so an arc
					// passing angle 0 stays positive: start 5.5 and end 0.5 give 0.5-5.5+6.283 =
					// 1.283 radians.
					double dAngleDiff = ArcEntity1.UpEndAngle - ArcEntity1.UpStartAngle;
					if(ArcEntity1.UpEndAngle < ArcEntity1.UpStartAngle)
						dAngleDiff += 2 * Math.PI;
					Arc2D arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.OuterRadius,ArcEntity1.UpStartAngle,dAngleDiff);
					// nCross1 to nCross4 test up edge with outer arc, up edge with inner arc, down
					// edge with outer arc and down edge with inner arc.
					int nCross1 = GeometryEngine2D.CrossSegArc(LineEntity1.ptUpLineStart,LineEntity1.ptUpLineEnd,arcTemp,ref pt_1,ref pt_2);

					dAngleDiff = ArcEntity1.DownEndAngle-ArcEntity1.DownStartAngle;
					if(ArcEntity1.DownEndAngle < ArcEntity1.DownStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.InnerRadius,ArcEntity1.DownStartAngle,dAngleDiff);
					int nCross2 = GeometryEngine2D.CrossSegArc(LineEntity1.ptUpLineStart,LineEntity1.ptUpLineEnd,arcTemp,ref pt_3,ref pt_4);

					dAngleDiff = ArcEntity1.UpEndAngle-ArcEntity1.UpStartAngle;
					if(ArcEntity1.UpEndAngle < ArcEntity1.UpStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.OuterRadius,ArcEntity1.UpStartAngle,dAngleDiff);
					int nCross3 = GeometryEngine2D.CrossSegArc(LineEntity1.ptDownLineStart,LineEntity1.ptDownLineEnd,arcTemp,ref pt_5,ref pt_6);

					dAngleDiff = ArcEntity1.DownEndAngle-ArcEntity1.DownStartAngle;
					if(ArcEntity1.DownEndAngle < ArcEntity1.DownStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.InnerRadius,ArcEntity1.DownStartAngle,dAngleDiff);
					int nCross4 = GeometryEngine2D.CrossSegArc(LineEntity1.ptDownLineStart,LineEntity1.ptDownLineEnd,arcTemp,ref pt_7,ref pt_8);

					dAngleDiff = ArcEntity1.EndAngle-ArcEntity1.StartAngle;
					if(ArcEntity1.EndAngle < ArcEntity1.StartAngle)
						dAngleDiff += 2 * Math.PI;
					// Centre arc at the mean of the outer and inner radii.
					Arc2D arc2d = new Arc2D(ArcEntity1.ptCenter,(ArcEntity1.OuterRadius+ArcEntity1.InnerRadius)*0.5,ArcEntity1.StartAngle,dAngleDiff);
					// Replaces any pt_1 and pt_2 found along the edges with the two points where
					// the straight centre line meets the curved beam's centre circle. The one nearer
					// an edge crossing is kept in pt_1.
					GeometryEngine2D.CrossLineCircle(new Line2D(LineEntity1.ptStart,LineEntity1.ptEnd),arc2d.Center,arc2d.Radius,ref pt_1,ref pt_2);
					// The reference is the up edge's inner-arc crossing when there is exactly one,
					// otherwise the down edge's outer-arc crossing.
					Point2D ptRef = (nCross2 == 1) ? pt_3 : pt_5;
					if(GeometryEngine2D.Dist2P(pt_2,ptRef) < GeometryEngine2D.Dist2P(pt_1,ptRef))
					{
						Point2D ptSwap = pt_1;
						pt_1 = pt_2;
						pt_2 = ptSwap;
					}

					// Same accepted patterns as for two straight beams, with the arc's outer and
					// inner edges in place of the second beam's up and down edges.
					if( (nCross1 == 1 && nCross2 == 1 && nCross3 == 1 && nCross4 == 1) ||
						(nCross1 == 0 && nCross2 == 0 && nCross3 == 1 && nCross4 == 1) ||
						(nCross1 == 1 && nCross2 == 1 && nCross3 == 0 && nCross4 == 0) ||
						
						(nCross1 == 0 && nCross2 == 1 && nCross3 == 0 && nCross4 == 1) ||
						(nCross1 == 1 && nCross2 == 0 && nCross3 == 1 && nCross4 == 0) )
					{
						// 线条和拱发生碰撞以上层线条为准
						// 下层箍筋要从箍筋中心点的角度
						
						if((nCross1==1 && nCross2==1 && nCross3==1 && nCross4==1) ||
							(nCross1==1 && nCross2==1 && nCross3==0 && nCross4==0) ||
							(nCross1==1 && nCross2==0 && nCross3==1 && nCross4==0) )
						{
							if( GeometryEngine2D.Dist2P(pt_1,pt_3) > GeometryEngine2D.Dist2P(pt_1,pt_4))
							{
								Point2D pttemp = pt_3;
								pt_3 = pt_4;
								pt_4 = pttemp;
							}
						}
						if( nCross1==0 && nCross2==1 && nCross3==0 && nCross4==1 )
						{
							if( GeometryEngine2D.Dist2P(pt_2,pt_3) > GeometryEngine2D.Dist2P(pt_2,pt_4) )
							{
								Point2D pttemp = pt_3;
								pt_3 = pt_4;
								pt_4 = pttemp;
							}
						}
						if( nCross1==0 && nCross2==0 && nCross3==1 && nCross4==1 )
						{
							if( GeometryEngine2D.Dist2P(pt_5,pt_3) > GeometryEngine2D.Dist2P(pt_5,pt_4) )
							{
								Point2D pttemp = pt_3;
								pt_3 = pt_4;
								pt_4 = pttemp;
							}
						}


						// 交点取外拱与线的交点
						if( (nCross1==1 && nCross2==1 && nCross3==1 && nCross4==1) ||
							(nCross1==0 && nCross2==0 && nCross3==1 && nCross4==1) ||
							(nCross1==1 && nCross2==1 && nCross3==0 && nCross4==0) ||
							(nCross1==0 && nCross2==1 && nCross3==0 && nCross4==1) ||
							(nCross1==1 && nCross2==0 && nCross3==1 && nCross4==0) )
						{
							// The arc's direction at the crossing is its tangent, the angle from
							// the centre to pt_1 plus 90 degrees; values above 360 are kept here
							// and wrapped only in the direction choice.
							double dAngle1 = GeometryEngine2D.Degree(LineEntity1.ptStart,LineEntity1.ptEnd);
							double dAngle2 = GeometryEngine2D.Degree(ArcEntity1.ptCenter,pt_1)+90;

							listPL.Add(CmdBeamDJStirrup.AddStirrup(LineEntity1.Width,ArcEntity1.Width));
							listAngle1.Add(dAngle1);
							listAngle2.Add(dAngle2);
							listCross.Add(pt_1);
						}
						if( (nCross1 == 2 && nCross2 == 2 && nCross3 == 2 && nCross4 == 2) ||
							(nCross1 == 0 && nCross2 == 0 && nCross3 == 2 && nCross4 == 2) ||
							(nCross1 == 2 && nCross2 == 2 && nCross3 == 0 && nCross4 == 0) ||
							(nCross1 == 0 && nCross2 == 2 && nCross3 == 0 && nCross4 == 2) ||
							(nCross1 == 2 && nCross2 == 0 && nCross3 == 2 && nCross4 == 0) )
						{
							double dAngle1 = GeometryEngine2D.Degree(LineEntity1.ptStart,LineEntity1.ptEnd);
							double dAngle2 = GeometryEngine2D.Degree(ArcEntity1.ptCenter,pt_2)+90;

							listPL.Add(CmdBeamDJStirrup.AddStirrup(LineEntity1.Width,ArcEntity1.Width));
							listAngle1.Add(dAngle1);
							listAngle2.Add(dAngle2);
							listCross.Add(pt_2);
						}
					}
				}
			}
		}

		/// <summary>
		/// Tests each unordered pair of curved beams, crossing the first beam's outer and inner
		/// edge arcs with the second's.
		/// </summary>
		private void ArcEntityCross(ArrayList listArcEntity,ref ArrayList listPL,ref ArrayList listCross,ref ArrayList listAngle1,ref ArrayList listAngle2)
		{
			Point2D pt_1 = new Point2D();
			Point2D pt_2 = new Point2D();
			Point2D pt_3 = new Point2D();
			Point2D pt_4 = new Point2D();
			Point2D pt_5 = new Point2D();
			Point2D pt_6 = new Point2D();
			Point2D pt_7 = new Point2D();
			Point2D pt_8 = new Point2D();

			for(int i=0;i<listArcEntity.Count;i++)
			{
				for(int j=i+1;j<listArcEntity.Count;j++)
				{
					ArcEntity ArcEntity1 = (ArcEntity)listArcEntity[i];
					ArcEntity ArcEntity2 = (ArcEntity)listArcEntity[j];

					double dAngleDiff = ArcEntity1.UpEndAngle-ArcEntity1.UpStartAngle;
					if(ArcEntity1.UpEndAngle < ArcEntity1.UpStartAngle)
						dAngleDiff += 2 * Math.PI;
					Arc2D arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.OuterRadius,ArcEntity1.UpStartAngle,dAngleDiff);
					dAngleDiff = ArcEntity2.UpEndAngle-ArcEntity2.UpStartAngle;
					if(ArcEntity2.UpEndAngle < ArcEntity2.UpStartAngle)
						dAngleDiff += 2 * Math.PI;
					Arc2D arcTemp2 = new Arc2D(ArcEntity2.ptCenter,ArcEntity2.OuterRadius,ArcEntity2.UpStartAngle,dAngleDiff);
					// nCross1 to nCross4 test outer-outer, outer-inner, inner-outer and
					// inner-inner edge arcs of the two beams.
					int nCross1 = GeometryEngine2D.CrossArcArc(arcTemp,arcTemp2,ref pt_1,ref pt_2);

					dAngleDiff = ArcEntity1.UpEndAngle-ArcEntity1.UpStartAngle;
					if(ArcEntity1.UpEndAngle < ArcEntity1.UpStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.OuterRadius,ArcEntity1.UpStartAngle,dAngleDiff);
					dAngleDiff = ArcEntity2.DownEndAngle-ArcEntity2.DownStartAngle;
					if(ArcEntity2.DownEndAngle < ArcEntity2.DownStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp2 = new Arc2D(ArcEntity2.ptCenter,ArcEntity2.InnerRadius,ArcEntity2.DownStartAngle,dAngleDiff);
					int nCross2 = GeometryEngine2D.CrossArcArc(arcTemp,arcTemp2,ref pt_3,ref pt_4);

					dAngleDiff = ArcEntity1.DownEndAngle-ArcEntity1.DownStartAngle;
					if(ArcEntity1.DownEndAngle < ArcEntity1.DownStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.InnerRadius,ArcEntity1.DownStartAngle,dAngleDiff);
					dAngleDiff = ArcEntity2.UpEndAngle-ArcEntity2.UpStartAngle;
					if(ArcEntity2.UpEndAngle < ArcEntity2.UpStartAngle)
						dAngleDiff += 2 * Math.PI;
					int nCross3 = GeometryEngine2D.CrossArcArc(arcTemp,new Arc2D(ArcEntity2.ptCenter,ArcEntity2.OuterRadius,ArcEntity2.UpStartAngle,dAngleDiff),ref pt_5,ref pt_6);

					dAngleDiff = ArcEntity1.DownEndAngle-ArcEntity1.DownStartAngle;
					if(ArcEntity1.DownEndAngle < ArcEntity1.DownStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp = new Arc2D(ArcEntity1.ptCenter,ArcEntity1.InnerRadius,ArcEntity1.DownStartAngle,dAngleDiff);
					dAngleDiff = ArcEntity2.DownEndAngle-ArcEntity2.DownStartAngle;
					if(ArcEntity2.DownEndAngle < ArcEntity2.DownStartAngle)
						dAngleDiff += 2 * Math.PI;
					arcTemp2 = new Arc2D(ArcEntity2.ptCenter,ArcEntity2.InnerRadius,ArcEntity2.DownStartAngle,dAngleDiff);
					int nCross4 = GeometryEngine2D.CrossArcArc(arcTemp,arcTemp2,ref pt_7,ref pt_8);

					dAngleDiff = ArcEntity1.EndAngle-ArcEntity1.StartAngle;
					if(ArcEntity1.EndAngle < ArcEntity1.StartAngle)
						dAngleDiff += 2 * Math.PI;
					Arc2D arctemp1 = new Arc2D(ArcEntity1.ptCenter,(ArcEntity1.OuterRadius+ArcEntity1.InnerRadius)*0.5,ArcEntity1.StartAngle,dAngleDiff);
					dAngleDiff = ArcEntity2.EndAngle-ArcEntity2.StartAngle;
					if(ArcEntity2.EndAngle < ArcEntity2.StartAngle)
						dAngleDiff += 2 * Math.PI;
					Arc2D arctemp2 = new Arc2D(ArcEntity2.ptCenter,(ArcEntity2.OuterRadius+ArcEntity2.InnerRadius)*0.5,ArcEntity2.StartAngle,dAngleDiff);
					// As with line and arc, the crossing points are replaced by where the two
					// centre circles meet. The one nearer an edge crossing is kept in pt_1.
					GeometryEngine2D.CrossCircleCircle(arctemp1.Center,arctemp1.Radius,arctemp2.Center,arctemp2.Radius,ref pt_1,ref pt_2);
					Point2D ptRef = (nCross2 == 1) ? pt_3 : pt_5;
					if(GeometryEngine2D.Dist2P(pt_2,ptRef) < GeometryEngine2D.Dist2P(pt_1,ptRef))
					{
						Point2D ptSwap = pt_1;
						pt_1 = pt_2;
						pt_2 = ptSwap;
					}

					// Same five accepted patterns as in the other two crossing routines.
					if( (nCross1 == 1 && nCross2 == 1 && nCross3 == 1 && nCross4 == 1) ||
						(nCross1 == 0 && nCross2 == 0 && nCross3 == 1 && nCross4 == 1) ||
						(nCross1 == 1 && nCross2 == 1 && nCross3 == 0 && nCross4 == 0) ||
						(nCross1 == 0 && nCross2 == 1 && nCross3 == 0 && nCross4 == 1) ||
						(nCross1 == 1 && nCross2 == 0 && nCross3 == 1 && nCross4 == 0) )
					{	
						// 线条和拱发生碰撞以上层线条为准
						// 下层箍筋要从箍筋中心点的角度

						if((nCross1==1 && nCross2==1 && nCross3==1 && nCross4==1) ||
							(nCross1==1 && nCross2==1 && nCross3==0 && nCross4==0) ||
							(nCross1==1 && nCross2==0 && nCross3==1 && nCross4==0) )
						{
							if( GeometryEngine2D.Dist2P(pt_1,pt_3) > GeometryEngine2D.Dist2P(pt_1,pt_4))
							{
								Point2D pttemp = pt_3;
								pt_3 = pt_4;
								pt_4 = pttemp;
							}
						}
						if( nCross1==0 && nCross2==1 && nCross3==0 && nCross4==1)
						{
							if( GeometryEngine2D.Dist2P(pt_2,pt_3) > GeometryEngine2D.Dist2P(pt_2,pt_4) )
							{
								Point2D pttemp = pt_3;
								pt_3 = pt_4;
								pt_4 = pttemp;
							}
						}
						if( nCross1==0 && nCross2==0 && nCross3==1 && nCross4==1 )
						{
							if( GeometryEngine2D.Dist2P(pt_5,pt_3) > GeometryEngine2D.Dist2P(pt_5,pt_4) )
							{
								Point2D pttemp = pt_3;
								pt_3 = pt_4;
								pt_4 = pttemp;
							}
						}


						// 交点
						if( (nCross1==1 && nCross2==1 && nCross3==1 && nCross4==1) ||
							(nCross1==0 && nCross2==0 && nCross3==1 && nCross4==1) ||
							(nCross1==1 && nCross2==1 && nCross3==0 && nCross4==0) ||
							(nCross1==0 && nCross2==1 && nCross3==0 && nCross4==1) ||
							(nCross1==1 && nCross2==0 && nCross3==1 && nCross4==0) )
						{	
							// Both directions are tangents at the same crossing point, each taken
							// from its own arc centre.
							double dAngle1 = GeometryEngine2D.Degree(ArcEntity1.ptCenter,pt_1)+90;
							double dAngle2 = GeometryEngine2D.Degree(ArcEntity2.ptCenter,pt_1)+90;

							listPL.Add(CmdBeamDJStirrup.AddStirrup(ArcEntity1.Width,ArcEntity2.Width));
							listAngle1.Add(dAngle1);
							listAngle2.Add(dAngle2);
							listCross.Add(pt_1);
						}
						if( (nCross1==0 && nCross2==2 && nCross3==0 && nCross4==2) ||
							(nCross1==0 && nCross2==0 && nCross3==2 && nCross4==2) ||
							(nCross1==2 && nCross2==2 && nCross3==0 && nCross4==0) ||
							(nCross1==0 && nCross2==2 && nCross3==0 && nCross4==2) ||
							(nCross1==2 && nCross2==0 && nCross3==2 && nCross4==0) )
						{
							double dAngle1 = GeometryEngine2D.Degree(ArcEntity1.ptCenter,pt_2)+90;
							double dAngle2 = GeometryEngine2D.Degree(ArcEntity2.ptCenter,pt_2)+90;

							listPL.Add(CmdBeamDJStirrup.AddStirrup(ArcEntity1.Width,ArcEntity2.Width));
							listAngle1.Add(dAngle1);
							listAngle2.Add(dAngle2);
							listCross.Add(pt_2);
						}
					}
				}
			}
		}

		#endregion

		private VDrawI5.vdBlock AddStirrup(Object obj,Point2D ptCross)
		{
			VDrawI5.vdBlock blk = (VDrawI5.vdBlock)axvdpro.CreateInstance(VdConstObjectType.vdBlock);

			double fwidth;
			double fAngle;
			if(obj is LineEntity)
			{
				fwidth = ((LineEntity)obj).Width;
				fAngle = GeometryEngine2D.Degree(((LineEntity)obj).ptStart,((LineEntity)obj).ptEnd);
			}
			else if(obj is ArcEntity)
			{
				fwidth = ((ArcEntity)obj).Width;
				fAngle = GeometryEngine2D.Degree(((ArcEntity)obj).ptCenter,ptCross)+90;
				if(fAngle > 360)
					fAngle -=360;
			}
			return blk;
		}

		/// <summary>
		/// Maps the step number to a prompt resource: step 1 gives the type prompt, step 2 the
		/// direction prompt, anything else an empty string.
		/// </summary>
		protected override string GetPrompt ( int nStepNo )
		{
			string ret = string.Empty;
			switch(nStepNo)
			{
				case 1 :
					ret = stringParserService.Parse("${res:CMD.Prompt.CmdBeamAddtionalStirrup.Switch Type}");
					break;
				case 2 :
					ret = stringParserService.Parse("${res:CMD.Prompt.CmdBeamAddtionalStirrup.Switch Direction}");
					break;
				case 0 :
				default :
					break;
			}
			return ret;
		}

		/// <summary>
		/// Handles text typed during the command: at step 2, f or s in either case fixes the
		/// direction, and any other text goes to the drawing control.
		/// </summary>
		public override void InputDispose(string strIn)
		{
			if(2 == nStep)
			{
				if(strIn.ToLower() == "f")
				{
					// bInputDir stops DrawDynamicDraft and Execute from overriding this choice
					// with the cursor direction.
					bInputDir = true;
					nDirection = 1;
					// The refresh makes the preview redraw with the newly chosen set.
					axvdpro.ReFresh();
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.CmdBeamAddtionalStirrup.First Direction}")+"\n");
					
					return;
				}
				else if(strIn.ToLower() == "s")
				{
					bInputDir = true;
					nDirection = 2;
					axvdpro.ReFresh();
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.CmdBeamAddtionalStirrup.Second Direction}") + "\n");
					return;
				}
			}


			// When the drawing control accepts the text and CheckRegEx gives less than 1 for the
			// pattern "Position", an invalid-point message is shown.
			if(true == axvdpro.PostCommandString(strIn))
			{
				string strPattern = @"Position"; 
				int nRet = CheckRegEx(strIn,strPattern);

                if (nRet < 1)
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
			}
		}

		#endregion
	}

}
