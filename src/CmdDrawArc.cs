/*
 * Interactive arc command with two input modes: three points on the arc, which is the default, or
 * centre, start and end. Execute advances nStep from 0 to 2 and collects p1, p2 and p3 through the
 * control's GetPoint and GetLine calls. Meanwhile InputDispose reads typed options that flip the
 * mode flags, and DrawDynamicDraft previews the arc at step 2 from the cursor. ComputePara turns
 * the points into the shared fields adCenter, dRadius, dStartAng and dEndAng (radians), which
 * CreateArc or the preview then use. In centre mode a typed angle can finish the arc from
 * InputDispose instead of a third pick.
 */
using System;
using System.Windows.Forms;

using AxVDrawLib5;
using VDrawI5;
using BELSAZO.Common.Geometry2D; 


namespace BELSAZO.CAD.Command
{
	/// <summary>
  /// Summary description for CmdDrawArc.
	/// </summary>
	public class CmdDrawArc : CustomDynamicDrawCmd
	{
		#region Private Param
		/// <summary>
		/// Picked points, each a double[] of x, y, z; in centre mode p1 ends up as the centre and
		/// p2 as the start point.
		/// </summary>
		private object p1=null;
		private object p2=null;
		private object p3=null;

    private double dRadius;
    private double dStartAng;
    private double dEndAng;
    private double[] adCenter;
    /// <summary>
    /// Set by typed options: "c" at step 0 or 1 leaves three-point mode, "c" at step 1 also means
    /// the first pick was the start point, and "c" or "ac" at step 2 chooses clockwise or
    /// anticlockwise.
    /// </summary>
    private bool bIsThreePtMode = true; 
    private bool bCenterIsp1 = true;
    private bool bIsClockWise = false;
    private double dDeltaAngle;
    private bool bInputAngle = false;
    #endregion


    public CmdDrawArc()
    {
      strID = "Arc";
    }

    public override void Initialize()
    {
      p1 = p2 = p3 = null;
      bIsThreePtMode = true;
      bCenterIsp1 = true;
      bInputAngle = false;

      base.Initialize();
    }
    
    public override bool Execute()
    {

       
      #region get center point
      Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
      this.p1 = this.axvdpro.Utility.GetPoint();

      // AfterWaitInput returning true ends the command without drawing, and so does a null pick.
      if(AfterWaitInput())
      {
        return false;
      }
      if (null == this.p1) return false;
      #endregion

      nStep++;
      Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
      #region get radius point
      // Picks equal to p1 are rejected and asked for again, since a zero-length radius or chord
      // gives no arc.
      do
      {
        this.p2 = this.axvdpro.Utility.GetLine(this.p1);
        if(AfterWaitInput())
        {
          return false;
        }  
      } while (IsSamePoint(p1,p2));

      if (null == this.p2) return false;

      this.axvdpro.Refresh();      
      // With bCenterIsp1 false in centre mode the user picked start first and centre second, so
      // the two are swapped to keep p1 as the centre for the rest of the command.
      if (!bCenterIsp1 && !bIsThreePtMode)
      {
        object pTemp = p1;
        p1 = p2;
        p2 = pTemp;
      }
      #endregion

      nStep++;
      Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
      #region get end arc point
      do
      {
        // Centre mode rubber-bands from the centre p1 to show the end direction; the third pick
        // must differ from both earlier points.
        if (bIsThreePtMode)
          this.p3 = this.axvdpro.Utility.GetPoint();
        else
          this.p3 = this.axvdpro.Utility.GetLine(this.p1);

        if (AfterWaitInput())
        {
          return false;
        } 
      } while (IsSamePoint(p2,p3) || IsSamePoint(p1,p3));

      if (null == this.p3) return false; 
      #endregion 



      // ComputePara leaves adCenter null for collinear points, and then no arc is added.
      ComputePara();
      if (null == adCenter) return false;
      CreateArc();

      return true;
    }

    private void ComputePara()
    {
      if (bIsThreePtMode)
      {
        ThreePointArc(p1, p2, p3);
      }
      else
      {
        CenterPointArc(p1, p2, p3);
      }
    }

