// Stand-in for the third-party drawing control (VDrawI5 / AxVDrawLib5): compile surface, bodies being filled.
// Signatures of the VDrawI5/AxVDrawLib5 members as src/ calls them (read off the call sites).
// A map only: every body of the stand-in must do the work its callers rely on (vectordraw.md).
// PROBE STUB (analysis artifact, not the stand-in). Signatures only; empty bodies.
// Compiles against all 176 files of src/ (net48 refs) with zero VectorDraw-related errors.
// Names of types never written by callers (vdDocument, vdUtility, vdCommandAction, vdRender, vdSelections,
// vdBlocks, vdLayers, vdDimstyles, vdTextstyles, vdXProperties, vdLineType, vdPrinter) are free to change.
// vdLayer's implicit string conversions exist only to satisfy ActiveLayer's two vdLayer-typed call sites (see vectordraw.md).
// Enum member values are NOT assigned here; see vectordraw.md §Enums for the groups and numbers the code depends on.
// The trailing ANALYSIS-ONLY block shims BELSAZO members and must not be part of a stand-in.

namespace VDrawI5 {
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
  public class vdBlock : System.Collections.IEnumerable {
    public System.Collections.IEnumerator GetEnumerator() { return null; } public vdFigure Last {get;set;}
    public vdCircle AddCircle(object c, double r) { return null; } public void AddItem(vdFigure f) {} public vdText AddText(string s, object p, double h) { return null; }
    public int Count {get;set;} public string Name {get;set;} public void RemoveItem(vdFigure f) {} public object origin {get;set;}
  }
  public class vdxyzlist { public void Add(double x, double y, double z) {} }
  public class vdxyz { public double x {get;set;} public double y {get;set;} public double z {get;set;} }
  public class vdmatrix { public void Translate(double x, double y, double z) {} }
  public class vdLayer { public VdConstPen PenStyle {get;set;} public static implicit operator string(vdLayer l) { return null; } public static implicit operator vdLayer(string s) { return null; } }
  public class vdLineTypes { public int Count {get;set;} public vdLineType this[int i] { get { return null; } } }
  public class vdLineType { public string Comments {get;set;} }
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
  public class vdRender {
    public void DrawEntity(vdFigure f) {} public void Drawarc(double x, double y, double z, double r, double sa, double ea) {} public void Drawcircle(double x, double y, double z, double r) {}
    public void Drawline(double x1, double y1, double z1, double x2, double y2, double z2, double w) {} public void Drawpolyline(vdxyzlist l, int f) {}
    public void Drawtext(string s, double x, double y, double z, vdTextstyle st, double h, double rot, VdConstHorJust hj, VdConstVerJust vj) {}
    public void Select_Pen(VdConstPen p, int color, double w) {}
  }
  public enum VdConstAunits { vdAunit_Decimal, vdDecimalDegrees }
  public enum VdConstDimType { DIMALIGNED, DIMALIGNED_NEW, DIMLINEAR, DIMLINEAR_NEW, VDDIM_DIAMETRIC, VDDIM_RADIAL, VD_DIMANGULAR, VdConstAligned, VdConstAlignedOrd, VdConstDimAligned, VdConstDimAngular, VdConstHorizontal, VdConstHorizontalOrd, VdDimParalx, vdAlignedDimension, vdAngularDimension, vdDimAligned, vdDimArcLength, vdDimExtendedArcLength, vdDimLinear, vdLinearDimension, vdRotatedDimension }
  public enum VdConstFileVer { vdVerdwg2007 }
  public enum VdConstFill { True, VD_FILL_REGULAR, VdFillModeSolid, VdRender, vdFillModeSolid, vdSFModeSolidFill, vdcCircleFill, vdcNoFill, vdcPolyLineFill }
  public enum VdConstHighLight { False, NonHighlight, VD_NODEHIGHLIGHT, VdConstHighLightOff, VdConstHighLightOn, VdHighLightReset, VdIsActive, VdbHighLighted, VdbNoHighLighted, VdhlFlicker, VdhlHighlight, VdhlNormal, vdHighLightOff, vdNoHighLight, vdUnHighlighted, vdcNoHighLight, vddehlNone, vdhlDot, vdhlGhosted, vdhlHighLight, vdhlHighLightOFF, vdhlKeepHighlighted, vdhlNormal, vdhlOff, vdhlOn, vdhlUnknown, vdnHighLightSet, vdnmhighlight, vdrHighLight, vdrHighLighted, vdrNormal, vdrUnHighLight }
  public enum VdConstHorJust { VdTextHorCenter, VdTextMidX, VdhjLeft, VdhjMid, vdAlignAlign, vdAlignCenter, vdAlignFit, vdAlignLeft, vdAlignMiddle, vdAlignRight, vdLeftText, vdRigthText, vdTextHorCenter, vdTextHorLeft, vdTextHorRight, vdhjLeft, vdhjMiddle, vdhjRight }
  public enum VdConstInters { VdIntExtendBoth, VdInterExt, VdIntersAppExt, VdInters_Red, VdOnBothSegment, vdInterInt, vdLineFirstPnt, vdextendBoth, vdmAll }
  public enum VdConstObjectType { OBJ_XYZLIST, VDCREATE_OBJECT_RECTANGLE, VD_ARC, VD_DIMENSION, VD_ELLIPSE, VD_LINE, VD_OBJ_ARC, VD_OBJ_CIRCLE, VD_OBJ_COLOR, VD_OBJ_DIMENSION, VD_OBJ_LINE, VD_POLYLINE, VdConstObjArc, VdConstObjLine, VdConstObjRectangle, VdObjInsert, VdObjectTypeArc, VdObjectTypeCircle, VdObjectTypeLine, VdObjectTypeRectangle, VdObjectTypeText, VdObject_Arc, VdObject_Color, VdObject_Line, VdObject_Rectang, VdObject_XYZList, vdBlock, vdCircle, vdColor, vdDimension, vdLine, vdObjectDimension, vdObjectLine, vdObjectPolyline, vdObjectRectangle, vdObject_Matrix, vdObject_xyz, vdPolyline, vdText }
  public enum VdConstPen { VD_BYLAYER, VD_PGS_PEN_CUSTOMIZED, VdPenByLayer, VdPenDash, VdPenSolid, vdPenByBlock, vdPenByLayer, vdPenDash, vdPenDashDot, vdPenDashDotDot, vdPenDashed, vdPenDot, vdPenSolid, vdpsDot, vdpsSolid }
  public enum VdConstPlineFlag { VdPLINE_Closed, vdPLINECLOSED, vdPLINE_CLOSED, vdUPClosed }
  public enum VdConstVerJust { VdTextMidY, VdTextVerMiddle, VdvjBaseline, VdvjTop, vdAlignBottom, vdAlignMiddle, vdAlignTextBaseline, vdAlignTextBottom, vdAlignTextMiddle, vdAlignTextTop, vdAlignTop, vdMidText, vdTextVerBottom, vdTextVerCenter }
  public enum VdConstXPropType { VdXpString, vdString }
  public enum VdConstLineWeight {}
}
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
