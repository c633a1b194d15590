// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
  public class vdUtility {
    public object GetAngle(object p) { return null; } public vdColor GetColorDlgEx(int a, int b, vdColor c, string s) { return null; }
    public object GetCorner(object p) { return null; } public object GetDist(object p) { return null; } public vdFigure GetEntity(ref object p) { return null; }
    public bool GetInt(ref int v) { return false; } public object GetLine(object p) { return null; } public int GetLineTypeDlg(int a, bool b) { return 0; }
    public VdConstLineWeight GetLineWeightDlg(VdConstLineWeight w) { return w; } public object GetPoint() { return null; } public bool GetReal(ref double v) { return false; }
    public bool GetString(ref string s) { return false; } public bool geom3PointCenter(object a, object b, object c, ref object r) { return false; }
    public double geomAngle(object a, object b) { return 0; } public double geomDegreesToRad(double d) { return 0; } public double geomDistance(object a, object b) { return 0; }
    public double geomFixAngle(double a) { return 0; } public object geomInters(short m, object a, object b, object c, object d) { return null; }
    public object geomPolar(object p, double a, double d) { return null; } public double geomRadToDegrees(double r) { return 0; }
  }
}
