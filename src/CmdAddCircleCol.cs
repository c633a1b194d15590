/*
 * Places circular or regular-polygon column outlines in the drawing, using size, offset, wall
 * thickness or side count, fill and line-weight options taken from a dialog. In single mode each
 * picked insertion point gets one column. In area mode the user drags a crossing window, the
 * selected lines and arcs are intersected pairwise, and a column is drawn at each intersection
 * inside the window. Intersection results live in the shared point array and Num count;
 * GetCrossPoint resets them before getCrossPoints fills them through crossLineLine and
 * crossLineArc. The temp field and nStep link GetCrossPoint to DrawDynamicDraft, which draws the
 * window while the second corner is awaited.
 */
namespace BELSAZO.CAD.Command
{
	using System;

	using VDrawI5;

	using BELSAZO.Common.Geometry2D;
	using BELSAZO.CAD.Property;
	using BELSAZO.CAD.Gui.Column;

	using BELSAZO.DrawLib;

	///
	#region CmdAddCircleCol
	///
	internal class CmdAddCircleCol : AbstractParameterDesignCmd
	{
		//1:外表尺寸，2:内边尺寸，3:偏转尺寸，4:壁厚
		private double dShape_Radius;  //1:外表尺寸 
		private double dShape_HorOffSet;  //3:水平方向偏转
		private double dShape_VerOffSet;  //3:垂直方向偏转
		/// <summary>
		/// Only filled from the dialog when the circle shape is chosen; a zero thickness suppresses
		/// the inner circle.
		/// </summary>
		private double dShape_Thick;	//4:壁厚
		/// <summary>
		/// Only filled from the dialog for polygons; used as the side count in
		/// addCircleColDrawPolygon.
		/// </summary>
		private int dShape_Border;  //2:边数

		private bool IsCircle;  //圆
		private bool IsPolygon;  //多边形
		private bool IsFill;	//填充
		private bool IsThinline;	//细线
		private bool IsSingle;	//单个绘制,YES:单个,NO:多个绘制

		/// <summary>
		/// First window corner from GetCrossPoint, kept as a field so DrawDynamicDraft can read it
		/// while nStep is 1.
		/// </summary>
		object temp;  //两点间的临时点
		/// <summary>
		/// Filled by crossLineLine and crossLineArc at index Num, which each of them then
		/// increments.
		/// </summary>
		private Point2D [] point;  //交点集合
		private int Num; //交点个数

		/// <summary>
		/// 构造函数
		/// </summary>
		public CmdAddCircleCol()
		{
			//图元信息名称
			strID = "CHYZH";
		}		
		
		///
		#region Execute
		///
		public override bool Execute()
		{
			AddCircleColDlg acc = new AddCircleColDlg(AbstractCmd.stringParserService);
			acc.Owner = (System.Windows.Forms.Form)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;
			acc.InitializeLanguage();
			if(acc.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				dShape_Radius = acc.dShape_Radius;
				dShape_HorOffSet = acc.dShape_HorOffSet;
				dShape_VerOffSet = acc.dShape_VerOffSet;
				IsCircle = acc.IsCircle;
				IsPolygon = acc.IsPolygon;
				IsSingle = acc.IsSingle;
				IsFill = acc.IsFill;
				IsThinline = acc.IsThinline;
				// Only one of thickness or side count is refreshed, matching the shape that will
				// be drawn.
				if(IsCircle)
					dShape_Thick = acc.dShape_Thick;
				else
					dShape_Border = acc.dShape_Border;
				// The column layer is prepared before either drawing loop creates entities.
				Settings.Instance.InitializeLayer(LayerEnum.CapPlateColumn, DrawArea);
				if(IsSingle == true)
				{
					if(!addCircleColDlgSingle())
						return false;
				}
				else if(!addCircleColDlgArea())
					return false;
			}
			// A cancelled dialog also returns true, with nothing drawn.
			return true;
		}
		#endregion

