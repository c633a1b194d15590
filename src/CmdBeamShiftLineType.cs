/*
 * Toggles beam outlines between a solid-line layer and its dashed counterpart. The command works
 * on the control's "VDRAW_PREVIOUS_SELSET" set. Initialize clears highlighting and empties the
 * set. Execute asks for a selection only while the set is empty, then passes every figure in it to
 * ShiftLineType. AfterExecute redraws so the new layers show.
 */
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Property;
using BELSAZO.DrawLib;
using VDrawI5;
using System.Windows.Forms;

namespace BELSAZO.CAD.Command
{
    class CmdBeamShiftLineType : AbstractBeamSelect
    {
        public CmdBeamShiftLineType()
        {
            this.strID = "LXSHBH";
        }
        /// <summary>
        /// Each figure is unhighlighted and invalidated before the shared set is emptied, so
        /// Execute asks for a fresh selection rather than reusing figures left from an earlier
        /// command.
        /// </summary>
        public override void Initialize()
        {
            vdSelection vds = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            foreach (vdFigure fig in vds)
            {
                fig.HighLight = VdConstHighLight.NonHighlight;
                fig.Invalidate();
            }
            vds.RemoveAll();
            base.Initialize();
        }
        public override bool Execute()
        {
            vdSelection vds = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            // An empty set means nothing was preselected; a failed or cancelled Select ends the
            // command with false and changes no figure.
            if (vds.Count == 0)
            {
                if (!Select())
                {
                    return false;
                }
            }
            // Highlight is cleared on all figures in one pass before any layer changes. The result
            // of ShiftLineType is ignored, so figures on unhandled layers are simply skipped.
            foreach (vdFigure fig in vds)
            {
                fig.HighLight = VdConstHighLight.NonHighlight; 
            }
            foreach (vdFigure fig in vds)
            {
                ShiftLineType(fig);
            }
            return true;
        }
        public override void AfterExecute()
        {
            axvdpro.Redraw();
            base.AfterExecute();
        }
        public override string ConvertPrompt(string strPrompt)
        {
            string strPmt = strPrompt;
            // Prompts not listed are returned unchanged; the two beam-border prompts reuse the
            // CmdBeamJoinBorder resources.
            switch (strPrompt)
            {
                case "Window select:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                case "select first beam border":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.select first beam border}");
                    break;
                case "select second beam border":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.select second beam border}");
                    break;
                case "invalid entity,re-select":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.invalid entity,re-select}");
                    break;
            }
            return strPmt;
        }
        /// <summary>
        /// 转换粗细线型
        /// </summary>
        /// <param name="fig"></param>
        /// <returns></returns>
        public bool ShiftLineType(vdFigure fig)
        {
            // Only these four layer names are handled, in swapping pairs: "梁" goes to "梁_虚线" and
            // back, and "次梁" goes to "次梁_虚线" and back. A LayerEnum layer is initialized through
            // Settings before the figure moves. The pen follows the layer, so the line's look
            // comes from its new layer. Any other layer leaves the figure untouched and returns
            // false.
            switch (fig.LayerName)
            {
                case "梁":
                    {
                        Settings.Instance.InitializeLayer(LayerEnum.BeamBoundLayer_Fat, DrawArea);                //world2D 画粗线
                        fig.LayerName = "梁_虚线";
                        fig.PenStyle = VdConstPen.VdPenByLayer;
                        fig.Update();
                        return true;
                    }
                case "梁_虚线":
                    {
                        Settings.Instance.InitializeLayer(LayerEnum.BeamBoundLayer, DrawArea);                //world2D 画细线
                        fig.LayerName = "梁";
                        fig.PenStyle = VdConstPen.VdPenByLayer;
                        fig.Update();
                        return true;
                    }
                case "次梁":
                    {
                        Settings.Instance.InitializeLayer(LayerEnum.MinorBeanBoundLayer_Fat, DrawArea);                //world2D 画粗线
                        fig.LayerName = "次梁_虚线";
                        fig.PenStyle = VdConstPen.VdPenByLayer;
                        fig.Update();
                        return true;
                    }
                case "次梁_虚线":
                    {
                        Settings.Instance.InitializeLayer(LayerEnum.MinorBeamBoundLayer, DrawArea);                //world2D 画细线
                        fig.LayerName = "次梁";
                        fig.PenStyle = VdConstPen.VdPenByLayer;

                        fig.Update();
                        return true;
                    }
            }
            return false;
        }
    }


}
