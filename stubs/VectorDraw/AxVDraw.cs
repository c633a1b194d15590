// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AxVDrawLib5 {
  using VDrawI5;
  public class AxVDraw : System.Windows.Forms.Control {
    public vdDocument ActiveDocument {get;set;} public vdCommandAction CommandAction {get;set;} public vdUtility Utility {get;set;}
    public object CreateInstance(VdConstObjectType t) { return null; } public object CursorPos {get;set;} public void DrawEntity(object f, short s) {}
    public void FreezeDrawEvents(int b) {} public void FreezeEntityEvents(int b) {} public bool PostCommandString(string s) { return false; }
    public void Prompt(string s) {} public void ReFresh() {} public void Redraw() {}
  }
  public class _DVdrawEvents_CommandActionDrawEvent { public vdxyz currentPoint; public vdRender render; }
  public delegate void _DVdrawEvents_CommandActionDrawEventHandler(object sender, _DVdrawEvents_CommandActionDrawEvent e);
}
