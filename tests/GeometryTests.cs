/*
 * Pins down the behaviour of the 2D geometry library: crossings between lines, segments, circles
 * and arcs; side, offset, distance and projection helpers; angles; arcs and polylines stored with
 * sagitta bulges; rounding; and sorting of point lists. Geo gives a short point factory and a
 * comparison with a 1e-6 tolerance that reports both points on failure. Crossing tests seed their
 * ref results with the Unset point, so a later equality check proves that a failed call left the
 * result untouched. Expected values come from small hand-checkable figures, such as a 3-4-5
 * triangle for two circles.
 */
using System;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using BELSAZO.Common.Types;
using Xunit;

namespace BELSAZO.Tests
{
    internal static class Geo
    {
        public static Point2D P(double x, double y)
        {
            return new Point2D(x, y);
        }

        public static void Near(Point2D expected, Point2D actual)
        {
            // Equals with a tolerance of 1e-6 absorbs rounding in computed points; the message
            // prints both points so a failure shows the difference.
            Assert.True(expected.Equals(actual, 1e-6), "expected " + expected.x + "," + expected.y + " got " + actual.x + "," + actual.y);
        }
    }

    public class CrossingTests
    {
        /// <summary>
        /// A point far from every expected result, used to detect whether a call wrote its ref
        /// argument.
        /// </summary>
        private static readonly Point2D Unset = Geo.P(-99, -99);

        [Fact]
        public void LinesCrossOrAreParallel()
        {
            Point2D p = Unset;
            // y = x meets the line from (0,4) with direction (1,-1), that is y = 4 - x, at (2,2).
            Assert.Equal(1, GeometryEngine2D.CrossLineLine(new Line2D(Geo.P(0, 0), Geo.P(2, 2)), new Line2D(Geo.P(0, 4), new Vector2D(1, -1)), ref p));
            Geo.Near(Geo.P(2, 2), p);
            p = Unset;
            // Directions (0.3,0.7) and (0.6,1.4) are parallel, so there is no crossing and p keeps
            // its Unset value.
            Assert.Equal(0, GeometryEngine2D.CrossLineLine(new Line2D(Geo.P(0, 0), Geo.P(0.3, 0.7)), new Line2D(Geo.P(1, 1), Geo.P(1.6, 2.4)), ref p));
            Assert.Equal(Unset, p);
        }

        [Fact]
        public void SegmentsCrossOnlyWithinBothEndsIncluded()
        {
            Point2D p = Unset;
            // Touching exactly at an end point (2,0) counts as a crossing.
            Assert.Equal(CrossState.Cross, GeometryEngine2D.CrossSegSeg(Geo.P(0, 0), Geo.P(2, 0), Geo.P(2, -1), Geo.P(2, 1), ref p));
            Geo.Near(Geo.P(2, 0), p);
            // Stopping at x = 1.9, short of the other segment at x = 2, gives no crossing;
            // collinear overlapping segments also give 0.
            Assert.Equal(0, GeometryEngine2D.CrossSegSeg(Geo.P(0, 0), Geo.P(1.9, 0), Geo.P(2, -1), Geo.P(2, 1), ref p));
            Assert.Equal(0, GeometryEngine2D.CrossSegSeg(Geo.P(0, 0), Geo.P(2, 0), Geo.P(1, 0), Geo.P(3, 0), ref p));
        }

        [Fact]
        public void LineMeetsSegmentOnlyBetweenItsEnds()
        {
            Point2D p = Unset;
            Line2D line = new Line2D(Geo.P(5, 0), Geo.P(5, 1));
            // The vertical line x = 5 meets y = 7 at (5,7); the shorter segment ends at x = 4 and
            // misses it.
            Assert.Equal(1, GeometryEngine2D.CrossLineSeg(line, Geo.P(0, 7), Geo.P(10, 7), ref p));
            Geo.Near(Geo.P(5, 7), p);
            Assert.Equal(0, GeometryEngine2D.CrossLineSeg(line, Geo.P(0, 7), Geo.P(4, 7), ref p));
        }

