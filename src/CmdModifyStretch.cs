/*
 * Stretch command over the drawing control's previous selection set. Execute removes every arc
 * from that set, then stretches the rest using the newest window corners stored in
 * Common.listFirstCorner and listSecondCorner. While the control prompts, ConvertPrompt maps its
 * English prompt text to localised strings and sets nStep, which InputDispose uses to check typed
 * coordinates before posting them on.
 */
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD.Command.Msg;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdModifyStretch.
	/// </summary>
	public class CmdModifyStretch : AbstractModifyCmd
	{
		public CmdModifyStretch()
		{
            strID="Stretch";
		}

        public override bool Execute()
        {
            // When the selection held only arcs, nothing remains after DelArcObj and the command
            // returns false.
            vdSelection selection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

            DelArcObj(ref selection);
            if (selection.Count == 0) return false;

            // The newest corners sit at the end of each list, so both lists need at least one
            // entry here.
            object firstP = BELSAZO.CAD.Command.Common.listFirstCorner[BELSAZO.CAD.Command.Common.listFirstCorner.Count-1];
            object otherP = BELSAZO.CAD.Command.Common.listSecondCorner[BELSAZO.CAD.Command.Common.listSecondCorner.Count-1];

            // Entity events are frozen only around the stretch call and released before returning.
            axvdpro.FreezeEntityEvents(1);

            bool IsSuccess = axvdpro.CommandAction.CmdStretch(selection, firstP, otherP, "USER", "USER");

            axvdpro.FreezeEntityEvents(0);

            return IsSuccess;

        }

        /// <summary>
        /// Walks the selection from Start through Next; each arc is unhighlighted, removed and
        /// repainted so it no longer shows as selected.
        /// </summary>
        private void DelArcObj(ref vdSelection selection)
        {
            vdFigure figure = selection.Start;
            do 
            {
                if (figure is vdArc)
                {
                    figure.HighLight = VdConstHighLight.vdhlNormal;
                    selection.RemoveItem(figure);
                    figure.Invalidate();
                }
                figure = selection.Next;
            } while (figure != null);
        }
        
        public override void InputDispose (string strIn)
        {
            // While a selection is in progress, typed text goes to the selection handler instead.
            if (BELSAZO.CAD.Command.AbstractDrawCmd.bSelect)
            {
                this.SelectParameterDispose(strIn);
                return;
            }
       
            // Steps 1 and 2 are set by ConvertPrompt; both accept only a position, and at any
            // other step text passes through unchecked.
            if(1==nStep)
            {
                string cmdType = "Position";
                int nType = CheckRegEx(strIn, cmdType);

                if (nType < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            } 
            else if(2==nStep)
            {
                string cmdType = "Position";
                int nType = CheckRegEx(strIn, cmdType);

                if (nType < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Numerical Distance Or The Second Point}") + "\n");
                    return;
                }

            }
            this.axvdpro.PostCommandString(strIn);

            return;
        }

        public override string ConvertPrompt (string strPrompt)
        {
            string str = string.Empty;
            switch (strPrompt)
            {
                case "Select entities:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}");
                    break;
                case "Window select:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Select.Window select}");
                    break;
                case "First corner:":
                    str = stringParserService.Parse("${res:CMD.Prompt.First corner}");
                    break;
                case "Other corner:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Other corner}");
                    break;
                // Matching is exact, so these keys must equal the incoming prompt text as spelt;
                // unknown prompts get the default text.
                case "Strech From Point:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Stretch.Move from point}");
                    nStep = 1;
                    break;

                case "Strech To Point:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Stretch.Move to point}");
                    nStep = 2;
                    break;
                default:
                    str = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break; 
            }
            return str;
        }
	}
}
