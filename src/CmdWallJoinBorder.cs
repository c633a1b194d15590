/*
 * Lets the user pick two wall-border entities, each a line or an arc, and then edits them so they
 * meet. Each pair is either trimmed or extended to a common intersection point, or, for two arcs
 * with the same centre and radius, merged into one arc. Execute runs two selection loops and keeps
 * the picked entities in f1 and f2. The click points are passed to JoinFigFig as the points to
 * keep, and it sends the pair to JoinLineLine, JoinArcArc or JoinLineArc. AfterExecute clears the
 * highlights afterwards, so it depends on f1 and f2 still holding the picked entities.
 */
using System;
using BELSAZO.DrawLib;
using BELSAZO.CAD;
using BELSAZO.CAD.Command;
using VDrawI5;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
	internal class CmdWallJoinBorder : AbstractParameterDesignCmd
	{
		/// <summary>
		/// First picked entity. It is kept after Execute so AfterExecute can clear its ghost
		/// highlight.
		/// </summary>
		private vdFigure f1;
		/// <summary>
		/// Second picked entity. AfterExecute also resets its highlight, although Execute never
		/// ghosts it.
		/// </summary>
		private vdFigure f2;
		
		public CmdWallJoinBorder()
		{
			this.strID = "LJQX";
		}
		public override void Initialize()
		{
			// Execute only prompts while these fields are null, so without this reset a later run
			// would skip selection and reuse the previous entities.
			this.f1 = null;
			this.f2 = null;
			base.Initialize ();
		}
		public override bool Execute()
		{
			object oPoint1 = null;
			
			// Loops until an accepted entity is picked. If the user cancels, or GetEntity returns
			// nothing, the command ends with false.
			while( this.f1 ==null )
			{
				this.axvdpro.Prompt( "select first wall border" );
				// GetEntity also fills oPoint1 with the click location, and that point later
				// decides which part of f1 survives.
				this.f1 = axvdpro.Utility.GetEntity( ref oPoint1 );
				if( this.AfterWaitInput() == true ) return false;
				if( this.f1 == null )
					return false;
				
				// The entity is ghosted as soon as it is picked. If the wall-border checks reject
				// it, the ghost is removed again before the field is cleared.
				this.f1.HighLight = VdConstHighLight.vdhlGhosted;
				this.f1.Invalidate();
				if( !this.IsWallBorderArc( this.f1 ) && !this.IsWallBorderLine( this.f1 ) )
				{
					this.f1.HighLight = VdConstHighLight.vdhlNormal;
					this.f1.Invalidate();
					this.f1 = null;
					this.Notice( "invalid entity,re-select" );
				}
			}
			
			object oPoint2 = null;
			while( this.f2 ==null )
			{
				this.axvdpro.Prompt( "select second wall border" );
				this.f2 = axvdpro.Utility.GetEntity( ref oPoint2 );
				if( this.AfterWaitInput() == true ) return false;
				if( this.f2 == null )
					return false;
				// A pick is rejected only when all three tests hold: it is not an arc border, it
				// is not a line border, and its layer differs from f1's.
				if( !this.IsWallBorderArc( this.f2 ) && !this.IsWallBorderLine( this.f2 ) && this.f2.LayerName != this.f1.LayerName )
				{
					this.f2 = null;
					this.Notice( "invalid entity,re-select" );
				}
			}
			
			// The click points are cast to coordinate arrays, and the geometric edit's success
			// becomes the command's result.
			return this.JoinFigFig( this.f1, ( double[] )oPoint1, this.f2, ( double[] )oPoint2 );
		}
		public override void AfterExecute()
		{
			// Either field may still be null here, because Execute can return before one or both
			// picks succeed.
			if( this.f1 != null )
			{
				this.f1.HighLight = VdConstHighLight.vdhlNormal;
			}
			if( this.f2 != null )
			{
				this.f2.HighLight = VdConstHighLight.vdhlNormal;
			}
			this.axvdpro.Redraw();
			base.AfterExecute();
		}
		private void Notice( string str )
		{
			// The message is translated through ConvertPrompt, then a newline is appended so each
			// notice takes its own line in the history output.
			str = this.ConvertPrompt( str );
			Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo( str+"\n" );
		}
		public override string ConvertPrompt( string strPrompt )
		{
			// Any text not listed in the switch comes back as an empty string.
			string result = string.Empty;
			
			switch( strPrompt )
			{
				case "select first wall border":
					result = AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.CmdWallJoinBorder.select first wall border}" );
					break;
				case "select second wall border":
					result = AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.CmdWallJoinBorder.select second wall border}" );
					break;
				case "invalid entity,re-select":
					result = AbstractCmd.stringParserService.Parse( "${res:CMD.Prompt.CmdWallJoinBorder.invalid entity,re-select}" );
					break;
			}
			return result;
		}

		//联结2图素（1、2-直线直线；2、2-弧弧；3、直线，弧）
		//f1，f2： 两个图素
		//remainPt1：为保留的图素集（f1,f2）中要保留的那部分图素的“任意一点” --- 这里利用这个点是否在第一点之前或最后一点之后来判断
		public bool JoinFigFig( vdFigure f1, double[] remainPt1, vdFigure f2, double[] remainPt2 )
		{
			// Each as-cast yields null for the other type, so exactly one of the branches below
			// can match a given line/arc combination.
			vdLine l1 = f1 as vdLine;
			vdArc a1 = f1 as vdArc;
			vdLine l2 = f2 as vdLine;
			vdArc a2 = f2 as vdArc;
			if( l1 != null && l2 != null )//直线直线
			{
				return this.JoinLineLine( l1, remainPt1, l2, remainPt2 );
			}
			else if( a1 != null && a2 != null )//弧弧
			{
				return this.JoinArcArc( a1, remainPt1, a2, remainPt2 );
			}
			else if( l1 != null && a2 != null ) //直线弧
			{
				return this.JoinLineArc( l1, remainPt1, a2, remainPt2 );
			}
			else if( a1 != null && l2 != null ) //直线弧
			{
				// The mixed case in this order is swapped so JoinLineArc always receives the line
				// first, and the click points are swapped with their entities.
				return this.JoinLineArc( l2, remainPt2, a1, remainPt1 );
			}
			// Any other pair of entity types is left unchanged and reported as a failure.
			return false;
		}
		//中心线联结
		public bool JoinLineLine( vdLine lin1, double[] remainPt1, vdLine lin2, double[] remainPt2 )
		{
			// With both ends extended, the segments act as infinite lines. A null result leaves
			// both lines unchanged and returns false.
			double[,] jdPoints = lin1.IntersectWith( lin2, VdConstInters.vdextendBoth ) as double[,];
			if( jdPoints != null )
			{
				// Only the first reported intersection is used. The same point p is applied to
				// both lines so they end up touching.
				Point2D p = new Point2D( jdPoints[0,0], jdPoints[0,1] );
				Point2D p1 = ( Point2D )( double[] )lin1.StartPoint;
				Point2D p2 = ( Point2D )( double[] )lin1.EndPoint;
				// The click is projected onto lin1's infinite line so its position can be compared
				// along the segment.
				Point2D rm1 = GeometryEngine2D.Point2Line( ( Point2D )remainPt1, new Line2D( p1, p2 ) );
				// The intersection lies inside the segment, so the line is trimmed, keeping the
				// side that holds the projected click. For example, with p1=(0,0), p2=(10,0),
				// p=(4,0) and a click at (2,1), rm1=(2,0) lies on p1..p, so EndPoint becomes
				// (4,0).
				if( GeometryEngine2D.IsOnSeg( p, p1, p2 ) )
				{
					if( GeometryEngine2D.IsOnSeg( rm1, p1, p ) )
					{
						lin1.EndPoint = ( double[] )p;
					}
					else if( GeometryEngine2D.IsOnSeg( rm1, p, p2 ) )
					{
						lin1.StartPoint = ( double[] )p;
					}
					else
					{
						// The projected click lies beyond both ends. The kept side is the one
						// whose endpoint is nearer the click, and the other end moves to p.
						double l01 = GeometryEngine2D.Dist2P( rm1, p1 );
						double l02 = GeometryEngine2D.Dist2P( rm1, p2 );
						if( l01 > l02 )
						{
							lin1.StartPoint = ( double[] )p;
						}
						else
						{
							lin1.EndPoint = ( double[] )p;
						}
					}
				}
				else
				{
					// The intersection lies outside the segment, so the endpoint nearer to p moves
					// onto it. For example, with p1=(0,0), p2=(10,0) and p=(15,0), l0i=15 exceeds
					// l0j=5, so EndPoint becomes (15,0).
					double l0i = GeometryEngine2D.Dist2P( p, p1 );
					double l0j = GeometryEngine2D.Dist2P( p, p2 );
					if( l0i > l0j )
					{
						lin1.EndPoint = ( double[] )p;
					}
					else
					{
						lin1.StartPoint = ( double[] )p;
					}
				}
				lin1.Update();
				
				// lin2 is adjusted by exactly the same rules, using its own click point.
				p1 = ( Point2D )( double[] )lin2.StartPoint;
				p2 = ( Point2D )( double[] )lin2.EndPoint;
				Point2D rm2 = GeometryEngine2D.Point2Line( ( Point2D )remainPt2, new Line2D( p1, p2 ) );
				if( GeometryEngine2D.IsOnSeg( p, p1, p2 ) )
				{
					if( GeometryEngine2D.IsOnSeg( rm2, p1, p ) )
					{
						lin2.EndPoint = ( double[] )p;
					}
					else if( GeometryEngine2D.IsOnSeg( rm2, p, p2 ) )
					{
						lin2.StartPoint = ( double[] )p;
					}
					else
					{
						double l01 = GeometryEngine2D.Dist2P( rm2, p1 );
						double l02 = GeometryEngine2D.Dist2P( rm2, p2 );
						if( l01 > l02 )
						{
							lin2.StartPoint = ( double[] )p;
						}
						else
						{
							lin2.EndPoint = ( double[] )p;
						}
					}
				}
				else
				{
					double l0i = GeometryEngine2D.Dist2P( p, p1 );
					double l0j = GeometryEngine2D.Dist2P( p, p2 );
					if( l0i > l0j )
					{
						lin2.EndPoint = ( double[] )p;
					}
					else
					{
						lin2.StartPoint = ( double[] )p;
					}
				}
				lin2.Update();
				return true;
			}
			return false;
		}
		//中心弧联结
		public bool JoinArcArc( vdArc arc1, double[] remainPt1, vdArc arc2, double[] remainPt2 )
		{
			// This tolerance is used both for the centre distance and for the radius difference.
			double precision = 0.0001;
			//判断是否同心
			double l = GeometryEngine2D.Dist2P( ( Point2D )( double[] )arc1.CenterPoint, ( Point2D )( double[] )arc2.CenterPoint );
			// Arcs are merged only when the centres coincide within precision and the radii
			// match. Two arcs with the same centre but different radii go to the intersection branch.
			if( l < precision &&
			    Math.Abs( arc1.Radius - arc2.Radius ) < precision )
			{
				// The counterclockwise sweep from start to end is brought into [0, 2π). For
				// example, start 5.5 and end 0.5 give -5 + 2π ≈ 1.283.
				double arc1Angle = arc1.EndAngle - arc1.StartAngle;
				if( arc1Angle < 0 )
				{
					arc1Angle += 2 * Math.PI;
				}
				
				double arc2Angle = arc2.EndAngle - arc2.StartAngle;
				if( arc2Angle < 0 )
				{
					arc2Angle += 2 * Math.PI;
				}
				
				// On equal sweeps the strict comparison makes arc2 the long arc.
				vdArc longArc = arc1Angle > arc2Angle ? arc1 : arc2;
				vdArc shortArc = arc1Angle > arc2Angle ? arc2 : arc1;
				
				
				arc1Angle = Math.Max( arc1Angle, arc2Angle );
				arc2Angle = Math.Min( arc1Angle, arc2Angle );
				
				// Here the short arc's start falls inside the long arc.
				if( this.IsInAngle( shortArc.StartAngle, longArc.StartAngle, longArc.EndAngle, true ) )
				{
					if( this.IsInAngle( shortArc.EndAngle, longArc.StartAngle, longArc.EndAngle, true ) )
					{
						// The second test checks the short arc's end against its own range, which
						// the endpoint tolerance in IsInAngle always accepts. Erasure therefore
						// depends only on whether the long arc's start lies outside the short arc.
						if( !this.IsInAngle( longArc.StartAngle, shortArc.StartAngle, shortArc.EndAngle, true ) ||
						    !this.IsInAngle( shortArc.EndAngle, shortArc.StartAngle, shortArc.EndAngle, true ) )
						{
							shortArc.Erase();
						}
						
						return true;
					}
					// The two arcs overlap, with the short one running past the long one's end.
					// The long arc is extended to the short arc's end, and the short arc is
					// removed.
					longArc.EndAngle = shortArc.EndAngle;
					longArc.Update();
					shortArc.Erase();
					return true;
				}
				else
				{
					// This is the mirror case, where the short arc hangs off the long arc's start.
					if( this.IsInAngle( shortArc.EndAngle, longArc.StartAngle, longArc.EndAngle, true ) )
					{
						longArc.StartAngle = shortArc.StartAngle;
						longArc.Update();
						shortArc.Erase();
						return true;
					}
				}
				// Neither end of the short arc lies on the long arc, so arc2's click decides which
				// gap arc1 grows across. For example, a click at 1.0 with arc2 spanning 0.8..2.0
				// gives 0.2 against 2.142 (after folding), so arc1's end moves to 2.0.
				Vector2D v1 = new Vector2D( ( Point2D )( double[] )arc2.CenterPoint, ( Point2D )remainPt2 );
				
				double middleAngle = v1.GetRad2PI - arc2.StartAngle;
				if( middleAngle < 0 )
				{
					middleAngle += 2 * Math.PI;
				}
				// Both offsets are folded into [0, π) before they are compared.
				if( middleAngle >= Math.PI )
				{
					middleAngle -= Math.PI;
				}
				
				double middleAngle2 = v1.GetRad2PI - arc2.EndAngle;
				if( middleAngle2 < 0 )
				{
					middleAngle2 += 2 * Math.PI;
				}
				if( middleAngle2 >= Math.PI )
				{
					middleAngle2 -= Math.PI;
				}
				
				if( middleAngle < middleAngle2 )
				{
					arc1.EndAngle = arc2.EndAngle;
					arc1.Update();
					arc2.Erase();
				}
				else
				{
					arc1.StartAngle = arc2.StartAngle;
					arc1.Update();
					arc2.Erase();
				}
				
				return true;
			}
			else  //非同心圆弧
			{
				// With both ends extended, the arcs act as full circles. Only one or two
				// intersection points are handled, and any other result returns false.
				double[,] jdPoints = arc1.IntersectWith( arc2, VdConstInters.vdextendBoth ) as double[,];
				
				if( jdPoints != null )
				{
					if( jdPoints.GetLength( 0 ) == 1 ||
					    jdPoints.GetLength( 0 ) == 2 )
					{
						double[] realPoint = new double[2]{jdPoints[0, 0], jdPoints[0, 1]};
						if( jdPoints.GetLength( 0 ) == 2 )
						{
							double[] jdPoint1 = new double[2]{jdPoints[0, 0], jdPoints[0, 1]};
							double[] jdPoint2 = new double[2]{jdPoints[1, 0], jdPoints[1, 1]};
							// Of two intersections, the one with the smaller summed distance to
							// both click points is chosen. On a tie the first one is kept.
							double l01 = GeometryEngine2D.Dist2P( ( Point2D )remainPt1, ( Point2D )jdPoint1 ) + GeometryEngine2D.Dist2P( ( Point2D )remainPt2, ( Point2D )jdPoint1 );
							double l02 = GeometryEngine2D.Dist2P( ( Point2D )remainPt1, ( Point2D )jdPoint2 ) + GeometryEngine2D.Dist2P( ( Point2D )remainPt2, ( Point2D )jdPoint2 );
							realPoint = l01 > l02 ? jdPoint2 : jdPoint1;
						}
						
						
						
						Vector2D v1 = new Vector2D( ( Point2D )( double[] )arc1.CenterPoint, ( Point2D )realPoint );//指向交点的方向
						double realVectorAngle = v1.GetRad2PI;
						Vector2D v2 = new Vector2D( ( Point2D )( double[] )arc1.CenterPoint, ( Point2D )remainPt1 );//指向保留点的方向
						double remainVectorAngle = v2.GetRad2PI;
						
						// Angles are measured from arc1's start, so the arc itself covers
						// 0..arc1Angle.
						realVectorAngle -= arc1.StartAngle;
						if( realVectorAngle < 0 )
						{
							realVectorAngle += 2 * Math.PI;
						}
						remainVectorAngle -= arc1.StartAngle;
						if( remainVectorAngle < 0 )
						{
							remainVectorAngle += 2 * Math.PI;
						}
						double arc1Angle = arc1.EndAngle - arc1.StartAngle;
						if( arc1Angle < 0 )
						{
							arc1Angle += 2 * Math.PI;
						}
						
						// These folded values compare how far the click lies from the start side
						// and from the end side when the click is outside the arc.
						double remainVectorAngleMore = remainVectorAngle;
						if( remainVectorAngleMore >= Math.PI )
						{
							remainVectorAngleMore -= Math.PI;
						}
						double arc1AngleMore = Math.Abs( remainVectorAngle - arc1Angle );
						if( arc1AngleMore >= Math.PI )
						{
							arc1AngleMore -= Math.PI;
						}
						
						// The intersection lies on the arc, so it is trimmed, keeping the part
						// that holds the click. For example, with a span of 0..π, the intersection
						// at π/2 and a click at π/4, EndAngle becomes π/2.
						if( realVectorAngle >= 0 && realVectorAngle <= arc1Angle )
						{
							if( remainVectorAngle >= 0 &&
							    remainVectorAngle < realVectorAngle )
							{
								arc1.EndAngle = realVectorAngle + arc1.StartAngle;
								arc1.Update();
							}
							else if( remainVectorAngle >= realVectorAngle &&
							         remainVectorAngle <= arc1Angle )
							{
								arc1.StartAngle = realVectorAngle + arc1.StartAngle;
								arc1.Update();
							}
							else
							{
								if( remainVectorAngleMore < arc1AngleMore )
								{
									arc1.EndAngle = realVectorAngle + arc1.StartAngle;
									arc1.Update();
								}
								else
								{
									arc1.StartAngle = realVectorAngle + arc1.StartAngle;
									arc1.Update();
								}
							}
						}
						else
						{
							// The intersection lies off the arc, so it is extended. For example,
							// with a span of 0..π/2, the intersection at 3π/4 and a click at 1.2,
							// 1.2 is not below |1.2 − 1.571| = 0.371, so EndAngle becomes 3π/4.
							if( remainVectorAngleMore < arc1AngleMore )
							{
								arc1.StartAngle = realVectorAngle + arc1.StartAngle;
								arc1.Update();
							}
							else
							{
								arc1.EndAngle = realVectorAngle + arc1.StartAngle;
								arc1.Update();
							}
						}
						
						// arc2 goes through the same steps toward the same point. The variable
						// arc1Angle is reused here to hold arc2's sweep.
						v1 = new Vector2D( ( Point2D )( double[] )arc2.CenterPoint, ( Point2D )realPoint );//指向交点的方向
						realVectorAngle = v1.GetRad2PI;
						v2 = new Vector2D( ( Point2D )( double[] )arc2.CenterPoint, ( Point2D )remainPt2 );//指向保留点的方向
						remainVectorAngle = v2.GetRad2PI;
						
						realVectorAngle -= arc2.StartAngle;
						if( realVectorAngle < 0 )
						{
							realVectorAngle += 2 * Math.PI;
						}
						remainVectorAngle -= arc2.StartAngle;
						if( remainVectorAngle < 0 )
						{
							remainVectorAngle += 2 * Math.PI;
						}
						arc1Angle = arc2.EndAngle - arc2.StartAngle;
						if( arc1Angle < 0 )
						{
							arc1Angle += 2 * Math.PI;
						}
						
						remainVectorAngleMore = remainVectorAngle;
						if( remainVectorAngleMore >= Math.PI )
						{
							remainVectorAngleMore -= Math.PI;
						}
						arc1AngleMore = Math.Abs( remainVectorAngle - arc1Angle );
						if( arc1AngleMore >= Math.PI )
						{
							arc1AngleMore -= Math.PI;
						}
						
						if( realVectorAngle >= 0 && realVectorAngle <= arc1Angle )
						{
							if( remainVectorAngle >= 0 &&
							    remainVectorAngle < realVectorAngle )
							{
								arc2.EndAngle = realVectorAngle + arc2.StartAngle;
								arc2.Update();
							}
							else if( remainVectorAngle >= realVectorAngle &&
							         remainVectorAngle <= arc1Angle )
							{
								arc2.StartAngle = realVectorAngle + arc2.StartAngle;
								arc2.Update();
							}
							else
							{
								if( remainVectorAngleMore < arc1AngleMore )
								{
									arc2.EndAngle = realVectorAngle + arc2.StartAngle;
									arc2.Update();
								}
								else
								{
									arc2.StartAngle = realVectorAngle + arc2.StartAngle;
									arc2.Update();
								}
							}
						}
						else
						{
							if( remainVectorAngleMore < arc1AngleMore )
							{
								arc2.StartAngle = realVectorAngle + arc2.StartAngle;
								arc2.Update();
							}
							else
							{
								arc2.EndAngle = realVectorAngle + arc2.StartAngle;
								arc2.Update();
							}
						}
						return true;
					}
					
					return false;
				}
				return false;
				
			}
		}
		//是否在角度范围内（弧度）
		private bool IsInAngle( double angle, double startAngle, double endAngle, bool isCcw )
		{
			// Matches within this tolerance of either boundary count as inside, before any range
			// test is done.
			double precision = 0.0001;
			// All three angles are brought into [0, 2π), so inputs that have wrapped any number of
			// turns can be compared.
			for( ; angle < 0; )
			{
				angle += 2 * Math.PI;
			}
			for( ; angle >= 2 * Math.PI; )
			{
				angle -= 2 * Math.PI;
			}
			
			for( ; startAngle < 0; )
			{
				startAngle += 2 * Math.PI;
			}
			for( ; startAngle >= 2 * Math.PI; )
			{
				startAngle -= 2 * Math.PI;
			}
			
			for( ; endAngle < 0; )
			{
				endAngle += 2 * Math.PI;
			}
			for( ; endAngle >= 2 * Math.PI; )
			{
				endAngle -= 2 * Math.PI;
			}
			
			if( Math.Abs( startAngle - angle ) < precision ||
			    Math.Abs( endAngle - angle ) < precision )
			{
				return true;
			}
			// When the direction is clockwise the bounds are swapped, so the range is always
			// measured counterclockwise from its new start.
			if( isCcw == false )
			{
				double lagAngleTemp = endAngle;
				endAngle = startAngle;
				startAngle = lagAngleTemp;
			}
			// The range is shifted so it starts at zero. For example, start 5.5, end 0.5 and angle
			// 0.2 give a span of 1.283 and an offset of 0.983, so the result is true.
			endAngle -= startAngle;
			if( endAngle < 0 )
			{
				endAngle += 2 * Math.PI;
			}
			angle -= startAngle;
			if( angle < 0 )
			{
				angle += 2 * Math.PI;
			}
			
			if( angle >= 0 &&
			    angle <= endAngle )
			{
				return true;
			}
			return false;
		}
		
		//已知圆心、起始点、结束点，逆时针，求包含角
		private double IncludeAngle( double[] center, double[] startPt, double[] endPt )
		{
			// This returns the counterclockwise turn from the start direction to the end
			// direction, folded into [0, π). For example, with the centre at the origin, start
			// (1,0) and end (0,−1), 3π/2 folds to π/2.
			Vector2D v1 = new Vector2D( ( Point2D )center, ( Point2D )startPt );
			Vector2D v2 = new Vector2D( ( Point2D )center, ( Point2D )endPt );
			double angle = v2.GetRad2PI - v1.GetRad2PI;
			if( angle < 0 )
			{
				angle += 2 * Math.PI;
			}
			if( angle >= Math.PI )
			{
				angle -= Math.PI;
			}
			return angle;
		}
		
		//中心弧线联结
		public bool JoinLineArc( vdLine line, double[] remainPt1, vdArc arc, double[] remainPt2 )
		{
			// The line is treated as infinite and the arc as a full circle. No result, or a count
			// other than one or two points, leaves both entities unchanged.
			double[,] jdPoints = line.IntersectWith( arc, VdConstInters.vdextendBoth ) as double[,];
			if( jdPoints == null )
			{
				return false;
			}
			if( jdPoints.GetLength( 0 ) == 1 || jdPoints.GetLength( 0 ) == 2 )
			{
				Point2D realPoint = new Point2D( jdPoints[0, 0], jdPoints[0, 1] );
				if( jdPoints.GetLength( 0 ) == 2 )
				{
					Point2D jdPoint1 = new Point2D( jdPoints[0, 0], jdPoints[0, 1] );
					Point2D jdPoint2 = new Point2D( jdPoints[1, 0], jdPoints[1, 1] );
					double l01 = GeometryEngine2D.Dist2P( ( Point2D )remainPt1, jdPoint1 ) + GeometryEngine2D.Dist2P( ( Point2D )remainPt2, jdPoint1 );
					double l02 = GeometryEngine2D.Dist2P( ( Point2D )remainPt1, jdPoint2 ) + GeometryEngine2D.Dist2P( ( Point2D )remainPt2, jdPoint2 );
					// The intersection is chosen the same way as in JoinArcArc, by the smallest
					// summed distance to both click points.
					realPoint = l01 > l02 ? jdPoint2 : jdPoint1;
				}
				
				///调整line，确定要删除的部分
				Point2D p1 = ( Point2D )( double[] )line.StartPoint;
				Point2D p2 = ( Point2D )( double[] )line.EndPoint;
				Point2D rm1 = GeometryEngine2D.Point2Line( ( Point2D )remainPt1, new Line2D( p1, p2 ) );
				// The line is trimmed or extended by the same rules as in JoinLineLine, so the
				// line and the arc end at the same realPoint.
				if( GeometryEngine2D.IsOnSeg( realPoint, p1, p2 ) )
				{
					if( GeometryEngine2D.IsOnSeg( rm1, p1, realPoint ) )
					{
						line.EndPoint = ( double[] )realPoint;
					}
					else if( GeometryEngine2D.IsOnSeg( rm1, realPoint, p2 ) )
					{
						line.StartPoint = ( double[] )realPoint;
					}
					else
					{
						double l01 = GeometryEngine2D.Dist2P( rm1, p1 );
						double l02 = GeometryEngine2D.Dist2P( rm1, p2 );
						if( l01 > l02 )
						{
							line.StartPoint = ( double[] )realPoint;
						}
						else
						{
							line.EndPoint = ( double[] )realPoint;
						}
					}
				}
				else
				{
					double l0i = GeometryEngine2D.Dist2P( realPoint, p1 );
					double l0j = GeometryEngine2D.Dist2P( realPoint, p2 );
					if( l0i > l0j )
					{
						line.EndPoint = ( double[] )realPoint;
					}
					else
					{
						line.StartPoint = ( double[] )realPoint;
					}
				}
				line.Update();
				///调整arc，确定要删除的部分
				Vector2D v1 = new Vector2D( ( Point2D )( double[] )arc.CenterPoint, ( Point2D )realPoint );//指向交点的方向
				double realVectorAngle = v1.GetRad2PI;
				Vector2D v2 = new Vector2D( ( Point2D )( double[] )arc.CenterPoint, ( Point2D )remainPt2 );//指向保留点的方向
				double remainVectorAngle = v2.GetRad2PI;
				
				realVectorAngle -= arc.StartAngle;
				if( realVectorAngle < 0 )
				{
					realVectorAngle += 2 * Math.PI;
				}
				remainVectorAngle -= arc.StartAngle;
				if( remainVectorAngle < 0 )
				{
					remainVectorAngle += 2 * Math.PI;
				}
				double arcAngle = arc.EndAngle - arc.StartAngle;
				if( arcAngle < 0 )
				{
					arcAngle += 2 * Math.PI;
				}
				
				double remainVectorAngleMore = remainVectorAngle;
				if( remainVectorAngleMore >= Math.PI )
				{
					remainVectorAngleMore -= Math.PI;
				}
				double arc1AngleMore = Math.Abs( remainVectorAngle - arcAngle );
				if( arc1AngleMore >= Math.PI )
				{
					arc1AngleMore -= Math.PI;
				}
				
				if( realVectorAngle >= 0 && realVectorAngle <= arcAngle )
				{
					if( remainVectorAngle >= 0 &&
					    remainVectorAngle < realVectorAngle )
					{
						arc.EndAngle = realVectorAngle + arc.StartAngle;
						arc.Update();
					}
					else if( remainVectorAngle >= realVectorAngle &&
					         remainVectorAngle <= arcAngle )
					{
						arc.StartAngle = realVectorAngle + arc.StartAngle;
						arc.Update();
					}
					else
					{
						if( remainVectorAngleMore < arc1AngleMore )
						{
							arc.EndAngle = realVectorAngle + arc.StartAngle;
							arc.Update();
						}
						else
						{
							arc.StartAngle = realVectorAngle + arc.StartAngle;
							arc.Update();
						}
					}
				}
				else
				{
					if( remainVectorAngleMore < arc1AngleMore )
					{
						arc.StartAngle = realVectorAngle + arc.StartAngle;
						arc.Update();
					}
					else
					{
						arc.EndAngle = realVectorAngle + arc.StartAngle;
						arc.Update();
					}
				}
				
				return true;
			}
			return false;
		}
	}
}