        [Fact]
        public void SegmentCircleCountsInOrderFromStart()
        {
            Point2D p1 = Unset, p2 = Unset;
            // Both crossings are returned in order from the segment start: from (10,0) going left,
            // (5,0) comes before (-5,0).
            Assert.Equal(2, GeometryEngine2D.CrossSegCircle(Geo.P(10, 0), Geo.P(-10, 0), Geo.P(0, 0), 5, ref p1, ref p2));
            Geo.Near(Geo.P(5, 0), p1);
            Geo.Near(Geo.P(-5, 0), p2);
            // A start at the circle's center gives only the one crossing on the way out.
            Assert.Equal(1, GeometryEngine2D.CrossSegCircle(Geo.P(0, 0), Geo.P(10, 0), Geo.P(0, 0), 5, ref p1, ref p2));
            Geo.Near(Geo.P(5, 0), p1);
            // Along (0.8,0.6)t the distance to (6,0) is 3.6 only at t = 4.8, a tangent, so the
            // single point is (3.84, 2.88).
            Assert.Equal(1, GeometryEngine2D.CrossSegCircle(Geo.P(0, 0), Geo.P(8, 6), Geo.P(6, 0), 3.6, ref p1, ref p2));
            Geo.Near(Geo.P(3.84, 2.88), p1);
            p1 = Unset;
            // y = 6 lies above a radius-5 circle, so nothing is found and p1 is untouched.
            Assert.Equal(0, GeometryEngine2D.CrossSegCircle(Geo.P(-10, 6), Geo.P(10, 6), Geo.P(0, 0), 5, ref p1, ref p2));
            Assert.Equal(Unset, p1);
        }

        [Fact]
        public void LineCircleUsesTheWholeLine()
        {
            Point2D p1 = Unset, p2 = Unset;
            // The line is unbounded, so both crossings count even though (-5,0) lies behind its
            // first point; they come back with -5 first.
            Assert.Equal(2, GeometryEngine2D.CrossLineCircle(new Line2D(Geo.P(0, 0), Geo.P(1, 0)), Geo.P(0, 0), 5, ref p1, ref p2));
            Geo.Near(Geo.P(-5, 0), p1);
            Geo.Near(Geo.P(5, 0), p2);
        }

        [Fact]
        public void SegmentArcKeepsOnlyPointsOnTheArcEitherSweep()
        {
            Point2D p1 = Unset, p2 = Unset;
            Arc2D ccw = new Arc2D(Geo.P(0, 0), 1, 0, Math.PI / 2);
            // A counter-clockwise quarter from 0 and a clockwise quarter from pi/2 cover the same
            // arc.
            Arc2D cw = new Arc2D(Geo.P(0, 0), 1, Math.PI / 2, -Math.PI / 2);
            foreach (Arc2D arc in new[] { ccw, cw })
            {
                // y = 0.5 meets the unit circle at x = ±sqrt(0.75); only the positive one lies on
                // the first-quadrant arc, in either sweep direction.
                Assert.Equal(1, GeometryEngine2D.CrossSegArc(Geo.P(-2, 0.5), Geo.P(2, 0.5), arc, ref p1, ref p2));
                Geo.Near(Geo.P(Math.Sqrt(0.75), 0.5), p1);
            }
            // y = -0.5 crosses the circle only below the x axis, off the arc.
            Assert.Equal(0, GeometryEngine2D.CrossSegArc(Geo.P(-2, -0.5), Geo.P(2, -0.5), ccw, ref p1, ref p2));
        }

