/*
 * Toggles a picked angular dimension between showing its angle and showing its arc length. Execute
 * keeps asking for an entity until a dimension is picked, or until the input is cancelled or
 * nothing is picked. CMDTransAngAngAndArcLength then treats an XProperty "dimName" with the value
 * "ArcLength" as a marker. When the marker is present, it clears the text override and all
 * XProperties, so the dimension shows its angle again. When it is absent, it computes the arc
 * length with GetArcLength, writes it as the dimension text and adds the marker.
 */
using System;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 角度和弧长标注格式转化
    /// </summary>
    class CmdDimTransAngAndArcLength : AbstractParameterDesignCmd
    {
        public CmdDimTransAngAndArcLength()
        {
            this.strID = "JDHCH";
        }
        public override bool Execute()
        {
            vdDimension angularDim = null;
            // The loop repeats only when the picked entity is not a dimension; a cancel or an
            // empty pick leaves the command.
            do
            {
                //提示拾取角度标注或者弧长标注
                axvdpro.Prompt("Pick a angular dim or arc length dim");
                object objDimension = null;
                vdFigure figTemp = axvdpro.Utility.GetEntity(ref objDimension);
                // Cancellation is tested before the null check, so an aborted pick ends the
                // command with false.
                if (AfterWaitInput())
                {
                    return false;
                }
                if (figTemp == null)
                {
                    return false;
                }

                // Any dimension passes here; a dimension that is not angular is rejected later,
                // which ends the command with false instead of asking again.
                if (figTemp.Type == "VDDIMENSION")
                {
                    angularDim = (vdDimension)figTemp;
                }
            } while (angularDim == null);

            if (angularDim != null)
            {
                bool ret = CMDTransAngAngAndArcLength(angularDim);
                if (ret)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 角度标注和弧长标注转化
        /// </summary>
        /// <param name="angularDim">要转化的图元</param>
        public bool CMDTransAngAngAndArcLength(vdDimension angularDim)
        {
            // Accepts the angular type or the type whose value is 133, the same pair that
            // GetArcLength tests.
            if (angularDim.dimType != VdConstDimType.VdConstDimAngular
                && (int)angularDim.dimType != 133)
            {
                return false;
            }

            bool isArcLength = false;
            VDrawI5.vdXProperty xpro = angularDim.XProperties.FindName("dimName");
            if (xpro != null)
            {
                string strDimName = xpro.Value as string;
                if (strDimName != null
                    && strDimName == "ArcLength")
                {
                    isArcLength = true;
                }
            }

            if (isArcLength)
            {
                //如果该标注为弧长标注
                //转化为角度标注
                angularDim.dimText = string.Empty;
                // EraseAll removes every XProperty on the dimension, not only the "dimName"
                // marker.
                angularDim.XProperties.EraseAll();
                angularDim.Update();
                angularDim.Invalidate();
                return true;
            }
            else
            {
                //如果该标注为角度标注
                //转化为弧长标注
                double arcLength = this.GetArcLength(angularDim);
                // A negative value is the -1 from GetArcLength for a dimension that is not
                // concentric, and such a dimension is left unchanged.
                if (arcLength >= 0)
                {
                    // Arc length is scaled by AntiScale and rounded to a whole number, as
                    // HCHBZH writes it.
                    angularDim.dimText = string.Format("{0:N0}",
                        BELSAZO.Common.MathTool.RoundValue(AntiScale(arcLength), 0));
                    // This marker is what a later run reads to recognise the dimension as an
                    // arc-length dimension and switch it back.
                    angularDim.XProperties.AddXProperty("dimName",
                        VDrawI5.VdConstXPropType.VdXpString,
                        "ArcLength");
                    angularDim.Update();
                    angularDim.Invalidate();
                    return true;
                }
                return false;
            }
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strRecive = string.Empty;
            string strParser = strPrompt;
            switch (strParser)
            {
                case "Pick a angular dim or arc length dim":
                    strRecive = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdDimTransAngAndArcLength.Pick a angular dim or arc length dim}");
                    break;
            }
            return strRecive;

        }

        /// <summary>
        /// 获取弧长
        /// </summary>
        /// <param name="dim">角度标注对象</param>
        /// <returns></returns>
        double GetArcLength(vdDimension dim)
        {
            // -1 stays as the result when the type test fails or the two radii differ.
            double ret = -1;
            if (dim.dimType == VdConstDimType.VdConstDimAngular 
                    || (int)dim.dimType == 133)
            {
                // The two radii are measured from DefPoint1 to DefPoint3 and to DefPoint4, and
                // they must agree to within 0.0001.
                double radius1 = axvdpro.Utility.geomDistance(
                    dim.DefPoint1, dim.DefPoint3);
                double radius2 = axvdpro.Utility.geomDistance(
                    dim.DefPoint1, dim.DefPoint4);
                //只有在是同心标注的情况下才能计算弧长
                if (Math.Abs(radius1 - radius2) < 0.0001)
                {
                    // DimLength is read as degrees here. For example, 90 degrees and radius 10
                    // give about 1.5708 × 10 = 15.708, before AntiScale and rounding are applied.
                    double angle = axvdpro.Utility.geomDegreesToRad(dim.DimLength);
                    ret = angle * radius1;
                }
            }
            return ret;
        }
    }
}
