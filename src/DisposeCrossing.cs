/*
 * Groups raw line and arc figures into two-sided beam and wall entities, then records on those
 * entities where they cross each other and the columns, as gap ranges and end-extension points,
 * before each entity redraws itself. ExcuteCross drives the whole run. GetAllLineEntity and
 * GetAllArcEntity take figures out of the caller's lists and pair parallel lines or concentric
 * arcs into LineEntity and ArcEntity objects. The IsSame… overloads serve both as tests and as
 * merge operations. The cross routines then only append to entity gap and extend lists, and the
 * order of calls in ExcuteCross decides which element opens up at a crossing.
 */
using System;
using System.Collections;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// 图形交叉排版
	/// </summary>
	public class DisposeCrossing
	{
		/// <summary>
		/// Multiplier on an entity's width that gives the largest end-to-end gap at which two
		/// collinear line pieces still count as one entity. With a width of 200, pieces whose
		/// nearest ends are less than 400 apart are merged.
		/// </summary>
		private const double dMaxLineEntity_GapToWidth_Scale = 2.0;
		/// <summary>
		/// Same multiplier for arcs. The gap it is compared with is arc length on the inner radius,
		/// that is InnerRadius times the angular gap in radians.
		/// </summary>
		private const double dMaxArcEntity_GapToWidth_Scale = 2.0;

		/// <summary>
		/// 排除多余的直线,得出最后有效的直线图元
		/// </summary>
		public static System.Collections.ArrayList GetAllLineEntity(System.Collections.ArrayList listEntityGraph)
		{
			// Pairs the line figures of listEntityGraph into LineEntity objects and returns them.
			// The input list is changed in place: every figure that goes into an entity is
			// removed, along with every figure shorter than Tolerance. Arcs, other figures and
			// unpaired lines stay in it for the caller, and ExcuteCross passes that same list on
			// to GetAllArcEntity. Each pass scans until it changes something, then starts over.
			// The method returns once a full pass changes nothing.
			System.Collections.ArrayList listGraphTemp = new System.Collections.ArrayList();
			LineEntity entityTemp = null;

			// An ArrayList enumerator fails once its list is changed. For that reason every Remove
			// here is followed by breaking out of all open foreach loops and starting a fresh
			// pass, and bRestart carries that request out of the nested loops.
			bool bRestart = true;
			while(bRestart)
			{
				bRestart = false;
				//先清除长度是0的图形,再清除重叠的图形
				foreach(VDrawI5.vdFigure f in listEntityGraph)
				{
					// Figures shorter than Tolerance (0.01 unless changed) are dropped from the
					// input and never reach any entity.
					if(f.Length < m_dTolerance)
					{
						listEntityGraph.Remove(f);
						bRestart = true;
						break;
					}

					// A line that fits an entity already built is absorbed by it. The
					// LineEntity–vdLine overload of IsSameLineEntity appends the line to that
					// entity's up or down list itself, so here the figure only has to leave the
					// input.
					if(f is VDrawI5.vdLine)
					{
						foreach(LineEntity l in listGraphTemp)
						{
							// A true result has already changed l (line added, ends and width
							// recomputed), so removing f is all that is left to do.
							if(IsSameLineEntity(l,f as VDrawI5.vdLine))
							{
								listEntityGraph.Remove(f);
								bRestart = true;
								break;
							}
						}
						if(bRestart) break;
					}

					// Collects every possible pairing of f with another parallel, overlapping
					// line. Only the narrowest of these is kept below, and the other candidate
					// objects are discarded.
					System.Collections.ArrayList listEntityTemp = new System.Collections.ArrayList();
					//查找该图元和其他的关系,如果存在同宽,平行搭接情况采用组合图元,出现多个则取宽度最小的组合
					foreach(VDrawI5.vdFigure fTo in listEntityGraph)
					{
						// Zero-length partners are removed here as well. This again forces a
						// restart, because the list being enumerated has changed.
						if(fTo.Length < m_dTolerance)
						{
							listEntityGraph.Remove(fTo);
							bRestart = true;
							break;
						}

						// Handles are compared so that a figure is never paired with itself. The
						// vdLine–vdLine overload only checks direction within 0.1 degrees and
						// overlap along the line, not the spacing, so every parallel, overlapping
						// line anywhere beside f qualifies as a candidate at this point.
						if(f.Handle != fTo.Handle && f is VDrawI5.vdLine && fTo is VDrawI5.vdLine && IsSameLineEntity(f as VDrawI5.vdLine,fTo as VDrawI5.vdLine))
						{
							// f becomes the down side and fTo the up side. ComputeEndPointAndWidth
							// then derives the entity's end points and Width from these two
							// one-line lists.
							entityTemp = new LineEntity();
							entityTemp.listDownLine.Add(f);
							entityTemp.listUpLine.Add(fTo);
							entityTemp.ComputeEndPointAndWidth();
							
							// If the new pair already fits an entity built earlier, the LineEntity
							// overload merges its lines into that entity. Both raw figures then
							// leave the input instead of forming a second entity.
							foreach(LineEntity l in listGraphTemp)
							{
								if(IsSameLineEntity(l,entityTemp))
								{
									listEntityGraph.Remove(f);
									listEntityGraph.Remove(fTo);
									bRestart = true;
									break;
								}
							}
							if(bRestart) break;

							// Only candidates that match no existing entity reach this list.
							listEntityTemp.Add(entityTemp);
						}
					}
					if(bRestart) break;

					// Keeping the candidate with the smallest Width pairs f with its nearest
					// parallel neighbour. With candidate widths 300, 200 and 450, the 200 pairing
					// wins, and the partners of the other two stay in the input for later passes.
					if(0 < listEntityTemp.Count)
					{
						double dWidthMin = 0.0;
						entityTemp = (LineEntity)listEntityTemp[0];
						dWidthMin = entityTemp.Width;

						for(int i=1;i<listEntityTemp.Count;i++)
						{
							if(((LineEntity)listEntityTemp[i]).Width < dWidthMin)
							{
								dWidthMin = ((LineEntity)listEntityTemp[i]).Width;
								entityTemp = (LineEntity)listEntityTemp[i];
							}
						}

						// Both figures of the chosen pair leave the input. The comparison ignores
						// which list they sit in, so removing up and down lines in either order
						// gives the same result.
						foreach(object fTemp in entityTemp.listUpLine)
						{
							listEntityGraph.Remove(fTemp);
						}

						foreach(object fTemp in entityTemp.listDownLine)
						{
							listEntityGraph.Remove(fTemp);
						}

						// Adding an entity changes the input, so the scan restarts. Later passes
						// can then absorb further collinear pieces into this entity through the
						// checks at the top of the loop.
						listGraphTemp.Add(entityTemp);
						bRestart = true;
						break;
					}

				}
			}
			// Lines that never paired are not in the result; they are still in listEntityGraph.
			return listGraphTemp;
		}


		/// <summary>
		/// 排除多余的弧线,得出最后有效的弧线图元
		/// </summary>
		public static System.Collections.ArrayList GetAllArcEntity(System.Collections.ArrayList listEntityGraph)
		{
			// Works like GetAllLineEntity but pairs concentric arcs into ArcEntity objects.
			// Zero-length figures of any kind are removed from listEntityGraph and arcs consumed
			// by entities leave it, while lines left over from the line pass stay in the list
			// untouched.
			System.Collections.ArrayList listGraphTemp = new System.Collections.ArrayList();
			ArcEntity entityTemp = null;

			bool bRestart = true;
			while(bRestart)
			{
				bRestart = false;
				//先清除长度是0的图形,再清除重叠的图形
				foreach(VDrawI5.vdFigure f in listEntityGraph)
				{
					// Zero-length figures are dropped first, and the restart avoids enumerating a
					// list that has changed.
					if(f.Length < m_dTolerance)
					{
						listEntityGraph.Remove(f);
						bRestart = true;
						break;
					}

					// An arc whose centre matches an existing entity and whose radius equals its
					// outer or inner radius is appended to that entity by IsSameArcEntity, as long
					// as the angular gap is small enough. Here it only leaves the input.
					if(f is VDrawI5.vdArc)
					{
						foreach(ArcEntity a in listGraphTemp)
						{
							if(IsSameArcEntity(a,f as VDrawI5.vdArc))
							{
								listEntityGraph.Remove(f);
								bRestart = true;
								break;
							}
						}
						if(bRestart) break;
					}

					// Candidate pairings of f with other arcs; only the narrowest is kept below.
					System.Collections.ArrayList listEntityTemp = new System.Collections.ArrayList();
					//查找该图元和其他的关系,如果是平行搭接关系则组合,出现多个则取宽度最小的组合
					foreach(VDrawI5.vdFigure fTo in listEntityGraph)
					{
						// Zero-length partners cause a removal and restart, the same as in the
						// outer scan.
						if(fTo.Length < m_dTolerance)
						{
							listEntityGraph.Remove(fTo);
							bRestart = true;
							break;
						}

						// The vdArc–vdArc overload only requires a shared centre and overlapping
						// angle ranges; radius is not compared. Any concentric, overlapping arc is
						// therefore a candidate, and the smallest Width chosen below picks the one
						// nearest in radius.
						if(f.Handle != fTo.Handle && f is VDrawI5.vdArc && fTo is VDrawI5.vdArc && IsSameArcEntity(f as VDrawI5.vdArc, fTo as VDrawI5.vdArc))
						{
							entityTemp = new ArcEntity();
							// The larger radius goes to listUpArc and the smaller to listDownArc.
							// The rest of this class pairs the up angles with OuterRadius and the
							// down angles with InnerRadius, so this ordering is what those
							// pairings rely on.
							if(((VDrawI5.vdArc)f).Radius > ((VDrawI5.vdArc)fTo).Radius) 
							{
								entityTemp.listUpArc.Add(f);
								entityTemp.listDownArc.Add(fTo);
							}
							else 
							{
								entityTemp.listUpArc.Add(fTo);
								entityTemp.listDownArc.Add(f);
							}
							// Derives the entity's angles, radii and Width from the two one-arc
							// lists before the entity is compared or measured.
							entityTemp.ComputeAngelAndWidth();

							// If the new pair fits an entity built earlier, the entity overload
							// merges the arcs into it. Both raw figures are then removed instead
							// of forming a duplicate entity.
							foreach(ArcEntity a in listGraphTemp)
							{
								if(IsSameArcEntity(a,entityTemp))
								{
									listEntityGraph.Remove(f);
									listEntityGraph.Remove(fTo);
									bRestart = true;
									break;
								}
							}
							if(bRestart) break;

							listEntityTemp.Add(entityTemp);
						}
					}
					if(bRestart) break;

					// The candidate with the smallest Width wins. The partners of the other
					// candidates stay in the input for later passes.
					if(0 < listEntityTemp.Count)
					{
						double dWidthMin = 0.0;
						entityTemp = (ArcEntity)listEntityTemp[0];
						dWidthMin = entityTemp.Width;

						for(int i=1;i<listEntityTemp.Count;i++)
						{
							if(((ArcEntity)listEntityTemp[i]).Width < dWidthMin)
							{
								dWidthMin = ((ArcEntity)listEntityTemp[i]).Width;
								entityTemp = (ArcEntity)listEntityTemp[i];
							}
						}

						// Both arcs of the chosen pair leave the input before the entity is stored
						// and the scan restarts.
						foreach(object fTemp in entityTemp.listUpArc)
						{
							listEntityGraph.Remove(fTemp);
						}

						foreach(object fTemp in entityTemp.listDownArc)
						{
							listEntityGraph.Remove(fTemp);
						}

						// Storing the entity changes the input, so the scan restarts. Later passes
						// may absorb more arcs into this entity.
						listGraphTemp.Add(entityTemp);
						bRestart = true;
						break;
					}

				}
			}
			// Arcs that never paired stay in listEntityGraph and are not returned.
			return listGraphTemp;
		}

		/// <summary>
		/// Static, shared distance tolerance used for the minimum figure length, the on-line tests,
		/// centre equality and radius matching throughout this class. Setting Tolerance changes
		/// every later call from anywhere. The 0.1-degree, 0.1% and 0.01-radian limits elsewhere in
		/// this class are fixed and do not follow it.
		/// </summary>
		private static double m_dTolerance = 0.01;

		/// <summary>
		/// Tolerance value
		/// </summary>
		public static double Tolerance
		{
		get{return m_dTolerance;}set{m_dTolerance = value;}
		}

		#region 线图元判重
		/// <summary>
		/// 判断是否重叠图元
		/// 宽度相同,0.1度的误差,而且两个图元共线,
		/// 如果两图元端点的最小间距小于宽度的两倍,则界定为重叠,需要组合并移除图元
		/// </summary>
		private static bool IsSameLineEntity(LineEntity entity1, LineEntity entity2)
		{
			// Returns true and merges entity2's lines into entity1 when the two are one beam split
			// into collinear pieces. entity2 itself is not changed, and the caller drops its raw
			// figures. The tests run in order: equal width, parallel direction, a point of entity2
			// on entity1's centre line, then the end gap.
			double dDegreeOne = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(entity1.ptStart,entity1.ptEnd);
			double dDegreeTwo = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(entity2.ptStart,entity2.ptEnd);

			// Widths count as equal within 0.1% of their sum. For example, 200 and 200.3 differ by
			// 0.3, below 0.001 × 400.3 ≈ 0.4, so they pass; 200 and 201 differ by 1 and do not.
			if(Math.Abs(entity1.Width-entity2.Width)<0.001*(entity1.Width+entity2.Width))
			{
				// Degree results are in degrees. A difference near 0, 180 or 360 means the two
				// centre lines are parallel whatever their drawing direction; for example, 10.05
				// and 190.0 differ by 179.95, which passes.
				if(Math.Abs(dDegreeOne-dDegreeTwo)<0.1 || Math.Abs(Math.Abs(dDegreeOne-dDegreeTwo)-180.0)<0.1|| Math.Abs(Math.Abs(dDegreeOne-dDegreeTwo)-360.0)<0.1)
				{
					// Collinearity is checked by testing entity2's centre-line start against the
					// line through entity1's ptStart and ptEnd, using the shared tolerance.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnLine(entity2.ptStart,entity1.ptStart,entity1.ptEnd,m_dTolerance))
					{
						// dGap and dGap2 together take the smallest of the four end-to-end
						// distances between the two centre lines. With width 200, a piece whose
						// nearest ends are 350 apart merges (350 < 400); one that is 450 apart
						// does not.
						double dGap = Math.Min(
							BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(entity1.ptStart,entity2.ptEnd),
							BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(entity1.ptStart,entity2.ptStart));
						double dGap2 = Math.Min(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(entity1.ptEnd,entity2.ptEnd),
							BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(entity1.ptEnd,entity2.ptStart));

						double dMinDist = Math.Min(dGap,dGap2);

						if(dMinDist < dMaxLineEntity_GapToWidth_Scale * entity1.Width)
						{
							// If entity2's up-line start lies on entity1's up line, the two have
							// their sides the same way round, and lists are copied up to up and
							// down to down. Otherwise entity2 was built with its sides swapped, so
							// its up lines join entity1's down list and its down lines join the up
							// list.
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnLine(entity2.ptUpLineStart,entity1.ptUpLineStart,entity1.ptUpLineEnd,m_dTolerance))
							{
				
								foreach(object f in entity2.listUpLine)
								{
									entity1.listUpLine.Add(f);
								}

								foreach(object f in entity2.listDownLine)
								{
									entity1.listDownLine.Add(f);
								}
							}
							else
							{
								foreach(object f in entity2.listUpLine)
								{
									entity1.listDownLine.Add(f);
								}

								foreach(object f in entity2.listDownLine)
								{
									entity1.listUpLine.Add(f);
								}
							}

							// Recomputes the ends and width from the enlarged lists, so later
							// comparisons against entity1 see the merged extent.
							entity1.ComputeEndPointAndWidth();
			
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// 判断是否重叠图元
		/// 0.1度的误差,而且图元有重叠部分
		/// </summary>
		private static bool IsSameLineEntity(LineEntity entity, VDrawI5.vdLine l)
		{
			// Decides whether raw line l belongs on one side of an existing entity and, if it
			// does, appends it to that side and recomputes the entity before returning true. Both
			// end points of l must lie on the up line or both on the down line. If both conditions
			// hold, the down side is used because it is tested second.
			double[] PointStart = (double[])l.StartPoint;
			double[] PointEnd = (double[])l.EndPoint;
			BELSAZO.Common.Geometry2D.Point2D p1 = new BELSAZO.Common.Geometry2D.Point2D(PointStart[0],PointStart[1]);
			BELSAZO.Common.Geometry2D.Point2D p2 = new BELSAZO.Common.Geometry2D.Point2D(PointEnd[0],PointEnd[1]);

			int iLineHandle = -1;
			bool bTrue = false;

			if(BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnLine(p1,entity.ptUpLineStart,entity.ptUpLineEnd,m_dTolerance)
				&&  BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnLine(p2,entity.ptUpLineStart,entity.ptUpLineEnd,m_dTolerance))
			{
				//在上线上
				iLineHandle = 0;
				bTrue = true;
			}

			if(BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnLine(p1,entity.ptDownLineStart,entity.ptDownLineEnd,m_dTolerance)
				&&  BELSAZO.Common.Geometry2D.GeometryEngine2D.IsOnLine(p2,entity.ptDownLineStart,entity.ptDownLineEnd,m_dTolerance))
			{
				//在下线上
				iLineHandle = 1;
				bTrue = true;
			}

			// Three tests follow, and any one of them accepts l. First, the perpendiculars through
			// l's ends cross the entity's centre segment. Second, the perpendiculars through the
			// entity's ends cross l. Third, some end of l lies within twice the width of an end of
			// either side line.
			if(bTrue)
			{
				double dDegreeT = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(entity.ptStart,entity.ptEnd);
				double dDegreeL = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(p1,p2);
				// dHudu is l's direction turned by 90 degrees and converted to radians. A point
				// one unit along it, together with the end point, defines the perpendicular line
				// through that end. For a horizontal l at 0 degrees, the second point is (x, y+1).
				double dHudu = dDegreeL * Math.PI/180 + Math.PI/2;
				
				double dX1 = p1.x;
				double dY1 = p1.y;
				double dX2 = dX1 + Math.Cos(dHudu);
				double dY2 = dY1 + Math.Sin(dHudu);

				BELSAZO.Common.Geometry2D.Point2D p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				BELSAZO.Common.Geometry2D.Point2D p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				BELSAZO.Common.Geometry2D.Line2D l1 = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);
				
				BELSAZO.Common.Geometry2D.Point2D ptCross = new BELSAZO.Common.Geometry2D.Point2D();
				// The perpendicular through l's start is tested against the entity's centre
				// segment ptStart–ptEnd.
				int iCross1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l1,entity.ptStart, entity.ptEnd,ref ptCross);
				
				dX1 = p2.x;
				dY1 = p2.y;
				dX2 = dX1 + Math.Cos(dHudu);
				dY2 = dY1 + Math.Sin(dHudu);

				p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				l1 = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);
				int iCross2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l1,entity.ptStart, entity.ptEnd,ref ptCross);

				// A nonzero CrossLineSeg result is treated as a crossing. It means an end of l
				// projects inside the entity's span along its centre line, so the two overlap
				// lengthwise.
				if(0 != iCross1 || 0 != iCross2)
				{
					if(0 == iLineHandle) entity.listUpLine.Add(l);
					else if(1 == iLineHandle) entity.listDownLine.Add(l);

					entity.ComputeEndPointAndWidth();
					return true;
				}
				
				// The second test uses the entity's own direction and its end points. This covers
				// an l that is longer than the entity and reaches past both of its ends, where the
				// first test finds nothing.
				dHudu = dDegreeT * Math.PI/180 + Math.PI/2;
				dX1 = entity.ptStart.x;
				dY1 = entity.ptStart.y;
				dX2 = dX1 + Math.Cos(dHudu);
				dY2 = dY1 + Math.Sin(dHudu);
				p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				l1 = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);

				
				iCross1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l1, p1, p2,ref ptCross);
				
				dX1 = entity.ptEnd.x;
				dY1 = entity.ptEnd.y;
				dX2 = dX1 + Math.Cos(dHudu);
				dY2 = dY1 + Math.Sin(dHudu);
				p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				l1 = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);
				iCross2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l1, p1, p2, ref ptCross);

				if(0 != iCross1 || 0 != iCross2)
				{
					if(0 == iLineHandle) entity.listUpLine.Add(l);
					else if(1 == iLineHandle) entity.listDownLine.Add(l);

					entity.ComputeEndPointAndWidth();
					return true;
				}

				// dDist1 to dDist4 measure each end of l against the nearest end of the up line
				// and of the down line; the smallest of the four decides the gap test.
				double dDist1 = Math.Min(
					BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,entity.ptUpLineStart), 
					BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,entity.ptUpLineEnd));
				double dDist2 = Math.Min(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,entity.ptDownLineStart),
					BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,entity.ptDownLineEnd));
				double dDist3 = Math.Min(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p2,entity.ptUpLineStart),
					BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p2,entity.ptUpLineEnd));
				double dDist4 = Math.Min(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p2,entity.ptDownLineStart),
					BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p2,entity.ptDownLineEnd));

				double dMinDist = Math.Min(Math.Min(dDist1,dDist2),Math.Min(dDist3,dDist4));

				// With width 200, an l whose nearest end is 300 from an end of a side line is
				// accepted (300 < 400) even though it does not overlap the entity.
				if(dMinDist < dMaxLineEntity_GapToWidth_Scale * entity.Width)
				{
					if(0 == iLineHandle) entity.listUpLine.Add(l);
					else if(1 == iLineHandle) entity.listDownLine.Add(l);

					entity.ComputeEndPointAndWidth();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 判断是否重叠的图元
		/// </summary>
		private static bool IsSameLineEntity(VDrawI5.vdLine l1, VDrawI5.vdLine l2)
		{
			// Tests whether two raw lines are parallel and overlap when projected onto each other.
			// How far apart they lie is not checked, which is why GetAllLineEntity keeps only the
			// narrowest pairing. This overload changes nothing.
			double[] PointStart = null;
			double[] PointEnd = null;

			BELSAZO.Common.Geometry2D.Point2D p1;
			BELSAZO.Common.Geometry2D.Point2D p2;
			BELSAZO.Common.Geometry2D.Point2D p3;
			BELSAZO.Common.Geometry2D.Point2D p4;

			// Point2D is a value type here, and these locals are declared without initialisers, so
			// their fields are assigned before the points are read.
			p1.x = 0.0;p1.y = 0.0;
			p2.x = 0.0;p2.y = 0.0;
			p3.x = 0.0;p3.y = 0.0;
			p4.x = 0.0;p4.y = 0.0;

			PointStart = (double[])l1.StartPoint;
			PointEnd = (double[])l1.EndPoint;
			p1.x = PointStart[0];p1.y = PointStart[1];
			p2.x = PointEnd[0];p2.y = PointEnd[1];
			
			PointStart = (double[])l2.StartPoint;
			PointEnd = (double[])l2.EndPoint;

			p3.x = PointStart[0];p3.y = PointStart[1];
			p4.x = PointEnd[0];p4.y = PointEnd[1];
			
			// Both directions are in degrees, as returned by Degree for start-to-end.
			double dDegreeT = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(p1,p2);
			double dDegreeL = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(p3,p4);
			
			double dX1 = 0.0;
			double dY1 = 0.0;
			double dX2 = 0.0;
			double dY2 = 0.0;
			double dHudu = 0.0;
			BELSAZO.Common.Geometry2D.Point2D ptCross = new BELSAZO.Common.Geometry2D.Point2D();

			// Same parallel rule as the entity overload: a difference within 0.1 of 0, 180 or 360
			// degrees.
			if(Math.Abs(dDegreeT-dDegreeL)<0.1 || Math.Abs(Math.Abs(dDegreeT-dDegreeL)-180.0)<0.1 || Math.Abs(Math.Abs(dDegreeT-dDegreeL)-360.0)<0.1)
			{
				// Perpendiculars through l2's ends (p3, p4) are tested against the segment p1–p2.
				// A crossing means an end of l2 lies within l1's span.
				dHudu = dDegreeL * Math.PI/180 + Math.PI/2;
				
				dX1 = p3.x;
				dY1 = p3.y;
				dX2 = dX1 + Math.Cos(dHudu);
				dY2 = dY1 + Math.Sin(dHudu);
				
				BELSAZO.Common.Geometry2D.Point2D p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				BELSAZO.Common.Geometry2D.Point2D p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				BELSAZO.Common.Geometry2D.Line2D l = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);
				int iCross1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l,p1, p2,ref ptCross);
				
				dX1 = p4.x;
				dY1 = p4.y;
				dX2 = dX1 + Math.Cos(dHudu);
				dY2 = dY1 + Math.Sin(dHudu);
				p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				l = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);
				int iCross2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l,p1, p2,ref ptCross);

				// One crossing is enough. A line lying wholly inside the other's span, with
				// neither of its perpendiculars reaching the shorter line, is caught by the second
				// pair of tests.
				if(0 != iCross1 || 0 != iCross2)
				{
					return true;
				}
				
				// Perpendiculars through l1's ends are tested against l2. This covers l1 lying
				// within l2's span.
				dHudu = dDegreeT * Math.PI/180 + Math.PI/2;
				dX1 = p1.x;
				dY1 = p1.y;
				dX2 = dX1 + Math.Cos(dHudu);
				dY2 = dY1 + Math.Sin(dHudu);
				p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				l = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);
				
				iCross1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l, p3, p4,ref ptCross);
				
				dX1 = p2.x;
				dY1 = p2.y;
				dX2 = dX1 + Math.Cos(dHudu);
				dY2 = dY1 + Math.Sin(dHudu);
				p11 = new BELSAZO.Common.Geometry2D.Point2D(dX1,dY1);
				p22 = new BELSAZO.Common.Geometry2D.Point2D(dX2,dY2);
				l = new BELSAZO.Common.Geometry2D.Line2D(p11,p22);
				iCross2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineSeg(l, p3, p4, ref ptCross);

				if(0 != iCross1 || 0 != iCross2)
				{
					return true;
				}
			}

			// Non-parallel lines, and parallel lines whose spans do not overlap, both return
			// false.
			return false;
		}
		#endregion

		#region 弧线图元判重
		private static bool IsSameArcEntity(ArcEntity arcEntity1, ArcEntity arcEntity2)
		{
			// Returns true and merges arcEntity2's arcs into arcEntity1 when three things hold:
			// both share a centre and both radii within Tolerance, and the angular gap between
			// them, measured along the inner radius, is under twice arcEntity1's Width.
			if(arcEntity1.ptCenter.Equals(arcEntity2.ptCenter,m_dTolerance) &&
				Math.Abs(arcEntity1.OuterRadius - arcEntity2.OuterRadius)<m_dTolerance &&
				Math.Abs(arcEntity1.InnerRadius - arcEntity2.InnerRadius)<m_dTolerance 
				)
			{
				double dGap = 0.0;
				double dStart1;
				// A start angle above the end angle marks an arc that crosses zero. Subtracting 2π
				// makes the range increasing; for example, start 5.5 rad and end 0.5 rad become
				// the range −0.783 to 0.5.
				if(arcEntity1.StartAngle > arcEntity1.EndAngle) dStart1 = arcEntity1.StartAngle - 2*Math.PI;
				else dStart1 = arcEntity1.StartAngle;
				double dEnd1 = arcEntity1.EndAngle;

				double dStart2;
				if(arcEntity2.StartAngle > arcEntity2.EndAngle) dStart2 = arcEntity2.StartAngle - 2*Math.PI;
				else dStart2 = arcEntity2.StartAngle;
				double dEnd2 = arcEntity2.EndAngle;

				// dGap is the angle between the end of one range and the start of the other. When
				// the ranges overlap, none of the branches applies and dGap stays 0, so
				// overlapping arcs always pass the size test. The ranges are compared as they
				// stand, without shifting either by a further 2π.
				if(dStart2 > dEnd1 && dStart1 > dEnd2) 
				{
					dGap = Math.Min(dStart2-dEnd1,dStart1-dEnd2);
				}
				else if(dStart2 > dEnd1 && dStart1 < dEnd2)	dGap = dStart2-dEnd1;
				else if(dStart2 < dEnd1 && dStart1 > dEnd2)	dGap = dStart1-dEnd2;

				// The angular gap becomes arc length on the inner radius. For example, inner
				// radius 5000 and a gap of 0.05 rad give 250, which passes against width 200
				// (limit 400).
				if(arcEntity1.InnerRadius * dGap < dMaxArcEntity_GapToWidth_Scale * arcEntity1.Width)
				{
					// As built by GetAllArcEntity, the up lists hold the larger radius on both
					// entities, so the lists are copied side to side without the orientation check
					// the line version needs.
					foreach(object fTemp in arcEntity2.listUpArc)
					{
						arcEntity1.listUpArc.Add(fTemp);
					}

					foreach(object fTemp in arcEntity2.listDownArc)
					{
						arcEntity1.listDownArc.Add(fTemp);
					}

					// Recomputes the angles and width so that later gap tests see the merged
					// angular range.
					arcEntity1.ComputeAngelAndWidth();
					
					return true;
				}
			}
			return false;
		}

		private static bool IsSameArcEntity(ArcEntity arcEntity, VDrawI5.vdArc arc)
		{
			// Appends arc to the entity's outer (up) or inner (down) list when its centre matches
			// and its radius equals OuterRadius or InnerRadius within Tolerance. If both radii
			// match, the inner list is used because it is tested second. Acceptance uses the same
			// normalised-range gap test as the entity overload.
			double[] PointStart = (double[])arc.CenterPoint;
			BELSAZO.Common.Geometry2D.Point2D p1 = new BELSAZO.Common.Geometry2D.Point2D(PointStart[0],PointStart[1]);

			int iLineHandle = -1;
			bool bTrue = false;

			if(p1.Equals(arcEntity.ptCenter,m_dTolerance) && Math.Abs(arc.Radius - arcEntity.OuterRadius) < m_dTolerance)
			{
				//在上线上
				iLineHandle = 0;
				bTrue = true;
			}

			if(p1.Equals(arcEntity.ptCenter,m_dTolerance) && Math.Abs(arc.Radius - arcEntity.InnerRadius) < m_dTolerance)
			{
				//在下线上
				iLineHandle = 1;
				bTrue = true;
			}

			if(bTrue)
			{
				// The same zero-crossing normalisation as the entity overload is applied to both
				// the entity's range and the raw arc's range.
				double dGap = 0.0;
				double dStart1;
				if(arcEntity.StartAngle > arcEntity.EndAngle) dStart1 = arcEntity.StartAngle - 2*Math.PI;
				else dStart1 = arcEntity.StartAngle;
				double dEnd1 = arcEntity.EndAngle;

				double dStart2;
				if(arc.StartAngle > arc.EndAngle) dStart2 = arc.StartAngle - 2*Math.PI;
				else dStart2 = arc.StartAngle;
				double dEnd2 = arc.EndAngle ;

				if(dStart2 > dEnd1 && dStart1 > dEnd2) 
				{
					dGap = Math.Min(dStart2-dEnd1,dStart1-dEnd2);
				}
				else if(dStart2 > dEnd1 && dStart1 < dEnd2)	dGap = dStart2-dEnd1;
				else if(dStart2 < dEnd1 && dStart1 > dEnd2)	dGap = dStart1-dEnd2;

				// InnerRadius scales the gap for both sides, so an arc joining the outer side is
				// also judged by inner-radius arc length.
				if(arcEntity.InnerRadius * dGap < dMaxArcEntity_GapToWidth_Scale * arcEntity.Width)
				{
					if(0 == iLineHandle) arcEntity.listUpArc.Add(arc);
					else if(1 == iLineHandle) arcEntity.listDownArc.Add(arc);

					// Recomputes the entity so that its angular range includes the new arc.
					arcEntity.ComputeAngelAndWidth();
					
					return true;
				}
			}
			return false;
		}

		private static bool IsSameArcEntity(VDrawI5.vdArc arc1, VDrawI5.vdArc arc2)
		{
			// Two raw arcs pair when their centres agree within Tolerance and their normalised
			// angle ranges overlap, allowing 0.01 rad of slack at each end. Radius is not
			// compared, and nothing is modified.
			double[] PointL1 = (double[])arc1.CenterPoint;
			BELSAZO.Common.Geometry2D.Point2D p1 = new BELSAZO.Common.Geometry2D.Point2D(PointL1[0],PointL1[1]);
			
			double[] PointL2 = (double[])arc2.CenterPoint;
			BELSAZO.Common.Geometry2D.Point2D p2 = new BELSAZO.Common.Geometry2D.Point2D(PointL2[0],PointL2[1]);
			
			if(p1.Equals(p2,m_dTolerance))
			{
				double dStart1;
				if(arc1.StartAngle > arc1.EndAngle) dStart1 = arc1.StartAngle - 2*Math.PI;
				else dStart1 = arc1.StartAngle;
				double dEnd1 = arc1.EndAngle;

				double dStart2;
				if(arc2.StartAngle > arc2.EndAngle) dStart2 = arc2.StartAngle - 2*Math.PI;
				else dStart2 = arc2.StartAngle;
				double dEnd2 = arc2.EndAngle ;

				// The first clause accepts arc2 starting inside arc1's range; the second accepts
				// arc1 starting inside arc2's. For example, arc1 0.0–1.0 and arc2 1.005–2.0 pair,
				// because 1.005 − 0.01 < 1.0.
				if((dStart2 + 0.01 > dStart1 && dStart2 - 0.01 < dEnd1) || (dStart1 + 0.01 > dStart2 && dStart1 - 0.01 < dEnd2))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region 交叉处理函数
		/// <summary>
		/// 交叉排版的入口执行函数
		/// </summary>
		public static void ExcuteCross(AxVDrawLib5.AxVDraw VDraw,System.Collections.ArrayList listBeamGraph,System.Collections.ArrayList listWallGraph,System.Collections.ArrayList listColumn)
		{
			// GetAllLineEntity runs before GetAllArcEntity on the same list. Each removes the
			// figures it consumes, so the arc pass sees only what the line pass left. Beam and
			// wall figures are grouped separately and never merged with each other.
			System.Collections.ArrayList listBeamEntityLine = GetAllLineEntity(listBeamGraph);
			System.Collections.ArrayList listBeamEntityArc = GetAllArcEntity(listBeamGraph);
			System.Collections.ArrayList listWallEntityLine = GetAllLineEntity(listWallGraph);
			System.Collections.ArrayList listWallEntityArc = GetAllArcEntity(listWallGraph);

			// LineEntityCross and ArcEntityCross record gaps and extensions only on entities of
			// their first list, and LineArcEntityCross only on the sides its flags allow. As a
			// result, beams are opened where they meet other beams and walls, but beams never open
			// walls. Walls are then processed among themselves.
			LineEntityCross(listBeamEntityLine,listBeamEntityLine);
			LineEntityCross(listBeamEntityLine,listWallEntityLine);
			// Beam lines and beam arcs cut each other. Beam lines are cut by wall arcs, and beam
			// arcs by wall lines, but no wall entity is changed by this call.
			LineArcEntityCross(listBeamEntityLine,listWallEntityLine,listBeamEntityArc,listWallEntityArc);
			ArcEntityCross(listBeamEntityArc,listBeamEntityArc);
			ArcEntityCross(listBeamEntityArc,listWallEntityArc);
			LineEntityCross(listWallEntityLine,listWallEntityLine);
			ArcEntityCross(listWallEntityArc,listWallEntityArc);
			// With null for the other lists, only wall lines against wall arcs are processed, and
			// both are cut.
			LineArcEntityCross(listWallEntityLine,null,listWallEntityArc,null);
			// Columns cut beams and walls alike; the column figures themselves are never changed.
			EntityColumnCross(listBeamEntityLine,listBeamEntityArc,listColumn);
			EntityColumnCross(listWallEntityLine,listWallEntityArc,listColumn);

			// SortGap and RenewGraph run once per entity, after all crossing steps, so they see
			// every gap and extension recorded above.
			foreach(LineEntity l in listBeamEntityLine)
			{
				l.SortGap();
				l.RenewGraph(VDraw);
			}

			foreach(ArcEntity l in listBeamEntityArc)
			{
				l.SortGap();
				l.RenewGraph(VDraw);
			}

			foreach(LineEntity l in listWallEntityLine)
			{
				l.SortGap();
				l.RenewGraph(VDraw);
			}

			foreach(ArcEntity l in listWallEntityArc)
			{
				l.SortGap();
				l.RenewGraph(VDraw);
			}
		}


		/// <summary>
		/// 对线状图元的柱查找是否有交叉
		/// </summary>
		private static void EntityColumnCross(System.Collections.ArrayList listLineEntity,System.Collections.ArrayList listArcEntity, System.Collections.ArrayList listColumn)
		{
			// For each entity and each column, the column outline is intersected with the entity's
			// two sides. A crossing beside a side end that lies inside the column becomes an
			// extension point for that end. Other crossings are collected per side and paired into
			// gaps. Columns that are neither vdPolyline nor vdCircle add nothing.
			VDrawI5.vdPolyline pc = null;
			VDrawI5.vdCircle cc = null;
			double[,] PointColumn = null;
			BELSAZO.Common.Geometry2D.Point2D PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D p1;
			BELSAZO.Common.Geometry2D.Point2D p2;
			BELSAZO.Common.Types.Point2DObjList ptList1;
			BELSAZO.Common.Types.Point2DObjList ptList2;
			BELSAZO.Common.Geometry2D.Polyline2D pl = null;
			int index;

			foreach(LineEntity en in listLineEntity)
			{
				foreach(object o in listColumn)
				{
					// Fresh point lists are used for each column, so gap pairing never mixes
					// crossings from different columns.
					ptList1 = new BELSAZO.Common.Types.Point2DObjList();
					ptList2 = new BELSAZO.Common.Types.Point2DObjList();

					if(o is VDrawI5.vdPolyline)
					{
						pc = (VDrawI5.vdPolyline)o;
						// VertexList is read as rows of three values, with x and y in the first
						// two columns, so Length/3 is the vertex count. For example, 12 values
						// give 4 vertices.
						PointColumn = (double[,])pc.VertexList;

						pl = new BELSAZO.Common.Geometry2D.Polyline2D();
						for(int i=0;i<PointColumn.Length/3;i++)
						{
							pl.AddVertex(new BELSAZO.Common.Geometry2D.Point2D(PointColumn[i,0],PointColumn[i,1]));
						}
						pl.SetClose();

						// Every edge of the column is tested here, including the one from the last
						// vertex back to the first. The closed polygon built above is used just for
						// the inside tests.
						for(int i=0;i<PointColumn.Length/3;i++)
						{
							p1 = new BELSAZO.Common.Geometry2D.Point2D(PointColumn[i,0],PointColumn[i,1]);
							p2 = new BELSAZO.Common.Geometry2D.Point2D(PointColumn[(i+1)%(PointColumn.Length/3),0],PointColumn[(i+1)%(PointColumn.Length/3),1]);

							// Only a result of 1 is acted on. If the up side's start is inside the
							// column, the crossing is where that start should meet the column
							// face; otherwise, if its end is inside, the same applies to the end.
							// Only when both ends are outside is the point kept as a gap boundary.
							index = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegSeg(p1, p2,en.ptUpLineStart,en.ptUpLineEnd,ref PointTemp);

							if(1 == index)
							{
								if(1 == pl.IsInsidePolygon(en.ptUpLineStart))
								{
									en.ptlistUpLineStartExtend.Add(PointTemp,null);
								}
								else if(1 == pl.IsInsidePolygon(en.ptUpLineEnd))
								{
									en.ptlistUpLineEndExtend.Add(PointTemp,null);
								}
								else
								{
									ptList1.AddPoint2D(PointTemp);
								}
							}

							// The down side is handled the same way, feeding its own extension
							// lists and ptList2.
							index = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegSeg(p1, p2,en.ptDownLineStart,en.ptDownLineEnd,ref PointTemp);

							if(1 == index)
							{
								if(1 == pl.IsInsidePolygon(en.ptDownLineStart))
								{
									en.ptlistDownLineStartExtend.Add(PointTemp,null);
								}
								else if(1 == pl.IsInsidePolygon(en.ptDownLineEnd))
								{
									en.ptlistDownLineEndExtend.Add(PointTemp,null);
								}
								else
								{
									ptList2.AddPoint2D(PointTemp);
								}
							}
						}
					}
					else if(o is VDrawI5.vdCircle)
					{
						cc = (VDrawI5.vdCircle)o;
						// Circle columns use CrossSegCircle, which fills PointTemp and p21. The
						// code reads a result of 1 as one crossing in PointTemp, and 2 as two
						// crossings in PointTemp and p21.
						p1 = new BELSAZO.Common.Geometry2D.Point2D(((double[])cc.CenterPoint)[0],((double[])cc.CenterPoint)[1]);
						BELSAZO.Common.Geometry2D.Point2D p21 = new BELSAZO.Common.Geometry2D.Point2D();
						index = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegCircle(en.ptUpLineStart,en.ptUpLineEnd,p1,cc.Radius,ref PointTemp,ref p21);

						if(1 == index)
						{
							// A side end counts as inside the circle when its distance from the
							// centre is at most the radius, so an end lying exactly on the circle
							// is treated as inside.
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,en.ptUpLineStart) <= cc.Radius)
							{
								en.ptlistUpLineStartExtend.Add(PointTemp,null);
							}
							else if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,en.ptUpLineEnd) <= cc.Radius)
							{
								en.ptlistUpLineEndExtend.Add(PointTemp,null);
							}
							else
							{
								ptList1.AddPoint2D(PointTemp);
							}
						}
						else if(2 == index)
						{
							// Two crossings mean the side passes right through the column, so both
							// points go to the gap list in the order returned.
							ptList1.AddPoint2D(PointTemp);
							ptList1.AddPoint2D(p21);
						}

						index = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegCircle(en.ptDownLineStart,en.ptDownLineEnd,p1,cc.Radius,ref PointTemp,ref p21);

						if(1 == index)
						{
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,en.ptDownLineStart) <= cc.Radius)
							{
								en.ptlistDownLineStartExtend.Add(PointTemp,null);
							}
							else if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,en.ptDownLineEnd) <= cc.Radius)
							{
								en.ptlistDownLineEndExtend.Add(PointTemp,null);
							}
							else
							{
								ptList2.AddPoint2D(PointTemp);
							}
						}
						else if(2 == index)
						{
							ptList2.AddPoint2D(PointTemp);
							ptList2.AddPoint2D(p21);
						}
					}

					// Points pair up in the order found: (0,1), (2,3) and so on. An odd count,
					// such as a single crossing with neither end inside, leaves no gap for this
					// column. A rectangular column crossed straight through gives two points and
					// one gap.
					if(0 < ptList1.Count && 0 == ptList1.Count%2)
					{
						for(int i=0;i<ptList1.Count;i+=2)
						{
							Gap g = new Gap();
							g.ptL = ptList1.GetPoint2D(i);
							g.ptR = ptList1.GetPoint2D(i+1);
							en.listUpGap.Add(g);
						}
					}

					if(0 < ptList2.Count && 0 == ptList2.Count%2)
					{
						for(int i=0;i<ptList2.Count;i+=2)
						{
							Gap g = new Gap();
							g.ptL = ptList2.GetPoint2D(i);
							g.ptR = ptList2.GetPoint2D(i+1);
							en.listDownGap.Add(g);
						}
					}
				}
			}

			// Arc entities get the same treatment. The outer (up) and inner (down) arcs take the
			// place of the two lines, and angles take the place of points.
			foreach(ArcEntity en in listArcEntity)
			{
				foreach(object o in listColumn)
				{
					ptList1 = new BELSAZO.Common.Types.Point2DObjList();
					ptList2 = new BELSAZO.Common.Types.Point2DObjList();

					if(o is VDrawI5.vdPolyline)
					{
						pc = (VDrawI5.vdPolyline)o;
						PointColumn = (double[,])pc.VertexList;

						pl = new BELSAZO.Common.Geometry2D.Polyline2D();
						for(int i=0;i<PointColumn.Length/3;i++)
						{
							pl.AddVertex(new BELSAZO.Common.Geometry2D.Point2D(PointColumn[i,0],PointColumn[i,1]));
						}
						pl.SetClose();

						for(int i=0;i<PointColumn.Length/3;i++)
						{
							p1 = new BELSAZO.Common.Geometry2D.Point2D(PointColumn[i,0],PointColumn[i,1]);
							p2 = new BELSAZO.Common.Geometry2D.Point2D(PointColumn[(i+1)%(PointColumn.Length/3),0],PointColumn[(i+1)%(PointColumn.Length/3),1]);
							
							// The sweep is end minus start, plus 2π when the arc crosses zero. For
							// example, start 6.109 rad (350°) and end 0.175 rad (10°) give a sweep
							// of 0.349 rad, that is 20°.
							double dSweepA = en.UpEndAngle - en.UpStartAngle;
							if(en.UpEndAngle < en.UpStartAngle) dSweepA = dSweepA + 2*Math.PI;
							BELSAZO.Common.Geometry2D.Arc2D arc2d = new BELSAZO.Common.Geometry2D.Arc2D(en.ptCenter,en.OuterRadius,en.UpStartAngle,dSweepA);

							BELSAZO.Common.Geometry2D.Point2D pStartTemp = new BELSAZO.Common.Geometry2D.Point2D();
							BELSAZO.Common.Geometry2D.Point2D pEndTemp = new BELSAZO.Common.Geometry2D.Point2D();
							// For polygon columns, only a single crossing (result 1) with an edge
							// is handled, and the crossing's angle is taken from pStartTemp.
							index = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegArc(p1,p2,arc2d,ref pStartTemp,ref pEndTemp);

							if(1 == index)
							{
								// ptTemp1 and ptTemp2 are the outer arc's own start and end
								// points, computed from the centre, OuterRadius and the up angles.
								// The inside test uses them to tell which end of the arc sits in
								// the column.
								BELSAZO.Common.Geometry2D.Point2D ptTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
								ptTemp1.x = en.ptCenter.x + en.OuterRadius*Math.Cos(en.UpStartAngle);
								ptTemp1.y = en.ptCenter.y + en.OuterRadius*Math.Sin(en.UpStartAngle);
								BELSAZO.Common.Geometry2D.Point2D ptTemp2 = new BELSAZO.Common.Geometry2D.Point2D();
								ptTemp2.x = en.ptCenter.x + en.OuterRadius*Math.Cos(en.UpEndAngle);
								ptTemp2.y = en.ptCenter.y + en.OuterRadius*Math.Sin(en.UpEndAngle);
								
								if(1 == pl.IsInsidePolygon(ptTemp1))
								{
									// Degree returns degrees, and multiplying by π/180 stores
									// radians, the unit the arc angles use; 90 becomes 1.5708.
									en.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
								}
								else if(1 == pl.IsInsidePolygon(ptTemp2))
								{
									en.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
								}
								else
								{
									ptList1.AddPoint2D(pStartTemp);
								}
							}

							// The inner arc is built from the down angles and InnerRadius, with
							// the same wrap rule for the sweep.
							dSweepA = en.DownEndAngle - en.DownStartAngle;
							if(en.DownEndAngle < en.DownStartAngle) dSweepA = dSweepA + 2*Math.PI;
							arc2d = new BELSAZO.Common.Geometry2D.Arc2D(en.ptCenter,en.InnerRadius,en.DownStartAngle,dSweepA);

							index = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegArc(p1,p2,arc2d,ref pStartTemp,ref pEndTemp);

							if(1 == index)
							{
								BELSAZO.Common.Geometry2D.Point2D ptTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
								ptTemp1.x = en.ptCenter.x + en.InnerRadius*Math.Cos(en.DownStartAngle);
								ptTemp1.y = en.ptCenter.y + en.InnerRadius*Math.Sin(en.DownStartAngle);
								BELSAZO.Common.Geometry2D.Point2D ptTemp2 = new BELSAZO.Common.Geometry2D.Point2D();
								ptTemp2.x = en.ptCenter.x + en.InnerRadius*Math.Cos(en.DownEndAngle);
								ptTemp2.y = en.ptCenter.y + en.InnerRadius*Math.Sin(en.DownEndAngle);
								
								// Inner-arc end points at InnerRadius decide whether the crossing
								// extends the inner start, extends the inner end, or becomes a gap
								// boundary.
								if(1 == pl.IsInsidePolygon(ptTemp1))
								{
									en.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
								}
								else if(1 == pl.IsInsidePolygon(ptTemp2))
								{
									en.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
								}
								else
								{
									ptList2.AddPoint2D(pStartTemp);
								}
							}
						}
					}
					else if(o is VDrawI5.vdCircle)
					{
						cc = (VDrawI5.vdCircle)o;
						p1 = new BELSAZO.Common.Geometry2D.Point2D(((double[])cc.CenterPoint)[0],((double[])cc.CenterPoint)[1]);

						// For circle columns, each arc side is rebuilt as an Arc2D and intersected
						// with the circle through CrossCircleArc.
						double dSweepA = en.UpEndAngle - en.UpStartAngle;
						if(en.UpEndAngle < en.UpStartAngle) dSweepA = dSweepA + 2*Math.PI;
						BELSAZO.Common.Geometry2D.Arc2D arc2d = new BELSAZO.Common.Geometry2D.Arc2D(en.ptCenter,en.OuterRadius,en.UpStartAngle,dSweepA);

						BELSAZO.Common.Geometry2D.Point2D pStartTemp = new BELSAZO.Common.Geometry2D.Point2D();
						BELSAZO.Common.Geometry2D.Point2D pEndTemp = new BELSAZO.Common.Geometry2D.Point2D();

						// A result of 1 is treated as one crossing in pStartTemp, and 2 as two
						// crossings in pStartTemp and pEndTemp.
						index =BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossCircleArc(p1,cc.Radius,arc2d,ref pStartTemp,ref pEndTemp);
						
						if(1 == index)
						{
							BELSAZO.Common.Geometry2D.Point2D ptTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							ptTemp1.x = en.ptCenter.x + en.OuterRadius*Math.Cos(en.UpStartAngle);
							ptTemp1.y = en.ptCenter.y + en.OuterRadius*Math.Sin(en.UpStartAngle);
							BELSAZO.Common.Geometry2D.Point2D ptTemp2 = new BELSAZO.Common.Geometry2D.Point2D();
							ptTemp2.x = en.ptCenter.x + en.OuterRadius*Math.Cos(en.UpEndAngle);
							ptTemp2.y = en.ptCenter.y + en.OuterRadius*Math.Sin(en.UpEndAngle);
								
							// An arc end counts as inside when its distance from the column centre
							// is at most the radius.
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,ptTemp1) <= cc.Radius)
							{
								en.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
							}
							else if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,ptTemp2) <= cc.Radius)
							{
								en.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
							}
							else
							{
								ptList1.AddPoint2D(pStartTemp);
							}
						}
						else if(2 == index)
						{
							// Two crossings mean the arc passes through the circle, and both go
							// into the gap list.
							ptList1.AddPoint2D(pStartTemp);
							ptList1.AddPoint2D(pEndTemp);
						}

						dSweepA = en.DownEndAngle - en.DownStartAngle;
						if(en.DownEndAngle < en.DownStartAngle) dSweepA = dSweepA + 2*Math.PI;
						arc2d = new BELSAZO.Common.Geometry2D.Arc2D(en.ptCenter,en.InnerRadius,en.DownStartAngle,dSweepA);

						index = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossCircleArc(p1,cc.Radius,arc2d,ref pStartTemp,ref pEndTemp);
						
						if(1 == index)
						{
							BELSAZO.Common.Geometry2D.Point2D ptTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							ptTemp1.x = en.ptCenter.x + en.InnerRadius*Math.Cos(en.DownStartAngle);
							ptTemp1.y = en.ptCenter.y + en.InnerRadius*Math.Sin(en.DownStartAngle);
							BELSAZO.Common.Geometry2D.Point2D ptTemp2 = new BELSAZO.Common.Geometry2D.Point2D();
							ptTemp2.x = en.ptCenter.x + en.InnerRadius*Math.Cos(en.DownEndAngle);
							ptTemp2.y = en.ptCenter.y + en.InnerRadius*Math.Sin(en.DownEndAngle);
								
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,ptTemp1) <= cc.Radius)
							{
								en.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
							}
							else if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(p1,ptTemp2) <= cc.Radius)
							{
								en.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,pStartTemp)*Math.PI/180.0);
							}
							else
							{
								ptList2.AddPoint2D(pStartTemp);
							}
						}
						else if(2 == index)
						{
							ptList2.AddPoint2D(pStartTemp);
							ptList2.AddPoint2D(pEndTemp);
						}
					}

					// Arc gaps keep angles, not points. Each pair of collected crossings becomes
					// AngleStart and AngleEnd, measured from the entity centre in radians and
					// taken in collection order.
					if(0 < ptList1.Count && 0 == ptList1.Count%2)
					{
						for(int i=0;i<ptList1.Count;i+=2)
						{
							ArcGap g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,ptList1.GetPoint2D(i))*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,ptList1.GetPoint2D(i+1))*Math.PI/180.0;
							en.listUpArcGap.Add(g);
						}
					}

					if(0 < ptList2.Count && 0 == ptList2.Count%2)
					{
						for(int i=0;i<ptList2.Count;i+=2)
						{
							ArcGap g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,ptList2.GetPoint2D(i))*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(en.ptCenter,ptList2.GetPoint2D(i+1))*Math.PI/180.0;
							en.listDownArcGap.Add(g);
						}
					}
				}
			}
		}


		/// <summary>
		/// 直线图元的交叉处理
		/// 直线和直线上的交叉
		/// </summary>
		private static void LineEntityCross(System.Collections.ArrayList listLineEntity, System.Collections.ArrayList listLineOther)
		{
			// For every entity l in listLineEntity and every entity lTo in listLineOther, l's up
			// and down lines are intersected with lTo's up and down lines. The result is recorded
			// on l either as a gap (lTo passes across l) or as extension points (l ends at lTo).
			// lTo is never changed here, and an entity is skipped against itself by reference.
			BELSAZO.Common.Geometry2D.Point2D PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTemp2 = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTemp3 = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTemp4 = new BELSAZO.Common.Geometry2D.Point2D();
			double d1;
			double d2;
			
			// index1 is l.up × lTo.up, index2 is l.up × lTo.down, index3 is l.down × lTo.up, and
			// index4 is l.down × lTo.down. PointTemp1 to PointTemp4 hold the matching crossings,
			// and any nonzero result counts as a hit. Combinations not listed below, such as no
			// hits at all, record nothing.
			int index1,index2,index3,index4;
			double dGap;

			foreach(LineEntity l in listLineEntity)
			{
				foreach(LineEntity lTo in listLineOther)
				{
					if(l != lTo)
					{
						// Parallel pairs are skipped. Only differences near 0 and 360 degrees are
						// tested here, so a pair drawn in opposite directions, with a difference
						// near 180, goes on to the segment tests.
						dGap = BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(l.ptStart,l.ptEnd) - BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(lTo.ptStart,lTo.ptEnd);
						if(Math.Abs(dGap) < 0.1 || Math.Abs(dGap-360.0) < 0.1) continue;
						index1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegSeg(l.ptUpLineStart,l.ptUpLineEnd,lTo.ptUpLineStart,lTo.ptUpLineEnd,ref PointTemp1);
						index2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegSeg(l.ptUpLineStart,l.ptUpLineEnd,lTo.ptDownLineStart,lTo.ptDownLineEnd,ref PointTemp2);
						
						index3 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegSeg(l.ptDownLineStart,l.ptDownLineEnd,lTo.ptUpLineStart,lTo.ptUpLineEnd,ref PointTemp3);
						index4 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegSeg(l.ptDownLineStart,l.ptDownLineEnd,lTo.ptDownLineStart,lTo.ptDownLineEnd,ref PointTemp4);

						if(0 != index1 && 0 != index2 && 0 != index3 && 0 != index4) //         ====
						{
							// All four hits mean lTo runs fully across l. Each of l's sides gets a
							// gap between its crossings with lTo's two sides.
							Gap g = new Gap();
							g.ptL = PointTemp1;
							g.ptR = PointTemp2;
							l.listUpGap.Add(g);
							g = new Gap();
							g.ptL = PointTemp3;
							g.ptR = PointTemp4;
							l.listDownGap.Add(g);
						}
						else if(0 == index1 && 0 == index2 && 0 != index3 && 0 != index4)  // ^===     ===
						{
							// In this and the next two cases, both down-side tests hit and the up
							// side is missed at least once. Only the down side is opened, between
							// its crossings with lTo's up and down lines.
							Gap g = new Gap();
							g.ptL = PointTemp3;
							g.ptR = PointTemp4;
							l.listDownGap.Add(g);
						}
						else if(0 == index1 && 0 != index2 && 0 != index3 && 0 != index4) //  ==     ====
						{
							Gap g = new Gap();
							g.ptL = PointTemp3;
							g.ptR = PointTemp4;
							l.listDownGap.Add(g);
						}
						else if(0 != index1 && 0 == index2 && 0 != index3 && 0 != index4) //  ===      ====
						{
							Gap g = new Gap();
							g.ptL = PointTemp3;
							g.ptR = PointTemp4;
							l.listDownGap.Add(g);
						}
						else if(0 != index1 && 0 != index2 && 0 == index3 && 0 == index4) //   ===      =^==
						{
							// In this and the next two cases, the up side is crossed by both of
							// lTo's sides and the down side is missed at least once, so only the
							// up side is opened.
							Gap g = new Gap();
							g.ptL = PointTemp1;
							g.ptR = PointTemp2;
							l.listUpGap.Add(g);
						}
						else if(0 != index1 && 0 != index2 && 0 != index3 && 0 == index4)	//   ===        ===^
						{
							Gap g = new Gap();
							g.ptL = PointTemp1;
							g.ptR = PointTemp2;
							l.listUpGap.Add(g);
						}
						else if(0 != index1 && 0 != index2 && 0 == index3 && 0 != index4)	//   ====        =^==
						{
							Gap g = new Gap();
							g.ptL = PointTemp1;
							g.ptR = PointTemp2;
							l.listUpGap.Add(g);
						}
						else if(0 != index1 && 0 == index2 && 0 != index3 && 0 == index4)	//   ====        ==^==
						{
							// Both of l's sides meet lTo's up line and neither meets its down
							// line, so l stops at lTo's up side. For each side, the crossing is
							// added to whichever end, start or end, is nearer, as that end's
							// extension point.
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,l.ptUpLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,l.ptUpLineEnd);
							if(d1<d2)
							{
								l.ptlistUpLineStartExtend.Add(PointTemp1,null);
							}
							else
							{
								l.ptlistUpLineEndExtend.Add(PointTemp1,null);
							}
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp3,l.ptDownLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp3,l.ptDownLineEnd);
							if(d1<d2)
							{
								l.ptlistDownLineStartExtend.Add(PointTemp3,null);
							}
							else
							{
								l.ptlistDownLineEndExtend.Add(PointTemp3,null);
							}
						}
						else if(0 == index1 && 0 != index2 && 0 != index3 && 0 == index4)	//   ====        ==^==
						{
							// The up side meets lTo's down line and the down side meets lTo's up
							// line. Each side's nearer end is moved to its own crossing.
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp2,l.ptUpLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp2,l.ptUpLineEnd);
							if(d1<d2)
							{
								l.ptlistUpLineStartExtend.Add(PointTemp2,null);
							}
							else
							{
								l.ptlistUpLineEndExtend.Add(PointTemp2,null);
							}
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp3,l.ptDownLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp3,l.ptDownLineEnd);
							if(d1<d2)
							{
								l.ptlistDownLineStartExtend.Add(PointTemp3,null);
							}
							else
							{
								l.ptlistDownLineEndExtend.Add(PointTemp3,null);
							}
						}
						else if(0 != index1 && 0 == index2 && 0 == index3 && 0 != index4) //   ===          ==^=
						{
							// The up side meets lTo's up line and the down side meets lTo's down
							// line. Each side's nearer end gets its crossing.
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,l.ptUpLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,l.ptUpLineEnd);
							if(d1<d2)
							{
								l.ptlistUpLineStartExtend.Add(PointTemp1,null);
							}
							else
							{
								l.ptlistUpLineEndExtend.Add(PointTemp1,null);
							}
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp4,l.ptDownLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp4,l.ptDownLineEnd);
							if(d1<d2)
							{
								l.ptlistDownLineStartExtend.Add(PointTemp4,null);
							}
							else
							{
								l.ptlistDownLineEndExtend.Add(PointTemp4,null);
							}
						}
						else if(0 == index1 && 0 != index2 && 0 == index3 && 0 != index4) //   == ==                    =^=
						{
							// Both of l's sides meet lTo's down line, so l stops at that side of
							// lTo.
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp2,l.ptUpLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp2,l.ptUpLineEnd);
							if(d1<d2)
							{
								l.ptlistUpLineStartExtend.Add(PointTemp2,null);
							}
							else
							{
								l.ptlistUpLineEndExtend.Add(PointTemp2,null);
							}
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp4,l.ptDownLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp4,l.ptDownLineEnd);
							if(d1<d2)
							{
								l.ptlistDownLineStartExtend.Add(PointTemp4,null);
							}
							else
							{
								l.ptlistDownLineEndExtend.Add(PointTemp4,null);
							}
						}
						else if(0 != index1 && 0 == index2 && 0 == index3 && 0 == index4) //   ===          ==
						{
							// Only l's up side meets lTo, at lTo's up line. The down side's target
							// comes from CrossLineLine on the unbounded lines through l's down
							// side and lTo's down side. The end nearer that point is chosen for
							// both sides, so both extend at the same end of l.
							BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(new BELSAZO.Common.Geometry2D.Line2D(l.ptDownLineStart,l.ptDownLineEnd)
								,new BELSAZO.Common.Geometry2D.Line2D(lTo.ptDownLineStart,lTo.ptDownLineEnd),ref PointTemp);
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptDownLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptDownLineEnd);
							if(d1<d2)
							{
								l.ptlistDownLineStartExtend.Add(PointTemp,null);
								l.ptlistUpLineStartExtend.Add(PointTemp1,null);
							}
							else
							{
								l.ptlistDownLineEndExtend.Add(PointTemp,null);
								l.ptlistUpLineEndExtend.Add(PointTemp1,null);
							}
						}
						else if(0 == index1 && 0 != index2 && 0 == index3 && 0 == index4) //   ===          ==
						{
							// Only index2 hits: the up side meets lTo's down line, and the down
							// side is extended to its crossing with the unbounded line through
							// lTo's up side. The end is chosen by distance along the down side.
							BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(new BELSAZO.Common.Geometry2D.Line2D(l.ptDownLineStart,l.ptDownLineEnd)
								,new BELSAZO.Common.Geometry2D.Line2D(lTo.ptUpLineStart,lTo.ptUpLineEnd),ref PointTemp);
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptDownLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptDownLineEnd);
							if(d1<d2)
							{
								l.ptlistDownLineStartExtend.Add(PointTemp,null);
								l.ptlistUpLineStartExtend.Add(PointTemp2,null);
							}
							else
							{
								l.ptlistDownLineEndExtend.Add(PointTemp,null);
								l.ptlistUpLineEndExtend.Add(PointTemp2,null);
							}
						}
						else if(0 == index1 && 0 == index2 && 0 != index3 && 0 == index4) //         ===
							                                                               //         ==
						{
							// Only index3 hits: the down side meets lTo's up line, and the up side
							// is extended to its crossing with the unbounded line through lTo's
							// down side. The end is chosen by distance along the up side.
							BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(new BELSAZO.Common.Geometry2D.Line2D(l.ptUpLineStart,l.ptUpLineEnd)
								,new BELSAZO.Common.Geometry2D.Line2D(lTo.ptDownLineStart,lTo.ptDownLineEnd),ref PointTemp);
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptUpLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptUpLineEnd);
							if(d1<d2)
							{
								l.ptlistUpLineStartExtend.Add(PointTemp,null);
								l.ptlistDownLineStartExtend.Add(PointTemp3,null);
							}
							else
							{
								l.ptlistUpLineEndExtend.Add(PointTemp,null);
								l.ptlistDownLineEndExtend.Add(PointTemp3,null);
							}
						}
						else if(0 == index1 && 0 == index2 && 0 == index3 && 0 != index4) //         ===
							                                                               //         ==
						{
							// Only index4 hits: the down side meets lTo's down line, and the up
							// side is extended to its crossing with the unbounded line through
							// lTo's up side.
							BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossLineLine(new BELSAZO.Common.Geometry2D.Line2D(l.ptUpLineStart,l.ptUpLineEnd)
								,new BELSAZO.Common.Geometry2D.Line2D(lTo.ptUpLineStart,lTo.ptUpLineEnd),ref PointTemp);
							d1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptUpLineStart);
							d2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,l.ptUpLineEnd);
							if(d1<d2)
							{
								l.ptlistUpLineStartExtend.Add(PointTemp,null);
								l.ptlistDownLineStartExtend.Add(PointTemp4,null);
							}
							else
							{
								l.ptlistUpLineEndExtend.Add(PointTemp,null);
								l.ptlistDownLineEndExtend.Add(PointTemp4,null);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 直线图元与圆弧图元的交叉处理
		/// </summary>
		private static void LineArcEntityCross_Process(LineEntity lb, ArcEntity arcb, bool bCutLineEntity, bool bCutArcEntity)
		{
			// Intersects the two sides of line entity lb with the outer and inner arcs of arc
			// entity arcb. The result is recorded on lb when bCutLineEntity is set and on arcb
			// when bCutArcEntity is set. Both parts read the same four crossing results, which are
			// computed once at the top.
			BELSAZO.Common.Geometry2D.Point2D PointTemp;
			BELSAZO.Common.Geometry2D.Point2D PointTemp1;
			BELSAZO.Common.Geometry2D.Point2D PointTempTemp;
			//上线与外弧的交点
			BELSAZO.Common.Geometry2D.Point2D PointTempUp1_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempUp1_End = new BELSAZO.Common.Geometry2D.Point2D();
			//上线与内弧的交点
			BELSAZO.Common.Geometry2D.Point2D PointTempUp2_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempUp2_End = new BELSAZO.Common.Geometry2D.Point2D();
			//下线与外弧的交点
			BELSAZO.Common.Geometry2D.Point2D PointTempDown1_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempDown1_End = new BELSAZO.Common.Geometry2D.Point2D();
			//下线与内弧的交点
			BELSAZO.Common.Geometry2D.Point2D PointTempDown2_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempDown2_End = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Arc2D arc2d;
			int indexUp1,indexUp2,indexDown1,indexDown2;

			// Each Arc2D starts at the side's start angle and sweeps to its end angle, adding 2π
			// when the end is below the start. Outer arcs use the up angles with OuterRadius;
			// inner arcs use the down angles with InnerRadius.
			double dSweepA = arcb.UpEndAngle-arcb.UpStartAngle;
			if(arcb.UpEndAngle < arcb.UpStartAngle) dSweepA = dSweepA+2*Math.PI;
			arc2d = new BELSAZO.Common.Geometry2D.Arc2D(arcb.ptCenter,arcb.OuterRadius,arcb.UpStartAngle,dSweepA);
			// indexUp1 and indexUp2 are the up line against the outer and inner arc; indexDown1
			// and indexDown2 are the down line against the outer and inner arc.
			indexUp1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegArc(lb.ptUpLineStart, lb.ptUpLineEnd,arc2d,ref PointTempUp1_Start, ref PointTempUp1_End);
				
			dSweepA = arcb.DownEndAngle-arcb.DownStartAngle;
			if(arcb.DownEndAngle < arcb.DownStartAngle) dSweepA = dSweepA+2*Math.PI;
			arc2d = new BELSAZO.Common.Geometry2D.Arc2D(arcb.ptCenter,arcb.InnerRadius,arcb.DownStartAngle,dSweepA);
			indexUp2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegArc(lb.ptUpLineStart, lb.ptUpLineEnd,arc2d,ref PointTempUp2_Start, ref PointTempUp2_End);

			dSweepA = arcb.UpEndAngle-arcb.UpStartAngle;
			if(arcb.UpEndAngle < arcb.UpStartAngle) dSweepA = dSweepA+2*Math.PI;
			arc2d = new BELSAZO.Common.Geometry2D.Arc2D(arcb.ptCenter,arcb.OuterRadius,arcb.UpStartAngle,dSweepA);	
			indexDown1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegArc(lb.ptDownLineStart, lb.ptDownLineEnd,arc2d, ref PointTempDown1_Start, ref PointTempDown1_End);

			dSweepA = arcb.DownEndAngle-arcb.DownStartAngle;
			if(arcb.DownEndAngle < arcb.DownStartAngle) dSweepA = dSweepA+2*Math.PI;
			arc2d = new BELSAZO.Common.Geometry2D.Arc2D(arcb.ptCenter,arcb.InnerRadius,arcb.DownStartAngle,dSweepA);	
			indexDown2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossSegArc(lb.ptDownLineStart, lb.ptDownLineEnd,arc2d, ref PointTempDown2_Start, ref PointTempDown2_End);

			if(bCutLineEntity) 
			{
				// When the up line crosses both arcs, the four points form two gaps, and the code
				// decides which points belong together. If the outer-to-inner distance between the
				// Start points is closer to the arc's Width than the distance between the two
				// outer crossings, the Start points form one gap and the End points another. For
				// example, with width 200, distances of 210 and 1500 give this first layout.
				// Otherwise each arc's own two crossings form one gap.
				if(1 <= indexUp1 && 1 <= indexUp2) 
				{
					if(Math.Abs(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempUp1_Start) - arcb.Width) < Math.Abs(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempUp1_Start) - arcb.Width))
					{
						Gap g = new Gap();
						g.ptL = PointTempUp1_Start;
						g.ptR = PointTempUp2_Start;
						lb.listUpGap.Add(g);
						g = new Gap();
						g.ptL = PointTempUp1_End;
						g.ptR = PointTempUp2_End;
						lb.listUpGap.Add(g);
					}
					else
					{
						Gap g = new Gap();
						g.ptL = PointTempUp1_Start;
						g.ptR = PointTempUp1_End;
						lb.listUpGap.Add(g);
						g = new Gap();
						g.ptL = PointTempUp2_Start;
						g.ptR = PointTempUp2_End;
						lb.listUpGap.Add(g);
					}
				}

				if(1 <= indexDown1 && 1 <= indexDown2) 
				{
					// Same pairing rule for the down line against the two arcs, written to
					// listDownGap.
					if(Math.Abs(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown2_Start,PointTempDown1_Start) - arcb.Width) < Math.Abs(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_End,PointTempDown1_Start) - arcb.Width))
					{
						Gap g = new Gap();
						g.ptL = PointTempDown1_Start;
						g.ptR = PointTempDown2_Start;
						lb.listDownGap.Add(g);
						g = new Gap();
						g.ptL = PointTempDown1_End;
						g.ptR = PointTempDown2_End;
						lb.listDownGap.Add(g);
					}
					else
					{
						Gap g = new Gap();
						g.ptL = PointTempDown1_Start;
						g.ptR = PointTempDown1_End;
						lb.listDownGap.Add(g);
						g = new Gap();
						g.ptL = PointTempDown2_Start;
						g.ptR = PointTempDown2_End;
						lb.listDownGap.Add(g);
					}
				}

				// This chain runs separately from the two blocks above, so a case handled there
				// can also reach a branch here. In this branch each side crosses only the outer
				// arc, once, so the line ends at the outer arc. Each side's nearer end gets its
				// crossing as an extension point.
				if(1 == indexUp1 && 0 == indexUp2 && 1 == indexDown1 && 0 == indexDown2)
				{
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp1_Start))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempUp1_Start,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempUp1_Start,null);
					}
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown1_Start))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempDown1_Start,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempDown1_Start,null);
					}
				}
				else if(0 == indexUp1 && 1 == indexUp2 && 0 == indexDown1 && 1 == indexDown2)
				{
					// Each side crosses only the inner arc, once, so the line ends at the inner
					// arc. Each side's nearer end is extended to its crossing.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp2_Start))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempUp2_Start,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempUp2_Start,null);
					}
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown2_Start))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempDown2_Start,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempDown2_Start,null);
					}
				}
				else if(1 == indexUp1 && 0 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
				{
					// Only the up side reaches the outer arc. The down side is given whichever of
					// the down-line/inner-arc points (PointTempDown2_Start or _End) lies nearer
					// the up crossing, and that point goes to the down side's nearer end.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp1_Start))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempUp1_Start,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempUp1_Start,null);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown2_Start,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown2_End,PointTempUp1_Start))
					{
						PointTempTemp = PointTempDown2_Start;
					}
					else
					{
						PointTempTemp = PointTempDown2_End;
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempTemp))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempTemp,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempTemp,null);
					}
				}
				else if(0 == indexUp1 && 1 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
				{
					// Only the up side reaches the inner arc. The down side takes the
					// down-line/outer-arc point nearer that crossing.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp2_Start))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempUp2_Start,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempUp2_Start,null);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_Start,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_End,PointTempUp2_Start))
					{
						PointTempTemp = PointTempDown1_Start;
					}
					else
					{
						PointTempTemp = PointTempDown1_End;
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempTemp))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempTemp,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempTemp,null);
					}
				}
				else if(0 == indexUp1 && 2 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
				{
					// The up side crosses the inner arc twice, so both of its ends are extended:
					// the nearer end to the first crossing and the other end to the second. The
					// down-line/outer-arc pair is swapped so its Start is nearer the up side's
					// first crossing, then assigned to the down side's ends the same way.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp2_Start))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempUp2_Start,null);
						lb.ptlistUpLineEndExtend.Add(PointTempUp2_End,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempUp2_Start,null);
						lb.ptlistUpLineStartExtend.Add(PointTempUp2_End,null);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_Start,PointTempUp2_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_End,PointTempUp2_Start)) 
					{
						PointTempTemp = PointTempDown1_Start;
						PointTempDown1_Start = PointTempDown1_End;
						PointTempDown1_End = PointTempTemp;
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown1_Start))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempDown1_Start,null);
						lb.ptlistDownLineEndExtend.Add(PointTempDown1_End,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempDown1_Start,null);
						lb.ptlistDownLineStartExtend.Add(PointTempDown1_End,null);
					}
				}
				else if(0 == indexUp1 && 0 == indexUp2 && 1 == indexDown1 && 0 == indexDown2)
				{
					// Only the down side reaches the outer arc. The up side takes the
					// up-line/inner-arc point nearer that crossing.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown1_Start))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempDown1_Start,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempDown1_Start,null);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_End,PointTempDown1_Start))
					{
						PointTempTemp = PointTempUp2_Start;
					}
					else
					{
						PointTempTemp = PointTempUp2_End;
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempTemp))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempTemp,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempTemp,null);
					}
				}
				else if(0 == indexUp1 && 0 == indexUp2 && 0 == indexDown1 && 1 == indexDown2)
				{
					// Only the down side reaches the inner arc. The up side takes the
					// up-line/outer-arc point nearer that crossing.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown2_Start))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempDown2_Start,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempDown2_Start,null);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempDown2_Start))
					{
						PointTempTemp = PointTempUp1_Start;
					}
					else
					{
						PointTempTemp = PointTempUp1_End;
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempTemp))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempTemp,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempTemp,null);
					}
				}
				else if(0 == indexUp1 && 0 == indexUp2 && 0 == indexDown1 && 2 == indexDown2)
				{
					// The down side crosses the inner arc twice, and both of its ends are
					// extended. The up-line/outer-arc pair is reordered to match and extends both
					// ends of the up side.
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown2_Start))
					{
						lb.ptlistDownLineStartExtend.Add(PointTempDown2_Start,null);
						lb.ptlistDownLineEndExtend.Add(PointTempDown2_End,null);
					}
					else
					{
						lb.ptlistDownLineEndExtend.Add(PointTempDown2_Start,null);
						lb.ptlistDownLineStartExtend.Add(PointTempDown2_End,null);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown2_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempDown2_Start)) 
					{
						PointTempTemp = PointTempUp1_Start;
						PointTempUp1_Start = PointTempUp1_End;
						PointTempUp1_End = PointTempTemp;
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp1_Start))
					{
						lb.ptlistUpLineStartExtend.Add(PointTempUp1_Start,null);
						lb.ptlistUpLineEndExtend.Add(PointTempUp1_End,null);
					}
					else
					{
						lb.ptlistUpLineEndExtend.Add(PointTempUp1_Start,null);
						lb.ptlistUpLineStartExtend.Add(PointTempUp1_End,null);
					}
				}
				else if(1 == indexUp1)
				{
					// Fallbacks based on the up side alone. Because this is part of the same
					// else-if chain, the down-side fallbacks further on are reached only when
					// indexUp1 is neither 0 nor 1.
					if(0 == indexUp2)
					{
						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp1_Start))
						{
							lb.ptlistUpLineStartExtend.Add(PointTempUp1_Start,null);
						}
						else
						{
							lb.ptlistUpLineEndExtend.Add(PointTempUp1_Start,null);
						}
					}
					else if(1 == indexUp2)
					{
						// The up side meets each arc once, so one gap runs from the outer crossing
						// to the inner crossing.
						Gap g = new Gap();
						g.ptL = PointTempUp1_Start;
						g.ptR = PointTempUp2_Start;
						lb.listUpGap.Add(g);
					}
					else if(2 == indexUp2)
					{
						// The up side meets the outer arc once and the inner arc twice. This gives
						// a gap across the band, plus an extension of the nearer end to the second
						// inner crossing.
						Gap g = new Gap();
						g.ptL = PointTempUp1_Start;
						g.ptR = PointTempUp2_Start;
						lb.listUpGap.Add(g);

						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp2_End) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp2_End))
						{
							lb.ptlistUpLineStartExtend.Add(PointTempUp2_End,null);
						}
						else
						{
							lb.ptlistUpLineEndExtend.Add(PointTempUp2_End,null);
						}
					}
				}
				else if(0 == indexUp1)
				{
					// The up side misses the outer arc. One inner crossing extends the nearer end;
					// two inner crossings extend both ends.
					if(1 == indexUp2)
					{
						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp2_Start))
						{
							lb.ptlistUpLineStartExtend.Add(PointTempUp2_Start,null);
						}
						else
						{
							lb.ptlistUpLineEndExtend.Add(PointTempUp2_Start,null);
						}
					}
					else if(2 == indexUp2)
					{
						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineStart,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptUpLineEnd,PointTempUp2_Start))
						{
							lb.ptlistUpLineStartExtend.Add(PointTempUp2_Start,null);
							lb.ptlistUpLineEndExtend.Add(PointTempUp2_End,null);
						}
						else
						{
							lb.ptlistUpLineEndExtend.Add(PointTempUp2_Start,null);
							lb.ptlistUpLineStartExtend.Add(PointTempUp2_End,null);
						}
					}
				}
				else if(1 == indexDown1)
				{
					// Same handling for the down side, based on its outer-arc result.
					if(0 == indexDown2)
					{
						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown1_Start))
						{
							lb.ptlistDownLineStartExtend.Add(PointTempDown1_Start,null);
						}
						else
						{
							lb.ptlistDownLineEndExtend.Add(PointTempDown1_Start,null);
						}
					}
					else if(1 == indexDown2)
					{
						// The down side meets each arc once, giving one gap from the outer
						// crossing to the inner one.
						Gap g = new Gap();
						g.ptL = PointTempDown1_Start;
						g.ptR = PointTempDown2_Start;
						lb.listDownGap.Add(g);
					}
					else if(2 == indexDown2)
					{
						// One outer and two inner crossings on the down side: a gap across the
						// band plus an extension to the second inner crossing.
						Gap g = new Gap();
						g.ptL = PointTempDown1_Start;
						g.ptR = PointTempDown2_Start;
						lb.listDownGap.Add(g);

						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown2_End) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown2_End))
						{
							lb.ptlistDownLineStartExtend.Add(PointTempDown2_End,null);
						}
						else
						{
							lb.ptlistDownLineEndExtend.Add(PointTempDown2_End,null);
						}
					}
				}
				else if(0 == indexDown1)
				{
					// The down side misses the outer arc; its inner crossings extend one end or
					// both ends.
					if(1 == indexDown2)
					{
						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown2_Start))
						{
							lb.ptlistDownLineStartExtend.Add(PointTempDown2_Start,null);
						}
						else
						{
							lb.ptlistDownLineEndExtend.Add(PointTempDown2_Start,null);
						}
					}
					else if(2 == indexDown2)
					{
						if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineStart,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(lb.ptDownLineEnd,PointTempDown2_Start))
						{
							lb.ptlistDownLineStartExtend.Add(PointTempDown2_Start,null);
							lb.ptlistDownLineEndExtend.Add(PointTempDown2_End,null);
						}
						else
						{
							lb.ptlistDownLineEndExtend.Add(PointTempDown2_Start,null);
							lb.ptlistDownLineStartExtend.Add(PointTempDown2_End,null);
						}
					}
				}
			}

			// The arc side uses the up and down lines' crossings with the outer arc for
			// listUpArcGap, and their crossings with the inner arc for listDownArcGap. Each angle
			// comes from Degree about arcb's centre, converted to radians.
			if(bCutArcEntity)
			{
				// Both line sides cross the outer arc twice, as a chord through the band. The down
				// pair is reordered so its Start is nearer the up side's Start, and then each end
				// of the chord gives a gap between the up and down crossing angles.
				if(2 == indexUp1 && 2 == indexDown1)
				{
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown1_End)) 
					{
						PointTempTemp = PointTempDown1_Start;
						PointTempDown1_Start = PointTempDown1_End;
						PointTempDown1_End = PointTempTemp;
					}
							
					ArcGap g = new ArcGap();
					g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
					g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0;
					arcb.listUpArcGap.Add(g);
					g = new ArcGap();
					g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_End)*Math.PI/180.0;
					g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_End)*Math.PI/180.0;
					arcb.listUpArcGap.Add(g);
				}
				else if(1 == indexUp1 && 1 == indexDown1)
				{
					// One crossing on each side gives a single gap between the two crossing
					// angles.
					ArcGap g = new ArcGap();
					g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
					g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0;
					arcb.listUpArcGap.Add(g);
				}
				else if(1 == indexUp1 && 2 == indexDown1)
				{
					// One up crossing and two down crossings: the gap runs from the up crossing to
					// whichever down crossing is nearer it.
					ArcGap g = new ArcGap();
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown1_End))
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_End)*Math.PI/180.0;
					}
					else
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0;
					}
					arcb.listUpArcGap.Add(g);
				}
				else if(2 == indexUp1 && 1 == indexDown1)
				{
					// Two up crossings and one down crossing: the up crossing nearer the down
					// crossing starts the gap.
					ArcGap g = new ArcGap();
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempDown1_Start))
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_End)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0;
					}
					else
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0;
					}
					arcb.listUpArcGap.Add(g);
				}

				// Same four cases for the inner arc, using the up and down lines' inner-arc
				// crossings.
				if(2 == indexUp2 && 2 == indexDown2)
				{
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempDown2_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempDown2_End)) 
					{
						PointTempTemp = PointTempDown2_Start;
						PointTempDown2_Start = PointTempDown2_End;
						PointTempDown2_End = PointTempTemp;
					}
							
					ArcGap g = new ArcGap();
					g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0;
					g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0;
					arcb.listDownArcGap.Add(g);
					g = new ArcGap();
					g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_End)*Math.PI/180.0;
					g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_End)*Math.PI/180.0;
					arcb.listDownArcGap.Add(g);
				}
				else if(1 == indexUp2 && 1 == indexDown2)
				{
					ArcGap g = new ArcGap();
					g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0;
					g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0;
					arcb.listDownArcGap.Add(g);
				}
				else if(1 == indexUp2 && 2 == indexDown2)
				{
					ArcGap g = new ArcGap();
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempDown2_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempDown2_End))
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_End)*Math.PI/180.0;		
					}
					else
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0;		
					}
					arcb.listDownArcGap.Add(g);
				}
				else if(2 == indexUp2 && 1 == indexDown2)
				{
					ArcGap g = new ArcGap();
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempDown2_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_End,PointTempDown2_Start))
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_End)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0;		
					}
					else
					{
						g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0;
						g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0;		
					}
					arcb.listDownArcGap.Add(g);
				}

				// End cases for the arc, as a separate chain. Here the up side crosses both arcs
				// once and the down side crosses nothing, so the arc stops at the line's up side.
				// The arc's start and end points at each radius come from StartAngle and EndAngle,
				// and each crossing's angle extends whichever arc end is nearer.
				if(1 == indexUp1 && 1 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
				{
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp1_Start))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
					}
					
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp2_Start))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0);
					}
				}
				else if(0 == indexUp1 && 0 == indexUp2 && 1 == indexDown1 && 1 == indexDown2)
				{
					// The down side crosses both arcs once and the up side crosses nothing, so the
					// arc stops at the line's down side. The down-line crossings decide the outer
					// and inner extensions.
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown1_Start))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
					}
					
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown2_Start))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0);
					}
				}
				else if(1 == indexUp1 && 0 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
				{
					// Only the up side meets the outer arc. The outer extension uses that
					// crossing, and the inner extension uses whichever down-line/inner-arc point
					// is nearer it.
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp1_Start))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
					}
					
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown2_Start,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown2_End,PointTempUp1_Start))
					{
						PointTempTemp = PointTempDown2_Start;
					}
					else
					{
						PointTempTemp = PointTempDown2_End;
					}
					
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
				}
				else if(0 == indexUp1 && 1 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
				{
					// Only the up side meets the inner arc. The inner extension uses that
					// crossing, and the outer extension uses the nearer down-line/outer-arc point.
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp2_Start))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0);
					}

					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_Start,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_End,PointTempUp2_Start))
					{
						PointTempTemp = PointTempDown1_Start;
					}
					else
					{
						PointTempTemp = PointTempDown1_End;
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
				}
				else if(0 == indexUp1 && 2 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
				{
					// The up side crosses the inner arc twice, so both inner ends are extended,
					// nearer end first. The down-line/outer-arc pair is reordered to match and
					// extends both outer ends.
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp2_Start))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0);
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_End)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_Start)*Math.PI/180.0);
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp2_End)*Math.PI/180.0);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_Start,PointTempUp2_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_End,PointTempUp2_Start))
					{
						PointTempTemp = PointTempDown1_Start;
						PointTempDown1_Start = PointTempDown1_End;
						PointTempDown1_End = PointTempTemp;
					}

					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown1_Start))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_End)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_End)*Math.PI/180.0);
					}
				}
				else if(0 == indexUp1 && 0 == indexUp2 && 1 == indexDown1 && 0 == indexDown2)
				{
					// Only the down side meets the outer arc. The outer extension uses that
					// crossing, and the inner extension uses the nearer up-line/inner-arc point.
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown1_Start))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_Start,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp2_End,PointTempDown1_Start))
					{
						PointTempTemp = PointTempUp2_Start;
					}
					else
					{
						PointTempTemp = PointTempUp2_End;
					}
					
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
				}
				else if(0 == indexUp1 && 0 == indexUp2 && 0 == indexDown1 && 1 == indexDown2)
				{
					// Only the down side meets the inner arc. The inner extension uses that
					// crossing, and the outer extension uses the nearer up-line/outer-arc point.
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown2_Start))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempDown2_Start))
					{
						PointTempTemp = PointTempUp1_Start;
					}
					else
					{
						PointTempTemp = PointTempUp1_End;
					}

					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempTemp)*Math.PI/180.0);
					}
				}
				else if(0 == indexUp1 && 0 == indexUp2 && 0 == indexDown1 && 2 == indexDown2)
				{
					// The down side crosses the inner arc twice, so both inner ends are extended.
					// The up-line/outer-arc pair is reordered and extends both outer ends.
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.InnerRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.InnerRadius*Math.Sin(arcb.EndAngle);
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown2_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown2_Start))
					{
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0);
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_End)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_Start)*Math.PI/180.0);
						arcb.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempDown2_End)*Math.PI/180.0);
					}

					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown2_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempDown2_Start))
					{
						PointTempTemp = PointTempUp1_Start;
						PointTempUp1_Start = PointTempUp1_End;
						PointTempUp1_End = PointTempTemp;
					}
									
					PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.StartAngle);
					PointTemp.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.StartAngle);
					PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
					PointTemp1.x = arcb.ptCenter.x + arcb.OuterRadius*Math.Cos(arcb.EndAngle);
					PointTemp1.y = arcb.ptCenter.y + arcb.OuterRadius*Math.Sin(arcb.EndAngle);
					
					if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp1_Start))
					{
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_End)*Math.PI/180.0);
					}
					else
					{
						arcb.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
						arcb.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(arcb.ptCenter,PointTempUp1_End)*Math.PI/180.0);
					}
				}
			}
		}

		/// <summary>
		/// Runs LineArcEntityCross_Process over three pairings: entity lines with entity arcs,
		/// cutting both; entity lines with other arcs, cutting only the lines; and other lines with
		/// entity arcs, cutting only the arcs. A null other list skips its pairing, and other lines
		/// are never crossed with other arcs.
		/// </summary>
		private static void LineArcEntityCross(System.Collections.ArrayList listLineEntity,System.Collections.ArrayList listLineOther,System.Collections.ArrayList listArcEntity,System.Collections.ArrayList listArcOther)
		{
			//直线图元与圆弧图元之间的交叉
			foreach(LineEntity l in listLineEntity)
			{
				foreach(ArcEntity a in listArcEntity)
				{
					LineArcEntityCross_Process(l, a, true, true);
				}
			}

			if(listArcOther != null) 
			{
				foreach(LineEntity l in listLineEntity)
				{
					foreach(ArcEntity a in listArcOther)
					{
						LineArcEntityCross_Process(l, a, true, false);
					}
				}
			}

			if(listLineOther != null) 
			{
				foreach(LineEntity l in listLineOther)
				{
					foreach(ArcEntity a in listArcEntity)
					{
						LineArcEntityCross_Process(l, a, false, true);
					}
				}
			}
		}

		/// <summary>
		/// 圆弧图元之间的交叉处理
		/// </summary>
		private static void ArcEntityCross(System.Collections.ArrayList listArcEntity,System.Collections.ArrayList listArcOther)
		{
			// For every pair of distinct arc entities ab and ac, records on ab the gaps where ac
			// passes across its outer or inner arc, and the extension angles where ab ends against
			// ac. ac is not changed. Angles are Degree about ab's centre, converted to radians.
			BELSAZO.Common.Geometry2D.Point2D PointTemp;
			BELSAZO.Common.Geometry2D.Point2D PointTemp1;
			BELSAZO.Common.Geometry2D.Point2D PointTempTemp;
			BELSAZO.Common.Geometry2D.Point2D PointTempUp_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempUp_End = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempDown_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempDown_End = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempUp1_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempUp1_End = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempDown1_Start = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Point2D PointTempDown1_End = new BELSAZO.Common.Geometry2D.Point2D();
			BELSAZO.Common.Geometry2D.Arc2D arc2dOne;
			BELSAZO.Common.Geometry2D.Arc2D arc2dTwo;
			int indexUp1,indexUp2,indexDown1,indexDown2;

			foreach(ArcEntity ab in listArcEntity)
			{
				foreach(ArcEntity ac in listArcOther)
				{
					if(ab != ac)
					{
						// Each arc edge of ab is tested against each arc edge of ac. indexUp1 is
						// outer×outer, indexUp2 is outer×inner, indexDown1 is inner×outer and
						// indexDown2 is inner×inner, so the Up values lie on ab's outer edge and the
						// Down values on its inner edge.
						double dSweepA = ab.UpEndAngle-ab.UpStartAngle;
						if(ab.UpEndAngle < ab.UpStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dOne = new BELSAZO.Common.Geometry2D.Arc2D(ab.ptCenter,ab.OuterRadius,ab.UpStartAngle,dSweepA);
				
						dSweepA = ac.UpEndAngle-ac.UpStartAngle;
						if(ac.UpEndAngle < ac.UpStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dTwo = new BELSAZO.Common.Geometry2D.Arc2D(ac.ptCenter,ac.OuterRadius,ac.UpStartAngle,dSweepA);

						indexUp1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossArcArc(arc2dOne, arc2dTwo,ref PointTempUp_Start, ref PointTempUp_End);

						dSweepA = ab.UpEndAngle-ab.UpStartAngle;
						if(ab.UpEndAngle < ab.UpStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dOne = new BELSAZO.Common.Geometry2D.Arc2D(ab.ptCenter,ab.OuterRadius,ab.UpStartAngle,dSweepA);
						
						dSweepA = ac.DownEndAngle-ac.DownStartAngle;
						if(ac.DownEndAngle < ac.DownStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dTwo = new BELSAZO.Common.Geometry2D.Arc2D(ac.ptCenter,ac.InnerRadius,ac.DownStartAngle,dSweepA);

						indexUp2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossArcArc(arc2dOne, arc2dTwo,ref PointTempUp1_Start, ref PointTempUp1_End);

						dSweepA = ab.DownEndAngle-ab.DownStartAngle;
						if(ab.DownEndAngle < ab.DownStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dOne = new BELSAZO.Common.Geometry2D.Arc2D(ab.ptCenter,ab.InnerRadius,ab.DownStartAngle,dSweepA);
						
						dSweepA = ac.UpEndAngle-ac.UpStartAngle;
						if(ac.UpEndAngle < ac.UpStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dTwo = new BELSAZO.Common.Geometry2D.Arc2D(ac.ptCenter,ac.OuterRadius,ac.UpStartAngle,dSweepA);	

						indexDown1 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossArcArc(arc2dOne, arc2dTwo,ref PointTempDown_Start, ref PointTempDown_End);
							
						dSweepA = ab.DownEndAngle-ab.DownStartAngle;
						if(ab.DownEndAngle < ab.DownStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dOne = new BELSAZO.Common.Geometry2D.Arc2D(ab.ptCenter,ab.InnerRadius,ab.DownStartAngle,dSweepA);
						
						dSweepA = ac.DownEndAngle-ac.DownStartAngle;
						if(ac.DownEndAngle < ac.DownStartAngle) dSweepA = dSweepA+2*Math.PI;
						arc2dTwo = new BELSAZO.Common.Geometry2D.Arc2D(ac.ptCenter,ac.InnerRadius,ac.DownStartAngle,dSweepA);	

						indexDown2 = BELSAZO.Common.Geometry2D.GeometryEngine2D.CrossArcArc(arc2dOne, arc2dTwo,ref PointTempDown1_Start, ref PointTempDown1_End);
	
						// ab's outer arc is crossed twice by both of ac's arcs. The second pair is
						// reordered so its Start is nearer PointTempUp_Start, and then the Start
						// pair and the End pair each give a gap on the outer arc.
						if(2 == indexUp1 && 2 == indexUp2)
						{
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_Start,PointTempUp1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_Start,PointTempUp1_End)) 
							{
								PointTempTemp = PointTempUp1_Start;
								PointTempUp1_Start = PointTempUp1_End;
								PointTempUp1_End = PointTempTemp;
							}
							
							ArcGap g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
							ab.listUpArcGap.Add(g);
							g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_End)*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_End)*Math.PI/180.0;
							ab.listUpArcGap.Add(g);
						}
						else if(1 == indexUp1 && 1 == indexUp2)
						{
							// One crossing from each of ac's arcs gives a single outer gap between
							// them.
							ArcGap g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
							ab.listUpArcGap.Add(g);
						}
						else if(1 == indexUp1 && 2 == indexUp2)
						{
							// One crossing with ac's outer arc and two with its inner arc: the gap
							// ends at whichever inner crossing is nearer.
							ArcGap g = new ArcGap();
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_Start,PointTempUp1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_Start,PointTempUp1_End))
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_End)*Math.PI/180.0;
							}
							else
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
							}
							ab.listUpArcGap.Add(g);
						}
						else if(2 == indexUp1 && 1 == indexUp2)
						{
							// Two crossings with ac's outer arc and one with its inner arc: the
							// gap starts at whichever outer crossing is nearer.
							ArcGap g = new ArcGap();
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_Start,PointTempUp1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_End,PointTempUp1_Start))
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_End)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
							}
							else
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0;
							}
							ab.listUpArcGap.Add(g);
						}

						// Same four cases for ab's inner arc, using the inner×outer and
						// inner×inner results.
						if(2 == indexDown1 && 2 == indexDown2)
						{
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_Start,PointTempDown1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_Start,PointTempDown1_End)) 
							{
								PointTempTemp = PointTempDown1_Start;
								PointTempDown1_Start = PointTempDown1_End;
								PointTempDown1_End = PointTempTemp;
							}
							
							ArcGap g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0;
							ab.listDownArcGap.Add(g);
							g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_End)*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_End)*Math.PI/180.0;
							ab.listDownArcGap.Add(g);
						}
						else if(1 == indexDown1 && 1 == indexDown2)
						{
							ArcGap g = new ArcGap();
							g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0;
							g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0;
							ab.listDownArcGap.Add(g);
						}
						else if(1 == indexDown1 && 2 == indexDown2)
						{
							ArcGap g = new ArcGap();
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_Start,PointTempDown1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_Start,PointTempDown1_End))
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_End)*Math.PI/180.0;											
							}
							else
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0;											
							}
							ab.listDownArcGap.Add(g);
						}
						else if(2 == indexDown1 && 1 == indexDown2)
						{
							ArcGap g = new ArcGap();
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_Start,PointTempDown1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_End,PointTempDown1_Start))
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_End)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0;											
							}
							else
							{
								g.AngleStart = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0;
								g.AngleEnd = (double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0;											
							}
							ab.listDownArcGap.Add(g);
						}

						// ab's outer and inner arcs each meet ac's outer arc once, and nothing
						// meets ac's inner arc, so ab ends at ac's outer edge. Each crossing
						// extends whichever of ab's ends is nearer, with the ends computed from
						// StartAngle and EndAngle at that radius.
						if(1 == indexUp1 && 1 == indexDown1 && 0 == indexUp2 && 0 == indexDown2)
						{
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
					
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp_Start))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0);
							}
					
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);
					
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown_Start))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0);
							}
						}
						else if(0 == indexUp1 && 0 == indexDown1 && 1 == indexUp2 && 1 == indexDown2)
						{
							// Both of ab's arcs meet ac's inner arc once, so ab ends at ac's inner
							// edge.
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
					
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp1_Start))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
							}
					
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);
					
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown1_Start))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
							}
						}
						else if(1 == indexUp1 && 0 == indexUp2 && 0 == indexDown1 && 0 == indexDown2)
						{
							// Only ab's outer arc meets ac's outer arc. The inner extension uses
							// whichever inner×inner point is nearer that crossing.
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp_Start))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0);
							}
					
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);

							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_Start,PointTempUp_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown1_End,PointTempUp_Start))
							{
								PointTempTemp = PointTempDown1_Start;
							}
							else
							{
								PointTempTemp = PointTempDown1_End;
							}
					
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
						}
						else if(0 == indexUp1 && 1 == indexDown1 && 0 == indexUp2 && 0 == indexDown2)
						{
							// Only ab's inner arc meets ac's outer arc. The outer extension uses
							// the nearer outer×inner point.
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown_Start))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0);
							}

							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempDown_Start))
							{
								PointTempTemp = PointTempUp1_Start;
							}
							else
							{
								PointTempTemp = PointTempUp1_End;
							}

							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
						}
						else if(0 == indexUp1 && 2 == indexDown1 && 0 == indexUp2 && 0 == indexDown2)
						{
							// ab's inner arc crosses ac's outer arc twice, so both inner ends are
							// extended. The outer×inner pair is reordered to match and extends
							// both outer ends.
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown_Start))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0);
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_End)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_Start)*Math.PI/180.0);
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown_End)*Math.PI/180.0);
							}

							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_Start,PointTempDown_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp1_End,PointTempDown_Start))
							{
								PointTempTemp = PointTempUp1_Start;
								PointTempUp1_Start = PointTempUp1_End;
								PointTempUp1_End = PointTempTemp;
							}

							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp1_Start))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_End)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_End)*Math.PI/180.0);
							}
						}
						else if(0 == indexUp1 && 0 == indexDown1 && 1 == indexUp2 && 0 == indexDown2)
						{
							// Only ab's outer arc meets ac's inner arc. The inner extension uses
							// the nearer inner×outer point.
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp1_Start))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp1_Start)*Math.PI/180.0);
							}

							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_Start,PointTempUp1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempDown_End,PointTempUp1_Start))
							{
								PointTempTemp = PointTempDown_Start;
							}
							else
							{
								PointTempTemp = PointTempDown_End;
							}

							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
						}
						else if(0 == indexUp1 && 0 == indexDown1 && 0 == indexUp2 && 1 == indexDown2)
						{
							// Only ab's inner arc meets ac's inner arc. The outer extension uses
							// the nearer outer×outer point.
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown1_Start))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
							}

							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_Start,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_End,PointTempDown1_Start))
							{
								PointTempTemp = PointTempUp_Start;
							}
							else
							{
								PointTempTemp = PointTempUp_End;
							}

							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempTemp) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempTemp))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempTemp)*Math.PI/180.0);
							}
						}
						else if(0 == indexUp1 && 0 == indexDown1 && 0 == indexUp2 && 2 == indexDown2)
						{
							// ab's inner arc crosses ac's inner arc twice, so both inner ends are
							// extended. The outer×outer pair is reordered and extends both outer
							// ends.
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.InnerRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.InnerRadius*Math.Sin(ab.EndAngle);
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempDown1_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempDown1_Start))
							{
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_End)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistDownEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_Start)*Math.PI/180.0);
								ab.ptlistDownStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempDown1_End)*Math.PI/180.0);
							}

							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_Start,PointTempDown1_Start) > BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTempUp_End,PointTempDown1_Start))
							{
								PointTempTemp = PointTempUp_Start;
								PointTempUp_Start = PointTempUp_End;
								PointTempUp_End = PointTempTemp;
							}
									
							PointTemp = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.StartAngle);
							PointTemp.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.StartAngle);
							PointTemp1 = new BELSAZO.Common.Geometry2D.Point2D();
							PointTemp1.x = ab.ptCenter.x + ab.OuterRadius*Math.Cos(ab.EndAngle);
							PointTemp1.y = ab.ptCenter.y + ab.OuterRadius*Math.Sin(ab.EndAngle);
					
							if(BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp,PointTempUp_Start) < BELSAZO.Common.Geometry2D.GeometryEngine2D.Dist2P(PointTemp1,PointTempUp_Start))
							{
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0);
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_End)*Math.PI/180.0);
							}
							else
							{
								ab.ptlistUpEndAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_Start)*Math.PI/180.0);
								ab.ptlistUpStartAngleExtend.Add((double)BELSAZO.Common.Geometry2D.GeometryEngine2D.Degree(ab.ptCenter,PointTempUp_End)*Math.PI/180.0);
							}
						}
					}
				}
			}
		}

		public static bool GraphSuperpose(VDrawI5.vdFigure f1, VDrawI5.vdFigure fOther)
		{
			// Reduces each figure to the box spanned by its two end points; an arc's ends come
			// from its centre, radius and angles. Figure types other than line and arc keep all
			// four values at 0. Returns true when any of the four coordinate orderings at the end
			// holds.
			double x1 = 0.0;
			double x2 = 0.0;
			double x3 = 0.0;
			double x4 = 0.0;
			double y1 = 0.0;
			double y2 = 0.0;
			double y3 = 0.0;
			double y4 = 0.0;
			
			if(f1 is VDrawI5.vdLine) 
			{
				VDrawI5.vdLine l = (VDrawI5.vdLine)f1;
				x1 = ((double[])l.StartPoint)[0];
				y1 = ((double[])l.StartPoint)[1];
				x2 = ((double[])l.EndPoint)[0];
				y2 = ((double[])l.EndPoint)[1];
			}
			else if (f1 is VDrawI5.vdArc) 
			{
				VDrawI5.vdArc a = (VDrawI5.vdArc)f1;
				double PointX = ((double[])a.CenterPoint)[0];
				double PointY = ((double[])a.CenterPoint)[1];
				double StartA = a.StartAngle;
				double EndA = a.EndAngle;
				double dRadius = a.Radius;
				x1 = PointX+dRadius*Math.Cos(StartA);
				y1 = PointY+dRadius*Math.Sin(StartA);
				x2 = PointX+dRadius*Math.Cos(EndA);
				y2 = PointY+dRadius*Math.Sin(EndA);
			}
			
			if(fOther is VDrawI5.vdLine) 
			{
				VDrawI5.vdLine l = (VDrawI5.vdLine)fOther;
				x3 = ((double[])l.StartPoint)[0];
				y3 = ((double[])l.StartPoint)[1];
				x4 = ((double[])l.EndPoint)[0];
				y4 = ((double[])l.EndPoint)[1];
			}
			else if (fOther is VDrawI5.vdArc) 
			{
				VDrawI5.vdArc a = (VDrawI5.vdArc)fOther;
				double PointX = ((double[])a.CenterPoint)[0];
				double PointY = ((double[])a.CenterPoint)[1];
				double StartA = a.StartAngle;
				double EndA = a.EndAngle;
				double dRadius = a.Radius;
				x3 = PointX+dRadius*Math.Cos(StartA);
				y3 = PointY+dRadius*Math.Sin(StartA);
				x4 = PointX+dRadius*Math.Cos(EndA);
				y4 = PointY+dRadius*Math.Sin(EndA);
			}

			// The swaps make x1 ≤ x2, y1 ≤ y2, x3 ≤ x4 and y3 ≤ y4, so each pair is a minimum and
			// a maximum.
			double dTemp = 0.0;
			if(x1>x2)
			{
				dTemp = x1;
				x1 = x2;
				x2 = dTemp;
			}
			if(y1>y2)
			{
				dTemp = y1;
				y1 = y2;
				y2 = dTemp;
			}
			if(x3>x4)
			{
				dTemp = x3;
				x3 = x4;
				x4 = dTemp;
			}
			if(y3>y4)
			{
				dTemp = y3;
				y3 = y4;
				y4 = dTemp;
			}

			// Each test compares one box's minimum corner with the other's maximum corner, or the
			// reverse, and the first that holds returns true. For boxes 0–10 by 0–10 and 5–15 by
			// 5–15, x1 = 0 < 15 and y1 = 0 < 15, so the first test passes.
			if(x1 < x4 && y1 < y4) return true;
			else if(x4 < x1 && y4 < y1) return true;
			else if(x2 < x3 && y2 < y3) return true;
			else if(x3 < x2 && y3 < y2) return true;
			else return false;
		}

		public static bool GraphSuperpose(VDrawI5.vdFigure f1, double da1, double db1, double da2, double db2)
		{
			// Same test as the other overload, except that the second box is given directly as the
			// corners (da1, db1) and (da2, db2).
			double x1 = 0.0;
			double x2 = 0.0;
			double y1 = 0.0;
			double y2 = 0.0;
			double dTemp = 0.0;

			VDrawI5.vdLine vl;
			VDrawI5.vdArc va;

			if(f1 is VDrawI5.vdLine) 
			{
				vl = (VDrawI5.vdLine)f1;
				x1 = ((double[])vl.StartPoint)[0];
				y1 = ((double[])vl.StartPoint)[1];
				x2 = ((double[])vl.EndPoint)[0];
				y2 = ((double[])vl.EndPoint)[1];
			}
			else if (f1 is VDrawI5.vdArc) 
			{
				va = (VDrawI5.vdArc)f1;
				double PointX = ((double[])va.CenterPoint)[0];
				double PointY = ((double[])va.CenterPoint)[1];
				double StartA = va.StartAngle;
				double EndA = va.EndAngle;
				double dRadius = va.Radius;
				x1 = PointX+dRadius*Math.Cos(StartA);
				y1 = PointY+dRadius*Math.Sin(StartA);
				x2 = PointX+dRadius*Math.Cos(EndA);
				y2 = PointY+dRadius*Math.Sin(EndA);
			}

			if(x1>x2)
			{
				dTemp = x1;
				x1 = x2;
				x2 = dTemp;
			}
			if(y1>y2)
			{
				dTemp = y1;
				y1 = y2;
				y2 = dTemp;
			}
			// The given corners are sorted as well, so the caller may pass them in either order.
			if(da1>da2)
			{
				dTemp = da1;
				da1 = da2;
				da2 = dTemp;
			}
			if(db1>db2)
			{
				dTemp = db1;
				db1 = db2;
				db2 = dTemp;
			}

			// Same four orderings as the other overload, with da and db standing in for x3, x4 and
			// y3, y4.
			if(x1 < da2 && y1 < db2) return true;
			else if(da2 < x1 && db2 < y1) return true;
			else if(x2 < da1 && y2 < db1) return true;
			else if(da1 < x2 && db1 < y2) return true;
			else return false;
		}

		#endregion
	}
}
