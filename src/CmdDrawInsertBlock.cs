/*
 * Inserts a block chosen in InsertBlockDialog. Execute packs the dialog's three "pick on screen"
 * options into a mask: insertion point 1, scale 2, rotation 4. It calls the library's CmdInsert
 * with "USER" for each value to be picked and the dialog's values for the rest. When scale is
 * picked and X and Y may differ, it asks for each factor separately and applies them to the new
 * insert. It then asks for each attribute value and, if requested, explodes the insert. During the
 * session ConvertPrompt localizes prompts and sets nStep, and InputDispose uses nStep to check
 * typed input before posting it to the library.
 */
#region Using directives

using System;
using System.Windows.Forms;
using VDrawI5;
using BELSAZO.CAD.Gui.Block;

#endregion

namespace BELSAZO.CAD.Command
{
    internal class CmdDrawInsertBlock : AbstractDrawCmd
    {
        public CmdDrawInsertBlock()
        {
            strID = "InsertBlock";
        }

        /// <summary>
        /// Created anew in each Execute and read throughout it after ShowDialog returns.
        /// </summary>
        private BELSAZO.CAD.Gui.Block.InsertBlockDialog insertBlockdialog = null;
        /// <summary>
        /// Being instance fields, both factors start at 1.0 and then keep the last values entered
        /// for as long as this instance lives; GetReal writes into them by reference.
        /// </summary>
        private double xScaleFactor = 1.000;
        private double yScaleFactor = 1.000;
        /// <summary>
        /// Set to the attribute currently being asked for, so that InputDispose at step 10 can
        /// supply its default value.
        /// </summary>
        private vdAttrib tempAttib = null;

