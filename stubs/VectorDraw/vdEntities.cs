// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    /// <summary>
    /// The entities of a document, or the figures of a block, in the order they were added;
    /// erased ones stay with Deleted set.
    /// </summary>
    public class vdEntities : FigureList
    {
        private vdDocument document;

        internal vdEntities(vdDocument doc)
        {
            document = doc;
        }

        /// <summary>
        /// Appends an unattached figure, giving it the active settings it lacks; false when it
        /// is null or already there.
        /// </summary>
        public bool AddItem(vdFigure f)
        {
            if (f == null || Items.Contains(f))
            {
                return false;
            }
            f.Attach(document);
            Items.Add(f);
            f.Invalidate();
            return true;
        }

        public void RemoveItem(vdFigure f)
        {
            Remove(f);
            f.Invalidate();
        }

        public vdLine AddLine(object p1, object p2)
        {
            vdLine line = new vdLine();
            line.StartPoint = p1;
            line.EndPoint = p2;
            AddItem(line);
            return line;
        }

        public vdArc AddArc(object c, double r, double sa, double ea)
        {
            vdArc arc = new vdArc();
            arc.CenterPoint = c;
            arc.Radius = r;
            arc.StartAngle = sa;
            arc.EndAngle = ea;
            AddItem(arc);
            return arc;
        }

        public vdCircle AddCircle(object c, double r)
        {
            vdCircle circle = new vdCircle();
            circle.CenterPoint = c;
            circle.Radius = r;
            AddItem(circle);
            return circle;
        }

        public vdEllipse AddEllipse(object c, double a, double b)
        {
            vdEllipse ellipse = new vdEllipse();
            ellipse.CenterPoint = c;
            ellipse.MajorLength = a;
            ellipse.MinorLength = b;
            AddItem(ellipse);
            return ellipse;
        }

        /// <summary>
        /// A polyline through vertices given as double[n,3], double[n,2] or a list of points.
        /// </summary>
        public vdPolyline AddPolyLine(object v)
        {
            vdPolyline polyline = new vdPolyline();
            polyline.VertexList = v;
            AddItem(polyline);
            return polyline;
        }

        public vdText AddText(string s, object p, double h)
        {
            vdText text = new vdText();
            text.TextString = s;
            text.InsertionPoint = p;
            text.Height = h;
            AddItem(text);
            return text;
        }

        public vdAttrib AddAttrib(bool invisible, string tag, string prompt, string value, object pos, double h)
        {
            vdAttrib attribute = new vdAttrib();
            attribute.Invisible = invisible;
            attribute.TagString = tag;
            attribute.PromptString = prompt;
            attribute.ValueString = value;
            attribute.Insertion = Geometry.Point(pos);
            attribute.Height = h;
            AddItem(attribute);
            return attribute;
        }

        public vdDimension AddDimAligned(object p1, object p2, object p3)
        {
            vdDimension dimension = new vdDimension();
            dimension.DefPoint1 = p1;
            dimension.DefPoint2 = p2;
            dimension.LinePosition = p3;
            AddItem(dimension);
            return dimension;
        }

        public vdDimension AddDimRotated(object p1, object p2, object p3, double rot)
        {
            vdDimension dimension = AddDimAligned(p1, p2, p3);
            dimension.dimType = VdConstDimType.vdRotatedDimension;
            dimension.Rotation = rot;
            return dimension;
        }

        /// <summary>
        /// Adds an insert of the block; rot is in radians.
        /// </summary>
        public vdInsert InsertBlock(object p, string name, double xs, double ys, double rot)
        {
            vdInsert insert = new vdInsert();
            insert.BlockName = name;
            insert.InsertionPoint = p;
            insert.Xscale = xs;
            insert.Yscale = ys;
            insert.Rotation = rot;
            AddItem(insert);
            return insert;
        }
    }
}
