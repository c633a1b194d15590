// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
  public class vdCommandAction {
    public void Cancel() {} public bool CmdBreak(object a, object b, object c) { return false; } public bool CmdClipCopy(object s) { return false; }
    public bool CmdClipCut(object s) { return false; } public bool CmdClipPaste(object p) { return false; } public bool CmdCopy(object s, object a, object b) { return false; }
    public bool CmdDim(VdConstDimType t, object a, object b, object c) { return false; } public bool CmdErase(object s) { return false; }
    public bool CmdExplode(object s) { return false; } public bool CmdExtend(object s, object a) { return false; }
    public bool CmdInsert(string name, object p, object xs, object ys, object rot) { return false; } public bool CmdMakeBlock(object a, object b, object s) { return false; }
    public bool CmdMirror(object s, object a, object b, object c) { return false; } public bool CmdMove(object s, object a, object b) { return false; }
    public bool CmdOffset(object f, object d, object side) { return false; } public bool CmdRotate(object s, object a, object b) { return false; }
    public bool CmdScale(object s, object a, object b) { return false; } public bool CmdSelect(object s) { return false; }
    public bool CmdStretch(object s, object a, object b, object c, object d) { return false; } public bool CmdTrim(object s, object a) { return false; }
    public void Pan() {} public void RegenAll() {} public void Undo(string s) {} public void View3D(string s) {} public void Zoom(string mode, object a, object b) {}
  }
}
