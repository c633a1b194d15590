/*
 * Base class for drawing commands on the VDraw control. PreExecute binds axvdpro and DrawArea from
 * the active editable view and opens an undo group, which Initialize closes before clearing those
 * fields. WaitKeyInput and CheckRegEx read and check typed input. AfterWaitInput, called after
 * each blocking input, refreshes the status bar toggles and reports whether the command was ended.
 * Select runs the pick loop that fills the document's VDRAW_PREVIOUS_SELSET set, while
 * SelectParameterDispose handles typed options and a draw handler previews the rectangle; their
 * mode, step and handler flags are static and shared by all instances.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.DrawLib.ViewControl;
using BELSAZO.DrawLib;
using BELSAZO.MAF.Base;

namespace BELSAZO.CAD.Command
{
    public class AbstractDrawCmd : AbstractCmd
    {
        /// <summary>
        /// IsSamePoint treats two points as equal when they are at most this distance apart.
        /// </summary>
        public const double dTolerance = 0.000001;
        public int CmdStep
        {
            get { return nStep; }
            set { nStep = value; }
        }
        protected AxVDraw axvdpro;
        protected VCadDrawTool DrawArea;
        /// <summary>
        /// Step of a multi-step command. WaitKeyInput passes it to GetPrompt to restore that step's
        /// prompt, and Initialize sets it back to 0.
        /// </summary>
        protected int nStep;

        public AbstractDrawCmd()
        {
            nStep = 0;
            axvdpro = null;
            DrawArea = null;
        }

        public override void Initialize()
        {
            // Closes the undo group that PreExecute opened. This has to come before axvdpro is set
            // to null below.
            axvdpro.CommandAction.Undo("END");

            nStep = 0;
            axvdpro = null;
            DrawArea = null;
            bActionDrawMessageAdded = false;
            bSelect = false;
            // Restores the default that Select's box mode turns off while a window pick is in
            // progress.
            Common.bOnePointSelect = true;
            base.Initialize();
        }

        protected virtual string GetPrompt(int nStepNo)
        {
            return string.Empty;
        }

        /// <summary>
        /// Shows strPrompt and reads strings until condition accepts one. Null or empty input ends
        /// the wait and returns false. Only condition sees the accepted text; it is not returned.
        /// </summary>
        protected virtual bool WaitKeyInput(string strPrompt, Condition condition)
        {
            bool bRetVal = true;
            Msg.msgPromptChange.OnPromptChange(strPrompt);
            // The flag is captured before the wait and written back after it, so any change made
            // to it while input is pending is undone.
            bool bVDrawJobProcessingTemp = Common.bVDrawJobProcessing;
            string strIn = string.Empty;
            do
            {
                // A string that condition rejects loops back for another read without showing the
                // prompt again.
                axvdpro.Utility.GetString(ref strIn);

                if (null == strIn)
                {
                    bRetVal = false;
                    break;
                }
                if (string.Empty == strIn)
                {
                    bRetVal = false;
                    break;
                }
            } while (condition(strIn) == false);

            Common.bVDrawJobProcessing = bVDrawJobProcessingTemp;
            // After input, the current step's prompt replaces strPrompt, unless the subclass
            // returns an empty string for that step.
            string strPromptString = GetPrompt(nStep);
            if (string.Empty != strPromptString)
            {
                Msg.msgPromptChange.OnPromptChange(strPromptString);
            }
            return bRetVal;
        }

        public override bool PreExecute()
        {
            if (base.PreExecute() == false)
            {
                return false;
            }

            IBaseViewContent activeViewContent = null;
            if (WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow != null)
            {
                activeViewContent = WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent;
            }

            // Without an editable active view holding a VDrawControl the command aborts, and Run
            // then calls Initialize. The base call above has already made this command current.
            if (activeViewContent == null || activeViewContent.CanEdit() == false || !(activeViewContent.Control is VDrawControl))
            {
                return false;
            }

            DrawArea = ((VDrawControl)activeViewContent.Control).DrawArea;
            axvdpro = ((VDrawControl)activeViewContent.Control).VDraw;

            // Opens the undo group that Initialize closes with END.
            axvdpro.CommandAction.Undo("BEGIN");

            return true;
        }

        /// <summary>
        /// Called after each blocking input. It refreshes the snap, grid, ortho and object-snap
        /// toggles, treating any OsnapMode above 0 as on. It returns bTerminate, so a caller can
        /// return as soon as another command has ended this one.
        /// </summary>
        public virtual bool AfterWaitInput()
        {
            bool osnapState = false;

            if (axvdpro != null)
            {
                if (0 < axvdpro.ActiveDocument.OsnapMode)
                {
                    osnapState = true;
                }

                Msg.msgRenewStatusBarToggle.OnRenew(axvdpro.ActiveDocument.SnapMode, axvdpro.ActiveDocument.GridMode, axvdpro.ActiveDocument.OrthoMode, osnapState);
            }

            return bTerminate;
        }

        public override void AfterExecute()
        {
            bool osnapState = false;


            if (0 < axvdpro.ActiveDocument.OsnapMode)
            {
                osnapState = true;
            }

            Msg.msgRenewStatusBarToggle.OnRenew(axvdpro.ActiveDocument.SnapMode, axvdpro.ActiveDocument.GridMode, axvdpro.ActiveDocument.OrthoMode, osnapState);

            // These steps use axvdpro before base.AfterExecute runs, because its Initialize call
            // sets axvdpro to null.
            axvdpro.Refresh();
            base.AfterExecute();
        }

        /// <summary>
        /// Default input handling forwards the text as it is. During selection,
        /// SelectParameterDispose checks the text first.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// Both points must be double arrays with at least two entries; a value that is not a
        /// double array fails the cast and returns false. Only X and Y are compared. Example: (0,0)
        /// and (0.0000005,0.0000005) are about 7.1e-7 apart, which is within dTolerance, so they
        /// count as the same point.
        /// </summary>
        public bool IsSamePoint(object p1, object p2)
        {
            if (p1 == null || p2 == null)
            {
                return false;
            }

            double[] _p1;
            double[] _p2;
            try
            {
                _p1 = (double[])p1;
                _p2 = (double[])p2;
            }
            catch
            {
                return false;
            }

            double dxdis = _p1[0] - _p2[0];
            double dydis = _p1[1] - _p2[1];

            if (Math.Sqrt(dxdis * dxdis + dydis * dydis) > dTolerance)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the match count of the first pattern in the chosen set that matches. Each
        /// pattern is anchored at both ends, so the result is 0 or 1. checkOption must be one of
        /// the four strings handled below.
        /// </summary>
        protected int CheckRegEx(string cadCmd, string checkOption)
        {
            int matchCount = 0;
            string[] strReg = null;

            if (cadCmd.Length != 0)
            {
                // A leading dot gets a zero in front, so ".5" is checked as "0.5". The patterns
                // need a digit before any decimal point, and "-.5" is not rewritten.
                string strFirstDigit = cadCmd.Substring(0, 1);
                if (strFirstDigit == ".")
                {
                    cadCmd = cadCmd.Insert(0, "0");
                }
            }
            // Position accepts "x,y", "@distance<angle" and "@dx,dy", with optional signs and
            // optional spaces around the separator. Examples: "12.5, -3" or "@10<45".
            if (checkOption == "Position")
            {
                strReg = new string[3];

                // 绝对坐标正则式。
                strReg[0] = @"^[+-]?\d+(\.\d+)?(\s*),(\s*)[+-]?\d+(\.\d+)?$";
                // 相对距离与角度正则式。
                strReg[1] = @"^@[+-]?\d+(\.\d+)?(\s*)<(\s*)[+-]?\d+(\.\d+)?$";
                // 相对平面距离正则式。
                strReg[2] = @"^@[+-]?\d+(\.\d+)?(\s*),(\s*)[+-]?\d+(\.\d+)?$";

            }
            else if (checkOption == "Double")
            {
                strReg = new string[1];
                strReg[0] = @"^[+-]?\d+(\.\d+)?$";
            }
            else if (checkOption == "DoubleOrPosition")
            {
                strReg = new string[4];
                strReg[0] = @"^[+-]?\d+(\.\d+)?(\s*),(\s*)[+-]?\d+(\.\d+)?$";
                strReg[1] = @"^@[+-]?\d+(\.\d+)?(\s*)<(\s*)[+-]?\d+(\.\d+)?$";
                strReg[2] = @"^@[+-]?\d+(\.\d+)?(\s*),(\s*)[+-]?\d+(\.\d+)?$";
                strReg[3] = @"^[+-]?\d+(\.\d+)?$";
            }
            else if (checkOption == "Integer")
            {
                strReg = new string[1];
                // Integer accepts unsigned digits only, so "-3" gives 0.
                strReg[0] = @"^\d+$";
            }

            for (int i = 0; i < strReg.Length; i++)
            {
                Regex regex1 = new Regex(strReg[i]);
                MatchCollection matches1 = regex1.Matches(cadCmd);
                matchCount += matches1.Count;
                if (matchCount > 0)
                    break;
            }

            return matchCount;
        }

        /// <summary>
        /// Shared by all commands. It is true while a CustomDynamicDrawCmd handler is attached to
        /// CommandActionDraw, and Select checks it before attaching its own preview handler.
        /// </summary>
        protected static bool bActionDrawMessageAdded = false;
        /// <summary>
        /// True only while Select is running.
        /// </summary>
        protected static bool bSelect = false;
        /// <summary>
        /// 0 is window, 1 is crossing and 2 is box, as set by the w, c and box options. Select
        /// starts and ends in box mode.
        /// </summary>
        private static int nSelectMode = 2;
        /// <summary>
        /// When true, picks remove figures from the selection instead of adding them. Holding Shift
        /// has the same effect inside Select.
        /// </summary>
        private static bool bRemoveMode = false;

        /// <summary>
        /// Becomes 1 while Select waits for the second corner of a window or crossing pick. At that
        /// value, SelectParameterDispose and the preview handler switch to second-corner behavior.
        /// </summary>
        private int nSelectStep = 0;
        /// <summary>
        /// The first picked point. The preview handler also reads it as the fixed corner of the
        /// rectangle.
        /// </summary>
        private object pSelect1 = null;

        protected vdFilterObject filterSelection = null;
        /// <summary>
        /// Handles text typed during selection, comparing options case-insensitively; l and all act
        /// at once on the previous-selection set. Empty input and every accepted option or point
        /// are forwarded to VDraw; only invalid text is stopped, with a message. At step 1 only a
        /// point is accepted.
        /// </summary>
        protected void SelectParameterDispose(string strIn)
        {
            if (nSelectStep == 0)
            {
                if (strIn == string.Empty)
                {
                }
                else
                {
                    if (strIn.ToLower() == "w")
                    {
                        nSelectMode = 0;
                    }
                    else if (strIn.ToLower() == "c")
                    {
                        nSelectMode = 1;
                    }
                    else if (strIn.ToLower() == "box")
                    {
                        nSelectMode = 2;
                    }
                    else if (strIn.ToLower() == "a")
                    {
                        bRemoveMode = false;
                    }
                    else if (strIn.ToLower() == "r")
                    {
                        bRemoveMode = true;
                    }
                    else if (strIn.ToLower() == "l")
                    {
                        vdSelection curSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
                        SelectLast(curSelection, bRemoveMode);
                    }
                    else if (strIn.ToLower() == "all")
                    {
                        vdSelection curSelection = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");
                        SelectAll(curSelection, bRemoveMode);
                    }
                    else
                    {
                        string checkOption = "Position";
                        int iMatchCount = CheckRegEx(strIn, checkOption);

                        if (iMatchCount < 1)
                        {
                            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Need Point Or Parameter}")+"\n");
                            return;
                        }
                    }
                }
            }
            else if (nSelectStep == 1)
            {
                string checkOption = "Position";
                int iMatchCount = CheckRegEx(strIn, checkOption);

                if (iMatchCount < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Invalid Parameter}")+"\n");
                    return;
                }
            }
                axvdpro.PostCommandString(strIn);
        }

        protected void SelectLast(vdSelection curSel, bool removeMode)
        {
            // Walks back past deleted figures to find the last live one. It stops at the start of
            // the list.
            vdFigure tmpFigure = axvdpro.ActiveDocument.Entities.Last;
            while (tmpFigure != null && tmpFigure.Deleted)
            {
                tmpFigure = axvdpro.ActiveDocument.Entities.Previous;
            }
            if (tmpFigure == null)
            {
                return;
            }

            // Remove mode drops the figure and clears its highlight. Add mode adds the figure by
            // handle and makes it flicker.
            if (removeMode)
            {
                curSel.RemoveItem(tmpFigure);
                tmpFigure.HighLight = VdConstHighLight.VdHighLightReset;
                tmpFigure.Invalidate();
            }
            else
            {
                curSel.Add(tmpFigure.Handle);
                tmpFigure.HighLight = VdConstHighLight.VdhlFlicker;
                tmpFigure.Invalidate();
            }
        }

        protected void SelectAll(vdSelection curSel, bool removeMode)
        {
            if (removeMode)
            {
                // Each figure's highlight is reset before the set is emptied, because afterwards
                // the figures can no longer be reached through the set.
                foreach (vdFigure tmpFigure in curSel)
                {
                    tmpFigure.HighLight = VdConstHighLight.VdHighLightReset;
                    tmpFigure.Invalidate();
                }
                curSel.RemoveAll();
            }
            else
            {
                curSel.Select("ALL", new double[] { -1, -1, 0 }, new double[] { 1, 1, 0 });
                // After the ALL selection, every figure now in the set flickers, including figures
                // selected earlier.
                foreach (vdFigure tmpFigure in curSel)
                {
                    tmpFigure.HighLight = VdConstHighLight.VdhlFlicker;
                    tmpFigure.Invalidate();
                }
            }
        }

        private void SelectCommandActionDraw_CommandActionDraw(object sender, AxVDrawLib5._DVdrawEvents_CommandActionDrawEvent e)
        {
            // Draws a rubber-band rectangle only during the second corner of a window or crossing
            // pick. It uses five points from pSelect1 to the cursor, with the last repeating the
            // first to close the shape. Window uses a solid pen, crossing a dashed one.
            if (nSelectStep==1)
            {
                if (nSelectMode == 0 || nSelectMode == 1)
                {
                    double[] corner1 = (double[])pSelect1;
                    vdxyzlist xyzList = (vdxyzlist)axvdpro.CreateInstance(VdConstObjectType.VdObject_XYZList);
                    xyzList.Add(corner1[0], corner1[1], 0);
                    xyzList.Add(e.currentPoint.x, corner1[1], 0);
                    xyzList.Add(e.currentPoint.x, e.currentPoint.y, 0);
                    xyzList.Add(corner1[0], e.currentPoint.y, 0);
                    xyzList.Add(corner1[0], corner1[1], 0);

                    if (nSelectMode == 0)
                    {
                        e.render.Select_Pen(VdConstPen.VdPenSolid, Common.nDynamicDrawColor, 0);
                    }
                    else if (nSelectMode == 1)
                    {
                        e.render.Select_Pen(VdConstPen.VdPenDash, Common.nDynamicDrawColor, 0);
                    }

                    e.render.Drawpolyline(xyzList, 0);
                }
            }
        }

        /// <summary>
        /// Runs the interactive pick loop into the previous-selection set until point input ends.
        /// It returns false if the command was terminated while waiting. The temporary set and the
        /// event handler are removed on every path.
        /// </summary>
        protected bool Select()
        {
            bSelect = true;

            // Records whether this call attached the preview handler, so the finally block only
            // detaches its own handler.
            bool bAdded = false;

            nSelectStep = 0;
            nSelectMode = 2;
            bRemoveMode = false;

            Common.listFirstCorner.Clear();
            Common.listSecondCorner.Clear();

            // A dynamic-draw subclass already has a handler attached, so adding this one as well
            // is skipped.
            if (bActionDrawMessageAdded == false)
            {
                Msg.msgVDrawCommandActionDraw.CommandActionDraw += new _DVdrawEvents_CommandActionDrawEventHandler(SelectCommandActionDraw_CommandActionDraw);
                bAdded = true;
            }

            // Picked figures accumulate in this document set, which holds the result the caller
            // uses.
            vdSelection preSel = axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

            // Temporary set used for hit tests and for figures that are being removed.
            vdSelection curSel = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdSelect");
            // Kept for the cleanup below: a terminated command has axvdpro cleared by then.
            vdDocument curDocument = axvdpro.ActiveDocument;

            try
            {

            Msg.msgPromptChange.OnPromptChange(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));
            // A null point ends the loop and the method returns true. Each pass handles one pick.
            while ((pSelect1 = axvdpro.Utility.GetPoint()) != null)
            {
                // Returns false when another command ended this one during the wait; the finally
                // block still cleans up.
                if (AfterWaitInput())
                {
                    return false;
                }

                // The temporary set is emptied before each hit test, so figures from earlier picks
                // do not remain in it.
                curSel.Free();
                vdFigure selFig = curSel.SelectAtPoint(pSelect1);

                if (nSelectMode == 0)
                {
                    // Raised to 1 only for the second-corner wait below, and set back to 0 at the
                    // end of the pass.
                    nSelectStep++;
                    if (selFig == null)
                    {
                        object pSelect2 = axvdpro.Utility.GetPoint();

                        if (AfterWaitInput())
                        {
                            return false;
                        }

                        axvdpro.Prompt("Window select:");
                        // Remove mode first selects the window into the temporary set. It then
                        // takes each of those figures out of the result set and clears its
                        // highlight.
                        if (bRemoveMode || Common.bShiftKeyDown)
                        {	// 移除模式
                            curSel.Select("W", pSelect1, pSelect2);
                            foreach (vdFigure tmpFigure in curSel)
                            {
                                preSel.RemoveItem(tmpFigure);
                            }

                            foreach (vdFigure tmpFigure in curSel)
                            {
                                tmpFigure.HighLight = VdConstHighLight.VdHighLightReset;
                                tmpFigure.Invalidate();
                            }
                        }
                        else
                        {	// 添加模式
                            // Corners are recorded in pairs: the first point, and the cursor
                            // position after the window pick. The two Common lists therefore grow
                            // together.
                            Common.listFirstCorner.Add(pSelect1);

                            preSel.Select("W", pSelect1, pSelect2);

                            Common.listSecondCorner.Add(axvdpro.CursorPos);
                        }
                        // After a window pick, every figure still in the result set is set to
                        // flicker again.
                        foreach (vdFigure tmpFigure in preSel)
                        {
                            tmpFigure.HighLight = VdConstHighLight.VdhlFlicker;
                            tmpFigure.Invalidate();
                        }

                        curSel.RemoveAll();
                    }
                    else
                    {
                        // The highlight is reset before the branch, so a removed figure stays
                        // unhighlighted and an added one is then set to flicker.
                        selFig.HighLight = VdConstHighLight.VdHighLightReset;

                        if (bRemoveMode || Common.bShiftKeyDown)
                        {	// 移除模式
                            preSel.RemoveItem(selFig);
                        }
                        else
                        {	// 添加模式
                            // The bounding box is read as min X, min Y, max X, max Y and grown by
                            // 1 on each side. Example: a box of 0,0,10,5 records the corners
                            // (-1,-1) and (11,6).
                            double[] minMaxP = (double[])selFig.GetBoundingBox();
                            double[] minPoint = new double[2];
                            minPoint[0] = minMaxP[0] - 1;
                            minPoint[1] = minMaxP[1] - 1;
                            double[] maxPoint = new double[2];
                            maxPoint[0] = minMaxP[2] + 1;
                            maxPoint[1] = minMaxP[3] + 1;

                            Common.listFirstCorner.Add(minPoint);
                            preSel.Add(selFig.Handle);
                            Common.listSecondCorner.Add(maxPoint);
                            selFig.HighLight = VdConstHighLight.VdhlFlicker;
                        }
                        selFig.Invalidate();
                    }
                    nSelectStep = 0;
                }
                else if (nSelectMode == 1)
                {
                    // Crossing mode repeats the window steps, using C selection.
                    nSelectStep++;
                    if (selFig == null)
                    {
                        object pSelect2 = axvdpro.Utility.GetPoint();

                        if (AfterWaitInput())
                        {
                            return false;
                        }

                        axvdpro.Prompt("Window select:");
                        if (bRemoveMode || Common.bShiftKeyDown)
                        {	// 移除模式
                            curSel.Select("C", pSelect1, pSelect2);
                            foreach (vdFigure tmpFigure in curSel)
                            {
                                preSel.RemoveItem(tmpFigure);
                            }

                            foreach (vdFigure tmpFigure in curSel)
                            {
                                tmpFigure.HighLight = VdConstHighLight.VdHighLightReset;
                                tmpFigure.Invalidate();
                            }

                        }
                        else
                        {	// 添加模式
                            Common.listFirstCorner.Add(pSelect1);

                            preSel.Select("C", pSelect1, pSelect2);

                            Common.listSecondCorner.Add(axvdpro.CursorPos);
                        }
                        foreach (vdFigure tmpFigure in preSel)
                        {
                            tmpFigure.HighLight = VdConstHighLight.VdhlFlicker;
                            tmpFigure.Invalidate();
                        }
                        curSel.RemoveAll();
                    }
                    else
                    {
                        selFig.HighLight = VdConstHighLight.VdHighLightReset;

                        if (bRemoveMode || Common.bShiftKeyDown)
                        {	// 移除模式
                            preSel.RemoveItem(selFig);
                        }
                        else
                        {
                            double[] minMaxP = (double[])selFig.GetBoundingBox();
                            double[] minPoint = new double[2];
                            minPoint[0] = minMaxP[0] - 1;
                            minPoint[1] = minMaxP[1] - 1;
                            double[] maxPoint = new double[2];
                            maxPoint[0] = minMaxP[2] + 1;
                            maxPoint[1] = minMaxP[3] + 1;

                            Common.listFirstCorner.Add(minPoint);
                            preSel.Add(selFig.Handle);
                            Common.listSecondCorner.Add(maxPoint);
                            selFig.HighLight = VdConstHighLight.VdhlFlicker;
                        }
                        selFig.Invalidate();
                    }
                    nSelectStep = 0;
                }
                else if (nSelectMode == 2)
                {
                    if (selFig == null)
                    {
                        // Turned off while VDraw runs its own window pick from pSelect1, and
                        // restored after it.
                        Common.bOnePointSelect = false;
                        axvdpro.Prompt("Window select:");
                        if (bRemoveMode || Common.bShiftKeyDown)
                        {	// 移除模式
                            // Remove mode first copies the current result into the temporary set.
                            // Figures that the window pick removes can then be found by handle
                            // lookup and unhighlighted.
                            curSel.Free();
                            foreach (vdFigure tmpFigure in preSel)
                            {
                                curSel.AddItem(tmpFigure);
                            }

                            preSel.StartSelectAtWindow(pSelect1, true);
                            foreach (vdFigure tmpFigure in curSel)
                            {
                                if (preSel.FindName(tmpFigure.Handle) == null)
                                {
                                    tmpFigure.HighLight = VdConstHighLight.VdHighLightReset;
                                    tmpFigure.Invalidate();
                                }
                            }
                        }
                        else
                        {	// 添加模式
                            Common.listFirstCorner.Add(pSelect1);
                            preSel.StartSelectAtWindow(pSelect1, false);

                            // Checked only in add mode, after the window pick; remove mode goes
                            // straight on.
                            if (AfterWaitInput())
                            {
                                return false;
                            }

                            Common.listSecondCorner.Add(axvdpro.CursorPos);
                            foreach (vdFigure tmpFigure in preSel)
                            {
                                tmpFigure.HighLight = VdConstHighLight.VdhlFlicker;
                                tmpFigure.Invalidate();
                            }
                        }
                        Common.bOnePointSelect = true;
                    }
                    else
                    {
                        selFig.HighLight = VdConstHighLight.VdHighLightReset;

                        if (bRemoveMode || Common.bShiftKeyDown)
                        {	// 移除模式
                            preSel.RemoveItem(selFig);
                        }
                        else
                        {	// 添加模式
                            double[] minMaxP = (double[])selFig.GetBoundingBox();
                            double[] minPoint = new double[2];
                            minPoint[0] = minMaxP[0] - 1;
                            minPoint[1] = minMaxP[1] - 1;
                            double[] maxPoint = new double[2];
                            maxPoint[0] = minMaxP[2] + 1;
                            maxPoint[1] = minMaxP[3] + 1;

                            Common.listFirstCorner.Add(minPoint);
                            preSel.Add(selFig.Handle);
                            Common.listSecondCorner.Add(maxPoint);
                            selFig.HighLight = VdConstHighLight.VdhlFlicker;
                        }
                        selFig.Invalidate();
                    }
                }
            
                // With a filter set, highlights are cleared and the filter is applied to the whole
                // result set. Only the figures that remain are set to flicker.
                if (filterSelection != null)
                {
                    foreach (vdFigure tmpFigure in preSel)
                    {
                        tmpFigure.HighLight = VdConstHighLight.VdHighLightReset;
                        tmpFigure.Invalidate();
                    }

                    preSel.ApplyFilter(filterSelection);

                    foreach (vdFigure tmpFigure in preSel)
                    {
                        tmpFigure.HighLight = VdConstHighLight.VdhlFlicker;
                        tmpFigure.Invalidate();
                    }
                }


                Msg.msgPromptChange.OnPromptChange(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Select.Select entities}"));
            }
            }
            finally
            {
            // Runs on every exit, including the early returns. The temporary set is removed, and
            // the static mode, step and handler state go back to their defaults.
            curSel.RemoveAll();
            curDocument.Selections.RemoveItem(curSel);

            bSelect = false;
            if (bAdded)
            {
                Msg.msgVDrawCommandActionDraw.CommandActionDraw -= new _DVdrawEvents_CommandActionDrawEventHandler(SelectCommandActionDraw_CommandActionDraw);
            }

            nSelectStep = 0;
            nSelectMode = 2;
            bRemoveMode = false;
            }

            return true;
        }

        /// <summary>
        /// Predicate used by WaitKeyInput; it returns true to accept the typed string.
        /// </summary>
        protected delegate bool Condition(string str);
    }
}
