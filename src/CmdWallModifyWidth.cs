/*
 * Changes the width of a wall drawn as two parallel border lines or arcs. Execute gathers all
 * undeleted wall borders and their parallel pairs, reads the new width, then loops over picked
 * borders. For each, it finds the opposite border, and when the measured width differs beyond the
 * document's precision, moves both borders by half the difference and reruns the crossing step
 * over all borders. The Offset overloads shift a line or change an arc's radius, using a point on
 * the other border to set the direction.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.Common.Geometry2D;
using BELSAZO.CAD.Command.Msg;

namespace BELSAZO.CAD.Command
{
  /// <summary>
  /// Summary description for Wall.
  /// </summary>
  class CmdWallModifyWidth : AbstractBeamColumnWallCross
  {
    private double OldWallWidth = 0;
    private double NewWallWidth = 0;
    private double tolerance;
    private bool IsDefaultWidth = true;
    /// <summary>
    /// Rescales NewWallWidth in place, so it must run exactly once per entered width.
    /// </summary>
    private void InitialScale()
    {
      NewWallWidth = ApplyScale(NewWallWidth);
    }
    

    public CmdWallModifyWidth()
    {
      strID = "GBQK";
    }
    public override bool Execute()
    {
      vdSelection selection = axvdpro.ActiveDocument.Selections.FindName("A Wall");
      vdFigure curFigure = null;
      vdFigure findFigure = null;
     
      object obj = null;

      // Example: Luprec 3 gives a tolerance of 0.001.
      tolerance = Math.Pow(10, -axvdpro.ActiveDocument.Luprec);

      ArrayList alIndex = new ArrayList();
      for (int i = 0; i < axvdpro.ActiveDocument.Entities.Count; i++)
      {
        vdFigure fig = axvdpro.ActiveDocument.Entities[i];
        if (IsWallBorderLine(fig) || IsWallBorderArc(fig))
        {
          if (!fig.Deleted)
            alIndex.Add(fig);
        }        
      }
      System.Collections.ArrayList alParallels = WallOperate.SearchWallWidth(alIndex);

      // This text is the key ConvertPrompt maps to the localised prompt.
      axvdpro.Prompt("Input New Wall Width:");
      //Get new width
      if (!this.axvdpro.Utility.GetReal(ref NewWallWidth))
      {
        return false;
      }
      if(AfterWaitInput())
      {
        return false;
      }

      InitialScale();

      //Selset Border Line or Arc
      do
      {
        obj = null;
        curFigure = null;

        Msg.msgPromptChange.OnPromptChange(stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));
        curFigure = this.axvdpro.Utility.GetEntity(ref obj);

        if (AfterWaitInput())
        {
          return false;
        }
        if (null != curFigure)
        {
          if (IsWallBorderArc(curFigure) || IsWallBorderLine(curFigure))
          {
            if (IsDefaultWidth)
            {
              findFigure = WallOperate.FindOptimalOtherWallBorder(curFigure, alParallels, alIndex);
              if (null != findFigure)
              {
                double[] Parameters = WallOperate.RelationOfParallels(curFigure, findFigure);
                this.OldWallWidth = Parameters[0];
                if (Math.Abs(OldWallWidth - NewWallWidth) > tolerance)
                {
                  // Each border moves by half the change: old 240 and new 200 give 20 per border,
                  // with the direction set in Offset.
                  double Disp = (OldWallWidth - NewWallWidth) / 2;

                  #region Offset the borders
                  double[] adCurFigureSidePoint;
                  // Each border's first grip tells the other border's Offset which side it lies
                  // on; both are read before either border moves.
                  double[] tempP = { ((double[,])curFigure.Grips)[0, 0], ((double[,])curFigure.Grips)[0, 1], ((double[,])curFigure.Grips)[0, 2] };

                  adCurFigureSidePoint = tempP;

                  double[] adFindFigureSidePoint;
                  double[] FigureMP = { ((double[,])findFigure.Grips)[0, 0], ((double[,])findFigure.Grips)[0, 1], ((double[,])findFigure.Grips)[0, 2] };

                  adFindFigureSidePoint = FigureMP;

                  Offset(ref curFigure, Disp, adFindFigureSidePoint);
                  Offset(ref findFigure, Disp, adCurFigureSidePoint);
                  curFigure.Invalidate();
                  findFigure.Invalidate();
                  ExcuteBeamWallColumnCross(alIndex);

                  #endregion
                }
              }
            }
          }
        }


      } while (obj != null);

      return true;
    }

    /// <summary>
    /// Dispatches to the line or arc overload and writes the result back; other figure types stay
    /// unchanged and give false.
    /// </summary>
    private bool Offset(ref vdFigure f, double dis, double[] SidePoint)
    {
      if (f is vdLine)
      {
        vdLine line = f as vdLine;
        bool bRes = Offset(ref line, dis, SidePoint);
        f = line;
        return bRes;
      }
      if (f is vdArc)
      {
        vdArc arc = f as vdArc;
        bool bRes = Offset(ref arc, dis, SidePoint);
        f = arc;
        return bRes;
      }
      return false;
    }

    private bool Offset(ref vdLine line, double dis)
    {
      double[] startPoint = (double[])line.StartPoint;
      double[] endPoint = (double[])line.EndPoint;

      Point2D ptStart = new Point2D(startPoint[0], startPoint[1]);
      Point2D ptEnd = new Point2D(endPoint[0], endPoint[1]);

      Point2D ptStartNew = GeometryEngine2D.MovePointByLineV(ptStart, ptStart,ptEnd, dis);
      Point2D ptEndNew = GeometryEngine2D.MovePointByLineV(ptEnd ,ptStart ,ptEnd, dis);


      startPoint[0] = ptStartNew.x;
      startPoint[1] = ptStartNew.y;

      endPoint[0] = ptEndNew.x;
      endPoint[1] = ptEndNew.y;

      line.StartPoint = startPoint;
      line.EndPoint = endPoint;
      line.Update();

      return true;
    }

    private bool Offset(ref vdLine line, double dis,double[] SidePoint)
    {
      Point2D ptStart = new Point2D(((double[])line.StartPoint)[0], ((double[])line.StartPoint)[1]);
      Point2D ptEnd = new Point2D(((double[])line.EndPoint)[0], ((double[])line.EndPoint)[1]);
      Vector2D OldVector = new Vector2D(ptStart ,ptEnd);
      Vector2D VectorRotate = OldVector.RotateL90;
      Vector2D GoalVector = new Vector2D(ptStart,new Point2D( SidePoint[0],SidePoint[1]));
      // The dot product is positive when the side point lies left of start to end; otherwise the
      // distance is negated, so the move direction follows the other border's side.
      double n = VectorRotate * GoalVector;
      if (n < 0)
        dis = -dis;

      return Offset(ref line, dis);
    }

    private bool Offset(ref vdArc arc, double dis)
    {
      double R =arc.Radius - dis;
      // The radius shrinks by dis and is clamped at zero.
      if (R <= 0) R = 0;
      arc.Radius = R;
      arc.Update();
      return true;
    }

    private bool Offset(ref vdArc arc, double dis, double[] SidePoint)
    {
      double[] CenterP = (double[])arc.CenterPoint;
      double len = Math.Sqrt(
                (SidePoint[0] - CenterP[0]) * (SidePoint[0] - CenterP[0]) +
                (SidePoint[1] - CenterP[1]) * (SidePoint[1] - CenterP[1]));
      // A side point outside the arc negates dis, so the radius grows. Example: radius 1000,
      // offset 20 and side point 1240 from the centre give radius 1020.
      if (len > arc.Radius)
        dis = -dis;
      return Offset(ref arc, dis);

    }

    public override string ConvertPrompt (string strPrompt)
    {
      string str = string.Empty;
      switch (strPrompt)
      {
        case "Input New Wall Width:":
          str = stringParserService.Parse("${res:CMD.Prompt.Wall.Input New WallWidth}");
          nStep = 0;
          break;
      }
      return str;
    }

    public override void InputDispose(string strIn)
    {
      // Typed text must be a number before it is posted on as the width.
      string cmdType = "Double";
      int nType = CheckRegEx(strIn, cmdType);

      if (nType < 1)
      {
        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
        return;
      }
      this.axvdpro.PostCommandString(strIn);
    }

  }

}
