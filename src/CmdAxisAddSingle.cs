/*
 * Draws one line between two picked points as a command. Execute asks for a start point and then
 * an end point, which is picked with a rubber line from the start. It stops with false on a
 * cancelled wait or a missing point. Otherwise it initializes the helper-line layer, activates the
 * "轴线" layer and adds the line. InputDispose passes typed text to the drawing control only when it
 * matches the "Position" pattern, and ConvertPrompt turns the two English prompt keys into
 * localized strings.
 */
using System;
using VDrawI5;
using BELSAZO.CAD.Gui;
using BELSAZO.DrawLib;
using BELSAZO.Common;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// 单线加轴线
	/// </summary>
	class CmdAxisAddSingle : AbstractParameterDesignCmd
	{

        /// <summary>
        /// Points are held as the plain objects that GetPoint and GetLine return, and are passed
        /// straight to AddLine.
        /// </summary>
        private Object StartPoint;

        private Object EndPoint;

		public CmdAxisAddSingle()
		{
			strID = "DGZHW";
		}

		public override bool Execute()
		{
			axvdpro.Prompt("SingleAxis start point:");

            this.StartPoint = axvdpro.Utility.GetPoint();

            // AfterWaitInput is checked before the null test; when it reports true the command
            // ends with false even if a point came back.
            if (this.AfterWaitInput())
            {
                return false;
            }

            if (this.StartPoint == null)
            {
                return false;
            }

            // nStep 1 marks that the start point is taken; ConvertPrompt sets the same value when
            // the end-point prompt is shown.
            nStep = 1;

			if (this.StartPoint != null)
			{
				axvdpro.Prompt("SingleAxis end point:");

				this.EndPoint = axvdpro.Utility.GetLine(this.StartPoint);

                if (this.AfterWaitInput())
                {
                    return false;
                }

				if (this.EndPoint == null)
				{
					return false;
				}
			}           
            //赋给默认轴线图层
            Settings.Instance.InitializeLayer(LayerEnum.Layer_HelpLine, DrawArea);

            DrawArea.SetActiveLayer2("轴线");          

			vdLine v1 = axvdpro.ActiveDocument.Entities.AddLine(this.StartPoint, this.EndPoint);

			v1.Invalidate();

			return true;
		}

		public override void InputDispose(String strIn)
		{
            string strPattern = "Position";

            // A result below 1 means the text does not match "Position"; such text is reported as
            // an invalid point and is not posted.
            int bRet = CheckRegEx(strIn, strPattern);

            if (bRet < 1)
            {               
                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");

                return;
            }

			axvdpro.PostCommandString(strIn);           
		}
        public override string ConvertPrompt(string strPrompt)
        {

            // Prompts other than the two known keys fall through and return an empty string.
            string str = String.Empty;

            switch (strPrompt)
            {
                case "SingleAxis start point:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Axis.SingleAxis start point}");
                    break;
                case "SingleAxis end point:":
                    str = stringParserService.Parse("${res:CMD.Prompt.Axis.SingleAxis end point}");
                    nStep = 1;
                    break;
            }
                
            return str;
        }

	}

}
