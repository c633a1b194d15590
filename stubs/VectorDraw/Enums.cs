// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
// Names that mean the same thing share one value.

namespace VDrawI5
{
    public enum VdConstAunits
    {
        vdAunit_Decimal = 0, vdDecimalDegrees = 0
    }

    public enum VdConstDimType
    {
        DIMALIGNED = 0, DIMALIGNED_NEW = 0, VdConstAligned = 0, VdConstAlignedOrd = 0, VdConstDimAligned = 0, vdAlignedDimension = 0, vdDimAligned = 0,
        DIMLINEAR = 1, DIMLINEAR_NEW = 1, VdConstHorizontal = 1, VdConstHorizontalOrd = 1, vdDimLinear = 1, vdLinearDimension = 1, vdRotatedDimension = 1,
        VD_DIMANGULAR = 2, VdConstDimAngular = 2, vdAngularDimension = 2,
        vdDimArcLength = 3, vdDimExtendedArcLength = 3,
        VDDIM_RADIAL = 4,
        VDDIM_DIAMETRIC = 5,
        VdDimParalx = 6
    }

    public enum VdConstFileVer
    {
        vdVerdwg2007 = 0
    }

    public enum VdConstFill
    {
        vdcNoFill = 0,
        True = 1, VD_FILL_REGULAR = 1, VdFillModeSolid = 1, VdRender = 1, vdFillModeSolid = 1, vdSFModeSolidFill = 1, vdcCircleFill = 1, vdcPolyLineFill = 1
    }

    /// <summary>
    /// 0 is off. VdIsActive and vdhlUnknown also clear the highlight; every other value draws the
    /// figure in the highlight colour.
    /// </summary>
    public enum VdConstHighLight
    {
        False = 0, NonHighlight = 0, VD_NODEHIGHLIGHT = 0, VdConstHighLightOff = 0, VdHighLightReset = 0, VdbNoHighLighted = 0, VdhlNormal = 0,
        vdHighLightOff = 0, vdNoHighLight = 0, vdUnHighlighted = 0, vdcNoHighLight = 0, vddehlNone = 0, vdhlHighLightOFF = 0, vdhlNormal = 0,
        vdhlOff = 0, vdrNormal = 0, vdrUnHighLight = 0, vdhlUnknown = 0, VdIsActive = 0,
        VdConstHighLightOn = 1, VdbHighLighted = 1, VdhlFlicker = 1, VdhlHighlight = 1, vdhlHighLight = 1, vdhlKeepHighlighted = 1, vdhlOn = 1,
        vdnHighLightSet = 1, vdnmhighlight = 1, vdrHighLight = 1, vdrHighLighted = 1,
        vdhlGhosted = 2,
        vdhlDot = 3
    }

    public enum VdConstHorJust
    {
        VdhjLeft = 0, vdAlignLeft = 0, vdLeftText = 0, vdTextHorLeft = 0, vdhjLeft = 0,
        VdTextHorCenter = 1, VdTextMidX = 1, VdhjMid = 1, vdAlignCenter = 1, vdAlignMiddle = 1, vdTextHorCenter = 1, vdhjMiddle = 1,
        vdAlignRight = 2, vdRigthText = 2, vdTextHorRight = 2, vdhjRight = 2,
        vdAlignAlign = 3,
        vdAlignFit = 4
    }

    /// <summary>
    /// Mode of IntersectWith: 0 keeps points on both figures, 1 extends both, 2 extends only the
    /// first. The last three are distinct so that the figures can tell them apart.
    /// </summary>
    public enum VdConstInters
    {
        VdOnBothSegment = 0, vdmAll = 0,
        VdIntExtendBoth = 1, vdextendBoth = 1, VdIntersAppExt = 1,
        vdLineFirstPnt = 2,
        VdInterExt = 3,
        VdInters_Red = 4,
        vdInterInt = 5
    }

    /// <summary>
    /// What CreateInstance makes. VdObjectTypeArc makes a vdCircle.
    /// </summary>
    public enum VdConstObjectType
    {
        VD_LINE = 1, VD_OBJ_LINE = 1, VdConstObjLine = 1, VdObjectTypeLine = 1, VdObject_Line = 1, vdLine = 1, vdObjectLine = 1,
        VD_ARC = 2, VD_OBJ_ARC = 2, VdConstObjArc = 2, VdObject_Arc = 2,
        VdObjectTypeArc = 3, VD_OBJ_CIRCLE = 3, VdObjectTypeCircle = 3, vdCircle = 3,
        VdObjectTypeText = 4, vdText = 4,
        VDCREATE_OBJECT_RECTANGLE = 5, VdConstObjRectangle = 5, VdObjectTypeRectangle = 5, VdObject_Rectang = 5, vdObjectRectangle = 5,
        VD_DIMENSION = 6, VD_OBJ_DIMENSION = 6, vdDimension = 6, vdObjectDimension = 6,
        VD_POLYLINE = 7, vdObjectPolyline = 7, vdPolyline = 7,
        VD_ELLIPSE = 8,
        VdObjInsert = 9,
        vdBlock = 10,
        VD_OBJ_COLOR = 11, VdObject_Color = 11, vdColor = 11,
        OBJ_XYZLIST = 12, VdObject_XYZList = 12,
        vdObject_xyz = 13,
        vdObject_Matrix = 14
    }

    /// <summary>
    /// 0 to 4 are the built-in pens; 100 + i is document line type i.
    /// </summary>
    public enum VdConstPen
    {
        VdPenSolid = 0, vdPenSolid = 0, vdpsSolid = 0,
        VdPenDash = 1, vdPenDash = 1, vdPenDashed = 1,
        vdPenDot = 2, vdpsDot = 2,
        vdPenDashDot = 3,
        vdPenDashDotDot = 4,
        vdPenByBlock = 998,
        VD_BYLAYER = 999, VD_PGS_PEN_CUSTOMIZED = 999, VdPenByLayer = 999, vdPenByLayer = 999
    }

    public enum VdConstPlineFlag
    {
        VdPLINE_Closed = 1, vdPLINECLOSED = 1, vdPLINE_CLOSED = 1, vdUPClosed = 1
    }

    public enum VdConstVerJust
    {
        VdvjBaseline = 0, vdAlignTextBaseline = 0,
        vdAlignBottom = 1, vdAlignTextBottom = 1, vdTextVerBottom = 1,
        VdTextMidY = 2, VdTextVerMiddle = 2, vdAlignMiddle = 2, vdAlignTextMiddle = 2, vdMidText = 2, vdTextVerCenter = 2,
        VdvjTop = 3, vdAlignTextTop = 3, vdAlignTop = 3
    }

    public enum VdConstXPropType
    {
        VdXpString = 0, vdString = 0
    }

    /// <summary>
    /// Raw hundredths of a millimetre; -1 is the default weight.
    /// </summary>
    public enum VdConstLineWeight
    {
    }
}
