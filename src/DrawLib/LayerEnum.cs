namespace BELSAZO.DrawLib
{
    /// <summary>
    /// The layers that Settings.InitializeLayer makes current; src/Property/Settings.txt gives the
    /// layer name of each value.
    /// </summary>
    public enum LayerEnum
    {
        Axis,
        axis,
        AXUIS,
        AXIS1,
        Layer_HelpLine,
        BEAM,
        Beam,
        BeamAxisModelSpace,
        BeamBoundLayer,
        BeamBoundLayer_Fat,
        MinorBeamBoundLayer,
        MinorBeanBoundLayer_Fat,
        柱,
        CapPlateColumn,
        WALL,
        BeamRebarLayer,
        梁箍筋,
        vdHATCH,
        Rebar,
        Stirrup,
        Dimension,
        DimentionLayer,
        文字,
        Text
    }
}
