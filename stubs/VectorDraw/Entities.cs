// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
  public class vdFigure {
    public bool Deleted { get; set; }
    public object Handle { get; set; }
    public object ID { get; set; }
    public VdConstHighLight HighLight { get; set; }
    public string LayerName { get; set; }
    public double Length { get; set; }
    public VdConstLineWeight LineWeight { get; set; }
    public vdColor PenColor { get; set; }
    public VdConstPen PenStyle { get; set; }
    public double PenWidth { get; set; }
    public string Type { get; set; }
    public object Grips { get; set; }
    public void Invalidate() {}
    public void Update() {}
    public void Erase() {}
    public object Copy() { return null; }
    public object GetBoundingBox() { return null; }
    public object IntersectWith(vdFigure other, VdConstInters mode) { return null; }
    public void Move(object from, object to) {}
    public void Rotate(object center, double angle) {}
    public void Scale(object center, double factor) {}
    public void Break(object p1, object p2, ref vdFigure left, ref vdFigure right) {}
    public void Transformby(vdmatrix m) {}
    public object Explode(bool b) { return null; }
  }
  public class vdLine : vdFigure { public object StartPoint {get;set;} public object EndPoint {get;set;} }
  public class vdArc : vdFigure { public object CenterPoint {get;set;} public double Radius {get;set;} public double StartAngle {get;set;} public double EndAngle {get;set;} }
  public class vdCircle : vdFigure { public object CenterPoint {get;set;} public double Radius {get;set;} public VdConstFill FillMode {get;set;} public vdColor FillColor {get;set;} }
  public class vdPolyline : vdFigure {
    public object VertexList {get;set;} public object BulgeList {get;set;} public VdConstFill FillMode {get;set;} public VdConstPlineFlag flag {get;set;}
    public void AppendVertex(object p) {} public double GetBulge(int i) { return 0; } public object GetNearestPoint(object p) { return null; }
    public int GetNumVerticies() { return 0; } public object GetVertexAt(int i) { return null; } public void InsertVertex(int i, object p) {}
    public void RemoveVertex(int i) {} public int SegmentIndexFromPoint(object p, double tol) { return 0; } public void SetBulge(int i, double b) {}
    public void SetVertexAt(int i, object p) {}
  }
  public class vdText : vdFigure {
    public object AlignmentPoint {get;set;} public object InsertionPoint {get;set;} public double Height {get;set;} public VdConstHorJust HorJustify {get;set;}
    public VdConstVerJust VerJustify {get;set;} public double Rotation {get;set;} public string StyleName {get;set;} public string TextString {get;set;}
    public object GetTextBox() { return null; }
  }
  public class vdDimension : vdFigure {
    public object DefPoint1 {get;set;} public object DefPoint2 {get;set;} public object DefPoint3 {get;set;} public object DefPoint4 {get;set;}
    public double DimLength {get;set;} public object LinePosition {get;set;} public double Rotation {get;set;} public object TextPosition {get;set;}
    public vdXProperties XProperties {get;set;} public string dimText {get;set;} public VdConstDimType dimType {get;set;}
  }
  public class vdXProperties { public vdXProperty FindName(string n) { return null; } public void EraseAll() {} public void AddXProperty(string name, VdConstXPropType t, object v) {} }
  public class vdRect : vdFigure { public double Height {get;set;} public double Width {get;set;} public object InsertionPoint {get;set;} }
  public class vdEllipse : vdFigure { public object CenterPoint {get;set;} public double MajorLength {get;set;} public double MinorLength {get;set;} }
  public class vdInsert : vdFigure {
    public string BlockName {get;set;} public object InsertionPoint {get;set;} public double Rotation {get;set;} public double Xscale {get;set;} public double Yscale {get;set;}
    public string GetAttribTagItem(short i) { return null; } public short GetNumOfAttributes() { return 0; } public void SetAttribValue(string tag, string value) {}
  }
  public class vdAttrib : vdFigure {
    public VdConstHorJust HorJustify {get;set;} public VdConstVerJust VerJustify {get;set;} public string PromptString {get;set;} public double Rotation {get;set;}
    public string StyleName {get;set;} public string TagString {get;set;} public string ValueString {get;set;}
  }
  public class vdBlock : System.Collections.IEnumerable {
    public System.Collections.IEnumerator GetEnumerator() { return null; } public vdFigure Last {get;set;}
    public vdCircle AddCircle(object c, double r) { return null; } public void AddItem(vdFigure f) {} public vdText AddText(string s, object p, double h) { return null; }
    public int Count {get;set;} public string Name {get;set;} public void RemoveItem(vdFigure f) {} public object origin {get;set;}
  }
  public class vdxyzlist { public void Add(double x, double y, double z) {} }
  public class vdxyz { public double x {get;set;} public double y {get;set;} public double z {get;set;} }
  public class vdmatrix { public void Translate(double x, double y, double z) {} }
  public class vdEntities : System.Collections.IEnumerable { public System.Collections.IEnumerator GetEnumerator() { return null; } public vdPolyline AddPolyLine(object v) { return null; }
    public vdFigure this[int i] { get { return null; } }
    public vdArc AddArc(object c, double r, double sa, double ea) { return null; }
    public vdAttrib AddAttrib(bool invisible, string tag, string prompt, string value, object pos, double h) { return null; }
    public vdCircle AddCircle(object c, double r) { return null; }
    public vdDimension AddDimAligned(object p1, object p2, object p3) { return null; }
    public vdDimension AddDimRotated(object p1, object p2, object p3, double rot) { return null; }
    public vdEllipse AddEllipse(object c, double a, double b) { return null; }
    public bool AddItem(vdFigure f) { return false; }
    public vdLine AddLine(object p1, object p2) { return null; }
    public vdText AddText(string s, object p, double h) { return null; }
    public int Count {get;set;}
    public vdInsert InsertBlock(object p, string name, double xs, double ys, double rot) { return null; }
    public vdFigure Last {get;set;} public vdFigure Next {get;set;} public vdFigure Previous {get;set;} public vdFigure Start {get;set;}
    public void RemoveItem(vdFigure f) {}
  }
  public class vdXProperty { public object Value {get;set;} }
  // unnamed by callers
}