        /// <summary>
        /// 系统命令 插入块
        /// </summary>
        public override bool Execute()
        {
            insertBlockdialog = new BELSAZO.CAD.Gui.Block.InsertBlockDialog(
                axvdpro.ActiveDocument, stringParserService);
            insertBlockdialog.Owner = (Form)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;

            // Nothing is inserted unless the dialog returns OK with a non-empty block name.
            if (insertBlockdialog.ShowDialog() == DialogResult.OK
                && insertBlockdialog.BlockName != null
                && insertBlockdialog.BlockName != string.Empty)
            {
                string strBlock = insertBlockdialog.BlockName;
                int iPick1 = insertBlockdialog.IsPickInsertPoint ? 1 : 0;
                int iPick2 = insertBlockdialog.IsPickScale ? 2 : 0;
                int iPick3 = insertBlockdialog.IsPickRotation ? 4 : 0;
                // Example: picking the insertion point and the rotation but not the scale gives 1
                // + 0 + 4 = 5, which selects case 5.
                int iState = iPick1 + iPick2 + iPick3;
                vdInsert tempInsert = null;
                // The last entity before the insert is remembered; an unchanged Last afterwards
                // means no insert was added, for example because a pick was cancelled.
                object lastBeforeInsert = axvdpro.ActiveDocument.Entities.Last;
                switch (iState)
                {
                    // Mask 0: the insertion point, both scales and the rotation all come from the
                    // dialog.
                    case 0://不点选
                        //调用VCL
                        axvdpro.CommandAction.CmdInsert(strBlock,
                                                             insertBlockdialog.InsertPoint, 
                                                             insertBlockdialog.ScaleRate[0],
                                                             insertBlockdialog.ScaleRate[1], 
                                                             insertBlockdialog.RotationAngle);
                        break;
                    // Mask 1: the insertion point is picked, and scale and rotation come from the
                    // dialog.
                    case 1:
                        //调用VCL
                        axvdpro.CommandAction.CmdInsert(strBlock,
                                                             "USER",
                                                             insertBlockdialog.ScaleRate[0],
                                                             insertBlockdialog.ScaleRate[1], 
                                                             insertBlockdialog.RotationAngle);

                        break;
                    // Mask 2: scale is picked. A uniform scale is picked in one step; otherwise
                    // the block goes in at 1 × 1 and X and Y are then typed and applied to it.
                    case 2:
                        if (insertBlockdialog.IsSameRate)
                        {
                            //调用VCL
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 insertBlockdialog.InsertPoint,
                                                                 "USER",
                                                                 "USER", 
                                                                 insertBlockdialog.RotationAngle);
                        }
                        else
                        {
                            //调用VCL
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 insertBlockdialog.InsertPoint, 
                                                                 1.0,
                                                                 1.0, 
                                                                 insertBlockdialog.RotationAngle);

                            // The newly inserted block is taken to be the last entity of the
                            // document.
                            tempInsert = axvdpro.ActiveDocument.Entities.Last as vdInsert;
                            axvdpro.Prompt("X Scale Factor:");
                            axvdpro.Utility.GetReal(ref xScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            axvdpro.Prompt("Y Scale Factor:");
                            axvdpro.Utility.GetReal(ref yScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            tempInsert.Xscale = xScaleFactor;
                            tempInsert.Yscale = yScaleFactor;
                        }
                        break;
                    // Mask 3: the insertion point and the scale are picked, and the rotation comes
                    // from the dialog.
                    case 3:
                        if (insertBlockdialog.IsSameRate)
                        {
                            //调用VCL
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 "USER",
                                                                 "USER",
                                                                 "USER", 
                                                                 insertBlockdialog.RotationAngle);

                        }
                        else
                        {
                            //调用VCL
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 "USER",
                                                                 1.0,
                                                                 1.0, 
                                                                 insertBlockdialog.RotationAngle);

                            tempInsert = axvdpro.ActiveDocument.Entities.Last as vdInsert;
                            // If Last is not a new vdInsert, nothing was inserted and the command
                            // stops before asking for factors.
                            if (tempInsert == null || (object)tempInsert == lastBeforeInsert)
                            {
                                return false;
                            }
                            axvdpro.Prompt("X Scale Factor:");
                            axvdpro.Utility.GetReal(ref xScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            axvdpro.Prompt("Y Scale Factor:");
                            axvdpro.Utility.GetReal(ref yScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            tempInsert.Xscale = xScaleFactor;
                            tempInsert.Yscale = yScaleFactor;
                            tempInsert.Update();
                            axvdpro.Redraw();
                        }
                        break;
                    // Mask 4: only the rotation is picked.
                    case 4:
                        //调用VCL
                        axvdpro.CommandAction.CmdInsert(strBlock,
                                                             insertBlockdialog.InsertPoint,
                                                             insertBlockdialog.ScaleRate[0],
                                                             insertBlockdialog.ScaleRate[1], 
                                                             "USER");
                        break;
                    // Mask 5: the insertion point and the rotation are picked, and the scale
                    // factors come from the dialog.
                    case 5:
                        //调用VCL
                        axvdpro.CommandAction.CmdInsert(strBlock,
                                                             "USER", 
                                                             insertBlockdialog.ScaleRate[0],
                                                             insertBlockdialog.ScaleRate[1], 
                                                             "USER"); 
                        break;
                    // Mask 6: scale and rotation are picked. In the non-uniform branch the factors
                    // are asked for first and passed straight to CmdInsert, so the insert needs no
                    // later change.
                    case 6:
                        if (insertBlockdialog.IsSameRate)
                        {
                            //调用VCL
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 insertBlockdialog.InsertPoint, 
                                                                 "USER", 
                                                                 "USER", 
                                                                 "USER"); 
                        }
                        else
                        {
                            axvdpro.Prompt("X Scale Factor:");
                            axvdpro.Utility.GetReal(ref xScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            axvdpro.Prompt("Y Scale Factor:");
                            axvdpro.Utility.GetReal(ref yScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }

                            // Rotation is picked by the user, as marked in the dialog.
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 insertBlockdialog.InsertPoint, 
                                                                 xScaleFactor,
                                                                yScaleFactor, 
                                                                 "USER");
                        }
                        break;
                    // Mask 7: everything is picked. For non-uniform scale the block goes in at 1 ×
                    // 1 with rotation 0, the typed factors are applied, and CmdRotate then turns
                    // it about its insertion point by an angle the user picks.
                    case 7:
                        if (insertBlockdialog.IsSameRate)
                        {
                            //调用VCL
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 "USER", 
                                                                 "USER",
                                                                 "USER", 
                                                                 "USER");
                        }
                        else
                        {
                            axvdpro.CommandAction.CmdInsert(strBlock,
                                                                 "USER",
                                                                 1.000,
                                                                 1.000,
                                                                 0.0); 

                            tempInsert = axvdpro.ActiveDocument.Entities.Last as vdInsert;
                            if (tempInsert == null || (object)tempInsert == lastBeforeInsert)
                            {
                                return false;
                            }

                            axvdpro.Prompt("X Scale Factor:");
                            axvdpro.Utility.GetReal(ref xScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            axvdpro.Prompt("Y Scale Factor:");
                            axvdpro.Utility.GetReal(ref yScaleFactor);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            tempInsert.Xscale = xScaleFactor;
                            tempInsert.Yscale = yScaleFactor;
                            tempInsert.Update();
                            axvdpro.Redraw();
                            axvdpro.CommandAction.CmdRotate(tempInsert, tempInsert.InsertionPoint, "USER");
                        }
                        break;
                    // iState is a sum of 0 or 1, 0 or 2 and 0 or 4, so it always lies between 0
                    // and 7 and this branch is not reached by those values.
                    default:
                        return false;
                }

                // Read again after the switch so that every case, including those that never set
                // tempInsert, reaches the attribute and explode steps.
                tempInsert = axvdpro.ActiveDocument.Entities.Last as vdInsert;
                // The attribute and explode steps run only when a new insert was actually added.
                if (tempInsert != null && (object)tempInsert != lastBeforeInsert)
                {
                    if (tempInsert.GetNumOfAttributes() != 0)
                    {
                        // For each attribute index the block definition is looked up by its name,
                        // and every vdAttrib in that definition is asked for in turn.
                        for (short iAttr = 0; iAttr < tempInsert.GetNumOfAttributes(); iAttr++)
                        {
                            string tagString = tempInsert.GetAttribTagItem(iAttr);
                            string blockName = tempInsert.BlockName;
                            vdBlock tempBlock = axvdpro.ActiveDocument.Blocks.FindName(blockName);

                            foreach (vdFigure att in tempBlock)
                            {
                                // Step 10 makes InputDispose treat an empty answer as accepting
                                // the attribute's current value.
                                nStep = 10;
                                tempAttib = att as vdAttrib;
                                if (tempAttib != null)
                                {
                                    string strPromptValue = tempAttib.ValueString;
                                    // The default is shown in angle brackets; for example, prompt
                                    // "Name" with value "A1" becomes "Name<A1>".
                                    string strPrompt = tempAttib.PromptString + "<" + strPromptValue + ">";
                                    // This attribute prompt is raised directly through the
                                    // prompt-change message, not through the library's Prompt.
                                    Msg.msgPromptChange.OnPromptChange(strPrompt);

                                    axvdpro.Utility.GetString(ref strPromptValue);
                                    if (AfterWaitInput())
                                    {
                                        return false;
                                    }

                                    // The value is stored under the tag of the attribute
                                    // definition, and the insert is updated and redrawn for each
                                    // answer.
                                    tempInsert.SetAttribValue(tempAttib.TagString,
                                        strPromptValue);
                                    tempInsert.Update();
                                    tempInsert.Invalidate();
                                }
                            }
                        }
                    }

                    // Explode comes after the attribute values are set, so the pieces carry them.
                    if (insertBlockdialog.IsExplode)
                    {
                        tempInsert.Explode(false);
                    }
                }
            }

