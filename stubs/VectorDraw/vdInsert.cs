// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A reference to a block placed at InsertionPoint: the block's figures are scaled by
    /// Xscale and Yscale about the block origin, turned by Rotation (radians) and moved there.
    /// The insert holds its own copies of the block's attributes with their values.
    /// </summary>
    public class vdInsert : vdFigure
    {
        private double[] insertion = new double[3];
        private List<vdAttrib> attributes;
        private List<string> loadedValues;

        public vdInsert()
        {
            Xscale = 1;
            Yscale = 1;
        }

        public override string Type
        {
            get { return "VDINSERT"; }
        }

        public string BlockName { get; set; }

        public object InsertionPoint
        {
            get { return Geometry.Copy(insertion); }
            set { insertion = Geometry.Point(value) ?? insertion; }
        }

        public double Rotation { get; set; }

        public double Xscale { get; set; }

        public double Yscale { get; set; }

        private vdBlock Block
        {
            get { return Document == null || BlockName == null ? null : Document.Blocks.FindName(BlockName); }
        }

        /// <summary>
        /// The attributes, copied from the block the first time they are needed.
        /// </summary>
        private List<vdAttrib> Attributes()
        {
            if (attributes == null && Block != null)
            {
                attributes = new List<vdAttrib>();
                foreach (vdFigure f in Block)
                {
                    vdAttrib definition = f as vdAttrib;
                    if (definition != null)
                    {
                        vdAttrib attribute = (vdAttrib)definition.Copy();
                        attribute.ShowsValue = true;
                        attributes.Add(attribute);
                    }
                }
                for (int i = 0; loadedValues != null && i + 1 < loadedValues.Count; i += 2)
                {
                    SetAttribValue(loadedValues[i], loadedValues[i + 1]);
                }
            }
            return attributes ?? new List<vdAttrib>();
        }

        public short GetNumOfAttributes()
        {
            return (short)Attributes().Count;
        }

        public string GetAttribTagItem(short i)
        {
            return Attributes()[i].TagString;
        }

        public void SetAttribValue(string tag, string value)
        {
            vdAttrib attribute = Attributes().Find(a => a.TagString == tag);
            if (attribute != null)
            {
                attribute.ValueString = value;
            }
        }

        private vdmatrix Placement()
        {
            double[] origin = Geometry.Point(Block.origin);
            return vdmatrix.Placement(origin, Rotation, Xscale, Yscale).Then(vdmatrix.Move(origin, insertion));
        }

        /// <summary>
        /// Copies of the block's figures and of the attributes, placed in the drawing.
        /// </summary>
        private List<vdFigure> Parts()
        {
            List<vdFigure> parts = new List<vdFigure>();
            if (Block == null)
            {
                return parts;
            }
            vdmatrix placement = Placement();
            foreach (vdFigure f in Block)
            {
                if (!(f is vdAttrib) && !f.Deleted)
                {
                    parts.Add((vdFigure)f.Copy());
                }
            }
            foreach (vdAttrib attribute in Attributes())
            {
                parts.Add((vdFigure)attribute.Copy());
            }
            foreach (vdFigure part in parts)
            {
                part.Transform(placement);
                part.Document = Document;
            }
            return parts;
        }

        /// <summary>
        /// Replaces the insert by its figures; attributes become texts of their values.
        /// </summary>
        public override object Explode(bool b)
        {
            List<vdFigure> pieces = Parts();
            for (int i = 0; i < pieces.Count; i++)
            {
                vdAttrib attribute = pieces[i] as vdAttrib;
                if (attribute != null)
                {
                    pieces[i] = attribute.ToText();
                }
            }
            CurveEdit.Replace(this, pieces);
            return pieces.ToArray();
        }

        public override object Grips
        {
            get { return Geometry.ToRows(new List<double[]> { insertion }); }
        }

        internal override double[] Box()
        {
            List<double[]> corners = new List<double[]>();
            foreach (vdFigure part in Parts())
            {
                double[] box = part.Box();
                if (box != null)
                {
                    corners.Add(Geometry.Point(box[0], box[1]));
                    corners.Add(Geometry.Point(box[2], box[3]));
                }
            }
            return Geometry.Bounds(corners) ?? new double[] { insertion[0], insertion[1], insertion[0], insertion[1] };
        }

        internal override double Distance(double x, double y)
        {
            double best = double.MaxValue;
            foreach (vdFigure part in Parts())
            {
                best = Math.Min(best, part.Distance(x, y));
            }
            return best;
        }

        /// <summary>
        /// Draws the parts: those on layer 0, and all of them while the insert is highlighted,
        /// with the insert's pen; the others with their own.
        /// </summary>
        internal override void Draw(vdRender r)
        {
            foreach (vdFigure part in Parts())
            {
                if (HighLight == VdConstHighLight.vdhlOff && part.LayerName != "0")
                {
                    r.SelectFigurePen(part);
                }
                part.Draw(r);
            }
        }

        internal override void Transform(vdmatrix m)
        {
            insertion = m.Apply(insertion);
            Rotation = m.MapAngle(Rotation);
            Xscale *= m.Factor;
            Yscale *= m.Mirrors ? -m.Factor : m.Factor;
        }

        internal override void CloneParts()
        {
            if (attributes != null)
            {
                attributes = attributes.ConvertAll(a => (vdAttrib)a.Snapshot());
            }
        }

        internal override void SaveFields(FieldList fields)
        {
            fields.Add(BlockName);
            fields.Add(insertion);
            fields.Add(Rotation);
            fields.Add(Xscale);
            fields.Add(Yscale);
            List<vdAttrib> list = Attributes();
            fields.Add(list.Count);
            foreach (vdAttrib attribute in list)
            {
                fields.Add(attribute.TagString);
                fields.Add(attribute.ValueString);
            }
        }

        internal override void LoadFields(FieldList fields)
        {
            BlockName = fields.Next();
            insertion = fields.NextPoint();
            Rotation = fields.NextDouble();
            Xscale = fields.NextDouble();
            Yscale = fields.NextDouble();
            int count = fields.NextInt();
            loadedValues = new List<string>();
            for (int i = 0; i < 2 * count; i++)
            {
                loadedValues.Add(fields.Next());
            }
        }
    }
}
