/*
 * Runs an interactive command that draws a rectangle on the drawing control's active document.
 * Execute drives the command as a blocking loop in two phases: first it waits for the first
 * corner, while typed options set chamfer, fillet and line weight, and then it waits for the
 * opposite corner, with options for area, dimensions and rotation. Typed text arrives in
 * InputDispose, which checks it, updates the shared nStep and the rect values, and usually posts
 * the text to the control so that the pending GetPoint or GetDist call in Execute can return.
 * While the cursor moves during steps 10 and 17, DrawDynamicDraft reads the same rect and nStep to
 * draw a preview. Initialize clears the per-run state, and Execute creates rect, which GetPrompt
 * and DrawDynamicDraft then dereference.
 */
using System;
using System.Collections;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property;
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Step numbers kept in nStep tie the methods together: 0 to 4 belong to the first-corner
    /// phase, 10 to 19 to the second-corner phase, and each GetPrompt case matches the step of the
    /// same number.
    /// </summary>
    public class CmdDrawRect : CustomDynamicDrawCmd
    {
        /// <summary>
        /// Holds the latest cursor position, written by DrawDynamicDraft on every mouse event;
        /// InputDispose copies it into Corner2 when the rotate option is chosen.
        /// </summary>
        double[] mouseSite = new double[2];
        /// <summary>
        /// Hold the results of GetPoint; a null result means the wait ended without a point.
        /// </summary>
        private object p1, p2;
        /// <summary>
        /// Set up only in Execute, so GetPrompt for steps that show a value, and DrawDynamicDraft,
        /// depend on Execute having run first in this run.
        /// </summary>
        private Rect rect;
        public CmdDrawRect()
        {
            this.strID = "Rect";
            p1 = p2 = null;
        }
        /// <summary>
        /// Clears the cursor buffer, the points and the rectangle so that a reused instance starts
        /// without values from an earlier run, then hands off to the base initialization.
        /// </summary>
        public override void Initialize()
        {
            mouseSite = new double[2];
            p1 = p2 = null;
            rect = null;

            base.Initialize();
        }

        public override bool Execute()
        {
            // Creates a fresh rectangle for each run and hands it the active document's entity
            // collection, which Draw at the end works with.
            rect = new Rect(axvdpro.ActiveDocument.Entities);

            #region Get Parameter

            this.nStep = 0;
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

            // Stays in this loop until rect reports that it has a first corner; in this loop only
            // step 0 assigns Corner1, and steps 1 to 4 collect option values and then return to
            // step 0.
            while (!rect.HasGetFirstCorner)
            {
                // Blocks until a point is picked or input is posted; while it waits, InputDispose
                // may change nStep, so the switch below acts on the step that typed input left
                // behind.
                p1 = axvdpro.Utility.GetPoint();
                // Execute stops without drawing whenever AfterWaitInput reports true after a wait;
                // the same check follows every blocking call in this method.
                if (AfterWaitInput())
                {
                    return false;
                }
                if (p1 == null)
                {
                    return false;
                }
                // For example, typing "c" moves nStep to 1, so the next point returned here is
                // used as the base for measuring the X chamfer distance, not as a corner.
                switch (nStep)
                {
                    case 0:
                        rect.Corner1 = p1;
                        break;
                    // Measures the chamfer X length as a distance from p1; if no distance comes
                    // back, the old value stays and the prompt returns to the first-corner step.
                    case 1: //Input Chamfer Length X
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                        object dDimXChamferLength = axvdpro.Utility.GetDist(p1);
                        if (AfterWaitInput())
                        {
                            return false;
                        }
                        if (dDimXChamferLength != null)
                        {
                            // GetDist returns an object, and the cast assumes that it holds a
                            // boxed double whenever it is not null.
                            rect.XChamferLength = (double)dDimXChamferLength;
                            // The X chamfer always leads into the Y chamfer (step 2), in the same
                            // order that InputDispose follows for typed values.
                            nStep = 2;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        else
                        {
                            nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        break;
                    // Ends the chamfer sequence; the step goes back to 0 whether or not a Y
                    // distance was given.
                    case 2://Input Chamfer Length Y
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                        object dDimYChamferLength = axvdpro.Utility.GetDist(p1);
                        if (AfterWaitInput())
                        {
                            return false;
                        }
                        if (dDimYChamferLength != null)
                        {
                            rect.YChamferLength = (double)dDimYChamferLength;
                            nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        else
                        {
                            nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        break;
                    // Uses the same distance pattern as the chamfer steps, here for the fillet
                    // radius, and then returns to step 0.
                    case 3: //Input Filet Radius
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                        object dFiletRadius = axvdpro.Utility.GetDist(p1);
                        if (AfterWaitInput())
                        {
                            return false;
                        }
                        if (dFiletRadius != null)
                        {
                            rect.FilletRadius = (double)dFiletRadius;
                            nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        else
                        {
                            nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        break;
                    // Uses the same distance pattern for the line weight, which DrawDynamicDraft
                    // also uses as the preview pen width.
                    case 4: //Input LindWeight
                        Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                        object dLindWeight = axvdpro.Utility.GetDist(p1);
                        if (AfterWaitInput())
                        {
                            return false;
                        }
                        if (dLindWeight != null)
                        {
                            rect.LineWeight = (double)dLindWeight;
                            nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        else
                        {
                            nStep = 0;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        break;
                    // Any step outside 0 to 4 in this phase ends the command without drawing.
                    default:
                        return false;
                }
            }

            // Starts the second phase; step 10 is also the step for which DrawDynamicDraft draws
            // the rubber-band preview of the rectangle.
            rect.HasFinishedInput = false;
            nStep = 10;
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

            // Stays in this loop until a case sets HasFinishedInput; the option steps return to
            // step 10 rather than leaving the loop.
            while (!rect.HasFinishedInput)
            {
                p2 = axvdpro.Utility.GetPoint();
                if (AfterWaitInput())
                {
                    return false;
                }
                switch (nStep)
                {
                    // A point picked directly at step 10 becomes the opposite corner and completes
                    // the input.
                    case 10:
                        if (p2 != null)
                        {
                            rect.Corner2 = p2;
                            rect.HasFinishedInput = true;
                        }
                        else
                        {
                            return false;
                        }
                        break;

                    // Step 13 follows an area entry and the choice "l": the length is measured
                    // from p2, and if no distance comes back, double-sided input is dropped and
                    // the step returns to 10.
                    case 13:
                        if (p2 != null)
                        {
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                            object dLength = axvdpro.Utility.GetDist(p2);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            if (dLength != null)
                            {
                                rect.Length = (double)dLength;
                                rect.HasFinishedInput = true;
                            }
                            else
                            {
                                rect.IsInputDoubleSide = false;
                                nStep = 10;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            }

                        }
                        else
                        {
                            return false;
                        }
                        break;
                    // Mirrors step 13 for the width; InputDispose enters step 14 when the choice
                    // after an area entry is "w".
                    case 14:
                        if (p2 != null)
                        {
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                            object dWidth = axvdpro.Utility.GetDist(p2);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            if (dWidth != null)
                            {
                                rect.Width = (double)dWidth;
                                rect.HasFinishedInput = true;
                            }
                            else
                            {
                                rect.IsInputDoubleSide = false;
                                nStep = 10;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            }

                        }
                        else
                        {
                            return false;
                        }
                        break;
                    // Step 15 starts the "Dim" option: after the length it moves on to the width
                    // (step 16) instead of finishing.
                    case 15:  //Input Length
                        if (p2 != null)
                        {
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                            object dLength = axvdpro.Utility.GetDist(p2);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            if (dLength != null)
                            {
                                rect.Length = (double)dLength;
                                nStep = 16;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            }
                            else
                            {
                                rect.IsInputDoubleSide = false;
                                nStep = 10;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            }
                        }
                        else
                        {
                            return false;
                        }
                        break;
                    // After the width, the step returns to 10 instead of finishing, so the user
                    // still picks or confirms the corner at step 10.
                    case 16: //Input Width
                        if (p2 != null)
                        {
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                            object dWidth = axvdpro.Utility.GetDist(p2);
                            if (AfterWaitInput())
                            {
                                return false;
                            }
                            if (dWidth != null)
                            {
                                rect.Width = (double)dWidth;
                                nStep = 10;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            }
                            else
                            {
                                rect.IsInputDoubleSide = false;
                                nStep = 10;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            }

                        }
                        else if (rect.HasFinishedInput)
                        {
                            p2 = rect.Corner2;
                        }
                        else
                        {
                            return false;
                        }

                        break;
                    // The angle from Corner1 to the picked point is treated as radians and stored
                    // in degrees; for example, an angle of π/2 gives a rotation of 90.
                    case 17: //Input Rotation

                        if (p2 != null)
                        {
                            object d1 = axvdpro.Utility.geomAngle(rect.Corner1, p2);
                            // If no angle comes back, the rotation stays as it was, and the step
                            // still returns to 10.
                            if (d1 != null)
                            {
                                rect.Rotation = (double)d1 * 180 / Math.PI;
                            }
                            nStep = 10;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                        }
                        else
                        {
                            return false;
                        }

                        break;
                    // Steps 18 and 19 share this branch: the angle is taken with p2 as its base
                    // point and converted to degrees; unlike the other steps, a null point here
                    // returns to step 10 instead of ending the command.
                    case 19:
                    case 18:
                        if (p2 != null)
                        {
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(19));

                            object angle = axvdpro.Utility.GetAngle(p2);
                            if (angle != null)
                            {
                                rect.Rotation = (double)angle * 180 / Math.PI;
                            }

                            nStep = 10;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        else
                        {
                            nStep = 10;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                        }
                        break;
                    default:
                        return false;
                }
            }

            // Guards the final draw, because some paths can leave the loop while p2 is still null.
            if (p2 == null) return false;

            rect.Draw();

            #endregion

            return true;
        }
        /// <summary>
        /// Runs on each drawing-action event and draws a temporary preview only at step 10 (corner
        /// tracking) and step 17 (rotation tracking); at any other step it only records the cursor
        /// position.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            mouseSite[0] = e.currentPoint.x;
            mouseSite[1] = e.currentPoint.y;

            if (nStep == 10)
            {
                // At step 10 the cursor stands in for the opposite corner, so the preview follows
                // the mouse.
                rect.Corner2 = mouseSite;
                // GetRect returns a list whose first item is the vertex array and whose second
                // item is the matching bulge list; the polyline needs both so that arc segments
                // are drawn.
                ArrayList vals = rect.GetRect();

                System.Array o = vals[0] as Array;
                double[] arrBulge = vals[1] as double[];
                // This polyline is built only to render the preview through e.render.
                vdPolyline vdPoly = (vdPolyline)axvdpro.CreateInstance(VdConstObjectType.vdObjectPolyline);

                vdPoly.VertexList = o;
                vdPoly.BulgeList = arrBulge;


                // Draws with the shared preview pen and color at the rectangle's current line
                // weight.
                e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, rect.LineWeight);
                e.render.DrawEntity((vdFigure)vdPoly);
            }
            else if (nStep == 17)
            {
                // Takes the angle from the first corner to the cursor, in radians; if none comes
                // back, it falls back to the stored rotation converted to radians, so a rotation
                // of 30 becomes about 0.5236 and turns back into 30 on the next line.
                object a1 = axvdpro.Utility.geomAngle(rect.Corner1, mouseSite);
                double d1 = a1 != null ? (double)a1 : rect.Rotation * Math.PI / 180;
                // Keeps the stored rotation so that it can be restored after drawing; the preview
                // must not commit an angle, which only a click in Execute or a typed value does.
                double rota = rect.Rotation;
                rect.Rotation = d1 * 180 / Math.PI;
                ArrayList vals = rect.GetRect();

                System.Array o = vals[0] as Array;
                double[] arrBulge = vals[1] as double[];
                vdPolyline vdPoly = (vdPolyline)axvdpro.CreateInstance(VdConstObjectType.vdObjectPolyline);

                vdPoly.VertexList = o;
                vdPoly.BulgeList = arrBulge;


                e.render.Select_Pen(Common.DynamicDrawPen, Common.nDynamicDrawColor, rect.LineWeight);
                e.render.DrawEntity((vdFigure)vdPoly);

                // Restores the rotation that was set before the preview.
                rect.Rotation = rota;
            }


        }
        /// <summary>
        /// Maps a step number to a localized prompt taken from resource keys; steps that ask for a
        /// value append the current or default value in angle brackets, for example "&lt;5&gt;:",
        /// and a step without a case (such as 5 to 9) gives an empty prompt.
        /// </summary>
        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = string.Empty;
            switch (nStepNo)
            {
                case 0:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.First corner or[Chamfer/Fillet/Width]}");
                    break;
                case 1:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect xChamferLength}") + "  <" + rect.XChamferLength + ">:";
                    break;
                case 2:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect yChamferLength}") + "  <" + rect.YChamferLength + ">:";
                    break;
                case 3:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect filletRadius}") + "  <" + rect.FilletRadius + ">:";
                    break;
                case 4:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect lineWeight}") + "  <" + rect.LineWeight + ">:";
                    break;
                case 10:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Other corner or [Area/Dim/Rotate]}");
                    break;
                case 11:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Area}") + "  <" + rect.DefaultArea + ">:";
                    break;
                case 12:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Dim According[Length/Width]}") + "  <" + rect.DefaultDimAccording + ">:";
                    break;
                case 13:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Input Length}") + "  <" + rect.DefaultLength + ">:";
                    break;
                case 14:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Input Width}") + "  <" + rect.DefaultWidth + ">:";
                    break;
                case 15:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Input Length}") + "  <" + rect.DefaultLength + ">:";
                    break;
                case 16:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Input Width}") + "  <" + rect.DefaultWidth + ">:";
                    break;
                case 17:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Input Rotation or[Pick a point]}") + "  <" + rect.Rotation + ">:";
                    break;
                case 18:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Input Rotation of First Point}");
                    break;
                case 19:
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.Rect Input Rotation of Second Point}");
                    break;


            }
            return strPrompt;
        }
        /// <summary>
        /// Handles text typed at the command line for the current step: CheckRegEx returning less
        /// than 1 means invalid input, which shows a message and swallows the text, and valid input
        /// updates rect and nStep. Input that breaks out of the switch is passed on to the control
        /// at the end, while branches that return early (option letters, the area, the dimension
        /// choice, steps 13, 14 and 17) do not post anything.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            string strRegExType = "Position"; //Pattern of CheckRegEx, "Double", "Position"
            int iRegExReturn;
            switch (nStep)
            {
                case 0:
                    // Option letters are compared in lowercase, so "C", "F" and "W" work the same
                    // as "c", "f" and "w".
                    if ((strIn.ToLower() == "c") || (strIn.ToLower() == "f")||(strIn.ToLower() == "w"))
                    {
                        switch (strIn.ToLower())
                        {
                            case "c":
                                nStep = 1;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                                return;
                            case "f":
                                nStep = 3;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                                return;
                            case "w":
                                nStep = 4;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                                return;
                        }
                    }
                    else
                    {
                        // Any other text at step 0 must pass the position pattern before it is
                        // posted on to the pending GetPoint.
                        strRegExType = "Position"; //Pattern of CheckRegEx, "Double", "Position"
                        iRegExReturn = CheckRegEx(strIn, strRegExType);
                        if (iRegExReturn < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                    }

                    break;
                case 1:
                    // An empty entry accepts the value shown in the prompt, so pressing Enter
                    // keeps the current X chamfer.
                    if (strIn == "") strIn = rect.XChamferLength.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    // A negative chamfer is clamped to 0 and the text is rewritten to "0", so that
                    // the text posted later matches the stored value; for example, "-3" becomes 0.
                    double i = double.Parse(strIn);
                    if (i < 0)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo("Chamfer X = 0" + "\n");
                        strIn = "0";
                        i = 0;
                    }
                    rect.XChamferLength = i;
                    // The X chamfer always leads into the Y chamfer, which then returns to step 0.
                    nStep = 2;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                    break;
                case 2:
                    if (strIn == "") strIn = rect.YChamferLength.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    double s = double.Parse(strIn);
                    if (s < 0)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo("Chamfer Y = 0" + "\n");
                        strIn = "0";
                        s = 0;
                    }
                    rect.YChamferLength = s;
                    nStep = 0;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                    break;
                case 3:
                    if (strIn == "") strIn = rect.FilletRadius.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    // The fillet radius is stored as parsed, and the step returns to the
                    // first-corner prompt.
                    rect.FilletRadius = double.Parse(strIn);
                    nStep = 0;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                    break;
                case 4:
                    if (strIn == "") strIn = rect.LineWeight.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    // The line weight set here also becomes the pen width that DrawDynamicDraft
                    // uses.
                    rect.LineWeight = double.Parse(strIn);
                    nStep = 0;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                    break;
                // At step 10, "a" starts the area input, "d" starts length-then-width input, and
                // "r" starts the rotation input; any other text must be a valid position.
                case 10:
                    if ((strIn.ToLower() == "a") || (strIn.ToLower() == "d") || (strIn.ToLower() == "r"))
                    {
                        switch (strIn.ToLower())
                        {
                            case "a":
                                nStep = 11;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                                // Refreshes the view after switching to the area prompt, a step at
                                // which no preview is drawn.
                                axvdpro.ReFresh();
                                return;
                            case "d":
                                nStep = 15;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                                // Marks double-sided input; Execute clears this flag when a length
                                // or width wait returns no distance.
                                rect.IsInputDoubleSide = true;
                                axvdpro.ReFresh();

                                return;
                            case "r":
                                nStep = 17;
                                Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                                // Freezes the last cursor position as the opposite corner in a new
                                // array, so that it is not the buffer that later mouse events
                                // overwrite; the rotation preview then turns the rectangle that
                                // was last shown.
                                rect.Corner2 = new double[2] { mouseSite[0], mouseSite[1] };

                                axvdpro.ReFresh();
                                return;
                        }
                    }
                    else
                    {

                        strRegExType = "Position"; //Pattern of CheckRegEx, "Double", "Position"
                        iRegExReturn = CheckRegEx(strIn, strRegExType);
                        if (iRegExReturn < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                            return;
                        }
                    }

                    break;

                case 11:
                    // After the area is stored, the user is asked whether the other side comes
                    // from the length or the width.
                    if (strIn == "") strIn = (rect.DefaultArea).ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }

                    rect.Area = double.Parse(strIn);
                    nStep = 12;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                    return;
                case 12:
                    // An empty entry takes the default choice; text other than "l" or "w" leaves
                    // the step unchanged and is posted as typed.
                    if (strIn == "")
                    {
                        strIn = rect.DefaultDimAccording;
                    }

                    switch (strIn.ToLower())
                    {
                        case "l":
                            nStep = 13;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                            return;
                        case "w":
                            nStep = 14;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                            return;
                    }

                    break;

                case 13:
                    if (strIn == "") strIn = rect.DefaultLength.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }

                    // A typed length at step 13 completes the rectangle here: it sets the length,
                    // draws, and sends "Esc" through the command manager, without posting the
                    // text.
                    rect.Length = double.Parse(strIn);
                    rect.HasFinishedInput = true;
                    rect.Draw();

                    CmdMgr.Instance.DefaultVDrawCmd("Esc");


                    return;
                case 14:
                    if (strIn == "") strIn = rect.DefaultWidth.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }

                    // Mirrors step 13 for the width: it sets the width, draws, and ends the
                    // command with "Esc".
                    rect.Width = double.Parse(strIn);
                    rect.HasFinishedInput = true;
                    rect.Draw();

                    CmdMgr.Instance.DefaultVDrawCmd("Esc");


                    return;
                case 15:
                    if (strIn == "") strIn = rect.DefaultLength.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }

                    // Stores the length and moves on to the width (step 16); the text is also
                    // posted to the pending call in Execute.
                    rect.Length = double.Parse(strIn);
                    nStep = 16;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                    break;
                case 16:
                    if (strIn == "") strIn = rect.DefaultWidth.ToString();
                    strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }

                    // Stores the width and returns to step 10, so the corner must still be picked
                    // or confirmed.
                    rect.Width = double.Parse(strIn);
                    nStep = 10;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                    break;
                case 17:
                    // An empty entry keeps the current rotation; "p" switches to picking two
                    // points, and any other valid number is stored directly in degrees, the same
                    // unit that the pick path in Execute produces.
                    if (strIn == "") strIn = rect.Rotation.ToString();
                    switch (strIn.ToLower())
                    {
                        case "p":
                            nStep = 18;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            axvdpro.ReFresh();
                            return;

                        default:

                            strRegExType = "Double"; //Pattern of CheckRegEx, "Double", "Position"
                            iRegExReturn = CheckRegEx(strIn, strRegExType);
                            if (iRegExReturn < 1)
                            {
                                Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                                return;
                            }
                            nStep = 10;
                            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
                            rect.Rotation = double.Parse(strIn);
                            axvdpro.ReFresh();

                            return;
                    }
                    break;
                // The first rotation point must be a valid position; the step then moves to 19 and
                // the point is posted.
                case 18:
                    strRegExType = "Position"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    nStep = 19;
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

                    break;
                // The second rotation point is checked and posted, and the step is left for
                // Execute to reset to 10.
                case 19:
                    strRegExType = "Position"; //Pattern of CheckRegEx, "Double", "Position"
                    iRegExReturn = CheckRegEx(strIn, strRegExType);
                    if (iRegExReturn < 1)
                    {
                        Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                        return;
                    }
                    break;
            }
            // Forwards the accepted text to the drawing control as command input.
            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// Rotates pt about basePoint by rad radians while keeping its distance; for example, pt
        /// (2,0) about (0,0) by π/2 gives about (0,2). The array passed in is changed in place and
        /// also returned.
        /// </summary>
        private double[] RotatePoint(object pt, object basePoint, double rad)
        {
            double[] retPoint = pt as double[];
            double[] ptPoint = pt as double[];
            double[] bsPoint = basePoint as double[];

            // If either argument is not a double array, the method returns pt cast to double[],
            // which is null when pt is not one.
            if (ptPoint != null && bsPoint != null)
            {
                double d = Math.Sqrt(Math.Pow(ptPoint[0] - bsPoint[0], 2) + Math.Pow(ptPoint[1] - bsPoint[1], 2));
                // A point that coincides with the base point has no direction, so it is returned
                // unchanged.
                if (d != 0)
                {
                    // geomAngle gives the point's current direction from the base point, treated
                    // as radians as elsewhere in this class; adding rad gives the new direction.
                    double rota = axvdpro.Utility.geomAngle(bsPoint, ptPoint);
                    retPoint[0] = bsPoint[0] + d * Math.Cos(rad + rota);
                    retPoint[1] = bsPoint[1] + d * Math.Sin(rad + rota);
                }
            }

            return retPoint;
        }
    }
}
