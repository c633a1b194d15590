/*
 * Moves the wall borders held in the previous selection set, asking the user to select when that
 * set is empty. Highlighting is cleared before the move, and the set is emptied when the command
 * initializes.
 */
using System.Windows.Forms;
using BELSAZO.CAD.Gui;
using BELSAZO.Common.Geometry2D;
using BELSAZO.Common.Types;
using BELSAZO.DrawLib;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 墙边偏移
    /// </summary>
    internal class CmdWallOffsetBorder : AbstractWallSelect 
	{
        public CmdWallOffsetBorder()
            : base()
        {

            strID = "QXPY";
        }
		#region Override Method
		public override bool Execute()
		{
			// The command works on the named previous selection set, so entities already in it are
			// used without a new selection.
			VDrawI5.vdSelection selSet = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (selSet.Count == 0 && !Select())
                return false;
			foreach (VDrawI5.vdFigure vdFig in selSet)
				vdFig.HighLight = VdConstHighLight.False;
			// The same set is checked again after Select, so the move runs only when the set holds
			// entities.
			if(selSet.Count == 0)
				return false;
			// The result of the move action becomes the command's result.
			return axvdpro.CommandAction.CmdMove(selSet, "USER", "USER");
                
         
        }
        /// <summary>
        /// 响应用户输入
        /// </summary>
        /// <param name="strIn"></param>
        public override void InputDispose(string strIn)
        {
            // While selection mode is on, typed input goes to selection handling instead of the
            // drawing control.
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
            }
            else
            {
                axvdpro.PostCommandString(strIn);
            }
           
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
			// Redraws every entity of the previous selection set without highlight, then empties
			// the set before base initialization.
			VDrawI5.vdSelection selSet = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            foreach (VDrawI5.vdFigure vdFig in selSet)
            {
                vdFig.HighLight = VdConstHighLight.False;
                vdFig.Invalidate();
            }
            selSet.RemoveAll();
            
            base.Initialize();
        }
        #endregion

        /// <summary>
        /// Unrecognised prompts fall back to a generic default text.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strMessage = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    strMessage = stringParserService.Parse("${res:CMD.Prompt.Axis.Select WallBorder}");
                    break;
                case "Window select:":
                    strMessage = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                default :
                    strMessage = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strMessage;
        }
    }

}
