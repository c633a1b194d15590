// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VDrawI5
{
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
