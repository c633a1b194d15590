/*
 * Builds beams from the axis lines and single arcs inside a window the user drags, repeating until
 * a corner pick comes back null. PreExecute creates the named selection SELECT_AXIS and hooks the
 * dialog's abort event. Initialize clears and removes that selection, unhooks the event and hides
 * the dialog. Each pass of Execute keeps only axis figures in the window, and GetBeamAxis trims
 * each one to the span between its first and last crossing with other axes. DrawBeamByAxis draws
 * two border figures per span on the beam layer before the line borders go to
 * ExcuteBeamWallColumnCross. DoubleLine pairs two border figures, with an optional axis, and
 * compares pairs regardless of which border is left.
 */
using System;
using System.Windows.Forms;
using BELSAZO.Common.Geometry2D;
using BELSAZO.Common.Types;

using BELSAZO.MAF.AbstractGUI;

using BELSAZO.CAD.Gui.beam;
using BELSAZO.CAD.Property;
using BELSAZO.DrawLib;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Create beams along the selected axis lines and arcs
	/// </summary>
	class CmdBeamByAxis : AbstractBeamColumnWallCross
	{
		private double BeamWidth;
		private bool IsMainBeam;
		private bool IsRealLine;
		private BeamByAxisDlg addbeambyaxis;
		/// <summary>
		/// Named document selection created in PreExecute and torn down in Initialize; Execute
		/// reuses it for every window.
		/// </summary>
		private VDrawI5.vdSelection SelectAxis;					///< 轴线选择集
		private VDrawI5.vdSelection BeamAxis;						// 梁轴线选择集

		/// <summary>
		/// The dialog is created once per command object and owned by the workbench form, so it
		/// stays above the main window while the picks run.
		/// </summary>
		public CmdBeamByAxis()
		{
			strID = "ZHXBL";
			addbeambyaxis = new BeamByAxisDlg(stringParserService);
			addbeambyaxis.Owner = (Form)WorkbenchSingleton.Workbench;
		}

		#region 事件处理

		/// <summary>
		/// An abort from the dialog cancels the pending point or corner input of the running
		/// command action.
		/// </summary>
		private void addbeambyaxis_eventAbort(object sender, EventArgs e)
		{
			axvdpro.CommandAction.Cancel();
		}

		#endregion

		/// <summary>
		/// The raw dialog width is replaced by its ApplyScale result before any offsets are
		/// computed.
		/// </summary>
		private void InitialScale()
		{
			BeamWidth = ApplyScale(BeamWidth);
		}

		/// <summary>
		/// Returns false without creating the selection or subscribing when the base check fails.
		/// </summary>
		public override bool PreExecute()
		{
			if(!base.PreExecute()) return false;

			addbeambyaxis.InitializeLanguage("BeamByAxis");

			SelectAxis = axvdpro.ActiveDocument.Selections.Add("SELECT_AXIS");

			addbeambyaxis.eventAbort += new BeamByAxisDlg.AbortEventHandler(addbeambyaxis_eventAbort);

			return true;
		}

		/// <summary>
		/// Undoes PreExecute in reverse. Removing the handler with a new delegate instance works
		/// because C# delegates compare equal on the same target and method.
		/// </summary>
		public override void Initialize()
		{
			SelectAxis.RemoveAll();
			axvdpro.ActiveDocument.Selections.RemoveItem(SelectAxis);

			addbeambyaxis.eventAbort -= new BeamByAxisDlg.AbortEventHandler(addbeambyaxis_eventAbort);
			addbeambyaxis.Hide();

			base.Initialize();
		}

		/// <summary>
		/// Loops window picks. A null first point or null corner breaks out of the loop, and a true
		/// AfterWaitInput returns false at once. The while condition is only reached with both
		/// points non-null, so the loop ends only through those exits.
		/// </summary>
		public override bool Execute()
		{
			object pt1 = null, pt2 = null;			///< 矩形对角顶点
			
			addbeambyaxis.Show();

			do
			{
				// Step and points are reset on each pass so each window starts from the first
				// prompt.
				nStep = 0;
				pt1 = null;
				pt2 = null;
										
				Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
				nStep = 1;
				pt1 = axvdpro.Utility.GetPoint();
				if (AfterWaitInput()) return false;
				if (pt1 == null) { addbeambyaxis.Hide(); break; }

				Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
				nStep = 2;
				pt2 = axvdpro.Utility.GetCorner(pt1);
				if (AfterWaitInput()) return false;
				if (pt2 == null) { addbeambyaxis.Hide(); break; }

				// Width and height come out negative when the corner is left of or below the first
				// point. The rectangle is only used through its bounding box in WhichInRange.
				double width = ((double[])pt2)[0] - ((double[])pt1)[0];
				double height = ((double[])pt2)[1] - ((double[])pt1)[1];
						
				VDrawI5.vdRect winFrame = (VDrawI5.vdRect)axvdpro.CreateInstance((VDrawI5.VdConstObjectType)
					VDrawI5.VdConstObjectType.VdObject_Rectang);
				winFrame.InsertionPoint = pt1;
				winFrame.Width = width;
				winFrame.Height = height;

				// Clears the previous window's figures before selecting with mode "C" between the
				// two corners.
				SelectAxis.RemoveAll();
				SelectAxis.Select("C", pt1, pt2);
				// 找到框选内有效的轴线
				System.Collections.ArrayList listNotAxis = new System.Collections.ArrayList();
				// Non-axis figures are collected first and removed after the loop, so the
				// selection is not changed while it is being enumerated.
				foreach (VDrawI5.vdFigure fig in SelectAxis)
				{
					if (!IsAxisArc(fig) && !IsAxisLine(fig))
					{
						listNotAxis.Add(fig);
					}
				}
				foreach (VDrawI5.vdFigure fig in listNotAxis)
				{
					SelectAxis.RemoveItem(fig);
				}
				
				// 获取当前轴线集中直线和单弧线的交点（交点在框选的窗口内）
				System.Collections.ArrayList listBeamAxis = GetBeamAxis(SelectAxis, winFrame, false);

				// Dialog values are read per pass, so changes made in the dialog between windows
				// apply to the next window.
				BeamWidth = addbeambyaxis.BeamWidth;
				IsMainBeam = addbeambyaxis.IsMainBeam;
				IsRealLine = addbeambyaxis.IsRealLine;
				InitialScale();

				string currentLayer = axvdpro.ActiveDocument.ActiveLayer;
				// The beam layer is made active after GetBeamAxis, which switches to the axis
				// layer and then restores the previous active layer.
				Settings.Instance.InitializeLayer(LayerEnum.BEAM, DrawArea);
				DrawArea.SetActiveLayer2("梁");

				System.Collections.ArrayList listGraph = new System.Collections.ArrayList();
				// Eccentricity is passed as zero, so borders sit symmetrically about each axis.
				DrawBeamByAxis(listBeamAxis, BeamWidth, 0d, ref listGraph);

				// 梁柱墙交接处理和钢筋生成处理
				ExcuteBeamWallColumnCross(listGraph);
			} while (pt2 != null && pt1 != null);

			addbeambyaxis.Hide();

			return true;
		}

		#region 虚基类方法的实现

		/// <summary>
		/// Step 0 and step 1 have prompt texts; any other step yields an empty string.
		/// </summary>
		protected override string GetPrompt(int nStepNo)
		{
			string promptstr = string.Empty;
			switch(nStepNo)
			{
				case 0: promptstr = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"); break;
				case 1: promptstr = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}"); break;
			}                                         
			return promptstr;
		}

		#endregion

		#region 按轴线生成梁，轴线包括直线或单段圆弧

		/// <summary>
		/// Uses &amp;&amp; with short-circuit evaluation: after one axis returns false, the
		/// remaining axes are not drawn. The single-figure overload shown returns true.
		/// </summary>
		private bool DrawBeamByAxis(System.Collections.ArrayList BeamAxises, double BeamWidth, double Eccent,
							  ref System.Collections.ArrayList listGraph)
		{
			bool IsSuccessed = true;
			for(int i=0; i<BeamAxises.Count; i++)
			{
				// The cast assumes every list entry is a vdFigure, which GetBeamAxis guarantees
				// since it adds only vdLine and vdArc instances.
				IsSuccessed = IsSuccessed && DrawBeamByAxis((VDrawI5.vdFigure)BeamAxises[i], BeamWidth, Eccent, ref listGraph);
			}
			return IsSuccessed;
		}

		// 返回梁线集，双线梁返回梁边线，单线梁返回中心线
		private bool DrawBeamByAxis(VDrawI5.vdFigure Axis, double BeamWidth, double Eccent,
						   ref System.Collections.ArrayList listGraph)
		{
			// 双线梁
			// 根据参数的轴线方向，偏移Beamwidth值
			VDrawI5.vdLine line = Axis as VDrawI5.vdLine;
			VDrawI5.vdArc arc = Axis as VDrawI5.vdArc;
			
			// Only X and Y of the axis ends are used, and both borders are written at Z = 0.
			if(line != null)
			{
				Point2D point1 = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
				Point2D point2 = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);
				// The first call moves the ends by half the width plus Eccent. The second call
				// works on those already moved points. With width 300 and Eccent 0 the borders end
				// up at 150 and 150 - 300 = -150 from the axis.
				GeometryEngine2D.LineOffset(ref point1, ref point2, BeamWidth/2+Eccent, BeamWidth/2+Eccent);

				double[] start = new double[3];
				double[] end = new double[3];

				start[0] = point1.x;
				start[1] = point1.y;
				start[2] = 0.0;
				end[0] = point2.x;
				end[1] = point2.y;
				end[2] = 0.0;
				
				VDrawI5.vdLine line1 = (VDrawI5.vdLine)axvdpro.ActiveDocument.Entities.AddLine(start, end);
				line1.Invalidate();

				// Each drawn border line is collected so the cross processing in Execute receives
				// it.
				listGraph.Add(line1);

				GeometryEngine2D.LineOffset(ref point1, ref point2, -BeamWidth, -BeamWidth);
				
				start[0] = point1.x;
				start[1] = point1.y;
				start[2] = 0.0;
				end[0] = point2.x;
				end[1] = point2.y;
				end[2] = 0.0;
				
				VDrawI5.vdLine line2 = (VDrawI5.vdLine)axvdpro.ActiveDocument.Entities.AddLine(start, end);
				line2.Invalidate();

				listGraph.Add(line2);
			}
			else if(arc != null)
			{
				// Arc borders share the axis centre and angles. With radius 5000, width 300 and
				// Eccent 0 the radii are 4850 and 5150. These arcs are drawn and invalidated but
				// are not added to listGraph.
				axvdpro.ActiveDocument.Entities.AddArc(arc.CenterPoint, arc.Radius - BeamWidth/2 + Eccent,
					arc.StartAngle, arc.EndAngle).Invalidate();
				
				axvdpro.ActiveDocument.Entities.AddArc(arc.CenterPoint, arc.Radius + BeamWidth/2 + Eccent,
					arc.StartAngle, arc.EndAngle).Invalidate();
			}

			return true;
		}

		/// <summary>
		/// <b>函数名</b>：HaveBeamAroundAxis<br/><br/>
		/// <b>函数功能</b>：判断给定轴线两侧是否有初始梁的边线<br/><br/>
		/// <b>函数参数</b>：<br/>
		/// VDrawI5.vdFigure Axis	-- 轴线<br/>
		/// double Distance		-- 偏距<br/><br/>
		/// <b>返回值</b>：<br/>
		/// bool					-- <b>true</b> 两侧有线 <b>false</b> 两侧没线<br/>
		/// </summary>
		private bool HaveBeamAroundAxis(VDrawI5.vdFigure Axis, double Distance)
		{
			// Counts border figures that run alongside the axis. The result is true only when at
			// least two such figures are found.
			int nCount = 0;
			bool IsIntersect = false;
			
			// A negative distance is treated as its magnitude. For example, -300 gives 300, so a
			// match needs array[0] ≤ 300 and array[1] > 150.
			Distance = System.Math.Abs(Distance);
			
			for( int j = 0; j < axvdpro.ActiveDocument.Entities.Count; j++)
			{
				VDrawI5.vdFigure figure = axvdpro.ActiveDocument.Entities[j];
				if(!figure.Deleted)
				{
					// Only figures with no intersection against the axis are considered, so
					// borders that cross the axis are never counted.
					object objInt = Axis.IntersectWith(figure, VDrawI5.VdConstInters.VdInters_Red);
					if(objInt == null)
					{
						if(IsBeamBorderLine(figure) || IsBeamBorderArc(figure))
						{
							VDrawI5.vdLine line = Axis as VDrawI5.vdLine;
							VDrawI5.vdArc arc = Axis as VDrawI5.vdArc;
							if(line != null && figure as VDrawI5.vdLine != null)
							{
								double[] array = BeamOperate.RelationOfParallels((VDrawI5.vdFigure)line, figure);
								if(array[0] <= Distance && array[1] > Distance / 2.0)
								{
									nCount++;
								}
							}
							else if(arc != null && figure as VDrawI5.vdArc != null)	// Arc
							{
								VDrawI5.vdArc arc1 = figure as VDrawI5.vdArc;
								// Arcs count only when their centre coordinates exactly equal the
								// axis arc's centre. Concentric borders offset by a computed
								// radius must match bit for bit.
								if(arc != null && arc1 != null &&
									((double[])arc.CenterPoint)[0] == ((double[])arc1.CenterPoint)[0] && 
									((double[])arc.CenterPoint)[1] == ((double[])arc1.CenterPoint)[1])
								{
									double[] array = BeamOperate.RelationOfParallels((VDrawI5.vdFigure)arc, figure);
									if(array[0] <= Distance && array[1] > Distance / 2.0) 
									{
										nCount++;
									}
								}
							}
						}
					}
				}
			}

			// Axis 为边线
			if(nCount >= 2) return true;
			else return false;
		}
		#endregion

		#region 获取交线
		// 这一部分将原有的轴线分隔成大大小小，不连续的轴线
		// 所以不好，要与轴线生成梁截然分开.
		private System.Collections.ArrayList GetBeamAxis(VDrawI5.vdSelection SelAxis, VDrawI5.vdRect Range, bool SubDivide)
		{
			// Builds new axis segments rather than changing the selected figures. Each is created
			// with CreateInstance rather than added through Entities, and serves as input to
			// DrawBeamByAxis.
			System.Collections.ArrayList listGraph = new System.Collections.ArrayList();
			// Saves the active layer so it can be restored at the end after switching to the axis
			// layer.
			string currentLayer = axvdpro.ActiveDocument.ActiveLayer;
			Settings.Instance.InitializeLayer(LayerEnum.AXUIS, DrawArea);
			DrawArea.SetActiveLayer2("轴线");

			for(int i = 0; i < SelAxis.Count; i++)
			{
				Point2D_List ptlist = new Point2D_List();
				ptlist = SearchAxisCrossNodeByAxis(SelAxis[i], SelAxis);
				
				// Only crossings inside the window survive. An axis with fewer than two such
				// crossings produces nothing.
				ptlist = WhichInRange(ptlist, Range);

				VDrawI5.vdLine line = SelAxis[i] as VDrawI5.vdLine;
				VDrawI5.vdArc arc = SelAxis[i] as VDrawI5.vdArc;
				
				// 既然ptlist中的所有点都在选择框内, 故捕捉的轴线交点全部加入到轴线集中
				if(line != null)
				{
					// 如果与其他直线或圆弧相交
					if(ptlist.Count >= 2)
					{
						// subDivide 分割, start...
						if(SubDivide)
						{
							// SubDivide splits at every crossing. Crossings at x = 0, 6000 and
							// 12000 give the pieces 0–6000 and 6000–12000. Without SubDivide, one
							// line from 0 to 12000 is produced.
							for(int j=0; j<ptlist.Count-1; j++)
							{
								double[] start = new double[2];
								double[] end = new double[2];

								start[0] = ptlist[j].x;
								start[1] = ptlist[j].y;
								end[0] = ptlist[j+1].x;
								end[1] = ptlist[j+1].y;

								VDrawI5.vdLine line1 = (VDrawI5.vdLine)axvdpro.CreateInstance(VDrawI5.VdConstObjectType.VdObject_Line);
								line1.StartPoint = start;
								line1.EndPoint = end;

								listGraph.Add(line1);
							}
						}
						// start, ending
						else
						{
							double[] start = new double[2];
							double[] end = new double[2];
							
							start[0] = ptlist[0].x;
							start[1] = ptlist[0].y;
							end[0] = ptlist[ptlist.Count-1].x;
							end[1] = ptlist[ptlist.Count-1].y;
							
							VDrawI5.vdLine line2 = (VDrawI5.vdLine)axvdpro.CreateInstance(VDrawI5.VdConstObjectType.VdObject_Line);
							line2.StartPoint = start;
							line2.EndPoint = end;
							
							listGraph.Add(line2);
						}
						// subDivide 分割 ...end
					}
				}
				else if(arc != null)
				{
					// 如果与其他直线或圆弧相交
					if(ptlist.Count >= 2)
					{
						// subDivide 分割, start...
						if(SubDivide)
						{
							for(int k=0; k<ptlist.Count-1; k++)
							{
								// Direction comes from the sign of EndAngle - StartAngle, so a
								// zero difference counts as clockwise.
								bool IsAnticlock = arc.EndAngle-arc.StartAngle>0?true:false;
								Point2D Center = new Point2D(((double[])arc.CenterPoint)[0], ((double[])arc.CenterPoint)[1]);
								Arc2D Trackarc = new Arc2D(ptlist[k], ptlist[k+1], Center, IsAnticlock);

								VDrawI5.vdArc arc1 = (VDrawI5.vdArc)axvdpro.CreateInstance(VDrawI5.VdConstObjectType.VdObject_Arc);
								arc1.CenterPoint = arc.CenterPoint;
								arc1.Radius = arc.Radius;
								arc1.StartAngle = Trackarc.StartAng;
								// The end angle is rebuilt as start plus sweep, which can exceed
								// 2π. Radius and centre are copied unchanged from the axis arc.
								arc1.EndAngle = Trackarc.StartAng + Trackarc.SweepAng;

								listGraph.Add(arc1);
							}
						}
						// start, ending
						else
						{
							bool IsAnticlock = arc.EndAngle-arc.StartAngle>0?true:false;
							Point2D Center = new Point2D(((double[])arc.CenterPoint)[0], ((double[])arc.CenterPoint)[1]);
							Arc2D Trackarc = new Arc2D(ptlist[0], ptlist[ptlist.Count-1], Center, IsAnticlock);
							
							VDrawI5.vdArc arc2 = (VDrawI5.vdArc)axvdpro.CreateInstance(VDrawI5.VdConstObjectType.VdObject_Arc);
							arc2.CenterPoint = arc.CenterPoint;
							arc2.Radius = arc.Radius;
							arc2.StartAngle = Trackarc.StartAng;
							arc2.EndAngle = Trackarc.StartAng + Trackarc.SweepAng;

							listGraph.Add(arc2);
						}
						// subDivide 分割 ...end
					}
				}
			}

			axvdpro.ActiveDocument.ActiveLayer = currentLayer;
			return listGraph;
		}

		/// <summary>
		/// Collects the points where the given axis meets every other figure in the selection, then
		/// orders them along the axis. An empty selection returns an empty list.
		/// </summary>
		private Point2D_List SearchAxisCrossNodeByAxis(VDrawI5.vdFigure SearchRope, VDrawI5.vdSelection OtherAxis)
		{
			Point2D_List Pointlist = new Point2D_List();
			Pointlist.Clear();

			VDrawI5.vdFigure figure;
			
			Point2D Instance1 = Point2D.ZERO, Instance2 = Point2D.ZERO;

			VDrawI5.vdLine line = SearchRope as VDrawI5.vdLine;
			VDrawI5.vdArc arc = SearchRope as VDrawI5.vdArc;

			if(line != null)	// Line
			{
				if(OtherAxis.Count != 0)
				{
					Point2D point1 = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
					Point2D point2 = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);

					// The selection is walked with Start and Next for Count items. Each figure is
					// skipped by ID when it is the axis being searched.
					figure = OtherAxis.Start;
					for (int i = 1; i <= OtherAxis.Count; i++)
					{
						if(figure as VDrawI5.vdLine != null && figure.ID != line.ID)
						{
							VDrawI5.vdLine line1 = (VDrawI5.vdLine)figure;
							Point2D point3 = new Point2D(((double[])line1.StartPoint)[0], ((double[])line1.StartPoint)[1]);
							Point2D point4 = new Point2D(((double[])line1.EndPoint)[0], ((double[])line1.EndPoint)[1]);
							// Only a result of CrossState.Cross adds a point; any other state
							// returns by CrossSegSeg is ignored.
							if(GeometryEngine2D.CrossSegSeg(point1, point2, point3, point4, ref Instance1) == CrossState.Cross)
							{
								Pointlist.Add(Instance1);
							}
						}
						// 如果是跟主轴线不是同一轴线
						else if(figure as VDrawI5.vdArc != null && figure.ID != line.ID)
						{
							VDrawI5.vdArc arc1 = (VDrawI5.vdArc)figure;
							// 建立圆弧
							Arc2D trackarc = new Arc2D();
							trackarc.Center = new Point2D(((double[])arc1.CenterPoint)[0], ((double[])arc1.CenterPoint)[1]);
							trackarc.Radius = arc1.Radius;
							trackarc.StartAng = arc1.StartAngle;
							double SweepAng = arc1.EndAngle - arc1.StartAngle;
							// Sweep is made positive when the end angle is numerically below the
							// start. For example, start 5.5 and end 0.5 give -5.0 + 2π ≈ 1.283.
							if(arc1.EndAngle < arc1.StartAngle) SweepAng = SweepAng + System.Math.PI * 2;
							trackarc.SweepAng = SweepAng;
							
							// CrossSegArc may return 0, 1 or 2 intersections. Instance1 and
							// Instance2 are reused across figures, so only the reported count
							// decides which values are read.
							int nCount = GeometryEngine2D.CrossSegArc(point1, point2, trackarc, ref Instance1, ref Instance2);
							if(nCount == 1)		// 一个交点
							{
								Pointlist.Add(Instance1);
							}
							else if(nCount == 2)	// 两个交点
							{
								Pointlist.Add(Instance1);
								Pointlist.Add(Instance2);
							}
						}

						figure = OtherAxis.Next;
					}

					// Line crossings are ordered along the direction from the start point to the
					// end point. GetBeamAxis therefore takes its first and last entries as the
					// extreme crossings.
					Pointlist.SortDir(new Vector2D(point1, point2));
				}
			}
			else if(arc != null && OtherAxis.Count != 0)		// Arc
			{
				// 建立圆弧
				Arc2D trackarc = new Arc2D();
				trackarc.Center = new Point2D(((double[])arc.CenterPoint)[0], ((double[])arc.CenterPoint)[1]);
				trackarc.Radius = arc.Radius;
				trackarc.StartAng = arc.StartAngle;
				double SweepAng = arc.EndAngle - arc.StartAngle;
				if(arc.EndAngle < arc.StartAngle) SweepAng = SweepAng + System.Math.PI * 2;
				trackarc.SweepAng = SweepAng;

				figure = OtherAxis.Start;
				for (int i = 1; i <= OtherAxis.Count; i++)
				{
					// 直线
					if(figure as VDrawI5.vdLine != null && figure.ID != arc.ID)
					{
						VDrawI5.vdLine line1 = (VDrawI5.vdLine)figure;
						Point2D LineStart = new Point2D(((double[])line1.StartPoint)[0], ((double[])line1.StartPoint)[1]);
						Point2D LineEnd = new Point2D(((double[])line1.EndPoint)[0], ((double[])line1.EndPoint)[1]);
						
						int nCount = GeometryEngine2D.CrossSegArc(LineStart, LineEnd, trackarc, ref Instance1, ref Instance2);
						if(nCount == 1)		// 一个交点
						{
							Pointlist.Add(Instance1);
						}
						else if(nCount == 2)	// 两个交点
						{
							Pointlist.Add(Instance1);
							Pointlist.Add(Instance2);
						}
					}
					// 圆弧
					else if(figure as VDrawI5.vdArc != null && figure.ID != arc.ID)
					{
						VDrawI5.vdArc arc1 = (VDrawI5.vdArc)figure;

						// 建立圆弧
						Arc2D WaitCrossarc = new Arc2D();
						WaitCrossarc.Center = new Point2D(((double[])arc1.CenterPoint)[0], ((double[])arc1.CenterPoint)[1]);
						WaitCrossarc.Radius = arc1.Radius;
						WaitCrossarc.StartAng = arc1.StartAngle;
						// Reuses the SweepAng variable from the search arc. This does not change
						// trackarc, whose sweep was already assigned.
						SweepAng = arc1.EndAngle - arc1.StartAngle;
						if(arc1.EndAngle < arc1.StartAngle) SweepAng = SweepAng + System.Math.PI * 2;
						WaitCrossarc.SweepAng = SweepAng;

						int nCount = GeometryEngine2D.CrossArcArc(trackarc, WaitCrossarc, ref Instance1, ref Instance2);
						if(nCount == 1)		// 一个交点
						{
							Pointlist.Add(Instance1);
						}
						else if(nCount == 2)	// 两个交点
						{
							Pointlist.Add(Instance1);
							Pointlist.Add(Instance2);
						}
					}

					figure = OtherAxis.Next;
				}

				// Arc crossings are reordered, and may be filtered, by their angular distance from
				// the arc start.
				Pointlist = SortPoint2DListByArc(Pointlist, trackarc);
			}

			return Pointlist;
		}

		//弧形的轴线按进入弧段的方向从近到远进行排序
		//如果将点集合Pointlist按照顺时针或者逆时针的顺序进行排序则超过270度的弧无法使用本函数
		private Point2D_List SortPoint2DListByArc(Point2D_List Pointlist, Arc2D Arc)
		{
			// Keeps only points that Point2Arc accepts with a PointPos between -2 and 2. Kept
			// points are inserted by their rank, |angle to the point − angle to the arc start|, in
			// [0, 2π).
			Point2D_List Resultlist = new Point2D_List();
			Resultlist.Clear();

			Vector2D StartVec = new Vector2D(Arc.Center, Arc.SttPoint);
			Vector2D EndVec = new Vector2D(Arc.Center, Arc.EndPoint);

			//弧形的起始值与终止值应该有近似的关系，而我们可以采用
			// fabs(EndVec.GetRad2PI - StartVec.GetRad2PI)小于0.001，因为可以接受的
			//精度要求是[-90，90]度以外的数值都认为不是直
			double TransitRad = 0.001;

			//添加交点后使用ArcSort方法得到在终点前成上的交点
			Resultlist.Clear();
			Point2D Inst1 = Point2D.ZERO;
			double MinDis = 0;
			int PointPos = 0;
			for(int i = 0; i < Pointlist.Count; i++)
			{
				// TransitRad is passed as the tolerance argument of Point2Arc. Points failing
				// either check are dropped from the result, not appended.
				if(1 == GeometryEngine2D.Point2Arc(Pointlist[i], Arc, TransitRad, ref Inst1, ref MinDis, ref PointPos))
				{
					// 当点与弧线的位置为中间时，才进行弧线的排序，
					// 这样解决了有些小弧线不用计算弧线与边线相交位置的问题
					if(PointPos >= -2 && PointPos <= 2)	// 中间位置
					{
						// 临近的角度值与终点值越小，说明离起始点越近
						Vector2D DeltaVec = new Vector2D(Arc.Center, Pointlist[i]);
						// Example: start vector at 0.2 rad and points at 1.0 and 0.5 give ranks
						// 0.8 and 0.3, so 0.5 ends up first. For an arc starting at 6.0 that
						// passes through zero, 6.2 ranks 0.2 and 0.3 ranks 5.7, which keeps travel
						// order.
						double RadRank = System.Math.Abs(DeltaVec.GetRad2PI-StartVec.GetRad2PI);

						if(Resultlist.Count == 0)
						{
							Resultlist.Add(Pointlist[i]);
						}
						else
						{
							bool InsertOk = false;
							int ResultPos = 0;
							double RefRadRank;
							// Always terminates. When ResultPos reaches the last entry its rank
							// equals EndRadRank, so one of the first two branches must fire.
							while(true)
							{
								Vector2D ResultVec = new Vector2D(Arc.Center, Resultlist[ResultPos]);
								RefRadRank = System.Math.Abs(ResultVec.GetRad2PI - StartVec.GetRad2PI);
								
								Vector2D LastPoint = new Vector2D(Arc.Center, Resultlist[Resultlist.Count-1]);
								double EndRadRank = System.Math.Abs(LastPoint.GetRad2PI - StartVec.GetRad2PI);
								
								//角度值等于起始角度的情况不可能出现
								if(RadRank < RefRadRank)
								{
									Resultlist.Insert(ResultPos, Pointlist[i]);
									break;
								}
								//角度值等于结束角度的情况不可能出现
								else if(RadRank >= EndRadRank)
								{
									Resultlist.Add(Pointlist[i]);
									break;
								}
								else
								{
									ResultPos++;
								}
							}
						}
					}
				}
			}

			return Resultlist;
		}

		// 过滤掉不在框选中的点
		private Point2D_List WhichInRange(Point2D_List PointList, VDrawI5.vdRect Range)
		{
			Point2D_List ResultList = new Point2D_List();
			ResultList.Clear();

			// Box is read as minimum X, minimum Y, maximum X, maximum Y. This holds whatever
			// corner order the user picked.
			double[] Box = (double[])Range.GetBoundingBox();

			// Bounds are inclusive. With a box from (0,0) to (100,50), the point (100,50) is kept
			// and (100.1,50) is dropped.
			for(int i = 0; i < PointList.Count; i++)
			{
				if(PointList[i].x >= Box[0])
				{
					if(PointList[i].y >= Box[1])
					{
						if(PointList[i].x <= Box[2])
						{
							if(PointList[i].y <= Box[3])
							{
								ResultList.Add(PointList[i]);
							}
						}
					}
				}
			}

			return ResultList;
		}


		/// <summary>
		/// <b>函数名</b>：SortPoint2DListByAngle<br/><br/>
		/// <b>函数功能</b>：选择排序Point2D_List集合（逆/顺时针，角度从小到大）<br/><br/>
		/// <b>函数参数</b>：<br/>
		/// Point2D_List Pointlist	-- 指向将要操作的Point2D_List的指针<br/>
		/// Point2D Center	-- 角度的参考点（如果为NULL，则采用坐标系原点）<br/>
		/// bool IsAnticlock	-- true表示逆时针，false表示顺时针（参考点在后）<br/>
		/// bool IsNearCenter -- true表示临近参考点的优先排列，false反之（备用）<br/>
		/// </summary>

		/********************************************
		*   选择排序Point2D_List集合
		*	目标：逆/顺时针，角度从小到大
		*********************************************/
		void SortPoint2DListByAngle(Point2D_List Pointlist, Point2D Center, bool IsAnticlock, bool IsNearCenter)
		{
			// Bubble sort in place. After pass i the last i + 1 entries are fixed. Pairs are
			// swapped whenever IsFront is false, so equal points may swap without changing the
			// order's meaning.
			for(int i=0; i<Pointlist.Count-1; i++)
			{
				for(int j=0; j<Pointlist.Count-i-1; j++)
				{
					if(!IsFront(Pointlist[j], Pointlist[j+1], Center, IsAnticlock, IsNearCenter))
					{
						Point2D Instance = Pointlist[j];
						Pointlist[j] = Pointlist[j+1];
						Pointlist[j+1] = Instance;
					}
				}
			}
		}

		bool IsFront(Point2D Point, Point2D refPoint, Point2D Center, 
			bool IsAnticlock, bool IsNearCenter)
		{
			// Coincident points, or a point at the centre, report false because they have no
			// usable angle to compare.
			if(Point == Center || refPoint == Center || Point == refPoint) return false;

			bool Result;

			Vector2D PointVec = new Vector2D(Center, Point);
			Vector2D refPointVec = new Vector2D(Center, refPoint);

			// Anticlockwise puts the smaller angle from the centre first; clockwise puts the
			// larger angle first. IsNearCenter is consulted only when the two angles are exactly
			// equal.
			if(IsAnticlock)
			{
				Result = PointVec.GetRad2PI < refPointVec.GetRad2PI ? true: false;
				// 如果角度相同，取IsNearCenter决定
				if(!Result && PointVec.GetRad2PI == refPointVec.GetRad2PI)
				{
					// On an exact angle tie, true puts the point closer to the centre first, and
					// false puts the farther one first.
					if(IsNearCenter)
					{
						Result = PointVec.AbsoluteValue < refPointVec.AbsoluteValue ? true: false;
					}
					else
					{
						Result = PointVec.AbsoluteValue > refPointVec.AbsoluteValue ? true: false;
					}
				}
			}
			else
			{
				Result = PointVec.GetRad2PI > refPointVec.GetRad2PI ? true: false;
				// 如果角度相同，取IsNearCenter决定
				if(!Result && PointVec.GetRad2PI == refPointVec.GetRad2PI)
				{
					if(IsNearCenter)
					{
						Result = PointVec.AbsoluteValue < refPointVec.AbsoluteValue ? true: false;
					}
					else
					{
						Result = PointVec.AbsoluteValue > refPointVec.AbsoluteValue ? true: false;
					}
				}
			}

			return Result;
		}

		#endregion
	}

	/// <summary>
	/// <b>类名</b> : DoubleLine<br/><br/>
	/// <b>功能</b> : 双线类<br/><br/>
	/// <b>接口</b> : DoubleLine 构造函数<br/><br/>
	/// <b>委托</b> : 无<br/><br/>
	/// </summary>

	class DoubleLine
	{
		#region Variables

		/// <summary>
		/// The borders are ordered only by construction; the equality operators treat left and
		/// right as interchangeable.
		/// </summary>
		VDrawI5.vdFigure leftborder;		///< 边线
		VDrawI5.vdFigure rightborder;		///< 另一条边线
		VDrawI5.vdFigure axis;			///< 可选择梁轴线

		#endregion

		public DoubleLine()
		{}
		public DoubleLine(VDrawI5.vdFigure LeftBorder, VDrawI5.vdFigure RightBorder)
		{
			leftborder = LeftBorder;
			rightborder = RightBorder;
		}
		public DoubleLine(VDrawI5.vdFigure LeftBorder, VDrawI5.vdFigure Axis, VDrawI5.vdFigure RightBorder)
		{
			axis = Axis;
			leftborder = LeftBorder;
			rightborder = RightBorder;
		}

		#region Porperty

		/// <summary>
		/// Read-only. It is set only by the three-argument constructor and stays null otherwise.
		/// </summary>
		public VDrawI5.vdFigure Axis
		{
			get { return axis; }
		}
		
		public VDrawI5.vdFigure LeftBorder
		{
			get { return leftborder; }
			set { leftborder = value; }
		}
		
		public VDrawI5.vdFigure RightBorder
		{
			get { return rightborder; }
			set { rightborder = value; }
		}

		public double Width
		{
			get
			{
				// A missing border gives width 0. Otherwise the width is the first value
				// RelationOfParallels returns for the two borders.
				if(leftborder == null || rightborder == null) return 0.0;

				double[] temp = BeamOperate.RelationOfParallels(leftborder, rightborder);
				return temp[0];
			}
		}

		#endregion

		#region Operator Overload Functions

		/// <summary>
		/// Width is compared first with exact equality. Borders must then match either as left-left
		/// and right-right or crosswise.
		/// </summary>
		public static bool operator== (DoubleLine dbline1, DoubleLine dbline2)
		{
			// 如果是L型梁，则有可能是对角相等，所以不能用： FirstLine == FirstLine &&SecondLine == SecondLine
			if(dbline1.Width == dbline2.Width)
			{
				if((DoubleLine.IsFigureEquals(dbline1.leftborder, dbline2.leftborder) 
					&& DoubleLine.IsFigureEquals(dbline1.rightborder, dbline2.rightborder))
					||(DoubleLine.IsFigureEquals(dbline1.leftborder, dbline2.rightborder) 
					&& DoubleLine.IsFigureEquals(dbline1.rightborder, dbline2.leftborder)))
					return true;
				else return false;
			}
			else return false;
		}

		public static bool operator!= (DoubleLine dbline1, DoubleLine dbline2)
		{
			// Uses the overloaded == above, so != is its exact negation.
			if(dbline1 == dbline2)//refer above
				return false;
			else
				return true;
		}

		/// <summary>
		/// Lines match on both ends, either as given or with the ends swapped. Arcs need exactly
		/// equal centre, radius, start angle and end angle. A line never matches an arc.
		/// </summary>
		public static bool IsFigureEquals(VDrawI5.vdFigure fig1, VDrawI5.vdFigure fig2)
		{
			// A null figure, or one that is neither a vdLine nor a vdArc, matches nothing. All
			// comparisons are exact on X and Y, so coordinates computed by different routes may
			// not match.
			VDrawI5.vdLine line1 = fig1 as VDrawI5.vdLine;
			VDrawI5.vdArc arc1 = fig1 as VDrawI5.vdArc;
			VDrawI5.vdLine line2 = fig2 as VDrawI5.vdLine;
			VDrawI5.vdArc arc2 = fig2 as VDrawI5.vdArc;

			if(line1 != null && line2 != null && ((double[])line1.StartPoint)[0] == ((double[])line2.StartPoint)[0]
				&& ((double[])line1.StartPoint)[1] == ((double[])line2.StartPoint)[1] && ((double[])line1.EndPoint)[0] == ((double[])line2.EndPoint)[0]
				&& ((double[])line1.EndPoint)[1] == ((double[])line2.EndPoint)[1])
				return true;
			if(line1 != null &&line2 != null && ((double[])line1.StartPoint)[0] == ((double[])line2.EndPoint)[0]
				&& ((double[])line1.StartPoint)[1] == ((double[])line2.EndPoint)[1] && ((double[])line1.EndPoint)[0] == ((double[])line2.StartPoint)[0]
				&& ((double[])line1.EndPoint)[1] == ((double[])line2.StartPoint)[1])
				return true;
			
			if(arc1 != null && arc2 != null && ((double[])arc1.CenterPoint)[0] == ((double[])arc2.CenterPoint)[0]
				&& ((double[])arc1.CenterPoint)[1] == ((double[])arc2.CenterPoint)[1] && arc1.Radius == arc2.Radius
				&& arc1.StartAngle == arc2.StartAngle && arc1.EndAngle == arc2.EndAngle)
				return true;

			return false;
		}
		#endregion

	}
}
