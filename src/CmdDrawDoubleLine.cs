/*
 * Draws a chain of parallel line pairs along the points the user picks, so each segment becomes
 * two lines set a width apart and shifted sideways by an eccentricity. Execute loops over point
 * picks, builds each pair with ComputeDoubleLine and trims it against the previous pair with
 * ModifyPreLine so the corners meet. InputDispose handles typed text while the loop waits for a
 * pick. "u" removes the last pair, "w" and "e" open key prompts whose Condition callbacks set the
 * width and the eccentricity, "c" closes the chain back to the first point, and other text is
 * posted to the drawing control. listPoint, aLeftLine, aRightLine and bPressU are the state that
 * the two methods share.
 */
using System;
using System.Collections;
using VDrawI5;
using BELSAZO.CAD.Gui;
using BELSAZO.Common;
using BELSAZO.CAD;
using BELSAZO.DrawLib;
using BELSAZO.CAD.Property;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// 绘制双线
	/// </summary>
	public class CmdDrawDoubleLine : AbstractDrawCmd
	{
        /// <summary>
        /// Accepted points in pick order. aLeftLine and aRightLine hold the pair built for each
        /// segment, so while points are added or undone, pair i joins listPoint[i] to
        /// listPoint[i+1].
        /// </summary>
        private ArrayList listPoint = new ArrayList();

        /// <summary>
        /// Distance between the two lines of a pair; it is 3 unless changed with "w".
        /// </summary>
        private double dWidth;

        /// <summary>
        /// Sideways shift of the pair from the picked path; 0 centres the pair on it.
        /// </summary>
        private double dEccentricity;       

        private ArrayList aLeftLine;

        private ArrayList aRightLine;

        private Condition conditionWidth;

        private Condition conditionEccentricity;

        /// <summary>
        /// InputDispose sets this when it handles an undo, and Execute clears it at the top of each
        /// pass, so a pass that yields no point still keeps looping after an undo.
        /// </summary>
        private bool bPressU;

		public CmdDrawDoubleLine()
		{
			strID = "DoubleLine";
		
			dWidth = 3;

            dEccentricity = 0;

			aLeftLine = new ArrayList();

			aRightLine = new ArrayList();

            // WaitKeyInput uses these callbacks for the "w" and "e" prompts; each callback returns
            // false on text it cannot parse.
            conditionWidth = new Condition(GetWidth);

            conditionEccentricity = new Condition(GetEccentricity);

        }

		public override void  Initialize()
		{
			base.Initialize();

			aLeftLine.Clear();

			aRightLine.Clear();

            listPoint.Clear();

		}	

		/// <summary>
		/// Adds two copies of the segment to the document and moves each one sideways,
		/// perpendicular to the segment's angle. Each offset is x along the direction angle + π/2,
		/// with x = ±dWidth/2 + dEccentricity and y fixed at 0. Example: with width 3 and
		/// eccentricity 0, a segment along +x (angle 0) gives addPtLeft (0, -1.5) and addPtRight
		/// (0, 1.5).
		/// </summary>
		private void ComputeDoubleLine( Object sPnt, Object ePnt, ref vdLine leftLine, ref vdLine rightLine)
		{
            //计算角度
            double angle = axvdpro.Utility.geomAngle(sPnt, ePnt);

            double x, y;

			vdxyz addPtLeft = (vdxyz)axvdpro.CreateInstance(VdConstObjectType.vdObject_xyz);

			x = -dWidth / 2 + dEccentricity;
			y = 0;

			addPtLeft.x = x * Math.Cos(angle + Math.PI / 2) + y * Math.Sin(angle + Math.PI / 2);
			addPtLeft.y = x * Math.Sin(angle + Math.PI / 2) - y * Math.Cos(angle + Math.PI / 2);
           
			vdxyz addPtRight = (vdxyz)axvdpro.CreateInstance(VdConstObjectType.vdObject_xyz);

			x = dWidth / 2 + dEccentricity;
			y = 0;

			addPtRight.x = x * Math.Cos(angle + Math.PI / 2) + y * Math.Sin(angle + Math.PI / 2);
			addPtRight.y = x * Math.Sin(angle + Math.PI / 2) - y * Math.Cos(angle + Math.PI / 2);

			vdmatrix addMatrixLeft = (vdmatrix)axvdpro.CreateInstance(VdConstObjectType.vdObject_Matrix);
			addMatrixLeft.Translate(addPtLeft.x, addPtLeft.y, 0);

			vdmatrix addMatrixRight = (vdmatrix)axvdpro.CreateInstance(VdConstObjectType.vdObject_Matrix);
			addMatrixRight.Translate(addPtRight.x, addPtRight.y, 0);

			// leftLine is moved by addMatrixRight and rightLine by addMatrixLeft, so in the
			// example above leftLine ends at +1.5 in y and rightLine at -1.5. With a positive
			// eccentricity both lines move toward leftLine's side.
			leftLine = axvdpro.ActiveDocument.Entities.AddLine(sPnt, ePnt);
			leftLine.Transformby(addMatrixRight);

			rightLine = axvdpro.ActiveDocument.Entities.AddLine(sPnt, ePnt);
			rightLine.Transformby(addMatrixLeft);
		}	

		/// <summary>
		/// Trims the previous pair's end points and the new pair's start points to their
		/// intersections so that each corner joins. Parallel segments give no intersection, and
		/// those ends are left as they are.
		/// </summary>
		private void ModifyPreLine(vdLine l1, vdLine l2, vdLine lineLeft, vdLine lineRight)
		{

			Object oPnt = null;

			// The copies keep each line's geometry from before the trim, and they are invalidated
			// together with the trimmed lines.
			vdLine cL1 = (vdLine)l1.Copy();

			vdLine cL2 = (vdLine)l2.Copy();

			// Left lines meet left lines and right lines meet right lines. The first row of the
			// intersection array gives x, y and z of the shared point, which becomes the old
			// line's end and the new line's start.
			oPnt = l1.IntersectWith(lineLeft, VdConstInters.vdLineFirstPnt);
			if (oPnt is double[,] && ((double[,])oPnt).GetLength(0) > 0)
			{
				double[] value = new double[]{((double[,])oPnt)[0,0],((double[,])oPnt)[0,1],((double[,])oPnt)[0,2]};

				l1.EndPoint = value;
				lineLeft.StartPoint = value;
			}

			oPnt = l2.IntersectWith(lineRight, VdConstInters.vdLineFirstPnt);
			if (oPnt is double[,] && ((double[,])oPnt).GetLength(0) > 0)
			{
				double[] value = new double[] { ((double[,])oPnt)[0, 0], ((double[,])oPnt)[0, 1], ((double[,])oPnt)[0, 2] };

				l2.EndPoint = value;
				lineRight.StartPoint = value;
			}

			cL1.Invalidate();
			cL2.Invalidate();

			l1.Invalidate();
			l2.Invalidate();
			
		}

		public override bool Execute()
		{
            // State is cleared at the start, so a new run does not trim against or undo pairs from
            // an earlier chain.
            aLeftLine.Clear();

            aRightLine.Clear();			

            listPoint.Clear();

			Object oPnt = null;

			Object point = null;

			vdLine addLeftLine = null;

			vdLine addRightLine = null;

			vdLine preLeftline = null;

			vdLine preRightLine = null;

			//画线
			do
			{
                oPnt = null;

                point = null;

                bPressU = false;

                // An empty listPoint means the first point is still needed. It is taken with
                // GetPoint because there is no earlier point to draw a rubber line from.
                if (listPoint.Count == 0)	//画第一个点
				{
				    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

				    point = axvdpro.Utility.GetPoint();

                    // When AfterWaitInput reports true the command returns false at once, and
                    // pairs already drawn stay in the document.
                    if (this.AfterWaitInput())
                    {
                        return false;         
                    }

				    if (point != null)
				    {
				        listPoint.Add(point);

				        nStep += 1;
				    }
				}
				else
				{					
				    Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));

				    oPnt = listPoint[listPoint.Count - 1];
				    point = axvdpro.Utility.GetLine(oPnt);

                    if (this.AfterWaitInput())
                    {
                        return false;
                    }

                    // A pick equal to the last point is dropped, so no zero-length pair is built;
                    // because point is not null, the loop goes on.
                    if (point != null && !IsSamePoint(oPnt, point))
                    {
                        listPoint.Add(point);

                        this.ComputeDoubleLine(oPnt, point, ref addLeftLine, ref addRightLine);

                        // The first segment has no earlier pair to trim against. Each later
                        // segment trims the last stored pair and the new pair before the new pair
                        // is stored.
                        if (aLeftLine.Count != 0 && aRightLine.Count != 0)
                        {
                            preLeftline = (vdLine)aLeftLine[aLeftLine.Count - 1];

                            preRightLine = (vdLine)aRightLine[aRightLine.Count - 1];

                            this.ModifyPreLine(preLeftline, preRightLine, addLeftLine, addRightLine);
                        }

                        addLeftLine.Invalidate();

                        addRightLine.Invalidate();

                        aLeftLine.Add(addLeftLine);

                        aRightLine.Add(addRightLine);

                        nStep += 1;
                    }
				}
			}
			while (point != null || bPressU);
                
            listPoint.Clear();

			return true;
		}

        /// <summary>
        /// Picks the prompt for the current step: 0 asks for the first point, 1 for the second and
        /// 2 for the next. Steps of 3 or more, where InputDispose accepts "c", get a separate
        /// next-point prompt. A negative step gives an empty string.
        /// </summary>
        protected override string GetPrompt(int nStepNo)
        {
            string str = string.Empty;

            if (nStepNo == 0)
            {
                str = stringParserService.Parse("${res:CMD.Prompt.DoubleLine.First point}");
            }
            else if (1 == nStepNo)
            {
                str = stringParserService.Parse("${res:CMD.Prompt.DoubleLine.Second point}");
            }
            else if (2 == nStepNo)
            {
                str = stringParserService.Parse("${res:CMD.Prompt.DoubleLine.Line next point}");
            }
            else if (3 <= nStepNo)
            {
                str = stringParserService.Parse("${res:CMD.Prompt.DoubleLine.Line next point 1}");
            }

            return str;
        }

        /// <summary>
        /// If double.Parse rejects the text, dWidth keeps its old value and the method returns
        /// false.
        /// </summary>
        private bool GetWidth(string strIn)
        {
            try
            {
                dWidth = double.Parse(strIn);
            }

            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Letters are matched without regard to case. "l" sets the shift to -dWidth/2, which puts
        /// leftLine on the picked path; "r" sets it to +dWidth/2, which puts rightLine on the path;
        /// "c" sets it to 0. The value is fixed when typed: with width 3, "r" gives 1.5, and a
        /// later width of 5 still keeps 1.5.
        /// </summary>
        private bool GetEccentricity(string strIn)
        {
            if ("l" == strIn.ToLower())
            {
                dEccentricity = -dWidth / 2;

                return true;
            }

            if ("r" == strIn.ToLower())
            {
                dEccentricity = dWidth / 2;

                return true;
            }

            if ("c" == strIn.ToLower())
            {
                dEccentricity = 0;

                return true;
            }

            //数值 正左负右
            try
            {
                // Any other text is read as a number; if double.Parse rejects it, the old value
                // stays and the method returns false.
                dEccentricity = double.Parse(strIn);
            }

            catch
            {
                return false;
            }

            return true;
        }

        public override void InputDispose(String strIn)
        {
          
            // Undo is handled only after at least one point step. With two or more points it sends
            // Esc, removes the last pair from the document and from both lists, drops the last
            // point and steps nStep back. With one point it only drops that point and reports that
            // all lines are removed.
            if (nStep > 0 && strIn.ToLower() == "u")//退回
            {
                //撤消上一个操作
                if (listPoint.Count > 1)
                {
                    CmdMgr.Instance.DefaultVDrawCmd("Esc");

                    object ob;

                    //左线
                    ob = aLeftLine[aLeftLine.Count - 1];

                    axvdpro.ActiveDocument.Entities.RemoveItem((vdFigure)ob);

                    ((vdLine)ob).Invalidate();

                    //右线
                    ob = aRightLine[aRightLine.Count - 1];

                    axvdpro.ActiveDocument.Entities.RemoveItem((vdFigure)ob);

                    ((vdLine)ob).Invalidate();

                    aLeftLine.RemoveAt(aLeftLine.Count - 1);

                    aRightLine.RemoveAt(aRightLine.Count - 1);

                    listPoint.RemoveAt(listPoint.Count - 1);

                    nStep--;
                    bPressU = true;//解决第一次输入的命令彩线条出现释放命令,从第二次开始才正常
                }

                else if (listPoint.Count > 0)
                {
                    CmdMgr.Instance.DefaultVDrawCmd("Esc");

                    listPoint.RemoveAt(listPoint.Count - 1);

                    nStep--;
                    bPressU = true;//解决第一次输入的命令彩线条出现释放命令,从第二次开始才正常

                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Line.All lines have been removed}") + "\n");
                }

                return;
            }

            // "w" and "e" open a key prompt that shows the current value formatted with N2, for
            // example " <3.00>:" for width 3; the Condition callback then parses the reply.
            if (nStep >= 0)//设置属性
            {
                String strPrompt = String.Empty;

                if (strIn.ToLower() == "w")
                {
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.DoubleLine.SetWidth}");

                    WaitKeyInput(strPrompt + String.Format(" <{0:N2}>:", dWidth), conditionWidth);

                    return;
                }

                if (strIn.ToLower() == "e")
                {
                    strPrompt = stringParserService.Parse("${res:CMD.Prompt.DoubleLine.SetEccentricity}");

                    WaitKeyInput(strPrompt + String.Format(" <{0:N2}>:", dEccentricity), conditionEccentricity);

                    return;
                }
            }

            // Closing needs an nStep of at least 3. It builds a pair from the last point back to
            // the first, trims it against the last stored pair, then trims the first stored pair
            // against it as if the first pair were the next segment. The closing pair goes into
            // the document but not into aLeftLine, aRightLine or listPoint.
            if (nStep >= 3 && strIn.ToLower() == "c")//封闭
            {

                CmdMgr.Instance.DefaultVDrawCmd("Esc");

                vdLine addLeftline = null;

                vdLine addRightline = null;

                vdLine preLeftline = null;

                vdLine preRightLine = null;

                vdLine tLeftLine = null;

                vdLine tRightLine = null;

                this.ComputeDoubleLine(listPoint[listPoint.Count - 1], listPoint[0], ref addLeftline, ref addRightline);

                if (aLeftLine.Count != 0 && aRightLine.Count != 0)
                {
                    preLeftline = (vdLine)aLeftLine[aLeftLine.Count - 1];

                    preRightLine = (vdLine)aRightLine[aRightLine.Count - 1];

                    //修改上根的端点
                    this.ModifyPreLine(preLeftline, preRightLine, addLeftline, addRightline);
                }

                if (aLeftLine.Count != 0 && aRightLine.Count != 0)
                {
                    tLeftLine = (vdLine)aLeftLine[0];

                    tRightLine = (vdLine)aRightLine[0];

                    this.ModifyPreLine(addLeftline, addRightline, tLeftLine, tRightLine);
                }

                // Copies of the first pair, taken after the trim, are invalidated together with
                // the original lines.
                vdLine tCleftLine = (vdLine)tLeftLine.Copy();

                vdLine tCrightLine = (vdLine)tRightLine.Copy();

                tCleftLine.Invalidate();

                tCrightLine.Invalidate();

                tLeftLine.Invalidate();

                tRightLine.Invalidate();

                return;
            }

            // Other text is posted to the drawing control first. If PostCommandString returns true
            // but the text does not match the "Position" pattern, a message asks for a point or a
            // parameter.
            if (axvdpro.PostCommandString(strIn))
            {
                string strPattern = "Position";

                int bRet = CheckRegEx(strIn, strPattern);

                if (bRet < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Need Point Or Parameter}") + "\n");
                }
            }

        }
	}
}
