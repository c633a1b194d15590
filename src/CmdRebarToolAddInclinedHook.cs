/*
 * Adds a 45° straight hook to one end of a rebar polyline and lets the user choose which side of
 * the bar it points to. Execute loops: pick an entity, detect existing end hooks, add a hook at
 * the end nearer the pick if that end has none, then ask for a direction point. DrawDynamicDraft
 * applies the same direction check to the cursor at step 1, using figure and the bAddLeft and
 * bAddRight flags set by Execute. The loop ends when a pick returns nothing, while cancelled input
 * returns false.
 */
using System;
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD;
using BELSAZO.Common.Geometry2D;
using BELSAZO.CAD.Command.Msg;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdRebarToolAddInclinedHook.
	/// Ben thuc hien viec them mot doan cua vat the vao polyline
	/// Doan them nay depend vao viec chon starPoint or endPoint
	/// </summary>

  public class CmdRebarToolAddInclinedHook : AbstractCmdRebarTool
  {
    public CmdRebarToolAddInclinedHook()
    {
      strID = "GJJXG";
    }

    /// <summary>
    /// Which end got a hook in the current pass; when both are false the direction step changes
    /// nothing.
    /// </summary>
    private bool bAddLeft = false;
    private bool bAddRight = false;
    private VDrawI5.vdFigure figure = null;

    protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
    {
      double[] adPt = new double[3];
      adPt[0] = e.currentPoint.x;
      adPt[1] = e.currentPoint.y;
      adPt[2] = e.currentPoint.z;
      if (1 == nStep && null != figure)
      {
        axvdpro.FreezeDrawEvents(1);
        if (bAddLeft)
        {
          ChangeLeftHookDirection((vdPolyline)figure, adPt);
        }
        else if (bAddRight)
        {
          ChangeRightHookDirection((vdPolyline)figure, adPt);
        }

        axvdpro.ReFresh();
        axvdpro.FreezeDrawEvents(0);
      }
    }

    /// <summary>
    /// Selects a rebar, adds an inclined hook at the end nearest to the picked point
    /// and then lets the user specify the hook direction.
    /// </summary>
    /// <returns></returns>
    public override bool Execute()
    {
      //Scale initial
      InitialScale();

      object obj = null;
      bool isLeftArc = false;
      bool isLeftLine = false;

      bool isRightArc = false;
      bool isRightLine = false;

      while (true)
      {
        bAddLeft = false;
        bAddRight = false;
        figure = null;

        nStep = 0;
        Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

        // GetEntity also returns the picked point in obj, used below to choose the nearer end.
        this.figure = this.axvdpro.Utility.GetEntity(ref obj);

        if (AfterWaitInput())
        {
          return false;
        }

        #region Step 1 :Select the rebar


        if (null == figure) break;

        #region Process Data

        if (null != figure && this.IsRebarPolyline(figure))
        {
          Point2D ptStart = new Point2D();
          Point2D ptEnd = new Point2D();

          // VertexList is an N×3 array, so Length / 3 is the vertex count.
          double[,] pos = (double[,])((vdPolyline)figure).VertexList;
          Point2D point = new Point2D(((double[])obj)[0], ((double[])obj)[1]);

          IsRebarWithArcHook((vdPolyline)figure, ref isLeftArc, ref isLeftLine);
          IsRebarWithLineHook((vdPolyline)figure, ref isRightArc, ref isRightLine);

          // An existing start hook moves the compared start point inward to vertex 2 or 1
          // depending on which flag is set, and the end is handled likewise, so the pick is
          // measured against the bar itself.
          if (!isLeftArc && !isRightArc)
          {
            ptStart = new Point2D(pos[0, 0], pos[0, 1]);
          }
          else if (isLeftArc)
          {
            ptStart = new Point2D(pos[2, 0], pos[2, 1]);
          }
          else if (isRightArc)
          {
            ptStart = new Point2D(pos[1, 0], pos[1, 1]);
          }


          if (!isLeftLine && !isRightLine)
          {
            ptEnd = new Point2D(pos[pos.Length / 3 - 1, 0], pos[pos.Length / 3 - 1, 1]);
          }
          else if (isLeftLine)
          {
            ptEnd = new Point2D(pos[pos.Length / 3 - 3, 0], pos[pos.Length / 3 - 3, 1]);
          }
          else if (isRightLine)
          {
            ptEnd = new Point2D(pos[pos.Length / 3 - 2, 0], pos[pos.Length / 3 - 2, 1]);
          }

          double dStart = GeometryEngine2D.Dist2P(point, ptStart);
          double dEnd = GeometryEngine2D.Dist2P(point, ptEnd);


          // A hook is added only at an end with no hook flags and only when the pick is strictly
          // nearer that end; equal distances add nothing.
          if (!isLeftArc && !isRightArc && dStart < dEnd )
          {
            AddLeftHookRebar((vdPolyline)figure);
            ((vdPolyline)figure).Update();
            ((vdPolyline)figure).Invalidate();
            bAddLeft = true;
          }

          if (!isLeftLine && !isRightLine && dStart > dEnd)
          {
            AddRightHookRebar((vdPolyline)figure);
            ((vdPolyline)figure).Update();
            ((vdPolyline)figure).Invalidate();
            bAddRight = true;
          }
        }
        #endregion

        #endregion
        #region Step 2 :Get the hook direction
        nStep = 1;
        Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
        // A null direction point ends the loop and Execute returns true.
        obj = this.axvdpro.Utility.GetPoint();
        if (AfterWaitInput())
        {
          return false;
        }
        if (null == obj) break;

        if (bAddLeft)
        {
          ChangeLeftHookDirection((vdPolyline)figure, obj);
        }
        else if (bAddRight)
        {
          ChangeRightHookDirection((vdPolyline)figure, obj);
        }
        axvdpro.ReFresh();
        #endregion
      }
      return true;
    }
    private vdPolyline plRebarTemp;

    /// <summary>
    /// Vertex 0 is the hook tip and vertex 1 its base. When the point is nearer the base than the
    /// tip, the tip is mirrored using vertices 1 and 2; once the tip lies nearer the point, later
    /// calls leave it, so live previews settle.
    /// </summary>
    private void ChangeLeftHookDirection(vdPolyline plRebar, object pt)
    {
      double[,] adRebarPt = (double[,])plRebar.VertexList;
      Point2D ptInput = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
      Point2D ptFirst = new Point2D(adRebarPt[0, 0], adRebarPt[0, 1]);
      Point2D ptLast = new Point2D(adRebarPt[1, 0], adRebarPt[1, 1]);
      Point2D ptOther = new Point2D(adRebarPt[2, 0], adRebarPt[2, 1]);

      double dFirst = GeometryEngine2D.Dist2P(ptInput, ptFirst);
      double dLast = GeometryEngine2D.Dist2P(ptInput, ptLast);
      if (dFirst > dLast)
      {
        plRebarTemp = (vdPolyline)plRebar.Copy();
        GeometryEngine2D.Mirror(ref ptFirst, ptLast, ptOther);
        plRebar.SetVertexAt(0, new double[] { ptFirst.x, ptFirst.y });
        plRebar.Update();

        plRebarTemp.Invalidate();
        plRebar.Invalidate();
      }
    }

    /// <summary>
    /// Same check as the left side on the last three vertices, with the tip at index Count - 1.
    /// </summary>
    private void ChangeRightHookDirection(vdPolyline plRebar, object pt)
    {
      double[,] adRebarPt = (double[,])plRebar.VertexList;
      Point2D ptInput = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
      int Count = adRebarPt.Length / 3;
      Point2D ptFirst = new Point2D(adRebarPt[Count - 1, 0], adRebarPt[Count - 1, 1]);
      Point2D ptLast = new Point2D(adRebarPt[Count - 2, 0], adRebarPt[Count - 2, 1]);
      Point2D ptOther = new Point2D(adRebarPt[Count - 3, 0], adRebarPt[Count - 3, 1]);

      double dFirst = GeometryEngine2D.Dist2P(ptInput, ptFirst);
      double dLast = GeometryEngine2D.Dist2P(ptInput, ptLast);

      if (dFirst > dLast)
      {
        plRebarTemp = (vdPolyline)plRebar.Copy();
        GeometryEngine2D.Mirror(ref ptFirst, ptLast, ptOther);
        plRebar.SetVertexAt((short)(Count - 1), new double[] { ptFirst.x, ptFirst.y });
        plRebar.Update();

        plRebarTemp.Invalidate();
        plRebar.Invalidate();
      }

    }

    /// <summary>
    /// The tip lies dLineHookLength from vertex 0 at the bar direction plus 45°. Example: a bar
    /// along +x gives 45°, so the tip is at (x0 + 0.707·L, y0 + 0.707·L).
    /// </summary>
    private bool AddLeftHookRebar(vdPolyline plRebar)
    {
      double[,] adRebarPt = (double[,])plRebar.VertexList;
      Point2D ptFirst = new Point2D(adRebarPt[0, 0], adRebarPt[0, 1]);
      Point2D ptLast = new Point2D(adRebarPt[1, 0], adRebarPt[1, 1]);
      double dDegAngle = GeometryEngine2D.Degree(ptFirst, ptLast);
      double dAngle = dDegAngle * Math.PI / 180 + Math.PI / 4;
      double X = ptFirst.x + dLineHookLength * Math.Cos(dAngle);
      double Y = ptFirst.y + dLineHookLength * Math.Sin(dAngle);
      plRebar.InsertVertex(0, new double[] { X, Y, 0 });

      #region re-arrage start and end point
      double dXFirstTemp = adRebarPt[0, 0];
      double dYFirstTemp = adRebarPt[0, 1];
      plRebar.RemoveVertex(0);
      plRebar.InsertVertex(0, new double[] { dXFirstTemp, dYFirstTemp, 0 });
      #endregion
      return true;
    }

    /// <summary>
    /// Same construction at the last vertex, measured from the direction towards the second-to-last
    /// vertex, with the tip appended.
    /// </summary>
    private bool AddRightHookRebar(vdPolyline plRebar)
    {
      double[,] adRebarPt = (double[,])plRebar.VertexList;
      Point2D ptFirst = new Point2D(adRebarPt[adRebarPt.Length / 3 - 1, 0], adRebarPt[adRebarPt.Length / 3 - 1, 1]);
      Point2D ptLast = new Point2D(adRebarPt[adRebarPt.Length / 3 - 2, 0], adRebarPt[adRebarPt.Length / 3 - 2, 1]);
     
      double dDegAngle = GeometryEngine2D.Degree(ptFirst, ptLast);
      double dAngle = dDegAngle * Math.PI / 180 + Math.PI / 4;
      double X = ptFirst.x + dLineHookLength * Math.Cos(dAngle);
      double Y = ptFirst.y + dLineHookLength * Math.Sin(dAngle);
      plRebar.AppendVertex(new double[] { X, Y, 0 });
      return true;
    }

    public override void InputDispose(string strIn)
    {
      // Both steps wait on point input, so typed text must be a position before it is posted to
      // the control.
      if (nStep == 0 || 1 == nStep)
      {
        string cmdType = "Position";
        int nType = CheckRegEx(strIn, cmdType);

        if (nType < 1)
        {
          Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
          return;
        }
      }
      this.axvdpro.PostCommandString(strIn);
    }

    protected override string GetPrompt(int nStepNo)
    {
      string pt = String.Empty;
      switch (nStepNo)
      {
        case 0:
          pt = stringParserService.Parse("${res:CMD.Prompt.RebarTool.SelectRebarToAddHook}");
          break;
        case 1:
          pt = stringParserService.Parse("${res:CMD.Prompt.RebarTool.Specify Hook Direction}");
          break;
      }
      return pt;
    }

    
  }
}
