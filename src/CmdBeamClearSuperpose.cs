/*
 * For each of four fixed layer names, selects every line and then every arc on that layer, groups
 * them with SuperposeLines or SuperposeArcs, and asks each group with at least two members to
 * clear itself, adding up the counts it returns. One named selection, "beamSel", is reused for
 * every layer and entity kind: it is emptied, filled with everything, then filtered down to one
 * type on one layer. Found, erased and remaining counts go to the history display through Notice.
 */
using BELSAZO.Common.Geometry2D;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
    class CmdBeamClearSuperpose:AbstractParameterDesignCmd
	{
		public CmdBeamClearSuperpose()
		{
            strID="XCHLX";
		}
        public override bool Execute()
        {
            // 指定层内重复的直线
            string[] strArrayLayerName=new string[]{"梁","梁_虚线","次梁","次梁_虚线"};
            // Entity type names given to CreateFilter: one pass filters to lines, the other to
            // arcs.
            string[] strArrayLineType=new string[]{"VDLINE"};
            string[] strArrayArcType=new string[]{"VDARC"};
            string strAll1="已搜索到";
            string strAll2="已删除";
            string strLayer="层";
            string strLine2D="直线";
            string strArc="圆弧";
            string strRest="还剩";

            // The selection is created once and refilled for each layer and kind, so it must be
            // emptied before each new Select.
            vdSelection sel=axvdpro.ActiveDocument.Selections.Add("beamSel");
            for(int k=0;k<strArrayLayerName.Length;k++)
            {
                // CreateFilter takes an array of layer names; wrapping a single name keeps every
                // count and message specific to one layer.
                string[] strLayerTemp=new string[]{strArrayLayerName[k]};
                // Without RemoveAll the previous layer's or kind's entities would still be in the
                // selection and be counted again.
                sel.RemoveAll();
                sel.Select("All",new double[2],new double[]{1,1});
                vdFilterObject fo1=axvdpro.ActiveDocument.Selections.CreateFilter(strArrayLineType ,strLayerTemp);
                sel.ApplyFilter(fo1);
                
                int nCount=sel.Count;
                if(nCount>0)
                {
                    string strText1=strAll1+"\""+strLayerTemp[0].ToString()+"\""+strLayer+strLine2D+nCount;
                    Notice(strText1);
                    // The filtered selection is split into groups, and only the groups are used
                    // from here on.
                    SuperposeLines[] selG= SuperposeLines.Create(sel);
                    int nCountErased=0;
                    for(int i=0;i<selG.Length;i++)
                    {
                        // A group of one has nothing to compare against, so only groups of two or
                        // more are passed to ClearSuperpose.
                        if(selG[i].Count>=2)
                        {	
                            nCountErased+=selG[i].ClearSuperpose(axvdpro);
                            
                        }
                    }
                    // For example, 12 lines found on a layer and 3 erased gives 9 remaining in the
                    // second message.
                    int nRestCount=nCount-nCountErased;
                    string strText2=strAll2+"\""+strLayerTemp[0].ToString()+"\""+strLayer+strLine2D+nCountErased
                            +","+strRest+nRestCount;
                    Notice(strText2);
                }

                // Same sequence for arcs on the same layer, using a fresh filter built from the
                // arc type name.
                sel.RemoveAll();
                sel.Select("All",new double[2],new double[]{1,1});
                vdFilterObject fo2= axvdpro.ActiveDocument.Selections.CreateFilter(strArrayArcType ,strLayerTemp);
                sel.ApplyFilter(fo2);
                int nCount2=sel.Count;
                if(nCount2>0)
                {		
                    string strText1=strAll1+"\""+strLayerTemp[0].ToString()+"\""+strLayer+strArc+nCount2;
                    Notice(strText1);
                    SuperposeArcs[] selG= SuperposeArcs.Create(sel);
                    int nCountErased=0;
                    for(int i=0;i<selG.Length;i++)
                    {
                        if(selG[i].Count>=2)
                        {	
                            nCountErased+=selG[i].ClearSuperpose(axvdpro);
                            
                        }
                    }
                    int nRestCount=nCount2-nCountErased;
                    string str2=strAll2+"\""+strLayerTemp[0].ToString()+"\""+strLayer+strArc+nCountErased
                        +","+strRest+nRestCount;
                    Notice(str2);
                }
            }
            // The command returns false whatever was erased.
            return false;
        }
        
        /// <summary>
        /// The report strings match no case in ConvertPrompt, so they are shown unchanged with a
        /// newline added.
        /// </summary>
        private void Notice(string str)
        {
            str=ConvertPrompt(str);
            Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(str+"\n");
        }        
        /// <summary>
        /// Maps three prompt keys to resources under the CmdBeamJoinBorder section; any other
        /// string is returned as it is.
        /// </summary>
        public override string ConvertPrompt(string strPrompt)
        {
            string strParse=strPrompt;
            switch(strPrompt)
            {
                case "select first beam border":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.select first beam border}");
                    break;
                case "select second beam border":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.select second beam border}");
                    break;
                case "invalid entity,re-select":
                    strParse=AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.CmdBeamJoinBorder.invalid entity,re-select}");
                    break;
                
            }
            return strParse;
        }
    }
}