    private void CreateArc()
    {
      object obj = this.axvdpro.ActiveDocument.Entities.AddArc(adCenter, dRadius, dStartAng, dEndAng);
      ((vdFigure)obj).Invalidate();
    }



    /// <summary>
    /// Each cursor move replaces p3 with the cursor position, so at step 2 the preview is
    /// recomputed from p1, p2 and the cursor; other steps draw nothing here.
    /// </summary>
    protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
    {
      double[] adPt = new double[3];
      adPt[0] = e.currentPoint.x;
      adPt[1] = e.currentPoint.y;
      adPt[2] = e.currentPoint.z;

      p3 = adPt;

      if (2 == nStep)
      {
        ComputePara();
        if (null == adCenter) return;
        e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, 0);
        e.render.Drawarc(adCenter[0], adCenter[1], adCenter[2], dRadius, dStartAng, dEndAng);
      }


       
    }

    protected override string GetPrompt(int nStepNo)
    {
      string pt = string.Empty;
      switch (nStepNo)
      {
        case 0:
          if (bIsThreePtMode)
          { 
            pt = stringParserService.Parse("${res:CMD.Prompt.Arc.First point}");
          }
          else
          {
            pt = stringParserService.Parse("${res:CMD.Prompt.Arc.Center point}");
          }
          break;

        case 1:
          if (bIsThreePtMode)
          {
            pt = stringParserService.Parse("${res:CMD.Prompt.Arc.Second point}");
          }
          else
          {
            // After "c" at this step the first pick was the start point, so the centre is asked
            // for next, matching the swap in Execute.
            if (bCenterIsp1)
              pt = stringParserService.Parse("${res:CMD.Prompt.Arc.Start point}");
            else
              pt = stringParserService.Parse("${res:CMD.Prompt.Arc.Center point}");
          }
          break;

        case 2:
          if (bIsThreePtMode)
          {
            pt = stringParserService.Parse("${res:CMD.Prompt.Arc.Third point}");
          }
          else
          {
            pt = stringParserService.Parse("${res:CMD.Prompt.Arc.End point}");
          }
          break; 
      }
          
      return pt;
    }

    public override void InputDispose(string strIn)
    {
      if (nStep == 0)
      {
        if (strIn.ToLower() == "c")
        {
          bIsThreePtMode = false;
          Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
          return;  
        }   
      }
      else if (1 == nStep)
      {
        if (strIn.ToLower() == "c")
        {
          bCenterIsp1 = false;
          bIsThreePtMode = false;
          Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
          return;
        }
      }
      else if (2 == nStep && !bIsThreePtMode)
      {
        if (!bInputAngle)
        {
          if (strIn.ToLower() == "c")
          {
            bIsClockWise = true;
            axvdpro.Refresh();
            Common.Refresh_Mouse();
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            return;
          }
          else if (strIn.ToLower() == "ac")
          {
            bIsClockWise = false;
            axvdpro.Refresh();
            Common.Refresh_Mouse();
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            return;
          }
          else if (strIn.ToLower() == "a")
          {
            bInputAngle = true;
            string strParm = stringParserService.Parse("${res:CMD.Prompt.Arc.SetAngle}");
            Msg.msgPromptChange.OnPromptChange(strParm);
            return;
          }
        } 
        else if (bInputAngle)
        {
          string cmdType = "Double";
          // The text must parse as degrees; the arc is then built from centre p1 and start point
          // p2 and added at once, with no third pick.
          int nType = CheckRegEx(strIn, cmdType);

          if (nType < 1)
          {
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Angle}") + "\n");
            return;
          }
          dDeltaAngle = Double.Parse(strIn)*Math.PI/180;

          double[] adCenter = (double[])p1;
          dRadius = axvdpro.Utility.geomDistance(this.p1, this.p2);
          dStartAng = axvdpro.Utility.geomAngle(this.p1, this.p2);
          
          // Example: start ray at 30° and 90° typed gives 30° to 120° anticlockwise, or -60° to
          // 30° clockwise, where the start ray becomes the end.
          if (bIsClockWise)
          {
            dEndAng = dStartAng;
            dStartAng = dStartAng - dDeltaAngle;
          }
          else
          {
            dEndAng = dStartAng + dDeltaAngle;
          }

          // Only dEndAng is wrapped, by a single turn, into the range 0 to 2π.
          if (dEndAng < 0) dEndAng = dEndAng + 2*Math.PI;
          if (dEndAng > 2 * Math.PI) dEndAng = dEndAng - 2 * Math.PI;
          object objArc = axvdpro.ActiveDocument.Entities.AddArc(adCenter, dRadius, dStartAng, dEndAng);
          axvdpro.DrawEntity(objArc, 0); 
          BELSAZO.CAD.Gui.CmdMgr.Instance.DefaultVDrawCmd("Esc");
          return;

        }
      }
      // Any other text must be a position and is posted to the control as input; the error message
      // chosen depends on mode and step.
      string cmdType2 = "Position";
      int nType2 = CheckRegEx(strIn, cmdType2);

