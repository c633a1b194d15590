/*
 * Runs the make-block dialog in a loop; the dialog closes either with a result or to let the user
 * pick a base point or select entities in the drawing. After such a pick, the loop stores the
 * point or the selection set in the dialog and shows it again. On OK it creates a named block, or
 * empties an existing one when redefining, and fills it with copies of the selected figures. It
 * can also clear the selection or insert the new block in its place. On OK or Cancel, the figures
 * of the previous selection set are unhighlighted and the set is emptied. nStep, set by
 * ConvertPrompt, tells InputDispose when typed input must be a point.
 */
using System.Drawing;
using System.Collections.Generic;


using Msg = BELSAZO.CAD.Command.Msg;
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.CAD;
using System.Windows.Forms;
using BELSAZO.CAD.Gui.Block;
using BELSAZO.CAD.Gui;
using BELSAZO.Common;

namespace BELSAZO.CAD.Command
{
    class CmdDrawMakeBlock : AbstractDrawCmd
    {
        private MakeBlockDialog  makeBlockDialog;
        private vdBlock          block;
        public CmdDrawMakeBlock()
        {
            strID = "MakeBlock";
        }

        public override bool Execute()
        {
            makeBlockDialog = new MakeBlockDialog(this.axvdpro.ActiveDocument,AbstractCmd.stringParserService);
            makeBlockDialog.Owner = (Form)(object)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;
            do
            {
                // Both flags are reset before each showing. The dialog sets one of them when it
                // closes for a pick, and the loop condition reads them to decide whether to show
                // it again.
                makeBlockDialog.IsPickingBasePoint = false;
                makeBlockDialog.IsSelectingObject  = false;
                if (makeBlockDialog.ShowDialog() == DialogResult.OK)
                {
                    if (makeBlockDialog.HasSameBlockName && makeBlockDialog.IsRedefine)
                    {
                        block = axvdpro.ActiveDocument.Blocks.FindName(makeBlockDialog.BlockName);
                        if (block.Count != 0)
                        {
                            // The figures are copied into a list first, so that no item is removed
                            // from the block while it is being enumerated.
                            List<vdFigure> oldItems = new List<vdFigure>();
                            foreach (vdFigure item in block)
                            {
                                oldItems.Add(item);
                            }
                            foreach (vdFigure item in oldItems)
                            {
                                block.RemoveItem(item);
                            }
                        }
                    }
                    else
                    {
                            block = axvdpro.ActiveDocument.Blocks.Add(makeBlockDialog.BlockName,makeBlockDialog.BasePoint);
                    }
                    if (makeBlockDialog.SelectedObject.Count != 0)
                    {
                        vdFigure figCopy ;
                        foreach (vdFigure fig in makeBlockDialog.SelectedObject)
                        {
                                // The block receives copies, so the originals stay in the drawing
                                // unless the delete or convert options clear the selection.
                                figCopy = (vdFigure)fig.Copy();
                                block.AddItem(figCopy);
                        }
                        if (makeBlockDialog.IsDelete||makeBlockDialog.IsConvert)
                        {
                            makeBlockDialog.SelectedObject.ClearAll();
                            if (makeBlockDialog.IsConvert)
                            {
                                 // Convert places a reference to the new block at its origin,
                                 // called with the arguments 1, 1 and 0.
                                 axvdpro.ActiveDocument.Entities.InsertBlock(block.origin, block.Name, 1, 1, 0);
                            }
                        }
                    }
                    // Clears highlighting from the last selection set and empties it, so that no
                    // highlight is left once the dialog is done.
                    vdSelection oldSelect = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
                    if (oldSelect != null)
                    {
                        foreach (vdFigure item in oldSelect)
                        {
                            item.HighLight = VdConstHighLight.vdhlNormal;
                        }
                        oldSelect.RemoveAll();
                    }
                    axvdpro.Redraw();

                }
                else if (makeBlockDialog.IsPickingBasePoint)
                {
                    // Set before prompting so that InputDispose accepts only a typed position
                    // while the base point is picked.
                    nStep = 1;
                    axvdpro.Prompt("Insertion Point:");
                     object objPoint;
                     objPoint = axvdpro.Utility.GetPoint();
                    if (AfterWaitInput())
                    {
                        return false;
                    }
                    if (objPoint != null)
                    {
                        makeBlockDialog.BasePoint = (objPoint as double[]);
                    }
                    else
                    {
                        // With no point returned, the base point stays as it was.
                        makeBlockDialog.BasePoint = makeBlockDialog.BasePoint;
                    }
                }
                else if (makeBlockDialog.IsSelectingObject)
                {
                    axvdpro.Prompt("Select entities:");
                    // The user selection fills the control's previous selection set, which is then
                    // handed to the dialog.
                    axvdpro.CommandAction.CmdSelect("USER");
                     vdSelection  selset = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
                    if (selset!=null)
                    {
                      makeBlockDialog.SelectedObject = selset;
                    }
                    axvdpro.ReFresh();
                }
                else if (makeBlockDialog.DialogResult == DialogResult.Cancel)
                {
                    vdSelection oldSelect = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
                    if (oldSelect != null)
                    {
                        foreach (vdFigure item in oldSelect)
                        {
                            item.HighLight = VdConstHighLight.vdhlNormal;
                        }
                        oldSelect.RemoveAll();
                    }
                    axvdpro.Redraw();
                }
            } while (makeBlockDialog.IsPickingBasePoint || makeBlockDialog.IsSelectingObject);
            return true;
        }

        public override void InputDispose(string strIn) 
        {
            // While a selection is running, typed input goes to the selection handler instead of
            // the point check.
            if (AbstractDrawCmd.bSelect)
            {
                SelectParameterDispose(strIn);
                return ;
            }

            if (nStep == 1)
            {
                string strTypeCheck = "Position";
                int index = CheckRegEx(strIn, strTypeCheck);
                if (index < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}")+"\n");
                    return;
                }

            }
            axvdpro.PostCommandString(strIn);
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strRunPrompt = string.Empty;
            switch (strPrompt)
            {
                case "Insertion Point:":
                    strRunPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.MakeBlock.Insertion point}");//"块定义点:";
                    nStep        = 1;
                    break;
                case "Select entities:":
                    strRunPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");//选择实体
                    // Step 0 turns off the point check in InputDispose. The default case returns a
                    // generic prompt and leaves nStep unchanged.
                    nStep        = 0;
                    break;
                default:
                    strRunPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Default}");//"输入参数值";
                    break;
            }//end switch
            return strRunPrompt;
        }

    }//end of class
}//end of nm
