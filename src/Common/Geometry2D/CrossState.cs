namespace BELSAZO.Common.Geometry2D
{
    /// <summary>
    /// Result codes of the crossing functions, which return ints.
    /// </summary>
    public static class CrossState
    {
        public const int Cross = 1;
    }
}