        [Fact]
        public void CirclesCrossTouchOrMiss()
        {
            Point2D p1 = Unset, p2 = Unset;
            // Radius-5 circles 8 apart meet at x = 4, y = ±3; the upper point comes first.
            Assert.Equal(2, GeometryEngine2D.CrossCircleCircle(Geo.P(0, 0), 5, Geo.P(8, 0), 5, ref p1, ref p2));
            Geo.Near(Geo.P(4, 3), p1);
            Geo.Near(Geo.P(4, -3), p2);
            // Center distance 0.3 equals 0.1 + 0.2, so they touch from outside at (0.1,0).
            Assert.Equal(1, GeometryEngine2D.CrossCircleCircle(Geo.P(0, 0), 0.1, Geo.P(0.3, 0), 0.2, ref p1, ref p2));
            Geo.Near(Geo.P(0.1, 0), p1);
            // Center distance 2 equals 5 - 3, so the small circle touches the big one from inside
            // at (5,0).
            Assert.Equal(1, GeometryEngine2D.CrossCircleCircle(Geo.P(0, 0), 5, Geo.P(2, 0), 3, ref p1, ref p2));
            Geo.Near(Geo.P(5, 0), p1);
            // Equal circles, circles 11 apart (more than 5 + 5), and a circle nested 1 apart (less
            // than 5 - 3) all give 0.
            Assert.Equal(0, GeometryEngine2D.CrossCircleCircle(Geo.P(0, 0), 5, Geo.P(0, 0), 5, ref p1, ref p2));
            Assert.Equal(0, GeometryEngine2D.CrossCircleCircle(Geo.P(0, 0), 5, Geo.P(11, 0), 5, ref p1, ref p2));
            Assert.Equal(0, GeometryEngine2D.CrossCircleCircle(Geo.P(0, 0), 5, Geo.P(1, 0), 3, ref p1, ref p2));
        }

        [Fact]
        public void ArcCrossingsMustLieOnEveryArc()
        {
            Point2D p1 = Unset, p2 = Unset;
            Arc2D upper = new Arc2D(Geo.P(0, 0), 5, 0, Math.PI);
            // Of the two circle crossings (4,±3), only (4,3) lies on both upper half arcs.
            Assert.Equal(1, GeometryEngine2D.CrossArcArc(upper, new Arc2D(Geo.P(8, 0), 5, 0, Math.PI), ref p1, ref p2));
            Geo.Near(Geo.P(4, 3), p1);
            // The second arc runs from pi to 3pi/2 about (8,0); (4,3) sits at about 143 degrees
            // there, outside that sweep.
            Assert.Equal(0, GeometryEngine2D.CrossArcArc(upper, new Arc2D(Geo.P(8, 0), 5, Math.PI, Math.PI / 2), ref p1, ref p2));
            p1 = Unset;
            // A full circle against the upper arc keeps the same single point (4,3).
            Assert.Equal(1, GeometryEngine2D.CrossCircleArc(Geo.P(8, 0), 5, upper, ref p1, ref p2));
            Geo.Near(Geo.P(4, 3), p1);
        }

        [Fact]
        public void CenterOfCircleFailsForCollinearPoints()
        {
            Point2D c = Unset;
            // The circle through (0,0), (2,0) and (0,2) is centered at (1,1); collinear points
            // return false and leave c unset.
            Assert.True(GeometryEngine2D.CenterOfCircle(Geo.P(0, 0), Geo.P(2, 0), Geo.P(0, 2), ref c));
            Geo.Near(Geo.P(1, 1), c);
            c = Unset;
            Assert.False(GeometryEngine2D.CenterOfCircle(Geo.P(0, 0), Geo.P(1, 1), Geo.P(2, 2), ref c));
            Assert.Equal(Unset, c);
        }
    }

    public class SideAndDistanceTests
    {
        [Fact]
        public void NegativeOffsetMovesEachEndItsOwnDistanceToTheRightOfTheDirection()
        {
            Point2D a = Geo.P(0, 0), b = Geo.P(10, 0);
            // Heading along +x, a negative offset moves toward -y; each end uses its own distance,
            // 2 for a and 3 for b.
            GeometryEngine2D.LineOffset(ref a, ref b, -2, -3);
            Geo.Near(Geo.P(0, -2), a);
            Geo.Near(Geo.P(10, -3), b);
        }

