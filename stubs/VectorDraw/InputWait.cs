// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Globalization;
using AxVDrawLib5;

namespace VDrawI5
{
    /// <summary>
    /// One pending input wait of the control: what it waits for, its base point and its result.
    /// Typed text and clicks are offered to it until it is done.
    /// </summary>
    internal class InputWait
    {
        internal const string Point = "POINT";
        internal const string Line = "LINE";
        internal const string Corner = "CORNER";
        internal const string Window = "WINDOW";
        internal const string Distance = "DIST";
        internal const string Angle = "ANGLE";
        internal const string Entity = "ENTITY";
        internal const string Real = "REAL";
        internal const string Integer = "INT";
        internal const string Text = "STRING";

        /// <summary>
        /// A point, or any other typed word returned as the string.
        /// </summary>
        internal const string Keyword = "KEYWORD";

        internal InputWait(string kind, double[] from)
        {
            Kind = kind;
            From = from;
            NeedInput = true;
        }

        internal string Kind { get; private set; }

        /// <summary>
        /// The base point of the rubber band, or null.
        /// </summary>
        internal double[] From { get; private set; }

        internal object Result { get; private set; }

        /// <summary>
        /// The picked point of an entity wait.
        /// </summary>
        internal double[] PickPoint { get; private set; }

        internal bool Done { get; private set; }

        internal bool Cancelled { get; private set; }

        /// <summary>
        /// True when the host should be asked for the next line.
        /// </summary>
        internal bool NeedInput { get; set; }

        internal void Cancel()
        {
            Done = true;
            Cancelled = true;
        }

        private bool IsPointKind
        {
            get { return Kind == Point || Kind == Line || Kind == Corner || Kind == Window || Kind == Keyword; }
        }

        /// <summary>
        /// Takes a typed line: "" cancels, text that does not fit the wait is ignored.
        /// </summary>
        internal void Offer(string text, AxVDraw owner)
        {
            text = (text ?? "").Trim();
            double number;
            bool isNumber = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            double[] point = ParsePoint(text, owner.LastPoint);
            if (text.Length == 0)
            {
                Cancel();
            }
            else if (Kind == Text)
            {
                Finish(text);
            }
            else if (Kind == Real && isNumber)
            {
                Finish(number);
            }
            else if (Kind == Integer && Math.Abs(number - Math.Round(number)) < 1e-9 && isNumber)
            {
                Finish((int)Math.Round(number));
            }
            else if (Kind == Distance && isNumber)
            {
                Finish(number);
            }
            else if (Kind == Angle && isNumber)
            {
                Finish(Geometry.Normalize(number * Math.PI / 180));
            }
            else if (Kind == Line && isNumber && From != null)
            {
                double[] cursor = owner.OrthoPoint(From, owner.CursorPoint);
                double direction = Math.Atan2(cursor[1] - From[1], cursor[0] - From[0]);
                Click(new double[] { From[0] + number * Math.Cos(direction), From[1] + number * Math.Sin(direction), From[2] }, owner);
            }
            else if (point != null)
            {
                Click(point, owner);
            }
            else if (Kind == Keyword)
            {
                Finish(text);
            }
            if (!Done)
            {
                NeedInput = true;
            }
        }

        /// <summary>
        /// Takes a point given by a click or typed: the point itself for point waits, the distance
        /// or angle from the base point, or the entity under it.
        /// </summary>
        internal void Click(double[] p, AxVDraw owner)
        {
            if (IsPointKind)
            {
                owner.LastPoint = p;
                owner.CursorPoint = p;
                Finish(p);
            }
            else if (Kind == Distance || Kind == Angle)
            {
                double[] from = From ?? owner.LastPoint;
                Finish(Kind == Distance ? vdUtility.Distance(from, p) : Geometry.Normalize(Math.Atan2(p[1] - from[1], p[0] - from[0])));
            }
            else if (Kind == Entity)
            {
                vdFigure fig = owner.PickAt(p[0], p[1]);
                if (fig != null)
                {
                    PickPoint = p;
                    Finish(fig);
                }
            }
        }

        private void Finish(object result)
        {
            Result = result;
            Done = true;
        }

        /// <summary>
        /// Reads "x,y[,z]", "@dx,dy[,dz]" or "@d&lt;angle" (degrees) against the last point, or null.
        /// </summary>
        private static double[] ParsePoint(string text, double[] last)
        {
            bool relative = text.StartsWith("@");
            string[] parts = text.TrimStart('@').Split(relative && text.Contains("<") ? '<' : ',');
            double[] values = new double[3];
            if (parts.Length < 2 || parts.Length > 3)
            {
                return null;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    return null;
                }
            }
            if (!relative)
            {
                return values;
            }
            if (text.Contains("<"))
            {
                if (parts.Length != 2)
                {
                    return null;
                }
                double angle = values[1] * Math.PI / 180;
                return new double[] { last[0] + values[0] * Math.Cos(angle), last[1] + values[0] * Math.Sin(angle), last[2] };
            }
            return new double[] { last[0] + values[0], last[1] + values[1], last[2] + values[2] };
        }
    }
}