		///
		#region addCircleColDlgSingle
		///
		private bool addCircleColDlgSingle()
		{
			double[] pos = null;
			object obj = null;

			//获得插入点
			axvdpro.Prompt("Insertion point:");
			obj = axvdpro.Utility.GetPoint();
			if(AfterWaitInput())
				return false;
			// Repeats until GetPoint returns null, drawing one column per picked point; an
			// AfterWaitInput result of true stops the command with false.
			while(null != obj)
			{
				pos = (double[])obj;
				double x = pos[0];
				double y = pos[1];
				addCircleColDrawSingle(x,y);
				axvdpro.Prompt("Insertion point:");
				obj = axvdpro.Utility.GetPoint();
				if(AfterWaitInput())
					return false;			
			}	
			return true;
		}
		#endregion

		#region addCircleColDlgArea
		private bool addCircleColDlgArea()
		{
			double x,y;
			bool success;
			// Each element is true when the matching intersection lies outside the window, so only
			// false entries get a column.
			bool[] str = GetCrossPoint(out success);
			if(!success)	return false;
			// Each pass handles one window and then asks for the next; the loop ends only through
			// the return inside it when GetCrossPoint fails.
			while(true == success)
			{
				for(int i=0; i<Num; i++)
				{
					x = 0;
					y = 0;
					if (!str[i])
					{
						x = point[i].x;
						y = point[i].y;
						addCircleColDrawSingle(x,y);
					}
				}
				str = GetCrossPoint(out success);
				if(!success)	return false;
			}
			return true;
		}
		#endregion

		///
		#region addCircleColDrawSingle
		///
		private void addCircleColDrawSingle(double t1,double t2)
		{
			// The z coordinate is fixed at 0, so the insertion point is also the base point for
			// the offset move.
			double[] obj = new double[]{t1, t2, 0.0};
			if(IsCircle)
			{
				addCircleColDrawCircle(obj,t1,t2);
			}
			else
			{
				addCircleColDrawPolygon(obj,t1,t2);
			}
		}
		#endregion

		///
		#region addCircleColDrawCircle
		///
		private void addCircleColDrawCircle(object obj,double t1,double t2)
		{
			axvdpro.ActiveDocument.ActiveColor.ColorIndex = 6;
			DrawArea.SetActiveLayer2("柱");
			// The outer circle uses the full radius scaled by ApplyScale; the inner one uses
			// radius minus wall thickness.
			vdCircle cir1 = axvdpro.ActiveDocument.Entities.AddCircle(obj, ApplyScale(dShape_Radius));
			vdCircle cir2 = null;
			if(dShape_Thick != 0.0)
				cir2 = axvdpro.ActiveDocument.Entities.AddCircle(obj, ApplyScale(dShape_Radius-dShape_Thick));
			if(dShape_HorOffSet != 0.0 || dShape_VerOffSet != 0.0)
			{
				// Moving from the insertion point to insertion point plus scaled offset shifts the
				// centre; e.g. offsets (100, 0) at (500, 500) move it to (500 + ApplyScale(100),
				// 500).
				cir1.Move(obj, new double[]{ApplyScale(dShape_HorOffSet)+t1,ApplyScale(dShape_VerOffSet)+t2, 0.0});
				if(cir2 != null)
				{
					cir2.Move(obj, new double[]{ApplyScale(dShape_HorOffSet)+t1, ApplyScale(dShape_VerOffSet)+t2, 0.0});
				}
			}
			//细线或加粗
			if(!IsThinline) {
				cir1.LineWeight = (VdConstLineWeight)(int)m_ThickLineWeight;
            }
			if(IsFill)	//填充
				cir1.FillMode = VdConstFill.VdFillModeSolid;
			cir1.Invalidate();
			if(cir2 != null)	//当壁厚不为0的时候
			{
				//细线或加粗
				if(!IsThinline) {
					cir2.LineWeight = (VdConstLineWeight)(int)m_ThickLineWeight;
                }
				if(IsFill)
				{
					// When filling, the inner circle gets fill colour RGB 0 while the outer keeps
					// its own fill.
					cir2.FillColor.RGB = 0;
					cir2.FillMode = VdConstFill.VdFillModeSolid;
				}
				cir2.Invalidate();
			}
		}
		#endregion

