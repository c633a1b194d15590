/*
 * Base rebar command that holds the scaled drawing sizes used for rebar graphics. PreExecute runs
 * the base checks, computes the sizes through InitialScale and prepares the beam rebar layer
 * before Execute starts. Execute asks for two points and ends early if either is cancelled.
 * CmdRebarNumber derives from this class and inherits PreExecute and the size fields.
 */
using AxVDrawLib5;
using BELSAZO.Common.Geometry2D;
using BELSAZO.DrawLib;
using VDrawI5;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
	class CmdRebarDraw : AbstractParameterDesignCmd
	{
        #region 尺寸变量
        /// <summary>
        /// Sizes in drawing units, valid only after InitialScale has run.
        /// </summary>
        protected double dLineHookLength;
        protected double dArcHookLength;
        protected double dArcHookDiameter;
        protected double dDotDiameter;
        protected double dCoverThickness;
        protected double dMainRebarWidth;
        protected double dStirrupWidth;
        protected double dSlabRebarWidth;
        #endregion

        private Polyline2D rebarLine1;

        public CmdRebarDraw()
        {
            strID="GJ";
        }

        /// <summary>
        /// If the base PreExecute fails, no sizes or layers are set up and the command does not
        /// run.
        /// </summary>
        public override bool PreExecute()
        {
            if(!base.PreExecute())
            {
                return false;
            }
            InitialScale();
            Settings.Instance.InitializeLayer(LayerEnum.BeamRebarLayer,DrawArea);
            return true;
        }

        /// <summary>
        /// Each size is reset to its base value before ApplyScale, so calling this again does not
        /// scale the values twice.
        /// </summary>
        protected void InitialScale()
        {
            dLineHookLength=150;
            dArcHookLength=150;
            dArcHookDiameter=120;
            dDotDiameter=120;
            dCoverThickness=60;
            dMainRebarWidth=60;
            dStirrupWidth=30;
            dSlabRebarWidth=30;

            dLineHookLength=ApplyScale(dLineHookLength);
            dArcHookLength=ApplyScale(dArcHookLength);
            dArcHookDiameter=ApplyScale(dArcHookDiameter);
            dDotDiameter=ApplyScale(dDotDiameter);
            dCoverThickness=ApplyScale(dCoverThickness);
            dMainRebarWidth=ApplyScale(dMainRebarWidth);
            dStirrupWidth=ApplyScale(dStirrupWidth);
            dSlabRebarWidth=ApplyScale(dSlabRebarWidth);
        }

        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            Point2D currentPoint=new Point2D(e.currentPoint.x,e.currentPoint.y);
        }
        /// <summary>
        /// Each GetPoint returning null means the user cancelled, and the command ends with false.
        /// </summary>
        public override bool Execute()
        {
            rebarLine1=new Polyline2D();

            // 为保护层厚度选取点
            double[] ptArr1=axvdpro.Utility.GetPoint() as double[];
            if (ptArr1 == null)
            {
                return false;
            }

            //为梁箍筋定位点
            double[] ptArr2=axvdpro.Utility.GetPoint() as double[];
            if (ptArr2 == null)
            {
                return false;
            }

            RebarCmdOption cmdOption1;


            double[] ptArr3=null; 

            
            do
            {
                cmdOption1=new RebarCmdOption();
                cmdOption1.PrePrompt="请输入点";
                cmdOption1.Options=new string[]{"点A","点B","点C","点D"};
                cmdOption1.OptionKeys=new string[]{"A","B","C","D","E"};
                cmdOption1.DefaultValue="默认值";
                
            }while(ptArr3!=null);
            
            return false;
        }
        
        /// <summary>
        /// Typed input is passed straight on to the drawing control's command line.
        /// </summary>
        public override void InputDispose(string strIn)
        {           
            axvdpro.PostCommandString(strIn);
        }
	}
}
