/*
 * Runs the polyline command with the ID "PolyLine2". Execute passes the ID to CmdMgr's default
 * drawing-command handler and returns its result. During the session, ConvertPrompt maps each
 * exact English prompt from the library to localized resource text. These include the start point,
 * the next point with its arc/close/undo options, the second, end and centre points of an arc, the
 * segment angle and the arc radius. A prompt not listed comes back as an empty string.
 */
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
    public class CmdDrawPolyLine2 : AbstractDrawCmd
    {
        public CmdDrawPolyLine2()
        {
            strID = "PolyLine2";
        }

        /// <summary>
        /// 系统命令 多义线
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            return CmdMgr.Instance.DefaultVDrawCmd(strID);
        }

        public override string ConvertPrompt(string strPrompt)
        {
            string strRecive = string.Empty;
            string strParser = strPrompt;
            // Matching is exact, including punctuation and the double space in the segment-angle
            // prompt, so a prompt that differs by a single character falls through to the empty
            // result.
            switch (strParser)
            {
                case "PolyLine start point:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.PolyLine start point}");
                    break;
                case "Next Point or [Arc/CLose/Undo]:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Next Point or [Arc/CLose/Undo]}");
                    break;
                case "Specify Second point of arc or[Center,Radius,Line,CLose,Tangetial,Undo]:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify Second point of arc or[Center,Radius,Line,CLose,Tangetial,Undo]}");
                    break;
                case "Specify End point of arc:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify End point of arc}");
                    break;
                case "Specify End point of arc or[Angle]:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify End point of arc or[Angle]}");
                    break;
                case "Specify Center point of arc:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify Center point of arc}");
                    break;
                case "Segment Angle  (+=ccw, -=cw):":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Segment Angle  (+=ccw, -=cw)}");
                    break;
                case "Specify radius of arc:":
                    strRecive = stringParserService.Parse("${res:CMD.Prompt.PolyLine.Specify radius of arc}");
                    break;
            }
            return strRecive;
        }
    }
}