      if (nType2 < 1)
      {
        if (((!bIsThreePtMode) && (nStep == 0 || 1 == nStep)) || (bIsThreePtMode && 2 == nStep))
        {
          Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
          return;
        }
        else
        {
          Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");
          return;
        }
      }
      this.axvdpro.PostCommandString(strIn);
    }

    #region Private Function

    /// <summary>
    /// Both angles are the directions of p2 and p3 seen from the centre; clockwise swaps them so
    /// the arc runs the other way between the same two rays.
    /// </summary>
    private void CenterPointArc(object point1, object point2, object point3)
    {
      
      //Compute parameter
      adCenter = (double[])point1;
      dRadius = axvdpro.Utility.geomDistance(point1, point2);
      dStartAng = axvdpro.Utility.geomAngle(point1, point2);
      dEndAng = axvdpro.Utility.geomAngle(point1, point3);
      if (bIsClockWise)
      {
        double tmp = dStartAng;
        dStartAng = dEndAng;
        dEndAng = tmp;
      }
    }

    /// <summary>
    /// Makes the start-to-end arc pass through the second point: end and second are raised by a
    /// turn when below the start, so both are measured forward from it, and if the second lies past
    /// the end, start and end swap. Example: start 0°, second 270°, end 180° gives 270 &gt; 180, so
    /// the arc becomes 180° to 0° and passes 270°.
    /// </summary>
    private void JudgeStartAng(ref double dStartAng, ref double dSecondAng, ref double dEndAng)
    {
      double dEnd;
      if (dEndAng < dStartAng)
      {
        dEnd = dEndAng + 2 * Math.PI;
      }
      else
      {
        dEnd = dEndAng;
      }


      double dSecond;
      if (dSecondAng < dStartAng)
      {
        dSecond = dSecondAng + 2 * Math.PI;
      }
      else
      {
        dSecond = dSecondAng;
      }
      if (dSecond > dEnd) 
      {
        double dSTemp = dStartAng;
        dStartAng = dEndAng;
        dEndAng = dSTemp;
      }


    }
    /// <summary>
    /// Only x and y of the picks are used and the centre gets z = 0; Degree returns degrees,
    /// converted here to radians.
    /// </summary>
    private void ThreePointArc(object point1, object point2, object point3)
    {
      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();
      Point2D pt3 = new Point2D();

      double[] dPos = null;
      dPos = (double[])point1;
      pt1.x = dPos[0];
      pt1.y = dPos[1];

      dPos = (double[])point2;
      pt2.x = dPos[0];
      pt2.y = dPos[1];

      dPos = (double[])point3;
      pt3.x = dPos[0];
      pt3.y = dPos[1];

      Point2D pt4 = new Point2D();
      // For collinear points no centre exists. The method then clears the centre and returns
      // early.
      if (!GeometryEngine2D.CenterOfCircle(pt1, pt2, pt3, ref pt4)) { adCenter = null; return; }
      adCenter = new double[3] {pt4.x, pt4.y, 0};

      dRadius = GeometryEngine2D.Dist2P(pt1, pt4);
      double dSecondAng =  GeometryEngine2D.Degree(pt4, pt2) * Math.PI / 180;
      dStartAng = GeometryEngine2D.Degree(pt4, pt1) * Math.PI / 180;

      dEndAng = GeometryEngine2D.Degree(pt4, pt3) * Math.PI / 180;

      this.JudgeStartAng(ref dStartAng, ref dSecondAng, ref dEndAng);

    }
    #endregion



  }
}
