using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Process-wide state shared by the main window and the commands.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Set by the main window when the user cancels; commands reset it when they end.
        /// </summary>
        public static bool bCancel = false;
        public static bool bShiftKeyDown = false;
        /// <summary>
        /// False while a window selection runs, true for a one-point pick.
        /// </summary>
        public static bool bOnePointSelect = true;
        public static bool bVDrawJobProcessing = false;
        /// <summary>
        /// Key codes that end a line typed at the command line.
        /// </summary>
        public static int[] aiFinishInputSymbol = new int[] { (int)Keys.Enter, (int)Keys.Space };
        public static VdConstPen DynamicDrawPen = VdConstPen.vdPenDash;
        public static int nDynamicDrawColor = 3;
        /// <summary>
        /// The corners of each window pick, one pair per pick.
        /// </summary>
        public static ArrayList listFirstCorner = new ArrayList();
        public static ArrayList listSecondCorner = new ArrayList();
        /// <summary>
        /// The weight of thick lines in model size: the design commands scale it like a length,
        /// so at 1:100 it gives line weight 50 (0.50 mm).
        /// </summary>
        public static double dConstThickLineWeight = 5000;

        /// <summary>
        /// Adds a line to the drawing and returns it.
        /// </summary>
        public static vdLine AddLine(AxVDraw vdraw, Point2D ptStart, Point2D ptEnd)
        {
            return vdraw.ActiveDocument.Entities.AddLine((double[])ptStart, (double[])ptEnd);
        }

        /// <summary>
        /// The vertices of a polyline as an n x 3 VertexList.
        /// </summary>
        public static double[,] TransPLineToDouble(Polyline2D pline)
        {
            double[,] adVertex = new double[pline.VertexCount, 3];
            for (int i = 0; i < pline.VertexCount; i++)
            {
                adVertex[i, 0] = pline.GetPoint(i).x;
                adVertex[i, 1] = pline.GetPoint(i).y;
            }
            return adVertex;
        }

        /// <summary>
        /// Adds a polyline to the drawing, closed and with arc segments as the geometry polyline
        /// has them, and returns it.
        /// </summary>
        public static vdPolyline AddPolyLine(AxVDraw vdraw, Polyline2D pline)
        {
            vdPolyline polyline = RebarDraw.CreatePolyine(vdraw, pline);
            vdraw.ActiveDocument.Entities.AddItem(polyline);
            return polyline;
        }

        /// <summary>
        /// Adds a rectangular stirrup inside the corners (left-bottom, right-bottom, right-top,
        /// left-top) with a fillet of dRadius at each corner and two 135° hooks of dHoopLength
        /// at the top-right corner, and returns it.
        /// </summary>
        public static vdPolyline AddRectStirrupWithFillet(BELSAZO.DrawLib.VCadDrawTool drawTool, Point2D[] ptCorner, double dRadius, double dHoopLength)
        {
            Polyline2D plineStirrup = new Polyline2D();
            foreach (int iStt in new int[] { 2, 3, 0, 1 })
            {
                int iEnd = (iStt + 1) % 4;
                int iNext = (iStt + 2) % 4;
                Point2D ptNewStt = GeometryEngine2D.MovePointByLine(ptCorner[iStt], ptCorner[iStt], ptCorner[iEnd], dRadius);
                Point2D ptNewEnd = GeometryEngine2D.MovePointByLine(ptCorner[iEnd], ptCorner[iEnd], ptCorner[iStt], dRadius);
                Point2D ptNextStt = GeometryEngine2D.MovePointByLine(ptCorner[iEnd], ptCorner[iEnd], ptCorner[iNext], dRadius);
                if (iStt == 1)
                {
                    plineStirrup.AddVertex(ptNewStt);
                    plineStirrup.AddVertex(ptNewEnd);
                    plineStirrup.AddPLine(drawTool.GetRebarHoopPolyLine(3, dHoopLength, dRadius, 1, ptNewStt, ptNewEnd));
                }
                else
                {
                    plineStirrup.AddVertex(ptNewStt);
                    plineStirrup.AddVertex(ptNewEnd, 0.293 * dRadius);
                    plineStirrup.AddVertex(ptNextStt);
                    if (iStt == 2)
                    {
                        plineStirrup.AddPLine(drawTool.GetRebarHoopPolyLine(3, dHoopLength, dRadius, 2, ptNewEnd, ptNewStt));
                    }
                }
            }
            plineStirrup.SetBulge(1, -plineStirrup.GetBulge(1));
            plineStirrup.SetBulge(plineStirrup.VertexCount - 3, -plineStirrup.GetBulge(plineStirrup.VertexCount - 3));
            return AddPolyLine(drawTool.VirtualVdraw, plineStirrup);
        }

        /// <summary>
        /// Sizes of the common symbols in drawing units (paper mm): the radii of the large and
        /// small index circles, and the text height, which is also the level mark's arrow size.
        /// </summary>
        public static double dUsedSymbolLarge = 5;
        public static double dUsedSymbolSmall = 4;
        public static double dUsedSymbolTextHeight = 3.5;

        private static ImageList colorImageList;

        /// <summary>
        /// A 16 x 16 swatch for each colour index 0 to 255, then ByLayer (256) and the colour
        /// picker entry (257, stripes of four hues).
        /// </summary>
        public static ImageList GetColorImageList()
        {
            if (colorImageList == null)
            {
                colorImageList = new ImageList();
                colorImageList.ColorDepth = ColorDepth.Depth24Bit;
                for (int i = 0; i < 258; i++)
                {
                    Bitmap bitmap = new Bitmap(16, 16);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            vdColor color = new vdColor();
                            color.ColorIndex = (short)(i == 257 ? 10 + j * 60 : i);
                            using (Brush brush = new SolidBrush(color.SystemColor))
                            {
                                graphics.FillRectangle(brush, j * 4, 0, 4, 16);
                            }
                        }
                        graphics.DrawRectangle(Pens.Black, 0, 0, 15, 15);
                    }
                    colorImageList.Images.Add(bitmap);
                }
            }
            return colorImageList;
        }

        /// <summary>
        /// Moves the mouse by one pixel and back, so that the drawing control redraws the
        /// rubber band of the waiting command at the cursor.
        /// </summary>
        public static void Refresh_Mouse()
        {
            System.Drawing.Point ptCursor = Cursor.Position;
            Cursor.Position = new System.Drawing.Point(ptCursor.X + 1, ptCursor.Y);
            Cursor.Position = ptCursor;
        }
    }
}
