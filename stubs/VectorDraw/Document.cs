// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
  public class vdSelection : System.Collections.IEnumerable {
    public System.Collections.IEnumerator GetEnumerator() { return null; }
    public vdFigure this[int i] { get { return null; } }
    public void Add(object handle) {} public void AddItem(vdFigure f) {} public void ApplyFilter(vdFilterObject f) {} public int Count {get;set;}
    public vdFigure FindName(object handle) { return null; } public void Free() {} public VdConstHighLight HighLight {get;set;} public void Invalidate() {}
    public vdFigure Next {get;set;} public vdFigure Previous {get;set;} public vdFigure Start {get;set;} public void RemoveAll() {} public void RemoveItem(vdFigure f) {}
    public void Select(string mode, object p1, object p2) {} public vdFigure SelectAtPoint(object p) { return null; } public void StartSelectAtWindow(object p, bool b) {}
  }
  public class vdTextstyle {}
  public class vdDimstyle {
    public string ArrowName {get;set;} public double ArrowSize {get;set;} public int DecimalPrecision {get;set;} public short DimAdec {get;set;} public VdConstAunits DimAunit {get;set;}
    public double ExtLineDist1 {get;set;} public double ExtLineDist2 {get;set;} public double LinearScaleFactor {get;set;} public double ScaleFactor {get;set;}
    public double TextDist {get;set;} public double TextHeight {get;set;}
  }
  public class vdColor { public short ColorIndex {get;set;} public int RGB {get;set;} }
  public class vdFilterObject {}
  public class vdLayer { public VdConstPen PenStyle {get;set;} public static implicit operator string(vdLayer l) { return null; } public static implicit operator vdLayer(string s) { return null; } }
  public class vdLineTypes { public int Count {get;set;} public vdLineType this[int i] { get { return null; } } }
  public class vdLineType { public string Comments {get;set;} }
  public class vdDocument { public vdSelections Selections {get;set;} public vdEntities Entities {get;set;}
    public vdColor ActiveColor {get;set;} public string ActiveDimStyle {get;set;} public vdLayer ActiveLayer {get;set;} public VdConstPen ActivePenStyle {get;set;}
    public double ActivePenWidth {get;set;} public string ActiveTextStyle {get;set;} public vdBlocks Blocks {get;set;} public vdDimstyles DimStyles {get;set;}
    public vdFigure GetEntityFromPOINT(object p) { return null; } public bool GridMode {get;set;} public bool OrthoMode {get;set;} public bool SnapMode {get;set;}
    public int OsnapMode {get;set;} public bool IsModified() { return false; } public vdLayers Layers {get;set;} public vdLineTypes LineTypes {get;set;}
    public short Luprec {get;set;} public vdPrinter Printer {get;set;} public bool Save() { return false; } public bool SaveAs(string f, VdConstFileVer v) { return false; }
    public vdTextstyles TextStyles {get;set;} public bool Open(string f, int a, int b) { return false; }
  }
  public class vdPrinter { public void Preview() {} }
  public class vdBlocks { public vdBlock Start {get;set;} public vdBlock FindName(string n) { return null; } public vdBlock Add(string n, object p) { return null; } }
  public class vdDimstyles { public vdDimstyle FindName(string n) { return null; } }
  public class vdTextstyles { public vdTextstyle FindName(string n) { return null; } }
  public class vdLayers { public vdLayer FindName(string n) { return null; } public vdLayer Add(string n) { return null; } }
  public class vdSelections { public vdSelection Add(string n) { return null; } public vdFilterObject CreateFilter(object a, object b) { return null; }
    public vdSelection FindName(string n) { return null; } public void RemoveItem(vdSelection s) {} }
}