        [Fact]
        public void MovePointByLineVGoesLeftAndMovePointByLineAlong()
        {
            Point2D p = Geo.P(1, 1);
            // MovePointByLineV moves sideways to the left of the direction: along +x, left is +y,
            // so (1,1) goes to (1,3); along +y, left is -x.
            Geo.Near(Geo.P(1, 3), GeometryEngine2D.MovePointByLineV(p, Geo.P(0, 0), Geo.P(5, 0), 2));
            Geo.Near(Geo.P(-1, 1), GeometryEngine2D.MovePointByLineV(p, new Line2D(Geo.P(0, 0), Geo.P(0, 5)), 2));
            // MovePointByLine moves along the direction by the given distance regardless of the
            // vector's length: (0,7) moves (1,1) by 3 to (1,4).
            Geo.Near(Geo.P(-1, 1), GeometryEngine2D.MovePointByLine(p, Geo.P(5, 0), Geo.P(0, 0), 2));
            Geo.Near(Geo.P(1, 4), GeometryEngine2D.MovePointByLine(p, new Line2D(Geo.P(0, 0), new Vector2D(0, 7)), 3));
        }

        [Fact]
        public void LeftSideMatchesCrossProductAndRotateL90()
        {
            Assert.True(GeometryEngine2D.IsLeftToLine(Geo.P(5, 1), Geo.P(0, 0), Geo.P(10, 0)));
            Assert.False(GeometryEngine2D.IsLeftToLine(Geo.P(5, -1), Geo.P(0, 0), Geo.P(10, 0)));
            // A point exactly on the line is not counted as left.
            Assert.False(GeometryEngine2D.IsLeftToLine(Geo.P(5, 0), Geo.P(0, 0), Geo.P(10, 0)));
            Vector2D x = new Vector2D(3, 0);
            // ^ is the cross product 3*2 - 0*1 = 6, * the dot product 3*1 + 0*2 = 3; RotateL90
            // turns (3,0) into (0,3).
            Assert.Equal(6, x ^ new Vector2D(1, 2), 9);
            Assert.Equal(3, x * new Vector2D(1, 2), 9);
            Geo.Near(Geo.P(0, 3), Geo.P(0, 0) + x.RotateL90);
            Geo.Near(Geo.P(0, -3), Geo.P(0, 0) + x.RotateR90);
        }

        [Fact]
        public void DistancesAreUnsignedAndSquareToTheLine()
        {
            // Both distances are perpendicular to the line through the two points: (20,5) lies
            // past the segment end, yet DistPS gives 5, not the roughly 11.18 to the end (10,0).
            Assert.Equal(5, GeometryEngine2D.DistPL(Geo.P(20, -5), new Line2D(Geo.P(0, 0), Geo.P(10, 0))), 9);
            Assert.Equal(5, GeometryEngine2D.DistPS(Geo.P(20, 5), Geo.P(0, 0), Geo.P(10, 0)), 9);
        }

        [Fact]
        public void ProjectionsFeetAndMirror()
        {
            // Projecting (0,6) onto y = x gives (3,3).
            Geo.Near(Geo.P(3, 3), GeometryEngine2D.Point2Line(Geo.P(0, 6), new Line2D(Geo.P(-1, -1), Geo.P(1, 1))));
            Point2D foot = Geo.P(0, 0);
            double t = 0;
            int pos = 0;
            // (15,5) projects past the end, so the foot is clamped to (10,0); t and pos are not
            // checked here.
            GeometryEngine2D.Point2Seg(Geo.P(15, 5), Geo.P(0, 0), Geo.P(10, 0), 0, ref foot, ref t, ref pos);
            Geo.Near(Geo.P(10, 0), foot);
            Point2D p = Geo.P(1, 4);
            // Mirroring across y = 1 takes (1,4) to (1,-2).
            GeometryEngine2D.Mirror(ref p, Geo.P(0, 1), Geo.P(10, 1));
            Geo.Near(Geo.P(1, -2), p);
        }

