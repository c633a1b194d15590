// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections.Generic;

namespace VDrawI5
{
    /// <summary>
    /// A named selection set: figures in the order they were added.
    /// </summary>
    public class vdSelection : FigureList
    {
        private vdDocument document;
        private VdConstHighLight highLight;

        internal vdSelection(vdDocument doc, string name)
        {
            document = doc;
            Name = name;
        }

        internal string Name { get; private set; }

        /// <summary>
        /// Adds the entity of the document that has this handle.
        /// </summary>
        public void Add(object handle)
        {
            foreach (vdFigure fig in document.Entities)
            {
                if (Equals(fig.Handle, handle))
                {
                    AddItem(fig);
                    return;
                }
            }
        }

        public void AddItem(vdFigure f)
        {
            if (f != null && !Items.Contains(f))
            {
                Items.Add(f);
            }
        }

        public void RemoveItem(vdFigure f)
        {
            Remove(f);
        }

        public void RemoveAll()
        {
            Items.Clear();
        }

        public void Free()
        {
            Items.Clear();
        }

        public vdFigure FindName(object handle)
        {
            return Items.Find(f => Equals(f.Handle, handle));
        }

        /// <summary>
        /// Drops the members whose Type or layer the filter does not list.
        /// </summary>
        public void ApplyFilter(vdFilterObject f)
        {
            Items.RemoveAll(fig => !f.Accepts(fig));
        }

        /// <summary>
        /// Sets the highlight of every member.
        /// </summary>
        public VdConstHighLight HighLight
        {
            get { return highLight; }
            set
            {
                highLight = value;
                foreach (vdFigure fig in Items)
                {
                    fig.HighLight = value;
                }
            }
        }

        public void Invalidate()
        {
            document.Owner.Invalidate();
        }

        /// <summary>
        /// Adds the live entities: "W" those whose box lies inside the window, "C" those whose box
        /// meets it, "ALL" every one. A missing corner selects nothing.
        /// </summary>
        public void Select(string mode, object p1, object p2)
        {
            foreach (vdFigure fig in Matching(mode, p1, p2))
            {
                AddItem(fig);
            }
        }

        private List<vdFigure> Matching(string mode, object p1, object p2)
        {
            List<vdFigure> found = new List<vdFigure>();
            bool all = mode.ToUpper() == "ALL";
            double[] a = all ? null : Geometry.Point(p1);
            double[] b = all ? null : Geometry.Point(p2);
            if (!all && (a == null || b == null))
            {
                return found;
            }
            foreach (vdFigure fig in document.Entities)
            {
                if (fig.Deleted)
                {
                    continue;
                }
                if (!all)
                {
                    double[] box = (double[])fig.GetBoundingBox();
                    double minX = Math.Min(a[0], b[0]), maxX = Math.Max(a[0], b[0]);
                    double minY = Math.Min(a[1], b[1]), maxY = Math.Max(a[1], b[1]);
                    bool inside = box[0] >= minX && box[2] <= maxX && box[1] >= minY && box[3] <= maxY;
                    bool meets = box[0] <= maxX && box[2] >= minX && box[1] <= maxY && box[3] >= minY;
                    if (!(mode.ToUpper() == "C" ? meets : inside))
                    {
                        continue;
                    }
                }
                found.Add(fig);
            }
            return found;
        }

        /// <summary>
        /// Picks the entity at the point, adds it and returns it, or null.
        /// </summary>
        public vdFigure SelectAtPoint(object p)
        {
            double[] point = Geometry.Point(p);
            vdFigure fig = document.Owner.PickAt(point[0], point[1]);
            AddItem(fig);
            return fig;
        }

        /// <summary>
        /// Waits for the other corner of a window from p: dragged to the right it takes what lies
        /// inside, to the left what it meets. Those entities are added, or removed when remove is
        /// true.
        /// </summary>
        public void StartSelectAtWindow(object p, bool remove)
        {
            double[] corner = document.Owner.Wait(new InputWait(InputWait.Window, Geometry.Point(p))) as double[];
            if (corner == null)
            {
                return;
            }
            string mode = corner[0] >= Geometry.Point(p)[0] ? "W" : "C";
            foreach (vdFigure fig in Matching(mode, p, corner))
            {
                if (remove)
                {
                    Remove(fig);
                }
                else
                {
                    AddItem(fig);
                }
            }
        }

        /// <summary>
        /// Erases every member from the drawing and empties the set.
        /// </summary>
        public void ClearAll()
        {
            foreach (vdFigure fig in Items)
            {
                fig.Erase();
            }
            Items.Clear();
        }
    }
}
