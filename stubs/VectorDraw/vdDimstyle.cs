// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.

namespace VDrawI5
{
    public class vdDimstyle
    {
        internal vdDimstyle(string name)
        {
            Name = name;
            ArrowName = "VDDIM_DEFAULT";
            Values = new double[] { 2.5, 0.625, 1.25, 0.625, 2.5, 1, 1, 0, 2, 0 };
        }

        public string Name { get; private set; }

        public string ArrowName { get; set; }

        public double ArrowSize { get; set; }

        public double ExtLineDist1 { get; set; }

        public double ExtLineDist2 { get; set; }

        public double TextDist { get; set; }

        public double TextHeight { get; set; }

        /// <summary>
        /// Multiplies the measured value, with LinearScaleFactor: the factor from the drawing's
        /// units to the real sizes the text shows.
        /// </summary>
        public double ScaleFactor { get; set; }

        public double LinearScaleFactor { get; set; }

        public short DimAdec { get; set; }

        public int DecimalPrecision { get; set; }

        public VdConstAunits DimAunit { get; set; }

        /// <summary>
        /// The numeric settings in file order.
        /// </summary>
        internal double[] Values
        {
            get { return new double[] { ArrowSize, ExtLineDist1, ExtLineDist2, TextDist, TextHeight, ScaleFactor, LinearScaleFactor, DimAdec, DecimalPrecision, (int)DimAunit }; }
            set
            {
                ArrowSize = value[0];
                ExtLineDist1 = value[1];
                ExtLineDist2 = value[2];
                TextDist = value[3];
                TextHeight = value[4];
                ScaleFactor = value[5];
                LinearScaleFactor = value[6];
                DimAdec = (short)value[7];
                DecimalPrecision = (int)value[8];
                DimAunit = (VdConstAunits)(int)value[9];
            }
        }
    }
}
