/*
 * Finds collinear lines that overlap and merges each such group into one line spanning the group.
 * Create splits a selection into sets lying on a common line. It orients and orders each set along
 * its first line's direction, then chains the lines with Add, which accepts only lines that
 * overlap a member. ClearSuperpose extends the first line to the extent GetEndPoints computes and
 * removes the other lines from the document. One static tolerance serves both as a distance and as
 * the threshold for the ^ product.
 */
using System;
using System.Collections;
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;


namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// ÖØµþµÄÖ±ÏßÉ¾³ýÃüÁî
	/// </summary>
	internal class SuperposeLines{
		/// <summary>
		/// Members in insertion order; the first is the line ClearSuperpose keeps.
		/// </summary>
		private ArrayList superposeLines;
		public SuperposeLines(){
			this.superposeLines = new ArrayList();
			// The tolerance field is static, so it is shared by every group and by the static
			// tests.
		}

		/// <summary>
		/// »ñµÃ²¢¼¯Ö±Ïß¶ÔÏóÊýÁ¿
		/// </summary>
		public int Count{
			get{return this.superposeLines.Count;}
		}

		/// <summary>
		/// ÈÝ²î
		/// </summary>
		public double Tolerance{
			set{tolerance = value;}
			get{return tolerance;}
		}

		/// <summary>
		/// ¸ù¾ÝÖ±Ïß¶ÔÏó¼¯Ôö¼ÓÒ»¸ö³¤Ö±Ïß¶ÔÏó 
		/// </summary>
		public Point2D[] GetEndPoints(){
			// Returns null for an empty group; otherwise starts from the first line's endpoints
			// and widens them using each other line's endpoints, passed through Point2Line against
			// that first line.
			if (this.superposeLines.Count == 0){
				return null;
			}

			Point2D sPoint = new Point2D();
			Point2D ePoint = new Point2D();

			Line2D linesline = new Line2D();

			bool flag = false;
			for (int i = 0; i < this.superposeLines.Count; i++){
				vdLine iLine = this.superposeLines[i] as vdLine;
				if (iLine == null){
					continue;
				}

				if (!flag){
					sPoint = (Point2D)((double[])iLine.StartPoint);
					ePoint = (Point2D)((double[])iLine.EndPoint);

					linesline = new Line2D(sPoint, ePoint);
					flag = true;
				}
				else{
					Point2D iSp = GeometryEngine2D.Point2Line((Point2D)((double[])iLine.StartPoint), linesline);
					Point2D iEp = GeometryEngine2D.Point2Line((Point2D)((double[])iLine.EndPoint), linesline);

					double dist = GeometryEngine2D.Dist2P(sPoint, ePoint);
					// A point off the current segment lies beyond one of its ends: farther from
					// sPoint than the length means past ePoint, otherwise farther from ePoint
					// means past sPoint. E.g. with segment (0,0)-(4,0), point (6,0) becomes
					// ePoint, and point (-2,0), 2 from sPoint and 6 from ePoint, becomes sPoint.
					if (!GeometryEngine2D.IsOnSeg(iSp, sPoint, ePoint, tolerance)){
						if (GeometryEngine2D.Dist2P(sPoint, iSp) > dist){
							ePoint = iSp;
							dist = GeometryEngine2D.Dist2P(sPoint, ePoint);
						}
						else if (GeometryEngine2D.Dist2P(ePoint, iSp) > dist){
							sPoint = iSp;
							dist = GeometryEngine2D.Dist2P(sPoint, ePoint);
						}
					}
					if (!GeometryEngine2D.IsOnSeg(iEp, sPoint, ePoint, tolerance)){
						if (GeometryEngine2D.Dist2P(sPoint, iEp) > dist){
							ePoint = iEp;
							dist = GeometryEngine2D.Dist2P(sPoint, ePoint);
						}
						else if (GeometryEngine2D.Dist2P(ePoint, iEp) > dist){
							sPoint = iEp;
							dist = GeometryEngine2D.Dist2P(sPoint, ePoint);
						}
					}
				}
			}

			Point2D[] returnArr = new Point2D[2];
			returnArr[0] = sPoint;
			returnArr[1] = ePoint;

			return returnArr;
		}

		/// <summary>
		/// Çå³ý²¢¼¯ÖÐµÄµÚ¶þÒÔÏÂµÄÖ±Ïß¶ÔÏó
		/// </summary>
		public int ClearSuperpose(AxVDraw vdraw){
			if (this.Count <= 1){
				return 0;
			}

			Point2D[] p = this.GetEndPoints();
			// The first line is reshaped in place to the group's extent and the rest are removed
			// from the document; the return value is the number removed.
			this.Item[0].StartPoint = (double[])p[0];
			this.Item[0].EndPoint = (double[])p[1];
			this.Item[0].Update();
			for (int i = 1; i < this.Item.Length; i++){
				vdraw.ActiveDocument.Entities.RemoveItem(this.Item[i]);
			}
			return this.Count - 1;
		}

		public vdLine[] Item{
			get{
				if (this.superposeLines.Count == 0){
					return new vdLine[0];
				}

				return this.superposeLines.ToArray(typeof(vdLine)) as vdLine[];
			}
		}

		/// <summary>
		/// Ôö¼ÓÍ¬Ïßì»¯µÄÖ±Ïß
		/// </summary>
		public bool Add(vdLine lin){
			// The first line is always accepted; a later line joins only if it overlaps at least
			// one member, otherwise false tells Create to start a new group.
			if (this.superposeLines.Count == 0){
				this.superposeLines.Add(lin);
				return true;
			}

			bool bFind = false;
			for (int i = 0; i < this.superposeLines.Count; i++){
				vdLine line = this.superposeLines[i] as vdLine;
				if (line == null){
					continue;
				}
				if (BELSAZO.CAD.Command.SuperposeLines.IsSuperposeLines(lin, line)){
					bFind = true;
				}
			}
			if (bFind == false){
				return false;
			}
			this.superposeLines.Add(lin);
			return true;
		}

		/// <summary>
		/// ´´½¨²¢¼¯
		/// </summary>
		public static SuperposeLines[] Create(vdSelection lines){
			// A line matched to an earlier line is removed from the passed selection, and j is
			// decremented so the element that shifts into j is still examined.
			ArrayList returnArray = new ArrayList();
			for (int i = 0; i < lines.Count; i++){				
				vdLine vLine = lines[i] as vdLine;
				if (vLine == null){
					continue;
				}

				ArrayList list = new ArrayList();
				list.Add(vLine);

				for (int j = i + 1; j < lines.Count; j++){
					vdLine iLine = lines[j] as vdLine;
					if (iLine == null){
						continue;
					}

					// Only lin2's endpoints must lie near the infinite line through vLine, so
					// collinear lines that do not touch land in one set and are separated later by
					// Add.
					if (BELSAZO.CAD.Command.SuperposeLines.IsOnline(vLine, iLine)){
						list.Add(iLine);
						lines.RemoveItem(lines[j]);
						j--;
					}
				}

				if (list.Count >= 2){
					vdLine[] linArr = list.ToArray(typeof(vdLine)) as vdLine[];
					if (linArr != null){
						// The first line's direction orients and orders the whole set.
						Vector2D maxLenVec = new Vector2D(
							(Point2D)((double[])linArr[0].StartPoint), 
							(Point2D)((double[])linArr[0].EndPoint));
						linArr = SortVdlines(maxLenVec, linArr);

						SuperposeLines newSuperposeLin = new SuperposeLines();
						newSuperposeLin.Add(linArr[0]);
						for (int j = 1; j < linArr.Length; j++){
							bool flag = newSuperposeLin.Add(linArr[j]);
							// A line that overlaps no member closes the current group, which is
							// kept only if it has two or more lines, and starts a new group.
							if (flag == false){
								if (newSuperposeLin.Count >= 2){
									returnArray.Add(newSuperposeLin);
								}
								newSuperposeLin = new SuperposeLines();
								newSuperposeLin.Add(linArr[j]);
							}
						}
						if (newSuperposeLin.Count >= 2){
							returnArray.Add(newSuperposeLin);
						}
					}
				}
			}
			if (returnArray.Count > 0){
				return returnArray.ToArray(typeof(SuperposeLines)) as SuperposeLines[];
			}

			return new SuperposeLines[0];
		}

		/// <summary>
		/// Í¬Ïß»¯µÄÖ±ÏßÊý×éÅÅÐò 
		/// </summary>
		private static vdLine[] SortVdlines(Vector2D dir, vdLine[] lins){
			if (lins.Length <= 1){
				return lins;
			}

			for (int i = 0; i < lins.Length; i++){
				vdLine iLine = lins[i];
				if (iLine == null){
					continue;
				}

				Point2D sp = (Point2D)((double[])iLine.StartPoint);
				Point2D ep = (Point2D)((double[])iLine.EndPoint);
				Vector2D dv = new Vector2D(sp, ep);
				// A line whose * product with dir is negative is flipped by rewriting the drawing
				// entity's endpoints, so after sorting every member runs the same way.
				if (dv * dir < 0){
					Point2D p = sp;
					sp = ep;
					ep = p;

					lins[i].StartPoint = (double[])sp;
					lins[i].EndPoint = (double[])ep;

					dv = new Vector2D(sp, ep);					
				}

				for (int j = i + 1; j < lins.Length; j++){
					vdLine jLine = lins[j];
					if (jLine == null){
						continue;
					}

					Point2D jSp = (Point2D)((double[])jLine.StartPoint);
					Point2D jEp = (Point2D)((double[])jLine.EndPoint);
					Vector2D jDv = new Vector2D(jSp, jEp);
					if (jDv * dir < 0){
						Point2D p = jSp;
						jSp = jEp;
						jEp = p;

						lins[j].StartPoint = (double[])jSp;
						lins[j].EndPoint = (double[])jEp;

						jDv = new Vector2D(jSp, jEp);					
					}

					Vector2D v1 = new Vector2D(new Point2D(0, 0), sp);
					Vector2D v2 = new Vector2D(new Point2D(0, 0), jSp);

					// Lines are ordered by the * product of each start point's position vector
					// with dir, using a selection sort that swaps the smaller line into slot i.
					if (v2 * dir < v1 * dir){
						vdLine tmpLin = lins[i];
						lins[i] = lins[j];
						lins[j] = tmpLin;
						sp = jSp;
					}
				}
			}

			return lins;
		}

		/// <summary>
		/// ÊÇ·ñÍ¬Ïß 
		/// </summary>
		private static bool IsSuperposeLines(vdLine lin1, vdLine lin2){
			// A line shorter than the tolerance never counts as overlapping anything.
			if (lin1.Length < tolerance || lin2.Length < tolerance){
				return false;
			}

            Point2D sp1 = (Point2D)((double[])lin1.StartPoint);
            Point2D ep1 = (Point2D)((double[])lin1.EndPoint);
			Line2D line1 = new Line2D(sp1, ep1);

            Point2D sp2 = (Point2D)((double[])lin2.StartPoint);
            Point2D ep2 = (Point2D)((double[])lin2.EndPoint);

			// The absolute ^ product of the two direction vectors must be under tolerance before
			// the overlap test runs.
			bool flag = System.Math.Abs(((ep1 - sp1) ^ (ep2 - sp2))) < tolerance;
			if (flag == false){
				return false;
			}

			// The lines overlap when any endpoint of either lies on the other segment within
			// tolerance, which also covers one line lying wholly inside the other.
			if (GeometryEngine2D.IsOnSeg(sp2, sp1, ep1, tolerance) == false
				&& GeometryEngine2D.IsOnSeg(ep2, sp1, ep1, tolerance) == false
				&& GeometryEngine2D.IsOnSeg(sp1, sp2, ep2, tolerance) == false
				&& GeometryEngine2D.IsOnSeg(ep1, sp2, ep2, tolerance) == false){
				return false;
			}

			return true;
		}

		/// <summary>
		/// ÊÇ·ñÔÚÍ¬Ï¹ìÉÏ 
		/// </summary>
		private static bool IsOnline(vdLine lin1, vdLine lin2){
            Point2D sp1 = (Point2D)((double[])lin1.StartPoint);
            Point2D ep1 = (Point2D)((double[])lin1.EndPoint);

            Point2D sp2 = (Point2D)((double[])lin2.StartPoint);
            Point2D ep2 = (Point2D)((double[])lin2.EndPoint);

			if (GeometryEngine2D.IsOnLine(sp2, sp1, ep1, tolerance) && GeometryEngine2D.IsOnLine(ep2, sp1, ep1, tolerance)){
				return true;
			}

			return false;
		}

		/// <summary>
		/// Setting Tolerance on any instance changes the thresholds that Create and every group
		/// use.
		/// </summary>
		private static double tolerance = 0.01;
	}
}
