/*
 * Models a rectangle built from two picked corners, with optional rotation and chamfered or
 * filleted corners, and adds it as a closed polyline to a vdEntities collection. The corners
 * arrive through the Corner1 and Corner2 setters, which can snap the second one to the stored
 * length and width. Setting Length or Width instead derives the opposite corner from the target
 * area through SetCorner2. Draw calls the public GetRect, which rotates the corners into an
 * axis-aligned local frame, builds the outline in the private GetRect, and rotates every vertex
 * back with RotatePoint and GetAngleX. The static fields are shared by every Rect instance, and
 * the measuring members and drawing need both corners set first.
 */
using BELSAZO.Common.Geometry2D;
using System;
using System.Collections;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    internal class Rect
    {
        // 도형 그릴때 변할 수 있는값
        static private double  lineWeight = 0;
        /// <summary>
        /// These fields are static, so rotation, chamfer, fillet and the length, width and area
        /// targets are shared by every Rect; a change made through one instance alters how all
        /// others snap, measure and draw.
        /// </summary>
        static private double  rotation = 0;
        static private double  xChamferLength = 0;
        static private double  yChamferLength = 0;
        static private double  filletRadius = 0;
        static private double  area = 100;  //면적기준
        static private double  length = 10; //길이기준
        static private double  width = 10;  //폭기준
        /// <summary>
        /// Read and written only through DefaultDimAccording, which stores and returns it
        /// upper-cased.
        /// </summary>
        static private string defaultDimAccording = "L";

        private VDrawI5.vdEntities drawing;
        
        /// <summary>
        /// Held as object but read as double[] everywhere, and null means the corner has not been
        /// picked. SetCorner2 copies index 2 of the base corner, so a corner used there needs three
        /// elements.
        /// </summary>
        private object corner1, corner2;

        /// <summary>
        /// 한변의 길이와 단면적을 기준으로 폭을 계산할것인가?
        /// </summary>
        public bool IsInputDoubleSide;

        public bool HasFinishedInput;

        public Rect( VDrawI5.vdEntities drawing)
        {
            this.drawing = drawing;
        }

        /// <summary>
        /// 로컬좌표계의 단위벡터를 구함. 
        /// (로컬x 벡터는 x축과 rotation값만큼 회전된 선형벡터)
        /// </summary>
        private BELSAZO.Common.Geometry2D.Vector2D xAxis 
        {
            get 
            {
                // Both axes are unit vectors because cos² + sin² = 1, so the dot products in
                // Length and Width are plain projections onto the rotated frame.
                return new Vector2D(Math.Cos(rotation) , Math.Sin(rotation));
            }
        }

        /// <summary>
        /// 로컬좌표계의 단위벡터를 구함. 
        /// (로컬y 벡터는 y축과 rotation값만큼 회전된 선형벡터)
        /// </summary>
        private BELSAZO.Common.Geometry2D.Vector2D yAxis 
        {
            get
            {
                return new Vector2D(Math.Cos(rotation + Math.PI / 2), Math.Sin(rotation + Math.PI / 2));
            }
        }

        /// <summary>
        /// When the other corner exists and IsInputDoubleSide is set, the given point only chooses
        /// a direction. The stored corner lies exactly length away in x and width away in y from
        /// Corner2. Unlike the Corner2 setter, this snap uses world x and y and does not undo
        /// rotation.
        /// </summary>
        public object Corner1 
        {
            get
            {
                return corner1;
            }
            set
            {
                if (corner2 != null)
                {
                    if (IsInputDoubleSide)
                    {
                        double[] newPoint = value as double[];
                        double[] fixPoint = corner2 as double[];
                        double[] temPoint = new double[3];
                                               
                        if (fixPoint != null)
                        {
                            // Math.Sign keeps the side of the pointer: with Corner2 at (0,0),
                            // length 10, width 4 and the pointer at (-3,5), Corner1 becomes
                            // (-10,4,0). A coordinate equal to the fixed one gives sign 0 and no
                            // offset, and temPoint[2] stays 0.
                            temPoint[0] = fixPoint[0] + Math.Sign(newPoint[0] - fixPoint[0]) * length;
                            temPoint[1] = fixPoint[1] + Math.Sign(newPoint[1] - fixPoint[1]) * width;
                            this.corner1 = temPoint;
                        }                                                
                    }
                    else
                    {
                        this.corner1 = value;
                    }
                }
                else
                {
                    this.corner1 = value;
                }
            }
        }

        public bool HasGetFirstCorner
        {
            get { if (this.Corner1 != null ) return true; else return false; }
        }

        public bool HasGetSecondCorner 
        {
            get {if (this.Corner2 != null ) return true; else return false;} 
        }

        public object Corner2
        {
            get
            {
                return corner2;
            }
            // With double-side input the pointer is first expressed in the rotated frame around
            // Corner1. It is snapped to length by width there and then rotated back, so the result
            // is a true rotated rectangle.
            set
            {
                if (corner1 != null)
                {
                    if (IsInputDoubleSide)
                    {
                        double[] newPoint = value as double[];
                        double[] fixPoint = corner1 as double[];

                        if (fixPoint != null)
                        {
                            // RotatePoint writes into the array it is given, so the caller's point
                            // array is changed here as well.
                            newPoint = RotatePoint(newPoint, Corner1, -rotation);

                            double[] temPoint = new double[3];
                            // With rotation 0, Corner1 (0,0), length 10, width 4 and the pointer
                            // at (3,-7), the signs are +1 and -1 and Corner2 becomes (10,-4).
                            temPoint[0] = fixPoint[0] + Math.Sign(newPoint[0] - fixPoint[0]) * length;
                            temPoint[1] = fixPoint[1] + Math.Sign(newPoint[1] - fixPoint[1]) * width;

                            this.corner2 = RotatePoint(temPoint , Corner1 , rotation);
                        }
                    }
                    else
                    {
                        this.corner2 = value;
                    }
                }
                else
                {
                    this.corner2 = value;
                }
            }
        }

        /// <summary>
        /// 도형의 왼쪽상단 모서리.
        /// </summary>
        public double[] TopLeftPoint
        {
            // Uses the world min and max of both corners and ignores rotation, so on a rotated
            // rectangle this is a bounding-box corner rather than a vertex. Both corners must be
            // set, as in the three properties below.
            get
            {
                double[] cor1 = corner1 as double[];
                double[] cor2 = corner2 as double[];
                double[] topLeft = new double[2];
                topLeft[0] = Math.Min(cor1[0] , cor2[0]);
                topLeft[1] = Math.Max(cor1[1],cor2[1]);
                return topLeft;
            }
        }

        /// <summary>
        /// 도형의 왼쪽하단 모서리.
        /// </summary>
        public double[] BottomLeftPoint
        {
            get
            {
                double[] cor1 = corner1 as double[];
                double[] cor2 = corner2 as double[];

                return new double[] { Math.Min(cor1[0] , cor2[0]) , Math.Min(cor1[1],cor2[1])};
            }
        }

        /// <summary>
        /// 도형의 오른쪽상단 모서리.
        /// </summary>
        public double[] TopRightPoint
        {
            get
            {
                double[] cor1 = corner1 as double[];
                double[] cor2 = corner2 as double[];

                return new double[] { Math.Max(cor1[0], cor2[0]), Math.Max(cor1[1], cor2[1]) };
            }
        }

        /// <summary>
        /// 도형의 오른쪽하단 모서리.
        /// </summary>
        public double[] BottomRightPoint
        {
            get
            {
                double[] cor1 = corner1 as double[];
                double[] cor2 = corner2 as double[];

                return new double[] { Math.Max(cor1[0], cor2[0]), Math.Min(cor1[1], cor2[1]) };
            }
        }

        public double LineWeight
        {
            get { return lineWeight; }
            // Negative values are ignored and the previous weight is kept.
            set { if( value >= 0) lineWeight = value; }
        }

        /// <summary>
        /// 기본회전값 도 단위. 0~360. +는 반시계방향.
        /// </summary>
        public double Rotation
        {
            get
            {
                // Stored in radians; the property converts to and from degrees.
                return rotation * 180 / Math.PI;
            }
            set
            {
                // Length and Width are captured before rotation changes because both project onto
                // xAxis and yAxis, which read the current rotation. The local name width holds
                // Length and height holds Width.
                double width = (corner1 != null && corner2 != null) ? this.Length : 0;
                double height = (corner1 != null && corner2 != null) ? this.Width : 0;

                rotation = value * Math.PI / 180;

                if (corner1 != null && corner2 != null)
                {
                    double[] cor1 = corner1 as double[];
                    double[] cor2 = corner2 as double[];

                    // Corner2 is rebuilt to the right of and below Corner1 in the unrotated frame,
                    // then turned about Corner1. With Corner1 (0,0), Corner2 (4,-2) and the value
                    // 90, it becomes (2,4).
                    cor2 = new double[] { cor1[0] + width, cor1[1] - height };
                    
                    this.corner2 = RotatePoint(cor2, corner1, rotation);
                }
            }
        }

        public double Rotation0To2PI
        {
            get
            {
                // Brings the stored angle into 0..2π by whole turns, so -π/2 reads as 3π/2.
                // Exactly 2π is left as is because the test is strict.
                double workRot = rotation;
                while (workRot < 0)
                    workRot += 2 * Math.PI;

                while (workRot > (2 * Math.PI))
                    workRot -= 2 * Math.PI;

                return workRot;
            }

            set
            {
                double workRot = value;

                while (workRot < 0)
                    workRot += 2 * Math.PI;

                while (workRot > (2 * Math.PI))
                    workRot -= 2 * Math.PI;

                // Unlike the Rotation setter, this stores the normalised angle without moving
                // either corner.
                rotation = workRot;
            }
        }

        public double XChamferLength
        {
            get
            {
                return xChamferLength;
            }
            set
            {
                // Setting one chamfer copies it into the other when the other is zero, giving a
                // symmetric chamfer by default. Clearing filletRadius keeps chamfer and fillet
                // mutually exclusive.
                xChamferLength = value;
                if ( yChamferLength == 0)
                    yChamferLength = xChamferLength;

                filletRadius = 0;
            }
        }

        public double YChamferLength
        {
            get
            {
                return yChamferLength;
            }
            set
            {
                yChamferLength = value;
                if (xChamferLength == 0)
                    xChamferLength = yChamferLength;

                filletRadius = 0;
            }
        }

        public double FilletRadius
        {
            get
            {
                return filletRadius;
            }
            set
            {
                // Both chamfers are cleared, so only one corner treatment is ever active through
                // these setters.
                filletRadius = value;
                xChamferLength  = 0;
                yChamferLength = 0;
            }
        }

        public bool IsFillet
        {
            // Any nonzero radius counts, including a negative one, although WillCutCorner later
            // rejects radii that are not positive.
            get{ if (filletRadius != 0) return true; else return false;}
        }

        /// <summary>
        /// 길이 기준값을 입력해야만 도형묘사함수의 출력을 기대할 수 있다.
        /// 0보다크고 다른 변의 길이보다 작아야 사각형을 형성할 수 있다.
        /// </summary>
        public double Length
        {
            get
            {
                double[] workCorner1 = new double[3];
                double[] workCorner2 = new double[3];

                workCorner1 = this.Corner1 as double[];
                workCorner2 = Corner2 as double[];

                BELSAZO.Common.Geometry2D.Vector2D viewVec = new Vector2D( workCorner2[0] - workCorner1[0] , workCorner2[1] - workCorner1[1]);

                // Projection of the corner diagonal onto the rotated x axis, so the result does
                // not depend on which corner is which.
                return Math.Abs(viewVec * this.xAxis);
            }
            set
            {
                // Stores the target length. When an area target is positive, the corner opposite
                // an existing one is recomputed so that length times the derived side gives that
                // area. Corner1 is the base when it exists.
                length = value;
                // area 길이 우선연산
                if (area > 0)
                {
                    if (corner1 != null)
                    {
                        // SetCorner2 returns null for a zero side, which clears Corner2.
                        this.corner2 = SetCorner2(this.corner1, area, length, false);
                    }
                    else if (corner2 != null)
                    {
                        this.corner1 = SetCorner2(this.corner2, area, length, false);
                    }
                }
                else
                {
                    // A non-positive area target is normalised to 0, and the corners are left
                    // alone.
                    area = 0;
                }
            }
        }

        public double DefaultLength
        {
            get
            {
                return length;
            }
        }

        /// <summary>
        /// 폭 기준값을 입력해야만 도형묘사함수의 출력을 기대할 수 있다.
        /// 0보다크고 다른 변의 길이보다 작아야 사각형을 형성한다.
        /// </summary>
        public double Width
        {
            get
            {
                double[] workCorner1 = new double[3];
                double[] workCorner2 = new double[3];

                workCorner1 = this.Corner1 as double[];
                workCorner2 = Corner2 as double[];

                BELSAZO.Common.Geometry2D.Vector2D viewVec = new Vector2D(workCorner2[0] - workCorner1[0], workCorner2[1] - workCorner1[1]);
                return Math.Abs(viewVec * this.yAxis);
            }
            set
            {
                // Mirrors the Length setter, but the given value fixes the side along the rotated
                // y axis and the x extent is derived from the area.
                width = value;
                // area 폭 우선
                if (area > 0)
                {
                    if (corner1 != null)
                    {
                        // The new width is passed here as the given side.
                        this.corner2 = SetCorner2(this.corner1, area, width, true);
                    }
                    else if (corner2 != null)
                    {
                        this.corner1 = SetCorner2(this.corner2, area, width, true);
                    }
                }
                else
                {
                    area = 0;
                }
            }
        }

        public double DefaultWidth
        {
            get
            {
                return width;
            }

        }

        /// <summary>
        /// Area가 입력되고 폭이나 길이가 둘중 하나가 입력되어야만 단면적을 출력할 수 있다.
        /// </summary>
        public double Area
        {
            get
            {
                double resultArea = 0;

                if (IsFillet)
                {
                    // A fillet removes 4r² - πr² from the box, the four corner squares less the
                    // quarter circles. With Length 10, Width 10 and r 1, the area is 100 - 0.86 ≈
                    // 99.14. A radius too large for the shape is ignored.
                    if (2 * filletRadius < Math.Min(Length, Width))
                        resultArea = ((Math.Abs(Length * Width)) - (filletRadius * filletRadius * 4 -
                                                              filletRadius * filletRadius * Math.PI));
                    else
                        resultArea = Math.Abs(Length * Width);
                }
                else if (2 * xChamferLength < Math.Abs(Length)
                       && 2 * yChamferLength < Math.Abs(Width))
                {                    
                        // Each corner cut removes a right triangle of xy/2, four in all 2xy. With
                        // 10 × 10.2 and chamfers of 1 the area is 102 - 2 = 100. Zero chamfers
                        // pass this test and subtract nothing.
                        resultArea = ((Math.Abs(Length * Width)) - (2 * Math.Abs(xChamferLength * yChamferLength)));                    
                }
                else
                    resultArea = Math.Abs(Length * Width);

                return resultArea;
            }
            set
            {
                // Sets only the static target used by the Length and Width setters; the getter
                // still measures the current corners.
                area = value;
            }
        }

        public double DefaultArea
        {
            get
            {
                return area;
            }
        }

        /// <summary>
        /// 치수기입 형태
        /// default = "L"
        /// "L" : "H" : "B" : 
        /// </summary>
        public string DefaultDimAccording
        {
            get
            {
                // Null in either accessor would throw at ToUpper.
                return defaultDimAccording.ToUpper();
            }
            set
            {
                defaultDimAccording = value.ToUpper();
            }
        }        


        /// <summary>
        /// 완전히입력 완료시점만 gui에서 호출해줄것.
        /// </summary>
        public void Draw()
        {
            // Slot 0 of the result holds the vertex array and slot 1 the bulge array. Both corners
            // must be set.
            ArrayList  verticesAndBulge =   GetRect();

            Array vertices = verticesAndBulge[0] as Array;
            double[] bulge = verticesAndBulge[1] as double[];

            // The polyline receives the vertices first, then pen width and bulges; Invalidate
            // makes the view redraw it.
            VDrawI5.vdPolyline PL1 = this.drawing.AddPolyLine(vertices);
            PL1.PenWidth = lineWeight;
            PL1.BulgeList = bulge;
            PL1.Invalidate();
        }

        public ArrayList GetRect()
        {
            // Builds the outline in a frame where the rectangle is axis-aligned, with Corner1 as
            // the pivot, then turns it back by rotation.
            double[] cor1, cor2;

            double[] cor1_temp = new double[2];
            // Copies are needed because RotatePoint writes into the array passed to it; rotating
            // the stored corners directly would move Corner2 itself.
            cor1_temp[0] = ((double[])corner1)[0];
            cor1_temp[1] = ((double[])corner1)[1];
            cor1 = cor1_temp;

            double[] cor2_temp = new double[2];
            cor2_temp[0] = ((double[])corner2)[0];
            cor2_temp[1] = ((double[])corner2)[1];
            cor2 = cor2_temp;

            // Undoing the rotation about cor1 makes the two corners opposite vertices of an
            // axis-aligned box, as the private GetRect expects.
            cor2 = RotatePoint(cor2 , cor1, -rotation);


            ArrayList vertices_Bulges = GetRect(cor1, cor2, xChamferLength, yChamferLength, filletRadius);
            Array vertices = vertices_Bulges[0] as Array;

            for( int index = 0 ; index < vertices.Length ; index++)
            {
                double[] pt = vertices.GetValue(index) as double[];
                // cor1 is the pivot, so vertices on it stay put and the others return to the world
                // orientation.
                pt = RotatePoint(pt, cor1, rotation);
                vertices.SetValue(pt, index);
            }
            vertices_Bulges[0] = vertices;

            return vertices_Bulges;
        }

        /// <summary>
        /// 도형의 꼭지점배열 및 bulges 리턴.
        /// </summary>
        /// <param name="point1">첫번째 입력점</param>
        /// <param name="point2">두번째 입력점</param>
        /// <param name="xChamfer">X방향 모떼기한 길이</param>
        /// <param name="yChamfer">y방향 모떼기한 길이</param>
        /// <param name="radius">면취 반지름</param>
        /// <returns>vertices , bulges</returns>
        private ArrayList GetRect(double[] point1, double[] point2 , double xChamfer , double yChamfer , double radius)
        {
            // The outline runs counterclockwise, starting at the upper-left and going down the
            // left side. It is closed by repeating the first vertex. Here length is the x extent
            // and width the y extent.
            ArrayList arrayList = null;
            Array vertices = null;
            double[] bulges = null;

            double[] topLeftPoint = new double[2];
            topLeftPoint[0] = Math.Min(point1[0], point2[0]);
            topLeftPoint[1] = Math.Max(point1[1], point2[1]);

            double[] bottomRightPoint = new double[2];
            bottomRightPoint[0] = Math.Max(point1[0], point2[0]);
            bottomRightPoint[1] = Math.Min(point1[1], point2[1]);

            double length = Math.Abs(bottomRightPoint[0] - topLeftPoint[0]);
            double width = Math.Abs(topLeftPoint[1] - bottomRightPoint[1]);

            bool isFillet = (radius == 0) ? false : true;
            
            // 직사각형의 대칭점이 주어진 경우
            if (topLeftPoint != null && bottomRightPoint != null)
            {
                arrayList = new ArrayList();
                ArrayList verticesList;
                ArrayList verticesBulgeList;
                // A fillet is drawn only when the radius fits, meaning 2r below the shorter side.
                // Setting a fillet clears both chamfers, so an oversized fillet ends as a plain
                // rectangle.
                if (isFillet && WillCutCorner(length, width, radius))
                {
                    verticesList = new ArrayList();
                    verticesBulgeList = new  ArrayList();

                    double[] insertPoint = new double[2];

                    // A polyline bulge is tan(θ/4); for a 90° corner arc that is tan(22.5°) ≈
                    // 0.414. A positive value bends the segment counterclockwise, matching the
                    // direction of travel.
                    double b = Math.Tan(Math.PI * 22.5 / 180);

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = topLeftPoint[1] - radius;
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    // Each vertex's bulge describes the segment leaving it, so straight sides get
                    // 0. The vertex that starts each corner, such as this one's successor, gets b.
                    verticesBulgeList.Add(0);

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = bottomRightPoint[1] + radius;
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(b);

                    insertPoint[0] = topLeftPoint[0] + radius;
                    insertPoint[1] = bottomRightPoint[1];
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(0);

                    insertPoint[0] = bottomRightPoint[0] - radius;
                    insertPoint[1] = bottomRightPoint[1];
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(b);

                    insertPoint[0] = bottomRightPoint[0];
                    insertPoint[1] = bottomRightPoint[1] + radius;
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(0);

                    insertPoint[0] = bottomRightPoint[0];
                    insertPoint[1] = topLeftPoint[1] - radius;
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(b);

                    insertPoint[0] = bottomRightPoint[0] - radius;
                    insertPoint[1] = topLeftPoint[1];
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(0);

                    insertPoint[0] = topLeftPoint[0] + radius;
                    insertPoint[1] = topLeftPoint[1];
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(b);

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = topLeftPoint[1] - radius;
                    verticesList.Add(new double[] { insertPoint[0], insertPoint[1] });
                    verticesBulgeList.Add(0);

                    // The ArrayLists are copied into a typed double[] array and a double[] so the
                    // polyline receives plain arrays.
                    vertices = Array.CreateInstance(typeof(double[]), verticesList.Count);
                    for (int i = 0; i < verticesList.Count; i++)
                    {
                        vertices.SetValue(verticesList[i], i);
                    }

                    bulges = Array.CreateInstance(typeof(double), verticesBulgeList.Count) as double[];
                    for (int i = 0; i < verticesBulgeList.Count; i++)
                    {
                        bulges[i] = Convert.ToDouble(verticesBulgeList[i]);
                    }
                }
                    // 2012/09/18 chamfer*chamfer 일때는 이 경우만 가능.
                else if (xChamfer != 0 && yChamfer != 0 && WillCutCorner(length, width, xChamfer, yChamfer))
                {
                    // Same nine-point path as the fillet case, but each corner is cut by a
                    // straight segment. The cut runs xChamfer along x and yChamfer along y.
                    vertices = Array.CreateInstance(typeof(double[]), 9);
                    // The bulges stay at their default 0, so every segment is straight.
                    bulges = Array.CreateInstance(typeof(double), 9) as double[];

                    double[] insertPoint = new double[2];

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = topLeftPoint[1] - yChamfer;
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 0);

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = bottomRightPoint[1] + yChamfer;
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 1);

                    insertPoint[0] = topLeftPoint[0] + xChamfer;
                    insertPoint[1] = bottomRightPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 2);

                    insertPoint[0] = bottomRightPoint[0] - xChamfer;
                    insertPoint[1] = bottomRightPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 3);

                    insertPoint[0] = bottomRightPoint[0];
                    insertPoint[1] = bottomRightPoint[1] + yChamfer;
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 4);

                    insertPoint[0] = bottomRightPoint[0];
                    insertPoint[1] = topLeftPoint[1] - yChamfer;
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 5);

                    insertPoint[0] = bottomRightPoint[0] - xChamfer;
                    insertPoint[1] = topLeftPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 6);

                    insertPoint[0] = topLeftPoint[0] + xChamfer;
                    insertPoint[1] = topLeftPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 7);

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = topLeftPoint[1] - yChamfer;
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 8);
                }
                    // 2012/09/18 직각 사각형일때.
                else
                {
                    // Four corners plus a repeat of the first close the loop, and all five bulges
                    // are 0.
                    vertices = Array.CreateInstance(typeof(double[]), 5);
                    bulges = Array.CreateInstance(typeof(double), 5) as double[];

                    double[] insertPoint = new double[2];

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = topLeftPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 0);
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 4);

                    insertPoint[0] = topLeftPoint[0];
                    insertPoint[1] = bottomRightPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 1);

                    insertPoint[0] = bottomRightPoint[0];
                    insertPoint[1] = bottomRightPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 2);

                    insertPoint[0] = bottomRightPoint[0];
                    insertPoint[1] = topLeftPoint[1];
                    vertices.SetValue(new double[] { insertPoint[0], insertPoint[1] }, 3);
                }
            }

            arrayList.Add(vertices);
            arrayList.Add(bulges);
            return arrayList;
        }

        private double[] SetCorner2(object corner1, double area, double side, bool isWidth)
        {
            // Returns the corner opposite cor1 so that the rectangle's net area equals area once
            // corner cuts are taken out. The given side is kept and the other side is derived. It
            // returns null when side is 0, cor1 is not a double[] or area is not positive.
            double[] cor1 = corner1 as double[];

            double[] cor2 = null;

            //길이
            double length = 0;
            //폭
            double width = 0;
            if (side != 0)
            {
                // Despite the names, width ends up as the x offset and length as the y offset.
                // With isWidth the given side goes to y; otherwise it goes to x, as in the Length
                // and Width getters.
                length = (isWidth) ? side : area / side;
                width = (isWidth) ? area / side : side;
            }
            else
            {
                return cor2;
            }

            if (cor1 != null && area > 0)
            {
                if (IsFillet)
                {
                    if (WillCutCorner(width, length, filletRadius))
                    {
                        // The derived side grows to win back the area lost to the fillet. With
                        // area 100, a given width of 10 and r 1, the x extent becomes (100 + 4 -
                        // π) / 10 ≈ 10.086.
                        if (isWidth)
                            width = (area + filletRadius * filletRadius * 4 -
                                                              filletRadius * filletRadius * Math.PI) / length;
                        else
                            length = (area + filletRadius * filletRadius * 4 -
                                                              filletRadius * filletRadius * Math.PI) / width;
                    }
                }
                else  if (isWidth)
                {
                    // Arguments go in (x extent, y extent) order so that xChamferLength is checked
                    // against x and yChamferLength against y. The derived side then grows by 2xy
                    // divided by the given side.
                    if (WillCutCorner(width, length, xChamferLength, yChamferLength))
                    {
                        width = (area + 2 * xChamferLength * yChamferLength) / length;
                    }
                }
                else
                {
                    if (WillCutCorner(width, length, xChamferLength, yChamferLength))
                    {
                        length = (area + 2 * xChamferLength * yChamferLength) / width;
                    }
                }
                // The corner is placed at +x and +y from cor1 in the unrotated frame and keeps
                // cor1's third coordinate.
                cor2 = new double[3];
                cor2[0] = cor1[0] + width;
                cor2[1] = cor1[1] + length;
                cor2[2] = cor1[2];

                // Turning about cor1 by rotation puts the offset along the rotated axes that
                // Length and Width measure.
                cor2 = RotatePoint(cor2, cor1,rotation);
            }

            return cor2;
        }

        private double[] RotatePoint(object pt , object basePoint , double rad)
        {
            // Rotates pt about basePoint by rad radians, counterclockwise for positive values. It
            // keeps the distance, adds rad to the polar angle and writes the result into the array
            // passed as pt, which is also returned. A point on the base comes back unchanged, and
            // a non-double[] base returns pt unchanged.
            double[] point = pt as double[];
            double[] rotatedPoint = pt as double[];
            double[] temPoint = basePoint as double[];

            if (rotatedPoint != null && temPoint != null)
            {
                double temLength = Math.Sqrt(Math.Pow(rotatedPoint[0] - temPoint[0], 2) + Math.Pow(rotatedPoint[1] - temPoint[1], 2));
                if (temLength != 0)
                {
                    // The angle comes from GetAngleX, so a point on the base's positive x side
                    // yields 2π rather than 0, which gives the same cosine and sine.
                    double temRad = GetAngleX(temPoint, rotatedPoint);
                    point[0] = temPoint[0] + temLength * Math.Cos(rad + temRad);
                    point[1] = temPoint[1] + temLength * Math.Sin(rad + temRad);
                }
            }
            return point;
        }

        /// <summary>
        /// X방향 각도 구하기.
        /// </summary>
        /// <param name="startPoin"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private double GetAngleX(double[] startPoin , double[] endPoint)
        {
            // Gives the direction of the vector from startPoin to endPoint, measured
            // counterclockwise from +x in radians. Acos covers only 0..π, so the lower half-plane
            // is mirrored. For example (0,-1) gives 3π/2. Coincident points give 0.
            double angle = 0;
            double length = Math.Sqrt( Math.Pow(endPoint[0] - startPoin[0] , 2) + Math.Pow(endPoint[1] - startPoin[1] , 2));

            if( length != 0)
            {
                angle = Math.Acos((endPoint[0] - startPoin[0]) / length);

                // A vector with dy equal to 0 and dx above 0 gets 2π - 0 = 2π, while dx below 0
                // gives π.
                angle = ( endPoint[1] - startPoin[1] > 0 ) ? angle : ( 2 * Math.PI - angle );
            }

            return angle;

        }

        /// <summary>
        /// 면취반경이 도형의 길이,너비를 넘어가지 않도록 체크.
        /// </summary>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="filletRadius"></param>
        /// <returns></returns>
        private bool WillCutCorner(double length, double width, double filletRadius)
        {
            // Argument order does not matter here because only the shorter side is compared. With
            // sides 10 and 4 and radius 2, 4 < 4 fails and there is no fillet.
            bool isFillet = false;
            if ((filletRadius > 0) && (2 * filletRadius < Math.Min(Math.Abs(length), Math.Abs(width))))
            {
                isFillet = true;
            }

            return isFillet;
        }


        /// <summary>
        /// 모떼기 길이가 도형의 길이,너비를 넘어가지 않도록 체크.
        /// </summary>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="xChamferLength"></param>
        /// <param name="yChamferLength"></param>
        /// <returns></returns>
        private bool WillCutCorner(double length, double width, double xChamferLength , double yChamferLength)
        {
            bool isChamfered = false;
            // Both chamfers must be positive, and each must be under half of its own side, so the
            // order of length and width matters.
            if ((xChamferLength > 0 && yChamferLength > 0) &&
                (2 * xChamferLength < Math.Abs(length) && 2 * yChamferLength < Math.Abs(width)))
            {
                isChamfered = true;
            }

            return isChamfered;
        }
    }
}
