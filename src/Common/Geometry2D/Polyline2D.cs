using System;
using System.Collections.Generic;

namespace BELSAZO.Common.Geometry2D
{
    /// <summary>
    /// A polyline of vertices, each with the bulge of the segment that starts there. A bulge is
    /// the signed arc height (sagitta) over the segment's chord, a length: 0 is straight,
    /// positive a counter-clockwise arc; a VectorDraw bulge is 2 * height / chord.
    /// </summary>
    public class Polyline2D
    {
        private const double SameTol = 1e-6;

        private List<Point2D> m_listPoint = new List<Point2D>();
        private List<double> m_listBulge = new List<double>();
        private bool m_bClosed;

        public void AddVertex(Point2D p)
        {
            AddVertex(p, 0);
        }

        public void AddVertex(Point2D p, double bulge)
        {
            m_listPoint.Add(p);
            m_listBulge.Add(bulge);
        }

        public int VertexCount
        {
            get { return m_listPoint.Count; }
        }

        public int LastIndex
        {
            get { return m_listPoint.Count - 1; }
        }

        public bool IsClosed
        {
            get { return m_bClosed; }
        }

        /// <summary>
        /// Vertex i; i == VertexCount wraps to vertex 0.
        /// </summary>
        public Point2D GetPoint(int i)
        {
            return m_listPoint[i % m_listPoint.Count];
        }

        public void SetPoint(int i, Point2D p)
        {
            m_listPoint[i] = p;
        }

        public double GetBulge(int i)
        {
            return m_listBulge[i];
        }

        public void SetBulge(int i, double bulge)
        {
            m_listBulge[i] = bulge;
        }

        public void RemoveVertex(int i)
        {
            m_listPoint.RemoveAt(i);
            m_listBulge.RemoveAt(i);
        }

        /// <summary>
        /// The arc of segment i (vertex i to i + 1) from its bulge.
        /// </summary>
        public Arc2D GetArc(int i)
        {
            Point2D a = GetPoint(i);
            Point2D b = GetPoint(i + 1);
            double h = m_listBulge[i];
            double dHalf = GeometryEngine2D.Dist2P(a, b) / 2;
            double dRadius = (dHalf * dHalf + h * h) / (2 * Math.Abs(h));
            Vector2D vNormal = (b - a).Normalize().RotateL90;
            Point2D ptMid = new Point2D((a.x + b.x) / 2, (a.y + b.y) / 2);
            Point2D ptCenter = ptMid + vNormal * (Math.Sign(h) * dRadius - h);
            return new Arc2D(ptCenter, dRadius, (a - ptCenter).GetRad2PI, Math.Sign(h) * 4 * Math.Atan(Math.Abs(h) / dHalf));
        }

        /// <summary>
        /// 1 when p lies inside the closed outline, arcs followed; 0 outside. A point on the
        /// outline may count either way.
        /// </summary>
        public int IsInsidePolygon(Point2D p)
        {
            bool bInside = false;
            for (int i = 0; i < m_listPoint.Count; i++)
            {
                Point2D a = m_listPoint[i];
                Point2D b = GetPoint(i + 1);
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) * (b.x - a.x) / (b.y - a.y))
                {
                    bInside = !bInside;
                }
                // The region between the chord and its arc is added or cut out.
                if (m_listBulge[i] != 0 && ((b - a) ^ (p - a)) * m_listBulge[i] < 0)
                {
                    Arc2D arc = GetArc(i);
                    if (GeometryEngine2D.Dist2P(p, arc.Center) < arc.Radius)
                    {
                        bInside = !bInside;
                    }
                }
            }
            return bInside ? 1 : 0;
        }

        public void Move(Vector2D v)
        {
            for (int i = 0; i < m_listPoint.Count; i++)
            {
                m_listPoint[i] = m_listPoint[i] + v;
            }
        }

        public void SetClose()
        {
            m_bClosed = true;
        }

        /// <summary>
        /// Closes the polyline; bulge is the closing segment's VectorDraw bulge, stored as the
        /// arc height over the chord from the last vertex back to the first.
        /// </summary>
        public void Close(double bulge)
        {
            m_bClosed = true;
            m_listBulge[LastIndex] = bulge * GeometryEngine2D.Dist2P(GetPoint(LastIndex), GetPoint(0)) / 2;
        }

        public Polyline2D Clone()
        {
            Polyline2D pline = new Polyline2D();
            pline.m_listPoint.AddRange(m_listPoint);
            pline.m_listBulge.AddRange(m_listBulge);
            pline.m_bClosed = m_bClosed;
            return pline;
        }

        public Polyline2D DeepCopy()
        {
            return Clone();
        }

        /// <summary>
        /// Reverses the vertex order. Each bulge stays with its segment and keeps its sign.
        /// </summary>
        public void Reverse()
        {
            int n = m_listPoint.Count;
            if (n < 2)
            {
                return;
            }
            m_listPoint.Reverse();
            double dClosing = m_listBulge[n - 1];
            m_listBulge.RemoveAt(n - 1);
            m_listBulge.Reverse();
            m_listBulge.Add(dClosing);
        }

        /// <summary>
        /// Joins other at a shared end point: appended when it starts at this one's last
        /// vertex, prepended when it ends at this one's first, and reversed first when the
        /// matching ends are alike. False, with nothing changed, when no ends meet.
        /// </summary>
        public bool AddPLine(Polyline2D other)
        {
            Point2D ptFirst = m_listPoint[0];
            Point2D ptLast = m_listPoint[LastIndex];
            Polyline2D reversed = other.Clone();
            reversed.Reverse();
            if (ptLast.Equals(other.GetPoint(0), SameTol))
            {
                Append(other);
            }
            else if (ptFirst.Equals(other.GetPoint(other.LastIndex), SameTol))
            {
                Prepend(other);
            }
            else if (ptFirst.Equals(other.GetPoint(0), SameTol))
            {
                Prepend(reversed);
            }
            else if (ptLast.Equals(other.GetPoint(other.LastIndex), SameTol))
            {
                Append(reversed);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds pline after the last vertex, which pline starts at and whose bulge it takes.
        /// </summary>
        private void Append(Polyline2D pline)
        {
            int n = pline.VertexCount;
            m_listBulge[LastIndex] = pline.m_listBulge[0];
            m_listPoint.AddRange(pline.m_listPoint.GetRange(1, n - 1));
            m_listBulge.AddRange(pline.m_listBulge.GetRange(1, n - 1));
        }

        /// <summary>
        /// Puts pline, which ends at the first vertex, before it.
        /// </summary>
        private void Prepend(Polyline2D pline)
        {
            int n = pline.VertexCount;
            m_listPoint.InsertRange(0, pline.m_listPoint.GetRange(0, n - 1));
            m_listBulge.InsertRange(0, pline.m_listBulge.GetRange(0, n - 1));
        }
    }
}