		///
		#region addCircleColDrawPolygon
		///
		private void addCircleColDrawPolygon(object obj,double t1,double t2)
		{
			// This local Num hides the intersection-count field, so drawing a polygon never
			// changes the field's count.
			int Num = dShape_Border; //边数
			System.Collections.ArrayList pArrayList = new System.Collections.ArrayList();
			// k runs to Num inclusive, giving Num+1 vertices with the last equal to the first,
			// which closes the polyline.
			for(int k = 0; k <= Num; k++)
			{
				// Starting at 3π/2 − π/Num puts a flat edge at the bottom; for 4 sides the angles
				// are 225°, 315°, 45°, 135° and back to 225°.
				double theta = 3.0*Math.PI/2 - Math.PI/Num + 2.0*Math.PI/Num*k;
				pArrayList.Add(new double[]{ApplyScale(dShape_Radius * Math.Cos(theta)) + t1, ApplyScale(dShape_Radius * Math.Sin(theta)) + t2, 0.0});
			}
			axvdpro.ActiveDocument.ActiveColor.ColorIndex = 6;
			DrawArea.SetActiveLayer2("柱");			
			vdPolyline poly1 = axvdpro.ActiveDocument.Entities.AddPolyLine(pArrayList.ToArray());
			if(dShape_HorOffSet != 0.0 || dShape_VerOffSet != 0.0)
			{
				poly1.Move(obj, new double[]{ApplyScale(dShape_HorOffSet)+t1, ApplyScale(dShape_VerOffSet)+t2, 0.0});
			}
			if(IsFill)
				poly1.FillMode = VdConstFill.VdFillModeSolid;
			if(!IsThinline) {
				poly1.LineWeight = (VdConstLineWeight)(int)m_ThickLineWeight;
            }
			poly1.Invalidate();
		}
		#endregion

		///
		#region GetCrossPoint
		///
		private bool[] GetCrossPoint(out bool success)
		{
			object obj = null;
			//获得第一个点
			axvdpro.Prompt("First point:");
			temp = axvdpro.Utility.GetPoint();
			if(AfterWaitInput()) 
			{
				success = false;
				return null;
			}
			if(temp==null) 
			{
				success = false;
				return null;
			}
			// nStep 1 makes DrawDynamicDraft draw the window while the second corner is picked; it
			// is reset to 0 right after.
			nStep = 1;
			//隐藏前一次的选择集
			vdSelection LastCol = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
			vdSelection ActiveCol = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");
			ActiveCol.HighLight = VdConstHighLight.VdIsActive;
			if(LastCol != null)
			{
				LastCol.HighLight = VdConstHighLight.VdIsActive;
				LastCol.RemoveAll();
			}
			axvdpro.Prompt("Second point:");
			obj = axvdpro.Utility.GetPoint();
			if(AfterWaitInput()) 
			{
				success = false;
				return null;
			}
			nStep = 0;

			if(obj == null) 
			{
				success = false;
				return null;
			} 
			// A crossing selection ("C") picks entities that touch the window as well as those
			// inside it.
			ActiveCol.Select("C", temp,obj);

			// Resetting the count here discards intersections from the previous window before new
			// ones are appended.
			Num = 0;
			if(ActiveCol.Count > 0)
			{
				vdLine [] vdline = new vdLine[ActiveCol.Count];
				vdArc [] vdarc = new vdArc[ActiveCol.Count];
				// Sized as 2·n·(n−1) for n selected entities, e.g. 3 entities give 12 slots for
				// pairwise intersections.
				point = new Point2D[(ActiveCol.Count-1)*ActiveCol.Count*2];
				vdline = GetAxisLine(ActiveCol);
				vdarc = GetAxisArc(ActiveCol);
				getCrossPoints(vdline,vdarc);
				
			}
			bool[] tempBool = new bool[Num];
			double[] tempDoub = new double[4];
			// tempDoub is built as [minX, minY, maxX, maxY]; corners (10,5) and (2,8) give
			// [2,5,10,8].
			if(((double[])obj)[0]>((double[])temp)[0])
			{
				tempDoub[0] = ((double[])temp)[0];
				tempDoub[2] = ((double[])obj)[0];
			}
			else
			{
				tempDoub[0] = ((double[])obj)[0];
				tempDoub[2] = ((double[])temp)[0];
			}

			if(((double[])obj)[1]>((double[])temp)[1])
			{
				tempDoub[1] = ((double[])temp)[1];
				tempDoub[3] = ((double[])obj)[1];
			}
			else
			{
				tempDoub[1] = ((double[])obj)[1];
				tempDoub[3] = ((double[])temp)[1];
			}

			for(int i=0; i<Num;i++)
			{
				tempBool[i] = false;
				switch ((point[i].x >= tempDoub[0]) &&
					(point[i].x <= tempDoub[2]) &&
					(point[i].y >= tempDoub[1]) &&
					(point[i].y <= tempDoub[3]))
				{
					// Only a point failing the inclusive box test is flagged true, marking it for
					// skipping by the caller.
					case false:
						tempBool[i] = true;
						break;
				}
			}
			ActiveCol.RemoveAll();
			// The temporary selection is removed from the collection, so the next window can add
			// it again under the same name.
			axvdpro.ActiveDocument.Selections.RemoveItem(ActiveCol);
			success = true;
			return tempBool;
		}
		#endregion