            // Also returns true when the dialog was cancelled or the block name was empty.
            return true;
        }

        /// <summary>
        /// Checks typed command-line input against the current nStep. Invalid input prints a
        /// localized error to the history and is not posted. Valid or defaulted input is posted to
        /// the library with PostCommandString.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            switch (nStep)
            {
                // Step 1, insertion point: the input must match the "Position" pattern, and
                // CheckRegEx returns a value below 1 when it does not.
                case 1:
                    string strRegEx = "Position";
                    int iStatus = CheckRegEx(strIn, strRegEx);
                    if (iStatus < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
                // Step 2, uniform scale: empty input becomes "1.0", a point is accepted, and
                // otherwise the input must be a number.
                case 2:
                    if (strIn == string.Empty)
                    {
                        strIn = "1.0";
                    }
                    else
                    {
                        string strRegEx1 = "Position";
                        int iStatus1 = CheckRegEx(strIn, strRegEx1);
                        if (iStatus1 < 1)
                        {

                            strRegEx1 = "Double";
                            iStatus1 = CheckRegEx(strIn, strRegEx1);
                            if (iStatus1 < 1)
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Need Factor Or The Second Point}") + "\n");
                                return;
                            }
                        }
                    }
                    break;
                // Step 3, X factor: empty input becomes "1.0", and otherwise only a number is
                // accepted.
                case 3:
                    if (strIn == string.Empty)
                    {
                        strIn = "1.0";
                    }
                    else
                    {
                        string strRegEx3 = "Double";
                        int iStatus3 = CheckRegEx(strIn, strRegEx3);
                        if (iStatus3 < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Need Factor Or The Second Point}") + "\n");
                            return;
                        }
                    }
                    break;
                // Step 4, Y factor: the same rule as for X.
                case 4:
                    if (strIn == string.Empty)
                    {
                        strIn = "1.0";
                    }
                    else
                    {
                        string strRegEx4 = "Double";
                        int iStatus4 = CheckRegEx(strIn, strRegEx4);
                        if (iStatus4 < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Need Factor Or The Second Point}") + "\n");
                            return;
                        }
                    }
                    break;
                // Step 5, rotation: empty input becomes "0.0", a point is accepted, and otherwise
                // the input must be a number.
                case 5:
                    if (strIn == string.Empty)
                    {
                        strIn = "0.0";
                    }
                    else
                    {
                        string strRegEx5 = "Position";
                        int iStatus5 = CheckRegEx(strIn, strRegEx5);
                        if (iStatus5 < 1)
                        {

                            strRegEx5 = "Double";
                            iStatus5 = CheckRegEx(strIn, strRegEx5);
                            if (iStatus5 < 1)
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Angle Or The Second Point}") + "\n");
                                return;
                            }
                        }
                    }
                    break;
                // Step 10, attribute value: empty input takes the attribute's current value; with
                // no attribute set, the empty string is posted.
                case 10:
                    if (strIn == string.Empty
                        && tempAttib != null)
                    {
                        strIn = tempAttib.ValueString;
                    }
                    break;
            }
            // For any other nStep the input is passed on unchecked.
            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// Translates the library's insert prompts. For scale and rotation it appends the same
        /// defaults that InputDispose fills in, and it sets nStep to say which check applies next.
        /// The default case shows a generic prompt and leaves nStep unchanged. The "X Scale
        /// Factor:" and "Y Scale Factor:" prompts that Execute itself raises also pass through here
        /// and set steps 3 and 4.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strRecive = string.Empty;

            switch (strPrompt)
            {
                case "Insertion Point:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    nStep = 1;
                    break;
                case "Scale Factor:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Scale factor}") + " <1.0>";
                    nStep = 2;
                    break;
                case "X Scale Factor:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.X Scale factor}") + " <1.0>";
                    nStep = 3;
                    break;
                case "Y Scale Factor:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Y Scale factor}") + " <1.0>";
                    nStep = 4;
                    break;
                case "Rotation Angle:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Rotation angle}") + " <0>";
                    nStep = 5;
                    break;
                default:
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.Default}");
                    break;
            }
            return strRecive;
        }

    } //end class CmdDrawInsertBlock
}