        [Fact]
        public void OnSegmentIncludesEndsOnLineIsInfinite()
        {
            // End points count as on the segment; 0.05 off is rejected with the default tolerance
            // but accepted with 0.1.
            Assert.True(GeometryEngine2D.IsOnSeg(Geo.P(10, 0), Geo.P(0, 0), Geo.P(10, 0)));
            Assert.False(GeometryEngine2D.IsOnSeg(Geo.P(10.1, 0), Geo.P(0, 0), Geo.P(10, 0)));
            Assert.False(GeometryEngine2D.IsOnSeg(Geo.P(5, 0.05), Geo.P(0, 0), Geo.P(10, 0)));
            Assert.True(GeometryEngine2D.IsOnSeg(Geo.P(5, 0.05), Geo.P(0, 0), Geo.P(10, 0), 0.1));
            // IsOnLine treats the line as unbounded, so (20,0) counts, while 0.2 off exceeds a 0.1
            // tolerance.
            Assert.True(GeometryEngine2D.IsOnLine(Geo.P(20, 0), Geo.P(0, 0), Geo.P(10, 0)));
            Assert.False(GeometryEngine2D.IsOnLine(Geo.P(20, 0.2), Geo.P(0, 0), Geo.P(10, 0), 0.1));
        }
    }

    public class AngleTests
    {
        [Fact]
        public void DegreeIsCounterClockwiseAboveAndBelowTheXAxisAndUnder360()
        {
            Point2D o = Geo.P(0, 0);
            // Angles are in degrees, measured counter-clockwise from +x, so below the axis they
            // continue past 180 instead of going negative.
            Assert.Equal(135, GeometryEngine2D.Degree(o, Geo.P(-1, 1)), 9);
            Assert.Equal(225, GeometryEngine2D.Degree(o, Geo.P(-1, -1)), 9);
            // A direction a hair below +x must still give a value in [0, 360), neither negative
            // nor 360.
            double d = GeometryEngine2D.Degree(o, Geo.P(1, -1e-17));
            Assert.True(d >= 0 && d < 360);
        }

        [Fact]
        public void DegreeBetweenTwoDirectionsIsCounterClockwise()
        {
            // From direction (1,0) to direction (5,5)->(5,0) = (0,-1), turning counter-clockwise
            // takes 270 degrees; from (0,-1) to (3,0) it takes 90.
            Assert.Equal(270, GeometryEngine2D.Degree(Geo.P(0, 0), Geo.P(1, 0), Geo.P(5, 5), Geo.P(5, 0)), 9);
            Assert.Equal(90, GeometryEngine2D.Degree(Geo.P(0, 0), Geo.P(0, -1), Geo.P(0, 0), Geo.P(3, 0)), 9);
            // The result carries the counter-clockwise angle from (0,1) to (2,0), 3pi/2, and the
            // length 2 of the second vector.
            Vector2D v = new Vector2D(0, 1).GetIncludeAng(new Vector2D(2, 0), true);
            Assert.Equal(3 * Math.PI / 2, v.GetRad2PI, 9);
            Assert.Equal(2, v.AbsoluteValue, 9);
        }
    }

    public class ArcAndPolylineTests
    {
        private static Polyline2D Line(params Point2D[] pts)
        {
            // Vertices added without a bulge give straight segments.
            Polyline2D pline = new Polyline2D();
            foreach (Point2D p in pts)
            {
                pline.AddVertex(p);
            }
            return pline;
        }

        [Fact]
        public void ThreePointArcRunsThroughTheMiddlePoint()
        {
            // The middle point fixes the sweep: through (0,10) it is +pi, through (0,-10) it is
            // -pi.
            Arc2D ccw = new Arc2D(Geo.P(10, 0), Geo.P(0, 10), Geo.P(-10, 0));
            Assert.Equal(Math.PI, ccw.SweepAng, 9);
            Arc2D cw = new Arc2D(Geo.P(10, 0), Geo.P(0, -10), Geo.P(-10, 0));
            Assert.Equal(-Math.PI, cw.SweepAng, 9);
            Geo.Near(Geo.P(0, 0), cw.Center);
            Geo.Near(Geo.P(10, 0), cw.SttPoint);
            Geo.Near(Geo.P(-10, 0), cw.EndPoint);
        }

