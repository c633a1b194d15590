/*
 * Opens the dimension style manager as a modal dialog over the workbench window for the current
 * drawing area and always reports success. The string service is set before InitializeLanguage is
 * called.
 */
using VDrawI5;
using BELSAZO.DrawLib;

using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
    public class CmdFormatDimStyle : AbstractDrawCmd
    {

        public CmdFormatDimStyle()
        {
            this.strID = "DimStyle";
        }

        public override bool Execute()
        {
            DimensionStyleManagerDlg dimStyleManagerDlg =
                                        new DimensionStyleManagerDlg(DrawArea);
            dimStyleManagerDlg.Owner = WorkbenchSingleton.Workbench as System.Windows.Forms.Form;

            dimStyleManagerDlg.StringService = stringParserService;
            dimStyleManagerDlg.InitializeLanguage();
            dimStyleManagerDlg.ShowDialog();

            return true;
        }
    }
}
