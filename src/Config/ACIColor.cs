namespace BELSAZO.CAD.Config
{
    /// <summary>
    /// The texts of AutoCAD colour indices in the colour combo box: 256 is ByLayer, 257 the entry
    /// that opens the colour picker, 0 to 7 have names and any other index is its number.
    /// </summary>
    public static class ACIColor
    {
        private static readonly string[] astrNames = { "ByBlock", "Red", "Yellow", "Green", "Cyan", "Blue", "Magenta", "White" };
        private const string strByLayer = "ByLayer";
        private const string strSelectColor = "Select Color...";

        public static string GetColorString(int nIndex)
        {
            if (nIndex == 256)
            {
                return strByLayer;
            }
            if (nIndex == 257)
            {
                return strSelectColor;
            }
            return nIndex >= 0 && nIndex < astrNames.Length ? astrNames[nIndex] : nIndex.ToString();
        }

        /// <summary>
        /// The colour index of a text of GetColorString.
        /// </summary>
        public static short GetColorImageIdx(string strColor)
        {
            if (strColor == strByLayer)
            {
                return 256;
            }
            if (strColor == strSelectColor)
            {
                return 257;
            }
            int nIndex = System.Array.IndexOf(astrNames, strColor);
            return nIndex >= 0 ? (short)nIndex : short.Parse(strColor);
        }
    }
}
