// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using AxVDrawLib5;

namespace VDrawI5
{
    /// <summary>
    /// The control's own interactive commands. "USER" in an argument means the value is asked
    /// for: each wait is preceded by its English prompt through AxVDraw.Prompt. The commands
    /// return true when they changed the drawing.
    /// </summary>
    public class vdCommandAction
    {
        private const string PreviousSet = "VDRAW_PREVIOUS_SELSET";

        private static readonly string[] PolyLinePrompts =
        {
            "Specify Start Point:", "Specify Next Point or [Arc,Close,Undo]:",
            "Specify Second Point of Arc or [Angle,CEnter,Close,Line,Radius,Second pt,Undo]:", "Specify End Point of Arc:",
            "Specify center point of arc:", "Specify endpoint of arc or [Angle]:", "Segment Angle  (+=ccw, -=cw):",
            "Specify radius of arc:", "Specify End Point of Arc:", "Specify Included Angle of Arc:", "Specify End Point of Arc or [CEnter,Radius]:"
        };

        private static readonly string[] PolyLine2Prompts =
        {
            "PolyLine start point:", "Next Point or [Arc/CLose/Undo]:",
            "Specify Second point of arc or[Center,Radius,Line,CLose,Tangetial,Undo]:", "Specify End point of arc:",
            "Specify Center point of arc:", "Specify End point of arc or[Angle]:", "Segment Angle  (+=ccw, -=cw):",
            "Specify radius of arc:", "Specify End point of arc:"
        };

        private AxVDraw owner;
        /// <summary>
        /// One clipboard for the program, as the system clipboard is.
        /// </summary>
        private static List<vdFigure> clipboard = new List<vdFigure>();
        private double filletRadius;

        internal vdCommandAction(AxVDraw owner)
        {
            this.owner = owner;
        }

        private vdDocument Document
        {
            get { return owner.ActiveDocument; }
        }

