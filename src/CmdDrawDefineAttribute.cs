/*
 * Defines a block attribute through a dialog and adds it to the drawing. Execute shows
 * DefAttribDialog in a loop. OK adds a vdAttrib at a picked or dialog-entered insert point, using
 * the dialog's tag, prompt, value, justification, style, height and rotation. If the dialog closes
 * with its height or rotation pick flag set, the command asks for two points on the drawing. It
 * writes the measured distance or angle back into the dialog and shows it again. ConvertPrompt
 * maps each prompt to resource text and sets nStep, which InputDispose uses to validate typed
 * input for the current prompt.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using BELSAZO.DrawLib;
using VDrawI5;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui.Block;
using BELSAZO.Common;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
    class CmdDrawDefineAttribute : AbstractDrawCmd
    {
        /// <summary>
        /// Kept as a field because InputDispose writes typed height and rotation values into it
        /// while Execute waits for drawing input.
        /// </summary>
        DefAttribDialog defAttribDialog;
        public CmdDrawDefineAttribute()
        {
            this.strID = "DefineAttribute";
        }

        public override bool Execute()
        {
            this.defAttribDialog = new DefAttribDialog(this.axvdpro.ActiveDocument, AbstractCmd.stringParserService);
            this.defAttribDialog.PickTextHeight += new EventHandler(PickDistance);
            do
            {
                // Both pick flags are cleared before each showing, so a flag left over from the
                // previous pick cannot keep the loop running.
                this.defAttribDialog.IsPickingTextHeight = false;
                this.defAttribDialog.IsPickingTextRotation = false;
                if (this.defAttribDialog.ShowDialog() == DialogResult.OK)
                {
                    string strTag = this.defAttribDialog.Tag;
                    string strPrompt = this.defAttribDialog.Prompt;
                    string strValue = this.defAttribDialog.Value;
                    VdConstHorJust horJustify = this.defAttribDialog.HorJustify;
                    VdConstVerJust verJustify = this.defAttribDialog.VerJustify;
                    string styleName = this.defAttribDialog.StyleName;
                    double textHeight = this.defAttribDialog.TextHeight;
                    double rotationAngle = this.defAttribDialog.TextRotation;
                    // When the insert point is to be picked, a null point adds nothing. The loop
                    // then ends because both pick flags are false.
                    if (this.defAttribDialog.IsPickInsertPoint)
                    {
                        this.axvdpro.Prompt("Input insertPoint:");
                        object oldPos = this.axvdpro.Utility.GetPoint();
                        // If AfterWaitInput reports a change after any wait, the whole command
                        // ends with false.
                        if (this.AfterWaitInput())      //获取外界条件是否发生改变--(2007-1-26)
                        {
                            return false;
                        }
                        if (oldPos != null)
                        {
                            vdAttrib tmpAttrib = this.axvdpro.ActiveDocument.Entities.AddAttrib(
                                this.defAttribDialog.IsInVisible, strTag, strPrompt, strValue, oldPos, textHeight);
                            tmpAttrib.HorJustify = horJustify;
                            tmpAttrib.VerJustify = verJustify;
                            tmpAttrib.StyleName = styleName;
                            tmpAttrib.Rotation = rotationAngle;
                            tmpAttrib.Invalidate();
                        }
                    }
                    else
                    {
                        // Otherwise the insert point typed into the dialog is used directly.
                        vdAttrib tmpAttrib = this.axvdpro.ActiveDocument.Entities.AddAttrib(
                            this.defAttribDialog.IsInVisible, strTag, strPrompt, strValue, this.defAttribDialog.InsertPoint, textHeight);
                        tmpAttrib.HorJustify = horJustify;
                        tmpAttrib.VerJustify = verJustify;
                        tmpAttrib.StyleName = styleName;
                        tmpAttrib.Rotation = rotationAngle;
                        tmpAttrib.Invalidate();
                    }
                }
                else if (this.defAttribDialog.IsPickingTextHeight)
                {
                    this.axvdpro.Prompt("Input Text Height:");                    
                    // The first point is the base from which GetDist measures. The distance to the
                    // second point becomes the text height.
                    object oldPos = this.axvdpro.Utility.GetPoint();
                    if (this.AfterWaitInput())      //获取外界条件是否发生改变--(2007-1-26)
                    {
                        return false;
                    }
                    if (oldPos != null)
                    {
                        double[] insertPoint = oldPos as double[];
                        if (insertPoint != null)
                        {
                            this.axvdpro.Prompt("Second Point:");
                            object newPos = this.axvdpro.Utility.GetDist(insertPoint);
                            if (this.AfterWaitInput())      //获取外界条件是否发生改变--(2007-1-26)
                            {
                                return false;
                            }
                            if (newPos != null)
                            {
                                this.defAttribDialog.TextHeight = (double)newPos;
                            }
                        }
                    }
                }
                else if (this.defAttribDialog.IsPickingTextRotation)
                {
                    this.axvdpro.Prompt("Input Text Rotation:");
                    object oldPos = this.axvdpro.Utility.GetPoint();
                    if (this.AfterWaitInput())      //获取外界条件是否发生改变--(2007-1-26)
                    {
                        return false;
                    }
                    if (oldPos != null)
                    {
                        double[] RotationInsertPoint = oldPos as double[];
                        if (RotationInsertPoint != null)
                        {
                            this.axvdpro.Prompt("Second Point:");
                            // GetAngle measures from the base point and returns radians, which are
                            // converted to degrees for the dialog; for example, pi/2 becomes 90.
                            object newPos = this.axvdpro.Utility.GetAngle(RotationInsertPoint);
                            if (this.AfterWaitInput())      //获取外界条件是否发生改变--(2007-1-26)
                            {
                                return false;
                            }
                            if (newPos != null)
                            {
                                this.defAttribDialog.TextRotation = this.axvdpro.Utility.geomRadToDegrees((double)newPos);
                            }
                        }
                    }
                }
            } while (this.defAttribDialog.IsPickingTextHeight || this.defAttribDialog.IsPickingTextRotation);
            return true;
        }

        /// <summary>
        /// 获取第一点（被删除）
        /// </summary>
        public void PickDistance(Object sender, EventArgs e)
        {
            this.axvdpro.Prompt("Input insertPoint:");
            object oldPos = this.axvdpro.Utility.GetPoint();
        }

        /// <summary>
        /// 命令提示信息转换（把Visual Scripting提示信息转换成自定义信息）
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string TmpString = string.Empty;
            switch (strPrompt)
            {
                case "Input insertPoint:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.DefineAttribute.Input insertPoint}");
                    nStep = 0;
                    break;
                case "Input Text Height:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.DefineAttribute.Input Text Height}");
                    nStep = 1;
                    break;
                case "Second Point:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.DefineAttribute.Second Point}");
                    // "Second Point:" serves both flows. After the height base (nStep 1) it
                    // becomes step 2; after the rotation base (nStep 3) or any other step it
                    // becomes 4.
                    nStep = (1 == nStep) ? 2 : 4;
                    break;
                case "Input Text Rotation:":
                    TmpString = stringParserService.Parse("${res:CMD.Prompt.DefineAttribute.Input Text Rotation}");
                    nStep = 3;
                    break;
            }
            ((Control)this.axvdpro).Refresh();  //clear first prompt from editor
            return TmpString;
        }

        /// <summary>
        /// 预处理输入信息
        /// </summary>
        public override void InputDispose(string strIn)
        {
            // Step 0 accepts only a point. Steps 1 to 4 accept a point, which is passed on, or a
            // plain number, which is stored directly in the dialog before the input is posted.
            switch (this.nStep)
            {
                case 0:
                    string CheckInsertPoint = @"Position";
                    int CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                    if (CheckInsertCode < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
                case 1:
                    CheckInsertPoint = @"Position";
                    CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                    if (CheckInsertCode < 1)
                    {
                        CheckInsertPoint = @"Double";
                        CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                        if (CheckInsertCode < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        // The typed number becomes the text height as entered, and the pending
                        // drawing request is cancelled so no picked point is needed.
                        defAttribDialog.TextHeight = double.Parse(strIn);
                        this.axvdpro.CommandAction.Cancel();
                    }
                    break;
                case 2:
                    CheckInsertPoint = @"Position";
                    CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                    if (CheckInsertCode < 1)
                    {
                        CheckInsertPoint = @"Double";
                        CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                        if (CheckInsertCode < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        defAttribDialog.TextHeight = double.Parse(strIn);
                        this.axvdpro.CommandAction.Cancel();
                    }
                    break;
                case 3:
                    CheckInsertPoint = @"Position";
                    CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                    if (CheckInsertCode < 1)
                    {
                        CheckInsertPoint = @"Double";
                        CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                        if (CheckInsertCode < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        defAttribDialog.TextRotation = double.Parse(strIn);
                        this.axvdpro.CommandAction.Cancel();
                    }
                    break;
                case 4:
                    CheckInsertPoint = @"Position";
                    CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                    if (CheckInsertCode < 1)
                    {
                        CheckInsertPoint = @"Double";
                        CheckInsertCode = this.CheckRegEx(strIn, CheckInsertPoint);
                        if (CheckInsertCode < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                        defAttribDialog.TextRotation = double.Parse(strIn);
                        this.axvdpro.CommandAction.Cancel();
                    }
                    break;
            }
            // Every input that survives validation is posted, including numbers already stored in
            // the dialog.
            this.axvdpro.PostCommandString(strIn);
        }        
    }
}
