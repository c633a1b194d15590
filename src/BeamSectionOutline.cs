/*
 * Builds and draws the cross-section outline of a beam in a VectorDraw drawing area, and labels
 * its overall width and height. A section type number from 1 to 12 selects one of the private
 * shape builders. Each builder turns the insertion point and the shared dimension fields (b0, h0,
 * a1, a2, b1, c1, d1, cutDistance, cutLineExtendDis) into a list of point runs, adding zigzag
 * break lines from GetCutLine wherever a flange is cut short. OutLine wraps each run in a
 * Polyline2D, Draw hands each one to DrawPolyLine to add it to the active document, and DimSection
 * separately adds two aligned dimensions for b0 and h0. In every builder the insertion point is
 * the bottom of the web's left face, with y growing upward, so all parameters must be set before
 * Draw or DimSection is called.
 */
using System;
using VDrawI5;
using System.Collections;
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 梁载面轮廓描述,绘制梁载面轮廓.
    /// </summary>
    public class BeamSectionOutline
    {
        /// <summary>
        /// 插入点
        /// </summary>
        private double[] insertPoint = new double[2];

        /// <summary>
        /// Accepts a 2- or 3-element array and copies only x and y into the fixed 2-element field.
        /// A z value is therefore dropped, and later changes to the caller's array have no effect
        /// here; any other length throws. The getter returns the field itself, so writing into the
        /// returned array moves the insertion point.
        /// </summary>
        public double[] InsertPoint
        {
            get { return insertPoint; }
            set {
                if (value.Length == 2||value.Length==3)
                {
                    this.insertPoint[0] = value[0];
                    this.insertPoint[1] = value[1];

                }
                else
                {
                    throw new Exception("插入点数据格式不正确");
                }
            
            }
        }

        /// <summary>
        /// 梁载面轮廓形状类型
        /// </summary>
        private int sectionTypeIndex;
        /// <summary>
        /// Selects the shape in OutLine and the dimension routine in DimSection. Only 1 to 12 are
        /// recognised: any other value makes OutLine return null and DimSection add nothing. The
        /// value is not checked when it is set.
        /// </summary>
        public int SectionTypeIndex
        {
            get { return sectionTypeIndex; }
            set { sectionTypeIndex = value; }
        }


        /// <summary>
        ///截断线 与边框线的  截面的宽度
        /// </summary>
        private double cutDistance;

        /// <summary>
        /// Horizontal length by which a flange runs past the web's side face before it ends in a
        /// break line. With the default 100 and b0 at 300, a flange on both sides spans from x -
        /// 100 to x + 400.
        /// </summary>
        public double CutDistance
        {
            get { return cutDistance; }
            set { cutDistance = value; }
        }

        /// <summary>
        /// 截断线 与边框线的截面的高度
        /// </summary>
        private double cutLineExtendDis;

        /// <summary>
        /// Passed to GetCutLine as extendDis, so it sets both how far a break line overshoots each
        /// end of the flange edge and the size of its zigzag.
        /// </summary>
        public double CutLineExtendDis
        {
            get { return cutLineExtendDis; }
            set { cutLineExtendDis = value; }
        }

        /// <summary>
        /// 梁载面轮廓描述参数描述
        /// </summary>
        public double[] Para
        {
            // Packs the eight shape parameters into a new array in the fixed order b0, h0, a1, b1,
            // c1, d1, a2, b2. The array is rebuilt on every read, so editing it does not change
            // the section. CutDistance, CutLineExtendDis and the type are not part of it.
            get {
                double[] para = {b0,h0,
                  a1,b1,c1,d1,
                  a2,b2};
                return para;
            }
            set {
                // Needs exactly eight values in the same order the getter produces, so Para can
                // round-trip, and throws otherwise. This order differs from the argument order of
                // the parameterised constructor.
                if (value.Length==8)
                {
                    this.b0 = value[0];
                    this.h0 = value[1];
                    this.a1 = value[2];
                    this.b1 = value[3];
                    this.c1 = value[4];
                    this.d1 = value[5];
                    this.a2 = value[6];
                    this.b2 = value[7];
                }
                else
                {
                    throw new Exception("梁截面轮廓尺寸设置错误！");
                }
            }
        }      

        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_a1;
        /// <summary>
        /// In most builders, a1 is the thickness of a flange measured down from the top edge, and
        /// its break line is a1 long. In Section7 it sets the top of both side brackets instead. In
        /// Section8 it is the height of the web stub above the flange.
        /// </summary>
        public double a1
        {
            get { return inner_a1; }
            set { inner_a1 = value; }

        }

        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_a2;
        /// <summary>
        /// Read only by Section5 and Section6, where it is the drop from the top edge to the top of
        /// the side bracket.
        /// </summary>
        public double a2
        {
            get { return inner_a2; }
            set { inner_a2 = value; }

        }

        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_b0;
        /// <summary>
        /// Web width: every builder puts the web's right face at x + b0, and DimWidthAnHeight
        /// labels this value as the width.
        /// </summary>
        public double b0
        {
            get { return inner_b0; }
            set { inner_b0 = value; }

        }
        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_b1;
        /// <summary>
        /// Outward offset of a bracket, foot or ledge beyond the web face in Sections 5, 6, 7, 9,
        /// 10, 11 and 12. In Section8 it is instead the flange thickness, which is also the length
        /// of both break lines there.
        /// </summary>
        public double b1
        {
            get { return inner_b1; }
            set { inner_b1 = value; }

        }
        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_b2;
        public double b2
        {
            get { return inner_b2; }
            set { inner_b2 = value; }

        }
        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_c1;
        /// <summary>
        /// Height of the sloped part of a bracket that returns to the web face in Sections 5, 6 and
        /// 7. It is the foot height in Sections 9 and 10 and the ledge depth in Sections 11 and 12.
        /// </summary>
        public double c1
        {
            get { return inner_c1; }
            set { inner_c1 = value; }

        }
        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_d1;
        /// <summary>
        /// Height of a bracket's vertical outer face in Sections 5, 6 and 7. The bracket then
        /// slopes inward over c1, so h0 must be at least a2 (a1 in Section7) plus d1 plus c1 for
        /// the slope to end above the bottom edge.
        /// </summary>
        public double d1
        {
            get { return inner_d1; }
            set { inner_d1 = value; }

        }

        /// <summary>
        ///梁载面轮廓描述参数
        /// </summary>
        private double inner_h0;
        /// <summary>
        /// Overall section height: every builder's top edge lies at y + h0, and DimWidthAnHeight
        /// labels it as the height.
        /// </summary>
        public double h0
        {
            get { return inner_h0; }
            set { inner_h0 = value; }

        }

        /// <summary>
        ///尺寸标注设置
        /// </summary>
        public vdDimstyle dimStyle;
        /// <summary>
        /// Gap between the outline and the base points of both dimensions. By default the width is
        /// measured along y - 50 and the height along x - 50.
        /// </summary>
        public double dim_offsetDis = 50;
        /// <summary>
        /// Distance from the insertion point to the third point given to each aligned dimension. By
        /// default that point is 300 below for the width and 300 to the left for the height.
        /// </summary>
        public double dim_siteDis1 = 300;
        public double dim_siteDis2 = 200;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public BeamSectionOutline()
        {
            // Only this constructor fills in the defaults, which give a 300 by 600 type 1 section
            // with 100-unit flanges and brackets and the two cut distances.
            this.InitializeWithDefault();


        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type">梁</param>
        public BeamSectionOutline(int type,
            double a1, double a2,
            double b0, double b1, double b2,
            double c1,
            double d1, double h0)
        {
            // Sets only the type and the shape parameters. cutDistance and cutLineExtendDis stay 0
            // until set through their properties, so flanges stop at the web faces and every
            // break-line point falls on the edge it marks.
            this.sectionTypeIndex = type;
            this.a1 = a1;
            this.a2 = a2;
            this.b0 = b0;
            this.b1 = b1;
            this.b2 = b2;
            this.c1 = c1;
            this.d1 = d1;
            this.h0 = h0;
        }

        /// <summary>
        /// 初始化构造函数默认初始化数据
        /// </summary>
        private void InitializeWithDefault()
        {
            this.cutDistance = 100;
            this.cutLineExtendDis = 50;
            // Type 1 is RectBeam, so a default object draws a plain b0 by h0 rectangle; the
            // remaining values only matter once the type is changed.
            this.sectionTypeIndex = 1;
            this.a1 = 100;
            this.a2 = 100;
            this.b0 = 300;
            this.b1 = 100;
            this.b2 = 100;
            this.c1 = 100;
            this.d1 = 100;
            this.h0 = 600;
        }

        /// <summary>
        /// 根据梁截面轮廓参数绘制梁截面轮廓
        /// </summary>
        /// <param name="vdraw">相应的作图区</param>
        /// <param name="insertPt">插入点</param>
        public void Draw(AxVDraw vdraw, double[] insertPt)
        {
            // Routing through the property setter trims a 3-element point to the 2 elements
            // OutLine requires. A point of any other length throws here before anything is drawn.
            this.InsertPoint = insertPt;
            //计算轮廓
            if (this.insertPoint != null)
            {
                // Null when the type is outside 1 to 12, in which case nothing is drawn.
                Polyline2D[] outlinePolyline2Ds = this.OutLine(this.insertPoint);
                if (outlinePolyline2Ds != null)
                {
                    for (int i = 0; i < outlinePolyline2Ds.Length; i++)
                    {
                        Polyline2D pline = outlinePolyline2Ds[i];
                        vdPolyline pol = DrawPolyLine(vdraw, pline);
                        // The as operator yields null if the result is not a vdFigure array, and
                        // the invalidation loop is then skipped.
                        vdFigure[] figures = pol.Explode(false) as vdFigure[];
                        if (figures != null)
                        {
                            for (int j = 0; j < figures.Length; j++)
                            {
                                figures[j].Invalidate();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 在绘图区绘制二维多边形
        /// </summary>
        /// <param name="vdraw"></param>
        /// <param name="pline"></param>
        /// <returns></returns>
        private vdPolyline DrawPolyLine(AxVDraw vdraw, Polyline2D pline)
        {
            // Copies the Polyline2D vertices into an N×3 array with z = 0 for AddPolyLine. A
            // closed polyline gets one extra row repeating vertex 0 so the entity returns to its
            // start. RectBeam and Section7 instead close their outlines by listing pt1 again at
            // the end.
            int num=pline.VertexCount;
            if (pline.IsClosed)
            {
                num++;
            }
            double[,] pts= new double[num,3];
            Point2D pt2d;
            for (int i = 0; i < pline.VertexCount; i++)
            {
                pt2d= pline.GetPoint(i);
                pts[i, 0] = pt2d.x;
                pts[i, 1] = pt2d.y;
                pts[i, 2] = 0;
            }
            if(pline.IsClosed)
            {
                pt2d = pline.GetPoint(0);
                pts[pline.VertexCount , 0] = pt2d.x;
                pts[pline.VertexCount, 1] = pt2d.y;
                pts[pline.VertexCount, 2] = 0;
            }
            vdPolyline vpolyline = null;
            vpolyline=vdraw.ActiveDocument.Entities.AddPolyLine(pts) as vdPolyline;
            // Each bulge is read per source vertex and written at the same index. The stored value
            // is divided by half the distance to the next vertex: a bulge of 25 on a 100-unit
            // segment becomes 2 × 25 / 100 = 0.5. Segments with a bulge of 0 are left as added.
            for (int i = 0; i < pline.VertexCount ;i++ )
            {
                double bulge = pline.GetBulge(i);
                if (bulge != 0)
                {                   
                    double dis= GeometryEngine2D.Dist2P(pline.GetPoint(i), pline.GetPoint(i + 1));
                    double bulge2 = 2 *bulge/dis;
                    vpolyline.SetBulge(i, bulge2);  
                }
            }
           
            // Update runs once, after all bulges are set and before Invalidate, so the entity is
            // redrawn with its final shape.
            vpolyline.Update();
            vpolyline.Invalidate();
            return vpolyline;
        }

        /// <summary>
        /// 在绘图区标注截面
        /// </summary>
        /// <param name="vdraw"></param>
        /// <param name="insertPt"></param>
        public void DimSection(AxVDrawLib5.AxVDraw vdraw, double[] insertPt)
        {
            // Every listed type routes to the same DimWidthAnHeight call with names turned off, so
            // the labels always show the numeric b0 and h0. insertPt is used as given and is not
            // stored in InsertPoint, and it needs at least two elements.
            switch (this.sectionTypeIndex)
            {
                case 1:
                    DimSection1(vdraw, insertPt, false);
                    break;
                case 2:
                    DimSection2(vdraw, insertPt, false);
                    break;
                case 3:
                    DimSection3(vdraw, insertPt, false);
                    break;
                case 4:
                    DimSection4(vdraw, insertPt, false);
                    break;
                case 5:
                    DimSection5(vdraw, insertPt, false);
                    break;
                case 6:
                    DimSection6(vdraw, insertPt, false);
                    break;
                case 7:
                    DimSection7(vdraw, insertPt, false);
                    break;
                case 8:
                    DimSection8(vdraw, insertPt, false);
                    break;
                case 9:
                    DimSection9(vdraw, insertPt, false);
                    break;
                case 10:
                    DimSection10(vdraw, insertPt, false);
                    break;
                case 11:
                    DimSection11(vdraw, insertPt, false);
                    break;
                case 12:
                    DimSection12(vdraw, insertPt, false);
                    break;

            }
        }

        /// <summary>
        /// 得到截面轮廓线
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        public Polyline2D[] OutLine(double[] insertPt)
        {
            // Returns null unless insertPt has exactly two values and the type is 1 to 12. Callers
            // holding a 3-element point must trim it first, as Draw does through InsertPoint.
            Polyline2D[] outPoints = null;
            ArrayList pointMany = new ArrayList();
            if (insertPt != null && insertPt.Length == 2)
            {
                // Each builder returns a list of Point2D arrays. The list order is kept in the
                // result, so for flanged types the break lines and edges come out in the order the
                // builder added them.
                switch (this.sectionTypeIndex)
                {
                    case 1:
                        pointMany = this.RectBeam(insertPt);
                        break;
                    case 2:
                        pointMany = this.TTypeBeam(insertPt);
                        break;
                    case 3:
                        pointMany = this.Section3(insertPt);
                        break;
                    case 4:
                        pointMany = this.Section4(insertPt);
                        break;
                    case 5:
                        pointMany = this.Section5(insertPt);
                        break;
                    case 6:
                        pointMany = this.Section6(insertPt);
                        break;
                    case 7:
                        pointMany = this.Section7(insertPt);
                        break;
                    case 8:
                        pointMany = this.Section8(insertPt);
                        break;
                    case 9:
                        pointMany = this.Section9(insertPt);
                        break;
                    case 10:
                        pointMany = this.Section10(insertPt);
                        break;
                    case 11:
                        pointMany = this.Section11(insertPt);
                        break;
                    case 12:
                        pointMany = this.Section12(insertPt);
                        break;
                    default:
                        pointMany = null;
                        break;
                }

                if (pointMany != null)
                {
                    // Creates one Polyline2D per point array, adding vertices in array order. Only
                    // AddVertex is called here, so a run is closed only if its array ends on its
                    // first point.
                    outPoints = new Polyline2D[pointMany.Count];
                    for (int i = 0; i < pointMany.Count; i++)
                    {
                        Point2D[] point2Ds = (Point2D[])pointMany[i];
                        Polyline2D pl2d = new Polyline2D();
                        for (int j = 0; j < point2Ds.Length; j++)
                        {
                            pl2d.AddVertex(point2Ds[j]);
                        }
                        outPoints[i] = pl2d;
                    }
                }
            }

            return outPoints;
        }

        /// <summary>
        /// 长方形梁
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList RectBeam(double[] insertPt)
        {
            // Counter-clockwise rectangle starting at the insertion point. With defaults at (0,0)
            // the corners are (0,0), (300,0), (300,600) and (0,600), and pt1 is repeated to close
            // the run.
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt3 = new Point2D(pt1.x + this.b0, pt1.y + this.h0);
            Point2D pt4 = new Point2D(pt1.x, pt1.y + this.h0);
            Point2D[] outPoints = {  
                              pt1,pt2,pt3,pt4,pt1
                          };
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints);
            return pointMany;
        }

        /// <summary>
        /// T型钢
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList TTypeBeam(double[] insertPt)
        {

            // Web b0 wide with a top flange of thickness a1 running cutDistance past both faces.
            // With defaults at (0,0), the top edge runs from (400,600) to (-100,600), and the
            // flange underside lies at y 500 from x -100 to 0 and from 300 to 400. The top edge is
            // a separate run because both flange ends are open and carry their own break lines.
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0);
            Point2D pt3 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0);
            Point2D pt4 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D pt5 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1);
            Point2D pt6 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt7 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1);
            Point2D pt8 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0 - this.a1);
            // The right break line rises from the flange underside to the top, and the left one on
            // the next line falls from the top to the underside. Each is a1 long, so a1 must reach
            // GetCutLine's 0.0001 minimum for a line to be produced.
            Point2D[] cutLine1 = this.GetCutLine(pt8, pt2, this.cutLineExtendDis);
            Point2D[] cutLine2 = this.GetCutLine(pt3, pt4, this.cutLineExtendDis);
            Point2D[] outPoints1 = {
                              pt2,pt3
                          };
            Point2D[] outPoints2 = {
                              pt4,pt5,pt1,pt6,pt7,pt8
                          };
            // Runs are added in this order: right break, top edge, left break, lower outline.
            ArrayList pointMany = new ArrayList();
            pointMany.Add(cutLine1);
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine2);
            pointMany.Add(outPoints2);
            return pointMany;
        }

        /// <summary>
        /// 角钢
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList Section3(double[] insertPt)
        {
            // Web with a flange of thickness a1 on the left only, running cutDistance past the
            // left face. One open run goes from the flange underside, down the left face, across
            // the bottom, up the right face and back along the top to the left break line.
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D pt3 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1);
            Point2D pt4 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt5 = new Point2D(pt1.x + this.b0, pt1.y + this.h0);
            Point2D pt6 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0);
            Point2D[] outPoints1 = { pt2, pt3, pt1, pt4, pt5, pt6 };
            Point2D[] cutLine = this.GetCutLine(pt6, pt2, this.cutLineExtendDis);
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        /// <summary>
        /// 槽钢
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList Section4(double[] insertPt)
        {
            // Mirror of Section3 with the flange on the right. The run starts at the right end of
            // the top edge, crosses to the left face, goes down and across the bottom, then up the
            // right face to the flange underside.
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0);
            Point2D pt3 = new Point2D(pt1.x, pt1.y + this.h0);
            Point2D pt4 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt5 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1);
            Point2D pt6 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D[] outPoints1 = { pt2, pt3, pt1, pt4, pt5, pt6 };
            Point2D[] cutLine = this.GetCutLine(pt6, pt2, this.cutLineExtendDis);

            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        /// <summary>
        /// 下角钢
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList Section5(double[] insertPt)
        {
            // Right-hand flange as in Section4, plus a bracket on the left face. Starting a2 below
            // the top, the bracket steps out b1, runs down d1, then slopes back to the face over
            // c1. With defaults at (0,0) the bracket points are (0,500), (-100,500), (-100,400)
            // and (0,300).
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0);
            Point2D pt3 = new Point2D(pt1.x, pt1.y + this.h0);
            Point2D pt4 = new Point2D(pt1.x, pt1.y + this.h0 - this.a2);
            Point2D pt5 = new Point2D(pt1.x - this.b1, pt1.y + this.h0 - this.a2);
            Point2D pt6 = new Point2D(pt1.x - this.b1, pt1.y + this.h0 - this.a2 - this.d1);
            Point2D pt7 = new Point2D(pt1.x, pt1.y + this.h0 - this.a2 - this.d1 - this.c1);
            Point2D pt8 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt9 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1);
            Point2D pt10 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D[] outPoints1 = { pt2, pt3, pt4, pt5, pt6, pt7, pt1, pt8, pt9, pt10 };
            Point2D[] cutLine = this.GetCutLine(pt10, pt2, this.cutLineExtendDis);
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        /// <summary>
        /// 上角钢
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList Section6(double[] insertPt)
        {
            // Mirror of Section5, with the flange on the left and the bracket on the right face.
            // The bracket is traced bottom-up, from the sloped end at h0 - a2 - d1 - c1 to the top
            // of the step at h0 - a2.
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D pt3 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1);
            Point2D pt4 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt5 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a2 - this.d1 - this.c1);
            Point2D pt6 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y + this.h0 - this.a2 - this.d1);
            Point2D pt7 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y + this.h0 - this.a2);
            Point2D pt8 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a2);
            Point2D pt9 = new Point2D(pt1.x + this.b0, pt1.y + this.h0);
            Point2D pt10 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0);
            Point2D[] outPoints1 = { pt2, pt3, pt1, pt4, pt5, pt6, pt7, pt8, pt9, pt10 };
            Point2D[] cutLine = this.GetCutLine(pt10, pt2, this.cutLineExtendDis);
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        /// <summary>
        /// Z型钢
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList Section7(double[] insertPt)
        {
            // Closed outline with no flange and no break lines. Each face carries a bracket that
            // steps out b1 at a1 below the top, runs down d1 and slopes back over c1. Defaults at
            // (0,0) give right-bracket points (300,300), (400,400), (400,500) and (300,500),
            // mirrored at x 0 and -100 on the left.
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt3 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1 - this.d1 - this.c1);
            Point2D pt4 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y + this.h0 - this.a1 - this.d1);
            Point2D pt5 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y + this.h0 - this.a1);
            Point2D pt6 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1);
            Point2D pt7 = new Point2D(pt1.x + this.b0, pt1.y + this.h0);
            Point2D pt8 = new Point2D(pt1.x, pt1.y + this.h0);
            Point2D pt9 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1);
            Point2D pt10 = new Point2D(pt1.x - this.b1, pt1.y + this.h0 - this.a1);
            Point2D pt11 = new Point2D(pt1.x - this.b1, pt1.y + this.h0 - this.a1 - this.d1);
            Point2D pt12 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1 - this.d1 - this.c1);
            Point2D[] outPoints1 = { pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9, pt10, pt11, pt12, pt1 };
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            return pointMany;
        }

        /// <summary>
        /// Web whose top rises a1 above a flange of thickness b1 that runs cutDistance past both
        /// faces. With defaults at (0,0), the flange lies between y 400 and 500 from x -100 to 400,
        /// and the web stub spans y 500 to 600. The upper run traces the stub and flange top, the
        /// lower run the flange underside and web, and break lines join their ends.
        /// </summary>
        private ArrayList Section8(double[] insertPt)
        {
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D pt3 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1);
            Point2D pt4 = new Point2D(pt1.x + this.b0, pt1.y + this.h0);
            Point2D pt5 = new Point2D(pt1.x, pt1.y + this.h0);
            Point2D pt6 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1);
            Point2D pt7 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D pt8 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0 - this.a1 - this.b1);
            Point2D pt9 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1 - this.b1);
            Point2D pt10 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt11 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1 - this.b1);
            Point2D pt12 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0 - this.a1 - this.b1);
            // The right break rises from the flange underside to its top, and the left break falls
            // from top to underside. Runs are listed as right break, upper run, left break, lower
            // run.
            Point2D[] cutLine1 = this.GetCutLine(pt12, pt2, this.cutLineExtendDis);


            Point2D[] cutLine2 = this.GetCutLine(pt7, pt8, this.cutLineExtendDis);
            Point2D[] outPoints1 = { pt2, pt3, pt4, pt5, pt6, pt7 };
            Point2D[] outPoints2 = { pt8, pt9, pt1, pt10, pt11, pt12 };
            ArrayList pointMany = new ArrayList();
            pointMany.Add(cutLine1);
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine2);
            pointMany.Add(outPoints2);
            return pointMany;
        }

        /// <summary>
        /// Z型钢
        /// </summary>
        /// <param name="insertPt"></param>
        /// <returns></returns>
        private ArrayList Section9(double[] insertPt)
        {
            // Right-hand top flange plus a foot on the left at the bottom, b1 wide and c1 high.
            // The bottom edge runs straight from (x - b1, y) to (x + b0, y), so the insertion
            // point lies on that edge at the web's left face and is not itself a vertex of the
            // run.
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0);
            Point2D pt3 = new Point2D(pt1.x, pt1.y + this.h0);
            Point2D pt4 = new Point2D(pt1.x, pt1.y + this.c1);
            Point2D pt5 = new Point2D(pt1.x - this.b1, pt1.y + this.c1);
            Point2D pt6 = new Point2D(pt1.x - this.b1, pt1.y);
            Point2D pt7 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt8 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1);
            Point2D pt9 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D[] outPoints1 = { pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9 };
            Point2D[] cutLine = this.GetCutLine(pt9, pt2, this.cutLineExtendDis);
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        /// <summary>
        /// Mirror of Section9, with the top flange on the left and the foot on the right. The
        /// bottom edge runs from the insertion point to x + b0 + b1, and the foot's top lies at y +
        /// c1.
        /// </summary>
        private ArrayList Section10(double[] insertPt)
        {
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D pt3 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1);
            Point2D pt4 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y);
            Point2D pt5 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y + this.c1);
            Point2D pt6 = new Point2D(pt1.x + this.b0, pt1.y + this.c1);
            Point2D pt7 = new Point2D(pt1.x + this.b0, pt1.y + this.h0);
            Point2D pt8 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0);
            Point2D[] outPoints1 = { pt2, pt3, pt1, pt4, pt5, pt6, pt7, pt8 };
            Point2D[] cutLine = this.GetCutLine(pt8, pt2, this.cutLineExtendDis);
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        /// <summary>
        /// Right-hand top flange plus a ledge at the top of the left face. The top edge extends
        /// from x + b0 + cutDistance to x - b1, then drops c1 and returns to the web's left face.
        /// With defaults at (0,0) the ledge corners are (-100,600), (-100,500) and (0,500).
        /// </summary>
        private ArrayList Section11(double[] insertPt)
        {
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0);
            Point2D pt3 = new Point2D(pt1.x - this.b1, pt1.y + this.h0);
            Point2D pt4 = new Point2D(pt1.x - this.b1, pt1.y + this.h0 - this.c1);
            Point2D pt5 = new Point2D(pt1.x, pt1.y + this.h0 - this.c1);
            Point2D pt6 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt7 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.a1);
            Point2D pt8 = new Point2D(pt1.x + this.b0 + this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D[] outPoints1 = { pt2, pt3, pt4, pt5, pt1, pt6, pt7, pt8 };
            Point2D[] cutLine = this.GetCutLine(pt8, pt2, this.cutLineExtendDis);
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        /// <summary>
        /// Mirror of Section11, with the top flange on the left and a ledge b1 wide and c1 deep on
        /// the right. The top edge therefore spans from x + b0 + b1 back to x - cutDistance.
        /// </summary>
        private ArrayList Section12(double[] insertPt)
        {
            Point2D pt1 = new Point2D(insertPt[0], insertPt[1]);
            Point2D pt2 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0 - this.a1);
            Point2D pt3 = new Point2D(pt1.x, pt1.y + this.h0 - this.a1);
            Point2D pt4 = new Point2D(pt1.x + this.b0, pt1.y);
            Point2D pt5 = new Point2D(pt1.x + this.b0, pt1.y + this.h0 - this.c1);
            Point2D pt6 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y + this.h0 - this.c1);
            Point2D pt7 = new Point2D(pt1.x + this.b0 + this.b1, pt1.y + this.h0);
            Point2D pt8 = new Point2D(pt1.x - this.cutDistance, pt1.y + this.h0);
            Point2D[] outPoints1 = { pt2, pt3, pt1, pt4, pt5, pt6, pt7, pt8 };
            Point2D[] cutLine = this.GetCutLine(pt8, pt2, this.cutLineExtendDis);
            ArrayList pointMany = new ArrayList();
            pointMany.Add(outPoints1);
            pointMany.Add(cutLine);
            return pointMany;
        }

        //以下是梁截面标注
        private void DimWidthAnHeight(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            // Dimensions only the web's b0 and h0 from the insertion point, not flanges, brackets,
            // feet or ledges. With defaults at (0,0), the width is measured between (0,-50) and
            // (300,-50) with its third point at (0,-300). The height is measured between (-50,0)
            // and (-50,600) with its third point at (-300,0).
            double[] pt1 ={insertPt[0],insertPt[1]-this.dim_offsetDis};
            double[] pt2 = { insertPt[0]+this.b0, insertPt[1] - this.dim_offsetDis };
            double[] pt3 = {insertPt[0], insertPt[1] - this.dim_siteDis1};
            // The text shows the numeric value, or the parameter name when isShowDimName is true.
            // DimSection always passes false.
            string content = this.b0.ToString();
            if (isShowDimName)
            {
                content = "b0";
            }

            double[] pt11 = { insertPt[0] - this.dim_offsetDis, insertPt[1] };
            double[] pt22 = { insertPt[0] - this.dim_offsetDis, insertPt[1] + this.h0 };
            double[] pt33 = { insertPt[0] - this.dim_siteDis1, insertPt[1]};
            string content2 = this.h0.ToString();
            if (isShowDimName)
            {
                content2 = "h0";
            }

            // Each dimension is added to the active document's entities, then its text is replaced
            // and it is invalidated for redraw.
            vdDimension vdDim1 = vdraw.ActiveDocument.Entities.AddDimAligned(pt1, pt2, pt3) as vdDimension;
            vdDim1.dimText = content;
            vdDim1.Invalidate();

            vdDimension vdDim2 = vdraw.ActiveDocument.Entities.AddDimAligned(pt11, pt22, pt33) as vdDimension;
            vdDim2.dimText = content2;
            vdDim2.Invalidate();
        }


        /// <summary>
        /// Every DimSectionN method here makes this same call, so all twelve types get the same two
        /// dimensions.
        /// </summary>
        private void DimSection1(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection2(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection3(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
            
        }

        private void DimSection4(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection5(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection6(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection7(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection8(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection9(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection10(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection11(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        private void DimSection12(AxVDrawLib5.AxVDraw vdraw, double[] insertPt, bool isShowDimName)
        {
            DimWidthAnHeight(vdraw, insertPt, isShowDimName);
        }

        /// <summary>
        /// 求截断线
        /// </summary>
        /// <param name="startPoint">长直线段的起始点</param>
        /// <param name="endPoint">长直线段的终止点</param>
        /// <param name="extendDis">延伸距离</param>
        /// <returns>成功返回截断线的6个坐标点，失败返回空</returns>
        private Point2D[] GetCutLine(Point2D startPoint, Point2D endPoint, double extendDis)
        {
            // Builds a zigzag break symbol along the segment from startPoint to endPoint,
            // overshooting each end by extendDis. Segments shorter than this accuracy yield null
            // instead of points.
            double accuracy = 0.0001;
            double[] pt1 ={startPoint.x,startPoint.y};
            double[] pt2 = { endPoint.x, endPoint.y };

            if (pt1 != null && pt2 != null && pt1.Length == 2 && pt2.Length == 2)
            {
                double[] d = { pt2[0] - pt1[0], pt2[1] - pt1[1] };                             //求方向矢量方向由pt1指向pt2
                double length = Math.Sqrt((d[0] * d[0] + d[1] * d[1]));                             //求长度
                // This guard protects the division by length below; a zero-length segment would
                // otherwise produce NaN coordinates.
                if (length < accuracy)                                                              //如果长度小于精度退出
                {
                    return null;
                }
                double[] a1 = { d[0] / length, d[1] / length };                                     //求单位矢量
                double[] a2 = { -a1[1], a1[0] };                                                    //求逆时针旋转90度矢量
                double[] a3 = { a1[1], -a1[0] };                                                    //求顺时针旋转90度矢量
                double[] pt11 = { pt1[0] - a1[0] * extendDis, pt1[1] - a1[1] * extendDis };         //求截断线起始点
                double[] pt22 = { pt2[0] + a1[0] * extendDis, pt2[1] + a1[1] * extendDis };         //求截断线终止点
                // Example: start (0,0), end (0,100) and extendDis 50 give length 100 and direction
                // (0,1). The six output points are (0,-50), (0,25), (-50,37.5), (50,62.5), (0,75)
                // and (0,150). pt44 and pt66 only anchor the two peaks and are not output.
                double[] pt33 = { pt1[0] + a1[0] * (length / 2 - extendDis / 2), pt1[1] + a1[1] * (length / 2 - extendDis / 2) };          //求中间断开的点1
                double[] pt44 = { pt1[0] + a1[0] * (length / 2 - extendDis / 4), pt1[1] + a1[1] * (length / 2 - extendDis / 4) };          //求中间断开的点3

                double[] pt55 = { pt44[0] + a2[0] * extendDis, pt44[1] + a2[1] * extendDis };    //求中间断开的点2
                double[] pt66 = { pt1[0] + a1[0] * (length / 2 + extendDis / 4), pt1[1] + a1[1] * (length / 2 + extendDis / 4) };          //求中间断开的点4
                double[] pt77 = { pt66[0] + a3[0] * extendDis, pt66[1] + a3[1] * extendDis };    //求中间断开的点5
                double[] pt88 = { pt1[0] + a1[0] * (length / 2 + extendDis / 2), pt1[1] + a1[1] * (length / 2 + extendDis / 2) };         //求中间断开的点6
                // The points run from the start overshoot, through the break start, left peak,
                // right peak and break end, to the end overshoot, so one polyline draws the whole
                // zigzag. The locals a1 and a2 here are vectors that hide the shape properties of
                // the same names without changing them.
                Point2D[] outPoints={new Point2D(pt11[0],pt11[1]),
                                        new Point2D(pt33[0],pt33[1]),
                                        new Point2D(pt55[0],pt55[1]),
                                        new Point2D(pt77[0],pt77[1]),
                                        new Point2D(pt88[0],pt88[1]),
                                        new Point2D(pt22[0],pt22[1]),
                                    };
                return outPoints;
            }

            return null;
        }
    
    }
}