        [Fact]
        public void ArcFromEndsSignsItsSweepAndBulgeIsSagitta()
        {
            // From start, end and center with a direction flag: counter-clockwise gives a quarter
            // arc; clockwise goes the long way round, -3pi/2, with length 10 * 3pi/2 = 15pi.
            Arc2D ccw = new Arc2D(Geo.P(10, 0), Geo.P(0, 10), Geo.P(0, 0), true);
            Assert.Equal(Math.PI / 2, ccw.SweepAng, 9);
            // Bulge is the signed sagitta, r(1 - cos(half sweep)), about 2.93 here; the long
            // clockwise arc gives -10(1 + cos(pi/4)), about -17.07.
            Assert.Equal(10 * (1 - Math.Cos(Math.PI / 4)), ccw.Bulge, 9);
            Arc2D cw = new Arc2D(Geo.P(10, 0), Geo.P(0, 10), Geo.P(0, 0), false);
            Assert.Equal(-3 * Math.PI / 2, cw.SweepAng, 9);
            Assert.Equal(-10 * (1 + Math.Cos(Math.PI / 4)), cw.Bulge, 9);
            Assert.Equal(15 * Math.PI, cw.Length, 9);
        }

        [Fact]
        public void PolylineArcComesFromTheSagitta()
        {
            Polyline2D pline = new Polyline2D();
            // A sagitta of 10(1 - cos(pi/4)) on chord (10,0)-(0,10) rebuilds the radius-10 quarter
            // arc around the origin; the negative one on the next chord turns clockwise around
            // (0,20).
            pline.AddVertex(Geo.P(10, 0), 10 * (1 - Math.Cos(Math.PI / 4)));
            pline.AddVertex(Geo.P(0, 10), -10 * (1 - Math.Cos(Math.PI / 4)));
            pline.AddVertex(Geo.P(-10, 20));
            Arc2D fillet = pline.GetArc(0);
            Geo.Near(Geo.P(0, 0), fillet.Center);
            Assert.Equal(10, fillet.Radius, 9);
            Assert.Equal(Math.PI / 2, fillet.SweepAng, 9);
            Geo.Near(Geo.P(0, 20), pline.GetArc(1).Center);
            Assert.Equal(-Math.PI / 2, pline.GetArc(1).SweepAng, 9);
            // GetPoint at VertexCount wraps to the first vertex.
            Geo.Near(pline.GetPoint(0), pline.GetPoint(pline.VertexCount));
        }

        [Fact]
        public void PointOnArcPositionCodes()
        {
            Arc2D arc = new Arc2D(Geo.P(0, 0), 10, 0, Math.PI / 2);
            Point2D foot = Geo.P(0, 0);
            double dist = 0;
            // pos starts at 9, so reading 0 afterwards proves the call wrote it.
            int pos = 9;
            // (20,20) lies within the 0 to pi/2 sweep, so the foot is on the arc at 45 degrees,
            // (sqrt 50, sqrt 50), and dist is sqrt(800) - 10, about 18.28.
            Assert.Equal(1, GeometryEngine2D.Point2Arc(Geo.P(20, 20), arc, 0.001, ref foot, ref dist, ref pos));
            Assert.Equal(0, pos);
            Geo.Near(Geo.P(Math.Sqrt(50), Math.Sqrt(50)), foot);
            Assert.Equal(Math.Sqrt(800) - 10, dist, 9);
            // The other codes: (5,0), inside the circle on the start ray, gives -1; (0,3), on the
            // end ray, gives 1; (0,-20), before the start angle, gives -3; (-20,1), past the end
            // angle, gives 3.
            GeometryEngine2D.Point2Arc(Geo.P(5, 0), arc, 0.001, ref foot, ref dist, ref pos);
            Assert.Equal(-1, pos);
            GeometryEngine2D.Point2Arc(Geo.P(0, 3), arc, 0.001, ref foot, ref dist, ref pos);
            Assert.Equal(1, pos);
            GeometryEngine2D.Point2Arc(Geo.P(0, -20), arc, 0.001, ref foot, ref dist, ref pos);
            Assert.Equal(-3, pos);
            GeometryEngine2D.Point2Arc(Geo.P(-20, 1), arc, 0.001, ref foot, ref dist, ref pos);
            Assert.Equal(3, pos);
        }

