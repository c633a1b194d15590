/*
 * Draws a reinforced-concrete stair-slab section into the CAD engine from values typed into a
 * dialog. Execute fills the dialog from static fields, parses the edited values back into them and
 * converts them to drawing units in InitialScale. DrawStair then adds the outline, the bars, the
 * bar labels, the dimensions and the title, in that order, and every new entity handle is
 * collected in the mysel selection. That selection is optionally mirrored, then cut and pasted for
 * the user to place. The outline step must come first, because it creates lineSlabBottom and
 * dSlabYThick, which the beam, bar and dimension steps read or move; nStairType 0–3 chooses the
 * variant of each step.
 */
using BELSAZO.CAD.Property;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;
using BELSAZO.DrawLib;
using System;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// Stair-slab drawing command. Dialog parameters are kept in static fields shared by every
    /// instance; drawing-unit working copies are instance fields refilled by InitialScale on each
    /// run. The drawn flight starts at pt on the lower landing top and rises toward negative x,
    /// because the horizontal inputs for the upper side are negated before scaling.
    /// </summary>
    internal class CmdStairSlab : AbstractParameterDesignCmd
    {
        //常量公共数据
        private VDrawI5.vdSelection mysel = null;

        //公共数据
        static private bool bMirror;
        /// <summary>
        /// The drawing methods dispatch on this value as follows: types 1 and 3 add the flat dL2
        /// run at the lower end, and types 2 and 3 add the flat dL3 run at the upper end. It comes
        /// from the combo box index, and values outside 0–3 draw no bars and no dimensions.
        /// </summary>
        static private int nStairType;       //楼梯类型，0为两边梁不突出，1为两边梁突出，2为左梁不突出，3为右梁不突出       
        /// <summary>
        /// Only printed, with three decimals, as the elevation text by DrawBG; no geometry is
        /// derived from it.
        /// </summary>
        static private double dStairHeight;  //楼梯上下两个休息平台的高差
        static private double dLn;           //楼梯平面投影长度，Ln，梯板的水平投影长
        static private double dL1;           //梯梁中间折线部分的水平投影长（主梁水平投影长）
        /// <summary>
        /// Used as the flat run between the foot of the flight at pt and the lower beam. It is
        /// drawn only by the B/D lower-beam variant and is added to dimension text for types 1 and
        /// 3.
        /// </summary>
        static private double dL2;           //左边梁水平投影长度
        /// <summary>
        /// Used as the flat run between the last riser and the upper beam, drawn by the C/D
        /// upper-beam variant. InitialScale negates it so that it extends toward negative x, like
        /// the flight.
        /// </summary>
        static private double dL3;           //右边梁水平投影长度
        /// <summary>
        /// In the geometry this is the horizontal run of one step, the x spacing between risers. It
        /// is also the repeated value in the first-row dimension text, such as "9X300=2700".
        /// </summary>
        static private double db;             //梯板的踢面宽.b
        /// <summary>
        /// In the geometry this is the vertical rise of one step. nn of them make the height shown
        /// by the vertical dimension: nn 10 and dh 150 give "1500=10X150".
        /// </summary>
        static private double dh;             //梯板的踏面宽,h
        /// <summary>
        /// Measured perpendicular to the inclined slab. DrawMainStairProfile converts it into the
        /// vertical offset dSlabYThick, and the bar lines are offset from the soffit by it.
        /// </summary>
        static private double dt;             //板厚
        /// <summary>
        /// Number of risers. The flight gets nn risers but only nn − 1 treads, so the run is (nn −
        /// 1)·db. nn must be at least 2 for the slope and the thickness conversion to have a
        /// nonzero run.
        /// </summary>
        static private int nn;                 //总踏步数           
        /// <summary>
        /// Upper support. db1 is the beam width along x. dc1 is the depth from the upper landing
        /// top, which lies nn rises above pt, down to the beam bottom.
        /// </summary>
        static private double db1, dc1;
        /// <summary>
        /// Lower support beside pt. db2 is the beam width toward positive x. dc2 is the depth from
        /// the lower landing top (the level of pt) down to the beam bottom.
        /// </summary>
        static private double db2, dc2;

        /// <summary>
        /// Title text placed by DrawName. An empty value leaves the dialog's own text in the name
        /// box when the dialog opens.
        /// </summary>
        static private string strDrawingName;
        /// <summary>
        /// Bar specification texts for labels 1 to 6. They are taken from the dialog without
        /// parsing, so any text is accepted; RegularRebarString converts their grade letters when
        /// the labels are drawn.
        /// </summary>
        static private string strRebar1;
        static private string strRebar2;
        static private string strRebar3;
        static private string strRebar4;
        static private string strRebar5;
        static private string strRebar6;

        /// <summary>
        /// Drawing-unit copies of the plan lengths. dStairL3 holds the negated dL3, so it points
        /// the same way as the flight.
        /// </summary>
        private double dStairLn;
        private double dStairL1;
        private double dStairL2;
        private double dStairL3;

        /// <summary>
        /// Scaled step run, step rise and slab thickness. The run is the negated db, so each
        /// successive riser lies further toward negative x. Every geometric step uses these rather
        /// than the raw dialog values.
        /// </summary>
        private double dStepB;
        private double dStepH;
        private double dSlabT;

        /// <summary>
        /// Scaled upper beam width (negated, toward negative x) and upper beam depth.
        /// </summary>
        private double dUpb1;
        private double dUpc1;

        /// <summary>
        /// Scaled lower beam width (positive, toward positive x) and lower beam depth.
        /// </summary>
        private double dDownb2;
        private double dDownc2;

        /// <summary>
        /// Scaled fixed stub of −200: the short piece of landing drawn past each beam before the
        /// break symbol. It is added at the upper end, extending toward negative x, and subtracted
        /// at the lower end, so that there it extends 200 toward positive x.
        /// </summary>
        private double dConstSlabLength;
        /// <summary>
        /// Scaled concrete cover of 20, used to inset every bar line from the concrete faces. The
        /// dots for distribution bars use half of it as their radius.
        /// </summary>
        private double dCover;

        /// <summary>
        /// Soffit line of the inclined slab, created by DrawMainStairProfile. The C/D upper-beam
        /// and B/D lower-beam variants move its end or start so it meets a flat landing soffit. The
        /// bar and dimension methods read its endpoints afterwards, so the order of calls in
        /// DrawStair must be kept.
        /// </summary>
        VDrawI5.vdLine lineSlabBottom;
        /// <summary>
        /// Vertical distance between the line through the step corners and the soffit line, derived
        /// from dSlabT and the slope.
        /// </summary>
        private double dSlabYThick;
        #region 继承指令
        /// <summary>
        /// 构造函数
        /// </summary>
        public CmdStairSlab()
        {
            // Identifier the command framework uses for this command.
            strID = "BSHLT";

            // Each construction resets all the shared static parameters to these defaults. This
            // overwrites any values stored from an earlier dialog.
            bMirror = false;
            // Default scale. DrawName prints it as "1:30" and the dialog shows it without
            // decimals.
            m_dScale = 30;

            // Default height 3.5, shown as 3.500. The remaining defaults are lengths in the same
            // units as the dimension texts they end up in.
            dStairHeight = 3.5;
            dLn = 2700;
            dL1 = 2700;
            dL2 = 500;
            dL3 = 500;
            db = 300;
            dh = 150;
            dt = 100;
            // Ten risers at db 300 give nine treads and a run of 2700, the same as the dLn and dL1
            // defaults.
            nn = 10;
            db1 = 200;
            dc1 = 350;
            db2 = 200;
            dc2 = 350;
            nStairType = 0;

            strDrawingName = string.Empty;
            // Default bar texts. The leading letter is replaced by RegularRebarString, so
            // "A12@100" is drawn as "%%13012@100".
            strRebar1 = "A12@100";
            strRebar2 = "A12@200";
            strRebar3 = "A12@200";
            strRebar4 = "A6@200";
            strRebar5 = "A12@200";
            strRebar6 = "A12@200";
        }

        /// <summary>
        /// 命令行输入处理
        /// </summary>
        /// <param name="strIn"></param>
        public override void InputDispose(string strIn)
        {
            //1. 判断输入的字符串是否符合指令中的要求，当符合格式要求时，直接传给图形引擎
            if (1 == nStep)
            {
                // At step 1, which ConvertPrompt sets when the engine asks for the insertion
                // point, typed text must match the "Position" pattern before it is forwarded.
                string strFormat = "Position";
                int nRegr = CheckRegEx(strIn, strFormat);
                // A CheckRegEx result below 1 means no match. The invalid-point message is shown
                // and the text is not posted, so the engine is still waiting for a point.
                if (nRegr < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }

            // Valid positions, and any input at other steps, are passed unchanged to the engine's
            // command line.
            axvdpro.PostCommandString(strIn);
            return;
        }

        /// <summary>
        /// 将图形引擎提示信息转变成指令对应的提示信息，当无须转换是，原样输出
        /// </summary>
        /// <param name="strPrompt">图形引擎标准提示信息</param>
        /// <returns>指令提示信息</returns> 
        public override string ConvertPrompt(string strPrompt)
        {
            string strRes = string.Empty;
            // Only the insertion-point prompt is translated, and it also moves the command to step
            // 1, so that InputDispose starts validating positions. Any other prompt yields
            // string.Empty.
            switch (strPrompt)
            {
                case "Insertion Point:":                 
                    strRes = stringParserService.Parse("${res:CMD.Prompt.InsertBlock.Insertion point}");
                    nStep = 1;
                    break;
                default:
                    break;
            }
            return strRes;
        }

        /// <summary>
        /// 指令初始化处理，在指令开始前对数据进行初始化（或保存数据防止被修改），包括对图形引擎的数据设置和指令内部属性的初始化等
        /// </summary>
        public override void Initialize()
        {
            //清空剪贴板
            System.Windows.Forms.Clipboard.Clear();

            //清空虚拟cad中剪贴板中的对象
            mysel.RemoveAll();
            // The temporary selection is emptied and removed from the document; the next
            // PreExecute adds a new one under the same name. mysel must already refer to a
            // selection when this runs.
            axvdpro.ActiveDocument.Selections.RemoveItem(mysel);
            System.Windows.Forms.Clipboard.Clear();

            // Base initialisation runs only after both clipboards are cleared.
            base.Initialize();
        }

        /// <summary>
        /// 前置执行函数，在执行具体的Execute之间的对图形引擎动作，比如绘制动态拾取框；默认无动作
        /// </summary>
        /// <returns>执行成功返回true，否则反之</returns>
        public override bool PreExecute()
        {
            // If the base pre-execution fails, the command stops before a selection is created.
            // Otherwise a new "ClipTemp" selection is added and kept in mysel for everything
            // Execute draws.
            if (!base.PreExecute())
            {
                return false;
            }
            //重置虚拟cad中剪贴板中的对象
            mysel = axvdpro.ActiveDocument.Selections.Add("ClipTemp");
            return true;
        }
        #endregion

        /// <summary>
        /// 指令具体实现接口
        /// </summary>
        /// <returns>成功返回true,否则反之</returns>
        public override bool Execute()
        {
            // The dialog gets the string parser for its texts and the workbench form as owner. Its
            // preview drawing area receives the same layer names that the drawing methods later
            // activate.
            BELSAZO.CAD.Gui.SlabStairDlg dlg = new BELSAZO.CAD.Gui.SlabStairDlg(stringParserService);
            dlg.Owner = (System.Windows.Forms.Form)BELSAZO.MAF.AbstractGUI.WorkbenchSingleton.Workbench;
            #region //创建绘图区图层
            // Preview layers: bar lines, concrete outline, bar labels and general dimensions.
            dlg.DrawArea.AddLayer("钢筋线", (short)0, (short)1, 0);
            dlg.DrawArea.AddLayer("楼梯", (short)0, (short)7, 0);
            dlg.DrawArea.AddLayer("楼梯钢筋注写", (short)0, (short)7, 0);
            dlg.DrawArea.AddLayer("一般尺寸标注", (short)0, (short)3, 0);
            #endregion

            // Controls are filled from the static fields. Lengths use N0, so a fractional value
            // such as 300.4 is shown as "300" and, if the box is left alone, parsed back as 300.
            // The height uses N3.
            dlg.uiCheckBox_Mirror.Checked = bMirror;
            dlg.textBox_DrawingScale.Text = string.Format("{0:N0}", m_dScale);
            // An empty stored title leaves the dialog's default title text in place.
            if (strDrawingName != string.Empty)
            {
                dlg.textBox_DrawingName.Text = strDrawingName;
            }
            dlg.textBox_Height.Text = string.Format("{0:N3}", dStairHeight);
            dlg.textBox_Ln.Text = string.Format("{0:N0}", dLn);
            dlg.textBox_L1.Text = string.Format("{0:N0}", dL1);
            dlg.textBox_L2.Text = string.Format("{0:N0}", dL2);
            dlg.textBox_L3.Text = string.Format("{0:N0}", dL3);
            dlg.textBox_b.Text = string.Format("{0:N0}", db);
            dlg.textBox_h.Text = string.Format("{0:N0}", dh);
            dlg.textBox_t.Text = string.Format("{0:N0}", dt);
            dlg.textBox_n.Text = string.Format("{0:N0}", nn);
            dlg.textBox_b1.Text = string.Format("{0:N0}", db1);
            dlg.textBox_c1.Text = string.Format("{0:N0}", dc1);
            dlg.textBox_b2.Text = string.Format("{0:N0}", db2);
            dlg.textBox_c2.Text = string.Format("{0:N0}", dc2);
            // The combo index becomes nStairType, which every dispatch method reads.
            dlg.uiComboBox_StairType.SelectedIndex = nStairType;

            dlg.textBox_Rebar1.Text = strRebar1;
            dlg.textBox_Rebar2.Text = strRebar2;
            dlg.textBox_Rebar3.Text = strRebar3;
            dlg.textBox_Rebar4.Text = strRebar4;
            dlg.textBox_Rebar5.Text = strRebar5;
            dlg.textBox_Rebar6.Text = strRebar6;
            // Cancelling skips all drawing, and the method still returns true.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Any parse failure returns false and nothing is drawn. Statics assigned before
                // the failing box already hold their new values and keep them.
                try
                {
                    bMirror = dlg.uiCheckBox_Mirror.Checked;
                    m_dScale = double.Parse(dlg.textBox_DrawingScale.Text);
                    strDrawingName = dlg.textBox_DrawingName.Text;
                    dStairHeight = double.Parse(dlg.textBox_Height.Text);
                    dLn = double.Parse(dlg.textBox_Ln.Text);
                    dL1 = double.Parse(dlg.textBox_L1.Text);
                    dL2 = double.Parse(dlg.textBox_L2.Text);
                    dL3 = double.Parse(dlg.textBox_L3.Text);
                    db = double.Parse(dlg.textBox_b.Text);
                    dh = double.Parse(dlg.textBox_h.Text);
                    dt = double.Parse(dlg.textBox_t.Text);
                    nn = int.Parse(dlg.textBox_n.Text);
                    db1 = double.Parse(dlg.textBox_b1.Text);
                    dc1 = double.Parse(dlg.textBox_c1.Text);
                    db2 = double.Parse(dlg.textBox_b2.Text);
                    dc2 = double.Parse(dlg.textBox_c2.Text);
                    nStairType = dlg.uiComboBox_StairType.SelectedIndex;
                }
                catch
                {
                    return false;
                }
                // Bar texts are copied as typed; they take no part in the try block, so they
                // cannot fail.
                strRebar1 = dlg.textBox_Rebar1.Text;
                strRebar2 = dlg.textBox_Rebar2.Text;
                strRebar3 = dlg.textBox_Rebar3.Text;
                strRebar4 = dlg.textBox_Rebar4.Text;
                strRebar5 = dlg.textBox_Rebar5.Text;
                strRebar6 = dlg.textBox_Rebar6.Text;

                // The scaled working values must be refreshed after the parse and before any
                // drawing method reads them.
                InitialScale();

                // Drawing origin (0,0,0): the foot of the flight, on the lower landing top. It is
                // also the base point for the mirror.
                double[] pt = new double[3];

                // Each drawing method adds its entities to mysel as they are created.
                DrawStair(pt);
                // The mirror axis passes through pt along the y direction, so the drawing is
                // flipped left to right about the foot of the flight.
                if (bMirror)
                    axvdpro.CommandAction.CmdMirror(mysel, pt, new double[] { 0, 1, 0 }, "N");

                // The generated entities are cut and then pasted with the "USER" option. If the
                // paste reports false, the command returns false.
                axvdpro.CommandAction.CmdClipCut(mysel);
                if (!(bool)axvdpro.CommandAction.CmdClipPaste("USER"))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the dialog values to drawing units. Horizontal quantities that point up the
        /// flight or past the upper support (dL3, db, db1 and the 200 stub) are negated. With db
        /// 300 the step run is ApplyScale(−300), so each riser lies further toward negative x.
        /// Lengths that run toward the lower support (dL2, db2) stay positive.
        /// </summary>
        private void InitialScale()
        {
            dStairLn = ApplyScale(dLn);
            dStairL1 = ApplyScale(dL1);
            dStairL2 = ApplyScale(dL2);
            dStairL3 = ApplyScale(-dL3);

            dStepB = ApplyScale(-db);
            dStepH = ApplyScale(dh);
            dSlabT = ApplyScale(dt);

            dUpb1 = ApplyScale(-db1);
            dUpc1 = ApplyScale(dc1);

            dDownb2 = ApplyScale(db2);
            dDownc2 = ApplyScale(dc2);

            // Fixed 200 landing stub and 20 cover, in the same units as the dialog lengths.
            dConstSlabLength = ApplyScale(-200);
            dCover = ApplyScale(20);
        }

        /// <summary>
        /// 楼梯绘制函数
        /// </summary>       
        private void DrawStair(double[] pt)
        {
            // The profile must run first: it creates lineSlabBottom and dSlabYThick, and the beam
            // variants may move the soffit's ends. Bars and dimensions depend on the final soffit.
            DrawStairProfile(pt);
            DrawStairRebar(pt);
            DrawDimension(pt);
            DrawName(pt);
        }

        /// <summary>
        /// 楼梯轮廓线绘制
        /// </summary>      
        private void DrawStairProfile(double[] pt)
        {
            // Outline entities go on the "楼梯" layer. The flight is drawn before the beams because
            // both beam methods read dSlabYThick and lineSlabBottom.
            DrawArea.SetActiveLayer2("楼梯");
            DrawMainStairProfile(pt);
            DrawLeftBeamProfile(pt);
            DrawRightBeamProfile(pt);

        }

        /// <summary>
        /// 楼梯主平滑绘制
        /// </summary>
        /// <param name="pt">梯板起始点</param>
        private void DrawMainStairProfile(double[] pt)
        {
            // dU holds the current step corner and dD the next one.
            double dUx, dUy, dDx, dDy;
            //画梯板的踏面和踢面线
            dUx = pt[0]; dUy = pt[1];
            // dDx and dDy are set here only so they have values before the loop.
            dDx = 0; dDy = 0;
            // Draws nn − 1 riser and tread pairs; the top riser is added later by the upper-beam
            // method. Riser i rises from the previous corner to height i·dStepH, and the tread
            // then runs across to x = i·dStepB.
            for (int i = 1; i < nn; i++)
            {
                //画梯板踢面线
                dDx = dStepB * i + pt[0];
                dDy = dStepH * i + pt[1];
                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { dUx, dUy, 0 }, new double[] { dUx, dDy, 0 }).Handle);
                //画梯板踏面线
                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { dUx, dDy, 0 }, new double[] { dDx, dDy, 0 }).Handle);
                dUx = dDx; dUy = dDy;
            }

            //画梯板的底边沿
            dDx = dUx = pt[0];
            // The soffit endpoints start at the first corner (pt) and the last tread corner, pt +
            // ((nn − 1)·dStepB, (nn − 1)·dStepH). For nn 10 that is 9 steps away.
            dDy = dUy = pt[1];
            dDx += dStepB * (nn - 1);
            dDy += dStepH * (nn - 1);
            // Vertical thickness is the perpendicular thickness divided by cos(slope). With db
            // 300, dh 150, nn 10 and t 100 before scaling, the run is 2700 and the rise 1350. cos
            // = 2700/3018.7 = 0.894, so the vertical thickness is 111.8. A zero run (nn = 1) gives
            // no finite value.
            dSlabYThick = dSlabT / System.Math.Abs(dDx / System.Math.Sqrt(dDy * dDy + dDx * dDx));
            dUy -= dSlabYThick;
            dDy -= dSlabYThick;
            // The soffit is parallel to the line through the step corners, lowered by dSlabYThick.
            // It is kept in a field so later steps can move its ends and offset it for bars.
            lineSlabBottom = axvdpro.ActiveDocument.Entities.AddLine(new double[] { dUx, dUy, 0 }, new double[] { dDx, dDy, 0 });
            mysel.Add(
                lineSlabBottom.Handle);
        }

        /// <summary>
        /// 绘制左梁
        /// </summary>        
        private void DrawLeftBeamProfile(double[] pt)
        {
            // Types 0 and 1, and any negative index, put the upper beam directly at the last
            // riser. Types 2 and 3 first insert the flat dL3 landing.
            if (nStairType <= 1)
            {
                DrawLeftBeamProfile_AB(pt);
            }
            else
            {
                DrawLeftBeamProfile_CD(pt);
            }
        }

        /// <summary>
        /// 绘制右梁
        /// </summary>      
        private void DrawRightBeamProfile(double[] pt)
        {
            // Types 0 and 2 put the lower beam directly at pt. Every other value inserts the flat
            // dL2 landing.
            if (nStairType == 0 || nStairType == 2)
            {
                DrawRightBeamProfile_AC(pt);
            }
            else
            {
                DrawRightBeamProfile_BD(pt);
            }
        }

        /// <summary>
        /// Draws a five-line break symbol across the cut end of a landing, between U (the top edge)
        /// and D (the bottom edge). L = |UD|, and the straight lead-ins reach L beyond U and L
        /// beyond D. The zigzag apexes lie at one third from each end, pushed 0.75·L to opposite
        /// sides. U (0,0) and D (0,−150) give a symbol 450 long with apexes 112.5 either side.
        /// </summary>
        private void DrawPDX(double dUx, double dUy, double dDx, double dDy)
        {
            double dL = System.Math.Sqrt((dUx - dDx) * (dUx - dDx) + (dUy - dDy) * (dUy - dDy));

            // Direction of the U-to-D line from Degree, in degrees, converted to radians. Adding π
            // gives the direction pointing from U away from D.
            double dAngle = GeometryEngine2D.Degree(new Point2D(dUx, dUy), new Point2D(dDx, dDy)) * System.Math.PI / 180.0;

            // Far end of the upper lead-in, a full L beyond U.
            double dUpArrowPtX = dUx + dL * System.Math.Cos(dAngle + System.Math.PI);
            double dUpArrowPtY = dUy + dL * System.Math.Sin(dAngle + System.Math.PI);

            // Near end of the upper lead-in, L/6 past U toward D, where the zigzag starts.
            double dDownArrowPtX = dUx - dL / 6 * System.Math.Cos(dAngle + System.Math.PI);
            double dDownArrowPtY = dUy - dL / 6 * System.Math.Sin(dAngle + System.Math.PI);

            mysel.Add(axvdpro.ActiveDocument.Entities.
                AddLine(
                new double[] { dUpArrowPtX, dUpArrowPtY, 0 },
                new double[] { dDownArrowPtX, dDownArrowPtY, 0 }).Handle);

            // Point one third of the way from U toward D, shifted 0.75·L to one side to make the
            // first apex.
            double mx = dUx - dL / 3 * System.Math.Cos(dAngle + System.Math.PI);
            double ny = dUy - dL / 3 * System.Math.Sin(dAngle + System.Math.PI);

            double ax = mx + 0.75 * dL * System.Math.Cos(dAngle + System.Math.PI / 2.0);
            double ay = ny + 0.75 * dL * System.Math.Sin(dAngle + System.Math.PI / 2.0);

            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(
                new double[] { dDownArrowPtX, dDownArrowPtY, 0 },
                new double[] { ax, ay, 0 }).Handle);

            // Point one third back from D, shifted 0.75·L to the opposite side to make the second
            // apex. The line a-c crosses UD between the two apexes.
            double bx = dDx - dL / 3 * System.Math.Cos(dAngle);
            double by = dDy - dL / 3 * System.Math.Sin(dAngle);

            double cx = bx - 0.75 * dL * System.Math.Cos(dAngle + System.Math.PI / 2.0);
            double cy = by - 0.75 * dL * System.Math.Sin(dAngle + System.Math.PI / 2.0);

            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(
                new double[] { ax, ay, 0 },
                new double[] { cx, cy, 0 }).Handle);

            // The lower lead-in runs from L beyond D back to L/6 before D, mirroring the upper
            // one.
            double dxN = dDx + dL * System.Math.Cos(dAngle);
            double dyN = dDy + dL * System.Math.Sin(dAngle);

            double dxM = dDx - dL / 6 * System.Math.Cos(dAngle);
            double dyM = dDy - dL / 6 * System.Math.Sin(dAngle);

            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(
                new double[] { cx, cy, 0 },
                new double[] { dxM, dyM, 0 }).Handle);

            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(
                new double[] { dxN, dyN, 0 },
                new double[] { dxM, dyM, 0 }).Handle);
        }

        /// <summary>
        /// 左梁型式A,B
        /// </summary>       
        private void DrawLeftBeamProfile_AB(double[] pt)
        {
            // Starts at the last tread corner, nn − 1 steps from pt, and draws the final riser up
            // to the upper landing top at nn·dStepH.
            double x, y, xup, yup, xdown, ydown;
            x = dStepB * (nn - 1) + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            xup = dStepB * (nn - 1) + pt[0];
            yup = dStepH * (nn) + pt[1];

            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { x, y, 0 }, new double[] { xup, yup, 0 }).Handle);
            // The landing top runs past the beam width and the 200 stub; both are negative, so it
            // extends toward negative x. Its end is the top point of the break symbol.
            xdown = xup + dUpb1 + dConstSlabLength;
            ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);
            double xBreak = xdown, yBreak = ydown;

            // The lower outline starts at the soffit end, dSlabYThick below the last tread corner.
            y = y - dSlabYThick;
            xup = x;
            // Algebraically yup = pt.y + nn·dStepH − dUpc1, so the beam bottom is dc1 below the
            // upper landing top. With nn 10, h 150 and c1 350 it is 1150 above pt.
            yup = y - (dUpc1 - dSlabYThick - dStepH);
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                new double[] { x, y, 0 }, new double[] { xup, yup, 0 }).Handle);

            xdown = xup + dUpb1;
            ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);

            xup = xdown;
            // Rising dUpc1 − dStepH from the beam bottom reaches (nn − 1)·dStepH, so the upper
            // landing is drawn one rise thick; in the example its soffit is at 1350.
            yup = ydown + (dUpc1 - dStepH);
            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(new double[] { xdown, ydown, 0 }, new double[] { xup, yup, 0 }).Handle);

            // The 200 stub past the beam. The break symbol then spans one rise, from the stub's
            // top end to its bottom end.
            xdown = xup + dConstSlabLength;
            ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);
            DrawPDX(xBreak, yBreak, xdown, ydown);
        }

        /// <summary>
        /// 左梁型式C,D
        /// </summary>        
        private void DrawLeftBeamProfile_CD(double[] pt)
        {
            double x, y, xup, yup, xdown, ydown;
            x = dStepB * (nn - 1) + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            xup = dStepB * (nn - 1) + pt[0];
            yup = dStepH * (nn) + pt[1];

            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { x, y, 0 }, new double[] { xup, yup, 0 }).Handle);
            // The landing top now also covers the flat dL3 run before the beam width and the stub.
            xdown = xup + dUpb1 + dStairL3 + dConstSlabLength;
            ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);
            double xBreak = xdown, yBreak = ydown;

            // Far end of the flat landing soffit, level with the last tread corner at (nn −
            // 1)·dStepH.
            xup = x + dStairL3;
            yup = y;

            double x2, y2, x1, y1;

            x2 = ((double[])lineSlabBottom.StartPoint)[0];
            y2 = ((double[])lineSlabBottom.StartPoint)[1];
            x1 = ((double[])lineSlabBottom.EndPoint)[0];
            y1 = ((double[])lineSlabBottom.EndPoint)[1];

            Point2D iNod = new Point2D();

            // The slab soffit's end point is moved to its intersection with that horizontal soffit
            // line, so the inclined and flat soffits meet at one point. The rebar and dimension
            // methods later read the moved end.
            GeometryEngine2D.CrossLineLine(
                new Line2D(
                 new Point2D(x, y),
                 new Point2D(xup, yup)
                ),
                 new Line2D(
                 new Point2D(x2, y2),
                 new Point2D(x1, y1)
                ),
                ref iNod);

            lineSlabBottom.EndPoint = new double[] { iNod.x, iNod.y, ((double[])lineSlabBottom.EndPoint)[2] };
            lineSlabBottom.Invalidate();

            x = iNod.x;
            y = iNod.y;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                 new double[] { x, y, 0 }, new double[] { xup, yup, 0 }).Handle);
            xdown = xup;
            // The beam bottom is again nn·dStepH − dUpc1 above pt, the same as in the A/B variant.
            ydown = yup - (dUpc1 - dStepH);
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                 new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);

            xup = xdown + dUpb1;
            yup = ydown;
            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(new double[] { xdown, ydown, 0 }, new double[] { xup, yup, 0 }).Handle);

            xdown = xup;
            // The outline returns up to the flat soffit level y, then adds the 200 stub and the
            // break across one rise of thickness.
            ydown = y;
            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);

            xup = xdown + dConstSlabLength;
            yup = ydown;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { xdown, ydown, 0 }, new double[] { xup, yup, 0 }).Handle);
            DrawPDX(xBreak, yBreak, xup, yup);
        }

        /// <summary>
        /// 右梁型式A,C
        /// </summary>        
        private void DrawRightBeamProfile_AC(double[] pt)
        {
            double x, y, xup, yup, xdown, ydown;
            x = pt[0]; y = pt[1];
            // Lower landing top: from pt across the beam width and the 200 stub toward positive x.
            // Subtracting the negative stub adds 200.
            xup = x + dDownb2 - dConstSlabLength;
            yup = y;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { x, y, 0 }, new double[] { xup, yup, 0 }).Handle);
            double xBreak = xup, yBreak = yup;
            x = pt[0];
            // The outline below the slab starts at the soffit start and drops to pt.y − dDownc2;
            // the two dSlabYThick terms cancel.
            y = pt[1] - dSlabYThick;
            xup = x;
            yup = y - (dDownc2 - dSlabYThick);
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                new double[] { x, y, 0 }, new double[] { xup, yup, 0 }).Handle);
            xdown = xup + dDownb2;
            ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);
            xup = xdown;
            // The lower landing soffit is dSlabT below pt, so the lower landing is as thick as the
            // slab. The upper one is one rise thick.
            yup = pt[1] - dSlabT;
            mysel.Add(axvdpro.ActiveDocument.Entities
                .AddLine(new double[] { xdown, ydown, 0 }, new double[] { xup, yup, 0 }).Handle);
            xdown = xup - dConstSlabLength;
            ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { xup, yup, 0 }, new double[] { xdown, ydown, 0 }).Handle);
            DrawPDX(xBreak, yBreak, xdown, ydown);
        }

        /// <summary>
        /// 右梁型式B,D 
        /// </summary>        
        private void DrawRightBeamProfile_BD(double[] pt)
        {
            double x, y, xup, yup, xdown, ydown;
            x = pt[0]; y = pt[1];
            // The landing top covers the flat dL2 run, the beam width and the stub.
            xup = x + dDownb2 - dConstSlabLength + dStairL2;
            yup = y;
            mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(new double[] { x, y, 0 }, new double[] { xup, yup, 0 }).Handle);
            double xBreak = xup, yBreak = yup;
            //--以下开始祛除下方多余的线
            double x1, y1, x2, y2;
            // Horizontal lower-landing soffit from pt to pt + dStairL2, dSlabT below the landing
            // top.
            x1 = pt[0]; y1 = pt[1] - dSlabT;
            x2 = pt[0] + dStairL2; y2 = pt[1] - dSlabT;
            double x3, y3, x4, y4;
            x3 = ((double[])lineSlabBottom.StartPoint)[0];
            y3 = ((double[])lineSlabBottom.StartPoint)[1];
            x4 = ((double[])lineSlabBottom.EndPoint)[0];
            y4 = ((double[])lineSlabBottom.EndPoint)[1];
            Point2D iNod = new Point2D();
            // The inclined soffit's start point is moved to where it meets the horizontal landing
            // soffit, joining the two at one point. The flat soffit is then drawn from that point
            // to the beam face at x2.
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x1, y1),
                    new Point2D(x2, y2)),
                    new Line2D(
                    new Point2D(x3, y3),
                    new Point2D(x4, y4)
                    ),
                    ref iNod
                );
            //找到交点，开始更新线的起始点
            lineSlabBottom.StartPoint =
                new double[] { iNod.x, iNod.y, ((double[])lineSlabBottom.StartPoint)[2] };
            lineSlabBottom.Invalidate();
            //--祛除完毕
            mysel.Add(axvdpro.ActiveDocument.Entities.
                    AddLine(new double[] { iNod.x, iNod.y, 0 },
                    new double[] { x2, y2, 0 }).Handle);
            //以下开始绘制右支座
            xup = x2; yup = pt[1] - dDownc2;
            // The beam face drops from the landing soffit to pt.y − dDownc2. The beam bottom then
            // runs dDownb2 toward positive x and rises back to the soffit level.
            mysel.Add(axvdpro.ActiveDocument.Entities.
                    AddLine(new double[] { x2, y2, 0 },
                    new double[] { xup, yup, 0 }).Handle);
            xdown = xup + dDownb2; ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities.
                AddLine(new double[] { xup, yup, 0 },
                new double[] { xdown, ydown, 0 }).Handle);
            xup = xdown; yup = pt[1] - dSlabT;
            mysel.Add(axvdpro.ActiveDocument.Entities.
                AddLine(new double[] { xdown, ydown, 0 },
                new double[] { xup, yup, 0 }).Handle);
            // The 200 stub, then the break across the slab-thick landing.
            xdown = xup - dConstSlabLength; ydown = yup;
            mysel.Add(axvdpro.ActiveDocument.Entities.
                AddLine(new double[] { xup, yup, 0 },
                new double[] { xdown, ydown, 0 }).Handle);
            DrawPDX(xBreak, yBreak, xdown, ydown);
        }

        /// <summary>
        /// 左右梁平台区配筋绘制
        /// </summary>      
        private void DrawStairRebar(double[] pt)
        {
            // Bar lines go on the "钢筋线" layer. Values other than 0–3 draw no bars, but the labels
            // and dimensions are dispatched separately.
            DrawArea.SetActiveLayer2("钢筋线");
            if (nStairType == 0)
            {
                DrawStairRebar_A(pt);
            }
            else if (nStairType == 1)
            {
                DrawStairRebar_B(pt);
            }
            else if (nStairType == 2)
            {
                DrawStairRebar_C(pt);
            }
            else if (nStairType == 3)
            {
                DrawStairRebar_D(pt);
            }
        }

        /// <summary>
        /// 楼梯型式A配筋绘制
        /// </summary>        
        private void DrawStairRebar_A(double[] pt)
        {
            VDrawI5.vdPolyline iPoly;
            double x, y, mx1, my1;
            double x1, y1, x2, y2;
            // Endpoints of the soffit as left by the beam methods. These four values are the base
            // from which each bar line is built by offsetting, until they are reused for the dot
            // groups.
            x1 = ((double[])lineSlabBottom.StartPoint)[0];
            y1 = ((double[])lineSlabBottom.StartPoint)[1];
            x2 = ((double[])lineSlabBottom.EndPoint)[0];
            y2 = ((double[])lineSlabBottom.EndPoint)[1];
            Point2D p1 = new Point2D(x1, y1);
            Point2D p2 = new Point2D(x2, y2);
            // Bottom bar line: the soffit shifted by the cover with LineOffset, applying the same
            // offset at both ends.
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            // Upper cut line is a vertical at x = last tread corner + dUpb1 + dCover, one cover in
            // from the upper beam's far face. It is given by two points with the same x.
            x = dStepB * (nn - 1) + dUpb1 + dCover + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            Point2D iNod = new Point2D();
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2), //底板下边线
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;

            // Lower cut line is a vertical two covers in from the lower beam's far face at pt.x +
            // dDownb2. The bottom bar runs between the two verticals.
            x = dDownb2 - 2 * dCover + pt[0];
            y = -dSlabYThick + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2), //底板下边线
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;

            //1)绘制1#钢筋
            Polyline2D pLine = DrawArea.GetRebarWithHoopPolyLine(2, dCover * 2, dCover, 1, p1, p2);
            // Bar 1, the bottom bar with its hooked ends from the drawing area's helper, is added
            // as one polyline.
            iPoly = Common.AddPolyLine(axvdpro, pLine);
            mysel.Add(iPoly.Handle);

            //1#钢筋标记点
            Point2D midPt = GeometryEngine2D.MovePointByLine(
                new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)),
                new Line2D(p1, p2),
                ApplyScale(-200));

            //2)绘制2#钢筋
            Polyline2D p2Poly = new Polyline2D();
            Polyline2D pLine_2 = null;
            // Bar 2, the top bar at the upper end, lies on the soffit offset by dSlabT − dCover,
            // one cover below the top surface. It is cut at the same upper-beam vertical.
            x = dStepB * (nn - 1) + dUpb1 + dCover + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            //继续计算p1点
            double dOffsetL = 0.25 * (dStepB * (nn - 1));
            // dOffsetL is a quarter of the run. Because dStepB is negative, so is dOffsetL, and
            // subtracting it moves the cut back down the flight. With nn 10 and a run of 2700
            // before scaling, the bar reaches 675 from the last riser.
            x = dStepB * (nn - 1) - dOffsetL + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;

            p2Poly.AddVertex(p1);
            p2Poly.AddVertex(p2);

            // Copies of bar 2's ends, used later for its distribution dots, and a label point 100
            // in from its upper end.
            Point2D p3 = new Point2D(p1);
            Point2D p4 = new Point2D(p2);
            Point2D p5 = GeometryEngine2D.MovePointByLine(p2,
                new Line2D(p2, p1), ApplyScale(100));
            //绘制底部带勾的点
            x = p2.x;
            y = p2.y;
            // Anchorage leg from the bar's upper end down to two covers above the upper beam
            // bottom (nn·dStepH − dUpc1), with a hook.
            mx1 = p2.x; my1 = dStepH * nn - dUpc1 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                    new Point2D(x, y), new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);
            // Negating a polyline bulge reverses the direction of that arc segment, so the hook
            // turns to the other side.
            p2Poly.SetBulge(p2Poly.VertexCount - 3,
                -p2Poly.GetBulge(p2Poly.VertexCount - 3));

            //绘制第二条线
            double lineAngle =
                GeometryEngine2D.Degree(p1, p2) * System.Math.PI / 180.0 +
                   System.Math.PI / 2.0;

            // lineAngle is the bar direction plus 90°, a normal to the slab. The short end leg at
            // bar 2's lower end, half the slab thickness long, is bent along it.
            mx1 = p1.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p1.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p1);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p2Poly);
            mysel.Add(iPoly.Handle);

            //3)绘制3#钢筋
            Polyline2D p3Poly = new Polyline2D();
            // Bar 3, the top bar at the lower end, uses the same offset line. It runs from a
            // quarter of the run up the flight down to one cover inside the lower beam's far face.
            x = dOffsetL + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            x = dDownb2 - dCover + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;

            p3Poly.AddVertex(p1);
            p3Poly.AddVertex(p2);

            Point2D p6 = new Point2D(p1);
            Point2D p7 = new Point2D(p2);
            Point2D p8 = GeometryEngine2D.MovePointByLine(p1,
                new Line2D(p1, p2), ApplyScale(100));
            //绘制底部带勾的点
            x = p1.x;
            y = p1.y;
            // Its anchorage leg drops inside the lower beam to two covers above the beam bottom at
            // pt.y − dDownc2.
            mx1 = dDownb2 - dCover + pt[0]; my1 = -dDownc2 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 2,
                    new Point2D(x, y), new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);
            // The bulge at vertex 1 is negated, flipping that arc.
            p3Poly.SetBulge(1, -p3Poly.GetBulge(1));

            //绘制第二条线
            mx1 = p2.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p2.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            // A short leg, half the slab thickness long, along the slab normal at bar 3's upper
            // end.
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p3Poly);
            mysel.Add(iPoly.Handle);

            //画第4号筋
            double dDist = dCover / 2.0;
            // Bar 4 is drawn as filled dots of radius half the cover: the distribution bars seen
            // in section.
            VDrawI5.vdCircle iCircle;
            // First group: from the soffit midpoint, move 1.5·cover + dDist against the normal,
            // then place dots at 100, 200 and 300 along the slab. The 200 dot is kept as a label
            // anchor.
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x - (3.0 / 2.0 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y - (3.0 / 2.0 * dCover + dDist) * System.Math.Sin(lineAngle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 2 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 2 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            Point2D pt1 = new Point2D(x, y);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 3 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 3 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            //第4号筋横向 第1根
            x1 = p3.x; y1 = p3.y; x2 = p4.x; y2 = p4.y;
            // Second group sits on bar 2: the midpoint of its straight part, moved 0.5·cover +
            // dDist along the normal, with dots at 0 and ±100 along the slab. pt2 is the −100 dot.
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x + (0.5 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y + (0.5 * dCover + dDist) * System.Math.Sin(lineAngle);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { mx1, my1, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 - ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 - ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt2 = new Point2D(x, y);

            //第4号筋横向 第2根
            x1 = p6.x; y1 = p6.y; x2 = p7.x; y2 = p7.y;
            // Third group sits on bar 3 in the same way; pt3 is its +100 dot.
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x + (0.5 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y + (0.5 * dCover + dDist) * System.Math.Sin(lineAngle);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { mx1, my1, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt3 = new Point2D(x, y);

            x = mx1 - ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 - ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            // Label anchors: midPt for bar 1, p5 for bar 2, p8 for bar 3, and one dot from each
            // distribution group.
            DrawRebarComment_A(
                midPt, p5, p8,
                pt2, pt1, pt3
                );
        }

        /// <summary>
        /// 楼梯型式B配筋绘制
        /// </summary>
        private void DrawStairRebar_B(double[] pt)
        {
            // Type B has the flat lower run dL2. Bar 1 turns from the slab bottom into the landing
            // bottom, and an added landing top bar, drawn as bar 4, carries label 5. Bars 3 and 4
            // are also drawn a second time, shifted upward, as separate details.
            VDrawI5.vdPolyline iPoly;
            Polyline2D p1Poly = new Polyline2D();
            Polyline2D pLine_2 = null;

            double x, y, mx1, my1;
            double x1, y1, x2, y2;
            x1 = ((double[])lineSlabBottom.StartPoint)[0];
            y1 = ((double[])lineSlabBottom.StartPoint)[1];
            x2 = ((double[])lineSlabBottom.EndPoint)[0];
            y2 = ((double[])lineSlabBottom.EndPoint)[1];
            Point2D p1 = new Point2D(x1, y1);
            Point2D p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            x = dStepB * (nn - 1) + dUpb1 + dCover + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            Point2D iNod = new Point2D();
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2), //底板下边线
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;

            //1)绘制1号钢筋
            x = -dSlabT + pt[0];
            // Bar 1's lower bend is where the bottom bar line meets a horizontal line one cover
            // above the landing soffit, at pt.y − dSlabT + dCover. Its upper end is then pulled
            // back one cover along the bar.
            y = -dSlabT + dCover + pt[1];
            mx1 = pt[0];
            my1 = y;
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            p2 = GeometryEngine2D.MovePointByLine(p2, new Line2D(p1, p2), -dCover);
            p1Poly.AddVertex(p1);
            p1Poly.AddVertex(p2);

            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 2,
                    p1, p2);
            p1Poly.AddPLine(pLine_2);
            x = p1.x; y = p1.y;
            //右侧钢筋
            mx1 = dStairL2 + dDownb2 - 2 * dCover + pt[0];
            my1 = y;
            // From the bend, the bar continues horizontally through the landing to two covers
            // short of the lower beam's far face, pt.x + dStairL2 + dDownb2, and is hooked there.
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                new Point2D(x, y), new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p1Poly);
            mysel.Add(iPoly.Handle);
            //1#钢筋标记点
            Point2D midPt = GeometryEngine2D.MovePointByLine(
                new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)),
                new Line2D(p1, p2),
                ApplyScale(-200));

            //2)绘制2#钢筋
            Polyline2D p2Poly = new Polyline2D();
            // Bar 2 is built exactly as in type A: a quarter of the run, with its anchorage in the
            // upper beam.
            x = dStepB * (nn - 1) + dUpb1 + dCover + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            //继续计算p1点
            double dOffsetL = 0.25 * (dStepB * (nn - 1));
            x = dStepB * (nn - 1) - dOffsetL + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            p2Poly.AddVertex(p1);
            p2Poly.AddVertex(p2);

            Point2D p3 = new Point2D(p1);
            Point2D p4 = new Point2D(p2);
            Point2D p5 = GeometryEngine2D.MovePointByLine(p2,
                new Line2D(p2, p1), ApplyScale(100));
            //绘制底部带勾的点
            x = p2.x; y = p2.y;
            mx1 = p2.x; my1 = dStepH * nn - dUpc1 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                    new Point2D(x, y), new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);
            p2Poly.SetBulge(p2Poly.VertexCount - 3,
                -p2Poly.GetBulge(p2Poly.VertexCount - 3));
            //绘制第二条线
            double lineAngle =
                GeometryEngine2D.Degree(p1, p2) * System.Math.PI / 180.0 +
                   System.Math.PI / 2.0;
            mx1 = p1.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p1.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p1);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p2Poly);
            mysel.Add(iPoly.Handle);

            //3)绘制3号钢筋
            Polyline2D p3Poly = new Polyline2D();
            // Bar 3 reaches one fifth of the run up the flight, against the quarter used for bar
            // 2.
            dOffsetL = 0.2 * (dStepB * (nn - 1));
            x = dOffsetL + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            // Its lower bend is where the top bar line meets the horizontal one cover above the
            // landing soffit. From there it runs horizontally into the lower beam, like bar 1.
            x = -dSlabT + pt[0];
            y = -dSlabT + dCover + pt[1];
            mx1 = pt[0]; my1 = y;
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            p3Poly.AddVertex(p1);
            p3Poly.AddVertex(p2);

            Point2D p6 = GeometryEngine2D.MovePointByLine(p2,
                new Line2D(p2, p1), ApplyScale(100));
            x = p1.x; y = p1.y;
            mx1 = dStairL2 + dDownb2 - 2 * dCover + pt[0]; my1 = y;
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            // Anchor 1750 above the middle of the horizontal leg. It carries mark 3 and, 500
            // higher, mark 5, which sit above the detail copies shifted by 1500 and 2000.
            Point2D midPt2 = new Point2D(0.5 * (x + mx1),
                0.5 * (y + my1) + ApplyScale(1750));

            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                    new Point2D(x, y), new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            //绘制第二条线
            mx1 = p2.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p2.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p3Poly);
            mysel.Add(iPoly.Handle);

            // A copy of bar 3, shifted up by 1500, is drawn as a separate detail.
            var p31Poly = p3Poly.Clone() as Polyline2D;
            p31Poly.Move(new Vector2D(0, ApplyScale(1500)));
            iPoly = Common.AddPolyLine(axvdpro, p31Poly);
            mysel.Add(iPoly.Handle);

            //4)绘制4#钢筋 
            Polyline2D p4Poly = new Polyline2D();
            // Bar 4, the landing top bar, starts from the bottom bar line. p7 is where that line
            // crosses a horizontal one cover below the landing top.
            Point2D p7 = new Point2D(x1, y1);
            Point2D p8 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p7, ref p8, -dCover, -dCover);
            x = dStairL2 + dDownb2 - 2 * dCover + pt[0];
            y = -dCover + pt[1];
            mx1 = pt[0];
            my1 = y;
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p7, p8),
                ref iNod);
            p7.x = iNod.x;
            p7.y = iNod.y;

            // p8 is where the normal through bar 3's upper end meets the bottom bar line, pulled
            // back one cover. The hook at p8 takes its direction from a point one more cover back.
            x = p2.x;
            y = p2.y;
            mx1 = p2.x + System.Math.Cos(lineAngle);
            my1 = p2.y + System.Math.Sin(lineAngle);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p7, p8),
                ref iNod);
            p8.x = iNod.x;
            p8.y = iNod.y;
            p8 = GeometryEngine2D.MovePointByLine(p8, new Line2D(p7, p8), -dCover);

            p4Poly.AddVertex(p7);
            p4Poly.AddVertex(p8);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 2,
                GeometryEngine2D.MovePointByLine(p8, new Line2D(p7, p8), -dCover), p8);
            p4Poly.AddPLine(pLine_2);

            // A horizontal top leg runs from one cover inside the lower beam's far face to p7, and
            // a second leg drops from there to two covers above the beam bottom.
            x = dStairL2 + dDownb2 - dCover + pt[0];
            y = -dCover + pt[1];
            mx1 = p7.x;
            my1 = y;
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);

            mx1 = x;
            my1 = -dDownc2 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);

            // Label anchor three covers inside that corner; DrawRebarComment_B labels it 5.
            Point2D midPt3 = new Point2D(x - 3 * dCover, y);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(
                2, dCover * 2, dCover, 2,
                new Point2D(x, y),
                new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);

            p4Poly.SetBulge(1, -p4Poly.GetBulge(1));

            iPoly = Common.AddPolyLine(axvdpro, p4Poly);
            mysel.Add(iPoly.Handle);

            // Detail copy of bar 4, shifted up 2000.
            var p41Poly = p4Poly.Clone() as Polyline2D;
            p41Poly.Move(new Vector2D(0, ApplyScale(2000)));
            iPoly = Common.AddPolyLine(axvdpro, p41Poly);
            mysel.Add(iPoly.Handle);

            //画分布筋
            double dDist = dCover / 2.0;
            // Distribution dots on the soffit and on bar 2 are placed as in type A.
            VDrawI5.vdCircle iCircle;
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x - (3.0 / 2.0 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y - (3.0 / 2.0 * dCover + dDist) * System.Math.Sin(lineAngle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 2 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 2 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            Point2D pt1 = new Point2D(x, y);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 3 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 3 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            //分布筋横向 第1根
            x1 = p3.x; y1 = p3.y; x2 = p4.x; y2 = p4.y;
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x + (0.5 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y + (0.5 * dCover + dDist) * System.Math.Sin(lineAngle);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { mx1, my1, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 - ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 - ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt2 = new Point2D(x, y);

            //平台分布筋
            x = 0.5 * dStairL2 + pt[0];
            // Landing distribution dots lie one cover plus dDist below the landing top, at the
            // middle of the dL2 run and ±100 from it. pt3 is the −100 dot.
            y = -dCover - dDist + pt[1];
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x + ApplyScale(100), y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x - ApplyScale(100), y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt3 = new Point2D(x - ApplyScale(100), y);

            // Labels: bar 1, bar 2 at p5, bar 3 at p6, three dot groups, and bar 4 as label 5 at
            // midPt3. Then come the numbered marks over the detail copies.
            DrawRebarComment_B(
                midPt, p5, p6,
                pt2, pt1, pt3, midPt3
                );
            // Marks are placed at midPt2, with the second one 500 higher.
            CommonDrawNum(midPt2, 3);
            //绘制平台箍筋上方的符号
            CommonDrawNum(new Point2D(midPt2.x, midPt2.y + ApplyScale(500)), 5);
        }

        /// <summary>
        /// 楼梯型式C配筋绘制
        /// </summary>        
        private void DrawStairRebar_C(double[] pt)
        {
            // Type C has the flat upper run dL3. Bar 1 runs along the bottom and carries on into
            // the upper landing top and the upper beam. Bars 2 and 3 are the upper-end top bars,
            // bar 4 is the lower-end top bar, and all three reach one fifth of the run.
            VDrawI5.vdPolyline iPoly;
            Polyline2D p1Poly = new Polyline2D();
            Polyline2D pLine_2 = null;

            double x, y, mx1, my1;
            double x1, y1, x2, y2;
            x1 = ((double[])lineSlabBottom.StartPoint)[0];
            y1 = ((double[])lineSlabBottom.StartPoint)[1];
            x2 = ((double[])lineSlabBottom.EndPoint)[0];
            y2 = ((double[])lineSlabBottom.EndPoint)[1];
            Point2D p1 = new Point2D(x1, y1);
            Point2D p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            // Bar 1's upper bend: the bottom bar line is carried to a horizontal line one cover
            // below the upper landing top at nn·dStepH.
            x = dStepB * nn + pt[0];
            y = dStepH * nn - dCover + pt[1];
            mx1 = pt[0]; my1 = y;
            Point2D iNod = new Point2D();
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2), //底板下边线
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;

            // Lower end one cover inside the lower beam's far face. The label point is taken here,
            // and then the end is moved two covers toward p2.
            x = dDownb2 - dCover + pt[0];
            y = -dSlabYThick + pt[1];
            mx1 = x; my1 = dStepH * nn + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            Point2D midPt = GeometryEngine2D.MovePointByLine(
                new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)),
                new Line2D(p1, p2),
                ApplyScale(-200));

            // The end is moved two covers along the bar, after midPt has already been taken.
            p1 = GeometryEngine2D.MovePointByLine(p1, new Line2D(p1, p2), 2 * dCover);

            //1)绘制1#钢筋
            p1Poly.AddVertex(p1);
            p1Poly.AddVertex(p2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                    p2, p1);
            p1Poly.AddPLine(pLine_2);

            // From the bend, the bar runs along the upper landing top to one cover inside the
            // upper beam's far face. It then drops to two covers above the beam bottom and is
            // hooked.
            mx1 = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover + pt[0];
            my1 = dStepH * nn - dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);

            x = mx1; y = dStepH * nn - dUpc1 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);

            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                    new Point2D(mx1, my1), new Point2D(x, y));
            p1Poly.AddPLine(pLine_2);
            p1Poly.SetBulge(p1Poly.VertexCount - 3,
               -p1Poly.GetBulge(p1Poly.VertexCount - 3));

            iPoly = Common.AddPolyLine(axvdpro, p1Poly);
            mysel.Add(iPoly.Handle);

            //2)绘制2#钢筋
            Polyline2D p2Poly = new Polyline2D();
            // Bar 2 is cut at the same upper height (nn·dStepH − dCover) and at one fifth of the
            // run down the flight.
            x = dStepB * (nn - 1) + pt[0];
            y = dStepH * nn - dCover + pt[1];
            mx1 = dStepB * nn + pt[0]; my1 = y;
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            //继续计算p1点
            double dOffsetL1 = 0.2 * (dStepB * (nn - 1));
            // dOffsetL1 is a fifth of the run, negative like dStepB, and is shared by bars 2, 3
            // and 4.
            x = dStepB * (nn - 1) - dOffsetL1 + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            Point2D p3 = new Point2D(p1);
            Point2D p4 = new Point2D(p2);
            p2Poly.AddVertex(p1);
            p2Poly.AddVertex(p2);

            // Anchor 1750 above bar 2's middle, for mark 2 and, 500 higher, mark 5.
            Point2D midPt2 = new Point2D(
                0.5 * (p1.x + p2.x),
                0.5 * (p1.y + p2.y) + ApplyScale(1750)
                );
            Point2D p5 = GeometryEngine2D.MovePointByLine(p2,
                new Line2D(p2, p1), ApplyScale(100));
            mx1 = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover + pt[0];
            my1 = dStepH * nn - dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);

            x = mx1;
            y = dStepH * nn - dUpc1 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1,
                    new Point2D(mx1, my1), new Point2D(x, y));
            p2Poly.AddPLine(pLine_2);
            p2Poly.SetBulge(p2Poly.VertexCount - 3,
               -p2Poly.GetBulge(p2Poly.VertexCount - 3));
            //绘制第二条线
            double lineAngle =
                GeometryEngine2D.Degree(p1, p2) * System.Math.PI / 180.0 +
                   System.Math.PI / 2.0;

            mx1 = p1.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p1.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p1);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p2Poly);
            mysel.Add(iPoly.Handle);

            // Detail copy of bar 2, shifted up 1500.
            var p21Poly = p2Poly.Clone() as Polyline2D;
            p21Poly.Move(new Vector2D(0, ApplyScale(1500)));
            iPoly = Common.AddPolyLine(axvdpro, p21Poly);
            mysel.Add(iPoly.Handle);

            //3)绘制3#钢筋
            Polyline2D p3Poly = new Polyline2D();
            // Bar 3 uses the same top bar line, but its bend is one cover above the upper landing
            // soffit at (nn − 1)·dStepH. It runs horizontally to two covers inside the upper
            // beam's far face and is hooked there.
            x = dStepB * (nn - 1) + pt[0];
            y = dStepH * (nn - 1) + dCover + pt[1];
            mx1 = dStepB * nn + pt[0]; my1 = y;
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            x = dStepB * (nn - 1) - dOffsetL1 + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            p3Poly.AddVertex(p1);
            p3Poly.AddVertex(p2);

            mx1 = dStepB * (nn - 1) + dStairL3 + dUpb1 + 2 * dCover + pt[0];
            my1 = dStepH * (nn - 1) + dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2,
                p2, new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            // Label anchor moved back across the beam width plus two covers. dUpb1 is negative, so
            // subtracting it moves toward positive x.
            Point2D midPt3 = new Point2D(mx1 - dUpb1 + 2 * dCover, my1);

            //绘制第二条线
            mx1 = p1.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p1.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p1);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p3Poly);
            mysel.Add(iPoly.Handle);

            // Detail copy of bar 3, shifted up 2000.
            var p32Poly = p3Poly.Clone() as Polyline2D;
            p32Poly.Move(new Vector2D(0, ApplyScale(2000)));
            iPoly = Common.AddPolyLine(axvdpro, p32Poly);
            mysel.Add(iPoly.Handle);

            //4)绘制4#钢筋 
            Polyline2D p4Poly = new Polyline2D();
            // Bar 4 runs from a fifth up the flight into the lower beam, built like bar 3 of type
            // A.
            x = dOffsetL1 + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            x = dDownb2 - dCover + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            p4Poly.AddVertex(p1);
            p4Poly.AddVertex(p2);

            Point2D p6 = new Point2D(p1);
            Point2D p7 = new Point2D(p2);
            Point2D p8 = GeometryEngine2D.MovePointByLine(p1,
                new Line2D(p1, p2), ApplyScale(100));
            //绘制底部带勾的点
            x = p1.x;
            y = p1.y;
            mx1 = dDownb2 - dCover + pt[0]; my1 = -dDownc2 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 2,
                    new Point2D(x, y), new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);
            p4Poly.SetBulge(1, -p4Poly.GetBulge(1));

            //绘制第二条线
            mx1 = p2.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p2.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p4Poly);
            mysel.Add(iPoly.Handle);

            //画分布筋
            double dDist = dCover / 2.0;
            VDrawI5.vdCircle iCircle;
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x - (3.0 / 2.0 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y - (3.0 / 2.0 * dCover + dDist) * System.Math.Sin(lineAngle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 2 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 2 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            Point2D pt1 = new Point2D(x, y);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 3 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 3 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            //分布筋横向 第1根
            x1 = p3.x; y1 = p3.y; x2 = p4.x; y2 = p4.y;
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x + (0.5 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y + (0.5 * dCover + dDist) * System.Math.Sin(lineAngle);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { mx1, my1, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 - ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 - ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt2 = new Point2D(x, y);

            //分布筋横向 第2根
            x1 = p6.x; y1 = p6.y; x2 = p7.x; y2 = p7.y;
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x + (0.5 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y + (0.5 * dCover + dDist) * System.Math.Sin(lineAngle);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { mx1, my1, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt3 = new Point2D(x, y);

            x = mx1 - ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 - ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            // Labels: bar 1, bar 2 at p5, bar 4 at p8 as label 3, three dot groups, and bar 3 as
            // label 5 at midPt3.
            DrawRebarComment_C(
                midPt, p5, p8,
                pt2, pt1, pt3, midPt3
                );

            // Marks 2 and 5 are placed over the detail copies of bars 2 and 3.
            CommonDrawNum(midPt2, 2);
            //绘制平台箍筋上方的符号
            CommonDrawNum(new Point2D(midPt2.x, midPt2.y + ApplyScale(500)), 5);
        }

        /// <summary>
        /// 楼梯型式D配筋绘制
        /// </summary>       
        private void DrawStairRebar_D(double[] pt)
        {
            // Type D has both flat runs. Bar 1 runs from the lower landing bottom along the soffit
            // into the upper landing top. Bars 2 and 3 are the upper-end bars of type C, bar 4 the
            // lower top bar of type B's bar 3, and bar 5 the lower landing top bar.
            VDrawI5.vdPolyline iPoly;
            Polyline2D p1Poly = new Polyline2D();
            Polyline2D pLine_2 = null;

            double x, y, mx1, my1;
            double x1, y1, x2, y2;
            x1 = ((double[])lineSlabBottom.StartPoint)[0];
            y1 = ((double[])lineSlabBottom.StartPoint)[1];
            x2 = ((double[])lineSlabBottom.EndPoint)[0];
            y2 = ((double[])lineSlabBottom.EndPoint)[1];
            Point2D p1 = new Point2D(x1, y1);
            Point2D p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dCover, -dCover);
            // Upper bend as in type C: one cover below the upper landing top.
            x = dStepB * nn + pt[0];
            y = dStepH * nn - dCover + pt[1];
            mx1 = pt[0]; my1 = y;
            Point2D iNod = new Point2D();
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2), //底板下边线
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;

            // Lower bend as in type B: one cover above the lower landing soffit.
            x = -dSlabT + pt[0];
            y = -dSlabT + dCover + pt[1];
            mx1 = pt[0];
            my1 = y;
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;

            //1)绘制1#钢筋
            p1Poly.AddVertex(p1);
            p1Poly.AddVertex(p2);

            // Upper leg along the upper landing top into the upper beam, then down and hooked.
            mx1 = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover + pt[0];
            my1 = dStepH * nn - dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);

            x = mx1;
            y = dStepH * nn - dUpc1 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                    new Point2D(mx1, my1), new Point2D(x, y));
            p1Poly.AddPLine(pLine_2);
            p1Poly.SetBulge(p1Poly.VertexCount - 3,
               -p1Poly.GetBulge(p1Poly.VertexCount - 3));

            // Lower leg along the landing bottom to two covers short of the lower beam's far face,
            // hooked.
            x = p1.x;
            y = p1.y;
            mx1 = dStairL2 + dDownb2 - 2 * dCover + pt[0]; my1 = y;
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                new Point2D(x, y), new Point2D(mx1, my1));
            p1Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p1Poly);
            mysel.Add(iPoly.Handle);
            //1#钢筋标记点
            Point2D midPt = GeometryEngine2D.MovePointByLine(
                new Point2D(0.5 * (p1.x + p2.x), 0.5 * (p1.y + p2.y)),
                new Line2D(p1, p2),
                ApplyScale(-200));

            //2)绘制2#钢筋
            Polyline2D p2Poly = new Polyline2D();
            // Bar 2 is built as in type C, a fifth of the run.
            x = dStepB * (nn - 1) + pt[0];
            y = dStepH * nn - dCover + pt[1];
            mx1 = dStepB * nn + pt[0]; my1 = y;
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            //继续计算p1点
            double dOffsetL1 = 0.2 * (dStepB * (nn - 1));
            x = dStepB * (nn - 1) - dOffsetL1 + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            Point2D p3 = new Point2D(p1);
            Point2D p4 = new Point2D(p2);
            p2Poly.AddVertex(p1);
            p2Poly.AddVertex(p2);

            Point2D midPt2 = new Point2D(
                0.5 * (p1.x + p2.x),
                0.5 * (p1.y + p2.y) + ApplyScale(1750)
                );
            Point2D p5 = GeometryEngine2D.MovePointByLine(p2,
                new Line2D(p2, p1), ApplyScale(100));

            mx1 = dStepB * (nn - 1) + dStairL3 + dUpb1 + dCover + pt[0];
            my1 = dStepH * nn - dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);

            x = mx1;
            y = dStepH * nn - dUpc1 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 1,
                    new Point2D(mx1, my1), new Point2D(x, y));
            p2Poly.AddPLine(pLine_2);
            p2Poly.SetBulge(p2Poly.VertexCount - 3,
               -p2Poly.GetBulge(p2Poly.VertexCount - 3));
            //绘制第二条线
            double lineAngle =
                GeometryEngine2D.Degree(p1, p2) * System.Math.PI / 180.0 +
                   System.Math.PI / 2.0;

            mx1 = p1.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p1.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p1);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p2Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p2Poly);
            mysel.Add(iPoly.Handle);

            var p21Poly = p2Poly.Clone() as Polyline2D;
            p21Poly.Move(new Vector2D(0, ApplyScale(1500)));
            iPoly = Common.AddPolyLine(axvdpro, p21Poly);
            mysel.Add(iPoly.Handle);

            //3)绘制3#钢筋
            Polyline2D p3Poly = new Polyline2D();
            // Bar 3 is built as in type C, bending one cover above the upper landing soffit.
            x = dStepB * (nn - 1) + pt[0];
            y = dStepH * (nn - 1) + dCover + pt[1];
            mx1 = dStepB * nn + pt[0]; my1 = y;
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            x = dStepB * (nn - 1) - dOffsetL1 + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            p3Poly.AddVertex(p1);
            p3Poly.AddVertex(p2);

            mx1 = dStepB * (nn - 1) + dStairL3 + dUpb1 + 2 * dCover + pt[0];
            my1 = dStepH * (nn - 1) + dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, 2 * dCover, dCover, 2,
                p2, new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            Point2D midPt3 = new Point2D(mx1 - dUpb1 + 2 * dCover, my1);

            mx1 = p1.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p1.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p1);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p3Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p3Poly);
            mysel.Add(iPoly.Handle);

            var p32Poly = p3Poly.Clone() as Polyline2D;
            p32Poly.Move(new Vector2D(0, ApplyScale(2000)));
            iPoly = Common.AddPolyLine(axvdpro, p32Poly);
            mysel.Add(iPoly.Handle);

            //4)绘制4#钢筋
            Polyline2D p4Poly = new Polyline2D();
            // Bar 4, the lower top bar, runs from a fifth up the flight into the landing bottom
            // and the lower beam.
            x = dOffsetL1 + pt[0];
            y = dStepH * (nn - 1) + pt[1];
            mx1 = x; my1 = dStepH * (nn) + pt[1];
            p1 = new Point2D(x1, y1);
            p2 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p1, ref p2, -dSlabT + dCover, -dSlabT + dCover);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p2.x = iNod.x;
            p2.y = iNod.y;
            // Lower bend: the horizontal line one cover above the lower landing soffit.
            x = -dSlabT + pt[0];
            y = -dSlabT + dCover + pt[1];
            mx1 = pt[0]; my1 = y;
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p1, p2),
                ref iNod);
            p1.x = iNod.x;
            p1.y = iNod.y;
            p4Poly.AddVertex(p1);
            p4Poly.AddVertex(p2);

            Point2D p6 = GeometryEngine2D.MovePointByLine(p2,
                new Line2D(p2, p1), ApplyScale(100));
            x = p1.x; y = p1.y;
            mx1 = dStairL2 + dDownb2 - 2 * dCover + pt[0]; my1 = y;
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);

            // Anchor 1750 above the horizontal leg, for marks 3 and 6.
            Point2D midPt4 = new Point2D(0.5 * (x + mx1),
                0.5 * (y + my1) + ApplyScale(1750));

            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 1,
                    new Point2D(x, y), new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);

            mx1 = p2.x + 0.5 * dSlabT * System.Math.Cos(lineAngle);
            my1 = p2.y + 0.5 * dSlabT * System.Math.Sin(lineAngle);

            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(p2);
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p4Poly.AddPLine(pLine_2);

            iPoly = Common.AddPolyLine(axvdpro, p4Poly);
            mysel.Add(iPoly.Handle);

            // Detail copy of bar 4, shifted up 1500.
            var p41Poly = p4Poly.Clone() as Polyline2D;
            p41Poly.Move(new Vector2D(0, ApplyScale(1500)));
            iPoly = Common.AddPolyLine(axvdpro, p41Poly);
            mysel.Add(iPoly.Handle);

            //5)绘制5#钢筋
            Polyline2D p5Poly = new Polyline2D();
            // Bar 5, the landing top bar, is built as bar 4 of type B.
            Point2D p7 = new Point2D(x1, y1);
            Point2D p8 = new Point2D(x2, y2);
            GeometryEngine2D.LineOffset(ref p7, ref p8, -dCover, -dCover);
            x = dStairL2 + dDownb2 - 2 * dCover + pt[0];
            y = -dCover + pt[1];
            mx1 = pt[0];
            my1 = y;
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p7, p8),
                ref iNod);
            p7.x = iNod.x;
            p7.y = iNod.y;

            x = p2.x;
            y = p2.y;
            mx1 = p2.x + System.Math.Cos(lineAngle);
            my1 = p2.y + System.Math.Sin(lineAngle);
            GeometryEngine2D.CrossLineLine(
                new Line2D(new Point2D(x, y), new Point2D(mx1, my1)),
                new Line2D(p7, p8),
                ref iNod);
            p8.x = iNod.x;
            p8.y = iNod.y;
            p8 = GeometryEngine2D.MovePointByLine(p8, new Line2D(p7, p8), -dCover);

            p5Poly.AddVertex(p7);
            p5Poly.AddVertex(p8);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(2, dCover * 2, dCover, 2,
                GeometryEngine2D.MovePointByLine(p8, new Line2D(p7, p8), -dCover), p8);
            p5Poly.AddPLine(pLine_2);

            x = dStairL2 + dDownb2 - dCover + pt[0];
            y = -dCover + pt[1];
            mx1 = p7.x;
            my1 = y;
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p5Poly.AddPLine(pLine_2);

            mx1 = x;
            my1 = -dDownc2 + 2 * dCover + pt[1];
            pLine_2 = new Polyline2D();
            pLine_2.AddVertex(new Point2D(x, y));
            pLine_2.AddVertex(new Point2D(mx1, my1));
            p5Poly.AddPLine(pLine_2);

            // Label anchor three covers inside the corner, labelled 6.
            Point2D midPt5 = new Point2D(x - 3 * dCover, y);
            pLine_2 = DrawArea.GetRebarHoopPolyLine(
                2, dCover * 2, dCover, 2,
                new Point2D(x, y),
                new Point2D(mx1, my1));
            p5Poly.AddPLine(pLine_2);

            p5Poly.SetBulge(1, -p5Poly.GetBulge(1));

            iPoly = Common.AddPolyLine(axvdpro, p5Poly);
            mysel.Add(iPoly.Handle);

            // Detail copy of bar 5, shifted up 2000.
            var p51Poly = p5Poly.Clone() as Polyline2D;
            p51Poly.Move(new Vector2D(0, ApplyScale(2000)));
            iPoly = Common.AddPolyLine(axvdpro, p51Poly);
            mysel.Add(iPoly.Handle);

            //画分布筋
            double dDist = dCover / 2.0;
            VDrawI5.vdCircle iCircle;
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x - (3.0 / 2.0 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y - (3.0 / 2.0 * dCover + dDist) * System.Math.Sin(lineAngle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 2 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 2 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            Point2D pt1 = new Point2D(x, y);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + 3 * ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + 3 * ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            //分布筋横向 第1根
            x1 = p3.x; y1 = p3.y; x2 = p4.x; y2 = p4.y;
            x = 0.5 * (x1 + x2); y = 0.5 * (y1 + y2);
            mx1 = x + (0.5 * dCover + dDist) * System.Math.Cos(lineAngle);
            my1 = y + (0.5 * dCover + dDist) * System.Math.Sin(lineAngle);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { mx1, my1, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 + ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 + ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            x = mx1 - ApplyScale(100) * System.Math.Cos(lineAngle - System.Math.PI / 2.0);
            y = my1 - ApplyScale(100) * System.Math.Sin(lineAngle - System.Math.PI / 2.0);
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt2 = new Point2D(x, y);

            //平台分布筋
            x = 0.5 * dStairL2 + pt[0];
            // Landing dots lie one cover plus dDist below the landing top, at the middle of dL2
            // and ±100 from it.
            y = -dCover - dDist + pt[1];
            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x, y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x + ApplyScale(100), y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);

            iCircle = axvdpro.ActiveDocument.Entities.AddCircle(new double[] { x - ApplyScale(100), y, 0 }, dDist);
            iCircle.FillMode = VDrawI5.VdConstFill.VdRender;
            mysel.Add(iCircle.Handle);
            Point2D pt3 = new Point2D(x - ApplyScale(100), y);

            // Labels: p5 (bar 2) gets 2, p6 (bar 4) gets 3, midPt3 (bar 3) gets 5, and midPt5 (bar
            // 5) gets 6.
            DrawRebarComment_D(
                midPt, p5, p6,
                pt2, pt1, pt3,
                midPt3,
                midPt5
                );
            // Marks 2 and 5 go over the bar 2 and bar 3 detail copies, and marks 3 and 6 over the
            // bar 4 and bar 5 copies.
            CommonDrawNum(midPt2, 2);
            //绘制平台箍筋上方的符号
            CommonDrawNum(new Point2D(midPt2.x, midPt2.y + ApplyScale(500)), 5);
            CommonDrawNum(midPt4, 3);
            CommonDrawNum(new Point2D(midPt4.x, midPt4.y + ApplyScale(500)), 6);
        }

        /// <summary>
        /// Draws a numbered bar mark: a circle of radius ApplyScale(65) centred on pt, with the
        /// number centred inside at text height ApplyScale(100). The circle is created through
        /// axvdpro and the text through DrawArea.VirtualVdraw, and both handles go into mysel.
        /// </summary>
        private void CommonDrawNum(Point2D pt, int nNum)
        {
            double dTextSize = ApplyScale(100);
            double dCriX = ApplyScale(65);
            double[] pt_1 = new double[3];
            double[] pt_3 = new double[]{pt.x,pt.y,0};
            mysel.Add(axvdpro.ActiveDocument.Entities.AddCircle(
          pt_3, dCriX).Handle);

            pt_1[0] = pt.x; pt_1[1] = pt.y;
            VDrawI5.vdText curtext = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
string.Format("{0}", nNum), pt_1, dTextSize);
            curtext.HorJustify = VDrawI5.VdConstHorJust.vdTextHorCenter;
            curtext.VerJustify = VDrawI5.VdConstVerJust.vdTextVerCenter;
            curtext.Invalidate();
            mysel.Add(curtext.Handle);
        }

        /// <summary>
        /// Draws a leader label with the bar text and a numbered circle. Type 1 goes up 300, then
        /// right 600. Type 2 goes down 300, then left 600. Type 3 goes down 600, then right 600.
        /// Any other type draws nothing. All lengths pass through ApplyScale.
        /// </summary>
        private void CommonDraw(Point2D pt, int nNum, string str, int type)
        {
            double dEdgLength1 = ApplyScale(300);

            double dTextSize = ApplyScale(100);
            double dCriX = ApplyScale(65);
            double[] stPoint;
            VDrawI5.vdText curtext;

            double[] stPoint1;
            VDrawI5.vdText curtext1;

            double[] stPoint2;
            VDrawI5.vdText curtext2;
            if (type == 1)
            {

                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                  new double[] { pt.x, pt.y, 0 },
                      new double[] { pt.x, pt.y + dEdgLength1, 0 }).Handle);

                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                new double[] { pt.x, pt.y + dEdgLength1, 0 },
                    new double[] { pt.x + 2.0 * dEdgLength1, pt.y + dEdgLength1,
 0 }
                    ).Handle);

                stPoint = new double[3];
                stPoint[0] = pt.x + 2.0 * dEdgLength1;
                stPoint[1] = pt.y + dEdgLength1;
                stPoint[2] = 0;

                curtext = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
                 str, stPoint, dTextSize);
                curtext.HorJustify = VDrawI5.VdConstHorJust.vdTextHorRight;
                curtext.VerJustify = VDrawI5.VdConstVerJust.vdTextVerBottom;
                curtext.Invalidate();
                mysel.Add(curtext.Handle);

                // The circle centre is one radius past the leader end, so the circle touches it,
                // and the number is centred in it.
                mysel.Add(axvdpro.ActiveDocument.Entities.AddCircle(
                    new double[] { pt.x + 2.0 * dEdgLength1 + dCriX, pt.y +
 dEdgLength1, 0 }
                    , dCriX).Handle);
                stPoint[0] = pt.x + 2.0 * dEdgLength1 + dCriX;
                stPoint[1] = pt.y + dEdgLength1;
                curtext = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
         string.Format("{0}", nNum), stPoint, dTextSize);
                curtext.HorJustify = VDrawI5.VdConstHorJust.vdTextHorCenter;
                curtext.VerJustify = VDrawI5.VdConstVerJust.vdTextVerCenter;
                curtext.Invalidate();
                mysel.Add(curtext.Handle);
            }
            else if (type == 2)
            {
                // Mirror of type 1 downward and to the left. The text is left-aligned at the
                // leader end, and the circle sits before it.
                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                new double[] { pt.x, pt.y, 0 },
                    new double[] { pt.x, pt.y - dEdgLength1, 0 }).Handle);

                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                        new double[] { pt.x, pt.y - dEdgLength1, 0 },
                        new double[] { pt.x - 2.0 * dEdgLength1, pt.y - dEdgLength1, 0 }
                        ).Handle);

                stPoint1 = new double[3];
                stPoint1[0] = pt.x - 2.0 * dEdgLength1;
                stPoint1[1] = pt.y - dEdgLength1;
                stPoint1[2] = 0;

                curtext1 = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
                     str, stPoint1, dTextSize);
                curtext1.HorJustify = VDrawI5.VdConstHorJust.vdTextHorLeft;
                curtext1.VerJustify = VDrawI5.VdConstVerJust.vdTextVerBottom;
                curtext1.Invalidate();
                mysel.Add(curtext1.Handle);

                mysel.Add(axvdpro.ActiveDocument.Entities.AddCircle(
                    new double[] { pt.x - 2.0 * dEdgLength1 - dCriX, pt.y -
    dEdgLength1, 0 }
                        , dCriX).Handle);
                stPoint1[0] = pt.x - 2.0 * dEdgLength1 - dCriX;
                stPoint1[1] = pt.y - dEdgLength1;
                curtext1 = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
    string.Format("{0}", nNum), stPoint1, dTextSize);
                curtext1.HorJustify = VDrawI5.VdConstHorJust.vdTextHorCenter;
                curtext1.VerJustify = VDrawI5.VdConstVerJust.vdTextVerCenter;
                curtext1.Invalidate();
                mysel.Add(curtext1.Handle);
            }
            else if (type == 3)
            {
                // Like type 1, but dropping twice as far, 600, before turning right.
                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                    new double[] { pt.x, pt.y, 0 },
                        new double[] { pt.x, pt.y - 2.0 * dEdgLength1, 0 }).Handle);

                mysel.Add(axvdpro.ActiveDocument.Entities.AddLine(
                  new double[] { pt.x, pt.y - 2.0 * dEdgLength1, 0 },
                   new double[] { pt.x + 2.0 * dEdgLength1, pt.y - 2.0 * dEdgLength1,
 0 }
                   ).Handle);

                stPoint2 = new double[3];
                stPoint2[0] = pt.x + 2.0 * dEdgLength1;
                stPoint2[1] = pt.y - 2.0 * dEdgLength1;
                stPoint2[2] = 0;

                curtext2 = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
                     str, stPoint2, dTextSize);
                curtext2.HorJustify = VDrawI5.VdConstHorJust.vdTextHorRight;
                curtext2.VerJustify = VDrawI5.VdConstVerJust.vdTextVerBottom;
                curtext2.Invalidate();
                mysel.Add(curtext2.Handle);

                mysel.Add(axvdpro.ActiveDocument.Entities.AddCircle(
                    new double[] { pt.x + 2.0 * dEdgLength1 + dCriX, pt.y -
    2.0 * dEdgLength1, 0 }
                    , dCriX).Handle);
                stPoint2[0] = pt.x + 2.0 * dEdgLength1 + dCriX;
                stPoint2[1] = pt.y - 2.0 * dEdgLength1;
                curtext2 = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
         string.Format("{0}", nNum), stPoint2, dTextSize);
                curtext2.HorJustify = VDrawI5.VdConstHorJust.vdTextHorCenter;
                curtext2.VerJustify = VDrawI5.VdConstVerJust.vdTextVerCenter;
                curtext2.Invalidate();
                mysel.Add(curtext2.Handle);
            }
        }

        /// <summary>
        /// Replaces every upper-case A, B, C, D and E in the text with %%130 to %%134 respectively.
        /// Lower-case letters are left alone. The inserted codes contain no letters, so later
        /// replacements cannot change earlier ones: "A12@100" becomes "%%13012@100".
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
        /// 左右梁平台区配筋绘制注写
        /// </summary>      
        private void DrawRebarComment_A(Point2D pt1, Point2D pt2,
            Point2D pt3,
            Point2D pt4_1, Point2D pt4_2, Point2D pt4_3)
        {
            // The leader type chooses the side of each label. Bar 1 and the soffit dot group go
            // down-left (type 2), and the rest go up-right (type 1).
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(strRebar1), 2);
            CommonDraw(pt2, 2, RegularRebarString(strRebar2), 1);
            CommonDraw(pt3, 3, RegularRebarString(strRebar3), 1);

            CommonDraw(pt4_1, 4, RegularRebarString(strRebar4), 1);
            CommonDraw(pt4_2, 4, RegularRebarString(strRebar4), 2);
            CommonDraw(pt4_3, 4, RegularRebarString(strRebar4), 1);
        }

        /// <summary>
        /// 左右梁平台区配筋绘制注写
        /// </summary>    
        private void DrawRebarComment_B(Point2D pt1, Point2D pt2,
            Point2D pt3,
            Point2D pt4_1, Point2D pt4_2, Point2D pt4_3, Point2D pt5)
        {
            // As in type A, but the third dot label goes down-left, and bar 5's text goes
            // up-right.
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(strRebar1), 2);
            CommonDraw(pt2, 2, RegularRebarString(strRebar2), 1);
            CommonDraw(pt3, 3, RegularRebarString(strRebar3), 1);

            CommonDraw(pt4_1, 4, RegularRebarString(strRebar4), 1);
            CommonDraw(pt4_2, 4, RegularRebarString(strRebar4), 2);
            CommonDraw(pt4_3, 4, RegularRebarString(strRebar4), 2);

            CommonDraw(pt5, 5, RegularRebarString(strRebar5), 1);
        }

        /// <summary>
        /// 左右梁平台区配筋绘制注写
        /// </summary>       
        private void DrawRebarComment_C(Point2D pt1, Point2D pt2,
            Point2D pt3,
            Point2D pt4_1, Point2D pt4_2, Point2D pt4_3, Point2D pt5)
        {
            // As in type B, but label 5 uses type 3, the longer drop.
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(strRebar1), 2);
            CommonDraw(pt2, 2, RegularRebarString(strRebar2), 1);
            CommonDraw(pt3, 3, RegularRebarString(strRebar3), 1);

            CommonDraw(pt4_1, 4, RegularRebarString(strRebar4), 1);
            CommonDraw(pt4_2, 4, RegularRebarString(strRebar4), 2);
            CommonDraw(pt4_3, 4, RegularRebarString(strRebar4), 2);

            CommonDraw(pt5, 5, RegularRebarString(strRebar5), 3);
        }

        /// <summary>
        /// 左右梁平台区配筋绘制注写
        /// </summary>        
        private void DrawRebarComment_D(Point2D pt1, Point2D pt2,
            Point2D pt3,
            Point2D pt4_1, Point2D pt4_2, Point2D pt4_3,
            Point2D pt5,
            Point2D pt6)
        {
            // Adds strRebar6 at pt6 with a down-left leader. strRebar4 serves all three dot
            // labels.
            DrawArea.SetActiveLayer2("楼梯钢筋注写");

            CommonDraw(pt1, 1, RegularRebarString(strRebar1), 2);
            CommonDraw(pt2, 2, RegularRebarString(strRebar2), 1);
            CommonDraw(pt3, 3, RegularRebarString(strRebar3), 1);

            CommonDraw(pt4_1, 4, RegularRebarString(strRebar4), 1);
            CommonDraw(pt4_2, 4, RegularRebarString(strRebar4), 2);
            CommonDraw(pt4_3, 4, RegularRebarString(strRebar4), 1);

            CommonDraw(pt5, 5, RegularRebarString(strRebar5), 3);

            CommonDraw(pt6, 6, RegularRebarString(strRebar6), 2);
        }

        private void DrawDimension(double[] pt)
        {
            // Dimensions use the "一般尺寸标注" layer and the Normal style, set on DrawArea before any
            // dimension is created. Values outside 0–3 draw none.
            DrawArea.SetActiveLayer2("一般尺寸标注");
            Settings.Instance.InitializeDimStyle(DimStyleEnum.Normal, DrawArea);
            #region
            if (nStairType == 0)
            {
                DrawDimension_A(pt);
            }
            else if (nStairType == 1)
            {
                DrawDimension_B(pt);
            }
            else if (nStairType == 2)
            {
                DrawDimension_C(pt);
            }
            else if (nStairType == 3)
            {
                DrawDimension_D(pt);
            }
            #endregion
        }

        /// <summary>
        /// 绘制旁边的高度标识
        /// </summary>
        /// <param name="pt"></param>
        private void DrawBG(Point2D pt)
        {
            double dLength = ApplyScale(400);
            double dLevelL2 = ApplyScale(100);
            Point2D sPt = new Point2D();
            Point2D ePt = new Point2D();
            sPt.x = pt.x - dLevelL2;
            sPt.y = pt.y;
            ePt.x = pt.x + dLevelL2;
            ePt.y = pt.y;
            mysel.Add(axvdpro.ActiveDocument.Entities.
                    AddLine(new double[] { sPt.x, sPt.y, 0 },
                    new double[] { ePt.x, ePt.y, 0 }).Handle);
            sPt.x = pt.x; sPt.y = pt.y;
            ePt.x = pt.x - dLevelL2;
            ePt.y = pt.y + dLevelL2;
            mysel.Add(axvdpro.ActiveDocument.Entities.
                    AddLine(new double[] { sPt.x, sPt.y, 0 },
                    new double[] { ePt.x, ePt.y, 0 }).Handle);
            ePt.x = pt.x + dLevelL2;
            ePt.y = pt.y + dLevelL2;
            mysel.Add(axvdpro.ActiveDocument.Entities.
                  AddLine(new double[] { sPt.x, sPt.y, 0 },
                  new double[] { ePt.x, ePt.y, 0 }).Handle);
            // That top line runs from 600 left of pt to the triangle's right corner, 700 long
            // before scaling.
            sPt.x = pt.x - 2 * dLevelL2 - dLength;
            sPt.y = pt.y + dLevelL2;
            mysel.Add(axvdpro.ActiveDocument.Entities.
                  AddLine(new double[] { sPt.x, sPt.y, 0 },
                  new double[] { ePt.x, ePt.y, 0 }).Handle);

            double[] pt_1 = new double[3];
            // The height text, formatted with three decimals, is right-aligned just above the top
            // line and ends at the triangle's left corner.
            pt_1[0] = pt.x - dLevelL2; pt_1[1] = pt.y + 1.2 * dLevelL2;
            VDrawI5.vdText curtext = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
 string.Format("{0:N3}", MathTool.RoundValue(dStairHeight, -3)), pt_1, dLevelL2);
            curtext.HorJustify = VDrawI5.VdConstHorJust.vdTextHorRight;
            curtext.VerJustify = VDrawI5.VdConstVerJust.vdTextVerBottom;
            curtext.Invalidate();
            mysel.Add(curtext.Handle);
        }



        /// <summary>
        /// 绘制楼梯型式A的尺寸
        /// </summary>       
        private void DrawDimension_A(double[] pt)
        {
            // dSubLength is the unscaled run used in labels: (nn − 1) times db truncated to an
            // integer. Adding 0.001 first keeps a value stored as 299.9999 at 300. nn 10 and db
            // 300 give 2700.
            double dSubLength = (nn - 1) * (int)(db + 0.001);
            double sx_1, sy_1, ex_1, ey_1, px, py;

            //1)
            sx_1 = pt[0];
            // Horizontal dimensions sit 100 below the lower beam bottom, and the first row's
            // dimension line is 300 lower still.
            sy_1 = -dDownc2 - ApplyScale(100) + pt[1];

            ex_1 = dStepB * (nn - 1) + pt[0];
            ey_1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100) + pt[1];
            px = sx_1; py = sy_1 - ApplyScale(300);

            VDrawI5.vdDimension curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, sy_1, 0 },
                new double[] { px, py, 0 });
            // The text gives the tread count and width, such as "9X300=2700".
            curdim.dimText = string.Format("{0}X{1}={2}", nn - 1, db, dSubLength);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //2)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, sy_1, 0 },
                new double[] { px, py - ApplyScale(300), 0 });
            // A second row, 300 lower, repeats the total run alone.
            curdim.dimText = string.Format("{0}", dSubLength);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //3)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { sx_1 + dDownb2, sy_1,0 },
                new double[] { px, py, 0 });
            // Lower beam width on the first row.
            curdim.dimText = string.Format("{0}", db2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ////4)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { ex_1 + dUpb1, sy_1, 0 },
               new double[] { ex_1,sy_1, 0 },
                new double[] { px, py, 0 });
            // Upper beam width on the first row, measured from its far face back to the last
            // riser.
            curdim.dimText = string.Format("{0}", db1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //////5)
            sx_1 = dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            // Lower beam depth dc2 is measured vertically 100 beyond the landing stub end, at pt.x
            // + db2 + 200 + 100 before scaling.
            sy_1 = pt[1];
            ex_1 = dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            ey_1 = -dDownc2 + pt[1];
            px = sx_1 + ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1 , 0 },
            new double[] { ex_1, ey_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //6)
            sx_1 = dStepB *
                (nn - 1) + dUpb1 + dConstSlabLength - ApplyScale(100) + pt[0];
            // Upper beam depth dc1, measured down from the upper landing top, 100 inside the far
            // stub end.
            sy_1 = dStepH * nn + pt[1];
            ex_1 = sx_1;
            ey_1 = sy_1 - dUpc1;
            px = sx_1 - ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1, 0 },
            new double[] { ex_1, ey_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            // Total height from the upper landing top down to pt, labelled with the truncated
            // rise: nn 10 and dh 150 give "1500=10X150".
            ey_1 = pt[1];
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, ey_1, 0 },
                new double[] { px - ApplyScale(300) - ApplyScale(300), ey_1, 0 });
            curdim.dimText =
                string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            // Elevation mark at the upper landing top level, 300 outside the depth dimension.
            DrawBG(new Point2D(
                sx_1 - ApplyScale(300), sy_1
                ));
            #region //7)
            {
                double x1, y1, x2, y2;
                // Slab thickness: from the soffit midpoint move 500 along the slab, then span
                // dSlabT along the slab normal; the text is dt.
                x1 = ((double[])lineSlabBottom.StartPoint)[0];
                y1 = ((double[])lineSlabBottom.StartPoint)[1];
                x2 = ((double[])lineSlabBottom.EndPoint)[0];
                y2 = ((double[])lineSlabBottom.EndPoint)[1];

                double lineAngle =
                      GeometryEngine2D.Degree(new Point2D(x1, y1), new Point2D(x2, y2)
                      ) * System.Math.PI / 180.0 + System.Math.PI / 2.0;
                double xx, yy;
                xx = 0.5 * (x1 + x2);
                yy = 0.5 * (y1 + y2);
                double mx1, my1;
                mx1 = xx + ApplyScale(500) *
                    System.Math.Cos(lineAngle - System.Math.PI / 2);
                my1 = yy + ApplyScale(500) *
                    System.Math.Sin(lineAngle - System.Math.PI / 2);
                // lineAngle − 90° is the soffit direction, so mx1 is along the slab; subtracting
                // along lineAngle measures the thickness.
                xx = mx1 - dSlabT * System.Math.Cos(lineAngle);
                yy = my1 - dSlabT * System.Math.Sin(lineAngle);
                curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { xx, yy, 0 },
               new double[] { mx1, my1, 0 },
                new double[] { mx1 - ApplyScale(106), my1, 0 });
                curdim.dimText =
                    string.Format("{0}", dt);
                curdim.Invalidate();
                mysel.Add(curdim.Handle);
            }
            #endregion
            //8)
            double dRange = 0.25 * dStepB * (nn - 1);
            // Top bar extent at the upper end is a quarter of the run, matching bar 2 of type A.
            // The label is dSubLength/4 + 4 through RoundValue, so 2700/4 + 4 = 679.
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { 
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1], 0 },
           new double[] { 
           dStepB * (nn - 1) - dRange + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1] , 0},
            new double[] {
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1]  + ApplyScale(300.0), 0 });
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 4.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //9)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1], 0 },
           new double[] {
           0 + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1] , 0},
            new double[] {
           dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1]  +
               ApplyScale(300.0), 0 });
            // The lower top bar is also a quarter. Its dimension line sits (int)(0.25·(nn − 1)) +
            // 1 rises up plus 200: nn 10 gives (int)2.25 + 1 = 3 rises.
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 4.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

        }

        /// <summary>
        /// Type B dimensions follow type A, but the first row adds the dL2 run and the total row
        /// includes it. The lower top bar is dimensioned as a fifth of the run, in two rows.
        /// </summary>
        private void DrawDimension_B(double[] pt)
        {
            // Same truncated run as type A.
            double dSubLength = (nn - 1) * (int)(db + 0.001);
            double sx_1, sy_1, ex_1, ey_1, px, py;

            //1)
            sx_1 = pt[0];
            sy_1 = -dDownc2 - ApplyScale(100) + pt[1];

            ex_1 = dStepB * (nn - 1) + pt[0];
            ey_1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100) + pt[1];
            px = sx_1; py = sy_1 - ApplyScale(300);

            VDrawI5.vdDimension curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}X{1}={2}", nn - 1, db, dSubLength);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //2)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1 + dStairL2, sy_1, 0 },
               new double[] { ex_1, sy_1, 0 },
                new double[] { px, py - ApplyScale(300), 0 });
            // Total from the lower beam face at pt + dL2 to the last riser: 2700 + 500 = 3200.
            curdim.dimText = string.Format("{0}", (dSubLength + dL2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { sx_1 + dStairL2,sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dL2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);


            //3)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1 + dStairL2, sy_1, 0 },
               new double[] { sx_1 + dStairL2 + dDownb2, sy_1,0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", db2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ////4)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { ex_1 + dUpb1, sy_1, 0 },
               new double[] { ex_1,sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", db1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //////5)
            sy_1 = pt[1];
            // Lower depth dimension, shifted right by the landing length.
            sx_1 = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            ex_1 = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            ey_1 = -dDownc2 + pt[1];
            px = sx_1 + ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1, 0 },
            new double[] { ex_1, ey_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ////6)
            sx_1 = dStepB *
                (nn - 1) + dUpb1 + dConstSlabLength - ApplyScale(100) + pt[0];
            sy_1 = dStepH * nn + pt[1];
            ex_1 = sx_1;
            ey_1 = sy_1 - dUpc1;
            px = sx_1 - ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1, 0 },
            new double[] { ex_1, ey_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ey_1 = pt[1];
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, ey_1, 0 },
                new double[] { px - ApplyScale(300) - ApplyScale(300), ey_1, 0 });
            curdim.dimText =
                string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            DrawBG(new Point2D(
                sx_1 - ApplyScale(300), sy_1
                ));
            #region //7)
            {
                double x1, y1, x2, y2;
                x1 = ((double[])lineSlabBottom.StartPoint)[0];
                y1 = ((double[])lineSlabBottom.StartPoint)[1];
                x2 = ((double[])lineSlabBottom.EndPoint)[0];
                y2 = ((double[])lineSlabBottom.EndPoint)[1];

                double lineAngle =
                      GeometryEngine2D.Degree(new Point2D(x1, y1), new Point2D(x2, y2)
                      ) * System.Math.PI / 180.0 + System.Math.PI / 2.0;
                double xx, yy;
                xx = 0.5 * (x1 + x2);
                yy = 0.5 * (y1 + y2);
                double mx1, my1;
                mx1 = xx + ApplyScale(500) *
                    System.Math.Cos(lineAngle - System.Math.PI / 2);
                my1 = yy + ApplyScale(500) *
                    System.Math.Sin(lineAngle - System.Math.PI / 2);
                xx = mx1 - dSlabT * System.Math.Cos(lineAngle);
                yy = my1 - dSlabT * System.Math.Sin(lineAngle);
                curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { xx, yy, 0 },
               new double[] { mx1, my1, 0 },
                new double[] { mx1 - ApplyScale(106), my1, 0 });
                curdim.dimText =
                    string.Format("{0}", dt);
                curdim.Invalidate();
                mysel.Add(curdim.Handle);
            }
            #endregion
            //8)
            double dRange = 0.25 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { 
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1], 0 },
           new double[] { 
           dStepB * (nn - 1) - dRange + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1] , 0},
            new double[] {
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1]  + ApplyScale(300.0), 0 });
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 4.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            // The lower top bar reaches a fifth of the run. nn 10 gives (int)1.8 + 1 = 2 rises for
            // the line height, and 2700/5 + 4 = 544 as text.
            dRange = 0.2 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1], 0 },
           new double[] {
           0 + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1] , 0},
            new double[] {
           dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1]  +
               ApplyScale(300.0), 0 });
            // The fifth formula matches the 0.2 used for bar 3 in DrawStairRebar_B.
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);
            //9)
            dRange = 0.2 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1], 0 },
           new double[] {
           dStairL2 + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1] , 0},
            new double[] {
           dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1]  +
               ApplyScale(600.0), 0 });
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + dL2 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);
        }

        /// <summary>
        /// 绘制楼梯型式C的尺寸
        /// </summary>       
        private void DrawDimension_C(double[] pt)
        {
            // Type C: the dL3 run is added to the first and second rows and shifts the upper beam
            // and dc1 dimensions. The upper top bars are dimensioned as a fifth of the run, alone
            // and with dL3 added.
            double dSubLength = (nn - 1) * (int)(db + 0.001);
            double sx_1, sy_1, ex_1, ey_1, px, py;

            //1)
            sx_1 = pt[0];
            sy_1 = -dDownc2 - ApplyScale(100) + pt[1];

            ex_1 = dStepB * (nn - 1) + pt[0];
            ey_1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100) + pt[1];
            px = sx_1; py = sy_1 - ApplyScale(300);

            VDrawI5.vdDimension curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}X{1}={2}", nn - 1, db, dSubLength);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //2)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1 + dStairL3,sy_1, 0 },
                new double[] { px, py - ApplyScale(300), 0 });
            // Total from pt to the upper beam face: 2700 + 500 = 3200.
            curdim.dimText = string.Format("{0}", (dSubLength + dL3));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { ex_1, sy_1, 0 },
               new double[] { ex_1 + dStairL3,sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dL3);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //3)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { sx_1 + dDownb2, sy_1,0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", db2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ////4)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { ex_1 + dStairL3 + dUpb1, sy_1, 0 },
               new double[] { ex_1 + dStairL3,sy_1, 0 },
                new double[] { px, py, 0 });
            // Upper beam width, measured past the flat dL3 run.
            curdim.dimText = string.Format("{0}", db1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //////5)
            sy_1 = pt[1];
            sx_1 = dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            ex_1 = dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            ey_1 = -dDownc2 + pt[1];
            px = sx_1 + ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1, 0 },
            new double[] { ex_1, ey_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ////6)
            sx_1 = dStepB *
                (nn - 1) + dStairL3 + dUpb1 + dConstSlabLength - ApplyScale(100) + pt[0];
            // Upper depth dimension, shifted past the flat landing by dStairL3.
            sy_1 = dStepH * nn + pt[1];
            ex_1 = sx_1;
            ey_1 = sy_1 - dUpc1;
            px = sx_1 - ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1 , 0 },
            new double[] { ex_1, ey_1 , 0},
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ey_1 = pt[1];
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1 , 0},
               new double[] { ex_1, ey_1 , 0},
                new double[] { px - ApplyScale(300) - ApplyScale(300), ey_1 , 0 });
            curdim.dimText =
                string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            DrawBG(new Point2D(
                sx_1 - ApplyScale(300), sy_1
                ));
            #region //7)
            {
                double x1, y1, x2, y2;
                x1 = ((double[])lineSlabBottom.StartPoint)[0];
                y1 = ((double[])lineSlabBottom.StartPoint)[1];
                x2 = ((double[])lineSlabBottom.EndPoint)[0];
                y2 = ((double[])lineSlabBottom.EndPoint)[1];

                double lineAngle =
                      GeometryEngine2D.Degree(new Point2D(x1, y1), new Point2D(x2, y2)
                      ) * System.Math.PI / 180.0 + System.Math.PI / 2.0;
                double xx, yy;
                xx = 0.5 * (x1 + x2);
                yy = 0.5 * (y1 + y2);
                double mx1, my1;
                mx1 = xx + ApplyScale(500) *
                    System.Math.Cos(lineAngle - System.Math.PI / 2);
                my1 = yy + ApplyScale(500) *
                    System.Math.Sin(lineAngle - System.Math.PI / 2);
                xx = mx1 - dSlabT * System.Math.Cos(lineAngle);
                yy = my1 - dSlabT * System.Math.Sin(lineAngle);
                curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { xx, yy, 0 },
               new double[] { mx1, my1, 0 },
                new double[] { mx1 - ApplyScale(106), my1, 0 });
                curdim.dimText =
                    string.Format("{0}", dt);
                curdim.Invalidate();
                mysel.Add(curdim.Handle);
            }
            #endregion
            //8)
            double dRange = 0.2 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { 
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1], 0 },
           new double[] { 
           dStepB * (nn - 1) - dRange + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1] , 0},
            new double[] {
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1]  + ApplyScale(300.0), 0 });
            // Fifth of the run for the upper top bars: 2700/5 + 4 = 544.
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { 
           dStepB * (nn - 1) + dStairL3 + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1], 0 },
               new double[] { 
           dStepB * (nn - 1) - dRange + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1] , 0},
                new double[] { 
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1]  + ApplyScale(600.0), 0 });
            // The second row spans from the fifth point to the upper beam face past dL3, 600 up.
            // Its text is dSubLength/5 + dL3 + 4 through RoundValue.
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + dL3 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            // The lower top bar of layout C reaches one fifth, matching dOffsetL1 = 0.2 in
            // DrawStairRebar_C. This dimension uses 0.2 and labels it with /5.0.
            dRange = 0.2 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1], 0 },
           new double[] {
           0 + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1] , 0},
            new double[] {
           dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1]  +
               ApplyScale(300.0), 0 });
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);
        }

        /// <summary>
        /// Type D has both runs. The second row totals dSubLength + dL2 + dL3, and both ends get
        /// two top-bar rows.
        /// </summary>
        private void DrawDimension_D(double[] pt)
        {
            double dSubLength = (nn - 1) * (int)(db + 0.001);
            double sx_1, sy_1, ex_1, ey_1, px, py;

            //1)
            sx_1 = pt[0];
            sy_1 = -dDownc2 - ApplyScale(100) + pt[1];

            ex_1 = dStepB * (nn - 1) + pt[0];
            ey_1 = dStepH * (nn - 1) - dUpc1 - ApplyScale(100) + pt[1];
            px = sx_1; py = sy_1 - ApplyScale(300);

            VDrawI5.vdDimension curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}X{1}={2}", nn - 1, db, dSubLength);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //2)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1 + dStairL2, sy_1, 0 },
               new double[] { ex_1 + dStairL3,sy_1, 0 },
                new double[] { px, py - ApplyScale(300), 0 });
            // Total between the two beam faces: 2700 + 500 + 500 = 3700.
            curdim.dimText = string.Format("{0}", (dSubLength + dL2 + dL3));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { sx_1 + dStairL2, sy_1,0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dL2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { ex_1, sy_1, 0 },
               new double[] { ex_1 + dStairL3,sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dL3);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //3)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1 + dStairL2, sy_1, 0 },
               new double[] { sx_1 + dStairL2 + dDownb2, sy_1,0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", db2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ////4)
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { ex_1 + dStairL3 + dUpb1, sy_1, 0 },
               new double[] { ex_1 + dStairL3,sy_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", db1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            //////5)
            sy_1 = pt[1];
            // Lower depth dimension, shifted right by the landing length.
            sx_1 = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            ex_1 = dStairL2 + dDownb2 - dConstSlabLength + ApplyScale(100) + pt[0];
            ey_1 = -dDownc2 + pt[1];
            px = sx_1 + ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1, 0 },
            new double[] { ex_1, ey_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc2);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ////6)
            sx_1 = dStepB *
                (nn - 1) + dStairL3 + dUpb1 + dConstSlabLength - ApplyScale(100) + pt[0];
            // Upper depth dimension, shifted past the flat dL3 run.
            sy_1 = dStepH * nn + pt[1];
            ex_1 = sx_1;
            ey_1 = sy_1 - dUpc1;
            px = sx_1 - ApplyScale(300); py = ey_1;
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { sx_1, sy_1, 0 },
            new double[] { ex_1, ey_1, 0 },
                new double[] { px, py, 0 });
            curdim.dimText = string.Format("{0}", dc1);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            ey_1 = pt[1];
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { sx_1, sy_1, 0 },
               new double[] { ex_1, ey_1, 0 },
                new double[] { px - ApplyScale(300) - ApplyScale(300), ey_1, 0 });
            curdim.dimText =
                string.Format("{0}={1}X{2}", nn * (int)(dh + 0.001), nn, dh);
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            DrawBG(new Point2D(
                sx_1 - ApplyScale(300), sy_1
                ));
            #region //7)
            {
                double x1, y1, x2, y2;
                x1 = ((double[])lineSlabBottom.StartPoint)[0];
                y1 = ((double[])lineSlabBottom.StartPoint)[1];
                x2 = ((double[])lineSlabBottom.EndPoint)[0];
                y2 = ((double[])lineSlabBottom.EndPoint)[1];

                double lineAngle =
                      GeometryEngine2D.Degree(new Point2D(x1, y1), new Point2D(x2, y2)
                      ) * System.Math.PI / 180.0 + System.Math.PI / 2.0;
                double xx, yy;
                xx = 0.5 * (x1 + x2);
                yy = 0.5 * (y1 + y2);
                double mx1, my1;
                mx1 = xx + ApplyScale(500) *
                    System.Math.Cos(lineAngle - System.Math.PI / 2);
                my1 = yy + ApplyScale(500) *
                    System.Math.Sin(lineAngle - System.Math.PI / 2);
                xx = mx1 - dSlabT * System.Math.Cos(lineAngle);
                yy = my1 - dSlabT * System.Math.Sin(lineAngle);
                curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
                AddDimAligned(
               new double[] { xx, yy, 0 },
               new double[] { mx1, my1, 0 },
                new double[] { mx1 - ApplyScale(106), my1, 0 });
                curdim.dimText =
                    string.Format("{0}", dt);
                curdim.Invalidate();
                mysel.Add(curdim.Handle);
            }
            #endregion
            //8)
            double dRange = 0.2 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { 
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1], 0 },
           new double[] { 
           dStepB * (nn - 1) - dRange + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1] , 0},
            new double[] {
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1]  + ApplyScale(300.0), 0 });
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
             AddDimAligned(
            new double[] { 
           dStepB * (nn - 1) + dStairL3 + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1], 0 },
            new double[] { 
           dStepB * (nn - 1) - dRange + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1] , 0},
             new double[] {
           dStepB * (nn - 1) + pt[0],
           dStepH * nn + ApplyScale(300.0) + pt[1]  + ApplyScale(600.0), 0 });
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + dL3 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            dRange = 0.2 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1], 0 },
           new double[] {
           0 + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1] , 0},
            new double[] {
           dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1]  +
               ApplyScale(300.0), 0 });
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

            dRange = 0.2 * dStepB * (nn - 1);
            curdim = DrawArea.VirtualVdraw.ActiveDocument.Entities.
            AddDimAligned(
           new double[] { dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1], 0 },
           new double[] {
           dStairL2 + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1] , 0},
            new double[] {
           dRange + pt[0],
           ((int)(dRange/dStepB) + 1) * dStepH + ApplyScale(200.0) + pt[1]  +
               ApplyScale(600.0), 0 });
            // Lower top bar measured to the beam face at pt + dL2, 600 up, with dL2 added to the
            // text.
            curdim.dimText = string.Format("{0}", MathTool.RoundValue(dSubLength / 5.0 + dL2 + 4, 2));
            curdim.Invalidate();
            mysel.Add(curdim.Handle);

        }

        /// <summary>
        /// 绘制图名等
        /// </summary>     
        private void DrawName(double[] pt)
        {
            // Title and scale on the "图名" layer, 1300 below the lower beam bottom, around the
            // middle of the flight's run.
            DrawArea.SetActiveLayer2("图名");
            double dTextHeight = ApplyScale(200);
            double dMaxTextLength = ApplyScale(400);
            double sx, sy, ex, ey, px, py;
            //1)
            sx = pt[0];
            // The title row is placed 1300 below the lower beam bottom.
            sy = -dDownc2 - ApplyScale(1300) + pt[1];

            ex = dStepB * (nn - 1) + pt[0];
            ey = sy;
            px = 0.5 * (sx + ex);
            py = ey;

            double[] stPoint = new double[3];
            stPoint[0] = px;
            stPoint[1] = py;
            stPoint[2] = 0;

            // The title uses dMaxTextLength (400) as its text height and is right-aligned, so it
            // ends at the midpoint px.
            VDrawI5.vdText curtext = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
 strDrawingName, stPoint, dMaxTextLength);
            curtext.HorJustify = VDrawI5.VdConstHorJust.vdTextHorRight;
            curtext.VerJustify = VDrawI5.VdConstVerJust.vdTextVerBottom;
            curtext.Invalidate();
            mysel.Add(curtext.Handle);

            // The underline runs between box[6] and box[9] of the text box, trimmed by a tenth of
            // that span at one end and two tenths at the other, 40 below the baseline.
            double[] box = (double[])curtext.GetTextBox();
            double gxx = 0.1 * System.Math.Abs(box[9] - box[6]);
            mysel.Add(axvdpro.ActiveDocument.Entities.
                AddLine(
            new double[] { box[6] + gxx, stPoint[1] - 0.1 *
 dMaxTextLength, 0.0 }, new double[] { box[9] - 2 * gxx, stPoint[1] -
 0.1 * dMaxTextLength, 0.0 }).Handle);

            // Scale text such as "1:30" is left-aligned 100 to the right of the title's end, at
            // the smaller height of 200.
            stPoint[0] = stPoint[0] + ApplyScale(100);
            curtext = DrawArea.VirtualVdraw.ActiveDocument.Entities.AddText(
 string.Format("1:{0}", m_dScale), stPoint, dTextHeight);
            curtext.HorJustify = VDrawI5.VdConstHorJust.vdTextHorLeft;
            curtext.VerJustify = VDrawI5.VdConstVerJust.vdTextVerBottom;
            curtext.Invalidate();
            mysel.Add(curtext.Handle);
        }
    }
}
