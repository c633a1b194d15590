/*
 * Shows the layer properties dialog for the drawing control. The dialog is owned by the workbench
 * window, starts on the active layer, and is followed by a redraw.
 */
using System.Windows.Forms;

using AxVDrawLib5;
using BELSAZO.CAD;
using BELSAZO.CAD.Property;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property.Layer;
using Msg = BELSAZO.CAD.Command.Msg;
using VDrawI5;
using BELSAZO.Common;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 处理 图层属性设定 的命令
    /// </summary>
    public class CmdFormatLayerProperty : AbstractDrawCmd
    {
        public CmdFormatLayerProperty()
        {
            strID = "Layer";
        }

        public override bool Execute()
        {
            LayerPropertiesDlg dlg = new LayerPropertiesDlg(this.axvdpro);

            dlg.Owner = (Form)(object)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;

            dlg.StringService = AbstractCmd.stringParserService;
            dlg.VDraw = axvdpro;

            dlg.CurLayerName = axvdpro.ActiveDocument.ActiveLayer;

            dlg.SetColumnHeaderText();
            dlg.SetButtonImage();
            // The dialog's result is ignored. Execute always redraws and returns true, whichever
            // button closed the dialog.
            DialogResult dg = dlg.ShowDialog();
            axvdpro.Redraw();
            return true;
        }
    }//end of class
}//end of nm