        [Fact]
        public void AddPLineAppendsAtTheLastVertex()
        {
            Polyline2D pline = Line(Geo.P(0, 0), Geo.P(10, 0));
            Polyline2D other = new Polyline2D();
            other.AddVertex(Geo.P(10, 0), 2);
            other.AddVertex(Geo.P(10, 10));
            // other starts at pline's last point, so it is appended with the shared vertex merged:
            // 3 vertices, and other's bulge 2 lands on the joint vertex 1.
            Assert.True(pline.AddPLine(other));
            Assert.Equal(3, pline.VertexCount);
            Geo.Near(Geo.P(10, 10), pline.GetPoint(2));
            Assert.Equal(2, pline.GetBulge(1));
        }

        [Fact]
        public void AddPLinePrependsAtTheFirstVertex()
        {
            Polyline2D pline = Line(Geo.P(0, 0), Geo.P(10, 0));
            Polyline2D other = new Polyline2D();
            other.AddVertex(Geo.P(-10, 0), 3);
            other.AddVertex(Geo.P(0, 0));
            // other ends at pline's first point, so it is put in front; its bulge 3 becomes vertex
            // 0's, and the joint keeps pline's 0.
            Assert.True(pline.AddPLine(other));
            Assert.Equal(3, pline.VertexCount);
            Geo.Near(Geo.P(-10, 0), pline.GetPoint(0));
            Assert.Equal(3, pline.GetBulge(0));
            Assert.Equal(0, pline.GetBulge(1));
        }

        [Fact]
        public void AddPLineReversesOtherWhenStartsMeetKeepingBulgeSigns()
        {
            Polyline2D pline = Line(Geo.P(0, 0), Geo.P(10, 0));
            Polyline2D hook = new Polyline2D();
            hook.AddVertex(Geo.P(0, 0), -1);
            hook.AddVertex(Geo.P(0, 2));
            hook.AddVertex(Geo.P(5, 2));
            // Both start at (0,0), so the hook is reversed and put in front:
            // (5,2),(0,2),(0,0),(10,0). The -1 arc, now on segment (0,2)-(0,0), keeps its sign.
            Assert.True(pline.AddPLine(hook));
            Assert.Equal(4, pline.VertexCount);
            Geo.Near(Geo.P(5, 2), pline.GetPoint(0));
            Assert.Equal(0, pline.GetBulge(0));
            Assert.Equal(-1, pline.GetBulge(1));
            Assert.Equal(0, pline.GetBulge(2));
        }

        [Fact]
        public void AddPLineReversesOtherWhenEndsMeet()
        {
            Polyline2D pline = Line(Geo.P(0, 0), Geo.P(10, 0));
            Polyline2D other = new Polyline2D();
            other.AddVertex(Geo.P(10, 10), 4);
            other.AddVertex(Geo.P(10, 0));
            // Both end at (10,0), so other is reversed and appended; its bulge 4 moves to the new
            // segment (10,0)-(10,10) at index 1.
            Assert.True(pline.AddPLine(other));
            Geo.Near(Geo.P(10, 10), pline.GetPoint(2));
            Assert.Equal(4, pline.GetBulge(1));
        }

        [Fact]
        public void AddPLineWithoutSharedEndChangesNothing()
        {
            Polyline2D pline = Line(Geo.P(0, 0), Geo.P(10, 0));
            // No end is shared, so it returns false and leaves pline as it was.
            Assert.False(pline.AddPLine(Line(Geo.P(20, 0), Geo.P(30, 0))));
            Assert.Equal(2, pline.VertexCount);
        }

        [Fact]
        public void ReverseKeepsEachBulgeOnItsSegment()
        {
            Polyline2D pline = new Polyline2D();
            pline.AddVertex(Geo.P(0, 0), 1);
            pline.AddVertex(Geo.P(1, 0), 2);
            pline.AddVertex(Geo.P(2, 0), 5);
            Polyline2D copy = pline.Clone();
            pline.Reverse();
            Geo.Near(Geo.P(2, 0), pline.GetPoint(0));
            // Reversed, the segment bulges swap so each stays on its segment (2 first, then 1);
            // the last vertex's bulge 5 stays last. The clone is unaffected.
            Assert.Equal(new[] { 2.0, 1.0, 5.0 }, new[] { pline.GetBulge(0), pline.GetBulge(1), pline.GetBulge(2) });
            Geo.Near(Geo.P(0, 0), copy.GetPoint(0));
        }

