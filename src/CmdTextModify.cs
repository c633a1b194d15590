/*
 * Lets the user pick entities one after another and, for each text entity, opens a dialog filled
 * with its current content and writes the edited text back on OK. The loop ends when a pick
 * returns nothing or when AfterWaitInput reports that the command should stop.
 */
using System.Windows.Forms;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Gui.Text;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    public class CmdTextModify:AbstractDrawCmd
    {
        public CmdTextModify()
        {
            strID="TYBJ";
        }

        public override bool Execute()
        {
            object ip=null;
            object etOut=null;
            do
            {
                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                etOut=axvdpro.Utility.GetEntity(ref ip);
                // Checked before the null test, so a stop requested during the pick ends the
                // command with false even if an entity came back.
                if(AfterWaitInput())
                {
                    return false;
                }
                if(etOut==null)
                {
                    return false;
                }
                
                // Picks that are not text are ignored, and the loop asks for the next entity.
                if(etOut is vdText)
                {
                    vdText vdt=(vdText)etOut;
                    CmdTextModifyDlg dlg=new CmdTextModifyDlg(AbstractCmd.stringParserService);
                    dlg.textBox_Content.Text=vdt.TextString;
                    if(dlg.ShowDialog()==DialogResult.OK)
                    {
                        vdt.TextString=dlg.textBox_Content.Text;
                        vdt.Invalidate();
                    }
                }                

            }while(etOut!=null);
            return true;
        }
        /// <summary>
        /// Only step 0 has a prompt text; any other step number gives an empty prompt.
        /// </summary>
        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt=string.Empty;
            if(nStepNo==0)
            {
                strPrompt=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.TextModify.Get Text}");
            }      
            return strPrompt;
        }       
        
    }
}
