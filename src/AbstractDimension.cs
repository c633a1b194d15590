/*
 * Base for dimension commands. PreExecute sets the dimension layer and style, scales gaps, arrow
 * and text sizes with ApplyScale, saves the style's LinearScaleFactor and replaces it with
 * AntiScale(1). Initialize writes the saved factor back to the active style before the base setup.
 * PreExecute must therefore run before Initialize, or the style receives 0, the field's default.
 */
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property;
namespace BELSAZO.CAD.Command
{
    public class AbstractDimension : AbstractParameterDesignCmd
    {
        /// <summary>
        /// 原始的标准化比例
        /// </summary>
        protected double dOldScaleFactor;

        #region 命令操作

        /// 构造器
        public AbstractDimension()
            : base()
        {

        }
        
        /// 初始化
        public override void Initialize()
        {
            // 设置标准化比例
            vdDimstyle dimSta = axvdpro.ActiveDocument.DimStyles.FindName(axvdpro.ActiveDocument.ActiveDimStyle);
            // This is the factor saved in PreExecute; it is written to whichever dimension style
            // is active at this moment.
            dimSta.LinearScaleFactor = this.dOldScaleFactor;
            base.Initialize();
        }

        /// 执行前处理
        public override bool PreExecute()
        {
            if (!base.PreExecute())
            {
                return false;
            }
            // 图层设置
            Settings.Instance.InitializeLayer(LayerEnum.Dimension, DrawArea);

            // 注记样式设置
            Settings.Instance.InitializeDimStyle(DimStyleEnum.Dimension, DrawArea);

            // 设置标注前后空隙和数字大小
            vdDimstyle dimSta = axvdpro.ActiveDocument.DimStyles.FindName(axvdpro.ActiveDocument.ActiveDimStyle);
            dimSta.ExtLineDist1 = ApplyScale(400);
            dimSta.ExtLineDist2 = ApplyScale(100);
            dimSta.ArrowName = "VDDIM_DASH";
            dimSta.ArrowSize = ApplyScale(400);
            dimSta.TextHeight = ApplyScale(500);

            dimSta.TextDist = ApplyScale(50);
            // Lengths are shown with no decimal places and angles in decimal degrees with one
            // decimal place.
            dimSta.DecimalPrecision = 0;
            dimSta.DimAunit = VdConstAunits.vdDecimalDegrees;
            dimSta.DimAdec = 1;

            // 保存当前标准化比例
            this.dOldScaleFactor = dimSta.LinearScaleFactor;
            // 设置标准化比例
            dimSta.LinearScaleFactor = this.AntiScale(1);
            return true;
        }
        #endregion 命令操作

    }
}
