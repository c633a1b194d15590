/*
 * Places additional stirrup outlines where selected beams cross each other. Execute takes the
 * previous or a new selection and splits it into straight and arc beams. Three crossing routines
 * then append, in lockstep, a template polyline, a crossing point and the two beam angles to four
 * parallel lists. Each template becomes two VDraw polylines at its crossing, one turned to each
 * beam's angle. In the next step a picked point, or f or s typed through InputDispose, chooses
 * which set is kept. DrawDynamicDraft previews the same choice as the cursor moves, and Execute
 * adds the kept set to the document.
 */
using System;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 大箍
    /// </summary>
    class CmdBeamDJStirrup : AbstractBeamSelect
    {
        #region 成员变量
        private System.Collections.ArrayList listLineBeam;	// 所有选中的直线式梁
        private System.Collections.ArrayList listArcBeam;  // 所有选中的曲线型梁
        System.Collections.ArrayList listPolyline_D1;	// 第一个方向的多段线
        System.Collections.ArrayList listPolyline_D2;	// 第二个方向的多段线
        System.Collections.ArrayList listAngle1;	// 第一个方向多段线的角度
        System.Collections.ArrayList listAngle2;	// 第二个方向多段线的角度
        System.Collections.ArrayList listCross;	// 所有相交点
        /// <summary>
        /// Initialize sets -1, meaning no choice yet; the preview and the commit loop pick a
        /// polyline only for 1 or 2.
        /// </summary>
        int nDirection;		// 加密箍的方向：1代表第一个方向；2代表第二个方向
        /// <summary>
        /// Once true, the picked or hovered point no longer recomputes nDirection.
        /// </summary>
        bool bInputDir;		// 是否通过输入的方式选择加密箍的方向
        #endregion

        public CmdBeamDJStirrup()
        {
            //用于位置输入的辅助生成字符串
            strID = "LDJ";
        }

        /// <summary>
        /// Clears the beam, angle and crossing lists and resets the direction state before the base
        /// Initialize; the two polyline lists are not cleared here, and Execute replaces them with
        /// new lists.
        /// </summary>
        public override void Initialize()
        {
            listLineBeam = null;
            listArcBeam = null;
            listAngle1 = null;
            listAngle2 = null;
            listCross = null;
            nDirection = -1;
            bInputDir = false;
            base.Initialize();
        }

        /// <summary>
        /// 绘制动态元素
        /// </summary>
        /// <param name="e"></param>
        protected override void DrawDynamicDraft( AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e )
        {
            // Preview works only in step 2, the same step that GetPrompt and InputDispose use for
            // the direction choice.
            if ( 2 == nStep )
            {
                // With no crossings the polyline lists are empty too, so the loop below draws
                // nothing.
                if ( !bInputDir && listCross.Count > 0 )
                {
                    // 选点
                    double[] pBasePoint = new double[3];
                    pBasePoint[0] = e.currentPoint.x;
                    pBasePoint[1] = e.currentPoint.y;
                    pBasePoint[2] = e.currentPoint.z;
                    // Only the first crossing and its angles decide the direction, and that choice
                    // is applied to every crossing.
                    Point2D ptInter = (Point2D)listCross[0];
                    // Degree gives the direction from the first crossing to the cursor; it is
                    // compared with 180 and 360 below, so it is in degrees.
                    double angleThrow = GeometryEngine2D.Degree( ptInter, new Point2D( pBasePoint[0], pBasePoint[1] ) );

                    //=====
                    // 角度计算
                    double angle1 = (double)listAngle1[0];
                    double angle2 = (double)listAngle2[0];

                    // angle3 and angle4 are the reverse directions of the two beams; one
                    // subtraction brings any value between 360 and 540 back down, e.g. 270 + 180 =
                    // 450 becomes 90.
                    double angle3 = angle1 + 180;
                    double angle4 = angle2 + 180;

                    if ( angle1 > 360 )
                    {
                        angle1 -= 360;
                    }
                    if ( angle2 > 360 )
                    {
                        angle2 -= 360;
                    }
                    if ( angle3 > 360 )
                    {
                        angle3 -= 360;
                    }
                    if ( angle4 > 360 )
                    {
                        angle4 -= 360;
                    }
                    //角度计算======

                    //=====
                    // 判断抛点取哪一组箍筋
                    double s1, s2, s3, s4, s;

                    // Each difference is folded into 0 to 90: above 180 subtract 180, then above
                    // 90 take 180 minus it, giving the acute angle between the cursor ray and that
                    // beam line. Example: cursor 30 and beam 0 give s1 = 30, and s3 = |30 − 180| =
                    // 150 folds to 30.
                    s1 = Math.Abs( angleThrow - angle1 );
                    s3 = Math.Abs( angleThrow - angle3 );

                    if ( s1 > 180 )
                    {
                        s1 -= 180;
                    }
                    if ( s1 > 90 )
                    {
                        s1 = 180 - s1;
                    }

                    if ( s3 > 180 )
                    {
                        s3 -= 180;
                    }
                    if ( s3 > 90 )
                    {
                        s3 = 180 - s3;
                    }

                    // s keeps the smaller deviation from the first beam's line.
                    if ( s1 > s3 )
                    {
                        s = s3;
                    }
                    else
                    {
                        s = s1;
                    }

                    // The same folding is done against the second beam and its reverse direction.
                    s2 = Math.Abs( angleThrow - angle2 );
                    s4 = Math.Abs( angleThrow - angle4 );

                    if ( s2 > 180 )
                    {
                        s2 -= 180;
                    }
                    if ( s2 > 90 )
                    {
                        s2 = 180 - s2;
                    }

                    if ( s4 > 180 )
                    {
                        s4 -= 180;
                    }
                    if ( s4 > 90 )
                    {
                        s4 = 180 - s4;
                    }

                    // s3 is reused here to hold the smaller deviation from the second beam's line.
                    if ( s2 > s4 )
                    {
                        s3 = s4;
                    }
                    else
                    {
                        s3 = s2;
                    }

                    // The beam whose line is nearer in angle to the cursor wins, and a tie goes to
                    // direction 1. Example: beams at 0 and 90 with the cursor at 30 give s = 30
                    // and s3 = 60, so direction 1 is chosen and the polylines turned by the first
                    // beam's angle are shown.
                    if ( s > s3 )
                    {
                        nDirection = 2;
                    }
                    else
                    {
                        nDirection = 1;
                    }
                }
                //判断抛点取哪一组箍筋======

                for ( int i = 0; i < listPolyline_D1.Count; i++ )
                {
                    // Both polyline lists are filled together in Execute and have equal length, so
                    // the D1 count bounds either choice.
                    vdPolyline pline = null;
                    if ( 1 == nDirection )
                    {
                        pline = (vdPolyline)listPolyline_D1[i];
                    }
                    else if ( 2 == nDirection )
                    {
                        pline = (vdPolyline)listPolyline_D2[i];
                    }
                    // 绘制动态元素
                    e.render.DrawEntity( pline );
                }
            }
        }

        /// <summary>
        /// Runs the whole command once: selection, building both candidate sets, asking for a point
        /// and committing. Returns false when there is no selection, the wait is ended or no point
        /// is returned.
        /// </summary>
        public override bool Execute()
        {
            // The previous selection set is reused; only when it is empty is Select called, and a
            // false result ends the command.
            vdSelection select = axvdpro.ActiveDocument.Selections.FindName( "VDRAW_PREVIOUS_SELSET" );
            if ( select.Count == 0 && !Select() )
            {
                return false;
            }

            // Highlight is removed from every selected figure before the beams are read.
            foreach ( vdFigure f in select )
            {
                f.HighLight = VdConstHighLight.vddehlNone;
            }

            // An empty set still ends the command here, after the un-highlighting.
            if ( select.Count == 0 )
            {
                return false;
            }

            // 获取选中的图元
            System.Collections.ArrayList listSelectEntity = new System.Collections.ArrayList( select.Count );
            // The figures are copied into an ArrayList for DisposeCrossing, which returns the
            // straight beams and the arc beams as separate lists.
            foreach ( vdFigure f in select )
            {
                listSelectEntity.Add( f );
            }
            // 所有选中的直线式梁
            listLineBeam = DisposeCrossing.GetAllLineEntity( listSelectEntity );
            // 所有选中的曲线式梁
            listArcBeam = DisposeCrossing.GetAllArcEntity( listSelectEntity );
            // nStep is advanced here and again once the candidates are built, before the direction
            // prompt.
            nStep++;

            // The three crossing routines fill listPL, listCross, listAngle1 and listAngle2 in
            // lockstep, so index i in each list refers to the same crossing.
            System.Collections.ArrayList listPL = new System.Collections.ArrayList();
            // 第一个方向的多段线
            listPolyline_D1 = new System.Collections.ArrayList();
            // 第二个方向的多段线
            listPolyline_D2 = new System.Collections.ArrayList();
            // 箍筋旋转角度
            listAngle1 = new System.Collections.ArrayList();
            listAngle2 = new System.Collections.ArrayList();
            listCross = new System.Collections.ArrayList();

            // 方法一： 直梁之间相交，获得绘制箍筋的矩形边线
            LineEntityCross( listLineBeam, ref listPL, ref listCross, ref listAngle1, ref listAngle2 );
            // 方法二： 一段直梁与一段弧梁相交，获得绘制箍筋的矩形边线
            LineArcEntityCross( listLineBeam, listArcBeam, ref listPL, ref listCross, ref listAngle1, ref listAngle2 );
            // 方法三： 弧梁之间相交，获得绘制箍筋的矩形边线
            ArcEntityCross( listArcBeam, ref listPL, ref listCross, ref listAngle1, ref listAngle2 );

            // 方法一、二、三表示组成大箍子法（两弧段相交，一直一弧相交，两直段相交）

            // 根据绘制箍筋的矩形边线来生成一段完整的箍筋(只有一方向上的箍筋)
            for ( int i = 0; i < listPL.Count; i++ )
            {
                Polyline2D pl = (Polyline2D)listPL[i];
                // Angles are stored in degrees, but Rotate is given radians, e.g. 90 becomes π/2.
                double angleRotation1 = ( (double)listAngle1[i] * Math.PI ) / 180;
                double angleRotation2 = ( (double)listAngle2[i] * Math.PI ) / 180;

                // The crossing is converted into the double[] point form that Move and Rotate
                // take.
                double[] pBasePoint = DrawArea.PointToObject( (Point2D)listCross[i] );

                // 第一个方向上的加密箍线段
                vdPolyline objPolyLine = CreatePolyLine( axvdpro, pl );
                // The template is built around the origin, so moving it by the vector from origin
                // to crossing puts its origin on the crossing before it is turned about that
                // point.
                objPolyLine.Move( (object)( new double[] { 0, 0, 0 } ), (object)( pBasePoint ) );
                objPolyLine.Rotate( (object)( pBasePoint ),
                                     angleRotation1 );
                listPolyline_D1.Add( objPolyLine );

                // 第二个方向上的加密箍线段
                objPolyLine = CreatePolyLine( axvdpro, pl );
                // A second, separate entity is made from the same template for the second beam's
                // angle, so both candidates exist until the user chooses.
                objPolyLine.Move( (object)( new double[] { 0, 0, 0 } ), (object)( pBasePoint ) );
                objPolyLine.Rotate( (object)( pBasePoint ),
                                     angleRotation2 );
                listPolyline_D2.Add( objPolyLine );
            }

            nStep++;

            Msg.msgPromptChange.OnPromptChange( GetPrompt( nStep ) );
            // The returned object is read below as a double[] whose first two items are x and y.
            object val = axvdpro.Utility.GetPoint();
            // AfterWaitInput is checked first; a true result ends the command without adding
            // anything.
            if ( AfterWaitInput() )
                return false;
            // A null point also ends the command with nothing added.
            if ( val == null )
                return false;

            // This is the same choice as in DrawDynamicDraft, using the picked point instead of
            // the cursor; it is skipped when f or s has already fixed nDirection.
            if ( !bInputDir && listCross.Count > 0 )
            {
                // 选点
                Point2D ptInter = (Point2D)listCross[0];
                double angleThrow = GeometryEngine2D.Degree( ptInter, new Point2D( ( (double[])val )[0], ( (double[])val )[1] ) );

                //=====
                // 角度计算
                double angle1 = (double)listAngle1[0];
                double angle2 = (double)listAngle2[0];

                double angle3 = angle1 + 180;
                double angle4 = angle2 + 180;

                if ( angle1 > 360 )
                {
                    angle1 -= 360;
                }
                if ( angle2 > 360 )
                {
                    angle2 -= 360;
                }
                if ( angle3 > 360 )
                {
                    angle3 -= 360;
                }
                if ( angle4 > 360 )
                {
                    angle4 -= 360;
                }
                //角度计算======

                //=====
                // 判断抛点取哪一组箍筋
                double s1, s2, s3, s4, s;

                s1 = Math.Abs( angleThrow - angle1 );
                s3 = Math.Abs( angleThrow - angle3 );

                if ( s1 > 180 )
                {
                    s1 -= 180;
                }
                if ( s1 > 90 )
                {
                    s1 = 180 - s1;
                }

                if ( s3 > 180 )
                {
                    s3 -= 180;
                }
                if ( s3 > 90 )
                {
                    s3 = 180 - s3;
                }

                if ( s1 > s3 )
                {
                    s = s3;
                }
                else
                {
                    s = s1;
                }

                s2 = Math.Abs( angleThrow - angle2 );
                s4 = Math.Abs( angleThrow - angle4 );

                if ( s2 > 180 )
                {
                    s2 -= 180;
                }
                if ( s2 > 90 )
                {
                    s2 = 180 - s2;
                }

                if ( s4 > 180 )
                {
                    s4 -= 180;
                }
                if ( s4 > 90 )
                {
                    s4 = 180 - s4;
                }

                if ( s2 > s4 )
                {
                    s3 = s4;
                }
                else
                {
                    s3 = s2;
                }

                if ( s > s3 )
                {
                    nDirection = 2;
                }
                else
                {
                    nDirection = 1;
                }
                //判断抛点取哪一组箍筋======
            }

            //设置梁箍筋的图层
            BELSAZO.CAD.Property.Settings.Instance.InitializeLayer( DrawLib.LayerEnum.梁箍筋, DrawArea );

            // 提交结果
            for ( int i = 0; i < listPolyline_D1.Count; i++ )
            {
                // Only the set matching nDirection is added; the polylines of the other set are
                // never added to the document.
                vdPolyline vpline = null;
                if ( 1 == nDirection )
                {
                    vpline = (vdPolyline)listPolyline_D1[i];
                }
                else if ( 2 == nDirection )
                {
                    vpline = (vdPolyline)listPolyline_D2[i];
                }

                axvdpro.ActiveDocument.Entities.AddItem( vpline );
                // The layer name is assigned after AddItem, and Invalidate then redraws the
                // entity.
                vpline.LayerName = "钢筋线";//set to stirrup layer
                vpline.Invalidate();
            }

            return true;
        }

        /// <summary>
        /// 把Polyline2D转换成VDraw可识别的vdPolyline
        /// </summary>
        /// <param name="axvdpro"></param>
        /// <param name="pline"></param>
        /// <returns></returns>
        VDrawI5.vdPolyline CreatePolyLine( AxVDrawLib5.AxVDraw axvdpro, Polyline2D pline )
        {
            // The vertices come from Common.TransPLineToDouble, the closed flag is copied and each
            // bulge is rescaled. The entity is not added to the document here; Execute does that
            // with AddItem.
            VDrawI5.vdPolyline objPolyLine = (vdPolyline)axvdpro.CreateInstance( VdConstObjectType.vdObjectPolyline );
            objPolyLine.VertexList = Common.TransPLineToDouble( pline );
            if ( pline.IsClosed )
            {
                objPolyLine.flag = VdConstPlineFlag.vdPLINE_CLOSED;
            }

            for ( int j = 0; j < pline.VertexCount; j++ )
            {
                double dBulge = pline.GetBulge( j );
                // The bulge of segment j is multiplied by 2 and divided by the length from vertex
                // j to vertex j + 1, e.g. 5 on a segment 20 long becomes 0.5.
                double dLength = GeometryEngine2D.Dist2P( pline.GetPoint( j ), pline.GetPoint( j + 1 ) );
                double dNewBulge = ( 2 * dBulge ) / dLength;
                objPolyLine.SetBulge( j, dNewBulge );
            }
            return objPolyLine;
        }

        /// <summary>
        /// 直线之间相交
        /// </summary>
        /// <param name="listLineEntity"></param>
        void LineEntityCross( System.Collections.ArrayList listLineEntity, ref System.Collections.ArrayList listPL, ref System.Collections.ArrayList listCross, ref System.Collections.ArrayList listAngle1, ref System.Collections.ArrayList listAngle2 )
        {
            // Each unordered pair is tested once because j starts at i + 1, and a pair adds at
            // most one entry.
            for ( int i = 0; i < listLineEntity.Count; i++ )
            {
                for ( int j = i + 1; j < listLineEntity.Count; j++ )
                {
                    LineEntity le1 = (LineEntity)listLineEntity[i];
                    LineEntity le2 = (LineEntity)listLineEntity[j];

                    Point2D ptInter = Point2D.ZERO;
                    // 方向一： 方向相同，左侧相交，右侧相交
                    //          方向相同，左侧不相交，右侧不相交
                    //          方向相同，左侧相交，右侧不相交
                    //          方向相同，左侧不相交，右侧相交
                    //          方向相反，左侧相交，右侧相交
                    double fValue = GeometryEngine2D.Degree( le1.ptStart, le1.ptEnd ) - GeometryEngine2D.Degree( le2.ptStart, le2.ptEnd );
                    // Pairs whose direction angles differ by less than 0.1 degrees, or by nearly
                    // 360, are skipped; opposite directions, with a difference near 180, are still
                    // tested.
                    if ( Math.Abs( fValue ) < 0.1 || Math.Abs( fValue - 360 ) < 0.1 )
                    {
                        continue;
                    }

                    // Four edge tests are made: up-up, up-down, down-up and down-down. ptInter is
                    // written by these calls and then replaced by the centre-line crossing below.
                    int nResult1 = GeometryEngine2D.CrossSegSeg( le1.ptUpLineStart, le1.ptUpLineEnd,
                        le2.ptUpLineStart, le2.ptUpLineEnd, ref ptInter );
                    int nResult2 = GeometryEngine2D.CrossSegSeg( le1.ptUpLineStart, le1.ptUpLineEnd,
                        le2.ptDownLineStart, le2.ptDownLineEnd, ref ptInter );
                    int nResult3 = GeometryEngine2D.CrossSegSeg( le1.ptDownLineStart, le1.ptDownLineEnd,
                        le2.ptUpLineStart, le2.ptUpLineEnd, ref ptInter );
                    int nResult4 = GeometryEngine2D.CrossSegSeg( le1.ptDownLineStart, le1.ptDownLineEnd,
                        le2.ptDownLineStart, le2.ptDownLineEnd, ref ptInter );

                    // Accepted patterns are all four results non-zero, or one edge of either beam
                    // giving zero against both edges of the other while the other two results are
                    // non-zero. Example: 0, 0, non-zero, non-zero is accepted because the first
                    // beam's up edge gave zero both times; 0, non-zero, non-zero, 0 is not
                    // accepted.
                    if ( ( nResult1 != 0 && nResult2 != 0 && nResult3 != 0 && nResult4 != 0 )
                        || ( nResult1 == 0 && nResult2 == 0 && nResult3 != 0 && nResult4 != 0 )
                        || ( nResult1 != 0 && nResult2 != 0 && nResult3 == 0 && nResult4 == 0 )
                        || ( nResult1 == 0 && nResult2 != 0 && nResult3 == 0 && nResult4 != 0 )
                        || ( nResult1 != 0 && nResult2 == 0 && nResult3 != 0 && nResult4 == 0 ) )
                    {
                        // 找到梁L_i和梁L_j相交

                        // 求交点
                        GeometryEngine2D.CrossLineLine( new Line2D( le1.ptStart, le1.ptEnd ),
                            new Line2D( le2.ptStart, le2.ptEnd ),
                            ref ptInter );

                        // 旋转角度一
                        double angle1 = GeometryEngine2D.Degree( le1.ptStart, le1.ptEnd );

                        // 旋转角度二
                        double angle2 = GeometryEngine2D.Degree( le2.ptStart, le2.ptEnd );

                        // 生成相应箍筋的矩形
                        Polyline2D pl = AddStirrup( le1.Width, le2.Width );
                        // AddStirrup receives the first beam's width as dW1 and the second beam's
                        // width as dW2.
                        listPL.Add( pl );
                        listAngle1.Add( angle1 );
                        listAngle2.Add( angle2 );
                        listCross.Add( ptInter );
                    }
                }
            }
        }

        /// <summary>
        /// 直梁与弧梁相交
        /// </summary>
        /// <param name="listLineEntity"></param>
        /// <param name="listArcEntity"></param>
        void LineArcEntityCross( System.Collections.ArrayList listLineEntity, System.Collections.ArrayList listArcEntity, ref System.Collections.ArrayList listPL, ref System.Collections.ArrayList listCross, ref System.Collections.ArrayList listAngle1, ref System.Collections.ArrayList listAngle2 )
        {
            Point2D ptInter1 = Point2D.ZERO, ptInter2 = Point2D.ZERO;
            Point2D p11 = Point2D.ZERO, p12 = Point2D.ZERO, p13 = Point2D.ZERO, p14 = Point2D.ZERO, p21 = Point2D.ZERO, p22 = Point2D.ZERO, p23 = Point2D.ZERO, p24 = Point2D.ZERO;
            foreach ( LineEntity le in listLineEntity )
            {
                foreach ( ArcEntity arc in listArcEntity )
                {
                    // The range is end minus start, plus a full turn of 2π when the end angle is
                    // smaller, e.g. start 5.5 and end 0.5 give −5 + 2π ≈ 1.28.
                    double arcRange = arc.UpEndAngle - arc.UpStartAngle;
                    if ( arc.UpEndAngle < arc.UpStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    // arc1 is the outer edge, built from OuterRadius with the Up angles; arc2 is
                    // the inner edge, built from InnerRadius with the Down angles.
                    Arc2D arc1 = new Arc2D( arc.ptCenter, arc.OuterRadius, arc.UpStartAngle, arcRange );
                    arcRange = arc.DownEndAngle - arc.DownStartAngle;
                    if ( arc.DownEndAngle < arc.DownStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    Arc2D arc2 = new Arc2D( arc.ptCenter, arc.InnerRadius, arc.DownStartAngle, arcRange );

                    // The straight beam's up and down edges are each crossed with both arc edges.
                    // Each call can give two points, and only p11 and p12 are read later.
                    int nResult1 = GeometryEngine2D.CrossSegArc( le.ptUpLineStart, le.ptUpLineEnd, arc1,
                        ref p11, ref p12 );
                    int nResult2 = GeometryEngine2D.CrossSegArc( le.ptUpLineStart, le.ptUpLineEnd, arc2,
                        ref p13, ref p14 );

                    arcRange = arc.UpEndAngle - arc.UpStartAngle;
                    if ( arc.UpEndAngle < arc.UpStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc1 = new Arc2D( arc.ptCenter, arc.OuterRadius, arc.UpStartAngle, arcRange );
                    arcRange = arc.DownEndAngle - arc.DownStartAngle;
                    if ( arc.DownEndAngle < arc.DownStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc2 = new Arc2D( arc.ptCenter, arc.InnerRadius, arc.DownStartAngle, arcRange );

                    int nResult3 = GeometryEngine2D.CrossSegArc( le.ptDownLineStart, le.ptDownLineEnd, arc1,
                        ref p21, ref p22 );
                    int nResult4 = GeometryEngine2D.CrossSegArc( le.ptDownLineStart, le.ptDownLineEnd, arc2,
                        ref p23, ref p24 );

                    arcRange = arc.EndAngle - arc.StartAngle;
                    if ( arc.EndAngle < arc.StartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    // The centre-line radius is the mean of the outer and inner radii. Its full
                    // circle is crossed with the straight beam's infinite centre line, giving two
                    // candidate crossings; the arc range built here is not passed to that call.
                    arc1 = new Arc2D( arc.ptCenter, 0.5 * ( arc.OuterRadius + arc.InnerRadius ), arc.StartAngle, arcRange );
                    GeometryEngine2D.CrossLineCircle( new Line2D( le.ptStart, le.ptEnd ),
                        arc1.Center, arc1.Radius,
                        ref ptInter1, ref ptInter2 );

                    // Every pattern accepted here has nResult1 == 1, and every pattern in the next
                    // block has nResult1 of 0 or 2, so a line and arc pair adds at most one entry.
                    if ( ( nResult1 == 1 && nResult2 == 1 && nResult3 == 1 && nResult4 == 1 ) ||
                        ( nResult1 == 1 && nResult2 == 1 && nResult3 == 0 && nResult4 == 0 ) ||
                        ( nResult1 == 1 && nResult2 == 0 && nResult3 == 1 && nResult4 == 0 ) )
                    {
                        // 找到梁L和弧梁arc相交的点

                        // 求靠近左端的交点
                        if ( GeometryEngine2D.Dist2P( p11, ptInter1 ) > GeometryEngine2D.Dist2P( p11, ptInter2 ) )
                        {
                            Point2D temp = ptInter1;
                            ptInter1 = ptInter2;
                            ptInter2 = temp;
                        }

                        {
                            // 旋转角度一
                            double angle1 = GeometryEngine2D.Degree( le.ptStart, le.ptEnd );

                            // 旋转角度二
                            double angle2 = GeometryEngine2D.Degree( arc.ptCenter, ptInter1 ) + 90;

                            // 生成相应箍筋的矩形
                            Polyline2D pl = AddStirrup( le.Width, arc.Width );
                            listPL.Add( pl );
                            listAngle1.Add( angle1 );
                            listAngle2.Add( angle2 );
                            listCross.Add( ptInter1 );
                        }
                    }

                    if ( ( nResult1 == 2 && nResult2 == 2 && nResult3 == 2 && nResult4 == 2 ) ||
                       ( nResult1 == 0 && nResult2 == 0 && nResult3 == 2 && nResult4 == 2 ) ||
                       ( nResult1 == 2 && nResult2 == 2 && nResult3 == 0 && nResult4 == 0 ) ||
                       ( nResult1 == 0 && nResult2 == 2 && nResult3 == 0 && nResult4 == 2 ) ||
                       ( nResult1 == 2 && nResult2 == 0 && nResult3 == 2 && nResult4 == 0 ) )
                    {
                        // 找到梁L和弧梁arc相交的点

                        // 求靠近右端的交点
                        if ( GeometryEngine2D.Dist2P( p12, ptInter2 ) > GeometryEngine2D.Dist2P( p12, ptInter1 ) )
                        {
                            Point2D temp = ptInter1;
                            ptInter1 = ptInter2;
                            ptInter2 = temp;
                        }

                        {
                            // 旋转角度一
                            double angle1 = GeometryEngine2D.Degree( le.ptStart, le.ptEnd );

                            // 旋转角度二
                            double angle2 = GeometryEngine2D.Degree( arc.ptCenter, ptInter2 ) + 90;

                            // 生成相应箍筋的矩形
                            Polyline2D pl = AddStirrup( le.Width, arc.Width );
                            listPL.Add( pl );
                            listAngle1.Add( angle1 );
                            listAngle2.Add( angle2 );
                            listCross.Add( ptInter2 );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 弧梁之间相交
        /// </summary>
        /// <param name="listArcEntity"></param>
        void ArcEntityCross( System.Collections.ArrayList listArcEntity, ref System.Collections.ArrayList listPL, ref System.Collections.ArrayList listCross, ref System.Collections.ArrayList listAngle1, ref System.Collections.ArrayList listAngle2 )
        {
            // Each unordered pair of arc beams is tested once, with the same edge-pattern scheme
            // as LineArcEntityCross; both angles are tangents taken at the chosen crossing.
            for ( int i = 0; i < listArcEntity.Count; i++ )
            {
                for ( int j = i + 1; j < listArcEntity.Count; j++ )
                {
                    ArcEntity ae1 = (ArcEntity)listArcEntity[i];
                    ArcEntity ae2 = (ArcEntity)listArcEntity[j];

                    Point2D ptInter1 = Point2D.ZERO, ptInter2 = Point2D.ZERO;
                    Point2D p11 = Point2D.ZERO, p12 = Point2D.ZERO, p13 = Point2D.ZERO, p14 = Point2D.ZERO, p21 = Point2D.ZERO, p22 = Point2D.ZERO, p23 = Point2D.ZERO, p24 = Point2D.ZERO;

                    double arcRange = ae1.UpEndAngle - ae1.UpStartAngle;
                    if ( ae1.UpEndAngle < ae1.UpStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    Arc2D arc1 = new Arc2D( ae1.ptCenter, ae1.OuterRadius, ae1.UpStartAngle, arcRange );

                    arcRange = ae2.UpEndAngle - ae2.UpStartAngle;
                    if ( ae2.UpEndAngle < ae2.UpStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    Arc2D arc2 = new Arc2D( ae2.ptCenter, ae2.OuterRadius, ae2.UpStartAngle, arcRange );
                    // nResult1 to nResult4 are the outer-outer, outer-inner, inner-outer and
                    // inner-inner crossings of the first and second arc.
                    int nResult1 = GeometryEngine2D.CrossArcArc( arc1, arc2,
                        ref p11, ref p12 );

                    arcRange = ae1.UpEndAngle - ae1.UpStartAngle;
                    if ( ae1.UpEndAngle < ae1.UpStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc1 = new Arc2D( ae1.ptCenter, ae1.OuterRadius, ae1.UpStartAngle, arcRange );

                    arcRange = ae2.DownEndAngle - ae2.DownStartAngle;
                    if ( ae2.DownEndAngle < ae2.DownStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc2 = new Arc2D( ae2.ptCenter, ae2.InnerRadius, ae2.DownStartAngle, arcRange );
                    int nResult2 = GeometryEngine2D.CrossArcArc( arc1, arc2,
                        ref p13, ref p14 );

                    arcRange = ae1.DownEndAngle - ae1.DownStartAngle;
                    if ( ae1.DownEndAngle < ae1.DownStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc1 = new Arc2D( ae1.ptCenter, ae1.InnerRadius, ae1.DownStartAngle, arcRange );

                    arcRange = ae2.UpEndAngle - ae2.UpStartAngle;
                    if ( ae2.UpEndAngle < ae2.UpStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc2 = new Arc2D( ae2.ptCenter, ae2.OuterRadius, ae2.UpStartAngle, arcRange );
                    int nResult3 = GeometryEngine2D.CrossArcArc( arc1, arc2,
                        ref p21, ref p22 );

                    arcRange = ae1.DownEndAngle - ae1.DownStartAngle;
                    if ( ae1.DownEndAngle < ae1.DownStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc1 = new Arc2D( ae1.ptCenter, ae1.InnerRadius, ae1.DownStartAngle, arcRange );

                    arcRange = ae2.DownEndAngle - ae2.DownStartAngle;
                    if ( ae2.DownEndAngle < ae2.DownStartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc2 = new Arc2D( ae2.ptCenter, ae2.InnerRadius, ae2.DownStartAngle, arcRange );
                    int nResult4 = GeometryEngine2D.CrossArcArc( arc1, arc2,
                        ref p23, ref p24 );

                    arcRange = ae1.EndAngle - ae1.StartAngle;
                    if ( ae1.EndAngle < ae1.StartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    arc1 = new Arc2D( ae1.ptCenter, 0.5 * ( ae1.OuterRadius + ae1.InnerRadius ), ae1.StartAngle, arcRange );

                    arcRange = ae2.EndAngle - ae2.StartAngle;
                    if ( ae2.EndAngle < ae2.StartAngle )
                    {
                        arcRange += 2.0 * Math.PI;
                    }
                    Arc2D arc3 = new Arc2D( ae2.ptCenter, 0.5 * ( ae2.OuterRadius + ae2.InnerRadius ), ae2.StartAngle, arcRange );
                    // The two centre-line circles are intersected as full circles to get the two
                    // candidate crossings.
                    GeometryEngine2D.CrossCircleCircle( arc1.Center, arc1.Radius,
                        arc3.Center, arc3.Radius,
                        ref ptInter1, ref ptInter2 );

                    // As in the line and arc case, nResult1 == 1 here and nResult1 of 0 or 2 in
                    // the next block keep the two blocks exclusive.
                    if ( ( nResult1 == 1 && nResult2 == 1 && nResult3 == 1 && nResult4 == 1 ) ||
                        ( nResult1 == 1 && nResult2 == 1 && nResult3 == 0 && nResult4 == 0 ) ||
                        ( nResult1 == 1 && nResult2 == 0 && nResult3 == 1 && nResult4 == 0 ) )
                    {
                        // 找到两弧梁相交的点

                        // 求靠近左端的交点
                        if ( GeometryEngine2D.Dist2P( p11, ptInter1 ) > GeometryEngine2D.Dist2P( p11, ptInter2 ) )
                        {
                            Point2D temp = ptInter1;
                            ptInter1 = ptInter2;
                            ptInter2 = temp;
                        }

                        {
                            // 旋转角度一
                            double angle1 = GeometryEngine2D.Degree( ae1.ptCenter, ptInter1 ) + 90;

                            // 旋转角度二
                            double angle2 = GeometryEngine2D.Degree( ae2.ptCenter, ptInter1 ) + 90;

                            // 生成相应箍筋的矩形
                            Polyline2D pl = AddStirrup( ae1.Width, ae2.Width );
                            listPL.Add( pl );
                            listAngle1.Add( angle1 );
                            listAngle2.Add( angle2 );
                            listCross.Add( ptInter1 );
                        }
                    }

                    if ( ( nResult1 == 2 && nResult2 == 2 && nResult3 == 2 && nResult4 == 2 ) ||
                        ( nResult1 == 0 && nResult2 == 0 && nResult3 == 2 && nResult4 == 2 ) ||
                        ( nResult1 == 2 && nResult2 == 2 && nResult3 == 0 && nResult4 == 0 ) ||
                        ( nResult1 == 0 && nResult2 == 2 && nResult3 == 0 && nResult4 == 2 ) ||
                        ( nResult1 == 2 && nResult2 == 0 && nResult3 == 2 && nResult4 == 0 ) )
                    {
                        // 找到两弧梁相交的点

                        // 求靠近右端的交点
                        if ( GeometryEngine2D.Dist2P( p12, ptInter2 ) > GeometryEngine2D.Dist2P( p12, ptInter1 ) )
                        {
                            Point2D temp = ptInter1;
                            ptInter1 = ptInter2;
                            ptInter2 = temp;
                        }

                        {
                            // 旋转角度一
                            double angle1 = GeometryEngine2D.Degree( ae1.ptCenter, ptInter2 ) + 90;

                            // 旋转角度二
                            double angle2 = GeometryEngine2D.Degree( ae2.ptCenter, ptInter2 ) + 90;

                            // 生成相应箍筋的矩形
                            Polyline2D pl = AddStirrup( ae1.Width, ae2.Width );
                            listPL.Add( pl );
                            listAngle1.Add( angle1 );
                            listAngle2.Add( angle2 );
                            listCross.Add( ptInter2 );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 求折线矩形：只有矩形顶点，无凸度
        /// </summary>
        /// <param name="dW1">宽度1</param>
        /// <param name="dW2">宽度2</param>
        internal static Polyline2D AddStirrup( double dW1, double dW2 )
        {
            // Builds a six-vertex outline around the origin, symmetric about the y axis, with x
            // scaled by dW2 and y by dW1. Example: dW1 300 and dW2 600 give (−700, −99.99), (−400,
            // −99.99), (−200, 99.99), (200, 99.99), (400, −99.99) and (700, −99.99).
            double dWidth1 = dW1;
            double dWidth2 = dW2;

            Polyline2D pline = new Polyline2D();
            pline.AddVertex( new Point2D( -1.1666666666666667 * dWidth2, -0.3333 * dWidth1 ) );
            pline.AddVertex( new Point2D( -0.6666666666666666 * dWidth2, -0.3333 * dWidth1 ) );
            pline.AddVertex( new Point2D( -0.3333333333333333 * dWidth2, 0.3333 * dWidth1 ) );
            pline.AddVertex( new Point2D( 0.3333333333333333 * dWidth2, 0.3333 * dWidth1 ) );
            pline.AddVertex( new Point2D( 0.6666666666666666 * dWidth2, -0.3333 * dWidth1 ) );
            pline.AddVertex( new Point2D( 1.1666666666666667 * dWidth2, -0.3333 * dWidth1 ) );
            return pline;
        }

        protected override string GetPrompt( int nStepNo )
        {
            string prompt = string.Empty;

            // Steps 1 and 2 have prompts; any other step returns an empty string.
            switch ( nStepNo )
            {
                case 1:
                    prompt = AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.CmdBeamAddtionalStirrup.Switch Type}" );
                    break;
                case 2:
                    prompt = AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.CmdBeamAddtionalStirrup.Switch Direction}" );
                    break;
            }

            return prompt;
        }

        public override void InputDispose( string strIn )
        {
            // f and s, matched case-insensitively, are handled only in step 2. They fix
            // nDirection, set bInputDir so later picks and cursor moves no longer change it, and
            // refresh the view so the preview redraws.
            if ( 2 == nStep )
            {
                // 输入方向
                if ( strIn.ToLower() == "f" )
                {
                    bInputDir = true;
                    nDirection = 1;	// 第一个方向
                    axvdpro.ReFresh();
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo( AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.CmdBeamAddtionalStirrup.First Direction}" ) + "\n" );
                    return;
                }
                else if ( strIn.ToLower() == "s" )
                {
                    bInputDir = true;
                    nDirection = 2;	// 第二个方向
                    axvdpro.ReFresh();
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo( AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.CmdBeamAddtionalStirrup.Second Direction}" ) + "\n" );
                    return;
                }
            }

            //由于加密箍筋中有坐标输入的过程，故此处输入位置前要加以判断
            if ( axvdpro.PostCommandString( strIn ) )
            {
                //调用坐标输入解析器解析输入值
                string id = "Position";
                //检测输入值是否合法
                int nCkeck = CheckRegEx( strIn, id );
                if ( 1 > nCkeck )
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo( AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.Invalid Point}" ) + "\n" );
                }
            }
        }
    }
}
