/*
 * Removes hooks from rebar polylines picked one at a time, until the user picks nothing. For each
 * rebar, Execute removes arc hooks first and then line hooks, taking the end nearer the pick
 * point. An arc hook takes up two vertices past the bar end; a line hook takes up one. A copy of
 * the old shape is invalidated together with the changed polyline, so the display is redrawn where
 * the bar was and where it now is.
 */
using VDrawI5;
using AxVDrawLib5;
using BELSAZO.CAD.Gui;
using BELSAZO.Common;
using BELSAZO.Common.Geometry2D;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 删除弯钩命令
    /// </summary>
    public class CmdRebarToolDelHook : AbstractCmdRebarTool 
    {
		/// <summary>
		/// 必须
		/// </summary>
		public CmdRebarToolDelHook( )
		{
			strID = "SHWG";
		}

        #region 数据输入

        /// <summary>
        /// Only the first pick (step 0) is checked as a position; once Execute sets nStep to 1,
        /// typed input is posted unchecked.
        /// </summary>
        public override void InputDispose(string strIn)
        {
            if (nStep == 0)
            {
                string strPattern = "Position";
                int nCheck = CheckRegEx(strIn, strPattern);
                if (nCheck < 1)
                {
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
                    return;
                }
            }
            axvdpro.PostCommandString(strIn);
        }

        #endregion

		#region AbstractDrawCmd 实现

        /// <summary>
        /// 必须
        /// </summary>
		protected override void DrawDynamicDraft(_DVdrawEvents_CommandActionDrawEvent e)
		{
            
		} // DrawDynamicDraftEnd

        protected override string GetPrompt(int nStepNo)
        {
            string strPrompt = string.Empty;
            if (nStepNo == 0)
            {
                strPrompt = stringParserService.Parse("${res:CMD.Prompt.RebarTool.SelectRebarToDelHook}");
            }
            return strPrompt;
        }

        public override bool Execute()
        {
            //对比例尺的判断
            InitialScale();

            //提示改变
            Msg.msgPromptChange.OnPromptChange(GetPrompt(nStep));
            // GetEntity writes the pick point into ptr; the Del*Hook methods use it to decide
            // which end to strip.
            object ptr = null;
            while (true)
            {
                vdFigure fig = axvdpro.Utility.GetEntity(ref ptr);
                if (AfterWaitInput())
                {
                    return false;
                }

                if (fig == null)
                {
                    // An empty pick ends the loop normally, so the command returns true after
                    // however many bars were edited.
                    break;
                }

                nStep = 1;
                bool bLeftHook = false, bRightHook = false;

                if (fig != null)
                {
                    if (IsRebarPolyline(fig))
                    {


                        //如果点选的为钢筋
                        IsRebarWithArcHook((vdPolyline)fig, ref bLeftHook, ref bRightHook);

                        if (bLeftHook || bRightHook)
                        {
                            // The copy keeps the old outline so that invalidating it refreshes the
                            // area the removed hook occupied.
                            vdPolyline plTempLine = (vdPolyline)fig.Copy();
                            DelArcHook((vdPolyline)fig, ptr, bLeftHook, bRightHook);
                            fig.Update();
                            plTempLine.Invalidate();
                            fig.Invalidate();
                        }
						// The line-hook test runs on the polyline as already changed by any
						// arc-hook removal.
						IsRebarWithLineHook((vdPolyline)fig, ref bLeftHook, ref bRightHook);
						if (bLeftHook || bRightHook )
						{
							vdPolyline plTempLine = (vdPolyline)fig.Copy();
							DelLineHook((vdPolyline)fig, ptr, bLeftHook, bRightHook);
							fig.Update();
							plTempLine.Invalidate();
							fig.Invalidate();
						}
                    }
                }
            }
            return true;
			
		}

		/// <summary>
		/// 圆弧弯钩删除
		/// </summary>
		/// <returns>是否操作成功</returns>
		private bool DelArcHook(vdPolyline plRebar, object pt, bool bLeft, bool bRight)
		{
			// VertexList has three values per vertex, so Length/3 is the vertex count. Example: 7
			// vertices give Length 21, and 21/3 − 1 = 6 is the last index.
			double[,] dblRebarPts = (double[,])plRebar.VertexList;
			Point2D ptLeftHook;
			if (false == bLeft)
			{
				ptLeftHook = new Point2D(dblRebarPts[0, 0], dblRebarPts[0, 1]);
			}
			else
			{
				// With an arc hook on the left, the bar proper starts at vertex 2, which is used
				// as the left reference point for the distance test.
				ptLeftHook = new Point2D(dblRebarPts[2, 0], dblRebarPts[2, 1]);
			}
			Point2D ptRightHook;
			if (false == bRight)
			{
				ptRightHook = new Point2D(dblRebarPts[dblRebarPts.Length / 3 - 1, 0], dblRebarPts[dblRebarPts.Length / 3 - 1, 1]);
			}
			else
			{
				// With an arc hook on the right, vertex n−3 is the reference point. Example: 7
				// vertices give index 4.
				ptRightHook = new Point2D(dblRebarPts[dblRebarPts.Length / 3 - 3, 0], dblRebarPts[dblRebarPts.Length / 3 - 3, 1]);
			}
			Point2D ptSelect = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
			double dblLeft = GeometryEngine2D.Dist2P(ptSelect, ptLeftHook);
			double dblRight = GeometryEngine2D.Dist2P(ptSelect, ptRightHook);
			// The left hook goes only if the pick is strictly nearer the left reference and that
			// end has a hook. Clearing the bulge at vertex 1 and removing vertex 0 twice makes the
			// old vertex 2 the new start. Equal distances remove nothing.
			if (dblLeft < dblRight && bLeft!=false)
			{
				plRebar.SetBulge(1, 0);
				plRebar.RemoveVertex(0);
				plRebar.RemoveVertex(0);
			}
			else if (dblLeft > dblRight)
			{
				if (bRight)
				{
					// The bulge at n−3 is cleared first; then the vertex count is re-read before
					// each removal, so each call drops the current last vertex.
					plRebar.SetBulge(dblRebarPts.Length/3 - 3, 0);
					plRebar.RemoveVertex( ((double[,])plRebar.VertexList).Length/3 - 1);
					plRebar.RemoveVertex( ((double[,])plRebar.VertexList).Length/3 - 1);
				}
			}
            // The result is always true, and Execute ignores it.
            return true;
		}

		/// <summary>
		/// 直铁弯钩删除
		/// </summary>
		/// <returns>是否操作成功</returns>
		private bool DelLineHook(vdPolyline plRebar, object pt, bool bLeft, bool bRight)
		{
			double[,] dblRebarPts = (double[,])plRebar.VertexList;
			Point2D ptLeftHook;
			if (false == bLeft)
			{
				ptLeftHook = new Point2D(dblRebarPts[0, 0], dblRebarPts[0, 1]);
			}
			else
			{
				// A line hook adds a single vertex, so the reference point is vertex 1 on the left
				// and n−2 on the right. Example: 5 vertices give index 3.
				ptLeftHook = new Point2D(dblRebarPts[1, 0], dblRebarPts[1, 1]);
			}
			Point2D ptRightHook;
			if (false == bRight)
			{
				ptRightHook = new Point2D(dblRebarPts[dblRebarPts.Length / 3 - 1, 0], dblRebarPts[dblRebarPts.Length / 3 -1, 1]);
			}
			else
			{
				ptRightHook = new Point2D(dblRebarPts[dblRebarPts.Length / 3 - 2, 0], dblRebarPts[dblRebarPts.Length / 3 - 2, 1]);
			}
			Point2D ptSelect = new Point2D(((double[])pt)[0], ((double[])pt)[1]);
			double dblLeft = GeometryEngine2D.Dist2P(ptSelect, ptLeftHook);
			double dblRight = GeometryEngine2D.Dist2P(ptSelect, ptRightHook);
			// At most one vertex is removed, from the end the pick is strictly nearer and only if
			// that end has a hook.
			if (dblLeft < dblRight && bLeft!=false)
			{
				plRebar.RemoveVertex(0);
			}
			else if (dblLeft > dblRight)
			{
				if (bRight)
				{
					plRebar.RemoveVertex(((double[,])plRebar.VertexList).Length/3-1);
				}
			}
			return true;
		}

		#endregion // AbstractDrawCmd 实现
    } //删除弯钩命令闭包
}
