using System.Windows.Forms;
using AxVDrawLib5;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.CAD.Command;
using Msg = BELSAZO.CAD.Command.Msg;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// A drawing view: one drawing control. It passes the control's prompts through the running
    /// command's ConvertPrompt to the prompt line, and its rubber-band frames to the command.
    /// </summary>
    public class CADDrawingView : IViewContent
    {
        private VDrawControl control = new VDrawControl();
        private string strTitle;

        /// <summary>
        /// "CADVIEW" for a new drawing, otherwise the path of the drawing file.
        /// </summary>
        public CADDrawingView(string strName)
        {
            strTitle = strName;
            AxVDraw vdraw = control.VDraw;
            vdraw.PromptChanged += new PromptEventHandler(VDraw_PromptChanged);
            vdraw.CommandActionDraw += new _DVdrawEvents_CommandActionDrawEventHandler(Msg.msgVDrawCommandActionDraw.OnCommandActionDraw);
        }

        public string Title
        {
            get { return strTitle; }
        }

        public Control Control
        {
            get { return control; }
        }

        public bool CanEdit()
        {
            return true;
        }

        private void VDraw_PromptChanged(object sender, string strPrompt)
        {
            string strShown = CmdMgr.CurCmd == null ? string.Empty : CmdMgr.CurCmd.ConvertPrompt(strPrompt);
            Msg.msgPromptChange.OnPromptChange(strShown == string.Empty ? strPrompt : strShown);
        }
    }
}
