/*
 * Drives the toolbar colour combo box and applies the chosen colour. The list starts with ten
 * fixed items: the index-256 item, ACI colours 0 to 7, and a final index-257 item that opens the
 * colour dialog. Colours picked in the dialog are inserted in ascending order just before that
 * last item. Execute turns the selection into a colour index and writes it to each figure in the
 * previous selection set, or to the active colour when that set is empty. The TextInitialize
 * handler keeps the selection in step with a reported colour, inserting a missing item.
 */
using System.Windows.Forms;
using VDrawI5;
using BELSAZO.CAD.Config;
using BELSAZO.MAF.Base;
using BELSAZO.CAD.Messages;

namespace BELSAZO.CAD.Command
{
    public class CmdToolBarColor : AbstractToolComboBoxDrawCmd
    {
        System.Windows.Forms.ImageList imageList = null;
		string[]  astrItems = null;

        public CmdToolBarColor()
        {
            imageList = new ImageList();
            Msg.msgToolComboBoxInit.TextInitialize += new BELSAZO.CAD.Messages.ToolComboBoxInitMessage.ToolComboBoxInitHandler(msgToolComboBoxInit_TextInitialize);
        }

        /// <summary>
        /// A null colour clears the selection. Otherwise a colour with no item is inserted in
        /// sorted order and selected, while a -1 from SortNewItem leaves the list unchanged.
        /// </summary>
        private void msgToolComboBoxInit_TextInitialize(object sender, ToolComboBoxInitEventArgs e)
        {
            if (e.Color == null)
            {
                SelectIndex = -1;
                return;
            }
            vdColor c = e.Color;
            bool bFlag = SetSelectItem(ACIColor.GetColorString(c.ColorIndex));
            if (!bFlag)
            {
                int nIndex = SortNewItem(c.ColorIndex);
                if (-1 != nIndex)
                {
                    InsertComboBoxItems(ACIColor.GetColorString(c.ColorIndex), Common.GetColorImageList().Images[c.ColorIndex], nIndex);
                    this.CurrentSelectedIndex = nIndex;
                }
            }
        }

        public override void CustomInitializeComboBoxItems()
        {
            base.InitializeComboBoxItems();
            // Texts and images are built in step, so position i of each describes item i.
            astrItems = new string[10];
            astrItems[0] = ACIColor.GetColorString(256);
            imageList.Images.Add(Common.GetColorImageList().Images[255]);

            for (int i = 0; i < 8; i++)
            {
                imageList.Images.Add(Common.GetColorImageList().Images[i]);
                astrItems[i + 1] = ACIColor.GetColorString(i);
            }
            astrItems[9] = ACIColor.GetColorString(257);
            imageList.Images.Add(Common.GetColorImageList().Images[257]);
            SetComboBoxItems(astrItems, imageList);
        }
		public override bool Execute()
		{
			short nColor = 0;

            // Index 0 maps to 256, items strictly between the first and last are looked up from
            // their text, and the last item or no selection goes to the dialog.
            CurrentSelectedIndex = base.SelectIndex;
            if (CurrentSelectedIndex == 0)
            {
                nColor = 256;
            }
            else if (CurrentSelectedIndex > 0 && CurrentSelectedIndex < base.GetComboxItemCount() - 1)
            {
                nColor = ACIColor.GetColorImageIdx(base.ComboxText);
                // OldSelectedIndex is remembered only here, so a dialog that returns the current
                // colour can restore the previous pick.
                OldSelectedIndex = CurrentSelectedIndex;
            }
            else
            {
                vdColor cOldColor = axvdpro.ActiveDocument.ActiveColor;
                vdColor cDlgEx = axvdpro.Utility.GetColorDlgEx(0, 1, cOldColor, "BYLEYER");
                // A dialog result equal to the active colour changes nothing: the earlier
                // selection is restored and the command returns.
                if (cOldColor.ColorIndex != cDlgEx.ColorIndex)
                {
                    nColor = cDlgEx.ColorIndex;
                    int nIndex = SortNewItem(nColor);
                    if (-1 != nIndex)
                    {
                        InsertComboBoxItems(ACIColor.GetColorString(nColor), Common.GetColorImageList().Images[nColor],  nIndex);
                    }
                    bChangeItems = true;
                    // If the colour already has an item, nothing is inserted and the index becomes
                    // -1, yet nColor is still applied below.
                    CurrentSelectedIndex = nIndex;
                }
                else
                {
                    this.CurrentSelectedIndex = this.OldSelectedIndex;
                    OldSelectedIndex = -1;
                    return true;
                }
            }
            // Walks the set with Start and Next, recolouring and invalidating each figure.
            vdSelection ss = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
            if (ss.Count == 0)
            {
                axvdpro.ActiveDocument.ActiveColor.ColorIndex = nColor;
            }
            else
            {
                vdFigure ff;
                ff = ss.Start;
                for (int i = 0; i < ss.Count; i++)
                {
                    ff.PenColor.ColorIndex = nColor;
                    ff.Invalidate();
                    ff = ss.Next;
                }

            }
            return true;
        }
        /// <summary>
        /// Custom items sit from index 9 up to the one before the last item, in ascending numeric
        /// order. The scan returns the first larger value's position, -1 for an equal value, or
        /// EndIndex. Example: with 12 items and customs 12 and 40 at 9 and 10, adding 30 returns
        /// 10. With only the fixed items, 9 is returned. Unparsable text stops the scan.
        /// </summary>
        int SortNewItem(int nColorIndex)
        {
            int EndIndex = base.GetComboxItemCount() - 1;
            for (int i = 9; i < EndIndex; i++)
            {
                try
                {
                    int idx = int.Parse(base.GetComboxItem(i));
                    if (nColorIndex < idx)
                    {
                        return i;
                    }
                    else if (nColorIndex == idx)
                    {
                        return -1;
                    }
                }
                catch 
                {
                    break;
                }
            }
            return EndIndex;

        }
    }
}
