namespace BELSAZO.DrawLib
{
    /// <summary>
    /// The dimension styles that Settings.InitializeDimStyle makes current; src/Property/Settings.txt
    /// gives the style name of each value.
    /// </summary>
    public enum DimStyleEnum
    {
        ISD_17,
        构造详图_大样标注,
        构造详图,
        Dimension,
        Normal,
        STANDARD
    }
}
