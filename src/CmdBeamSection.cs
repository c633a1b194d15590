/*
 * Draws a beam cross-section configured in a dialog and moves it into the drawing through the
 * clipboard. PreExecute adds a temporary ClipTemp selection set. Execute has a BeamSection1 object
 * draw outline, dimensions, stirrups, rebars and index labels into that set, scales the result,
 * cuts it and pastes it back with the "USER" option. Initialize clears the clipboard and removes
 * the set again, so it relies on PreExecute having created mysel.
 */
using System.Windows.Forms;

using VDrawI5;

using BELSAZO.DrawLib;
using BELSAZO.CAD.Gui.beam;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
    /// <summary> 梁截面 </summary>
    class CmdBeamSection : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Temporary selection that collects the figures the section draws; it is handed over as
        /// section.allVdFigure.
        /// </summary>
        private vdSelection mysel;
        public CmdBeamSection()
        {
            strID = "LJM";
        }

        public override void Initialize()
        {
            System.Windows.Forms.Clipboard.Clear();
            mysel.RemoveAll();
            axvdpro.ActiveDocument.Selections.RemoveItem(mysel);
            base.Initialize();
        }

        /// <summary>
        /// 在命令执行前，点击鼠标之前调用。可用于组件的频繁使用弹出对话框功能
        /// </summary>
        /// <returns> true执行命令； false 不执行命令可便于做一些命令执行的前期工作准备 </returns>
        public override bool PreExecute()
        {
            if (!base.PreExecute())
                return false;

            mysel = axvdpro.ActiveDocument.Selections.Add("ClipTemp");

            return true;
        }

        /// <summary> 执行命令 </summary>
        public override bool Execute()
        {
            BeamSectionDlg dlg = new BeamSectionDlg(stringParserService, axvdpro);
            dlg.Owner = (Form)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                BeamSection1 section = dlg.GetBeamSection();
                section.allVdFigure = mysel;

                // The section is drawn at the origin; the paste afterwards decides its final
                // place.
                double[] insertPoint = new double[2]{0, 0};
                if (insertPoint == null) return false;
                Settings.Instance.InitializeDimStyle(DimStyleEnum.ISD_17, DrawArea);
                vdDimstyle ds = axvdpro.ActiveDocument.DimStyles.FindName(axvdpro.ActiveDocument.ActiveDimStyle);
                // ScaleFactor is the inverse of ApplyScale(1), while arrow size and extension
                // distance go through ApplyScale.
                ds.ScaleFactor = 1 / ApplyScale(1);
                ds.ArrowSize = ApplyScale(80);
                ds.ExtLineDist2 = ApplyScale(200);

                section.insertPt = insertPoint;
                Settings.Instance.InitializeLayer(LayerEnum.Beam, DrawArea);
                Settings.Instance.InitializeLayer(LayerEnum.Stirrup, DrawArea);
                Settings.Instance.InitializeLayer(LayerEnum.Rebar, DrawArea);
                Settings.Instance.InitializeLayer(LayerEnum.Text, DrawArea);

                section.DrawOutLine(axvdpro);
                section.DimOutLine(axvdpro);
                // Stirrups are drawn through DrawArea.VirtualVdraw, while the other parts use
                // axvdpro.
                section.DrawStirrup(DrawArea.VirtualVdraw);
                section.DrawUpperRebar(axvdpro);
                section.DrawLowerRebar(axvdpro);
                section.DrawWaistRebar(axvdpro);
                section.DrawRebarIndex(axvdpro);

                // Scaling by m_dDrawingScale happens after all parts are drawn, so the figures are
                // scaled together.
                section.Scale(axvdpro, m_dDrawingScale);

                axvdpro.CommandAction.CmdClipCut(section.allVdFigure);
                // A paste that does not complete makes the command return false after the figures
                // were already cut.
                if (!axvdpro.CommandAction.CmdClipPaste("USER"))
                    return false;

                return true;
            }
            else
                return false;
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strNewPrompt = string.Empty;
            switch (strPrompt)
            {
                case "Insertion Point:":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    // Converting this prompt also sets nStep to 1 as a side effect.
                    nStep = 1;
                    break;
            }
            return strNewPrompt;
        }
    }
}