        private static bool IsUser(object value)
        {
            return value is string && string.Equals((string)value, "USER", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The live figures of a selection set, or the one figure passed.
        /// </summary>
        private static List<vdFigure> Figures(object selectionOrFigure)
        {
            List<vdFigure> figures = new List<vdFigure>();
            if (selectionOrFigure is vdFigure)
            {
                figures.Add((vdFigure)selectionOrFigure);
            }
            else if (selectionOrFigure is IEnumerable)
            {
                foreach (vdFigure f in (IEnumerable)selectionOrFigure)
                {
                    if (!f.Deleted)
                    {
                        figures.Add(f);
                    }
                }
            }
            return figures;
        }

        private double[] AskPoint(string prompt)
        {
            owner.Prompt(prompt);
            return Geometry.Point(owner.Utility.GetPoint());
        }

        private double[] AskLine(string prompt, double[] from)
        {
            owner.Prompt(prompt);
            return Geometry.Point(owner.Utility.GetLine(from));
        }

        /// <summary>
        /// The point passed, or the one asked for with the prompt when the argument is "USER".
        /// </summary>
        private double[] PointArgument(object value, string prompt, double[] from)
        {
            if (!IsUser(value))
            {
                return Geometry.Point(value);
            }
            return from == null ? AskPoint(prompt) : AskLine(prompt, from);
        }

        private object AskValue(string prompt, Func<object> wait)
        {
            owner.Prompt(prompt);
            return wait();
        }

        private vdFigure AskEntity(string prompt, ref double[] pick)
        {
            owner.Prompt(prompt);
            object point = null;
            vdFigure fig = owner.Utility.GetEntity(ref point);
            pick = Geometry.Point(point);
            return fig;
        }

        public bool CmdMove(object s, object a, object b)
        {
            return MoveOrCopy(s, a, b, false);
        }

        public bool CmdCopy(object s, object a, object b)
        {
            return MoveOrCopy(s, a, b, true);
        }

        /// <summary>
        /// Moves the figures from the base point to the target; a copy with an asked target
        /// keeps asking for more targets until Enter.
        /// </summary>
        private bool MoveOrCopy(object s, object a, object b, bool copy)
        {
            List<vdFigure> figures = Figures(s);
            double[] from = figures.Count == 0 ? null : PointArgument(a, "From Point:", null);
            double[] to = from == null ? null : PointArgument(b, "To Point:", from);
            if (to == null)
            {
                return false;
            }
            while (to != null)
            {
                foreach (vdFigure f in figures)
                {
                    vdFigure target = copy ? (vdFigure)f.Copy() : f;
                    target.Move(from, to);
                    if (copy)
                    {
                        Document.Entities.AddItem(target);
                    }
                }
                owner.Invalidate();
                to = copy && IsUser(b) ? AskLine("To Point:", from) : null;
            }
            return true;
        }

        /// <summary>
        /// Turns the figures about the base point; a given angle is in radians, an asked one is
        /// typed in degrees or shown by a point.
        /// </summary>
        public bool CmdRotate(object s, object a, object b)
        {
            List<vdFigure> figures = Figures(s);
            double[] center = figures.Count == 0 ? null : PointArgument(a, "Base Point:", null);
            object angle = center == null ? null : IsUser(b) ? AskValue("Rotation:", () => owner.Utility.GetAngle(center)) : b;
            if (angle == null)
            {
                return false;
            }
            foreach (vdFigure f in figures)
            {
                f.Rotate(center, Convert.ToDouble(angle));
            }
            owner.Invalidate();
            return true;
        }

        public bool CmdScale(object s, object a, object b)
        {
            List<vdFigure> figures = Figures(s);
            double[] center = figures.Count == 0 ? null : PointArgument(a, "Base Point:", null);
            object factor = center == null ? null : IsUser(b) ? AskValue("Scale Factor:", () => owner.Utility.GetDist(center)) : b;
            if (factor == null || Convert.ToDouble(factor) <= 0)
            {
                return false;
            }
            foreach (vdFigure f in figures)
            {
                f.Scale(center, Convert.ToDouble(factor));
            }
            owner.Invalidate();
            return true;
        }

        /// <summary>
        /// Mirrors the figures in the line p1-p2; the sources stay unless the answer starts with N.
        /// </summary>
        public bool CmdMirror(object s, object a, object b, object c)
        {
            List<vdFigure> figures = Figures(s);
            double[] p1 = figures.Count == 0 ? null : PointArgument(a, "First Point Of Mirror Line:", null);
            double[] p2 = p1 == null ? null : PointArgument(b, "Second Point Of Mirror Line:", p1);
            if (p2 == null || Geometry.Distance(p1, p2) < Geometry.Epsilon)
            {
                return false;
            }
            string keep = c as string;
            if (IsUser(c))
            {
                owner.Prompt("keep Source Objects ? Yes/No");
                if (!owner.Utility.GetString(ref keep))
                {
                    return false;
                }
            }
            bool keepSource = !(keep ?? "").Trim().StartsWith("N", StringComparison.OrdinalIgnoreCase);
            vdmatrix mirror = vdmatrix.Mirror(p1, p2);
            foreach (vdFigure f in figures)
            {
                vdFigure target = keepSource ? (vdFigure)f.Copy() : f;
                target.Transform(mirror);
                if (keepSource)
                {
                    Document.Entities.AddItem(target);
                }
            }
            owner.Invalidate();
            return true;
        }

        public bool CmdErase(object s)
        {
            List<vdFigure> figures = Figures(s);
            foreach (vdFigure f in figures)
            {
                f.Erase();
            }
            return figures.Count > 0;
        }

        public bool CmdExplode(object s)
        {
            bool exploded = false;
            foreach (vdFigure f in Figures(s))
            {
                exploded |= f.Explode(false) != null;
            }
            owner.Invalidate();
            return exploded;
        }

        /// <summary>
        /// The set holds the boundaries; each picked line, arc or open polyline is lengthened at
        /// its nearer end to the next boundary, until Enter.
        /// </summary>
        public bool CmdExtend(object s, object a)
        {
            List<vdFigure> edges = Figures(s);
            bool extended = false;
            double[] pick = null;
            vdFigure f;
            while ((f = AskEntity("Select Entity to Extend:", ref pick)) != null)
            {
                extended |= CurveEdit.Extend(f, pick, edges);
            }
            return extended;
        }

        /// <summary>
        /// Trims against the edges of the set the picked curves, until Enter; or, with a figure
        /// as edge and object[] { curve, pick point }, that curve on the pick point's side.
        /// </summary>
        public bool CmdTrim(object s, object a)
        {
            List<vdFigure> edges = Figures(s);
            object[] given = a as object[];
            if (given != null)
            {
                return given.Length > 1 && given[0] is vdFigure && CurveEdit.Trim((vdFigure)given[0], Geometry.Point(given[1]), edges);
            }
            bool trimmed = false;
            double[] pick = null;
            vdFigure f;
            while ((f = AskEntity("Select vdCurve to Trim:", ref pick)) != null)
            {
                trimmed |= CurveEdit.Trim(f, pick, edges);
            }
            return trimmed;
        }

        /// <summary>
        /// Adds a copy of the curve at the distance on the side of the point.
        /// </summary>
        public bool CmdOffset(object f, object d, object side)
        {
            vdFigure fig = f as vdFigure;
            return fig != null && Convert.ToDouble(d) > 0 && CurveEdit.Offset(fig, Convert.ToDouble(d), Geometry.Point(side)) != null;
        }

        /// <summary>
        /// Asks for a curve and two points on it and removes the part between them. A pick that
        /// finds no curve gives false before any point is asked; a cancelled pick gives true,
        /// since then there is nothing to retry.
        /// </summary>
        public bool CmdBreak(object a, object b, object c)
        {
            double[] pick = IsUser(a) ? AskPoint("Select Entity:") : null;
            vdFigure fig = pick != null ? owner.PickAt(pick[0], pick[1]) : a as vdFigure;
            if (fig == null)
            {
                return pick == null;
            }
            if (fig.Segments().Count == 0)
            {
                return false;
            }
            double[] p1 = PointArgument(b, "First Point:", null);
            double[] p2 = p1 == null ? null : PointArgument(c, "Second Point:", null);
            return p2 != null && CurveEdit.Break(fig, p1, p2) != null;
        }

        /// <summary>
        /// Moves the points of the figures that lie in the window c1-c2 by the asked move: line
        /// ends, polyline vertices and dimension points; other figures move when wholly inside.
        /// </summary>
        public bool CmdStretch(object s, object a, object b, object c, object d)
        {
            List<vdFigure> figures = Figures(s);
            double[] c1 = figures.Count == 0 ? null : PointArgument(a, "First corner:", null);
            double[] c2 = c1 == null ? null : IsUser(b) ? Geometry.Point(AskValue("Other corner:", () => owner.Utility.GetCorner(c1))) : Geometry.Point(b);
            double[] from = c2 == null ? null : PointArgument(c, "Strech From Point:", null);
            double[] to = from == null ? null : PointArgument(d, "Strech To Point:", from);
            if (to == null)
            {
                return false;
            }
            double[] window = { Math.Min(c1[0], c2[0]), Math.Min(c1[1], c2[1]), Math.Max(c1[0], c2[0]), Math.Max(c1[1], c2[1]) };
            Func<double[], bool> inside = p => p != null && p[0] >= window[0] && p[0] <= window[2] && p[1] >= window[1] && p[1] <= window[3];
            Func<object, object> moved = p => inside(Geometry.Point(p)) ? vdmatrix.Move(from, to).Apply(Geometry.Point(p)) : p;
            foreach (vdFigure f in figures)
            {
                vdLine line = f as vdLine;
                vdPolyline polyline = f as vdPolyline;
                vdDimension dimension = f as vdDimension;
                double[] box = (double[])f.GetBoundingBox();
                if (line != null)
                {
                    line.StartPoint = moved(line.StartPoint);
                    line.EndPoint = moved(line.EndPoint);
                }
                else if (polyline != null)
                {
                    for (int i = 0; i < polyline.GetNumVerticies(); i++)
                    {
                        polyline.SetVertexAt(i, moved(polyline.GetVertexAt(i)));
                    }
                }
                else if (dimension != null)
                {
                    dimension.DefPoint1 = moved(dimension.DefPoint1);
                    dimension.DefPoint2 = moved(dimension.DefPoint2);
                    dimension.DefPoint3 = moved(dimension.DefPoint3);
                    dimension.DefPoint4 = moved(dimension.DefPoint4);
                    dimension.LinePosition = moved(dimension.LinePosition);
                    dimension.TextPosition = moved(dimension.TextPosition);
                }
                else if (inside(new double[] { box[0], box[1] }) && inside(new double[] { box[2], box[3] }))
                {
                    f.Move(from, to);
                }
            }
            owner.Invalidate();
            return true;
        }

        /// <summary>
        /// Makes a new block of copies of the figures; false when the name is taken.
        /// </summary>
        public bool CmdMakeBlock(object a, object b, object s)
        {
            List<vdFigure> figures = Figures(s);
            string name = a as string;
            if (IsUser(a))
            {
                owner.Prompt("Block Name:");
                if (!owner.Utility.GetString(ref name))
                {
                    return false;
                }
            }
            double[] origin = PointArgument(b, "Insertion Point:", null);
            if (origin == null || figures.Count == 0 || string.IsNullOrEmpty(name) || Document.Blocks.FindName(name) != null)
            {
                return false;
            }
            vdBlock block = Document.Blocks.Add(name, origin);
            foreach (vdFigure f in figures)
            {
                block.AddItem((vdFigure)f.Copy());
            }
            return true;
        }

        /// <summary>
        /// Inserts the block; the new insert becomes Entities.Last. A given rotation is in
        /// degrees, as the insert dialog shows it; asked scale and rotation are typed or shown by
        /// a point from the insertion point.
        /// </summary>
        public bool CmdInsert(string name, object p, object xs, object ys, object rot)
        {
            if (Document.Blocks.FindName(name) == null)
            {
                return false;
            }
            double[] at = PointArgument(p, "Insertion Point:", null);
            object x = at == null ? null : IsUser(xs) ? AskValue("Scale Factor:", () => owner.Utility.GetDist(at)) : xs;
            object y = x == null ? null : IsUser(ys) ? (IsUser(xs) ? x : AskValue("Y Scale Factor:", () => owner.Utility.GetDist(at))) : ys;
            object angle = y == null ? null : IsUser(rot) ? AskValue("Rotation Angle:", () => owner.Utility.GetAngle(at)) : Convert.ToDouble(rot) * Math.PI / 180;
            if (angle == null)
            {
                return false;
            }
            Document.Entities.InsertBlock(at, name, Convert.ToDouble(x), Convert.ToDouble(y), Convert.ToDouble(angle)).Invalidate();
            return true;
        }

        /// <summary>
        /// Picks figures into the previous-selection set: a click on a figure adds it, a click
        /// beside figures starts a window; Enter ends. True when the set is not empty.
        /// </summary>
        public bool CmdSelect(object s)
        {
            vdSelection set = Document.Selections.FindName(PreviousSet);
            double[] p;
            while ((p = AskPoint("Select entities:")) != null)
            {
                if (set.SelectAtPoint(p) == null)
                {
                    owner.Prompt("Window select:");
                    set.StartSelectAtWindow(p, false);
                }
                foreach (vdFigure f in set)
                {
                    f.HighLight = VdConstHighLight.VdhlFlicker;
                }
                owner.Invalidate();
            }
            return set.Count > 0;
        }

        /// <summary>
        /// Adds an aligned or rotated dimension from two points and the position of its line.
        /// </summary>
        public bool CmdDim(VdConstDimType t, object a, object b, object c)
        {
            double[] p1 = PointArgument(a, "First Point:", null);
            double[] p2 = p1 == null ? null : PointArgument(b, "Second Point:", p1);
            double[] position = p2 == null ? null : AskLine("Position:", p2);
            if (position == null)
            {
                return false;
            }
            vdDimension dimension = t == VdConstDimType.vdRotatedDimension
                ? Document.Entities.AddDimRotated(p1, p2, position, Convert.ToDouble(c))
                : Document.Entities.AddDimAligned(p1, p2, position);
            dimension.Invalidate();
            return true;
        }

        public bool CmdClipCopy(object s)
        {
            clipboard = Figures(s).ConvertAll(f => (vdFigure)f.Copy());
            return clipboard.Count > 0;
        }

        public bool CmdClipCut(object s)
        {
            if (!CmdClipCopy(s))
            {
                return false;
            }
            return CmdErase(s);
        }

        /// <summary>
        /// Pastes the clipboard as one insert of a new block whose base point is the middle of
        /// the clipboard's box, placed at the point; the insert becomes Entities.Last.
        /// </summary>
        public bool CmdClipPaste(object p)
        {
            double[] at = clipboard.Count == 0 ? null : PointArgument(p, "Insertion Point:", null);
            if (at == null)
            {
                return false;
            }
            List<double[]> corners = new List<double[]>();
            foreach (vdFigure f in clipboard)
            {
                double[] box = (double[])f.GetBoundingBox();
                corners.Add(Geometry.Point(box[0], box[1]));
                corners.Add(Geometry.Point(box[2], box[3]));
            }
            double[] bounds = Geometry.Bounds(corners);
            int number = 1;
            while (Document.Blocks.FindName("*CLIP" + number) != null)
            {
                number++;
            }
            vdBlock block = Document.Blocks.Add("*CLIP" + number, Geometry.Point((bounds[0] + bounds[2]) / 2, (bounds[1] + bounds[3]) / 2));
            foreach (vdFigure f in clipboard)
            {
                block.AddItem((vdFigure)f.Copy());
            }
            Document.Entities.InsertBlock(at, block.Name, 1, 1, 0).Invalidate();
            return true;
        }

        /// <summary>
        /// Ends the innermost pending input wait as cancelled.
        /// </summary>
        public void Cancel()
        {
            owner.CancelWait();
        }

        /// <summary>
        /// "BEGIN" and "END" open and close an undo group.
        /// </summary>
        public void Undo(string s)
        {
            if (string.Equals(s, "BEGIN", StringComparison.OrdinalIgnoreCase))
            {
                Document.UndoBegin();
            }
            else if (string.Equals(s, "END", StringComparison.OrdinalIgnoreCase))
            {
                Document.UndoEnd();
            }
        }

        /// <summary>
        /// "A" and "E" show all entities, "P" the previous view, "W" a window (given or asked),
        /// "S" scales the view by the factor a.
        /// </summary>
        public void Zoom(string mode, object a, object b)
        {
            switch ((mode ?? "").ToUpperInvariant())
            {
                case "A":
                case "E":
                    owner.ZoomExtents();
                    break;
                case "P":
                    owner.ZoomPrevious();
                    break;
                case "S":
                    owner.ZoomScale(Convert.ToDouble(a));
                    break;
                case "W":
                    double[] p1 = PointArgument(a, "First corner:", null);
                    double[] p2 = p1 == null ? null : IsUser(b) ? Geometry.Point(AskValue("Other corner:", () => owner.Utility.GetCorner(p1))) : Geometry.Point(b);
                    if (p2 != null)
                    {
                        owner.ZoomWindow(p1, p2);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only records the view: the stand-in draws every view from the top.
        /// </summary>
        public void View3D(string s)
        {
            owner.ViewMode = s;
            owner.Invalidate();
        }

        /// <summary>
        /// Moves the view so that the drawing follows from the base point to the second point.
        /// </summary>
        public void Pan()
        {
            double[] from = AskPoint("Base Point:");
            double[] to = from == null ? null : AskLine("To Point:", from);
            if (to != null)
            {
                owner.PanBy(to[0] - from[0], to[1] - from[1]);
            }
        }

        public void RegenAll()
        {
            owner.Refresh();
        }

        /// <summary>
        /// Runs a command of the control by name for the host: "Esc", "Undo", "Redo", "Select",
        /// "Line2", "PolyLine", "PolyLine2", "Fillet" and "aaaaa1" (block insert, the block chosen
        /// from a list). Returns the command's result; Undo and Redo tell whether a step was
        /// undone or redone.
        /// </summary>
        public bool RunCommand(string name)
        {
            switch ((name ?? "").ToLowerInvariant())
            {
                case "esc":
                    Cancel();
                    return true;
                case "undo":
                    return Document.UndoStep();
                case "redo":
                    return Document.RedoStep();
                case "select":
                    return CmdSelect("USER");
                case "line2":
                    return DrawLines();
                case "polyline":
                    return DrawPolyLine(PolyLinePrompts);
                case "polyline2":
                    return DrawPolyLine(PolyLine2Prompts);
                case "fillet":
                    return Fillet();
                case "aaaaa1":
                    List<string> names = new List<string>();
                    foreach (vdBlock block in Document.Blocks)
                    {
                        names.Add(block.Name);
                    }
                    int index = names.Count == 0 ? -1 : vdUtility.PickFromList("Insert Block", names, 0);
                    return index >= 0 && CmdInsert(names[index], "USER", "USER", "USER", "USER");
            }
            return false;
        }

        /// <summary>
        /// Lines through the picked points until Enter.
        /// </summary>
        private bool DrawLines()
        {
            double[] from = AskPoint("First point:");
            double[] to = from == null ? null : AskLine("Second point:", from);
            if (to == null)
            {
                return false;
            }
            while (to != null)
            {
                Document.Entities.AddLine(from, to).Invalidate();
                from = to;
                to = AskLine("Line next point:", from);
            }
            return true;
        }

        /// <summary>
        /// A point, or a typed word in lower case, asked with the prompt; null on Enter or cancel.
        /// </summary>
        private object AskPointOrWord(string prompt, double[] from)
        {
            owner.Prompt(prompt);
            object answer = owner.Wait(new InputWait(InputWait.Keyword, from));
            return answer is string ? ((string)answer).Trim().ToLowerInvariant() : answer;
        }

        private double? AskReal(string prompt)
        {
            owner.Prompt(prompt);
            double value = 0;
            return owner.Utility.GetReal(ref value) ? value : (double?)null;
        }

        /// <summary>
        /// True when the typed word is a short form of the option.
        /// </summary>
        private static bool Is(object word, string option)
        {
            string text = word as string;
            return !string.IsNullOrEmpty(text) && option.StartsWith(text);
        }

        /// <summary>
        /// A polyline through the picked points. "arc" switches to arcs: a point is the second
        /// point of an arc through three points; the options give the arc by its centre, radius,
        /// included angle or as tangent to the last segment. "line" switches back, "undo" drops
        /// the last vertex, "close" closes and ends, Enter ends.
        /// </summary>
        private bool DrawPolyLine(string[] prompts)
        {
            double[] first = AskPoint(prompts[0]);
            if (first == null)
            {
                return false;
            }
            List<double[]> vertices = new List<double[]> { first };
            List<double> bulges = new List<double> { 0 };
            bool arcs = false;
            bool closed = false;
            while (!closed)
            {
                double[] last = vertices[vertices.Count - 1];
                object answer = AskPointOrWord(prompts[arcs ? 2 : 1], last);
                double[] end = answer as double[];
                double bulge = 0;
                if (answer == null)
                {
                    break;
                }
                else if (Is(answer, "undo"))
                {
                    if (vertices.Count > 1)
                    {
                        vertices.RemoveAt(vertices.Count - 1);
                        bulges.RemoveAt(bulges.Count - 1);
                        bulges[bulges.Count - 1] = 0;
                    }
                    continue;
                }
                else if (Is(answer, arcs ? "line" : "arc"))
                {
                    arcs = !arcs;
                    continue;
                }
                else if (arcs && end == null)
                {
                    end = ArcEnd(prompts, answer, vertices, bulges, out bulge);
                }
                else if (arcs)
                {
                    double[] third = AskLine(prompts[3], end);
                    bulge = third == null ? 0 : ThreePointBulge(last, end, third);
                    end = third;
                }
                closed = end == null && Is(answer, "close");
                if (end != null)
                {
                    bulges[bulges.Count - 1] = bulge;
                    vertices.Add(end);
                    bulges.Add(0);
                }
            }
            if (vertices.Count < 2)
            {
                return false;
            }
            vdPolyline polyline = Document.Entities.AddPolyLine(vertices.ToArray());
            polyline.BulgeList = bulges.ToArray();
            if (closed)
            {
                polyline.flag = VdConstPlineFlag.vdPLINECLOSED;
            }
            polyline.Invalidate();
            return true;
        }

        /// <summary>
        /// The end of an arc given by an option word, with its bulge; null when cancelled or the
        /// word is not an arc option.
        /// </summary>
        private double[] ArcEnd(string[] prompts, object word, List<double[]> vertices, List<double> bulges, out double bulge)
        {
            bulge = 0;
            double[] last = vertices[vertices.Count - 1];
            double tangent = vertices.Count < 2 ? 0 : Segment.Bulged(vertices[vertices.Count - 2], last, bulges[bulges.Count - 2]).EndDirection;
            double? angle = null;
            if (Is(word, "angle") && prompts.Length > 9)
            {
                angle = AskReal(prompts[9]) * Math.PI / 180;
                word = angle == null ? null : AskPointOrWord(prompts[10], last);
                if (word is double[])
                {
                    bulge = Math.Tan(angle.Value / 4);
                    return (double[])word;
                }
            }
            if (Is(word, "center"))
            {
                double[] center = AskLine(prompts[4], last);
                if (angle == null)
                {
                    object answer = center == null ? null : AskPointOrWord(prompts[5], center);
                    angle = answer is double[] ? Geometry.Normalize(Geometry.Angle(center, (double[])answer) - Geometry.Angle(center, last))
                        : Is(answer, "angle") ? AskReal(prompts[6]) * Math.PI / 180 : null;
                }
                if (center == null || angle == null)
                {
                    return null;
                }
                bulge = Math.Tan(angle.Value / 4);
                return vdmatrix.Placement(center, angle.Value, 1, 1).Apply(last);
            }
            if (Is(word, "radius"))
            {
                object radius = AskValue(prompts[7], () => owner.Utility.GetDist(last));
                double[] end = radius == null ? null : angle == null ? AskLine(prompts[8], last)
                    : Geometry.Polar(last, tangent + angle.Value / 2, 2 * (double)radius * Math.Sin(Math.Abs(angle.Value) / 2));
                if (end == null)
                {
                    return null;
                }
                double half = Math.Min(1, Geometry.Distance(last, end) / (2 * (double)radius));
                bulge = angle == null ? Math.Tan(Math.Asin(half) / 2) : Math.Tan(angle.Value / 4);
                return end;
            }
            if (Is(word, "tangetial") || Is(word, "tangential"))
            {
                double[] end = AskLine(prompts[3], last);
                if (end != null)
                {
                    double turn = Geometry.Normalize(Geometry.Angle(last, end) - tangent + Math.PI) - Math.PI;
                    bulge = Math.Tan(turn / 2);
                }
                return end;
            }
            if (Is(word, "second pt"))
            {
                double[] second = AskLine(prompts[2], last);
                double[] end = second == null ? null : AskLine(prompts[3], second);
                bulge = end == null ? 0 : ThreePointBulge(last, second, end);
                return end;
            }
            return null;
        }

        /// <summary>
        /// The bulge of the arc from s through m to e: its included angle is twice the
        /// supplement of the angle at m. 0 when the points lie on a line.
        /// </summary>
        private static double ThreePointBulge(double[] s, double[] m, double[] e)
        {
            double turn = (m[0] - s[0]) * (e[1] - m[1]) - (m[1] - s[1]) * (e[0] - m[0]);
            if (Math.Abs(turn) < Geometry.Epsilon)
            {
                return 0;
            }
            double atMiddle = Math.Abs(Geometry.Normalize(Geometry.Angle(m, s) - Geometry.Angle(m, e) + Math.PI) - Math.PI);
            return Math.Sign(turn) * Math.Tan((Math.PI - atMiddle) / 2);
        }

        /// <summary>
        /// Joins two picked lines or arcs at their crossing nearest the picks, keeping the picked
        /// sides, and rounds the corner of two lines with an arc of the fillet radius. A number
        /// typed at the first pick sets the radius, which stays for later fillets.
        /// </summary>
        private bool Fillet()
        {
            double[] pick1 = null;
            double[] pick2 = null;
            vdFigure first = null;
            double radius;
            while (first == null)
            {
                object answer = AskPointOrWord("Select First Entity:", null);
                pick1 = answer as double[];
                if (answer == null)
                {
                    return false;
                }
                else if (pick1 != null)
                {
                    first = owner.PickAt(pick1[0], pick1[1]);
                }
                else if (double.TryParse((string)answer, NumberStyles.Float, CultureInfo.InvariantCulture, out radius) && radius >= 0)
                {
                    filletRadius = radius;
                }
            }
            vdFigure second = AskEntity("Select Second Entity:", ref pick2);
            return second != null && CurveEdit.Fillet(first, pick1, second, pick2, filletRadius);
        }
    }
}
