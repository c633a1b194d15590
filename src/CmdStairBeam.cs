/*
 * Draws a parametric stair flight with its end members, reinforcing bars, dimensions and two
 * sections, then lets the user place the result. Execute fills a dialog from static fields and
 * parses the answers back. It scales them in InitialScale and calls DrawStair before DrawSection,
 * because the section reads the dBeamYThick value that the elevation computes. Every entity's
 * handle goes into the selection mysel, which Execute may mirror and then cuts and pastes at a
 * user-picked point; ConvertPrompt and InputDispose handle that prompt. nStairType 0 to 3 chooses
 * no landing, a lower landing, an upper landing or both.
 */
using System;
using BELSAZO.CAD.Gui;
using BELSAZO.CAD.Property;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using BELSAZO.DrawLib;


namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// strID, m_dScale, nStep, axvdpro, DrawArea, CheckRegEx and ApplyScale are not declared in
    /// this class; every drawing method here relies on them.
    /// </summary>
    class CmdStairBeam : AbstractParameterDesignCmd
    {
        /// <summary>
        /// Selection named "ClipTemp", created in PreExecute. Every drawing method adds the handle
        /// of each new entity to it, so Execute can mirror, cut and paste the whole drawing as one
        /// group. Initialize later empties and removes it. An entity whose handle is not added is
        /// left out of the mirror, cut and paste.
        /// </summary>
        VDrawI5.vdSelection mysel;

        /// <summary>
        /// Dialog values in the units typed in the dialog, shared by all instances because they are
        /// static. The constructor writes defaults into all of them, so creating any new instance
        /// resets the values every instance sees. Execute reads them to fill the dialog and writes
        /// the accepted answers back.
        /// </summary>
        static bool bMirror;
        /// <summary>
        /// Combo box index of the layout. Values 0 to 3 get bars, dimensions and a dashed slab
        /// line: 1 and 3 add the lower landing dL2, and 2 and 3 add the upper landing dL3. Any
        /// other value still draws end profiles through the else branches of DrawLeftBeamProfile
        /// and DrawRightBeamProfile, but no bars, dimensions or dashed line.
        /// </summary>
        static int nStairType;
        static double dStairHeight;
        static double dLn;
        static double dL1;
        static double dL2;
        static double dL3;
        static double db;
        static double dh;
        static double dt;
        /// <summary>
        /// Number of risers. The elevation draws nn − 1 riser and tread pairs plus the top riser in
        /// the upper end profile. It must be at least 2: with 1, both run and rise of the flight
        /// are zero and dBeamYThick becomes NaN.
        /// </summary>
        static int nn;
        static double db1;
        static double dc1;
        static double db2;
        static double dc2;
        static double db3;
        static double dc3;
        static double dw;
        static string strDrawingName;

        /// <summary>
        /// Bar strings as typed, for example "4B12". RebarNum reads the leading count from them,
        /// and RegularRebarString swaps letters for display codes. The numbers 1 to 7 drawn in the
        /// label circles always pair with strRebar1 to strRebar7.
        /// </summary>
        static string strRebar1;
        static string strRebar2;
        static string strRebar3;
        static string strRebar4;
        static string strRebar5;
        static string strRebar6;
        static string strRebar7;

        /// <summary>
        /// Copies of the static values in drawing units, filled by InitialScale. dStairL3, dStepB
        /// and dUpb1 are scaled from negated values, so they point the opposite way along x from
        /// dDownb2 and dStairL2. The flight therefore climbs from the origin toward the upper end
        /// while the lower member and lower landing extend the other way.
        /// </summary>
        double dStairLn;
        double dStairL1;
        double dStairL2;
        double dStairL3;
        double dStepB;
        double dStepH;
        double dSlabT;
        double dSlabWidth;
        double dUpb1;
        double dUpc1;
        double dDownb2;
        double dDownc2;
        double dBeamb3;
        double dBeamc3;
        /// <summary>
        /// Fixed 200-unit slab stub drawn past each end member before a break line (scaled from a
        /// negated value, like the upper-end sizes), and the 20-unit cover. The cover insets every
        /// bar and also sizes bar dots and hook offsets.
        /// </summary>
        double dConstSlabLength;
        double dCover;
        /// <summary>
        /// Two points on a line in the step section. DrawSlabSectionProfile writes them,
        /// DrawSlabSectionRebar draws the bar along them, and DrawSlabSectionDimension then lowers
        /// them in place to dimension the slab, so the three must run in that order.
        /// </summary>
        double dDx1;
        double dDy1;
        double dDx2;
        double dDy2;
        /// <summary>
        /// Underside line of the sloped member, created by DrawMainStairProfile.
        /// DrawLeftBeamProfile_CD moves its end and DrawRightBeamProfile_BD its start to where a
        /// landing meets it. DrawSlabLine, the bar methods and DrawSectoinSymbol read its final end
        /// points, so the profiles must be drawn first.
        /// </summary>
        VDrawI5.vdLine lineSlabBottom;
        /// <summary>
        /// Vertical depth of the sloped member whose perpendicular depth is dBeamc3. It is computed
        /// in DrawMainStairProfile and used by the elevation bars, the dashed slab line and the
        /// step section.
        /// </summary>
        double dBeamYThick;

        /// <summary>
        /// Sets the command id and the defaults: 12 risers of 150 on treads of 300, scale 30,
        /// layout 0 and default bar strings. Because the targets are static, constructing any
        /// instance overwrites what a previous run stored.
        /// </summary>
        public CmdStairBeam()
        {
            this.strID = "LSHLT";
            BELSAZO.CAD.Command.CmdStairBeam.bMirror = false;
            this.m_dScale = 30.0;
            // dStairHeight only supplies the number printed in the level mark by DrawBG; the drawn
            // rise comes from dh and nn.
            BELSAZO.CAD.Command.CmdStairBeam.dStairHeight = 3.5;
            BELSAZO.CAD.Command.CmdStairBeam.dLn = 2700.0;
            BELSAZO.CAD.Command.CmdStairBeam.dL1 = 2700.0;
            BELSAZO.CAD.Command.CmdStairBeam.dL2 = 500.0;
            BELSAZO.CAD.Command.CmdStairBeam.dL3 = 500.0;
            BELSAZO.CAD.Command.CmdStairBeam.db = 300.0;
            BELSAZO.CAD.Command.CmdStairBeam.dh = 150.0;
            BELSAZO.CAD.Command.CmdStairBeam.dt = 40.0;
            BELSAZO.CAD.Command.CmdStairBeam.nn = 12;
            BELSAZO.CAD.Command.CmdStairBeam.db1 = 200.0;
            BELSAZO.CAD.Command.CmdStairBeam.dc1 = 550.0;
            BELSAZO.CAD.Command.CmdStairBeam.db2 = 200.0;
            BELSAZO.CAD.Command.CmdStairBeam.dc2 = 450.0;
            BELSAZO.CAD.Command.CmdStairBeam.db3 = 200.0;
            BELSAZO.CAD.Command.CmdStairBeam.dc3 = 300.0;
            BELSAZO.CAD.Command.CmdStairBeam.dw = 1800.0;
            BELSAZO.CAD.Command.CmdStairBeam.nStairType = 0;
            BELSAZO.CAD.Command.CmdStairBeam.strRebar1 = "4B12";
            BELSAZO.CAD.Command.CmdStairBeam.strRebar2 = "2B12";
            BELSAZO.CAD.Command.CmdStairBeam.strRebar3 = "A6@150";
            BELSAZO.CAD.Command.CmdStairBeam.strRebar4 = "4B12";
            BELSAZO.CAD.Command.CmdStairBeam.strRebar5 = "2B12";
            BELSAZO.CAD.Command.CmdStairBeam.strRebar6 = "A6@160";
            BELSAZO.CAD.Command.CmdStairBeam.strRebar7 = "A6@160";
            BELSAZO.CAD.Command.CmdStairBeam.strDrawingName = string.Empty;
        }

        /// <summary>
        /// Forwards typed input to the drawing control.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            // Only in step 1, which ConvertPrompt sets when the insertion point is asked for, is
            // the text checked against the "Position" pattern. A result below 1 prints the
            // invalid-point message and returns without posting the input.
            if (1 == this.nStep)
            {
                int nLineType = this.CheckRegEx(strIn, "Position");

                if (nLineType < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }

            this.axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// Maps prompts from the control to localized text. Only "Insertion Point:" is recognised;
        /// it also switches the command to step 1 so InputDispose starts checking points. Every
        /// other prompt maps to an empty string and leaves nStep unchanged.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strToPromptMsg = string.Empty;
            if (strPrompt == "Insertion Point:")
            {
                strToPromptMsg = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                this.nStep = 1;
            }
            return strToPromptMsg;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The Windows Forms clipboard is emptied both before and after the ClipTemp selection
            // is cleared and removed from the document, then the base class resets. mysel must
            // already have been created by PreExecute when this runs.
            System.Windows.Forms.Clipboard.Clear();
            mysel.RemoveAll();
            axvdpro.ActiveDocument.Selections.RemoveItem(mysel);
            System.Windows.Forms.Clipboard.Clear();

            base.Initialize();
        }

        public override bool PreExecute()
        {
            // A failed base check ends the command before the selection exists; every drawing
            // method adds to mysel, so Execute needs this to have succeeded.
            if (!base.PreExecute()) return false;
            mysel = this.axvdpro.ActiveDocument.Selections.Add("ClipTemp");

            return true;
        }

        public override bool Execute()
        {
            // Shows the dialog and, on OK, rebuilds the drawing. Returns true when the user
            // cancels, in which case nothing is drawn. Returns false when a numeric field fails to
            // parse or the paste fails.
            BeamStairDlg dlg = new BeamStairDlg(CmdStairBeam.stringParserService);

            dlg.Owner = BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench as System.Windows.Forms.Form;
            // Registers five layer names in the dialog's drawing area; the drawing methods switch
            // among these names and the title layer with SetActiveLayer2.
            dlg.DrawArea.AddLayer("钢筋线", 0, 1, 0);
            dlg.DrawArea.AddLayer("楼梯", 0, 7, 0);
            dlg.DrawArea.AddLayer("楼梯钢筋注写", 0, 7, 0);
            dlg.DrawArea.AddLayer("一般尺寸标注", 0, 3, 0);
            dlg.DrawArea.AddLayer("剖断线", 0, 6, 0);

            dlg.uiCheckBox_Mirror.Checked = BELSAZO.CAD.Command.CmdStairBeam.bMirror;
            dlg.textBox_DrawingScale.Text = String.Format("{0:N0}", this.m_dScale);

            if (CmdStairBeam.strDrawingName != string.Empty)
            {
                dlg.textBox_DrawingName.Text = CmdStairBeam.strDrawingName;
            }
            // The height keeps three decimals, but the N0 fields round to whole numbers and insert
            // group separators. A stored fraction is therefore lost once the dialog is confirmed.
            // double.Parse accepts the separators again in the same culture.
            dlg.textBox_Height.Text = String.Format("{0:N3}", BELSAZO.CAD.Command.CmdStairBeam.dStairHeight);
            dlg.textBox_Ln.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dLn);
            dlg.textBox_L1.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dL1);
            dlg.textBox_L2.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dL2);
            dlg.textBox_L3.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dL3);
            dlg.textBox_b.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.db);
            dlg.textBox_h.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dh);
            dlg.textBox_t.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dt);
            dlg.textBox_n.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.nn);
            dlg.textBox_b1.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.db1);
            dlg.textBox_c1.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dc1);
            dlg.textBox_b2.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.db2);
            dlg.textBox_c2.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dc2);
            dlg.textBox_b3.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.db3);
            dlg.textBox_c3.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dc3);
            dlg.textBox_w.Text = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dw);
            // SelectedIndex carries nStairType straight through, so the combo box's item order
            // must match layouts 0 to 3 as this class handles them.
            dlg.uiComboBox_StairType.SelectedIndex = BELSAZO.CAD.Command.CmdStairBeam.nStairType;
            dlg.textBox_Rebar1.Text = BELSAZO.CAD.Command.CmdStairBeam.strRebar1;
            dlg.textBox_Rebar2.Text = BELSAZO.CAD.Command.CmdStairBeam.strRebar2;
            dlg.textBox_Rebar3.Text = BELSAZO.CAD.Command.CmdStairBeam.strRebar3;
            dlg.textBox_Rebar4.Text = BELSAZO.CAD.Command.CmdStairBeam.strRebar4;
            dlg.textBox_Rebar5.Text = BELSAZO.CAD.Command.CmdStairBeam.strRebar5;
            dlg.textBox_Rebar6.Text = BELSAZO.CAD.Command.CmdStairBeam.strRebar6;
            dlg.textBox_Rebar7.Text = BELSAZO.CAD.Command.CmdStairBeam.strRebar7;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // All numeric fields are parsed in one try block. A format error returns false and
                // draws nothing, but the fields parsed before the failing one keep their new
                // values. The bar strings below are copied only once every number has parsed.
                try
                {
                    BELSAZO.CAD.Command.CmdStairBeam.bMirror = dlg.uiCheckBox_Mirror.Checked;
                    this.m_dScale = double.Parse(dlg.textBox_DrawingScale.Text);
                    CmdStairBeam.strDrawingName = dlg.textBox_DrawingName.Text;
                    BELSAZO.CAD.Command.CmdStairBeam.dStairHeight = double.Parse(dlg.textBox_Height.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dLn = double.Parse(dlg.textBox_Ln.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dL1 = double.Parse(dlg.textBox_L1.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dL2 = double.Parse(dlg.textBox_L2.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dL3 = double.Parse(dlg.textBox_L3.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.db = double.Parse(dlg.textBox_b.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dh = double.Parse(dlg.textBox_h.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dt = double.Parse(dlg.textBox_t.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.nn = int.Parse(dlg.textBox_n.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.db1 = double.Parse(dlg.textBox_b1.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dc1 = double.Parse(dlg.textBox_c1.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.db2 = double.Parse(dlg.textBox_b2.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dc2 = double.Parse(dlg.textBox_c2.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.db3 = double.Parse(dlg.textBox_b3.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dc3 = double.Parse(dlg.textBox_c3.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.dw = double.Parse(dlg.textBox_w.Text);
                    BELSAZO.CAD.Command.CmdStairBeam.nStairType = dlg.uiComboBox_StairType.SelectedIndex;

                }
                catch (System.Exception)
                {
                    return false;
                }

                // Bar strings are stored as typed; one without digits later gives RebarNum a count
                // of 0, so the section draws no dots for it.
                BELSAZO.CAD.Command.CmdStairBeam.strRebar1 = dlg.textBox_Rebar1.Text;
                BELSAZO.CAD.Command.CmdStairBeam.strRebar2 = dlg.textBox_Rebar2.Text;
                BELSAZO.CAD.Command.CmdStairBeam.strRebar3 = dlg.textBox_Rebar3.Text;
                BELSAZO.CAD.Command.CmdStairBeam.strRebar4 = dlg.textBox_Rebar4.Text;
                BELSAZO.CAD.Command.CmdStairBeam.strRebar5 = dlg.textBox_Rebar5.Text;
                BELSAZO.CAD.Command.CmdStairBeam.strRebar6 = dlg.textBox_Rebar6.Text;
                BELSAZO.CAD.Command.CmdStairBeam.strRebar7 = dlg.textBox_Rebar7.Text;

                // Order matters here. InitialScale fills the scaled fields, DrawStair creates
                // lineSlabBottom and dBeamYThick, and DrawSection reads dBeamYThick.
                this.InitialScale();
                this.DrawStair();

                this.DrawSection();
                // Mirroring reflects every collected entity about the vertical line x = 0 through
                // the origin, where the first riser starts.
                if (BELSAZO.CAD.Command.CmdStairBeam.bMirror)
                    this.axvdpro.CommandAction.CmdMirror(mysel, new double[] { 0, 0, 0 }, new double[] { 0, 1, 0 }, "N");

                // Everything was drawn at fixed coordinates around the origin. Cutting it and
                // pasting with "USER" moves it to the point the user gives, which ConvertPrompt
                // and InputDispose handle; a failed paste makes Execute return false.
                this.axvdpro.CommandAction.CmdClipCut(mysel);

                if (!this.axvdpro.CommandAction.CmdClipPaste("USER"))
                {
                    return false;
                }

            }


            return true;
        }

        //计算绘图所需的变量的比例
        private void InitialScale()
        {
            // Converts the static values to drawing units through ApplyScale; the drawing methods
            // read only these scaled fields for positions, while the dimension and label texts
            // read the static, unscaled values.
            dStairLn = (double)ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dLn);
            dStairL1 = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dL1);
            dStairL2 = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dL2);
            // These three are negated before scaling so that the flight, the upper landing and the
            // upper member all run in the same direction along x.
            dStairL3 = ApplyScale(-(double)BELSAZO.CAD.Command.CmdStairBeam.dL3);
            dStepB = ApplyScale(-(double)BELSAZO.CAD.Command.CmdStairBeam.db);
            dStepH = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dh);
            dSlabT = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dt);
            dUpb1 = ApplyScale(-(double)BELSAZO.CAD.Command.CmdStairBeam.db1);
            dUpc1 = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dc1);
            dDownb2 = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.db2);
            dDownc2 = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dc2);
            dBeamb3 = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.db3);
            dBeamc3 = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dc3);
            dSlabWidth = ApplyScale(BELSAZO.CAD.Command.CmdStairBeam.dw);
            // Fixed sizes: the slab stub past each end member and the cover used for bar insets,
            // dot radii and label offsets.
            dConstSlabLength = ApplyScale(-200);
            dCover = ApplyScale(20);
        }

        private void DrawStair()
        {
            // The profile must come first. It creates lineSlabBottom and dBeamYThick and trims the
            // line for landings, and the bar and section-mark steps then read the result.
            DrawStairProfile();
            DrawStairRebar();
            DrawDimension();
            DrawSectoinSymbol();
            DrawName();
        }

        private void DrawSection()
        {
            double[] pt = new double[3];

            // Places the 1-1 member section below the elevation near its upper end. x is one full
            // tread past the top riser plus the upper landing, and y is 2500 below the lower
            // member's bottom at −dDownc2. The title is shifted 400 further along x.
            pt[0] = dStepB * BELSAZO.CAD.Command.CmdStairBeam.nn + dStairL3;
            pt[1] = -dDownc2 - ApplyScale(2500);
            DrawBeamSectionProfile(pt);
            DrawBeamSectionRebar(pt);
            DrawBeamSectionDimension(pt);
            pt[0] = pt[0] + ApplyScale(400);
            DrawBeamSectionName(pt);

            // The step section starts 2200 further along x and 500 lower. The profile and rebar
            // methods shift pt[0] by 1500 for the cross section and shift it back, while
            // DrawSlabSectionDimension leaves it shifted; DrawSection reads pt no further.
            pt[0] = dStepB * BELSAZO.CAD.Command.CmdStairBeam.nn + dStairL3 + ApplyScale(2200);
            pt[1] = pt[1] - ApplyScale(500);
            DrawSlabSectionProfile(pt);
            DrawSlabSectionRebar(pt);
            DrawSlabSectionDimension(pt);
        }

        /// <summary>
        /// Outlines the 1-1 cut of the sloped member with pt as the top corner: a rectangle dBeamb3
        /// wide and dBeamc3 deep. A slab stub dSlabT thick and one stub length long sits on the
        /// side away from the width, and a break line closes the stub end.
        /// </summary>
        private void DrawBeamSectionProfile(double[] pt)
        {
            this.DrawArea.SetActiveLayer2("楼梯");

            double dX = dConstSlabLength + pt[0];
            double dY = pt[1];
            double dX1 = dBeamb3 + pt[0];
            double dY1 = dY;
            // myselTemp refers to the same selection object as mysel, so each Add collects into
            // the shared selection.
            VDrawI5.vdSelection myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dY1 = -dBeamc3 + pt[1];
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX1, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            double dX2 = dX1;
            double dY2 = dY1;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 }).Handle);

            double dX3 = pt[0];
            double dY3 = dY2;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX2, dY2, 0 }, new double[] { dX3, dY3, 0 }).Handle);

            double dX4 = pt[0];
            double dY4 = -dSlabT + pt[1];
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX3, dY3, 0 }, new double[] { dX4, dY4, 0 }).Handle);

            double dX5 = dX;
            double dY5 = dY4;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX4, dY4, 0 }, new double[] { dX5, dY5, 0 }).Handle);
            DrawPDX(dX, dY, dX5, dY5);
        }

        private void DrawBeamSectionRebar(double[] pt)
        {
            DrawArea.SetActiveLayer2("钢筋线");

            //绘制梁箍筋
            Point2D[] pts = new Point2D[4];
            // Stirrup corners one cover inside the rectangle, listed from the bottom corner at
            // pt's x, through the far bottom and far top corners, to the top corner at pt's x. The
            // helper draws the closed stirrup from them.
            pts[3].x = pt[0] + dCover;
            pts[3].y = pt[1] - dCover;
            pts[2].x = dBeamb3 + pt[0] - dCover;
            pts[2].y = pt[1] - dCover;
            pts[1].x = dBeamb3 + pt[0] - dCover;
            pts[1].y = -dBeamc3 + pt[1] + dCover;
            pts[0].x = pt[0] + dCover;
            pts[0].y = -dBeamc3 + pt[1] + dCover;

            // Handles returned by the Common helpers are added like any other entity, so the
            // stirrup is mirrored and pasted with the rest.
            mysel.Add(Common.AddRectStirrupWithFillet(DrawArea, pts, dCover, dCover * 2).Handle);

            //梁顶筋
            double dTemp1 = pt[0] + dCover * 2;
            // Top bars: RebarNum(strRebar2) dots spread evenly between two covers in from each
            // side, two covers below the top, with radius two thirds of a cover. "2B12" gives 2,
            // so the step is the whole span and dots sit at both ends. "4B12" in the bottom row
            // gives a step of a third of the span.
            double dTemp2 = pt[1] - dCover * 2;
            double dTemp3 = dBeamb3 + pt[0] - dCover * 2;
            double dTemp4 = dTemp2;

            // The spacing divides by the count minus one, so it assumes at least two bars; a count
            // of 0 skips the loop and draws no dots.
            int nNum = RebarNum(strRebar2);
            double dStep = (dTemp3 - dTemp1) / (nNum - 1);
            double dX, dY;
            for (int i = 0; i < nNum; i++)
            {
                dX = dTemp1 + dStep * i;
                dY = dTemp2;
                VDrawI5.vdCircle circle = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dCover * 2 / 3);
                circle.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
                mysel.Add(circle.Handle);
            }

            //梁底筋
            dTemp1 = pt[0] + dCover * 2;
            // Bottom row: the same spacing two covers above the bottom face, counted from
            // strRebar1.
            dTemp2 = -dBeamc3 + pt[1] + dCover * 2;
            dTemp3 = dBeamb3 + pt[0] - dCover * 2;
            dTemp4 = dTemp2;

            nNum = RebarNum(strRebar1);
            dStep = (dTemp3 - dTemp1) / (nNum - 1);
            for (int i = 0; i < nNum; i++)
            {
                dX = dTemp1 + dStep * i;
                dY = dTemp2;
                VDrawI5.vdCircle circle = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dCover * 2 / 3);
                circle.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
                mysel.Add(circle.Handle);
            }
            
            // Labels use the annotation layer. Each top bar gets a 300 tick upward, and a
            // horizontal leader at the tick tops joins them. A circle of radius 65 at the leader
            // end holds the bar number, and the bar string sits on the leader just before the
            // circle.
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            //绘制钢筋标注线
            dTemp1 = pt[0] + dCover * 2;
            dTemp2 = pt[1] - dCover * 2;
            dTemp3 = dBeamb3 + pt[0] - dCover * 2;
            dTemp4 = dTemp2;

            nNum = RebarNum(strRebar2);
            dStep = (dTemp3 - dTemp1) / (nNum - 1);
            for (int i = 0; i < nNum; i++)
            {
                dX = dTemp1 + dStep * i;
                dY = dTemp2;
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX, dY + ApplyScale(300), 0 }).Handle);
            }

            // The leader starts at the first bar and ends at first bar + dBeamb3 + 600, so it runs
            // 600 plus two covers past the section's far face.
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp1, dTemp2 + ApplyScale(300), 0 }, 
                new double[] { dTemp1 + dBeamb3 + ApplyScale(600), dTemp2 + ApplyScale(300), 0 }).Handle);

            double dTextH = ApplyScale(100);
            double dR = ApplyScale(65);
            // The circle's centre is one radius past the leader end, so the circle touches the
            // leader instead of overlapping it; the number is centred in it.
            VDrawI5.vdCircle circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dTemp1 + dBeamb3 + ApplyScale(600) + dR, dTemp2 + ApplyScale(300), 0 }, dR);
            mysel.Add(circle1.Handle);

            VDrawI5.vdText oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText("2", new double[] { dTemp1 + dBeamb3 + ApplyScale(600) + dR, dTemp2 + ApplyScale(300), 0 }, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignMiddle;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignMiddle;
            oText.Invalidate();
            mysel.Add(oText.Handle);

            // Right and bottom justification at the leader end put the string on top of the
            // leader, ending where the circle begins.
            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(RegularRebarString(strRebar2), 
                new double[] { dTemp1 + dBeamb3 + ApplyScale(600), dTemp2 + ApplyScale(300), 0 }, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);


            // Bottom row labels mirror the top ones: ticks 300 downward, a leader at their lower
            // ends, circle "1" and strRebar1.
            dTemp1 = pt[0] + dCover * 2;
            dTemp2 = -dBeamc3 + pt[1] + dCover * 2;
            dTemp3 = dBeamb3 + pt[0] - dCover * 2;
            dTemp4 = dTemp2;

            nNum = RebarNum(strRebar1);
            dStep = (dTemp3 - dTemp1) / (nNum - 1);
            for (int i = 0; i < nNum; i++)
            {
                dX = dTemp1 + dStep * i;
                dY = dTemp2;
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX, dY - ApplyScale(300), 0 }).Handle);
            }

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp1, dTemp2 - ApplyScale(300), 0 }, new double[] { dTemp1 + dBeamb3 + ApplyScale(600), dTemp2 - ApplyScale(300), 0 }).Handle);
            VDrawI5.vdCircle circle2 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dTemp1 + dBeamb3 + ApplyScale(600) + dR, dTemp2 - ApplyScale(300), 0 }, dR);
            mysel.Add(circle2.Handle);

            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText("1", new double[] { dTemp1 + dBeamb3 + ApplyScale(600) + dR, dTemp2 - ApplyScale(300), 0 }, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignMiddle;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignMiddle;
            oText.Invalidate();
            mysel.Add(oText.Handle);

            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(RegularRebarString(strRebar1), new double[] { dTemp1 + dBeamb3 + ApplyScale(600), dTemp2 - ApplyScale(300), 0 }, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);

            // Stirrup label: a 600 leader from one cover inside the far face at mid-depth, then
            // circle "3" and strRebar3 placed as above.
            dTemp1 = dBeamb3 + pt[0] - dCover;
            dTemp2 = -dBeamc3 / 2 + pt[1];
            dTemp3 = dTemp1 + ApplyScale(600);
            dTemp4 = dTemp2;

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 }).Handle);
            circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dTemp3 + dR, dTemp4, 0 }, dR);
            mysel.Add(circle1.Handle);

            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText("3", new double[] { dTemp3 + dR, dTemp4, 0 }, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignMiddle;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignMiddle;
            oText.Invalidate();
            mysel.Add(oText.Handle);

            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(RegularRebarString(strRebar3), new double[] { dTemp3, dTemp4, 0 }, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);
        }

        /// <summary>
        /// Returns the first run of digits in str as an int: "4B12" gives 4 and "A6@150" gives 6.
        /// With no digits, or a run too long for an int, int.Parse throws and the result is 0. A
        /// null str throws at str.Length, before the try block.
        /// </summary>
        private int RebarNum(string str)
        {
            bool bStart = false;
            string sTemp = string.Empty;
            for (int i = 0; i < str.Length; i++)
            {
                if (char.IsDigit(str[i]) && bStart != false)
                {
                    sTemp = sTemp + str[i];
                }
                else if (char.IsDigit(str[i]) && !bStart)
                {
                    sTemp = sTemp + str[i];
                    bStart = true;
                }
                else if (!char.IsDigit(str[i]))
                {
                    // The first non-digit after the run ends the scan, so later numbers, such as
                    // the 12 in "4B12", are ignored.
                    if (bStart)
                    {
                        bStart = false;
                        break;
                    }
                }
            }

            // An empty sTemp reaches int.Parse when str has no digits; the exception is caught
            // here and the count falls back to 0.
            int nNum = 0;
            try
            {
                nNum = int.Parse(sTemp);
            }
            catch
            {
                nNum = 0;
            }

            return nNum;
        }

        private void DrawBeamSectionDimension(double[] pt)
        {
            DrawArea.SetActiveLayer2("一般尺寸标注");

            double dX = pt[0];
            double dY = -dBeamc3 + pt[1] - ApplyScale(300);
            double dX1 = dBeamb3 + pt[0];
            double dY1 = dY;
            VDrawI5.vdDimension Dim;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX, dY - ApplyScale(300), 0 });
            Dim.dimText = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.db3);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            // x sits 50 beyond the stub end, so the depth dimension clears the break line drawn by
            // DrawBeamSectionProfile.
            dX = pt[0] + dConstSlabLength - ApplyScale(50);
            dY = pt[1];
            dX1 = dX;
            dY1 = pt[1] - dBeamc3;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX - ApplyScale(300), dY, 0 });
            Dim.dimText = String.Format("{0:N0}", BELSAZO.CAD.Command.CmdStairBeam.dc3);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);
        }

        /// <summary>
        /// Draws two steps of the flight in section, starting at pt and stepping down toward the
        /// lower end. In order: a tread of two thirds of dStepB, a riser, a full tread, a riser and
        /// a third of a tread. The drawn treads span from pt.x + 2/3·dStepB to pt.x − 4/3·dStepB.
        /// </summary>
        private void DrawSlabSectionProfile(double[] pt)
        {
            this.DrawArea.SetActiveLayer2("楼梯");

            double dX = pt[0];
            double dY = pt[1];
            double dX1 = dX + 2 * this.dStepB / (double)3;
            double dY1 = dY;
            VDrawI5.vdSelection myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX1 = dX;
            dY1 = dY - dStepH;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);
            dDx1 = dX1;
            // dD1 and dD2 are the two inner step corners lowered by tv =
            // dSlabT·dBeamYThick/dBeamc3, the vertical equivalent of a dSlabT perpendicular
            // thickness. When treads are twice the risers, tv is about 1.118·dSlabT. The line
            // through them runs parallel to the line through the step corners.
            dDy1 = dY1 - dSlabT * dBeamYThick / dBeamc3;

            dX = dX1 - dStepB;
            dY = dY1;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX1 = dX;
            dY1 = dY - dStepH;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);
            dDx2 = dX1;
            dDy2 = dY1 - dSlabT * dBeamYThick / dBeamc3;

            dX = dX1 - dStepB / (double)3;
            dY = dY1;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            // The underside ends are where vertical lines at the section's two outer x values
            // cross the lowered corner line; the 10-unit drop only gives each vertical a second
            // point.
            double Dx1 = pt[0] + 2 * dStepB / (double)3;
            double Dy1 = pt[1];
            double Dx2 = Dx1;
            double Dy2 = Dy1 - 10;
            Point2D ptTemp = new Point2D();
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(Dx1, Dy1), new Point2D(Dx2, Dy2)), new Line2D(new Point2D(dDx1, dDy1), new Point2D(dDx2, dDy2)), ref ptTemp);
            dX = ptTemp.x;
            dY = ptTemp.y;

            Dx1 = pt[0] - 4 * dStepB / (double)3;
            Dy1 = pt[1];
            Dx2 = Dx1;
            Dy2 = Dy1 - 10;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(Dx1, Dy1), new Point2D(Dx2, Dy2)), new Line2D(new Point2D(dDx1, dDy1), new Point2D(dDx2, dDy2)), ref ptTemp);
            dX1 = ptTemp.x;
            dY1 = ptTemp.y;

            // Break lines close both ends. Each runs from the crossing point lowered by half tv to
            // the end of the drawn tread, also lowered by half tv.
            DrawPDX(dX, dY - (double)0.5 * dSlabT * dBeamYThick / dBeamc3, pt[0] + 2 * dStepB / (double)3, pt[1] - (double)0.5 * dSlabT * dBeamYThick / dBeamc3);
            DrawPDX(dX1, dY1 - (double)0.5 * dSlabT * dBeamYThick / dBeamc3, pt[0] - 4 * dStepB / (double)3, pt[1] - 2 * dStepH - (double)0.5 * dSlabT * dBeamYThick / dBeamc3);


            // The drawn underside sits 2·tv below the corner line. dD1 and dD2 are then reset to
            // the same x values one tv higher, which is the line DrawSlabSectionRebar draws the
            // bar on.
            dY -= dSlabT * dBeamYThick / dBeamc3;
            dY1 -= dSlabT * dBeamYThick / dBeamc3;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);
            dDx1 = dX;
            dDy1 = dY + dSlabT * dBeamYThick / dBeamc3;
            dDx2 = dX1;
            dDy2 = dY1 + dSlabT * dBeamYThick / dBeamc3;

            // Cross section of the flight, 1500 further along x. It is a channel dSlabWidth wide
            // whose two side members are dBeamb3 wide and dBeamc3 deep, with a web 3·dSlabT thick
            // between them, traced clockwise from the top corner at pt. With defaults 1800, 200,
            // 300 and 40, the web is 120 thick and 1400 clear.
            pt[0] = pt[0] + ApplyScale(1500);
            dX = pt[0];
            dY = pt[1];
            dX1 = dX + dSlabWidth;
            dY1 = dY;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX = dX1;
            dY = dY1;
            dX1 = dX;
            dY1 = dY - dBeamc3;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX = dX1;
            dY = dY1;
            dX1 = dX - dBeamb3;
            dY1 = dY;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX = dX1;
            dY = dY1;
            dX1 = dX;
            dY1 = dY + dBeamc3 - 3 * dSlabT;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX = dX1;
            dY = dY1;
            dX1 = dX - dSlabWidth + 2 * dBeamb3;
            dY1 = dY;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX = dX1;
            dY = dY1;
            dX1 = dX;
            dY1 = dY - dBeamc3 + 3 * dSlabT;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX = dX1;
            dY = dY1;
            dX1 = dX - dBeamb3;
            dY1 = dY;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);

            dX = dX1;
            dY = dY1;
            dX1 = dX;
            dY1 = dY + dBeamc3;
            myselTemp = mysel;
            myselTemp.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }).Handle);
            // pt[0] is restored, so the caller sees the array unchanged after the call.
            pt[0] = pt[0] - ApplyScale(1500);
        }

        /// <summary>
        /// Bars for the step section and the channel cross section, followed by bar detail shapes
        /// drawn above the channel with their number circles and labels.
        /// </summary>
        private void DrawSlabSectionRebar(double[] pt)
        {
            DrawArea.SetActiveLayer2("钢筋线");
            // The step section's bar runs along dD1–dD2, one tv above the underside drawn by
            // DrawSlabSectionProfile.
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dDx1, dDy1, 0 }, new double[] { dDx2, dDy2, 0 }).Handle);

            // Two solid dots of radius half a cover sit a fixed multiple of that radius below the
            // bar line. They are at x = pt.x and x = pt.x − 2/3·dStepB, found by crossing
            // verticals with the bar line.
            double dR = dCover / (double)2;
            double Dx1 = pt[0];
            double Dy1 = pt[1];
            double Dx2 = Dx1;
            double Dy2 = Dy1 - 10;
            double dX = 0;
            double dY = 0;
            Point2D ptTemp = new Point2D();
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(Dx1, Dy1), new Point2D(Dx2, Dy2)), new Line2D(new Point2D(dDx1, dDy1), new Point2D(dDx2, dDy2)), ref ptTemp);
            dX = ptTemp.x;
            dY = ptTemp.y;
            dY = dY - 1.7674999999999998 * dR;
            VDrawI5.vdCircle circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dR);
            circle1.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle1.Handle);


            Dx1 = pt[0] - 2 * dStepB / (double)3;
            Dy1 = pt[1];
            Dx2 = Dx1;
            Dy2 = Dy1 - 10;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(Dx1, Dy1), new Point2D(Dx2, Dy2)), new Line2D(new Point2D(dDx1, dDy1), new Point2D(dDx2, dDy2)), ref ptTemp);
            double dX1 = ptTemp.x;
            double dY1 = ptTemp.y;
            dY1 = dY1 - 1.7674999999999998 * dR;
            VDrawI5.vdCircle circle2 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX1, dY1, 0 }, dR);
            circle2.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle2.Handle);

            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            // Leader: the first dot's tick drops 300, and the second dot's tick drops to the same
            // level. A horizontal joins them and runs 600 beyond the first dot's x. The fixed
            // label ends 50 short of the first dot's x and sits on it.
            double dHeight = ApplyScale(100);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX, dY, 0 }, new double[] { dX, dY - ApplyScale(300), 0 }).Handle);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX1, dY1, 0 }, new double[] { dX1, dY - ApplyScale(300), 0 }).Handle);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dX1, dY - ApplyScale(300), 0 }, new double[] { dX - ApplyScale(600), dY - ApplyScale(300), 0 }).Handle);

            double[] locPt = new double[3];
            locPt[0] = dX - ApplyScale(50);
            locPt[1] = dY - ApplyScale(300);
            locPt[2] = 0;
            VDrawI5.vdText oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText("每踏步2%%1306", locPt, dHeight);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);

            // pt is shifted to the channel for the bars below and shifted back at the end.
            pt[0] = pt[0] + ApplyScale(1500);
            DrawArea.SetActiveLayer2("钢筋线");

            //绘制板顶筋
            double dX2 = pt[0] + dCover;
            // Bar 7 spans the channel one cover inside each side and one cover above the web
            // underside. The same shape is repeated 1000 higher as a detail, which circle 7 labels
            // from just above it.
            double dY2 = pt[1] - 3 * dSlabT + dCover;
            double dX3 = dX2 + dSlabWidth - 2 * dCover;
            double dY3 = dY2;
            
            Polyline2D plineTemp = DrawArea.GetRebarWithHoopPolyLine(2, 2 * dCover, dCover, 2, new Point2D(dX2, dY2), new Point2D(dX3, dY3));
            VDrawI5.vdPolyline pline = Common.AddPolyLine(this.axvdpro, plineTemp);
            mysel.Add(pline.Handle);

            plineTemp = DrawArea.GetRebarWithHoopPolyLine(2, 2 * dCover, dCover, 2, 
                new Point2D(dX2, dY2 + ApplyScale(1000)), new Point2D(dX3, dY3 + ApplyScale(1000)));
            pline = Common.AddPolyLine(this.axvdpro, plineTemp);
            mysel.Add(pline.Handle);

            //板分布筋
            double dStep = ApplyScale((dw - 2 * db3 + 200) / (double)4);
            // dStep = ApplyScale((dw − 2·db3 + 200)/4), 400 model units with the defaults. Bar 6
            // starts dStep past the near member's inner face, four covers below the top. It rises
            // to one cover below the top and runs round one cover in from the top, sides and web
            // underside. It ends dStep short of the far member, dropping back to four covers.
            // DrawSlabSectionDimension repeats this formula.
            Polyline2D plineTemp2 = new Polyline2D();
            plineTemp2.AddVertex(new Point2D(pt[0] + dBeamb3 + dStep, pt[1] - 4 * dCover));
            plineTemp2.AddVertex(new Point2D(pt[0] + dBeamb3 + dStep, pt[1] - dCover));
            plineTemp2.AddVertex(new Point2D(pt[0] + dCover, pt[1] - dCover));
            plineTemp2.AddVertex(new Point2D(pt[0] + dCover, pt[1] - 3 * dSlabT + dCover));
            plineTemp2.AddVertex(new Point2D(pt[0] + dSlabWidth - dCover, pt[1] - 3 * dSlabT + dCover));
            plineTemp2.AddVertex(new Point2D(pt[0] + dSlabWidth - dCover, pt[1] - dCover));
            plineTemp2.AddVertex(new Point2D(pt[0] + dSlabWidth - dBeamb3 - dStep, pt[1] - dCover));
            plineTemp2.AddVertex(new Point2D(pt[0] + dSlabWidth - dBeamb3 - dStep, pt[1] - 4 * dCover));
            pline = Common.AddPolyLine(this.axvdpro, plineTemp2);
            mysel.Add(pline.Handle);

            // A copy moved 1500 up is the bar-6 detail, which circle 6 labels at 1550 above pt.
            Polyline2D plineTemp3 = plineTemp2.Clone();
            plineTemp3.Move(new Vector2D(0, ApplyScale(1500)));
            pline = Common.AddPolyLine(this.axvdpro, plineTemp3);
            mysel.Add(pline.Handle);

            // Four dots sit 2.125 covers below the top: a quarter and three quarters of dStep from
            // each member's inner face, mirrored about the middle.
            dX = pt[0] + dBeamb3 + dStep / (double)4;
            dY = pt[1] - 2.125 * dCover;
            circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dR);
            circle1.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle1.Handle);

            dX = pt[0] + dBeamb3 + 3 * dStep / (double)4;
            dY = pt[1] - 2.125 * dCover;
            circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dR);
            circle1.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle1.Handle);

            dX = pt[0] + dSlabWidth - dBeamb3 - dStep / (double)4;
            dY = pt[1] - 2.125 * dCover;
            circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dR);
            circle1.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle1.Handle);

            dX = pt[0] + dSlabWidth - dBeamb3 - 3 * dStep / (double)4;
            dY = pt[1] - 2.125 * dCover;
            circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dR);
            circle1.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle1.Handle);

            // dMid is the clear width between the two dStep zones, and two more dots sit above the
            // web underside at its thirds. The defaults give 1800 − 400 − 800 = 600 model units,
            // so the dots are at 200 and 400 into it.
            double dMid = dSlabWidth - 2 * dBeamb3 - 2 * dStep;
            dX = pt[0] + dBeamb3 + dStep + dMid / (double)3;
            dY = pt[1] - 3 * dSlabT + 2.125 * dCover;
            circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dR);
            circle1.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle1.Handle);

            dX = pt[0] + dBeamb3 + dStep + 2 * dMid / (double)3;
            dY = pt[1] - 3 * dSlabT + 2.125 * dCover;
            circle1 = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { dX, dY, 0 }, dR);
            circle1.FillMode = VDrawI5.VdConstFill.vdFillModeSolid;
            mysel.Add(circle1.Handle);

            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            //绘制标注圈
            Point2D ptNum = new Point2D(pt[0] + (double)0.5 * dSlabWidth, pt[1] + ApplyScale(1050));
            // Number circles for the two detail shapes drawn above the section.
            this.CommonDrawNum(ptNum, 7);
            this.CommonDrawNum(new Point2D(ptNum.x, ptNum.y + ApplyScale(500)), 6);

            //绘制标注文字
            ptNum = new Point2D(pt[0] + (double)0.55 * dSlabWidth, pt[1] - 3 * dSlabT + dCover);
            this.CommonDraw(ptNum, 7, RegularRebarString(strRebar7), 2);
            ptNum = new Point2D(pt[0] + dSlabWidth - 5 * dCover, pt[1] - dCover);
            this.CommonDraw(ptNum, 6, RegularRebarString(strRebar6), 1);
            pt[0] = pt[0] - ApplyScale(1500);
        }

        private void DrawSlabSectionDimension(double[] pt)
        {

            // On entry dDy1 and dDy2 are lowered by one more tv, which puts dD1–dD2 on the
            // underside drawn in the step section, the base of the thickness dimension.
            DrawArea.SetActiveLayer2("一般尺寸标注");

            //板厚标注
            dDy1 = dDy1 - dSlabT * dBeamYThick / dBeamc3;
            dDy2 = dDy2 - dSlabT * dBeamYThick / dBeamc3;
            // dAngle is the underside direction turned 90°. The dimension starts 10% of the way
            // from dD1 toward dD2, is moved 500 along the underside, and spans 2·dSlabT along the
            // perpendicular, with dt as its text.
            double dAngle = GeometryEngine2D.Degree(new Point2D(dDx1, dDy1), new Point2D(dDx2, dDy2)) * Math.PI / 180 + 0.5 * Math.PI;
            double dx = (double)0.9 * dDx1 + (double)0.1 * dDx2;
            double dy = (double)0.9 * dDy1 + (double)0.1 * dDy2;
            double dTemp1 = dx + ApplyScale(500) * Math.Cos(dAngle - 0.5 * Math.PI);
            double dTemp2 = dy + ApplyScale(500) * Math.Sin(dAngle - 0.5 * Math.PI);
            double dTemp3 = dTemp1 + 2 * dSlabT * Math.Cos(dAngle);
            double dTemp4 = dTemp2 + 2 * dSlabT * Math.Sin(dAngle);

            VDrawI5.vdDimension Dim;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dTemp3, dTemp4, 0 },
            new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp1 + ApplyScale(400), dTemp2, 0 });
            Dim.dimText = BELSAZO.CAD.Command.CmdStairBeam.dt.ToString();
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            // From here pt[0] stays shifted to the channel; DrawSection does not read pt
            // afterwards.
            pt[0] = pt[0] + ApplyScale(1500);

            //break1
            dTemp1 = pt[0];
            // Bottom chain 400 below the members: member width, clear width dw − 2·db3 and member
            // width, with texts from the typed values rounded by MathTool.RoundValue. The defaults
            // give 200, 1400 and 200, and the overall 1800 follows 300 lower.
            dTemp2 = pt[1] - dBeamc3 - ApplyScale(400);
            dTemp3 = dTemp1 + dBeamb3;
            dTemp4 = dTemp2;

            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 },
                new double[] { dTemp3, dTemp4 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", BELSAZO.Common.MathTool.RoundValue(BELSAZO.CAD.Command.CmdStairBeam.db3, 0));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //break2
            dTemp1 = dTemp3;
            dTemp3 = pt[0] + dSlabWidth - dBeamb3;

            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 },
                new double[] { dTemp3, dTemp4 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", BELSAZO.Common.MathTool.RoundValue(BELSAZO.CAD.Command.CmdStairBeam.dw - 2 * BELSAZO.CAD.Command.CmdStairBeam.db3, 0));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //break3
            dTemp1 = dTemp3;
            dTemp3 = pt[0] + dSlabWidth;

            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 },
                new double[] { dTemp3, dTemp4 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", BELSAZO.Common.MathTool.RoundValue(BELSAZO.CAD.Command.CmdStairBeam.db3, 0));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //break4
            dTemp1 = pt[0];
            dTemp2 = pt[1] - dBeamc3 - ApplyScale(700);
            dTemp3 = dTemp1 + dSlabWidth;
            dTemp4 = dTemp2;

            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 },
            new double[] { dTemp3, dTemp4 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", BELSAZO.Common.MathTool.RoundValue(BELSAZO.CAD.Command.CmdStairBeam.dw, 0));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            // dLenT repeats the dStep formula of DrawSlabSectionRebar, giving 400 by default. It
            // dimensions, above the top, the distance from each member's inner face to where bar 6
            // ends, so the two formulas must stay in step.
            double dLenT = BELSAZO.Common.MathTool.RoundValue((BELSAZO.CAD.Command.CmdStairBeam.dw - 2 * BELSAZO.CAD.Command.CmdStairBeam.db3 + 200) / 4, 0);
            dTemp1 = pt[0] + dBeamb3;
            dTemp2 = pt[1] + ApplyScale(100);
            dTemp3 = dTemp1 + ApplyScale(dLenT);
            dTemp4 = dTemp2;

            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 },
                new double[] { dTemp3, dTemp4 + ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", BELSAZO.Common.MathTool.RoundValue(dLenT, 0));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //break6
            dTemp1 = pt[0] + dSlabWidth - dBeamb3 - ApplyScale(dLenT);
            dTemp3 = pt[0] + dSlabWidth - dBeamb3;

            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 },
                new double[] { dTemp3, dTemp4 + ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", BELSAZO.Common.MathTool.RoundValue(dLenT, 0));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

        }

        /// <summary>
        /// Draws the 1-1 cut mark across the sloped member in the elevation, 20% of
        /// lineSlabBottom's length from its start. It must run after the profile step that may have
        /// trimmed that line.
        /// </summary>
        private void DrawSectoinSymbol()
        {
            this.DrawArea.SetActiveLayer2("剖断线");

            double dTextH = ApplyScale(150);
            double dX = ((double[])lineSlabBottom.StartPoint)[0];
            double dY = ((double[])lineSlabBottom.StartPoint)[1];
            double dX1 = ((double[])lineSlabBottom.EndPoint)[0];
            double dY1 = ((double[])lineSlabBottom.EndPoint)[1];
            double locA = (double)0.8 * dX + (double)0.2 * dX1;
            double locA1 = (double)0.8 * dY + (double)0.2 * dY1;
            // dAngle is the underside direction turned 90°. The first stroke runs along it from
            // 200 to 450 out from the underside. The second runs from dBeamc3 − 800 to dBeamc3 −
            // 1050, which for depths under 800 falls on the opposite side. Each stroke gets a "1"
            // rotated by dAngle + 90°.
            double dAngle = GeometryEngine2D.Degree(new Point2D(dX, dY), new Point2D(dX1, dY1)) * Math.PI / 180 + 0.5 * Math.PI;
            double locB = locA + ApplyScale(200) * Math.Cos(dAngle);
            double locB1 = locA1 + ApplyScale(200) * Math.Sin(dAngle);
            double locC = locA + ApplyScale(450) * Math.Cos(dAngle);
            double locC1 = locA1 + ApplyScale(450) * Math.Sin(dAngle);

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { locB, locB1, 0 }, new double[] { locC, locC1, 0 }).Handle);

            double[] pt = { locC + ApplyScale(100) * Math.Cos(dAngle - 0.5 * Math.PI), locC1 + ApplyScale(100) * Math.Sin(dAngle - 0.5 * Math.PI), 0 };
            VDrawI5.vdText oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText("1", pt, dTextH);
            oText.Rotate(pt, dAngle + 0.5 * Math.PI);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);


            // The second label uses top justification instead of bottom, with the same 100 shift
            // along the member.
            locB = locA + (dBeamc3 + ApplyScale(-800)) * Math.Cos(dAngle);
            locB1 = locA1 + (dBeamc3 + ApplyScale(-800)) * Math.Sin(dAngle);
            locC = locA + (dBeamc3 + ApplyScale(-1050)) * Math.Cos(dAngle);
            locC1 = locA1 + (dBeamc3 + ApplyScale(-1050)) * Math.Sin(dAngle);

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { locB, locB1, 0 }, new double[] { locC, locC1, 0 }).Handle);
            pt[0] = locC + ApplyScale(100) * Math.Cos(dAngle - 0.5 * Math.PI);
            pt[1] = locC1 + ApplyScale(100) * Math.Sin(dAngle - 0.5 * Math.PI);

            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText("1", pt, dTextH);
            oText.Rotate(pt, dAngle + 0.5 * Math.PI);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignTop;
            oText.Invalidate();
            mysel.Add(oText.Handle);
        }

        private void DrawStairProfile()
        {
            DrawArea.SetActiveLayer2("楼梯");

            // The main profile comes first because it creates lineSlabBottom and dBeamYThick. The
            // end profiles may trim that line, and DrawSlabLine reads the trimmed ends.
            DrawMainStairProfile();
            DrawLeftBeamProfile();
            DrawRightBeamProfile();
            DrawSlabLine();
        }

        /// <summary>
        /// Draws the dashed line inside the sloped member and, for landing layouts, continues it
        /// into the landings.
        /// </summary>
        private void DrawSlabLine()
        {
            Polyline2D plineTemp = new Polyline2D();

            double dXs = ((double[])lineSlabBottom.StartPoint)[0];
            double dYs = ((double[])lineSlabBottom.StartPoint)[1];
            double dXe = ((double[])lineSlabBottom.EndPoint)[0];
            double dYe = ((double[])lineSlabBottom.EndPoint)[1];

            double dStlope1X, dStlope1Y, dEndlope1X, dEndlope1Y;
            Point2D p1 = new Point2D();
            double dSlope2X, dSlope2Y, dElope2X, dElope2Y;
            double dSlope3X, dSlope3Y;
            // Each layout starts from the underside raised by dBeamYThick·(dBeamc3 −
            // dSlabT)/dBeamc3. That line is parallel to the underside at perpendicular distance
            // dBeamc3 − dSlabT, so it lies dSlabT below the step-corner line; with 300 and 40 it
            // is 260 above the underside. Layout 0 draws up from the underside start, along the
            // raised line, and back down at the end.
            if (nStairType == 0)
            {
                dStlope1X = dXs;
                dStlope1Y = dYs + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;
                dEndlope1X = dXe;
                dEndlope1Y = dYe + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;

                plineTemp.AddVertex(new Point2D(dXs, dYs));
                plineTemp.AddVertex(new Point2D(dStlope1X, dStlope1Y));
                plineTemp.AddVertex(new Point2D(dEndlope1X, dEndlope1Y));
                plineTemp.AddVertex(new Point2D(dXe, dYe));
            }
            else if (nStairType == 1)
            {
                // Layout 1 runs from the underside end up to the raised line and along it to p1.
                // p1 is where the raised line meets the level dSlabT below the lower floor, y =
                // −dSlabT. From there the line follows that level to x = dStairL2 and drops to the
                // landing bottom at −dBeamc3.
                dStlope1X = dXs;
                dStlope1Y = dYs + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;
                dEndlope1X = dXe;
                dEndlope1Y = dYe + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;

                dSlope2X = dStairL2;
                dSlope2Y = -dBeamc3;
                dElope2X = 0;
                dElope2Y = -dSlabT;
                dSlope3X = dStairL2;
                dSlope3Y = dElope2Y;
                GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStlope1X, dStlope1Y), new Point2D(dEndlope1X, dEndlope1Y)),
                    new Line2D(new Point2D(dElope2X, dElope2Y), new Point2D(dSlope3X, dSlope3Y)), ref p1);

                plineTemp.AddVertex(new Point2D(dXe, dYe));
                plineTemp.AddVertex(new Point2D(dEndlope1X, dEndlope1Y));
                plineTemp.AddVertex(new Point2D(p1.x, p1.y));
                plineTemp.AddVertex(new Point2D(dSlope3X, dSlope3Y));
                plineTemp.AddVertex(new Point2D(dSlope2X, dSlope2Y));
            }
            else if (nStairType == 2)
            {
                // Layout 2 mirrors this at the upper landing.
                dStlope1X = dXs;
                dStlope1Y = dYs + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;
                dEndlope1X = dXe;
                dEndlope1Y = dYe + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;

                // The upper landing's far end is at x = dStepB·(nn − 1) + dStairL3, with its level
                // dSlabT below the floor at dStepH·nn and its bottom dBeamc3 below. The polyline
                // runs from there along that level to p1, down the raised line and down to the
                // underside start.
                dSlope2X = dStepB * (nn - 1) + dStairL3;
                dSlope2Y = dStepH * nn - dBeamc3;
                dElope2X = dStepB * (nn - 1) + dStairL3;
                dElope2Y = dStepH * nn - dSlabT;
                dSlope3X = dStepB * (nn - 1);
                dSlope3Y = dElope2Y;
                GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStlope1X, dStlope1Y), new Point2D(dEndlope1X, dEndlope1Y)),
                    new Line2D(new Point2D(dElope2X, dElope2Y), new Point2D(dSlope3X, dSlope3Y)), ref p1);


                plineTemp.AddVertex(new Point2D(dSlope2X, dSlope2Y));
                plineTemp.AddVertex(new Point2D(dElope2X, dElope2Y));
                plineTemp.AddVertex(new Point2D(p1.x, p1.y));
                plineTemp.AddVertex(new Point2D(dStlope1X, dStlope1Y));
                plineTemp.AddVertex(new Point2D(dXs, dYs));
            }
            else if (nStairType == 3)
            {
                // Layout 3 joins both: the upper landing part, then the raised line from the upper
                // p1 to the lower p1, then the lower landing level and drop.
                dStlope1X = dXs;
                dStlope1Y = dYs + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;
                dEndlope1X = dXe;
                dEndlope1Y = dYe + dBeamYThick * (dBeamc3 - dSlabT) / dBeamc3;

                dSlope2X = dStepB * (nn - 1) + dStairL3;
                dSlope2Y = dStepH * nn - dBeamc3;
                dElope2X = dStepB * (nn - 1) + dStairL3;
                dElope2Y = dStepH * nn - dSlabT;
                dSlope3X = dStepB * (nn - 1);
                dSlope3Y = dElope2Y;
                GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStlope1X, dStlope1Y), new Point2D(dEndlope1X, dEndlope1Y)),
                    new Line2D(new Point2D(dElope2X, dElope2Y), new Point2D(dSlope3X, dSlope3Y)), ref p1);

                plineTemp.AddVertex(new Point2D(dSlope2X, dSlope2Y));
                plineTemp.AddVertex(new Point2D(dElope2X, dElope2Y));
                plineTemp.AddVertex(new Point2D(p1.x, p1.y));

                // The second crossing reuses the raised-line ends computed above and overwrites p1
                // for the lower landing.
                dSlope2X = dStairL2;
                dSlope2Y = -dBeamc3;
                dElope2X = 0;
                dElope2Y = -dSlabT;
                dSlope3X = dStairL2;
                dSlope3Y = dElope2Y;
                GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStlope1X, dStlope1Y), new Point2D(dEndlope1X, dEndlope1Y)),
                    new Line2D(new Point2D(dElope2X, dElope2Y), new Point2D(dSlope3X, dSlope3Y)), ref p1);

                plineTemp.AddVertex(new Point2D(p1.x, p1.y));
                plineTemp.AddVertex(new Point2D(dSlope3X, dSlope3Y));
                plineTemp.AddVertex(new Point2D(dSlope2X, dSlope2Y));
            }

            // Values outside 0 to 3 add no vertices before this. The finished line is drawn
            // dashed.
            VDrawI5.vdPolyline pline = Common.AddPolyLine(this.axvdpro, plineTemp);
            pline.PenStyle = VDrawI5.VdConstPen.vdPenDashed;
            pline.Invalidate();
            mysel.Add(pline.Handle);
        }

        private void DrawMainStairProfile()
        {
            double dStartX = 0;
            double dStartY = 0;
            double dEndX = 0;
            double dEndY = 0;
            // Draws nn − 1 riser and tread pairs from the origin. Riser i rises at the previous x
            // to dStepH·i, then tread i runs to dStepB·i. The top riser, step nn, comes from the
            // upper end profile.
            for (int i = 1; i < nn; i++)
            {
                dEndX = dStepB * i;
                dEndY = dStepH * i;

                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStartX, dStartY, 0 },
                    new double[] { dStartX, dEndY, 0 }).Handle);

                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStartX, dEndY, 0 }, new double[] { dEndX, dEndY, 0 }).Handle);

                dStartX = dEndX;
                dStartY = dEndY;
            }

            double dBottomStartX = 0;
            double dBottomStartY = 0;
            double dBottomEndX = 0;
            double dBottomEndY = 0;

            dStartX = 0;
            dStartY = 0;
            dEndX = dStepB * (nn - 1);
            dEndY = dStepH * (nn - 1);
            // dBeamYThick = dBeamc3 / |cos θ|, where θ is the pitch from the origin to the top of
            // riser nn − 1; it turns the perpendicular depth into a vertical one. With treads
            // twice the risers, cos θ = 2/√5 ≈ 0.894 and dBeamYThick ≈ 1.118·dBeamc3.
            dBeamYThick = dBeamc3 / Math.Abs((dEndX / Math.Sqrt(dEndY * dEndY + dEndX * dEndX)));

            dBottomStartX = dStartX;
            // The underside runs parallel to the step-corner line, dBeamYThick below it, over the
            // same x range. It is kept in lineSlabBottom so the landing profiles can trim it.
            dBottomStartY = dStartY - dBeamYThick;
            dBottomEndX = dEndX;
            dBottomEndY = dEndY - dBeamYThick;

            lineSlabBottom = this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dBottomStartX, dBottomStartY, 0 },
                    new double[] { dBottomEndX, dBottomEndY, 0 });
            mysel.Add(lineSlabBottom.Handle);
        }

        private void DrawLeftBeamProfile()
        {
            // Values below 2, negative ones included, end the flight directly at the upper member;
            // the rest add the upper landing dStairL3.
            if (nStairType < 2)
                DrawLeftBeamProfile_AB();
            else
                DrawLeftBeamProfile_CD();
        }

        private void DrawRightBeamProfile()
        {
            // Only 0 and 2 end directly at the lower member; every other value draws the lower
            // landing dStairL2.
            if (nStairType == 0 || nStairType == 2)
                DrawRightBeamProfile_AC();
            else
                DrawRightBeamProfile_BD();
        }

        //绘制倾斜短线
        private void DrawPDX(double dUx, double dUy, double dDx, double dDy)
        {
            // Draws a break line from point U (dUx, dUy) to point D (dDx, dDy) in five segments.
            // dAngle holds the distance d between the points, not an angle, and Degree holds the U
            // to D direction in radians. The line starts d behind U and runs to d/6 past U. It
            // zigzags out 0.75·d to one side at d/3 from U, then 0.75·d to the other side at d/3
            // before D, returns to the axis d/6 before D and ends d past D. For U = (0,0), D =
            // (6,0): (−6,0), (1,0), (2,4.5), (4,−4.5), (5,0), (12,0).
            double dAngle = Math.Sqrt((dUx - dDx) * (dUx - dDx) + (dUy - dDy) * (dUy - dDy));
            double Degree = GeometryEngine2D.Degree(new Point2D(dUx, dUy), new Point2D(dDx, dDy)) * Math.PI / 180;
            double upx = dUx + dAngle * Math.Cos(Degree + Math.PI);
            double upy = dUy + dAngle * Math.Sin(Degree + Math.PI);

            double lowx = dUx - dAngle / 6 * Math.Cos(Degree + Math.PI);
            double lowy = dUy - dAngle / 6 * Math.Sin(Degree + Math.PI);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { upx, upy, 0 }, new double[] { lowx, lowy, 0 }).Handle);

            double midx = dUx - dAngle / 3 * Math.Cos(Degree + Math.PI);
            double midy = dUy - dAngle / 3 * Math.Sin(Degree + Math.PI);
            double tempx = midx + 0.75 * dAngle * Math.Cos(Degree + 0.5 * Math.PI);
            double tempy = midy + 0.75 * dAngle * Math.Sin(Degree + 0.5 * Math.PI);

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { lowx, lowy, 0 }, new double[] { tempx, tempy, 0 }).Handle);
            lowx = dDx - dAngle / 3 * Math.Cos(Degree);
            lowy = dDy - dAngle / 3 * Math.Sin(Degree);
            upx = lowx - 0.75 * dAngle * Math.Cos(Degree + 0.5 * Math.PI);
            upy = lowy - 0.75 * dAngle * Math.Sin(Degree + 0.5 * Math.PI);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { tempx, tempy, 0 }, new double[] { upx, upy, 0 }).Handle);
            lowx = dDx - dAngle / 6 * Math.Cos(Degree);
            lowy = dDy - dAngle / 6 * Math.Sin(Degree);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { upx, upy, 0 }, new double[] { lowx, lowy, 0 }).Handle);
            upx = dDx + dAngle * Math.Cos(Degree);
            upy = dDy + dAngle * Math.Sin(Degree);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { upx, upy, 0 }, new double[] { lowx, lowy, 0 }).Handle);
        }

        /// <summary>
        /// Upper end without a landing. Draws the top riser and the floor line at dStepH·nn,
        /// running past the member width dUpb1 by the stub length. The member outline goes from the
        /// underside down, across dUpb1, up to the slab underside at dStepH·nn − dSlabT and out by
        /// the stub, and a break line closes the stub end.
        /// </summary>
        private void DrawLeftBeamProfile_AB()
        {
            //起点
            double dTemp1 = dStepB * (nn - 1);
            double dTemp2 = dStepH * (nn - 1);
            double dTemp3 = dTemp1;
            double dTemp4 = dStepH * nn;

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 }).Handle);

            //起点横线
            double dX = dTemp3 + dUpb1 + dConstSlabLength;
            double dY = dTemp4;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp3, dTemp4, 0 }, new double[] { dX, dY, 0 }).Handle);

            //起点斜线1
            double dStep1X = dTemp1;
            double dStep1Y = dTemp2 - dBeamYThick;
            double dEnd1X = dStep1X;
            // dEnd1Y = dStepH·(nn − 1) − dBeamYThick − (dUpc1 − dBeamYThick − dStepH) simplifies
            // to dStepH·nn − dUpc1, the member bottom measured down from the floor.
            double dEnd1Y = dStep1Y - (dUpc1 - dBeamYThick - dStepH);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep1X, dStep1Y, 0 }, new double[] { dEnd1X, dEnd1Y, 0 }).Handle);

            //起点横线2
            double dStep2X = dEnd1X + dUpb1;
            double dStep2Y = dEnd1Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dEnd1X, dEnd1Y, 0 }, new double[] { dStep2X, dStep2Y, 0 }).Handle);

            //起点斜线2
            double dEnd2X = dStep2X;
            double dEnd2Y = dStep2Y + (dUpc1 - dSlabT);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep2X, dStep2Y, 0 }, new double[] { dEnd2X, dEnd2Y, 0 }).Handle);

            double dStep3X = dEnd2X + dConstSlabLength;
            double dStep3Y = dEnd2Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dEnd2X, dEnd2Y, 0 }, new double[] { dStep3X, dStep3Y, 0 }).Handle);
            DrawPDX(dX, dY, dStep3X, dStep3Y);
        }

        /// <summary>
        /// Upper end with landing dStairL3. The floor line covers the landing, member and stub. The
        /// landing underside lies dBeamc3 below the floor, from where it meets lineSlabBottom to
        /// the landing end. The member then drops to dStepH·nn − dUpc1, spans dUpb1 and rises to
        /// dStepH·nn − dSlabT, and a stub and break line follow.
        /// </summary>
        private void DrawLeftBeamProfile_CD()
        {
            //起点
            double dTemp1 = dStepB * (nn - 1);
            double dTemp2 = dStepH * (nn - 1);
            double dTemp3 = dTemp1;
            double dTemp4 = dStepH * nn;

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 }).Handle);

            //起点横线
            double dX = dTemp3 + dUpb1 + dStairL3 + dConstSlabLength;
            double dY = dTemp4;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp3, dTemp4, 0 }, new double[] { dX, dY, 0 }).Handle);

            //起点斜线1
            double dStep1X = dTemp1;
            // The landing underside level and the underside line are crossed to find where the
            // sloped member meets the landing.
            double dStep1Y = dStepH * nn - dBeamc3;
            double dEnd1X = dStep1X + dStairL3;
            double dEnd1Y = dStep1Y;
            Point2D ptTemp = new Point2D();
            double dStartX = ((double[])lineSlabBottom.StartPoint)[0];
            double dStartY = ((double[])lineSlabBottom.StartPoint)[1];
            double dEndX = ((double[])lineSlabBottom.EndPoint)[0];
            double dEndY = ((double[])lineSlabBottom.EndPoint)[1];
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)),
                new Line2D(new Point2D(dStartX, dStartY), new Point2D(dEndX, dEndY)), ref ptTemp);
            // Replacing EndPoint keeps the original z and trims the shared line in place.
            // DrawSlabLine, the bar methods and DrawSectoinSymbol all read this trimmed end.
            lineSlabBottom.EndPoint = new double[] { ptTemp.x, ptTemp.y, ((double[])lineSlabBottom.EndPoint)[2] };
            lineSlabBottom.Invalidate();
            dStep1X = ptTemp.x;
            dStep1Y = ptTemp.y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep1X, dStep1Y, 0 }, new double[] { dEnd1X, dEnd1Y, 0 }).Handle);

            //起点斜线2
            double dStep2X = dEnd1X;
            // dEnd1Y − (dUpc1 − dBeamc3) puts the member bottom at dStepH·nn − dUpc1, the same
            // level as in the layout without a landing.
            double dStep2Y = dEnd1Y - (dUpc1 - dBeamc3);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dEnd1X, dEnd1Y, 0 }, new double[] { dStep2X, dStep2Y, 0 }).Handle);

            //起点横线2
            double dEnd2X = dStep2X + dUpb1;
            double dEnd2Y = dStep2Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep2X, dStep2Y, 0 }, new double[] { dEnd2X, dEnd2Y, 0 }).Handle);

            //起点斜线2
            double dStep3X = dEnd2X;
            double dStep3Y = dStepH * nn - dSlabT;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dEnd2X, dEnd2Y, 0 }, new double[] { dStep3X, dStep3Y, 0 }).Handle);

            double dEnd3X = dStep3X + dConstSlabLength;
            double dEnd3Y = dStep3Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep3X, dStep3Y, 0 }, new double[] { dEnd3X, dEnd3Y, 0 }).Handle);
            DrawPDX(dX, dY, dEnd3X, dEnd3Y);
        }

        /// <summary>
        /// Lower end without a landing. The floor line at y = 0 runs from the origin across dDownb2
        /// plus the stub. The member outline goes from the underside at x = 0 down to −dDownc2,
        /// across dDownb2, up to −dSlabT and out past the member by the stub, closed by a break
        /// line.
        /// </summary>
        private void DrawRightBeamProfile_AC()
        {
            double dTemp1 = 0;
            double dTemp2 = 0;
            double dTemp3 = dTemp1 + dDownb2 - dConstSlabLength;
            double dTemp4 = dTemp2;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 }).Handle);

            double dStep1X = dTemp1;
            double dStep1Y = dTemp2 - dBeamYThick;
            double dEnd1X = dStep1X;
            double dEnd1Y = dTemp2 - dDownc2;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep1X, dStep1Y, 0 }, new double[] { dEnd1X, dEnd1Y, 0 }).Handle);

            double dStep2X = dEnd1X + dDownb2;
            double dStep2Y = dEnd1Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dEnd1X, dEnd1Y, 0 }, new double[] { dStep2X, dStep2Y, 0 }).Handle);

            double dStep3X = dStep2X;
            double dStep3Y = dTemp2 - dSlabT;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep2X, dStep2Y, 0 }, new double[] { dStep3X, dStep3Y, 0 }).Handle);

            double dEndX = dStep3X - dConstSlabLength;
            double dEndY = dStep3Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep3X, dStep3Y, 0 }, new double[] { dEndX, dEndY, 0 }).Handle);
            DrawPDX(dTemp3, dTemp4, dEndX, dEndY);

        }

        /// <summary>
        /// Lower end with landing dStairL2. The landing underside at y = −dBeamc3 runs from where
        /// it meets lineSlabBottom to x = dStairL2. The member then drops to −dDownc2, spans
        /// dDownb2 and rises to −dSlabT, continuing by the stub to the break line. The floor line
        /// covers landing, member and stub.
        /// </summary>
        private void DrawRightBeamProfile_BD()
        {
            double dTemp1 = 0;
            double dTemp2 = 0;
            double dTemp3 = dTemp1 + dStairL2 + dDownb2 - dConstSlabLength;
            double dTemp4 = dTemp2;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dTemp1, dTemp2, 0 }, new double[] { dTemp3, dTemp4, 0 }).Handle);

            double dStep1X = dTemp1;
            double dStep1Y = dTemp2 - dBeamc3;
            double dEnd1X = dTemp1 + dStairL2;
            double dEnd1Y = dStep1Y;
            Point2D ptTemp = new Point2D();
            double dStartX = ((double[])lineSlabBottom.StartPoint)[0];
            double dStartY = ((double[])lineSlabBottom.StartPoint)[1];
            double dEndX = ((double[])lineSlabBottom.EndPoint)[0];
            double dEndY = ((double[])lineSlabBottom.EndPoint)[1];
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)),
                new Line2D(new Point2D(dStartX, dStartY), new Point2D(dEndX, dEndY)), ref ptTemp);
            // Replacing StartPoint trims the shared underside line to the landing, keeping its z;
            // later readers see the trimmed start.
            lineSlabBottom.StartPoint = new double[] { ptTemp.x, ptTemp.y, ((double[])lineSlabBottom.StartPoint)[2] };
            lineSlabBottom.Invalidate();
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { ptTemp.x, ptTemp.y, 0 }, new double[] { dEnd1X, dEnd1Y, 0 }).Handle);
            dStep1X = ptTemp.x;
            dStep1Y = ptTemp.y;

            double dStep2X = dEnd1X;
            double dStep2Y = dTemp2 - dDownc2;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dEnd1X, dEnd1Y, 0 }, new double[] { dStep2X, dStep2Y, 0 }).Handle);

            double dEnd2X = dStep2X + dDownb2;
            double dEnd2Y = dStep2Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep2X, dStep2Y, 0 }, new double[] { dEnd2X, dEnd2Y, 0 }).Handle);

            double dStep3X = dEnd2X;
            double dStep3Y = dTemp2 - dSlabT;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dEnd2X, dEnd2Y, 0 }, new double[] { dStep3X, dStep3Y, 0 }).Handle);

            double dEnd3X = dStep3X - dConstSlabLength;
            double dEnd3Y = dStep3Y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { dStep3X, dStep3Y, 0 }, new double[] { dEnd3X, dEnd3Y, 0 }).Handle);
            DrawPDX(dTemp3, dTemp4, dEnd3X, dEnd3Y);
        }

        /// <summary>
        /// 绘制楼梯钢筋
        /// </summary>
        private void DrawStairRebar()
        {
            // Only layouts 0 to 3 draw bars; each routine reads lineSlabBottom after the profiles
            // have trimmed it.
            DrawArea.SetActiveLayer2("钢筋线");

            //A型梯板配筋
            if (nStairType == 0)
            {
                DrawStairRebar_A();
            }
            //B型梯板配筋
            else if (nStairType == 1)
            {
                DrawStairRebar_B();
            }
            //C型梯板配筋
            else if (nStairType == 2)
            {
                DrawStairRebar_C();
            }
            //D型梯板配筋
            else if (nStairType == 3)
            {
                DrawStairRebar_D();
            }
        }

        /// <summary>
        /// Layout 0 bars. Bar 1 runs along the underside, and bar 2 along the top with legs down
        /// into both end members. A perpendicular mark for bar 3 sits at 70% of the underside, and
        /// labels follow via DrawRebarComment_A. Each bar line is an offset of the underside or
        /// step-corner line, cut where it crosses verticals a cover or two inside the members.
        /// </summary>
        private void DrawStairRebar_A()
        {
            double dStartX = ((double[])lineSlabBottom.StartPoint)[0];
            double dStartY = ((double[])lineSlabBottom.StartPoint)[1];
            double dEndX = ((double[])lineSlabBottom.EndPoint)[0];
            double dEndY = ((double[])lineSlabBottom.EndPoint)[1];
            
            Point2D p1 = new Point2D(dStartX, dStartY);
            Point2D p2 = new Point2D(dEndX, dEndY);
            // The underside is offset by −dCover here, and the step-corner line by +dCover below.
            // The opposite signs place the two bar lines one cover from their faces. p3 and p4
            // keep the uncut bottom line for the bar-3 mark.
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            Point2D p3 = new Point2D(p1);
            Point2D p4 = new Point2D(p2);

            // Bar 1 ends one cover inside the upper member's far face, at the top riser's x +
            // dUpb1 + dCover. At the lower end it stops two covers inside the lower member's far
            // face, at x = dDownb2 − 2·dCover.
            double dStep1X = dStepB * (nn - 1) + dUpb1 + dCover;
            double dStep1Y = dStepH * (nn - 1);
            double dEnd1X = dStep1X;
            double dEnd1Y = dStepH * nn;
            Point2D ptTemp = new Point2D();
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            dStep1X = dDownb2 - 2 * dCover;
            dStep1Y = -dBeamYThick;
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1.x = ptTemp.x;
            p1.y = ptTemp.y;

            // The draw area helper builds bar 1 between the two cut ends; p5, its midpoint,
            // anchors the bar-1 label.
            Polyline2D PlLineTemp = DrawArea.GetRebarWithHoopPolyLine(2, 2 * dCover, dCover, 1, p1, p2);
            VDrawI5.vdPolyline PeTemp = Common.AddPolyLine(axvdpro, PlLineTemp);
            mysel.Add(PeTemp.Handle);

            Point2D p5 = new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)); //板底筋注写起点
            Polyline2D plline = new Polyline2D();
            Polyline2D plline2 = null;

            dStep1X = dStepB * (nn - 1) + dUpb1 + dCover;
            dStep1Y = dStepH * (nn - 1);
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn;
            // Bar 2 follows the step-corner line (underside raised by dBeamYThick) offset by
            // dCover. pUp1 and pUp2 keep it uncut for the bar-3 mark. It is cut at the same upper
            // x as bar 1 and one cover inside the lower member's far face.
            p1 = new Point2D(dStartX, dStartY + dBeamYThick);
            p2 = new Point2D(dEndX, dEndY + dBeamYThick);
            GeometryEngine2D.LineOffset(ref p1, ref p2, dCover, dCover);
            Point2D pUp1 = new Point2D(p1);
            Point2D pUp2 = new Point2D(p2);
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            dStep1X = dDownb2 - dCover;
            dStep1Y = dStepH * (nn - 1);
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1.x = ptTemp.x;
            p1.y = ptTemp.y;

            plline.AddVertex(p1);
            plline.AddVertex(p2);

            // p1_1, the bar-2 label anchor, is the bar's midpoint moved 200 along the line.
            Point2D p1_1 = GeometryEngine2D.MovePointByLine(new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)), new Line2D(p1, p2), ApplyScale(-200));

            dStep1X = p2.x;
            dStep1Y = p2.y;
            dEnd1X = p2.x;
            // Upper leg goes down to two covers above the upper member's bottom at dStepH·nn −
            // dUpc1; the lower leg below goes down to two covers above −dDownc2. Each leg is
            // followed by an end piece from GetRebarHoopPolyLine.
            dEnd1Y = dStepH * nn - dUpc1 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            dStep1X = p1.x;
            dStep1Y = p1.y;
            dEnd1X = p1.x;
            dEnd1Y = -dDownc2 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            // Negating the bulge at vertex 1 and at the third vertex from the end reverses the arc
            // direction of the segments that start there.
            plline.SetBulge(1, -plline.GetBulge(1));
            plline.SetBulge(plline.VertexCount - 3, -plline.GetBulge(plline.VertexCount - 3));

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);

            // Bar-3 mark: a line through the point 70% along the underside and perpendicular to
            // bar 2, running from the top bar line to the bottom bar line. Degree is bar 2's
            // direction plus 90°, and the unit step along it only defines the perpendicular.
            Point2D LPoint2 = new Point2D(0.3 * dStartX + 0.7 * dEndX, 0.3 * dStartY + 0.7 * dEndY);

            //求梁中心线的斜率
            double Degree = (GeometryEngine2D.Degree(pUp1, pUp2) * Math.PI / 180) + 0.5 * Math.PI;

            //求过两个核心点，垂直于梁中心线的直线起始坐标
            GeometryEngine2D.CrossLineLine(new Line2D(pUp1, pUp2), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p1 = new Point2D(ptTemp);
            GeometryEngine2D.CrossLineLine(new Line2D(p3, p4), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p2 = new Point2D(ptTemp);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // The first stroke's midpoint is kept as the start of the bar-3 leader.
            dStep1X = 0.5 * (p1.x + p2.x);
            dStep1Y = 0.5 * (p1.y + p2.y);

            //绘制梁上下3号筋文字标注
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // Two more copies 100 apart make three strokes. The further 70 shift is not drawn; its
            // midpoint is only where the bar-3 leader ends.
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-70), ApplyScale(-70));

            dEnd1X = 0.5 * (p1.x + p2.x);
            dEnd1Y = 0.5 * (p1.y + p2.y);

            DrawRebarComment_A(p5, p1_1, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
        }

        /// <summary>
        /// Layout 1 (lower landing) bars. Bar 1 runs along the sloped underside and turns at the
        /// landing to run along its bottom into the lower member. Bar 2 runs along the top with a
        /// leg into the upper member, and bar 5 along the landing top into the lower member. Bar-3
        /// and stroke marks follow, then labels via DrawRebarComment_B.
        /// </summary>
        private void DrawStairRebar_B()
        {

            Polyline2D plline = new Polyline2D();
            Polyline2D plline2 = null;

            double dStartX = ((double[])lineSlabBottom.StartPoint)[0];
            double dStartY = ((double[])lineSlabBottom.StartPoint)[1];
            double dEndX = ((double[])lineSlabBottom.EndPoint)[0];
            double dEndY = ((double[])lineSlabBottom.EndPoint)[1];

            Point2D p1 = new Point2D(dStartX, dStartY);
            Point2D p2 = new Point2D(dEndX, dEndY);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            Point2D p4 = new Point2D(p1);
            Point2D p5 = new Point2D(p2);

            double dStep1X = dStepB * (nn - 1) + dUpb1 + dCover;
            double dStep1Y = dStepH * (nn - 1);
            double dEnd1X = dStep1X;
            double dEnd1Y = dStepH * nn;
            Point2D ptTemp = new Point2D();
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            // Bar 1's lower end is where its line meets y = −dBeamc3 + dCover, one cover above the
            // landing underside. The two x values only define that horizontal.
            dStep1X = -dBeamc3;
            dStep1Y = -dBeamc3 + dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1.x = ptTemp.x;
            p1.y = ptTemp.y;

            // p2 is then moved by −dCover along the line from p1 to p2 before the bar is built.
            p2 = GeometryEngine2D.MovePointByLine(p2, new Line2D(p1, p2), -dCover);

            plline.AddVertex(p1);
            plline.AddVertex(p2);

            Point2D p3 = new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y));
            // The end piece at p1 is followed by the landing run from p1 to two covers inside the
            // lower member's far face, at x = dStairL2 + dDownb2 − 2·dCover, with its own end
            // piece.
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, p1, p2);
            plline.AddPLine(plline2);

            // Because this run starts at p1, bars 1's slope and landing parts meet at the
            // landing's bottom cover line.
            dStep1X = p1.x;
            dStep1Y = p1.y;
            dEnd1X = dStairL2 + dDownb2 - 2 * dCover;
            dEnd1Y = dStep1Y;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            VDrawI5.vdPolyline PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);
            plline = new Polyline2D();

            dStep1X = dStepB * (nn - 1) + dUpb1 + dCover;
            dStep1Y = dStepH * (nn - 1);
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn;
            // Bar 2 uses the underside raised by dBeamc3 + dSlabT, offset by dCover, and is cut at
            // the upper member as in layout 0.
            p1 = new Point2D(dStartX, dStartY + dBeamc3 + dSlabT);
            p2 = new Point2D(dEndX, dEndY + dBeamc3 + dSlabT);
            GeometryEngine2D.LineOffset(ref p1, ref p2, dCover, dCover);
            Point2D pUp1 = new Point2D(p1);
            Point2D pUp2 = new Point2D(p2);
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            // The lower end first takes the crossing with y = −dBeamc3 + 3·dCover, three covers
            // above the landing underside.
            dStep1X = 0;
            dStep1Y = -dBeamc3 + 3 * dCover;
            dEnd1X = dStairL2 + dDownb2 - dCover;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1 = new Point2D(ptTemp);

            dStep1X = dStairL2 + dDownb2 - 2 * dCover;
            dStep1Y = -dCover;
            dEnd1X = dStep1X;
            dEnd1Y = -dDownc2;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            // If the crossing with the vertical two covers inside the lower member's far face has
            // a smaller x, that one is kept instead. The bar thus stops at whichever limit it
            // reaches first coming down from the upper end.
            if (p1.x > ptTemp.x)
            {
                p1.x = ptTemp.x;
                p1.y = ptTemp.y;
            }

            plline.AddVertex(p1);
            plline.AddVertex(p2);

            Point2D p1_1 = GeometryEngine2D.MovePointByLine(new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)), new Line2D(p1, p2), ApplyScale(-200));
            // p7 lies 200 along the bar from its lower end and p8 at the foot of the upper leg;
            // with p1_1, they are the three bar-2 label anchors.
            Point2D p7 = GeometryEngine2D.MovePointByLine(p1, new Line2D(p1, p2), ApplyScale(200));

            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, p2, p1);
            plline.AddPLine(plline2);

            dStep1X = p2.x;
            dStep1Y = p2.y;
            dEnd1X = p2.x;
            dEnd1Y = dStepH * nn - dUpc1 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            Point2D p8 = new Point2D(dEnd1X, dEnd1Y);
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            // As in layout 0, the bulges at vertex 1 and the third vertex from the end are negated
            // to reverse those arcs.
            plline.SetBulge(1, -plline.GetBulge(1));
            plline.SetBulge(plline.VertexCount - 3, -plline.GetBulge(plline.VertexCount - 3));

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);
            plline = new Polyline2D();

            // Bar 5 runs along y = −dCover, one cover below the landing top, to one cover inside
            // the lower member's far face, then down to two covers above its bottom. p11, at 20%
            // of that x, anchors its label. p9 is where this level crosses bar 2's line and is the
            // base of the stroke marks.
            dStep1X = 0;
            dStep1Y = -dCover;
            dEnd1X = dStairL2 + dDownb2 - dCover;
            dEnd1Y = dStep1Y;
            Point2D p11 = new Point2D(0.2 * dEnd1X, dEnd1Y);
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            Point2D p9 = new Point2D(ptTemp);

            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p4, p5), ref ptTemp);
            dStep1X = ptTemp.x - 2.5 * dCover * (p5.x - p4.x) / (p5.y - p4.y);
            dStep1Y = ptTemp.y;

            plline.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline.AddVertex(new Point2D(dEnd1X, dEnd1Y));

            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dEnd1X, dEnd1Y), new Point2D(dStep1X, dStep1Y));
            plline.AddPLine(plline2);

            dStep1X = dEnd1X;
            dStep1Y = dEnd1Y;
            dEnd1X = dStep1X;
            dEnd1Y = -dDownc2 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);

            // The bar-3 mark is built as in layout 0, but between bar 2's uncut line and the
            // bottom bar line p4–p5.
            Point2D LPoint2 = new Point2D(0.3 * dStartX + 0.7 * dEndX, 0.3 * dStartY + 0.7 * dEndY);

            //求梁中心线的斜率
            double Degree = (GeometryEngine2D.Degree(pUp1, pUp2) * Math.PI / 180) + 0.5 * Math.PI;

            //求过两个核心点，垂直于梁中心线的直线起始坐标
            GeometryEngine2D.CrossLineLine(new Line2D(pUp1, pUp2), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p1 = new Point2D(ptTemp);
            GeometryEngine2D.CrossLineLine(new Line2D(p4, p5), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p2 = new Point2D(ptTemp);

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            dStep1X = 0.5 * (p1.x + p2.x);
            dStep1Y = 0.5 * (p1.y + p2.y);

            //绘制梁上下3号筋文字标注
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-70), ApplyScale(-70));

            dEnd1X = 0.5 * (p1.x + p2.x);
            dEnd1Y = 0.5 * (p1.y + p2.y);

            //梁腰筋
            p1 = new Point2D(p9);
            // At p9, three strokes of length dBeamc3 − 2·dCover run along Degree, 50 apart.
            p2.x = p9.x + (dBeamc3 - 2 * dCover) * Math.Cos(Degree);
            p2.y = p9.y + (dBeamc3 - 2 * dCover) * Math.Sin(Degree);

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // Three more strokes of the same length run straight down from p9, also 50 apart.
            p1 = new Point2D(p9);
            p2.x = p9.x;
            p2.y = p9.y - (dBeamc3 - 2 * dCover);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // Passes the bar-1 midpoint, the three bar-2 anchors, the bar-3 leader ends and the
            // bar-5 anchor, in the order DrawRebarComment_B expects.
            DrawRebarComment_B(p3, p8, p1_1, p7, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y), p11);
        }

        /// <summary>
        /// Layout 2 (upper landing) bars. Bar 1 runs along the underside between the two members.
        /// Bar 2 runs along the top and turns at the landing to run one cover below the floor into
        /// the upper member. Bar 4 runs one cover above the landing underside and hooks back down
        /// bar 2's line. Bar-3 and stroke marks follow, then labels.
        /// </summary>
        private void DrawStairRebar_C()
        {

            Polyline2D plline = new Polyline2D();
            Polyline2D plline2 = null;

            double dStartX = ((double[])lineSlabBottom.StartPoint)[0];
            double dStartY = ((double[])lineSlabBottom.StartPoint)[1];
            double dEndX = ((double[])lineSlabBottom.EndPoint)[0];
            double dEndY = ((double[])lineSlabBottom.EndPoint)[1];

            Point2D p1 = new Point2D(dStartX, dStartY);
            Point2D p2 = new Point2D(dEndX, dEndY);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            Point2D p4 = new Point2D(p1);
            Point2D p5 = new Point2D(p2);

            // The upper cut is one cover inside the upper member's far face, now past the landing
            // dStairL3.
            double dStep1X = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover;
            double dStep1Y = dStepH * (nn - 1);
            double dEnd1X = dStep1X;
            double dEnd1Y = dStepH * nn;
            Point2D ptTemp = new Point2D();
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            // If the crossing with y = dStepH·nn − 3·dCover has the larger x, it replaces the
            // upper end. The bar then stops at whichever limit it reaches first going up from the
            // lower end.
            dStep1X = dStepB * (nn - 1) + dStairL3 + dUpb1;
            dStep1Y = dStepH * nn - 3 * dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            if (p2.x < ptTemp.x)
            {
                p2.x = ptTemp.x;
                p2.y = ptTemp.y;
            }

            // The lower end is cut two covers inside the lower member's far face, as in layout 0.
            dStep1X = dDownb2 - 2 * dCover;
            dStep1Y = -dBeamYThick;
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1.x = ptTemp.x;
            p1.y = ptTemp.y;

            Point2D p3 = new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y));
            Polyline2D plLinetemp = DrawArea.GetRebarWithHoopPolyLine(2, 2 * dCover, dCover, 1, p1, p2);
            VDrawI5.vdPolyline PeTemp = Common.AddPolyLine(axvdpro, plLinetemp);
            mysel.Add(PeTemp.Handle);

            // Bar 2's upper end is where the offset step-corner line reaches y = dStepH·nn −
            // dCover, one cover below the floor. The lower end is one cover inside the lower
            // member's far face.
            dStep1X = dStepB * (nn - 1) + dUpb1 + dCover;
            dStep1Y = dStepH * nn - dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            p1 = new Point2D(dStartX, dStartY + dBeamYThick);
            p2 = new Point2D(dEndX, dEndY + dBeamYThick);
            GeometryEngine2D.LineOffset(ref p1, ref p2, dCover, dCover);
            Point2D pUp1 = new Point2D(p1);
            Point2D pUp2 = new Point2D(p2);
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            dStep1X = dDownb2 - dCover;
            dStep1Y = dStepH * (nn - 1);
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1.x = ptTemp.x;
            p1.y = ptTemp.y;

            plline.AddVertex(p1);
            plline.AddVertex(p2);

            Point2D p3_1 = GeometryEngine2D.MovePointByLine(new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)), new Line2D(p1, p2), ApplyScale(-200));

            // From the upper end bar 2 runs level to one cover inside the upper member's far face,
            // then down to two covers above that member's bottom.
            dStep1X = p2.x;
            dStep1Y = p2.y;
            dEnd1X = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover;
            dEnd1Y = dStep1Y;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            // ppd, 70% along the level run, anchors the second bar-2 label.
            Point2D ppd = new Point2D(0.3 * dStep1X + 0.7 * dEnd1X, 0.3 * dStep1Y + 0.7 * dEnd1Y);

            dStep1X = dEnd1X;
            dStep1Y = dEnd1Y;
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn - dUpc1 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            // Lower leg and end piece as in layout 0, then the same two bulge flips.
            dStep1X = p1.x;
            dStep1Y = p1.y;
            dEnd1X = p1.x;
            dEnd1Y = -dDownc2 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline.SetBulge(1, -plline.GetBulge(1));
            plline.SetBulge(plline.VertexCount - 3, -plline.GetBulge(plline.VertexCount - 3));

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);
            plline = new Polyline2D();
            // Bar 4 starts two covers inside the upper member's far face, one cover above the
            // landing underside, and runs level to bar 2's line. ppd2 is where this level meets
            // the bottom bar line, and pp, 70% of the way from the start toward ppd2, anchors
            // label 4.
            dStep1X = dStepB * (nn - 1) + dUpb1 + dStairL3 + 2 * dCover;
            dStep1Y = dStepH * nn - dBeamc3 + dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p4, p5), ref ptTemp);
            Point2D ppd2 = new Point2D(ptTemp);
            Point2D pp = new Point2D(0.3 * dStep1X + 0.7 * ppd2.x, 0.3 * dStep1Y + 0.7 * ppd2.y);
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(pUp1, pUp2), ref ptTemp);
            dEnd1X = ptTemp.x;
            dEnd1Y = ptTemp.y;
            plline.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline.AddVertex(new Point2D(dEnd1X, dEnd1Y));

            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, new Point2D(dEnd1X, dEnd1Y), new Point2D(dStep1X, dStep1Y));
            plline.AddPLine(plline2);

            // From the crossing with bar 2's line, bar 4 continues 400 along the line from pUp2 to
            // pUp1, with end pieces at both ends.
            p2 = GeometryEngine2D.MovePointByLine(ptTemp, new Line2D(pUp2, pUp1), ApplyScale(400));
            plline2 = new Polyline2D();
            plline2.AddVertex(ptTemp);
            plline2.AddVertex(p2);
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, ptTemp, p2);
            plline.AddPLine(plline2);
            plline.SetBulge(1, -plline.GetBulge(1));

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);

            // Bar-3 mark as in the other layouts, between bar 2's uncut line and p4–p5.
            Point2D LPoint2 = new Point2D(0.3 * dStartX + 0.7 * dEndX, 0.3 * dStartY + 0.7 * dEndY);

            //求梁中心线的斜率
            double Degree = (GeometryEngine2D.Degree(pUp1, pUp2) * Math.PI / 180) + 0.5 * Math.PI;

            //求过两个核心点，垂直于梁中心线的直线起始坐标
            GeometryEngine2D.CrossLineLine(new Line2D(pUp1, pUp2), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p1 = new Point2D(ptTemp);
            GeometryEngine2D.CrossLineLine(new Line2D(p4, p5), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p2 = new Point2D(ptTemp);

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            dStep1X = 0.5 * (p1.x + p2.x);
            dStep1Y = 0.5 * (p1.y + p2.y);

            //绘制梁上下3号筋文字标注
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-70), ApplyScale(-70));

            dEnd1X = 0.5 * (p1.x + p2.x);
            dEnd1Y = 0.5 * (p1.y + p2.y);

            //绘制楼梯梁腰筋
            p1 = new Point2D(ppd2);
            // At ppd2, three strokes run against Degree and three run straight up, each dBeamc3 −
            // 2·dCover long and 50 apart.
            p2.x = ppd2.x - (dBeamc3 - 2 * dCover) * Math.Cos(Degree);
            p2.y = ppd2.y - (dBeamc3 - 2 * dCover) * Math.Sin(Degree);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            p1 = new Point2D(ppd2);
            p2.x = ppd2.x;
            p2.y = ppd2.y + (dBeamc3 - 2 * dCover);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // Passes the bar-1 midpoint, the two bar-2 anchors, the bar-3 leader ends and the
            // bar-4 anchor.
            DrawRebarComment_C(p3, p3_1, ppd, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y), pp);
        }

        /// <summary>
        /// Layout 3 has both landings and combines the others. Bar 1's upper limit and bar 4 follow
        /// layout 2, while bar 1's landing run and bar 5 follow layout 1. Bar 2's upper run follows
        /// layout 2 and its lower cut layout 1, and stroke marks are drawn at both ppd2 and p9.
        /// </summary>
        private void DrawStairRebar_D()
        {
            Polyline2D plline = new Polyline2D();
            Polyline2D plline2 = null;

            double dStartX = ((double[])lineSlabBottom.StartPoint)[0];
            double dStartY = ((double[])lineSlabBottom.StartPoint)[1];
            double dEndX = ((double[])lineSlabBottom.EndPoint)[0];
            double dEndY = ((double[])lineSlabBottom.EndPoint)[1];

            Point2D p1 = new Point2D(dStartX, dStartY);
            Point2D p2 = new Point2D(dEndX, dEndY);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            Point2D p4 = new Point2D(p1);
            Point2D p5 = new Point2D(p2);

            double dStep1X = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover;
            double dStep1Y = dStepH * (nn - 1);
            double dEnd1X = dStep1X;
            double dEnd1Y = dStepH * nn;
            Point2D ptTemp = new Point2D();
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            // As in layout 2, the larger-x crossing with y = dStepH·nn − 3·dCover may replace the
            // upper end.
            dStep1X = dStepB * (nn - 1) + dStairL3 + dUpb1;
            dStep1Y = dStepH * nn - 3 * dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            if (p2.x < ptTemp.x)
            {
                p2.x = ptTemp.x;
                p2.y = ptTemp.y;
            }

            // As in layout 1, bar 1's lower end is on y = −dBeamc3 + dCover, above the lower
            // landing underside.
            dStep1X = -dBeamc3;
            dStep1Y = -dBeamc3 + dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1.x = ptTemp.x;
            p1.y = ptTemp.y;

            p2 = GeometryEngine2D.MovePointByLine(p2, new Line2D(p1, p2), -dCover);

            plline.AddVertex(p1);
            plline.AddVertex(p2);

            Point2D p3 = new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y));
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, p1, p2);
            plline.AddPLine(plline2);

            dStep1X = p1.x;
            dStep1Y = p1.y;
            dEnd1X = dStairL2 + dDownb2 - 2 * dCover;
            dEnd1Y = dStep1Y;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            VDrawI5.vdPolyline PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);
            plline = new Polyline2D();

            // Bar 2's upper end is where the offset step-corner line reaches one cover below the
            // upper floor.
            dStep1X = dStepB * (nn - 1) + dUpb1 + dCover;
            dStep1Y = dStepH * nn - dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            p1 = new Point2D(dStartX, dStartY + dBeamYThick);
            p2 = new Point2D(dEndX, dEndY + dBeamYThick);
            GeometryEngine2D.LineOffset(ref p1, ref p2, dCover, dCover);
            Point2D pUp1 = new Point2D(p1);
            Point2D pUp2 = new Point2D(p2);
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p2.x = ptTemp.x;
            p2.y = ptTemp.y;

            // The lower end follows layout 1: the crossing with −dBeamc3 + 3·dCover, or the lower
            // member's vertical if that has the smaller x.
            dStep1X = 0;
            dStep1Y = -dBeamc3 + 3 * dCover;
            dEnd1X = dStairL2 + dDownb2 - dCover;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            p1 = new Point2D(ptTemp);

            dStep1X = dStairL2 + dDownb2 - 2 * dCover;
            dStep1Y = -dCover;
            dEnd1X = dStep1X;
            dEnd1Y = -dDownc2;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            if (p1.x > ptTemp.x)
            {
                p1.x = ptTemp.x;
                p1.y = ptTemp.y;
            }

            plline.AddVertex(p1);
            plline.AddVertex(p2);

            Point2D p3_1 = GeometryEngine2D.MovePointByLine(new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)), new Line2D(p1, p2), ApplyScale(-200));
            Point2D p7 = GeometryEngine2D.MovePointByLine(p1, new Line2D(p1, p2), ApplyScale(200));

            // Unlike layout 2, the end piece here is at the lower end p1, built with the points in
            // the order p2 to p1.
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, p2, p1);
            plline.AddPLine(plline2);

            // Then the level run into the upper member and the upper leg, as in layout 2.
            dStep1X = p2.x;
            dStep1Y = p2.y;
            dEnd1X = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover;
            dEnd1Y = dStep1Y;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            Point2D ppd = new Point2D(0.3 * dStep1X + 0.7 * dEnd1X, 0.3 * dStep1Y + 0.7 * dEnd1Y);
            dStep1X = dEnd1X;
            dStep1Y = dEnd1Y;
            dEnd1X = dStep1X;
            dEnd1Y = dStepH * nn - dUpc1 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);
            plline.SetBulge(1, -plline.GetBulge(1));
            plline.SetBulge(plline.VertexCount - 3, -plline.GetBulge(plline.VertexCount - 3));

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);
            plline = new Polyline2D();

            // Bar 4 at the upper landing, built exactly as in layout 2.
            dStep1X = dStepB * (nn - 1) + dUpb1 + dStairL3 + 2 * dCover;
            dStep1Y = dStepH * nn - dBeamc3 + dCover;
            dEnd1X = 0;
            dEnd1Y = dStep1Y;
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p4, p5), ref ptTemp);
            Point2D ppd2 = new Point2D(ptTemp);
            Point2D pp = new Point2D(0.3 * dStep1X + 0.7 * ppd2.x, 0.3 * dStep1Y + 0.7 * ppd2.y);
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(pUp1, pUp2), ref ptTemp);
            dEnd1X = ptTemp.x;
            dEnd1Y = ptTemp.y;
            plline.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline.AddVertex(new Point2D(dEnd1X, dEnd1Y));

            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, new Point2D(dEnd1X, dEnd1Y), new Point2D(dStep1X, dStep1Y));
            plline.AddPLine(plline2);

            p2 = GeometryEngine2D.MovePointByLine(ptTemp, new Line2D(pUp2, pUp1), ApplyScale(400));
            plline2 = new Polyline2D();
            plline2.AddVertex(ptTemp);
            plline2.AddVertex(p2);
            plline.AddPLine(plline2);
            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, ptTemp, p2);
            plline.AddPLine(plline2);
            plline.SetBulge(1, -plline.GetBulge(1));

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);
            plline = new Polyline2D();

            // Bar 5 at the lower landing, built as in layout 1.
            dStep1X = 0;
            dStep1Y = -dCover;
            dEnd1X = dStairL2 + dDownb2 - dCover;
            dEnd1Y = dStep1Y;
            Point2D p11 = new Point2D(0.2 * dEnd1X, dEnd1Y);
            // p1 and p2 still lie on bar 2's line here: p1 is its lower end and p2 the point 400
            // along it set for bar 4, so p9 is the crossing with bar 2.
            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p1, p2), ref ptTemp);
            Point2D p9 = new Point2D(ptTemp);

            GeometryEngine2D.CrossLineLine(new Line2D(new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y)), new Line2D(p4, p5), ref ptTemp);
            dStep1X = ptTemp.x - 2.5 * dCover * (p5.x - p4.x) / (p5.y - p4.y);
            dStep1Y = ptTemp.y;

            plline.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline.AddVertex(new Point2D(dEnd1X, dEnd1Y));

            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1, new Point2D(dEnd1X, dEnd1Y), new Point2D(dStep1X, dStep1Y));
            plline.AddPLine(plline2);

            dStep1X = dEnd1X;
            dStep1Y = dEnd1Y;
            dEnd1X = dStep1X;
            dEnd1Y = -dDownc2 + 2 * dCover;
            plline2 = new Polyline2D();
            plline2.AddVertex(new Point2D(dStep1X, dStep1Y));
            plline2.AddVertex(new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            plline2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y));
            plline.AddPLine(plline2);

            PeTemp = Common.AddPolyLine(axvdpro, plline);
            mysel.Add(PeTemp.Handle);

            Point2D LPoint2 = new Point2D(0.3 * dStartX + 0.7 * dEndX, 0.3 * dStartY + 0.7 * dEndY);

            //求梁中心线的斜率
            double Degree = (GeometryEngine2D.Degree(pUp1, pUp2) * Math.PI / 180) + 0.5 * Math.PI;

            //求过两个核心点，垂直于梁中心线的直线起始坐标
            GeometryEngine2D.CrossLineLine(new Line2D(pUp1, pUp2), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p1 = new Point2D(ptTemp);
            GeometryEngine2D.CrossLineLine(new Line2D(p4, p5), new Line2D(LPoint2, new Point2D(LPoint2.x + Math.Cos(Degree), LPoint2.y + Math.Sin(Degree))), ref ptTemp);
            p2 = new Point2D(ptTemp);

            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            dStep1X = 0.5 * (p1.x + p2.x);
            dStep1Y = 0.5 * (p1.y + p2.y);

            //绘制梁上下3号筋文字标注
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-100), ApplyScale(-100));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-70), ApplyScale(-70));

            dEnd1X = 0.5 * (p1.x + p2.x);
            dEnd1Y = 0.5 * (p1.y + p2.y);

            //绘制楼梯梁腰筋
            p1 = new Point2D(ppd2);
            p2.x = ppd2.x - (dBeamc3 - 2 * dCover) * Math.Cos(Degree);
            p2.y = ppd2.y - (dBeamc3 - 2 * dCover) * Math.Sin(Degree);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            p1 = new Point2D(ppd2);
            p2.x = ppd2.x;
            p2.y = ppd2.y + (dBeamc3 - 2 * dCover);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // A second group of strokes at p9, matching layout 1.
            p1 = new Point2D(p9);
            p2.x = p9.x + (dBeamc3 - 2 * dCover) * Math.Cos(Degree);
            p2.y = p9.y + (dBeamc3 - 2 * dCover) * Math.Sin(Degree);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(-50), ApplyScale(-50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            p1 = new Point2D(p9);
            p2.x = p9.x;
            p2.y = p9.y - (dBeamc3 - 2 * dCover);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            GeometryEngine2D.LineOffset(ref p1, ref p2, ApplyScale(50), ApplyScale(50));
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // Passes anchors for bars 1, 2 (three), 3, 4 and 5 in the order DrawRebarComment_D
            // expects.
            DrawRebarComment_D(p3, ppd, p3_1, p7, new Point2D(dStep1X, dStep1Y), new Point2D(dEnd1X, dEnd1Y), pp, p11);
        }

        /// <summary>
        /// Draws a numbered circle of radius 65 with the number centred at pt, text height 100; it
        /// labels the detail shapes in the cross section.
        /// </summary>
        private void CommonDrawNum(Point2D pt, int nNum)
        {
            double dTextH = ApplyScale(100);
            double dR = ApplyScale(65);
            double[] locPt = new double[3];
            VDrawI5.vdCircle circle = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { pt.x, pt.y, 0 }, dR);
            mysel.Add(circle.Handle);

            locPt[0] = pt.x;
            locPt[1] = pt.y;
            VDrawI5.vdText oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(string.Format("{0}", nNum), locPt, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignMiddle;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignMiddle;
            oText.Invalidate();
            mysel.Add(oText.Handle);
        }

        /// <summary>
        /// Draws a label: a leader from pt, the bar string, and a numbered circle at the leader
        /// end. Type 1 goes 300 up and 600 toward +x, with the string right-aligned before the
        /// circle. Type 2 goes 300 down and 600 toward −x, with the string left-aligned. Type 3
        /// goes 600 down and 600 toward +x. Any other type draws nothing.
        /// </summary>
        private void CommonDraw(Point2D pt, int nNum, string str, int type)
        {
            double dLen = ApplyScale(300);
            double dTextH = ApplyScale(100);
            double dR = ApplyScale(65);
            double[] locPt = new double[3];
            VDrawI5.vdText oText;

            if (type == 1)
            {
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt.x, pt.y, 0 }, new double[] { pt.x, pt.y + dLen, 0 }).Handle);
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt.x, pt.y + dLen, 0 }, new double[] { pt.x + 2 * dLen, pt.y + dLen, 0 }).Handle);
                locPt[0] = pt.x + 2 * dLen;
                locPt[1] = pt.y + dLen;
                locPt[2] = 0;
                oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(str, locPt, dTextH);
                oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
                oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
                oText.Invalidate();
                mysel.Add(oText.Handle);

                VDrawI5.vdCircle circle = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { pt.x + 2 * dLen + dR, pt.y + dLen, 0 }, dR);
                mysel.Add(circle.Handle);

                locPt[0] = pt.x + 2 * dLen + dR;
                locPt[1] = pt.y + dLen;

                oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(string.Format("{0}", nNum), locPt, dTextH);
                oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignMiddle;
                oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignMiddle;
                oText.Invalidate();
                mysel.Add(oText.Handle);
            }
            else if (type == 2)
            {
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt.x, pt.y, 0 }, new double[] { pt.x, pt.y - dLen, 0 }).Handle);
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt.x, pt.y - dLen, 0 }, new double[] { pt.x - 2 * dLen, pt.y - dLen, 0 }).Handle);

                locPt[0] = pt.x - 2 * dLen;
                locPt[1] = pt.y - dLen;
                locPt[2] = 0;
                oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(str, locPt, dTextH);
                oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignLeft;
                oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
                oText.Invalidate();
                mysel.Add(oText.Handle);

                VDrawI5.vdCircle circle = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { pt.x - 2 * dLen - dR, pt.y - dLen, 0 }, dR);
                mysel.Add(circle.Handle);

                locPt[0] = pt.x - 2 * dLen - dR;
                locPt[1] = pt.y - dLen;

                oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(string.Format("{0}", nNum), locPt, dTextH);
                oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignMiddle;
                oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignMiddle;
                oText.Invalidate();
                mysel.Add(oText.Handle);
            }
            else if(type == 3)
            {
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt.x, pt.y, 0 }, new double[] { pt.x, pt.y - 2 * dLen, 0 }).Handle);
                mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt.x, pt.y - 2 * dLen, 0 }, new double[] { pt.x + 2 * dLen, pt.y - 2 * dLen, 0 }).Handle);

                locPt[0] = pt.x + 2 * dLen;
                locPt[1] = pt.y - 2 * dLen;
                locPt[2] = 0;
                oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(str, locPt, dTextH);
                oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
                oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
                oText.Invalidate();
                mysel.Add(oText.Handle);

                VDrawI5.vdCircle circle = this.axvdpro.ActiveDocument.Entities.AddCircle(new double[] { pt.x + 2 * dLen + dR, pt.y - 2 * dLen, 0 }, dR);
                mysel.Add(circle.Handle);

                locPt[0] = pt.x + 2 * dLen + dR;
                locPt[1] = pt.y - 2 * dLen;

                oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(string.Format("{0}", nNum), locPt, dTextH);
                oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignMiddle;
                oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignMiddle;
                oText.Invalidate();
                mysel.Add(oText.Handle);
            }
        }

        /// <summary>
        /// Replaces the letters A to E with the drawing's codes. Each replacement inserts only %
        /// signs and digits, so no later pass alters an earlier result. Lower-case letters and
        /// other letters are left as they are.
        /// </summary>
        public static string RegularRebarString(string str)
        {
            str = str.Replace("A", "%%130");
            str = str.Replace("B", "%%131");
            str = str.Replace("C", "%%132");
            str = str.Replace("D", "%%133");
            str = str.Replace("E", "%%134");

            return str;
        }

        /// <summary>
        /// Layout 0 labels: bar 1 with a type-2 leader and bar 2 with a type-1 leader. Bar 3 is
        /// labelled at the end of a line drawn from the first bar-3 stroke.
        /// </summary>
        private void DrawRebarComment_A(Point2D pt1, Point2D pt2, Point2D pt3_1, Point2D pt3_2)
        {
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar1), 2);
            CommonDraw(pt2, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 1);
            this.CommonDraw(pt3_2, 3, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar3), 1);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt3_1.x, pt3_1.y, 0 }, new double[] { pt3_2.x, pt3_2.y, 0 }).Handle);
        }

        /// <summary>
        /// Layout 1 labels bar 2 three times: at the foot of its upper leg (type 3), near its
        /// middle (type 1) and 200 from its lower end (type 2). Bar 5 is labelled on the landing
        /// top.
        /// </summary>
        private void DrawRebarComment_B(Point2D pt1, Point2D pt2_1,Point2D pt2_2, Point2D pt2_3, Point2D pt3_1, Point2D pt3_2, Point2D pt5)
        {
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar1), 2);
            CommonDraw(pt2_1, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 3);
            CommonDraw(pt2_2, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 1);
            CommonDraw(pt2_3, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 2);
            CommonDraw(pt3_2, 3, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar3), 1);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt3_1.x, pt3_1.y, 0 }, new double[] { pt3_2.x, pt3_2.y, 0 }).Handle);
            CommonDraw(pt5, 5, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar5), 1);
        }

        /// <summary>
        /// Layout 2 labels bar 2 on the slope and on its level run, and bar 4 with a type-3 leader
        /// from 70% along its run.
        /// </summary>
        private void DrawRebarComment_C(Point2D pt1, Point2D pt2_1, Point2D pt2_2, Point2D pt3_1, Point2D pt3_2, Point2D pt4)
        {
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar1), 2);
            CommonDraw(pt2_1, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 1);
            CommonDraw(pt2_2, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 1);
            CommonDraw(pt3_2, 3, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar3), 1);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt3_1.x, pt3_1.y, 0 }, new double[] { pt3_2.x, pt3_2.y, 0 }).Handle);
            CommonDraw(pt4, 4, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar4), 3);
        }

        /// <summary>
        /// Layout 3 uses three bar-2 labels plus bar 4 and bar 5 labels.
        /// </summary>
        private void DrawRebarComment_D(Point2D pt1, Point2D pt2_1, Point2D pt2_2, Point2D pt2_3, Point2D pt3_1, Point2D pt3_2, Point2D pt4, Point2D pt5)
        {
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar1), 2);
            CommonDraw(pt2_1, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 1);
            CommonDraw(pt2_2, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 1);
            CommonDraw(pt2_3, 2, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar2), 2);
            CommonDraw(pt3_2, 3, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar3), 1);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { pt3_1.x, pt3_1.y, 0 }, new double[] { pt3_2.x, pt3_2.y, 0 }).Handle);
            CommonDraw(pt4, 4, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar4), 3);
            CommonDraw(pt5, 5, RegularRebarString(BELSAZO.CAD.Command.CmdStairBeam.strRebar5), 1);
        }

        private void DrawDimension()
        {
            DrawArea.SetActiveLayer2("一般尺寸标注");

            // The standard dimension style is prepared on DrawArea before any layout adds its
            // dimensions; values outside 0 to 3 add none.
            BELSAZO.CAD.Property.Settings.Instance.InitializeDimStyle(DimStyleEnum.STANDARD, DrawArea);
            if (nStairType == 0)
                DrawDimension_A();
            else if (nStairType == 1)
                DrawDimension_B();
            else if (nStairType == 2)
                DrawDimension_C();
            else if (nStairType == 3)
                DrawDimension_D();
        }

        private void DrawBG(Point2D pt)
        {
            double dTemp = ApplyScale(400);
            double dR = ApplyScale(100);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            p1.x = pt.x - dR;
            p1.y = pt.y;
            p2.x = pt.x + dR;
            p2.y = pt.y;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            p1.x = pt.x;
            p1.y = pt.y;
            p2.x = pt.x - dR;
            p2.y = pt.y + dR;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            p2.x = pt.x + dR;
            p2.y = pt.y + dR;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);

            // The top line reuses p2, still at (pt.x + dR, pt.y + dR), as its end.
            p1.x = pt.x - 2 * dR - dTemp;
            p1.y = pt.y + dR;
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { p1.x, p1.y, 0 }, new double[] { p2.x, p2.y, 0 }).Handle);
            double[] locPt = { pt.x - dR, pt.y + (double)1.2 * dR, 0 };
            // The height text is dStairHeight passed through MathTool.RoundValue and shown with
            // three decimals. It ends at pt.x − dR, just above the top line, at height dR.
            VDrawI5.vdText oText = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(string.Format("{0:N3}", BELSAZO.Common.MathTool.RoundValue(dStairHeight, -3)), locPt, dR);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);
        }

        private void DrawDimension_A()
        {
            // Dimension texts use the typed model values while positions use scaled ones. (int)(db
            // + 0.001) adds a small margin before truncating, so a tread stored as 299.9999 still
            // counts as 300. With nn = 12 and db = 300, dDimLen = 11 × 300 = 3300 and the run text
            // reads 11X300=3300.
            double dDimLen = (nn - 1) * (int)(db + 0.001);
            double dX, dY;
            double dX1, dY1;
            double dX2, dY2;
            VDrawI5.vdDimension Dim;

            //第一个区间
            dX = 0;
            dY = -dDownc2 - ApplyScale(100);
            dX1 = dStepB * (nn - 1);
            dY1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100);
            dX2 = dX;
            dY2 = dY - ApplyScale(300);
            // First row, 300 below: the flight run, then the lower member width db2 from x = 0 and
            // the upper member width db1 from the top riser. A second row 600 below repeats the
            // run with only its length.
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}X{1}={2}", (nn - 1), BELSAZO.CAD.Command.CmdStairBeam.db, dDimLen);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二个区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", dDimLen);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX + dDownb2, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX1 + dUpb1, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二级台阶标注
            dX =  dDownb2 - dConstSlabLength + ApplyScale(100);
            dY = 0;
            dX1 = dDownb2 - dConstSlabLength + ApplyScale(100);
            dY1 = -dDownc2;
            dX2 = dX + ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            // dc1 is dimensioned 100 past the upper stub end, from the floor down to the member
            // bottom.
            dX = dStepB * (nn - 1) + dUpb1 + dConstSlabLength - ApplyScale(100);
            dY = dStepH * nn;
            dX1 = dX;
            dY1 = dY - dUpc1;
            dX2 = dX - ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            dY1 = 0;
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2 - ApplyScale(300), dY2, 0 });
            // The full rise runs from the floor to y = 0, 300 further out. It reads 1800=12X150
            // with the defaults; dh is truncated the same way as db.
            Dim.dimText = string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            // The level mark sits at floor level between the dc1 line and the rise line.
            this.DrawBG(new Point2D(dX - ApplyScale(300), dY));
        }

        private void DrawDimension_B()
        {
            double dDimLen = (nn - 1) * (int)(db + 0.001);
            double dX, dY;
            double dX1, dY1;
            double dX2, dY2;
            VDrawI5.vdDimension Dim;

            //第一个区间
            dX = 0;
            dY = -dDownc2 - ApplyScale(100);
            dX1 = dStepB * (nn - 1);
            dY1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100);
            dX2 = dX;
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}X{1}={2}", (nn - 1), db, dDimLen);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二个区间
            dY2 = dY - ApplyScale(300);
            // The second row spans from the landing edge at x = dStairL2 to the top riser, reading
            // dDimLen + dL2 (3800 by default). The landing itself is dimensioned from 0 in the
            // first row, and the lower member width is shifted past it.
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX + dStairL2, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", (dDimLen + dL2));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第三个区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX + dStairL2, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", dL2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX + dStairL2, dY, 0 }, new double[] { dX + dStairL2 + dDownb2, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX1 + dUpb1, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二级台阶标注
            dX = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100);
            // The dc2 dimension moves past the lower landing by dStairL2.
            dY = 0;
            dX1 = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100);
            dY1 = -dDownc2;
            dX2 = dX + ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            dX = dStepB * (nn - 1) + dUpb1 + dConstSlabLength - ApplyScale(100);
            dY = dStepH * nn;
            dX1 = dX;
            dY1 = dY - dUpc1;
            dX2 = dX - ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            dY1 = 0;
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2 - ApplyScale(300), dY2, 0 });
            Dim.dimText = string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            this.DrawBG(new Point2D(dX - ApplyScale(300), dY));
        }

        private void DrawDimension_C()
        {
            double dDimLen = (nn - 1) * (int)(db + 0.001);
            double dX, dY;
            double dX1, dY1;
            double dX2, dY2;
            VDrawI5.vdDimension Dim;

            //第一个区间
            dX = 0;
            dY = -dDownc2 - ApplyScale(100);
            dX1 = dStepB * (nn - 1);
            dY1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100);
            dX2 = dX;
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}X{1}={2}", (nn - 1), db, dDimLen);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二个区间
            dY2 = dY - ApplyScale(300);
            // The second row spans from 0 to the end of the upper landing and reads dDimLen + dL3.
            // The landing is dimensioned from the top riser.
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1 + dStairL3, dY, 0 }, new double[] { dX, dY2 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", (dDimLen + dL3));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第三个区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX1, dY, 0 }, new double[] { dX1 + dStairL3, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", dL3);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX , dY, 0 }, new double[] { dX + dDownb2, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            // The upper member width, and below it the dc1 and rise dimensions, shift by dStairL3.
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX1 + dStairL3 + dUpb1, dY, 0 }, new double[] { dX1 + dStairL3, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二级台阶标注
            dX = dDownb2 - dConstSlabLength + ApplyScale(100);
            dY = 0;
            dX1 = dDownb2 - dConstSlabLength + ApplyScale(100);
            dY1 = -dDownc2;
            dX2 = dX + ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            // The vertical dimensions move past the upper landing as well.
            dX = dStepB * (nn - 1) + dStairL3 + dUpb1 + dConstSlabLength - ApplyScale(100);
            dY = dStepH * nn;
            dX1 = dX;
            dY1 = dY - dUpc1;
            dX2 = dX - ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            dY1 = 0;
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2 - ApplyScale(300), dY2, 0 });
            Dim.dimText = string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            this.DrawBG(new Point2D(dX - ApplyScale(300), dY));
        }

        private void DrawDimension_D()
        {
            double dDimLen = (nn - 1) * (int)(db + 0.001);
            double dX, dY;
            double dX1, dY1;
            double dX2, dY2;
            VDrawI5.vdDimension Dim;

            //第一个区间
            dX = 0;
            dY = -dDownc2 - ApplyScale(100);
            dX1 = dStepB * (nn - 1);
            dY1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100);
            dX2 = dX;
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}X{1}={2}", (nn - 1), db, dDimLen);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二个区间
            dY2 = dY - ApplyScale(300);
            // The second row covers both landings and the run, reading dDimLen + dL2 + dL3, which
            // is 4300 with the defaults.
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX + dStairL2, dY, 0 }, new double[] { dX1 + dStairL3, dY, 0 }, new double[] { dX, dY2 - ApplyScale(300), 0 });
            Dim.dimText = string.Format("{0}", (dDimLen + dL2 + dL3));
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第三个区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX + dStairL2, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", dL2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            dY2 = dY - ApplyScale(300);
            // The upper landing is dimensioned from the top riser, next to the lower landing from
            // 0.
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX1, dY, 0 }, new double[] { dX1 + dStairL3, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", dL3);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX + dStairL2, dY, 0 }, new double[] { dX + dStairL2 + dDownb2, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //二级台阶区间
            dY2 = dY - ApplyScale(300);
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX1 + dStairL3 + dUpb1, dY, 0 }, new double[] { dX1 + dStairL3, dY, 0 }, new double[] { dX, dY2, 0 });
            Dim.dimText = string.Format("{0}", db1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            //第二级台阶标注
            dX = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100);
            dY = 0;
            dX1 = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100);
            dY1 = -dDownc2;
            dX2 = dX + ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc2);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            // The vertical dimensions follow layout 2 at the upper end and layout 1 at the lower
            // end.
            dX = dStepB * (nn - 1) + dStairL3 + dUpb1 + dConstSlabLength - ApplyScale(100);
            dY = dStepH * nn;
            dX1 = dX;
            dY1 = dY - dUpc1;
            dX2 = dX - ApplyScale(300);
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2, dY2, 0 });
            Dim.dimText = string.Format("{0}", dc1);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            dY1 = 0;
            dY2 = dY1;
            Dim = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddDimAligned(new double[] { dX, dY, 0 }, new double[] { dX1, dY1, 0 }, new double[] { dX2 - ApplyScale(300), dY2, 0 });
            Dim.dimText = string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            Dim.Invalidate();
            mysel.Add(Dim.Handle);

            this.DrawBG(new Point2D(dX - ApplyScale(300), dY));
        }

        /// <summary>
        /// Writes the drawing title under the elevation, underlines it and adds the scale text.
        /// </summary>
        private void DrawName()
        {
            this.DrawArea.SetActiveLayer2("图名");

            double dTextH = ApplyScale(200);
            double dTextHBetween = ApplyScale(400);
            double dX = 0;
            double dY = -dDownc2 - ApplyScale(1300);
            double dX1 = dStepB * (nn - 1);
            double dY1 = dY; 
            double[] locPt = new double[3];
            
            // The title is right-aligned at the middle of the flight's run, 1300 below the lower
            // member's bottom, with text height 400.
            locPt[0] = 0.5 * (dX + dX1);
            locPt[1] = dY1;
            locPt[2] = 0;
            VDrawI5.vdText oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(BELSAZO.CAD.Command.CmdStairBeam.strDrawingName, locPt, dTextHBetween);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);

            // GetTextBox returns the title's box as a flat array, and entries 6 and 9 are read as
            // x values. The underline runs from 10% of that width in from the first to 20% in from
            // the second, a tenth of the text height below the insertion point.
            double[] strName = (double[])oText.GetTextBox();
            double dWLen = (double)0.1 * Math.Abs(strName[9] - strName[6]);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { strName[6] + dWLen, locPt[1] - (double)0.1 * dTextHBetween, 0 },
                new double[] { strName[9] - (double)2 * dWLen, locPt[1] - (double)0.1 * dTextHBetween, 0 }).Handle);

            // The scale text starts 100 past the insertion point, left-aligned at height 200, and
            // reads 1:30 with the default scale.
            locPt[0] = locPt[0] + ApplyScale(100);
            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(string.Format("1:{0}", this.m_dScale), locPt, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignLeft;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);
        }

        /// <summary>
        /// Titles the member section "1 - 1", 200 past pt along x and 1200 below the member's
        /// bottom, with the same underline and scale text as DrawName.
        /// </summary>
        private void DrawBeamSectionName(double[] pt)
        {
            this.DrawArea.SetActiveLayer2("图名");

            double dTextH = ApplyScale(200);
            double dTextHBetween = ApplyScale(400);
 
            double[] locPt = new double[3];

            // pt here already includes the 400 shift from DrawSection, so the title sits 600 past
            // the section's corner.
            locPt[0] = pt[0] + ApplyScale(200);
            locPt[1] = -dBeamc3 - ApplyScale(1200) + pt[1];
            locPt[2] = 0;
            VDrawI5.vdText oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText("1 - 1", locPt, dTextHBetween);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignRight;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);

            double[] strName = (double[])oText.GetTextBox();
            double dWLen = (double)0.1 * Math.Abs(strName[9] - strName[6]);
            mysel.Add(this.axvdpro.ActiveDocument.Entities.AddLine(new double[] { strName[6] + dWLen, locPt[1] - (double)0.1 * dTextHBetween, 0 },
                new double[] { strName[9] - (double)2 * dWLen, locPt[1] - (double)0.1 * dTextHBetween, 0 }).Handle);

            locPt[0] = locPt[0] + ApplyScale(100);
            oText = this.DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(string.Format("1:{0}", this.m_dScale), locPt, dTextH);
            oText.HorJustify = VDrawI5.VdConstHorJust.vdAlignLeft;
            oText.VerJustify = VDrawI5.VdConstVerJust.vdAlignBottom;
            oText.Invalidate();
            mysel.Add(oText.Handle);
        }
    }
}
