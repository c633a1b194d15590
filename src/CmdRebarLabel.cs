/*
 * Asks for a rebar number, a label text and a point, then inserts a block that shows the number in
 * a circle with the label text beside it. CreateRebarLabel builds or rebuilds the block named
 * "rebarLabel" plus the number, and CreateLabel inserts it unrotated. tranferWordContent rewrites
 * letter-digit pairs in the label into "%%" codes. The other helpers build similar labels as loose
 * figures: a circle with centered text, a rotated number-and-text group, and a horizontal leader
 * with text above it and an optional circle at its end.
 */
using System;
using BELSAZO.CAD.Command;
using BELSAZO.CAD.Property;
using BELSAZO.DrawLib;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    class CmdRebarLabel : CmdRebarDraw
    {
        public CmdRebarLabel()
        {
            this.strID = "GJBZH";
        }

        public override bool Execute()
        {
            int number = 0;
            string text = null;
            Settings.Instance.InitializeLayer(LayerEnum.DimentionLayer, DrawArea);
            DrawArea.SetActiveLayer2("一般尺寸标注");
            axvdpro.Prompt("input rebar number");
            // Each prompt ends the command with false when the input is cancelled or no point is
            // returned.
            if (!axvdpro.Utility.GetInt(ref number))
            {
                return false;
            }
            axvdpro.Prompt("input label text");
            if (!axvdpro.Utility.GetString(ref text))
            {
                return false;
            }
            axvdpro.Prompt("get insertpoint");
            double[] insertPt = axvdpro.Utility.GetPoint() as double[];
            if (insertPt == null)
            {
                return false;
            }
            return CreateLabel(number.ToString(), text, insertPt, 0);
        }

        /// <summary>
        /// Rebuilds the block of this number (circle radius 250 and text height 400, scaled as
        /// GJBH's) and inserts it at the point with the rotation.
        /// </summary>
        private bool CreateLabel(string number, string text, double[] insertPotin, double rotation)
        {
            vdInsert insert = axvdpro.CreateInstance(VdConstObjectType.VdObjInsert) as vdInsert;
            // The block is rebuilt before the insert refers to it, so the contents under an
            // existing number are replaced by the new text.
            insert.BlockName = CreateRebarLabel("rebarLabel" + number, number, text, ApplyScale(400), ApplyScale(250)).Name;
            insert.InsertionPoint = insertPotin;
            insert.Rotation = rotation;
            axvdpro.ActiveDocument.Entities.AddItem(insert);
            axvdpro.ActiveDocument.Entities.Last.Invalidate();
            return true;
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strParse = strPrompt;
            switch (strPrompt)
            {
                case "input rebar number":
                    strParse = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdRebarNumber.input rebar number}");
                    break;
                case "input label text":
                    strParse = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Text.String}");
                    break;
                case "get insertpoint":
                    strParse = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdRebarNumber.get insertpoint}");
                    break;
            }
            return strParse;
        }

        /// <summary>
        /// 生成带文字的圆
        /// </summary>
        private VDrawI5.vdFigure[] CreateCircleWithText(double[] cirCenter, double cirRadius
                , string str, double textHeight)
        {
            vdCircle cir = axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeCircle) as vdCircle;
            vdText text = axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeText) as vdText;
            cir.CenterPoint = cirCenter;
            cir.Radius = cirRadius;
            cir.Update();
            double[] vecInsert;
            double[] vecAlign;
            // When str is null the text object is still returned, with nothing set on it.
            if (str != null)
            {
                // Text runs between points 0.42 radius left and right of the center, 0.6 radius
                // below it. With radius 250 and center (0,0) that is (-105,-150) to (105,-150),
                // middle-justified.
                vecInsert = new double[2] { cirCenter[0] - 0.42 * cirRadius, cirCenter[1] - 0.60 * cirRadius };
                vecAlign = new double[2] { cirCenter[0] + 0.42 * cirRadius, cirCenter[1] - 0.60 * cirRadius };
                text.TextString = str;
                text.InsertionPoint = vecInsert;
                text.Height = textHeight;
                text.VerJustify = VdConstVerJust.VdTextMidY;
                text.HorJustify = VdConstHorJust.VdTextMidX;
                text.AlignmentPoint = vecAlign;
                text.Update();
            }
            vdFigure[] returnEntities = new vdFigure[2] { cir, text };
            return returnEntities;
        }

        private vdFigure[] CreateCircleWithText(double[] cirCenter, double cirRadius,  string str)
        {
            // Text height is 0.84 of the radius; radius 250 gives 210.
            double textHeight = cirRadius * 0.84;
            return CreateCircleWithText(cirCenter, cirRadius, str, textHeight);
        }

        private vdFigure[] CreateLabel(double[] insertPt, double rotation, double space
            , string numStr, string labelStr, double cirRadius, double numTxtHeight, double textHeight)
        {
            // Example: insert (0,0), radius 250 and space 50 put the circle center at (300,300)
            // and the label start at (600,300). All figures are then rotated about the insert
            // point, so the group turns as one.
            double[] numInsert = new double[2] { insertPt[0] + cirRadius + space
                                               , insertPt[1] + cirRadius + space};
            double[] labelInsert = new double[2] { numInsert[0] + cirRadius + space
                                               , numInsert[1] };
            vdFigure[] numCir = CreateCircleWithText(numInsert, cirRadius, numStr, numTxtHeight);
            labelStr = tranferWordContent(labelStr);
            vdText labelText = axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeText) as vdText;
            labelText.TextString = labelStr;
            labelText.InsertionPoint = labelInsert;
            labelText.Height = textHeight;
            vdFigure[] rtnFigs = new vdFigure[numCir.Length + 1];
            for (int i = 0; i < numCir.Length; i++)
            {
                rtnFigs[i] = numCir[i];
            }
            rtnFigs[rtnFigs.Length - 1] = labelText;
            foreach (vdFigure fig in rtnFigs)
            {
                fig.Rotate(insertPt, rotation);
                fig.Update();
            }
            return rtnFigs;
        }

        private vdFigure[] CreateHorLabel(double[] insertPt, double[] sidePt, double space
        , string numStr, string labelStr, double cirRadius, double numTxtHeight, double textHeight)
        {
            labelStr = tranferWordContent(labelStr);

            vdText txt = axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeText) as vdText;
            txt.TextString = labelStr;
            txt.InsertionPoint = new double[3] { 0, 0, 0 };
            txt.Height = textHeight;
            txt.Update();
            // Text is built at the origin only to measure its width before it is moved into place.
            double txtLen = GetVdTextLength(txt);
            double[] ipt = insertPt;
            // The leader runs from insertPt toward sidePt's side in x and is lengthened to fit the
            // text plus space; equal x values run it to the right. Example: insert x 1000, side x
            // 1200, text width 500 and space 50 give length 550, end x 1550 and circle center x
            // 1800 for radius 250.
            double length = Math.Abs(sidePt[0] - insertPt[0]);
            int dir = Math.Sign(sidePt[0] - insertPt[0]);
            if (dir == 0) dir = 1;
            if (length < txtLen + space)
            {
                length = txtLen + space;
            }
            double[] side = new double[2] { ipt[0] + length * dir, ipt[1] };
            vdLine line = axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeLine) as vdLine;
            line.StartPoint = ipt;
            line.EndPoint = side;
            line.Update();
            vdFigure[] cirFigs = new vdFigure[0];
            if (numStr != null)
            {
                double[] cInsPt = new double[2] { side[0] + cirRadius * dir, side[1] };
                cirFigs = CreateCircleWithText(cInsPt, cirRadius, numStr, numTxtHeight);
            }
            double[] txtInsPt;
            // Leftward, the text begins one space past the line's end; rightward it ends one space
            // before it, e.g. x 1550-500-50 = 1000. Either way it sits one space above the line.
            // The move is made from the box point in elements 9 to 11.
            if (dir < 0)
            {
                txtInsPt = new double[2] { side[0] + space, side[1] + space };
            }
            else
            {
                txtInsPt = new double[2] { side[0] - txtLen - space, side[1] + space };
            }
            double[] textBox = txt.GetTextBox() as double[];
            double[] txtBasePt = new double[3] { textBox[9], textBox[10], textBox[11]};
            txt.Move(txtBasePt, txtInsPt);
            txt.Update();
            // Returned order is the circle figures (none when numStr is null), then the text, then
            // the line.
            vdFigure[] rtn = new vdFigure[cirFigs.Length + 2];
            for (int i = 0; i < cirFigs.Length; i++)
            {
                rtn[i] = cirFigs[i];
            }
            rtn[rtn.Length - 2] = txt;
            rtn[rtn.Length - 1] = line;
            return rtn;
        }

        private vdFigure[] CreateSingleLabel(double[] startPt, double[] insertPt, double[] sidePt, double space
        , string numStr, string labelStr, double cirRadius, double numTxtHeight, double textHeight)
        {
            vdLine startLine = axvdpro.CreateInstance(VdConstObjectType.VdObjectTypeLine) as vdLine;
            startLine.StartPoint = startPt;
            startLine.EndPoint = insertPt;
            startLine.Update();
            vdFigure[] labelFigs = CreateHorLabel(insertPt, sidePt, space
        , numStr, labelStr, cirRadius, numTxtHeight, textHeight);
            vdFigure[] rtnFigs;
            // The leader from startPt is appended after the horizontal label's figures.
            if (labelFigs != null)
            {
                rtnFigs = new vdFigure[labelFigs.Length + 1];
                for( int i = 0 ; i < labelFigs.Length ; i++ ){
                    rtnFigs[i] = labelFigs[i];
                }
                rtnFigs[rtnFigs.Length-1] = startLine ;
            }
            else
            {
                rtnFigs = new vdFigure[1] { startLine };
            }
            return rtnFigs;
        } 

        /// <summary>
        /// Width is the distance between the first two points of the text box, elements 0 to 2 and
        /// 3 to 5.
        /// </summary>
        private double GetVdTextLength(vdText text )
        {
            object obsTb = text.GetTextBox();
            double[] textBox = obsTb as double[];
            //different on x_Left and x_Right
            double[] lPt = new double[3] { textBox[0], textBox[1], textBox[2] };
            double[] rPt = new double[3] { textBox[3], textBox[4], textBox[5] };
            double length = axvdpro.Utility.geomDistance(lPt, rPt);
            return length;
        }

        /// <summary>
        /// 生成钢筋标注块
        /// </summary>
        private vdBlock CreateRebarLabel(string blockName, string number, string text, double textHeight,double cirRadius)
        {
            // The origin is the block's base point, so it lands on the insert's insertion point.
            double[] basePt = new double[3] { 0, 0, 0 };
            vdBlock block = axvdpro.ActiveDocument.Blocks.Add(blockName, basePt);
            if (block.Count > 0)
            {
                // Figures are copied to a list first so the block is not changed while it is being
                // enumerated.
                System.Collections.Generic.List<vdFigure> oldFigs = new System.Collections.Generic.List<vdFigure>();
                foreach (vdFigure fig in block)
                {
                    oldFigs.Add(fig);
                }
                foreach (vdFigure fig in oldFigs)
                {
                    block.RemoveItem(fig);
                }
            }

            // The circle center sits 1.25 radius above the base: radius 250 gives (0, 312.5), with
            // the circle's bottom 62.5 above the base.
            double[] insert = new double[2] { basePt[0], basePt[1] + cirRadius * 5 / 4 };
            block.AddCircle(insert, cirRadius);

            // The number is middle-justified between points 0.42 radius either side and 0.6 radius
            // below the center; for radius 250 these are (-105, 162.5) and (105, 162.5).
            double[] vecInsert = new double[2] { insert[0] - 0.42 * cirRadius, insert[1] - 0.60 * cirRadius };
            double[] vecAlign = new double[2] { insert[0] + 0.42 * cirRadius, insert[1] - 0.60 * cirRadius };
            vdText txt = block.AddText(number, vecInsert, textHeight);
            if (number != null)
            {
                txt.TextString = number;
                txt.InsertionPoint = vecInsert;
                txt.Height = textHeight;
                txt.VerJustify = VdConstVerJust.VdTextMidY;
                txt.HorJustify = VdConstHorJust.VdTextMidX;
                txt.AlignmentPoint = vecAlign;
            }
            if (text != null) text = tranferWordContent(text);
            // The label starts one radius right and one radius below the center, level with the
            // circle's bottom: (250, 62.5) for radius 250.
            double[] labelInsert = new double[2] { insert[0] + cirRadius, insert[1] - cirRadius };
 
            block.AddText(text, labelInsert, textHeight);
            return block;
        }

        /// <summary>
        /// Same rewrite as the column label, but only for d, D, f and F. Each is followed by a
        /// digit and becomes %%130 to %%133 before that digit, e.g. "3f12" gives "3%%13212".
        /// Replace changes all copies of a match at once.
        /// </summary>
        private string tranferWordContent(string text)
        {
            System.Text.RegularExpressions.MatchCollection mc;
            System.Text.RegularExpressions.Regex regS = new System.Text.RegularExpressions.Regex("d([0-9])");
            mc = regS.Matches(text);
            string sNew;
            if (mc.Count > 0)
            {
                for (int i = 0; i < mc.Count; i++)
                {
                    sNew = mc[i].ToString().Replace("d", "%%130");
                    text = text.Replace(mc[i].ToString(), sNew);
                }
            }
            regS = new System.Text.RegularExpressions.Regex("D([0-9])");
            mc = regS.Matches(text);
            if (mc.Count > 0)
            {
                for (int i = 0; i < mc.Count; i++)
                {
                    sNew = mc[i].ToString().Replace("D", "%%131");
                    text = text.Replace(mc[i].ToString(), sNew);
                }
            }
            regS = new System.Text.RegularExpressions.Regex("f([0-9])");
            mc = regS.Matches(text);
            if (mc.Count > 0)
            {
                for (int i = 0; i < mc.Count; i++)
                {
                    sNew = mc[i].ToString().Replace("f", "%%132");
                    text = text.Replace(mc[i].ToString(), sNew);
                }
            }
            regS = new System.Text.RegularExpressions.Regex("F([0-9])");
            mc = regS.Matches(text);
            if (mc.Count > 0)
            {
                for (int i = 0; i < mc.Count; i++)
                {
                    sNew = mc[i].ToString().Replace("F", "%%133");
                    text = text.Replace(mc[i].ToString(), sNew);
                }
            }
            return text;
        }
    }
}