        [Fact]
        public void CloseStoresTheClosingBulgeAsSagitta()
        {
            Polyline2D pline = Line(Geo.P(0, 0), Geo.P(10, 0), Geo.P(10, 10));
            pline.Close(1);
            Assert.True(pline.IsClosed);
            // An input of 1 on the closing chord (10,10)-(0,0), length sqrt 200, is stored as half
            // the chord, about 7.07, the sagitta of a half circle on that chord.
            Assert.Equal(Math.Sqrt(200) / 2, pline.GetBulge(2), 9);
        }

        [Fact]
        public void InsideTestFollowsArcs()
        {
            Polyline2D square = Line(Geo.P(0, 0), Geo.P(10, 0), Geo.P(10, 10), Geo.P(0, 10));
            square.SetClose();
            // Inside is reported as 1; outside only checks for anything other than 1.
            Assert.Equal(1, square.IsInsidePolygon(Geo.P(5, 5)));
            Assert.NotEqual(1, square.IsInsidePolygon(Geo.P(15, 5)));
            Polyline2D circle = new Polyline2D();
            // Two chords of 10 with sagitta 5 each are half circles, forming a radius-5 circle at
            // the origin: (0,4) is inside, (4,4) at about 5.66 is not.
            circle.AddVertex(Geo.P(-5, 0), 5);
            circle.AddVertex(Geo.P(5, 0), 5);
            circle.SetClose();
            Assert.Equal(1, circle.IsInsidePolygon(Geo.P(0, 4)));
            Assert.NotEqual(1, circle.IsInsidePolygon(Geo.P(4, 4)));
            // -5 bows the bottom edge up into the square, so (5,2) falls outside; +5 bows it down,
            // so (5,-2) falls inside.
            square.SetBulge(0, -5);
            Assert.NotEqual(1, square.IsInsidePolygon(Geo.P(5, 2)));
            square.SetBulge(0, 5);
            Assert.Equal(1, square.IsInsidePolygon(Geo.P(5, -2)));
        }
    }

    public class RoundAndSortTests
    {
        [Fact]
        public void RoundValueKeepsNDecimalsAndRoundsHalvesAway()
        {
            // Halves round away from zero, 2.5 to 3.
            Assert.Equal(3, MathTool.RoundValue(2.5, 0));
            Assert.Equal(1.23, MathTool.RoundValue(1.23456, 2));
            // A negative count of -3 still keeps three decimals, as 3 would.
            Assert.Equal(3.142, MathTool.RoundValue(3.14159, -3));
        }

        [Fact]
        public void SortDirIsAscendingAlongTheDirection()
        {
            Point2D_List list = new Point2D_List(new[] { Geo.P(3, 0), Geo.P(1, 1), Geo.P(2, 5) });
            // Sorting by projection on (-1,0) is ascending in -x, so x comes out as 3, 2, 1.
            list.SortDir(new Vector2D(-1, 0));
            Assert.Equal(new[] { 3.0, 2.0, 1.0 }, new[] { list[0].x, list[1].x, list[2].x });
        }

        [Fact]
        public void SortObjByDirIsAscendingAndKeepsTiesInOrder()
        {
            Point2DObjList list = new Point2DObjList();
            list.AddPoint2D(Geo.P(0, 9));
            list.AddPoint2D(Geo.P(1, 2));
            list.AddPoint2D(Geo.P(5, 2));
            // A point added with a null object sorts like any other.
            list.Add(Geo.P(0, -4), null);
            // Ascending along (0,3) means ascending y; the tied points at y = 2 keep their
            // insertion order, so x = 1 stays before x = 5.
            GeometryEngine2D.SortObjByDir(ref list, new Vector2D(0, 3));
            Assert.Equal(new[] { -4.0, 2.0, 2.0, 9.0 }, new[] { list.GetPoint2D(0).y, list.GetPoint2D(1).y, list.GetPoint2D(2).y, list.GetPoint2D(3).y });
            Assert.Equal(1, list.GetPoint2D(1).x);
        }
    }
}
