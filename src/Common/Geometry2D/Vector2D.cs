using System;

namespace BELSAZO.Common.Geometry2D
{
    /// <summary>
    /// A vector in the plane. Angles are in radians, counter-clockwise from +X.
    /// </summary>
    public class Vector2D
    {
        public double x;
        public double y;

        public Vector2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// The vector from a to b.
        /// </summary>
        public Vector2D(Point2D a, Point2D b)
        {
            x = b.x - a.x;
            y = b.y - a.y;
        }

        /// <summary>
        /// The direction angle in [0, 2π).
        /// </summary>
        public double GetRad2PI
        {
            get
            {
                double dAng = Math.Atan2(y, x);
                if (dAng < 0)
                {
                    dAng += 2 * Math.PI;
                }
                return dAng >= 2 * Math.PI ? 0 : dAng;
            }
        }

        public double AbsoluteValue
        {
            get { return Math.Sqrt(x * x + y * y); }
        }

        /// <summary>
        /// Turned 90 degrees counter-clockwise.
        /// </summary>
        public Vector2D RotateL90
        {
            get { return new Vector2D(-y, x); }
        }

        /// <summary>
        /// Turned 90 degrees clockwise.
        /// </summary>
        public Vector2D RotateR90
        {
            get { return new Vector2D(y, -x); }
        }

        /// <summary>
        /// A unit vector in the same direction; (0,0) for a zero vector.
        /// </summary>
        public Vector2D Normalize()
        {
            double dLen = AbsoluteValue;
            return dLen == 0 ? new Vector2D(0, 0) : new Vector2D(x / dLen, y / dLen);
        }

        /// <summary>
        /// v turned so that this vector's direction becomes +X: the result's GetRad2PI is the
        /// angle from this vector to v (counter-clockwise when anticlock, else clockwise), and
        /// its length is that of v.
        /// </summary>
        public Vector2D GetIncludeAng(Vector2D v, bool anticlock)
        {
            double dAng = anticlock ? v.GetRad2PI - GetRad2PI : GetRad2PI - v.GetRad2PI;
            return GetVector(dAng) * v.AbsoluteValue;
        }

        /// <summary>
        /// The unit vector at the angle rad.
        /// </summary>
        public static Vector2D GetVector(double rad)
        {
            return new Vector2D(Math.Cos(rad), Math.Sin(rad));
        }

        public static Vector2D operator *(Vector2D v, double d)
        {
            return new Vector2D(v.x * d, v.y * d);
        }

        public static Vector2D operator *(double d, Vector2D v)
        {
            return new Vector2D(v.x * d, v.y * d);
        }

        public static Vector2D operator /(Vector2D v, double d)
        {
            return new Vector2D(v.x / d, v.y / d);
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator *(Vector2D a, Vector2D b)
        {
            return a.x * b.x + a.y * b.y;
        }

        /// <summary>
        /// Cross product a.x*b.y - a.y*b.x: positive when b turns left from a.
        /// </summary>
        public static double operator ^(Vector2D a, Vector2D b)
        {
            return a.x * b.y - a.y * b.x;
        }
    }
}
