/*
 * Merges two linear dimensions (aligned, horizontal or their Ord variants) into one when they
 * share an endpoint. The first pick is kept in dim1 and highlighted, and the second pick is
 * repeated until CombineDim succeeds or the user cancels. CombineDim projects each dimension's
 * definition points onto its own dimension line and compares endpoints within a tolerance. It then
 * stretches dim1 over dim2's far point, rewrites its text and erases dim2. AfterExecute turns the
 * highlight off again.
 */
using System;
using BELSAZO.Common.Geometry2D;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdDimCombine.
	/// </summary>
    class CmdDimCombine:AbstractParameterDesignCmd
	{
        #region 变量
        /// <summary>
        /// Kept as a field so AfterExecute can remove the highlight set during Execute.
        /// </summary>
        private vdDimension dim1;
        private vdDimension dim2;
        #endregion
		public CmdDimCombine()
		{
			 strID="BZHHB";
		}
        public override bool Execute()
        {            
            // Changes the text height on the active dimension style itself, so every dimension
            // using that style is affected, not only the merged one.
            vdDimstyle dimStyle=axvdpro.ActiveDocument.DimStyles.FindName(axvdpro.ActiveDocument.ActiveDimStyle);
            dimStyle.TextHeight=ApplyScale(450);
            dim1=null;

            // 选取标注                        
            do
            {
                axvdpro.Prompt("Pick a dim to combine");
                object ip=null;
                vdFigure etOut=axvdpro.Utility.GetEntity(ref ip);
                // A null entity means the pick was cancelled; the command ends with false.
                if(etOut==null)
                {
                    return false;
                }   
                // Picks that are not dimensions are ignored silently and the loop asks again.
                if(etOut.Type=="VDDIMENSION")
                {
                    dim1=(vdDimension)etOut;
                    // Only the four linear types can be merged; anything else is reported and dim1
                    // is cleared so the loop repeats.
                    if(dim1.dimType!=VdConstDimType.VdConstAligned&&dim1.dimType!=VdConstDimType.VdConstAlignedOrd
                        &&dim1.dimType!=VdConstDimType.VdConstHorizontal&&dim1.dimType!=VdConstDimType.VdConstHorizontalOrd)
                    {
                        Notice("notice.nonLinear dim,continue pick dim");
                        dim1=null;
                    }                     
                }
            }while(dim1==null);
            // Highlighted so the user can see the first pick while choosing the second.
            dim1.HighLight=VdConstHighLight.VdConstHighLightOn;
            dim1.Invalidate();

            dim2=null;
            // Leaves only by cancelling or by a successful merge; a failed merge reports and
            // prompts for another dimension.
            while(true)
            {
                axvdpro.Prompt("Pick other dim to combine");
                object ip=null;
                vdFigure etOut=axvdpro.Utility.GetEntity(ref ip);
                if(etOut==null)
                {
                    return false;
                }   
                if(etOut.Type=="VDDIMENSION")
                {
                    dim2=(vdDimension)etOut;
                    if(dim2.dimType!=VdConstDimType.VdConstAligned&&dim2.dimType!=VdConstDimType.VdConstAlignedOrd
                        &&dim2.dimType!=VdConstDimType.VdConstHorizontal&&dim2.dimType!=VdConstDimType.VdConstHorizontalOrd)
                    {
                        Notice("notice.nonLinear dim,continue pick dim");
                        dim2=null;
                    }                       
                }
                if(dim2!=null)
                {
                    if(CombineDim())
                    {
                        return true;
                    }
                    Notice("notice.cannot combine");
                }
            }
        }
        private void Notice(string str)
        {
            str=ConvertPrompt(str);
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str+"\n");
        }  
      
        public override string ConvertPrompt(string strPrompt)
        {
            // Unlike the other commands, unknown keys map to an empty string here. The nonlinear
            // notice reuses a resource from the CmdDimDivide section.
            string strParse=string.Empty;
            switch(strPrompt)
            {
                case "Pick a dim to combine":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimCombine.Pick a dim to combine}");
                    break;
                case "Pick other dim to combine":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimCombine.Pick other dim to combine}");
                    break;
                case "notice.nonLinear dim,continue pick dim":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimDivide.notice.nonLinear dim,continue pick dim}");
                    break;
                case "notice.cannot combine":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimCombine.notice.cannot combine}");
                    break;
                
            }
            return strParse;
        }

        public override void AfterExecute()
        {
            if(dim1!=null)
            {
                dim1.HighLight=VdConstHighLight.VdConstHighLightOff;
                dim1.Invalidate();
            }
            base.AfterExecute();
        }

        private bool CombineDim()
        {
            // The whole condition is joined with &&, so it returns false only when neither
            // dimension is one of the four linear types; Execute has already filtered both picks.
            if(dim1.dimType!=VdConstDimType.VdConstAligned&&dim1.dimType!=VdConstDimType.VdConstAlignedOrd
                &&dim1.dimType!=VdConstDimType.VdConstHorizontal&&dim1.dimType!=VdConstDimType.VdConstHorizontalOrd
                &&dim2.dimType!=VdConstDimType.VdConstAligned&&dim2.dimType!=VdConstDimType.VdConstAlignedOrd
                &&dim2.dimType!=VdConstDimType.VdConstHorizontal&&dim2.dimType!=VdConstDimType.VdConstHorizontalOrd)
            {
                return false;
            }
            // Definition points and line position come back as double arrays and are converted to
            // Point2D for the geometry helpers.
            Point2D dimDefPt11=(Point2D)(double[])dim1.DefPoint1;
            Point2D dimDefPt12=(Point2D)(double[])dim1.DefPoint2;
            Point2D dimDefPt13=(Point2D)(double[])dim1.LinePosition;
            Point2D dimDefPt21=(Point2D)(double[])dim2.DefPoint1;
            Point2D dimDefPt22=(Point2D)(double[])dim2.DefPoint2;
            Point2D dimDefPt23=(Point2D)(double[])dim2.LinePosition;

            Line2D line2D1;
            Point2D pt11,pt12;
            // Horizontal types take their direction from Rotation. Aligned types take it from
            // DefPoint1 toward DefPoint2. Either way, a line through LinePosition is built and
            // both definition points are projected onto it, giving the ends of the drawn dimension
            // line.
            if(dim1.dimType==VdConstDimType.VdConstHorizontal||dim1.dimType==VdConstDimType.VdConstHorizontalOrd)
            {
                Vector2D vect2D=Vector2D.GetVector(dim1.Rotation);
                line2D1=new Line2D(dimDefPt13,vect2D.Normalize());
                pt11=GeometryEngine2D.Point2Line(dimDefPt11,line2D1);
                pt12=GeometryEngine2D.Point2Line(dimDefPt12,line2D1);
            }
            else
            {
                Vector2D vect2D=new Vector2D(dimDefPt11,dimDefPt12);
                line2D1=new Line2D(dimDefPt13,vect2D.Normalize());
                pt11=GeometryEngine2D.Point2Line(dimDefPt11,line2D1);
                pt12=GeometryEngine2D.Point2Line(dimDefPt12,line2D1);
            }

            Line2D line2D2;
            Point2D pt21,pt22;
            if(dim2.dimType==VdConstDimType.VdConstHorizontal||dim2.dimType==VdConstDimType.VdConstHorizontalOrd)
            {
                Vector2D vect2D=Vector2D.GetVector(dim2.Rotation);
                line2D2=new Line2D(dimDefPt23,vect2D.Normalize());
                pt21=GeometryEngine2D.Point2Line(dimDefPt21,line2D2);
                pt22=GeometryEngine2D.Point2Line(dimDefPt22,line2D2);
            }

            else
            {
                Vector2D vect2D=new Vector2D(dimDefPt21,dimDefPt22);
                line2D2=new Line2D(dimDefPt23,vect2D.Normalize());
                pt21=GeometryEngine2D.Point2Line(dimDefPt21,line2D2);
                pt22=GeometryEngine2D.Point2Line(dimDefPt22,line2D2);
            }
            // Coordinates closer than this count as equal.
            double tol=0.0001;// 抵消误差精度            
            // An endpoint matches only if both the definition point and its projection coincide,
            // so dimensions on different offset lines do not merge. For example, dim1 from (0,0)
            // to (1000,0) and dim2 from (1000,0) to (2500,0), both drawn at y=500, give l1p2_l2p1.
            bool l1p1_l2p1=dimDefPt11.Equals(dimDefPt21 ,tol)&&pt11.Equals(pt21,tol);
            bool l1p1_l2p2=dimDefPt11.Equals(dimDefPt22 ,tol)&&pt11.Equals(pt22,tol);
            bool l1p2_l2p1=dimDefPt12.Equals(dimDefPt21 ,tol)&&pt12.Equals(pt21,tol);
            bool l1p2_l2p2=dimDefPt12.Equals(dimDefPt22 ,tol)&&pt12.Equals(pt22,tol);
            if(l1p1_l2p1)
            {
                // Both ends match, so the dimensions cover the same span and dim2 is simply
                // erased.
                if(l1p2_l2p2)
                {
                    nStep=10;
                    axvdpro.CommandAction.CmdErase(dim2);
                    axvdpro.Redraw();
                    return true;
                }
                // dim1's first point is the shared one, so it moves to dim2's other point and dim1
                // then spans both.
                dim1.DefPoint1=dim2.DefPoint2;
                // AntiScale turns the drawing length back into an unscaled value; adding 0.005
                // before the int cast lets a value such as 2499.996 become 2500 instead of 2499.
                int nDimLength=(int)(AntiScale(dim1.DimLength)+0.005);
                dim1.dimText= nDimLength.ToString();
                dim1.Update();
                axvdpro.CommandAction.CmdErase(dim2);
                axvdpro.Redraw();
                return true;
            }
            if(l1p1_l2p2)
            {                
                if(l1p2_l2p1)
                {
                    nStep=10;
                    axvdpro.CommandAction.CmdErase(dim2);
                    axvdpro.Redraw();
                    return true;
                }
                dim1.DefPoint1=dim2.DefPoint1;
                int nDimLength=(int)(AntiScale(dim1.DimLength)+0.005);
                dim1.dimText= nDimLength.ToString();
                dim1.Update();
                axvdpro.CommandAction.CmdErase(dim2);
                axvdpro.Redraw();
                return true;
            }
            // In the example above, dim1.DefPoint2 becomes (2500,0), dim1 spans 0 to 2500, and
            // dim2 is erased.
            if(l1p2_l2p1)
            {
                dim1.DefPoint2=dim2.DefPoint2;
                int nDimLength=(int)(AntiScale(dim1.DimLength)+0.005);
                dim1.dimText= nDimLength.ToString();
                dim1.Update();
                axvdpro.CommandAction.CmdErase(dim2);
                axvdpro.Redraw();
                return true;
            }
            // dim1's second point is shared with dim2's second, so it takes dim2's first point.
            if(l1p2_l2p2)
            {                                
                dim1.DefPoint2=dim2.DefPoint1;
                int nDimLength=(int)(AntiScale(dim1.DimLength)+0.005);
                dim1.dimText= nDimLength.ToString();
                dim1.Update();
                axvdpro.CommandAction.CmdErase(dim2);
                axvdpro.Redraw();
                return true;
            }
            // No shared endpoint was found, so nothing changes and Execute reports that the
            // dimensions cannot be combined.
            return false;
        }
	}
}
