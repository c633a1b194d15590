/*
 * Draws column cross-sections as closed polylines in a VectorDraw document, either at each point
 * the user clicks or at every crossing of axis lines and arcs inside a window the user drags.
 * Execute copies shape sizes, offsets, rotation and flags from a dialog into fields, then runs the
 * single-point loop or the window loop. Both loops end in AddRectColDraw, which picks one of six
 * outline builders by nColumnType. Each builder lists vertices as offsets around the insertion
 * point, converts them with ChangeScale and hands them to AddPolyLine, which sets layer, weight
 * and fill and applies offset and rotation. The window path shares the first corner (temp) and
 * nStep with DrawDynamicDraft, and fills the point buffer and Num through GetCrossPoint,
 * getCrossPoints and the two cross helpers.
 */
using System;
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Gui.Column;
using System.Collections;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.Common.Geometry2D;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 增加矩形、工字型、十字型、T型、L型、U型柱
    /// </summary>
    public class CmdAddRectCol : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Selects the outline in AddRectColDraw: 0 rectangle, 1 AddRectColGong, 2 cross, 3 T, 4 L,
        /// 5 U, and any other value draws nothing. It keeps its value between runs of Execute on
        /// this instance and is handed back to the dialog as its starting choice.
        /// </summary>
        private int nColumnType;
        /// <summary>
        /// Dialog sizes in local units before ApplyScale. Middle is the core width along x and
        /// Level is its height along y. Up, Down, Left and Right are how far parts reach past the
        /// core on each side, as each builder reads them.
        /// </summary>
        private double dShape_Up;
        private double dShape_Level;
        private double dShape_Down;
        private double dShape_Left;
        private double dShape_Middle;
        private double dShape_Right;
        /// <summary>
        /// Applied by AddPolyLine as a move away from the insertion point; when both are zero the
        /// move is skipped.
        /// </summary>
        private double dShape_HorOffset;
        private double dShape_VerOffset;
        /// <summary>
        /// Rotation in degrees about the insertion point. RotateByAxis may overwrite it per point
        /// in window mode, and the new value then carries over to later points.
        /// </summary>
        private double dShape_Rotate;

		/// <summary>
		/// is_uiCheck1 true makes window mode align each column with the axes through its point;
		/// is_uiCheck2 fills the polyline; is_uiCheck3 true keeps the default line weight instead
		/// of m_ThickLineWeight.
		/// </summary>
		private bool is_uiCheck1;
        private bool is_uiCheck2;
        private bool is_uiCheck3;

        /// <summary>
        /// Holds the last line added by AddSingleLine.
        /// </summary>
        private vdLine lineTemp;
        /// <summary>
        /// Scratch coordinates for the builders; dx2 and dy2 keep the first vertex so it can be
        /// appended again to close the outline.
        /// </summary>
        double dx1, dx2, dy1, dy2;
        /// <summary>
        /// Crossing points found by the window path. Only the first Num entries are valid, and Num
        /// is reset to 0 by every GetCrossPoint call that gets both corners.
        /// </summary>
        private Point2D[] point;
        private int Num;

        /// <summary>
        /// Vertex list of the outline being built; obj is its array form passed to AddPolyLine.
        /// </summary>
        private ArrayList array;
        private Object obj;
        /// <summary>
        /// First window corner as returned by GetPoint; DrawDynamicDraft reads it as the
        /// rubber-band origin while nStep is 1.
        /// </summary>
        private Object temp;
        /// <summary>
        /// True for the click-per-column loop, false for the window loop.
        /// </summary>
        private bool bSingle;

        public CmdAddRectCol()
        {
            strID = "CHFZH";
            nColumnType = 0;
        }

        public override bool Execute()
        {
			
            // The dialog starts on the last chosen column type. On Cancel nothing is drawn and the
            // command still returns true.
            AddRectColDlg dlg = new AddRectColDlg(stringParserService);
			dlg.Owner = (Form)WorkbenchSingleton.Workbench;
            dlg.InitializeLanguage();
            dlg.ColumnType = nColumnType;
            if (dlg.ShowDialog() == DialogResult.OK)
            {  
                dShape_Up = dlg.dShape_Up;
                dShape_Level = dlg.dShape_Level;
                dShape_Down = dlg.dShape_Down;
                dShape_Left = dlg.dShape_Left;
                dShape_Middle = dlg.dShape_Middle;
                dShape_Right = dlg.dShape_Right;
                nColumnType = dlg.ColumnType;
                dShape_HorOffset = dlg.dShape_HorOffset;
                dShape_VerOffset = dlg.dShape_VerOffset;
                dShape_Rotate = dlg.dShape_Rotate;
				is_uiCheck1 = dlg.Is_uiCheckBox1;
                is_uiCheck2 = dlg.Is_uiCheckBox2;
                is_uiCheck3 = dlg.Is_uiCheckBox3;
                bSingle = dlg.bSingle;

                // Prepares the 柱 layer before any outline is added; AddPolyLine then switches to
                // it by name for every outline.
                Settings.Instance.InitializeLayer(LayerEnum.柱, DrawArea);
                // A false from either loop makes Execute return false.
                if (bSingle) { if (!AddRectColSingle()) return false; }
                else { if (!AddRectColArea()) return false; }
            }
            return true;
        }

        /// <summary>
        /// Repeats three steps: prompt, read a point, draw one column there. A null point ends the
        /// loop with true. AfterWaitInput returning true ends it at once with false, after any
        /// column for that point has already been drawn.
        /// </summary>
        private bool AddRectColSingle()
        {
            double[] pt1 = null;
            Object retVal = null;

            do
            {
                // The prompt text is the key that ConvertPrompt maps to a resource string.
                axvdpro.Prompt("Insertion point:");
                retVal = axvdpro.Utility.GetPoint();

                if (null != retVal)
                {
                    pt1 = (double[])retVal;
                    double dx = pt1[0];
                    double dy = pt1[1];
                    AddRectColDraw(dx, dy);
                }

                if (AfterWaitInput()) { return false; }
            }
            while (null != retVal);

            return true;
        }

        /// <summary>
        /// 按轴线旋转
        /// </summary>
        private void RotateByAxis(Point2D ptInsert)
        {
            // Collects axis lines whose segment passes within m_dTolerance of the point, and axis
            // arcs whose center coincides with the point within the same tolerance.
            ArrayList array1 = new ArrayList();
            ArrayList array2 = new ArrayList();
            Point2D pttemp1, pttemp2;
            foreach (vdFigure fig in axvdpro.ActiveDocument.Entities)
            {
                if (!fig.Deleted)
                {
                    if (IsAxisLine(fig))
                    {
                        vdLine line = (vdLine)fig;
                        pttemp1 = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
                        pttemp2 = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);

                        if (GeometryEngine2D.IsOnSeg(ptInsert, pttemp1, pttemp2, m_dTolerance)) { array1.Add(fig); }
                    }
                    else if (IsAxisArc(fig))
                    {
                        vdArc arc = (vdArc)fig;
                        pttemp1 = new Point2D(((double[])arc.CenterPoint)[0], ((double[])arc.CenterPoint)[1]);

                        if (pttemp1.Equals(ptInsert, m_dTolerance)) { array2.Add(fig); }
                    }
                }
            }

            // Each candidate gives an angle. A line gives its direction from start to end. An arc
            // gives the direction from its center to the point minus 90, lifted into 0..360 when
            // negative; for example 30 becomes -60, then 300.
            ArrayList arrayDegree = new ArrayList();
            double degree = 0;
            foreach (vdLine line in array1)
            {
                pttemp1 = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
                pttemp2 = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);
                degree = GeometryEngine2D.Degree(pttemp1, pttemp2);
                arrayDegree.Add(degree);
            }
            foreach (vdArc arc in array2)
            {
                pttemp1 = new Point2D(((double[])arc.CenterPoint)[0], ((double[])arc.CenterPoint)[1]);
                degree = GeometryEngine2D.Degree(pttemp1, ptInsert) - 90;
                if (degree < 0) degree += 360;
                arrayDegree.Add(degree);
            }

            // An exchange sort puts the angles in ascending order and the smallest wins: lines at
            // 0 and 90 and an arc at 300 give 0. With no candidate, dShape_Rotate keeps its
            // previous value.
            double temp;
            if (arrayDegree.Count > 0)
            {
                for (int i = 0; i < arrayDegree.Count; i++)
                {
                    for (int j = i + 1; j < arrayDegree.Count; j++)
                    {
                        if ((double)arrayDegree[i] > (double)arrayDegree[j])
                        {
                            temp = (double)arrayDegree[i];
                            arrayDegree[i] = arrayDegree[j];
                            arrayDegree[j] = temp;
                        }
                    }
                }
                this.dShape_Rotate = (double)arrayDegree[0];
            }
        }

        /// <summary>
        /// Handles one window after another: it draws a column at every stored crossing inside the
        /// window, then asks for the next window. The loop leaves only through the return false
        /// when GetCrossPoint fails, so window mode always ends Execute with false.
        /// </summary>
        private bool AddRectColArea()
        {
            double xValue;
            double yValue;
            bool success = false;
            bool[] check = GetCrossPoint(out success);
            if (!success) { return false; }
            while (success)
            {
                for (int ipt = 0; ipt < Num; ipt++)
                {
                    xValue = 0;
                    yValue = 0;
					// RotateByAxis runs for every crossing, inside the window or not, before the
					// inside test; the angle it sets is used by AddPolyLine for the column drawn
					// right after.
					if (is_uiCheck1)
                    {
                        RotateByAxis(point[ipt]);
                    }
                    // check is true for points outside the window, so those points are skipped.
                    if (!check[ipt])
                    {
                        xValue = point[ipt].x;
                        yValue = point[ipt].y;

                        AddRectColDraw(xValue, yValue);
                    }
                }
                check = GetCrossPoint(out success);
                if (!success) { return false; }
            }
            return true;
        }

        /// <summary>
        /// t1, t2 is the insertion point in drawing coordinates; every builder centers its Middle
        /// by Level core on it.
        /// </summary>
        private void AddRectColDraw(double t1, double t2)
        {
            if (0 == nColumnType) { AddRectColRect(t1, t2); }
            else if (1 == nColumnType) { AddRectColGong(t1, t2); }
            else if (2 == nColumnType) { AddRectColCross(t1, t2); }
            else if (3 == nColumnType) { AddRectColT(t1, t2); }
            else if (4 == nColumnType) { AddRectColL(t1, t2); }
            else if (5 == nColumnType) { AddRectColU(t1, t2); }
        }

        /// <summary>
        /// Asks for two window corners, crossing-selects between them, and computes all axis
        /// crossings of the selected entities into point and Num. It returns one flag per crossing,
        /// true when the crossing lies outside the window. success is false, with a null result,
        /// when either point is missing or AfterWaitInput returns true.
        /// </summary>
        private bool[] GetCrossPoint(out bool success)
        {
            Object retVal = null;
            axvdpro.Prompt("First point:");
            // Stored in the field rather than a local because DrawDynamicDraft reads it.
            temp = axvdpro.Utility.GetPoint();
            if (AfterWaitInput())
            {
                success = false;
                return null;
            }
            if (null == temp)
            {
                success = false;
                return null;
            }

            // nStep 1 turns on the rubber-band rectangle in DrawDynamicDraft until the second
            // corner arrives; 100 turns it off again.
            this.nStep = 1;
            // The previous selection set, if any, is emptied, and a named temporary set is made
            // for this pick; the temporary set is removed again before returning.
            vdSelection tempSelect = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            vdSelection selection = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");
            selection.HighLight = VdConstHighLight.vdnHighLightSet;
            if (null != tempSelect) { tempSelect.HighLight = VdConstHighLight.vdnHighLightSet; tempSelect.RemoveAll(); }

            axvdpro.Prompt("Second point:");
            retVal = axvdpro.Utility.GetPoint();
            if (AfterWaitInput())
            {
                success = false;
                return null;
            }
            this.nStep = 100;
            if (null == retVal)
            {
                success = false;
                return null;
            }

            // "C" selects by crossing window between the two corners.
            selection.Select("C", temp, retVal);          
            Num = 0;
            if (selection.Count > 0)
            {
                vdLine[] vdline = new vdLine[selection.Count];
                vdArc[] vdarc = new vdArc[selection.Count];
                // Room for (n-1)*n*2 crossings for n selected entities; for example, 3 entities
                // give 12 slots. When nothing is selected, point is left as it was and Num stays
                // 0.
                point = new Point2D[((selection.Count - 1) * selection.Count) * 2];
                vdline = GetAxisLine(selection);
                vdarc = GetAxisArc(selection);
                getCrossPoints(vdline, vdarc);
            }
            bool[] check = new bool[Num];
            // area holds minX, minY, maxX, maxY in whatever order the corners were picked; for
            // example, corners (500,0) and (100,300) give 100, 0, 500, 300.
            double[] area = new double[4];
            if (((double[])retVal)[0] > ((double[])temp)[0])
            {
                area[0] = ((double[])temp)[0];
                area[2] = ((double[])retVal)[0];
            }
            else
            {
                area[0] = ((double[])retVal)[0];
                area[2] = ((double[])temp)[0];
            }
            if (((double[])retVal)[1] > ((double[])temp)[1])
            {
                area[1] = ((double[])temp)[1];
                area[3] = ((double[])retVal)[1];
            }
            else
            {
                area[1] = ((double[])retVal)[1];
                area[3] = ((double[])temp)[1];
            }
            // The bounds are inclusive, so a crossing on the window edge counts as inside.
            for (int i = 0; i < Num; i++)
            {
                check[i] = false;
                if (!(point[i].x >= area[0] && point[i].x <= area[2] && point[i].y >= area[1] && point[i].y <= area[3]))
                { check[i] = true; }
            }

            selection.RemoveAll();
            axvdpro.ActiveDocument.Selections.RemoveItem(selection);
            success = true;
            return check;
        }

        /// <summary>
        /// The arrays may end in null entries; only the leading non-null part is counted and used.
        /// </summary>
        private void getCrossPoints(vdLine[] vdline, vdArc[] vdarc)
        {
            int lineNum = 0;
            int arcNum = 0;
            if (vdline != null)
                while (lineNum < vdline.Length && vdline[lineNum] != null) lineNum++;
            if (vdarc != null)
                while (arcNum < vdarc.Length && vdarc[arcNum] != null) arcNum++;
            // check[i,j] marks an ordered pair as done so that each unordered pair of lines is
            // intersected once. With 3 lines, the pairs (0,1), (0,2) and (1,2) run, and (1,0),
            // (2,0) and (2,1) are skipped.
            bool[,] check = new bool[lineNum, lineNum];
            for (int i = 0; i < lineNum; i++)
            {
                for (int j = 0; j < lineNum; j++)
                {
                    check[i, j] = false;
                }
            }

            for (int i = 0; i < lineNum; i++)
            {
                for (int j = 0; j < lineNum; j++)
                {
                    if ((i != j) && !check[i, j] && !check[j, i])
                    {
                        check[i, j] = true;
                        crossLineLine(vdline[i], vdline[j]);
                    }
                }
            }

            // Every arc is tested against every line; arcs are never intersected with each other.
            for (int i = 0; i < arcNum; i++)
            {
                for (int j = 0; j < lineNum; j++)
                {
                    crossLineArc(vdarc[i], vdline[j]);
                }
            }
        }

        /// <summary>
        /// Intersects the infinite lines through the two segments, then keeps the result only if it
        /// lies on both segments within m_dTolerance and is not within tolerance of a point already
        /// stored.
        /// </summary>
        private void crossLineLine(vdLine line1, vdLine line2)
        {
            double[] pt1 = new double[3];
            double[] pt2 = new double[3];
            double[] pt3 = new double[3];
            double[] pt4 = new double[3];
            Point2D ret;
            ret = new Point2D();
            pt1 = (double[])line1.StartPoint;
            pt2 = (double[])line2.StartPoint;
            pt3 = (double[])line1.EndPoint;
            pt4 = (double[])line2.EndPoint;
            Point2D point1 = new Point2D(pt1[0], pt1[1]);
            Point2D point2 = new Point2D(pt3[0], pt3[1]);
            Line2D la = new Line2D(point1, point2);
            Point2D point3 = new Point2D(pt2[0], pt2[1]);
            Point2D point4 = new Point2D(pt4[0], pt4[1]);
            Line2D lb = new Line2D(point3, point4);
            Point2D o1 = la.GetOnePos;
            Point2D o2 = lb.GetOnePos;
            double delta = la.GetDir ^ lb.GetDir;
            // A delta below 1e-12 in size is treated as parallel lines, and no point is added.
            if (System.Math.Abs(delta) < 1e-12 ) return;
            double t1 = lb.GetDir ^ (o1 - o2);
            // The crossing is reached from la's base point o1 by moving t1/delta times la's
            // direction.
            ret = o1 + la.GetDir * (t1 / delta); 
            if (GeometryEngine2D.IsOnSeg(ret, point1, point2, m_dTolerance ) &&
                GeometryEngine2D.IsOnSeg(ret, point3, point4, m_dTolerance))
            {
                // Several axes meeting at one node give the same point from each pair; this check
                // keeps a single entry, so only one column is drawn there.
                for (int k = 0; k < Num; k++)
                {
                    if (this.point[k].Equals(ret, m_dTolerance)) return;
                }
                this.point[Num++] = ret;
            }
        }

        /// <summary>
        /// Appends each point where the segment meets the arc, as reported by CrossSegArc, with no
        /// duplicate check.
        /// </summary>
        private void crossLineArc(vdArc arc, vdLine line)
        {
            double[] pt1 = new double[3];
            double[] pt2 = new double[3];
            double[] pt3 = new double[3];
            // This local temp hides the field of the same name that holds the first window corner.
            Point2D[] temp = new Point2D[2];
            pt1 = (double[])line.StartPoint;
            pt2 = (double[])line.EndPoint;
            pt3 = (double[])arc.CenterPoint;

            Point2D point1 = new Point2D(pt1[0], pt1[1]);
            Point2D point2 = new Point2D(pt2[0], pt2[1]);
            Point2D point3 = new Point2D(pt3[0], pt3[1]);
            // The sweep is the end angle minus the start angle, plus 2π when the arc crosses angle
            // zero; for example, start 5.236 and end 0.524 give -4.712 + 6.283 = 1.571.
            double sweep = arc.EndAngle - arc.StartAngle;
            if (arc.EndAngle < arc.StartAngle)
                sweep += 2 * Math.PI;
            Arc2D arc1 = new Arc2D(point3, arc.Radius, arc.StartAngle, sweep);
            int count = GeometryEngine2D.CrossSegArc(point1, point2, arc1, ref temp[0], ref temp[1]);
            for (int i = 0; i < count; i++)
            {
                this.point[Num++] = temp[i];
            }
        }

        /// <summary>
        /// Builds a Middle by Level rectangle. With Middle 400 and Level 600, the local corners are
        /// (-200,-300), (200,-300), (200,300) and (-200,300), and the first corner is added again
        /// so the polyline closes.
        /// </summary>
        private void AddRectColRect(double t1, double t2)
        {
            //half length
            dx1 = -0.5 * dShape_Middle;
            dy1 = -0.5 * dShape_Level;
            // The first corner is kept in dx2 and dy2 for the closing vertex.
            dx2 = dx1 = ChangeScale(dx1, t1);
            dy2 = dy1 = ChangeScale(dy1, t2);
            array = new ArrayList();
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle;
            dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1);
            dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle;
            dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1);
            dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle;
            dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1);
            dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            array.Add(new double[] { dx2, dy2, 0.0 });
            obj = array.ToArray();
            AddPolyLine(obj, t1, t2);
        }

        /// <summary>
        /// Builds the core with an optional bottom flange Down thick and an optional top flange Up
        /// thick, each reaching Left past the core's left side and Right past its right side. With
        /// both flanges there are 12 corners plus the closing point. A zero Down or Up drops that
        /// flange's corners, and with both zero the outline is the bare core.
        /// </summary>
        private void AddRectColGong(double t1, double t2)
        {
            array = new ArrayList();
            if (dShape_Down != 0)
            {
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = -0.5 * dShape_Level - dShape_Down;
                dx2 = dx1 = ChangeScale(dx1, t1); dy2 = dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
                dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = -0.5 * dShape_Level - dShape_Down;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
                dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = -0.5 * dShape_Level;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
            }

            dx1 = 0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });
            // Without a bottom flange this corner is the start, so it is saved as the closing
            // point.
            if (dShape_Down == 0) { dx2 = dx1; dy2 = dy1; }


            dx1 = 0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });
            if (dShape_Up != 0)
            {
                dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = 0.5 * dShape_Level;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
                dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = 0.5 * dShape_Level + dShape_Up;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = 0.5 * dShape_Level + dShape_Up;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = 0.5 * dShape_Level;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
            }
            dx1 = -0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });
            if (dShape_Down == 0)
            {
                array.Add(new double[] { dx2, dy2, 0.0 });
            }

            // With a bottom flange, the lower-left flange corner comes before the saved start
            // closes the outline.
            if (dShape_Down != 0)
            {
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = -0.5 * dShape_Level;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });

                array.Add(new double[] { dx2, dy2, 0.0 });
            }
            obj = array.ToArray();
            AddPolyLine(obj, t1, t2);
        }

        /// <summary>
        /// Builds the core with four arms: Down below and Up above, both Middle wide, and Left and
        /// Right to the sides, both Level high, for 12 corners plus the closing point. Arms are
        /// always drawn, so a zero length leaves repeated vertices; for example, Right 0 puts
        /// (Middle/2, -Level/2) in twice.
        /// </summary>
        private void AddRectColCross(double t1, double t2)
        {
            //half length
            dx1 = -0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level - dShape_Down;
            dx2 = dx1 = ChangeScale(dx1, t1); dy2 = dy1 = ChangeScale(dy1, t2);
            array = new ArrayList();
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level - dShape_Down;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level + dShape_Up;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level + dShape_Up;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            array.Add(new double[] { dx2, dy2, 0.0 });

            obj = array.ToArray();
            AddPolyLine(obj, t1, t2);
        }

        /// <summary>
        /// Builds a bar Level high spanning from Left past the core's left side to Right past its
        /// right side, with a Middle-wide stem reaching Down below it: 8 corners plus the closing
        /// point. dShape_Up is not read.
        /// </summary>
        private void AddRectColT(double t1, double t2)
        {
            dx1 = -0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level - dShape_Down;
            dx2 = dx1 = ChangeScale(dx1, t1); dy2 = dy1 = ChangeScale(dy1, t2);
            array = new ArrayList();
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level - dShape_Down;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            array.Add(new double[] { dx2, dy2, 0.0 });

            obj = array.ToArray();
            AddPolyLine(obj, t1, t2);
        }

        /// <summary>
        /// Builds the core with a leg reaching Right past its right side, Level high, and a leg
        /// reaching Up above it, Middle wide: 6 corners plus the closing point. Left and Down are
        /// not read.
        /// </summary>
        private void AddRectColL(double t1, double t2)
        {
            dx1 = -0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx2 = dx1 = ChangeScale(dx1, t1); dy2 = dy1 = ChangeScale(dy1, t2);
            array = new ArrayList();
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle + dShape_Right; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = 0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level + dShape_Up;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level + dShape_Up;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            array.Add(new double[] { dx2, dy2, 0.0 });

            obj = array.ToArray();
            AddPolyLine(obj, t1, t2);
        }

        /// <summary>
        /// Builds a Middle-wide upright whose right edge runs from -Level/2 - Down to Level/2 + Up,
        /// with arms reaching Left past its left side. The bottom arm is Down thick and is kept
        /// when Down is not zero; the top arm is Up thick and is kept when Up is not zero. When
        /// both are zero, the outline is the plain Middle by Level rectangle.
        /// </summary>
        private void AddRectColU(double t1, double t2)
        {
            array = new ArrayList();
            if (dShape_Down != 0)
            {
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = -0.5 * dShape_Level - dShape_Down;
                dx2 = dx1 = ChangeScale(dx1, t1); dy2 = dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
            }

            dx1 = 0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level - dShape_Down;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });
            // Without a bottom arm this corner starts the outline and is saved for closing.
            if (dShape_Down == 0) { dx2 = dx1; dy2 = dy1; }

            dx1 = 0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level + dShape_Up;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });
            if (dShape_Up != 0)
            {
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = 0.5 * dShape_Level + dShape_Up;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = 0.5 * dShape_Level;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });
            }
            dx1 = -0.5 * dShape_Middle; dy1 = 0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });

            dx1 = -0.5 * dShape_Middle; dy1 = -0.5 * dShape_Level;
            dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
            array.Add(new double[] { dx1, dy1, 0.0 });
            if (dShape_Down == 0)
            {
                array.Add(new double[] { dx2, dy2, 0.0 });
            }

            if (dShape_Down != 0)
            {
                dx1 = -0.5 * dShape_Middle - dShape_Left; dy1 = -0.5 * dShape_Level;
                dx1 = ChangeScale(dx1, t1); dy1 = ChangeScale(dy1, t2);
                array.Add(new double[] { dx1, dy1, 0.0 });

                array.Add(new double[] { dx2, dy2, 0.0 });
            }
            obj = array.ToArray();
            AddPolyLine(obj, t1, t2);
        }

        /// <summary>
        /// Adds one line at z 0 between the two given points and keeps it in lineTemp.
        /// </summary>
        private void AddSingleLine(double dx11, double dy11, double dx22, double dy22)
        {
            double[] pt1 = new double[] { dx11, dy11, 0.0 };
            double[] pt2 = new double[] { dx22, dy22, 0.0 };
            lineTemp = axvdpro.ActiveDocument.Entities.AddLine(pt1, pt2);
            lineTemp.Invalidate();
        }

        //动态将折线加入到当前文档
        private void AddPolyLine(Object obj, double t1, double t2)
        {
            // Every outline goes on the 柱 layer. It gets m_ThickLineWeight unless is_uiCheck3 is
            // set, and it is filled when is_uiCheck2 is set.
            DrawArea.SetActiveLayer2("柱");
            axvdpro.ActiveDocument.ActiveColor.ColorIndex = 6;//“柱”的图层属性
            vdPolyline pl = axvdpro.ActiveDocument.Entities.AddPolyLine(obj);
            if (!is_uiCheck3)
            { pl.LineWeight = (VdConstLineWeight)m_ThickLineWeight; }
            if (is_uiCheck2)
            {
                pl.FillMode = VdConstFill.True;
            }
            // The offsets are scaled like the vertices and applied as a move from (t1, t2). The
            // rotation that follows still turns about (t1, t2), so it swings the offset too: a
            // horizontal offset with a 90-degree rotation ends up along the y axis from the
            // insertion point.
            if (dShape_HorOffset != 0 || dShape_VerOffset != 0)
            {
                pl.Move(new double[] { t1, t2, 0.0 }, new double[] { t1 + ApplyScale(dShape_HorOffset), t2 + ApplyScale(dShape_VerOffset), 0.0 });
            }
            if (dShape_Rotate != 0)
            {
                // Converts degrees to radians: 90 gives 90/360*2π = π/2.
                pl.Rotate(new double[] { t1, t2, 0 }, dShape_Rotate / 360 * 2 * Math.PI);
            }
            pl.Invalidate();
        }

        /// <summary>
        /// Turns a local offset into a drawing coordinate: the insertion coordinate plus the offset
        /// scaled by ApplyScale.
        /// </summary>
        private double ChangeScale(double var, double t) { return t + ApplyScale(var); }

        /// <summary>
        /// Typed input is checked with CheckRegEx against the Position pattern. A count below 1
        /// prints the invalid-point message and drops the input; anything else is posted to the
        /// drawing control as a command string.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            string strSecondPoint = "Position";
            int num = CheckRegEx(strIn, strSecondPoint);
            if (num < 1)
            {
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                return;
            }
            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// Maps the three prompt keys used in this class to localized text. The cases must match
        /// the strings passed to Prompt exactly, and any other prompt yields an empty string.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strPrompt2 = string.Empty;
            switch (strPrompt)
            {
                case "Insertion point:": strPrompt2 = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.AddColumn.Insertion point}"); break;
                case "First point:": strPrompt2 = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.First corner}"); break;
                case "Second point:": strPrompt2 = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Other corner}"); break;
            }
            return strPrompt2;
        }

        /// <summary>
        /// Between the two window corners (nStep 1), draws a rectangle from the first corner to the
        /// cursor; width and height are negative when the cursor is left of or below that corner.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            if (1 == nStep)
            {
                double[] pt1 = (double[])temp;
                vdRect a = (vdRect)axvdpro.CreateInstance(VdConstObjectType.vdObjectRectangle);
                a.InsertionPoint = temp;
                a.Width = e.currentPoint.x - pt1[0];
                a.Height = e.currentPoint.y - pt1[1];
                e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
                e.render.DrawEntity(a);
            }
        }
    }
}
