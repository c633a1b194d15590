/*
 * Places a rebar number label, a circle holding the number as text, built as a block and inserted
 * next to a chosen rebar so that it follows the rebar's direction. Execute shows a dialog, reads a
 * number between minNumber and maxNumber, and takes the pick of an entity on the rebar layer. It
 * derives a text rotation from a line, arc, circle or polyline segment, builds the block and then
 * waits for an insertion point. inputState is shared by Execute, DrawDynamicDraft and
 * InputDispose: the preview follows the cursor, and typed keys rotate, mirror or move the base
 * point while Execute waits.
 */
using System;
using AxVDrawLib5;
using BELSAZO.CAD.Gui.Rebar;
using BELSAZO.CAD.Property;
using BELSAZO.Common.Geometry2D;
using BELSAZO.DrawLib;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdRebarNumber.
	/// </summary>
	class CmdRebarNumber:CmdRebarDraw
	{
        #region 变量

        /// <summary>
        /// Read from the user and checked against the inclusive range minNumber to maxNumber.
        /// </summary>
        private int rebarNumber;
        private int minNumber=1;
        private int maxNumber=10000;
        private double textHeight;
        private double textRotation;
        private double circleRadius;
        private vdFigure refFigure;
        /// <summary>
        /// Offset added to the cursor to get the insertion point; it stays zero unless a new base
        /// point is chosen with "b".
        /// </summary>
        private double[] vectToInsertPt;
        private vdBlock rebarNumberBlock;
        private vdInsert rebarNumberInsert;
        /// <summary>
        /// Execute sets this before each wait, and InputDispose may change it while a point is
        /// being requested.
        /// </summary>
        private cmdInputState inputState;

        enum cmdInputState{preStart,waitNumber,waitPickRebar,waitInsertAndModify,waitNewBasePoint,moveCmd,rotateCmd,end}
        #endregion

        public CmdRebarNumber()
        {
            strID="GJBH";
        }

        public override bool Execute()
        {
            RebarLabelDlg dlg=new RebarLabelDlg(AbstractCmd.stringParserService);

            dlg.ShowDialog();

            inputState=cmdInputState.preStart;
            // Circle radius and text height are scaled once per run and passed to
            // CreateRebarNumber.
            circleRadius=ApplyScale(250);
            textHeight=ApplyScale(400);

            vectToInsertPt=new double[2];
            Settings.Instance.InitializeLayer(LayerEnum.DimentionLayer,DrawArea);
            // The dimension layer set is initialized first, then one of its layers is made active
            // by name.
            DrawArea.SetActiveLayer2("一般尺寸标注");
            //1.input number.
            rebarNumber=minNumber-1;
            while(rebarNumber<minNumber||rebarNumber>maxNumber)
            {
                inputState=cmdInputState.waitNumber;
                axvdpro.Prompt("input rebar number");
                // GetInt returning false means the input was cancelled.
                if(!axvdpro.Utility.GetInt(ref rebarNumber))
                {
                        return false;
                }
                if(rebarNumber<minNumber||rebarNumber>maxNumber)
                {
                    string str="请输入"+minNumber+"-"+maxNumber+"的钢筋编号!";
                    Notice(str);        
                }
            }
            
            //2.get rebar.
            inputState=cmdInputState.waitPickRebar;
            textRotation=0;
            object entityPoint=null;
            axvdpro.Prompt("pick rebar");
            refFigure=axvdpro.Utility.GetEntity(ref entityPoint);
            if(refFigure==null)
            {
                return false;
            }
            // Only entities on the rebar-line layer are accepted; any other pick ends the command.
            if(refFigure.LayerName!="钢筋线")
            {
                return false;
            }
            if(refFigure is vdLine)
            {
                vdLine line=refFigure as vdLine;
                double[] ptStart=line.StartPoint as double[];
                double[] ptEnd=line.EndPoint as double[];
                double lineAngle=axvdpro.Utility.geomAngle(ptStart,ptEnd);
               
                // Directions pointing roughly left are turned by π so the label does not read
                // upside down; for example, a line drawn right to left at angle π gives rotation
                // 0.
                if(lineAngle>(Math.PI/2-m_dTolerance)&&lineAngle<(Math.PI*3/2-m_dTolerance))
                {
                    lineAngle-=Math.PI;
                }
                textRotation=lineAngle;
            }
            else if(refFigure is vdArc)
            {
                vdArc arc=refFigure as vdArc;
                // The angle from the centre to the picked point minus π/2 is the tangent there; a
                // pick straight above the centre gives π/2 − π/2 = 0, horizontal text.
                double arcAngle=axvdpro.Utility.geomAngle(arc.CenterPoint,entityPoint);
                double textAngle=arcAngle-Math.PI/2;
                if(textAngle>Math.PI/2-m_dTolerance&&textAngle<Math.PI*3/2-m_dTolerance)
                {
                    textAngle-=Math.PI;
                }
                textRotation=textAngle;
            }
            else if(refFigure is vdCircle)
            {
                vdCircle circle=refFigure as vdCircle;
                double circleAngle=axvdpro.Utility.geomAngle(circle.CenterPoint,entityPoint);
                double textAngle=circleAngle-Math.PI/2;
                if(textAngle>Math.PI/2-m_dTolerance&&textAngle<Math.PI*3/2-m_dTolerance)
                {
                    textAngle-=Math.PI;
                }
                textRotation=textAngle;
            }
            else if(refFigure is vdPolyline)
            {
                vdPolyline polyline=refFigure as vdPolyline;
                // The picked point is moved onto the polyline and the segment containing it is
                // found; a negative index means no segment matched, and the command ends.
                object ptNear=polyline.GetNearestPoint(entityPoint);
                int index=polyline.SegmentIndexFromPoint(ptNear,m_dTolerance);
                if(index<0)
                {
                    return false;
                }
                int index2=index+1;
                // Past the last vertex the segment's end wraps to vertex 0, which covers the
                // closing segment.
                if(index2>(polyline.GetNumVerticies()-1))
                {
                    index2=0;
                }
                object pt0=polyline.GetVertexAt(index);
                object pt1=polyline.GetVertexAt(index2);
                object ptInLine=null;
                // When a centre can be found through the segment start, the near point and the
                // segment end, the segment is treated as an arc around ptInLine; otherwise it is
                // treated as a straight line from pt0 to pt1.
                if(axvdpro.Utility.geom3PointCenter(pt0,ptNear,pt1,ref ptInLine))
                {
                    double arcAngle=axvdpro.Utility.geomAngle(ptInLine,entityPoint);
                    double textAngle=arcAngle-Math.PI/2;
                    if(textAngle>Math.PI/2-m_dTolerance&&textAngle<Math.PI*3/2-m_dTolerance)
                    {
                        textAngle-=Math.PI;
                    }
                    textRotation=textAngle;
                }
                else
                {
                    double lineAngle=axvdpro.Utility.geomAngle(pt0,pt1);
                    if(lineAngle>Math.PI/2-m_dTolerance&&lineAngle<Math.PI*3/2-m_dTolerance)
                    {
                        lineAngle-=Math.PI;
                    }
                    textRotation=lineAngle;
                }
            }          

            //3.add number
            rebarNumberBlock=CreateRebarNumber("rebarNumber"+rebarNumber,rebarNumber.ToString(),textHeight,circleRadius);
            
            // The insert exists only in memory here; it is added to the document once an insertion
            // point is accepted, and until then DrawDynamicDraft draws it as a preview.
            rebarNumberInsert=axvdpro.CreateInstance(VdConstObjectType.VdObjInsert) as vdInsert;
            rebarNumberInsert.BlockName=rebarNumberBlock.Name;            
            rebarNumberInsert.Rotation=textRotation;
            rebarNumberInsert.Update();
            

            while(inputState!=cmdInputState.end)
            {
                // Reset on each pass, so a rotate or base-point change typed during the previous
                // GetPoint lasts only for that one wait.
                inputState=cmdInputState.waitInsertAndModify;
                axvdpro.Prompt("get insertpoint");
                double[] ptArr2=axvdpro.Utility.GetPoint() as double[];
                if (ptArr2 == null)
                {
                    // After "r" has started a rotate, GetPoint returns without a point; the
                    // command continues and asks again instead of ending.
                    if(inputState!=cmdInputState.rotateCmd)
                    {
                        return false;
                    }
                }
                else if(inputState==cmdInputState.waitNewBasePoint)
                {
                    // The picked point becomes the new base. For example, insertion (100,50) and
                    // pick (80,40) give offset (20,10), so a later point at (200,200) places the
                    // label at (220,210).
                    inputState=cmdInputState.moveCmd;
                    double[] ptOrigin=rebarNumberInsert.InsertionPoint as double[];
                    vectToInsertPt=new double[2]{ptOrigin[0]-ptArr2[0],ptOrigin[1]-ptArr2[1]};
                }
                else
                {
                    if(rebarNumberInsert!=null)
                    {
                        // Final placement: the point plus the current offset. The insert is added
                        // to the document and the command ends with true.
                        rebarNumberInsert.InsertionPoint=new double[]{ptArr2[0]+vectToInsertPt[0],ptArr2[1]+vectToInsertPt[1]};
                        axvdpro.ActiveDocument.Entities.AddItem(rebarNumberInsert);
                        axvdpro.ActiveDocument.Entities.Last.Invalidate(); 
                        inputState=cmdInputState.end;
                        return true;
                    }
                }
            }            
            
            return true;
        }

        /// <summary>
        /// While the insertion point is awaited, the preview follows the cursor plus the offset;
        /// while a new base point is awaited, it is drawn where it is and does not move.
        /// </summary>
        protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
        {
            double[] dblArrayCurrent=new double[]{e.currentPoint.x,e.currentPoint.y,e.currentPoint.z};
            if(inputState==cmdInputState.waitInsertAndModify)
            {
                double[] ptOrigin=new double[]{dblArrayCurrent[0]+vectToInsertPt[0],dblArrayCurrent[1]+vectToInsertPt[1]};
                rebarNumberInsert.InsertionPoint=ptOrigin;
                rebarNumberInsert.Update();
                e.render.DrawEntity(rebarNumberInsert);
            }
            if(inputState==cmdInputState.waitNewBasePoint)
            {
                e.render.DrawEntity(rebarNumberInsert);
            }
        }
        
        public override void InputDispose(string strIn)
        {
            // While a number is awaited, non-integer text is rejected here and is not passed on to
            // the control.
            if(inputState==cmdInputState.waitNumber)
            {
                string checkStrategy="Integer";
                int checkResult=CheckRegEx(strIn,checkStrategy);
                if(checkResult<1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Invalid int}")+"\n");
                    return;
                }
            }
            if(inputState==cmdInputState.waitInsertAndModify)
            {                
                double[] ptOrigin=rebarNumberInsert.InsertionPoint as double[];
                double[] ptXDir=new double[]{ptOrigin[0]+1,ptOrigin[1]};
                switch(strIn.ToLower())
                {
                    case "a":
                        // "a" turns the label by a further 90 degrees around its insertion point.
                        rebarNumberInsert.Rotation+=90*Math.PI/180;   
                        rebarNumberInsert.Update();
                        break;
                    // "x" mirrors the label about the horizontal line through its insertion point,
                    // and "y" about the vertical line; the fixed "N" argument is passed to
                    // CmdMirror as it is.
                    case "x":
                        ptOrigin=rebarNumberInsert.InsertionPoint as double[];
                        ptXDir=new double[]{ptOrigin[0]+1,ptOrigin[1]};
                        axvdpro.CommandAction.CmdMirror(rebarNumberInsert,ptOrigin,ptXDir,"N");
                        break;
                    case "y":
                        ptOrigin=rebarNumberInsert.InsertionPoint as double[];
                        ptXDir=new double[]{ptOrigin[0],ptOrigin[1]+1};
                        axvdpro.CommandAction.CmdMirror(rebarNumberInsert,ptOrigin,ptXDir,"N");
                        break;
                    case "b":
                        inputState=cmdInputState.waitNewBasePoint;
                        break;
                    // "r" cancels the pending point request and starts an interactive rotate about
                    // the insertion point; the rotateCmd state tells Execute's loop not to treat
                    // the resulting null point as a cancel.
                    case "r":
                        inputState=cmdInputState.rotateCmd;
                        axvdpro.CommandAction.Cancel();                        
                        axvdpro.CommandAction.CmdRotate(rebarNumberInsert,rebarNumberInsert.InsertionPoint,"USER");
                        break;
                }                
            }
            // Every input that gets this far, including the option keys, is still passed on to the
            // control's command line.
            axvdpro.PostCommandString(strIn);
        }

        /// <summary>
        /// Unlike ConvertPrompt users elsewhere, this Notice shows the text exactly as given, so
        /// the range message appears as built.
        /// </summary>
        private void Notice(string str)
        {
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str+"\n");
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strParse=strPrompt;
            switch(strPrompt)
            {
                case "input rebar number":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdRebarNumber.input rebar number}");
                    break;
                case "pick rebar":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdRebarNumber.pick rebar}");
                    break;
                case "get insertpoint":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdRebarNumber.get insertpoint}");
                    break;
                                
            }
            return strParse;
        }

        /// <summary>
        /// A block name that already exists can return a block that holds figures; those are
        /// removed first so the label is rebuilt from the given text and sizes.
        /// </summary>
        vdBlock CreateRebarNumber(string blockName,string text,double textHeight,double cirRadius)
        {
            vdBlock blockTemp;
            double[] ptOringin={0,0,0};
            blockTemp=axvdpro.ActiveDocument.Blocks.Add(blockName,ptOringin);

            // The old figures are listed first and removed afterwards, so the block is not
            // changed while it is iterated.
            if(blockTemp.Count>0)
            {
                System.Collections.Generic.List<vdFigure> oldFigs=new System.Collections.Generic.List<vdFigure>();
                foreach(vdFigure fig in blockTemp)
                {
                    oldFigs.Add(fig);
                }
                foreach(vdFigure fig in oldFigs)
                {
                    blockTemp.RemoveItem(fig);
                }
            }
            // The circle's centre sits 1.25 radii above the block origin, so the insertion point
            // lies below the circle; with a radius of 250, the centre is at (0, 312.5).
            double[] ptCenter=new double[]{ptOringin[0],ptOringin[1]+cirRadius*5/4};
            blockTemp.AddCircle(ptCenter,cirRadius);
            // The text is fitted between two points 0.42 radii either side of the centre and 0.6
            // radii below it, and is centred both ways through the alignment point.
            double[] ptAlign=new double[]{ptCenter[0]-0.42*cirRadius,ptCenter[1]-0.6*cirRadius};
            double[] ptAlignP=new double[]{ptCenter[0]+0.42*cirRadius,ptCenter[1]-0.6*cirRadius};
            vdText vdt=blockTemp.AddText(text,ptAlign,textHeight);
            if(text!=null)
            {
                vdt.TextString=text;//设置文本内容
                vdt.InsertionPoint=ptAlign;//文本插入点
                vdt.Height=textHeight;//设置文本高度
                vdt.VerJustify=VdConstVerJust.VdTextVerMiddle;//设置文本垂直高度
                vdt.HorJustify=VdConstHorJust.VdTextHorCenter;//设置文本水平高度
                vdt.AlignmentPoint=ptAlignP;		
                vdt.Invalidate();
            }
            return blockTemp;
        }
    }
}
