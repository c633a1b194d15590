/*
 * Adds lines of text as separate text entities, one per row, stacked downward from a picked point.
 * Execute reads the lines, height, scale, row spacing and a per-row character limit from a dialog,
 * then asks for the point. ConvertPrompt marks that prompt as step 1, so InputDispose accepts only
 * a position there.
 */
using System.Drawing;
using System.Windows.Forms;
using BELSAZO.CAD.Gui.Text;


namespace BELSAZO.CAD.Command
{
    class CmdTextMultiInput : AbstractParameterDesignCmd
    {
        public bool isMagnify = false;
        double wordSize = 5;
        public string[] wordContent;
        public char[] lineCharactor;
        double[] textsHeight;
        double rowSpace ;
        double rowMargin ;
        /// <summary>
        /// Current row position; its y is lowered after each row is added.
        /// </summary>
        double[] insertPoint;
        enum CmdTextMultiInputState
        {
            WaitInsertPoint
        }
        CmdTextMultiInputState cmdState = CmdTextMultiInputState.WaitInsertPoint;

        public CmdTextMultiInput()
        {
            this.strID = "DHSHR";
        }

        public override void InputDispose(string strIn)
        {
            // Only the insertion point step is checked; other input is posted unchanged.
            if (1 == this.nStep)
            {
                string strExp = "Position";
                int nRslt = CheckRegEx(strIn, strExp);
                if (nRslt < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }

            axvdpro.PostCommandString(strIn);
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strPmt = string.Empty;
            switch (strPrompt)
            {
                case "Insertion Point:":
                    strPmt = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    this.nStep = 1;
                    break;
            }
            return strPmt;
        }

        public override bool Execute()
        {
            cmdState = CmdTextMultiInputState.WaitInsertPoint;
            CmdTextMultiInputDlg dlg = new CmdTextMultiInputDlg(stringParserService);
            dlg.richTextBox_Content.Focus();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                wordContent = dlg.richTextBox_Content.Lines;
                // Height is size times scale, and the row gap is the row-space factor times that
                // height, both scaled afterward. Size 3.5, scale 100 and factor 0.5 give 350 and
                // 175 before ApplyScale. double.Parse throws FormatException when a box does not
                // hold a number.
                double wordHeigth = double.Parse(dlg.comboBox_WordSize.Text)*double.Parse(dlg.textBox_Scale.Text);
                double rowheight = double.Parse(dlg.textBox_RowSpace.Text)*wordHeigth;
                rowSpace = ApplyScale(rowheight);
                this.wordSize = ApplyScale(wordHeigth);
                cmdState = CmdTextMultiInputState.WaitInsertPoint;
                axvdpro.Prompt("Insertion Point:");
                object p = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                    return false;
                if (p == null)
                    return false;
                // A single empty line adds nothing but still redraws and returns true.
                if (wordContent.Length == 1)
                {
                    if (wordContent[0] == "")
                    {
                        axvdpro.Redraw();
                        return true;
                    }
                }
                insertPoint = p as double[];

                // A line longer than a positive limit is split into chunks of that many
                // characters, each on its own row. With limit 4, a 10-character line gives chunks
                // at 0, 4 and 8 of lengths 4, 4 and 2. A limit of 0 or less keeps each line whole.
                for (int i = 0; i < wordContent.Length; i++)
                {
                    if(int.Parse(dlg.textBox_MaxWords.Text) > 0 && wordContent[i].Length>int.Parse(dlg.textBox_MaxWords.Text))
                    {
                        for (int j = 0; j * int.Parse(dlg.textBox_MaxWords.Text) < wordContent[i].Length; j++)
                        {
                            if ((j + 1) * int.Parse(dlg.textBox_MaxWords.Text) < wordContent[i].Length)
                            {
                                axvdpro.ActiveDocument.Entities.AddText(wordContent[i].Substring(j*int.Parse(dlg.textBox_MaxWords.Text), int.Parse(dlg.textBox_MaxWords.Text)), insertPoint, wordSize);
                            }
                            else
                            {
                                axvdpro.ActiveDocument.Entities.AddText(wordContent[i].Substring(j*int.Parse(dlg.textBox_MaxWords.Text), wordContent[i].Length - j * int.Parse(dlg.textBox_MaxWords.Text)), insertPoint, wordSize);
                            }
                            // Each row moves the point down by one text height plus the row gap.
                            insertPoint[1] = insertPoint[1] - rowSpace - wordSize;
                        }
                    }
                    else
                    {
                        axvdpro.ActiveDocument.Entities.AddText(wordContent[i], insertPoint, wordSize);
                        insertPoint[1] = insertPoint[1] - rowSpace - wordSize;
                    }
                }
                axvdpro.Redraw();
                return true;
            }
            // Cancelling the dialog ends with true and adds nothing.
            return true;
        }

        protected override string GetPrompt(int nStepNo)
        {
            string strMessage = string.Empty;
            // Only step 0 has a prompt; other steps give an empty string.
            switch (nStepNo)
            {
                case 0:
                    strMessage = stringParserService.Parse("${res:CMD.Prompt.TextMultiInput.Get Text}");
                    break;
                default:
                    break;
            }
            return strMessage;
        }
    }
}