		///
		#region getCrossPoints
		///
		private void getCrossPoints(vdLine [] vdline,vdArc[]vdarc)
		{
			int num1 = 0;
			int num2 = 0;
			if (vdline != null)
			{
				// Counts the leading non-null entries; the loop stops at the first null or at the
				// array end.
				for (num1 = 0; num1 < vdline.Length && vdline[num1] != null; num1++) {}
			}
			if(vdarc != null)
			{
				for (num2 = 0; num2 < vdarc.Length && vdarc[num2] != null; num2++) {}
			}
			bool[,] IsCross = new Boolean[num1,num1];
			for(int i =0; i<num1; i++)
			{
				for(int j=0; j<num1; j++)
				{
					IsCross[i,j] = false;
				}
			}
			for(int i =0; i<num1; i++)
			{
				for(int j=0; j<num1; j++)
				{
					// Marking [i,j] before the call makes the later (j,i) visit skip, so each
					// unordered pair is handled once; 3 lines give pairs (0,1), (0,2) and (1,2).
					if((i!=j) && (!IsCross[i,j] && !IsCross[j,i]))
					{
						IsCross[i,j] = true;
						crossLineLine(vdline[i], vdline[j]);
					}
				}
			}
			// Every arc is tested against every line; arcs are never intersected with each other.
			for(int i =0; i<num2; i++)
			{
				for(int j=0; j<num1; j++)
				{
					crossLineArc(vdarc[i],vdline[j]);
				}
			}
		}
		#endregion

		///
		#region crossLineLine,求解两直线的交点
		///
		private void crossLineLine(vdLine line1, vdLine line2)
		{
			double[] startpoint1 = new double[3];
			double[] startpoint2 = new double[3];
			double[] endpoint1 = new double[3];
			double[] endpoint2 = new double[3];
			// This local hides the temp field, so the window corner used for dynamic drawing is
			// not overwritten.
			Point2D temp;	//交点临时备份
			temp = new Point2D();
			startpoint1 = (double[])(line1.StartPoint);
			startpoint2 = (double[])(line2.StartPoint);
			endpoint1 = (double[])line1.EndPoint;
			endpoint2 = (double[])line2.EndPoint;
			Point2D p1 = new Point2D(startpoint1[0],startpoint1[1]);
			Point2D p2 = new Point2D(endpoint1[0],endpoint1[1]);
			Line2D vx1 = new Line2D(p1,p2);
			Point2D p3 = new Point2D(startpoint2[0],startpoint2[1]);
			Point2D p4 = new Point2D(endpoint2[0],endpoint2[1]);
			Line2D vx2 = new Line2D(p3,p4);
			
			Point2D x1 = vx1.GetOnePos;
			Point2D x2 = vx2.GetOnePos;
			double det = vx1.GetDir ^ vx2.GetDir;	
			// A near-zero product of the two directions means parallel lines, and no point is
			// added.
			if (Math.Abs(det) < 1e-12)
				return;
			// Solving x1 + d1·s = x2 + d2·u with the cross product gives s = (d2 ^ (x1 − x2)) /
			// det, the parameter along the first line.
			double t2 = vx2.GetDir ^ (x1 - x2);
			temp = x1 + vx1.GetDir * (t2 / det);
			// The infinite-line intersection is kept only if it lies on both segments within
			// m_dTolerance.
			if(GeometryEngine2D.IsOnSeg(temp ,p1,p2,m_dTolerance) && GeometryEngine2D.IsOnSeg(temp,p3,p4,m_dTolerance))
					point[Num++] = temp;
		}
		#endregion

