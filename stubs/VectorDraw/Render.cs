// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
  public class vdRender {
    public void DrawEntity(vdFigure f) {} public void Drawarc(double x, double y, double z, double r, double sa, double ea) {} public void Drawcircle(double x, double y, double z, double r) {}
    public void Drawline(double x1, double y1, double z1, double x2, double y2, double z2, double w) {} public void Drawpolyline(vdxyzlist l, int f) {}
    public void Drawtext(string s, double x, double y, double z, vdTextstyle st, double h, double rot, VdConstHorJust hj, VdConstVerJust vj) {}
    public void Select_Pen(VdConstPen p, int color, double w) {}
  }
}
