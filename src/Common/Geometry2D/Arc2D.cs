using System;

namespace BELSAZO.Common.Geometry2D
{
    /// <summary>
    /// A circular arc from StartAng through the signed SweepAng (radians; positive is
    /// counter-clockwise, negative clockwise).
    /// </summary>
    public class Arc2D
    {
        public Point2D Center { get; set; }
        public double Radius { get; set; }
        public double StartAng { get; set; }
        public double SweepAng { get; set; }

        public Arc2D()
        {
        }

        public Arc2D(Point2D center, double radius, double startAng, double sweepAng)
        {
            Center = center;
            Radius = radius;
            StartAng = startAng;
            SweepAng = sweepAng;
        }

        /// <summary>
        /// The arc from p1 through pMid to p3. Collinear points give a zero arc at p1.
        /// </summary>
        public Arc2D(Point2D p1, Point2D pMid, Point2D p3)
        {
            Point2D ptCenter = p1;
            if (!GeometryEngine2D.CenterOfCircle(p1, pMid, p3, ref ptCenter))
            {
                Center = p1;
                return;
            }
            Center = ptCenter;
            Radius = GeometryEngine2D.Dist2P(ptCenter, p1);
            StartAng = (p1 - ptCenter).GetRad2PI;
            double dSweep = GeometryEngine2D.NormalizeAngle((p3 - ptCenter).GetRad2PI - StartAng);
            double dMid = GeometryEngine2D.NormalizeAngle((pMid - ptCenter).GetRad2PI - StartAng);
            SweepAng = dMid < dSweep ? dSweep : dSweep - 2 * Math.PI;
        }

        /// <summary>
        /// The arc about center from start to end, counter-clockwise when anticlock, otherwise
        /// clockwise (a negative sweep). The radius is the distance to start.
        /// </summary>
        public Arc2D(Point2D start, Point2D end, Point2D center, bool anticlock)
        {
            Center = center;
            Radius = GeometryEngine2D.Dist2P(center, start);
            StartAng = (start - center).GetRad2PI;
            double dEndAng = (end - center).GetRad2PI;
            SweepAng = anticlock ? GeometryEngine2D.NormalizeAngle(dEndAng - StartAng)
                : -GeometryEngine2D.NormalizeAngle(StartAng - dEndAng);
        }

        public Point2D SttPoint
        {
            get { return Center + Vector2D.GetVector(StartAng) * Radius; }
        }

        public Point2D EndPoint
        {
            get { return Center + Vector2D.GetVector(StartAng + SweepAng) * Radius; }
        }

        /// <summary>
        /// The signed arc height (sagitta), as Polyline2D stores bulges: positive for a
        /// counter-clockwise arc.
        /// </summary>
        public double Bulge
        {
            get { return Radius * (1 - Math.Cos(SweepAng / 2)) * Math.Sign(SweepAng); }
        }

        public double Length
        {
            get { return Radius * Math.Abs(SweepAng); }
        }
    }
}
