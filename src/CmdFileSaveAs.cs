/*
 * Saves the active drawing under a name the user picks. Execute passes axvdpro to SaveAs, which
 * shows a save dialog filtered by a localized resource. The document is written in DWG 2007 format
 * only when OK is pressed.
 */
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    public class CmdFileSaveAs : AbstractDrawCmd
    {
        public CmdFileSaveAs()
        {
			strID = "SaveAs";
		}

        public override bool Execute()
        {
            SaveAs(axvdpro);
            return true;
        }

        /// <summary>
        /// 文件另存为
        /// </summary>
        /// <param name="VD"></param>
        public static void SaveAs(AxVDraw VD)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = AbstractCmd.stringParserService.Parse("${res:CMD.File.Filter}");
            if (System.Windows.Forms.DialogResult.OK == sfd.ShowDialog())
            {
                VD.ActiveDocument.SaveAs(sfd.FileName, VdConstFileVer.vdVerdwg2007);
            }
        }
    }
}