		////
		#region crossLineArc，求解直线与圆的交点
		////
		private void crossLineArc(vdArc arc, vdLine line)
		{
			int cssnum;
			double[] startpoint = new double[3];
			double[] endpoint = new double[3];
			double[] centerpoint = new double[3];
			Point2D [] csspnt = new Point2D[2];
			startpoint = (double[]) (line.StartPoint);
			endpoint = (double[]) line.EndPoint;
			centerpoint = (double[])(arc.CenterPoint);
		
			Point2D p1 = new Point2D(startpoint[0],startpoint[1]);
			Point2D p2 = new Point2D(endpoint[0],endpoint[1]);
			Point2D c = new Point2D(centerpoint[0],centerpoint[1]);
			double anglerange = arc.EndAngle - arc.StartAngle;
			// A wrap past zero is corrected, e.g. start 5.5 and end 0.5 give −5 + 2π ≈ 1.28 rad.
			if(arc.EndAngle < arc.StartAngle)
				anglerange = anglerange + 2.0*Math.PI;
			Arc2D a1 = new Arc2D(c, arc.Radius, arc.StartAngle, anglerange);
			// The returned count, at most the two reference slots, decides how many points are
			// appended.
			cssnum =GeometryEngine2D.CrossSegArc(p1, p2,a1, ref csspnt[0], ref csspnt[1]);
			for(int i = 0;i<cssnum;i++)
			{
				point[Num++] = csspnt[i];
			}
		}
		#endregion

		/// <summary>
		/// 命令行输入处理
		/// </summary>
		/// <param name="strIn"></param>
		public override void InputDispose(string strIn)
		{
			//检查输入格式
			string sPattern="Position";			
			// A result below 1 means the input did not match the pattern and is not forwarded to
			// the CAD control.
			int nResult = CheckRegEx(strIn,sPattern);
			//如果没有匹配显示不能识别的点的信息
			if (nResult < 1)
			{
				Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
					AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}")+"\n");
				return;
			}
			//向CAD中加入命令行
			axvdpro.PostCommandString(strIn);
		}

		/// <summary>
		/// 命令行提示转换
		/// </summary>
		/// <param name="strPrompt"></param>
		/// <returns></returns>
		public override string ConvertPrompt(string strPrompt)
		{
			string sResult=string.Empty;
			// Unknown prompts map to an empty string.
			switch (strPrompt) // 匹配提示
			{
				case "Insertion point:":				// 插入点编辑
					sResult=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.AddColumn.Insertion point}");
					break;
				case "First point:":			// 第一点编辑
					sResult=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.First corner}");
					break;
				case "Second point:":			// 第二点编辑
					sResult=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Other corner}");
					break;
			}
			return sResult;
		}

		/// <summary>
		/// 动态框绘制
		/// </summary>
		/// <param name="e"></param>
		protected override void DrawDynamicDraft(AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
		{
			if (1 == nStep) // 第一阶段:绘制选择框
			{
				double[] dPoint1 = (double[])temp;
				vdRect pRect = (vdRect)axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeRectangle);
				pRect.InsertionPoint = temp;
				// Width and height can be negative when the cursor is left of or below the first
				// corner.
				pRect.Width = e.currentPoint.x - dPoint1[0];
				pRect.Height = e.currentPoint.y - dPoint1[1];
				e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0.0);
				e.render.DrawEntity(pRect);
			}
		}
	}
	#endregion
}
