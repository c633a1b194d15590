/*
 * Represents a ring-shaped band drawn as arcs on an outer ("up") and an inner ("down") radius,
 * with angular gaps cut out, and redraws it in a VDraw document. Callers fill the arc, gap and
 * angle lists through the properties. ComputeAngelAndWidth reads the stored vdArc objects to set
 * the center, both radii and each side's angular span. SortGap then settles each side's start and
 * end from the extension angle lists, drops gaps outside the span, sorts the remaining gaps and
 * merges overlapping ones. RenewGraph deletes the stored arcs and adds new arcs covering each span
 * minus its gaps, so it relies on the values the other two methods leave behind.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using VDrawI5;
using BELSAZO.MAF.AddInSystem;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.Common.Geometry2D;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// All angles are in radians. A span that crosses zero is handled by subtracting 2π from its
	/// start so that start ≤ end while comparing.
	/// </summary>
	public class ArcEntity
	{
		/// <summary>
		/// Starts out null. ComputeAngelAndWidth writes into its x and y instead of replacing it,
		/// so a Point2D must be assigned through ptCenter before that method runs with a non-empty
		/// up arc list.
		/// </summary>
		private Point2D m_ptCenter = null;
		private double m_dOuterRadius, m_dInnerRadius;
		private double m_dStartAngle, m_dEndAngle;

		/// <summary>
		/// Span of the outer-radius arcs. After ComputeAngelAndWidth the start may be negative,
		/// because GetStartAndEndAngle unwraps spans that cross zero.
		/// </summary>
		private double m_dUpStartAngle, m_dUpEndAngle;
		private ArrayList m_ptlistUpStartAngleExtend = null;	//上弧线起始角延伸点数组，用来计算上弧线实际起始角用
		private ArrayList m_ptlistUpEndAngleExtend = null;//上弧线终止角延伸点数组，用来计算上弧线实际终止角用
		private double m_dDownStartAngle, m_dDownEndAngle;
		private ArrayList m_ptlistDownStartAngleExtend = null;	//下弧线起始角延伸点数组，用来计算下弧线实际起始角用
		private ArrayList m_ptlistDownEndAngleExtend = null;//下弧线终止角延伸点数组，用来计算下弧线实际终止角用
		/// <summary>
		/// Hold vdArc figures. Up arcs supply the center and outer radius, and down arcs supply the
		/// inner radius.
		/// </summary>
		private ArrayList m_listUpArc = null;
		private ArrayList m_listDownArc = null;
		/// <summary>
		/// Hold ArcGap objects. SortGap and RenewGraph modify, reorder and remove these objects in
		/// place.
		/// </summary>
		private ArrayList m_listUpArcGap = null;
		private ArrayList m_listDownArcGap = null;
		
		public ArcEntity()
		{
			m_listUpArc = new ArrayList();
			m_listDownArc = new ArrayList();
			m_listUpArcGap = new ArrayList();
			m_listDownArcGap = new ArrayList();	
			m_ptlistUpStartAngleExtend = new ArrayList();
			m_ptlistUpEndAngleExtend = new ArrayList();
			m_ptlistDownStartAngleExtend = new ArrayList();
			m_ptlistDownEndAngleExtend = new ArrayList();		
		}
		public Point2D ptCenter
		{
			get{return m_ptCenter;}
			set{m_ptCenter = value;}
		}
		public double OuterRadius
		{
			get{return m_dOuterRadius;}
			set{m_dOuterRadius = value;}
		}
		public double InnerRadius
		{
			get{return m_dInnerRadius;}
			set{m_dInnerRadius = value;}
		}
		/// <summary>
		/// Radial thickness of the band, valid once both radii have been set.
		/// </summary>
		public double Width
		{
			get{return m_dOuterRadius - m_dInnerRadius;}
		}
		public double StartAngle
		{
			get{return m_dStartAngle;}
			set{m_dStartAngle = value;}
		}
		public double EndAngle
		{
			get{return m_dEndAngle;}
			set{m_dEndAngle = value;}
		}
		public double UpStartAngle
		{
			get{return m_dUpStartAngle;}
			set{m_dUpStartAngle = value;}
		}		
		public double UpEndAngle
		{
			get{return m_dUpEndAngle;}
			set{m_dUpEndAngle = value;}
		}
		public ArrayList ptlistUpStartAngleExtend
		{
			get{return m_ptlistUpStartAngleExtend;}
			set{m_ptlistUpStartAngleExtend = value;}
		}
		public ArrayList ptlistUpEndAngleExtend
		{
			get{return m_ptlistUpEndAngleExtend;}
			set{m_ptlistUpEndAngleExtend = value;}
		}
		public double DownStartAngle
		{
			get{return m_dDownStartAngle;}
			set{m_dDownStartAngle = value;}
		}
		
		public double DownEndAngle
		{
			get{return m_dDownEndAngle;}
			set{m_dDownEndAngle = value;}
		}
		public ArrayList ptlistDownStartAngleExtend
		{
			get{return m_ptlistDownStartAngleExtend;}
			set{m_ptlistDownStartAngleExtend = value;}
		}
		public ArrayList ptlistDownEndAngleExtend
		{
			get{return m_ptlistDownEndAngleExtend;}
			set{m_ptlistDownEndAngleExtend = value;}
		}
		public ArrayList listUpArc
		{
			get{return m_listUpArc;}
			set{m_listUpArc = value;}
		}
		public ArrayList listDownArc
		{
			get{return m_listDownArc;}
			set{m_listDownArc = value;}
		}
		public ArrayList listUpArcGap
		{
			get{return m_listUpArcGap;}
			set{m_listUpArcGap = value;}
		}
		public ArrayList listDownArcGap
		{
			get{return m_listDownArcGap;}
			set{m_listDownArcGap = value;}
		}
		/// <summary>
		/// The name is kept as spelled. Only element 0 of each arc list is read for the center and
		/// radius, so all arcs in a list are taken to share them. An empty list leaves the previous
		/// values in place.
		/// </summary>
		public void ComputeAngelAndWidth()
		{			
			ArcGap AG = null;
			if(m_listUpArc.Count != 0)
			{
				vdArc pArc = (vdArc)m_listUpArc[0];
				Double[] dCenterPoint = (Double[])pArc.CenterPoint;
				m_ptCenter.x = dCenterPoint[0];
				m_ptCenter.y = dCenterPoint[1];
				m_dOuterRadius = pArc.Radius;
			}
			if(m_listDownArc.Count != 0)
				m_dInnerRadius = ((vdArc)m_listDownArc[0]).Radius;
			// Fresh ArcGap copies are built because GetStartAndEndAngle shifts their starts, and
			// the vdArc objects must not be altered.
			ArrayList listArcGap = new ArrayList();
			foreach(vdArc pArc in m_listUpArc)
			{
				AG = new ArcGap();
				AG.AngleStart = pArc.StartAngle;
				AG.AngleEnd = pArc.EndAngle;
				listArcGap.Add(AG);
			}
			GetStartAndEndAngle(listArcGap,ref m_dUpStartAngle,ref m_dUpEndAngle);
			listArcGap = new ArrayList();
			foreach(vdArc pArc in m_listDownArc)
			{
				AG = new ArcGap();
				AG.AngleStart = pArc.StartAngle;
				AG.AngleEnd = pArc.EndAngle;
				listArcGap.Add(AG);
			}
			GetStartAndEndAngle(listArcGap,ref m_dDownStartAngle,ref m_dDownEndAngle);
			// Unwrap each side's start so the two sides can be compared. Example: up (-0.783, 2.0)
			// and down (0.2, 1.8) give a start of -0.783, which is shifted up to 5.5. The end is
			// the larger end, 2.0.
			double dUpStartAngle;
			if(m_dUpStartAngle > m_dUpEndAngle)
				dUpStartAngle = m_dUpStartAngle - 2 * Math.PI;
			else 
				dUpStartAngle = m_dUpStartAngle;
			if(m_dDownStartAngle > m_dDownEndAngle)
				m_dStartAngle = m_dDownStartAngle - 2 * Math.PI;
			else
				m_dStartAngle = m_dDownStartAngle;
			if(m_dStartAngle > dUpStartAngle)
			{
				m_dStartAngle = dUpStartAngle;
				// Only this branch brings the start back into the positive range. A negative down
				// start taken from the line above is kept as it is.
				if(m_dStartAngle < 0)
					m_dStartAngle += 2 * Math.PI;
			}
			if(m_dUpEndAngle > m_dDownEndAngle)
				m_dEndAngle = m_dUpEndAngle;
			else
				m_dEndAngle = m_dDownEndAngle;
		}
		/// <summary>
		/// 将一组角度按照半径为m_dStartAngle时的方向
		/// </summary>
		private void SortStartAngle(ref ArrayList listAngle)
		{
			double dTemp = 0.0;
			// Puts each angle on the same turn as the span. Example: start 5.5 and end 1.0 with
			// angles [0.3, 5.8] gives [6.583, 5.8]. The sort gives [5.8, 6.583], and the values
			// are then written back as [5.8, 0.3].
			for(int i=0;i<listAngle.Count;i++)
			{
				if(m_dStartAngle < m_dEndAngle)
				{
					if((double)listAngle[i] > m_dEndAngle)
					{
						listAngle[i] = ((double)listAngle[i] - 2 * Math.PI);
					}
				}
				else
				{
					if((double)listAngle[i] < m_dEndAngle)
					{
						listAngle[i] = ((double)listAngle[i] + 2 * Math.PI);
					}
				}
			}
			// Exchange sort, ascending, done on the unwrapped values. After the next loop
			// re-normalizes them, the list follows span order and not numeric order.
			for(int i=0;i<listAngle.Count;i++)
			{
				for(int j=i+1;j<listAngle.Count;j++)
				{
					if((double)listAngle[i] > (double)listAngle[j])
					{
						dTemp = (double)listAngle[i];
						listAngle[i] = listAngle[j];
						listAngle[j] = dTemp;
					}
				}
			}
			// A single shift brings each value into the range 0 to 2π. This assumes no value lies
			// more than one turn outside it.
			for(int i=0;i<listAngle.Count;i++)
			{
				if((double)listAngle[i] > 2 * Math.PI)
					listAngle[i] = ((double)listAngle[i] - 2 * Math.PI);
				else if((double)listAngle[i] < 0)
					listAngle[i] = ((double)listAngle[i] + 2 * Math.PI);
			}
		}
		/// <summary>
		/// 将一组角度按照半径为m_dStartAngle时的方向
		/// </summary>
		private void SortEndAngle(ref ArrayList listAngle)
		{
			double dTemp = 0.0;
			for(int i=0;i<listAngle.Count;i++)
			{
				if(m_dStartAngle > m_dEndAngle)
				{
					if(((double)listAngle[i] > m_dStartAngle && (double)listAngle[i] < m_dEndAngle) && ((double)listAngle[i] < 0))
					{
						listAngle[i] = ((double)listAngle[i] - 2 * Math.PI);
					}
				}
			}
			// Ascending exchange sort. SortGap reads element 0, the smallest angle, as the end
			// angle.
			for(int i=0;i<listAngle.Count;i++)
			{
				for(int j=i+1;j<listAngle.Count;j++)
				{
					if((double)listAngle[i] > (double)listAngle[j])
					{
						dTemp = (double)listAngle[i];
						listAngle[i] = listAngle[j];
						listAngle[j] = dTemp;
					}
				}
			}
			// Brings each value back into the range 0 to 2π with a single shift, the same as in
			// SortStartAngle.
			for(int i=0;i<listAngle.Count;i++)
			{
				if((double)listAngle[i] > 2 * Math.PI)
					listAngle[i] = ((double)listAngle[i] - 2 * Math.PI);
				else if((double)listAngle[i] < 0)
					listAngle[i] = ((double)listAngle[i] + 2 * Math.PI);
			}
		}
		/// <summary>
		/// Uses m_dStartAngle and m_dEndAngle, so it expects ComputeAngelAndWidth to have run
		/// first. After sorting, the last extension start angle becomes the side's start and the
		/// first extension end angle becomes its end. An empty extension list keeps the angle from
		/// ComputeAngelAndWidth.
		/// </summary>
		public void SortGap()
		{
			//首先排序
			SortStartAngle(ref m_ptlistUpStartAngleExtend);
			SortEndAngle(ref m_ptlistUpEndAngleExtend);
			SortStartAngle(ref m_ptlistDownStartAngleExtend);
			SortEndAngle(ref m_ptlistDownEndAngleExtend);
			if(m_ptlistUpStartAngleExtend.Count != 0)
				m_dUpStartAngle = (double)m_ptlistUpStartAngleExtend[m_ptlistUpStartAngleExtend.Count - 1];
			if(m_ptlistUpEndAngleExtend.Count != 0)
				m_dUpEndAngle = (double)m_ptlistUpEndAngleExtend[0];
			if(m_ptlistDownStartAngleExtend.Count != 0)
				m_dDownStartAngle = (double)m_ptlistDownStartAngleExtend[m_ptlistDownStartAngleExtend.Count - 1];
			if(m_ptlistDownEndAngleExtend.Count != 0)
				m_dDownEndAngle = (double)m_ptlistDownEndAngleExtend[0];
			//修正角度
			ArcGap arcgapTemp1,arcgapTemp2;
			double dTemp;
			// Moves each gap onto the span's turn by pulling angles beyond the end back by 2π. The
			// swap keeps AngleStart ≤ AngleEnd. Example: end 2.0 and gap (6.0, 0.3) gives (-0.283,
			// 0.3).
			foreach(ArcGap arcgapTemp in m_listUpArcGap)
			{
				if(arcgapTemp.AngleEnd > m_dUpEndAngle)
					arcgapTemp.AngleEnd -= 2 * Math.PI;
				if(arcgapTemp.AngleStart > m_dUpEndAngle)
					arcgapTemp.AngleStart -= 2 * Math.PI;
				if(arcgapTemp.AngleStart > arcgapTemp.AngleEnd)
				{
					dTemp = arcgapTemp.AngleStart;
					arcgapTemp.AngleStart = arcgapTemp.AngleEnd;
					arcgapTemp.AngleEnd = dTemp;
				}
			}
			// The same unwrapping as in RenewGraph, so the filter and the drawing compare against
			// the same start.
			double dUpStartAngle = m_dUpStartAngle;
			if(dUpStartAngle > m_dUpEndAngle)
				dUpStartAngle -= 2 * Math.PI;
			int j;
			bool bRemoved = true;
			// Removes one gap per pass and rescans from the beginning, because RemoveAt shifts the
			// indexes. A gap that crosses either end of the span is dropped whole, not trimmed.
			while(bRemoved)
			{
				bRemoved = false;
				for(j=0;j<m_listUpArcGap.Count;j++)
				{
					arcgapTemp1 = (ArcGap)m_listUpArcGap[j];
					if(arcgapTemp1.AngleStart < dUpStartAngle)
					{
						m_listUpArcGap.RemoveAt(j);
						bRemoved = true;
						break;
					}
					if(arcgapTemp1.AngleEnd > m_dUpEndAngle)
					{
						m_listUpArcGap.RemoveAt(j);
						bRemoved = true;
						break;
					}
				}
			}
			// Exchange sort by AngleStart. arcgapTemp1 follows whatever now sits at index i, so
			// each swap keeps comparing against the smallest start found so far.
			for(int i=0;i<m_listUpArcGap.Count;i++)
			{
				arcgapTemp1 = (ArcGap)m_listUpArcGap[i];
				for(j=i+1;j<m_listUpArcGap.Count;j++)
				{
					arcgapTemp2 = (ArcGap)m_listUpArcGap[j];
					if(arcgapTemp1.AngleStart > arcgapTemp2.AngleStart)
					{
						m_listUpArcGap[i] = m_listUpArcGap[j];
						m_listUpArcGap[j] = arcgapTemp1;
						arcgapTemp1 = arcgapTemp2;
					}
				}
			}
			// The same normalize, filter and sort steps for the inner-radius gaps, measured
			// against the down span.
			foreach(ArcGap arcgapTemp in m_listDownArcGap)
			{
				if(arcgapTemp.AngleEnd > m_dDownEndAngle)
					arcgapTemp.AngleEnd -= 2 * Math.PI;
				if(arcgapTemp.AngleStart > m_dDownEndAngle)
					arcgapTemp.AngleStart -= 2 * Math.PI;
				if(arcgapTemp.AngleStart > arcgapTemp.AngleEnd)
				{
					dTemp = arcgapTemp.AngleStart;
					arcgapTemp.AngleStart = arcgapTemp.AngleEnd;
					arcgapTemp.AngleEnd = dTemp;
				}
			}
			dUpStartAngle = m_dDownStartAngle;
			if(dUpStartAngle > m_dDownEndAngle)
				dUpStartAngle -= 2 * Math.PI;
			bRemoved = true;
			while(bRemoved)
			{
				bRemoved = false;
				for(j=0;j<m_listDownArcGap.Count;j++)
				{
					arcgapTemp1 = (ArcGap)m_listDownArcGap[j];
					if(arcgapTemp1.AngleStart < dUpStartAngle)
					{
						m_listDownArcGap.RemoveAt(j);
						bRemoved = true;
						break;
					}
					if(arcgapTemp1.AngleEnd > m_dDownEndAngle)
					{
						m_listDownArcGap.RemoveAt(j);
						bRemoved = true;
						break;
					}
				}
			}
			for(int i=0;i<m_listDownArcGap.Count;i++)
			{
				arcgapTemp1 = (ArcGap)m_listDownArcGap[i];
				for(j=i+1;j<m_listDownArcGap.Count;j++)
				{
					arcgapTemp2 = (ArcGap)m_listDownArcGap[j];
					if(arcgapTemp1.AngleStart > arcgapTemp2.AngleStart)
					{
						m_listDownArcGap[i] = m_listDownArcGap[j];
						m_listDownArcGap[j] = arcgapTemp1;
						arcgapTemp1 = arcgapTemp2;
					}
				}
			}
			//处理重叠区域
			bool bMerged = true;
			// Relies on the gaps being sorted by start: if gap i ends at or after gap j starts,
			// the two overlap. The later gap is merged into gap i and the scan restarts. Example:
			// (1.0, 1.5) and (1.4, 2.0) become (1.0, 2.0).
			while(bMerged)
			{
				bMerged = false;
				for(int i=0;i<m_listUpArcGap.Count && !bMerged;i++)
				{
					for(j=i+1;j<m_listUpArcGap.Count;j++)
					{
						arcgapTemp1 = (ArcGap)m_listUpArcGap[i];
						arcgapTemp2 = (ArcGap)m_listUpArcGap[j];
						if(arcgapTemp1.AngleEnd >= arcgapTemp2.AngleStart)
						{
							if(arcgapTemp1.AngleEnd < arcgapTemp2.AngleEnd)
								arcgapTemp1.AngleEnd = arcgapTemp2.AngleEnd;
							m_listUpArcGap.RemoveAt(j);
							bMerged = true;
							break;
						}
					}
				}
			}
			bMerged = true;
			while(bMerged)
			{
				bMerged = false;
				for(int i=0;i<m_listDownArcGap.Count && !bMerged;i++)
				{
					for(j=i+1;j<m_listDownArcGap.Count;j++)
					{
						arcgapTemp1 = (ArcGap)m_listDownArcGap[i];
						arcgapTemp2 = (ArcGap)m_listDownArcGap[j];
						if(arcgapTemp1.AngleEnd >= arcgapTemp2.AngleStart)
						{
							if(arcgapTemp1.AngleEnd < arcgapTemp2.AngleEnd)
								arcgapTemp1.AngleEnd = arcgapTemp2.AngleEnd;
							m_listDownArcGap.RemoveAt(j);
							bMerged = true;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Expects the gaps to be sorted, non-overlapping and inside their spans, as SortGap leaves
		/// them. The new arcs are not stored back into listUpArc or listDownArc, which keep the
		/// figures that were removed.
		/// </summary>
		public void RenewGraph(AxVDrawLib5.AxVDraw VDraw)
		{
			// The active layer is changed so each new side lands on the layer of its original
			// first arc, and is restored at the end.
			string strLayer = VDraw.ActiveDocument.ActiveLayer;
			string strOriLayer1 = string.Empty;
			if(0 < m_listUpArc.Count)
				strOriLayer1 = ((vdFigure)m_listUpArc[0]).LayerName;
			string strOriLayer2 = string.Empty;			
			if(0 < m_listDownArc.Count)
				strOriLayer2 = ((vdFigure)m_listDownArc[0]).LayerName;
			for(int i=0;i<m_listUpArc.Count;i++)
			{
				VDraw.ActiveDocument.Entities.RemoveItem(m_listUpArc[i] as vdFigure);
				((vdFigure)m_listUpArc[i]).Invalidate();
			}
			for(int i=0;i<m_listDownArc.Count;i++)
			{
				VDraw.ActiveDocument.Entities.RemoveItem(m_listDownArc[i] as vdFigure);
				((vdFigure)m_listDownArc[i]).Invalidate();
			}
			double dAngleStart,dAngleEnd;
			ArcGap arcgap;
			// The z coordinate stays 0 because the array is newly allocated.
			double[] dCenterPoint = new double[3];
			dCenterPoint[0] = m_ptCenter.x;
			dCenterPoint[1] = m_ptCenter.y;
			if(String.Empty != strOriLayer1)
				VDraw.ActiveDocument.ActiveLayer = strOriLayer1;
			if(m_dUpStartAngle > m_dUpEndAngle)
				dAngleStart = m_dUpStartAngle - 2 * Math.PI;
			else
				dAngleStart = m_dUpStartAngle;
			// Draws the span minus its gaps. Example: span 0.5 to 3.0 with gaps (1.0, 1.2) and
			// (2.0, 2.5) gives arcs 0.5–1.0, 1.2–2.0 and 2.5–3.0. With no gaps, only the final arc
			// covering the whole span is drawn.
			for(int i=0;i<m_listUpArcGap.Count;i++)
			{
				arcgap = (ArcGap)m_listUpArcGap[i];
				dAngleEnd = arcgap.AngleStart;
				VDraw.ActiveDocument.Entities.AddArc(dCenterPoint,m_dOuterRadius,dAngleStart,dAngleEnd).Invalidate();
				dAngleStart = arcgap.AngleEnd;
			}
			dAngleEnd = m_dUpEndAngle;
			VDraw.ActiveDocument.Entities.AddArc(dCenterPoint,m_dOuterRadius,dAngleStart,dAngleEnd).Invalidate();
			if(String.Empty != strOriLayer2)
				VDraw.ActiveDocument.ActiveLayer = strOriLayer2;
			// The same drawing for the inner radius, on the layer of the first down arc when there
			// is one.
			if(m_dDownStartAngle > m_dDownEndAngle)
				dAngleStart = m_dDownStartAngle - 2 * Math.PI;
			else
				dAngleStart = m_dDownStartAngle;
			for(int i=0;i<m_listDownArcGap.Count;i++)
			{
				arcgap = (ArcGap)m_listDownArcGap[i];
				dAngleEnd = arcgap.AngleStart;
				VDraw.ActiveDocument.Entities.AddArc(dCenterPoint,m_dInnerRadius,dAngleStart,dAngleEnd).Invalidate();
				dAngleStart = arcgap.AngleEnd;
			}
			dAngleEnd = m_dDownEndAngle;
			VDraw.ActiveDocument.Entities.AddArc(dCenterPoint,m_dInnerRadius,dAngleStart,dAngleEnd).Invalidate();
			VDraw.ActiveDocument.ActiveLayer = strLayer;
		}
		/// <summary>
		/// Reports the combined angular extent of a set of arcs. With an empty list, both ref
		/// values stay unchanged. Arcs whose end is less than their start cross zero, so their
		/// start is moved back one turn. After sorting by start, the first start is the smallest,
		/// and the end is the largest end. Example: (5.5, 0.5) and (1.0, 2.0) give start -0.783 and
		/// end 2.0.
		/// </summary>
		private void GetStartAndEndAngle(ArrayList listArcGap,ref double dStartAngle,ref double dEndAngle)
		{
			if(0 < listArcGap.Count)
			{
				ArcGap arcgapTemp1,arcgapTemp2;
				foreach(ArcGap arcgapTemp in listArcGap)
				{
					if(arcgapTemp.AngleEnd < arcgapTemp.AngleStart)
						arcgapTemp.AngleStart -= 2 * Math.PI;
				}
				for(int i = 0;i < listArcGap.Count;i ++)
				{
					arcgapTemp1 = (ArcGap)listArcGap[i];
					for(int j= i + 1;j < listArcGap.Count;j ++)
					{
						arcgapTemp2 = (ArcGap)listArcGap[j];
						if(arcgapTemp1.AngleStart > arcgapTemp2.AngleStart)
						{
							listArcGap[i] = listArcGap[j];
							listArcGap[j] = arcgapTemp1;
							arcgapTemp1 = arcgapTemp2;
						}
					}
				}
			
				arcgapTemp1 = (ArcGap)listArcGap[0];
				dStartAngle = arcgapTemp1.AngleStart;
				dEndAngle = arcgapTemp1.AngleEnd;
				for(int i = 1;i < listArcGap.Count;i ++)
				{
					arcgapTemp1 = (ArcGap)listArcGap[i];
					if(dEndAngle < arcgapTemp1.AngleEnd)
						dEndAngle = arcgapTemp1.AngleEnd;
				}
			}
		}
	}
}
