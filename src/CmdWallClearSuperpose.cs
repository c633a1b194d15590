/*
 * For each wall layer in turn, this selects all lines on the layer, groups them with
 * SuperposeLines.Create, and has each group with at least two members clear its overlaps; it then
 * does the same for arcs with SuperposeArcs. Found, deleted and remaining counts are built into
 * message strings and written to the history panel through Notice. The single selection "wallSel"
 * is emptied and refilled before every filter, so each count covers only the current layer and
 * entity type.
 */
using System.IO;
using System.Windows.Forms;
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Command;
using BELSAZO.MAF.Base;


namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Removes overlapping wall lines and arcs, one wall layer at a time, and reports counts to the
    /// history panel.
    /// </summary>
    class CmdWallClearSuperpose : AbstractParameterDesignCmd
    {
        public CmdWallClearSuperpose()
        {
            strID = "XCHQX";
        }
        public override bool Execute()
        {
            // Layers are processed in this order, and lines come before arcs within each layer.
            string[] wallLayers = new string[] { "墙", "墙_虚线" };
            string[] lineBlockName = new string[] { "VDLINE" };
            string[] arcBlockName = new string[] { "VDARC" };

            string strShowMsg1 = "已搜索到";
            string strShowMsg2 = "已删除";
            string strShowMsg3 = "层";
            string strShowMsg4 = "直线";
            string strShowMsg5 = "圆弧";
            string strShowMsg6 = "还剩";
            vdSelection currentSel = axvdpro.ActiveDocument.Selections.Add("wallSel");
            for (int i = 0; i < wallLayers.Length; i++)
            {
                string[] selLayer = new string[] { wallLayers[i] };
                currentSel.RemoveAll();
                // Selecting with "All" and then filtering by entity type and layer leaves only
                // this layer's lines; the two corner points are passed along with that mode.
                currentSel.Select("All", new double[] { 0, 0 }, new double[] { 1, 1 });
                vdFilterObject filterLine = axvdpro.ActiveDocument.Selections.CreateFilter(lineBlockName, selLayer);
                currentSel.ApplyFilter(filterLine);
                int selCountLine = currentSel.Count;
                if (selCountLine > 0)
                {
                    this.Notice(strShowMsg1 + "\"" + selLayer[0].ToString()
                        + "\"" + strShowMsg3 + strShowMsg4 + selCountLine);
                    SuperposeLines[] superposelines = SuperposeLines.Create(currentSel);
                    int countLines = 0;
                    for (int n = 0; n < superposelines.Length; n++)
                    {
                        // A group of one has nothing to overlap, so only groups of two or more are
                        // cleared; ClearSuperpose returns how many entities it deleted.
                        if (superposelines[n].Count >= 2)
                        {
                            countLines += superposelines[n].ClearSuperpose(axvdpro);
                        }
                    }
                    // The remaining count is found minus deleted: 10 lines found and 3 deleted
                    // reports 7 left.
                    int countleftLines = selCountLine - countLines;
                    this.Notice(strShowMsg2 + "\"" + selLayer[0].ToString() + "\""
                            + strShowMsg3 + strShowMsg4 + countLines
                            + "," + strShowMsg6 + countleftLines);
                }

                // The selection is cleared and refilled again, so arcs are counted from the
                // drawing as it stands after the line deletions.
                currentSel.RemoveAll();
                currentSel.Select("All", new double[] { 0, 0 }, new double[] { 1, 1 });
                vdFilterObject filterArc = axvdpro.ActiveDocument.Selections.CreateFilter(arcBlockName, selLayer);
                currentSel.ApplyFilter(filterArc);
                int selCountArc = currentSel.Count;
                if (selCountArc > 0)
                {
                    this.Notice(strShowMsg1 + "\"" + selLayer[0].ToString()
                        + "\"" + strShowMsg3 + strShowMsg5 + selCountArc);
                    SuperposeArcs[] superposeArcs = SuperposeArcs.Create(currentSel);
                    int countArcs = 0;
                    for (int n = 0; n < superposeArcs.Length; n++)
                    {
                        if (superposeArcs[n].Count >= 2)
                        {
                            countArcs += superposeArcs[n].ClearSuperpose(axvdpro);
                        }
                    }
                    int countleftArcs = selCountArc - countArcs;
                    this.Notice(strShowMsg2 + "\"" + selLayer[0].ToString() + "\""
                            + strShowMsg3 + strShowMsg5 + countArcs
                            + "," + strShowMsg6 + countleftArcs);
                }
            }
            // The result is false even after a complete run.
            return false;
        }
      
        private void Notice(string str)
        {
            // ConvertPrompt returns strings it does not recognise unchanged, so the composed count
            // messages pass through as built.
            str = this.ConvertPrompt(str);
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str + "\n");
        }
        public override string ConvertPrompt(string strPrompt)
        {
            // Starting from the input rather than from an empty string is what lets Notice
            // messages through; the three cases are wall-border prompts.
            string strNewPrompt = strPrompt;
            switch (strPrompt)
            {

                case "select first wall border":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdWallJoinBorder.select first wall border}");
                    break;

                case "select second wall border":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdWallJoinBorder.select second wall border}");
                    break;
                case "invalid entity,re-select":
                    strNewPrompt = stringParserService.Parse("${res:CMD.Prompt.CmdWallJoinBorder.invalid entity,re-select}");
                    break;
            }

            return strNewPrompt;
        }
    }
}
