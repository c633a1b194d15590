/*
 * Trims beams, walls and columns around a set of registered figures by collecting the matching
 * entities and passing them to DisposeCrossing.ExcuteCross. Callers register figures with
 * AddNewGraph, or pass them to ExcuteBeamWallColumnCross. Each beam and wall getter then scans
 * every entity in the active document. It keeps the entities that the inherited Is* tests classify
 * as border lines or arcs, and only those that DisposeCrossing.GraphSuperpose reports as
 * overlapping at least one registered figure. Columns are gathered without that overlap test.
 * Registered figures stay in the list until ClearAddGraph, so successive calls add to the same
 * list.
 */
using System.Collections.Generic;
using VDrawI5;
using BELSAZO.CAD.Command;
using System.Collections;
using BELSAZO.DrawLib;

namespace BELSAZO.CAD.Command
{
    class AbstractBeamColumnWallCross:AbstractParameterDesignCmd
    {
        /// <summary>
        /// Figures registered for trimming. The beam and wall getters keep an entity only if it
        /// overlaps one of these, so while this list is empty they return empty lists.
        /// </summary>
        ArrayList m_listNeedDisposeGrap;//新生成的梁
        public AbstractBeamColumnWallCross()
        {
            m_listNeedDisposeGrap = new ArrayList();
        }

        #region 梁墙柱修剪
        /// <summary>
        /// 增加一个对象，要进行剪切的对象
        /// </summary>
        /// <param name="f">增加对象</param>
        protected void AddNewGraph(vdFigure f)
        {
            m_listNeedDisposeGrap.Add(f);
        }

        /// <summary>
        /// 增加多个需要修剪的对象
        /// </summary>
        /// <param name="list">需要修剪的对象列表</param>
        protected void AddNewGraph(ArrayList list)
        {
            // The foreach casts every element to vdFigure, so the list must hold only figures or
            // the cast throws InvalidCastException.
            foreach (vdFigure f in list)
            {
                m_listNeedDisposeGrap.Add(f);
            }
        }

        /// <summary>
        /// 清空以前添加过的图形
        /// </summary>
        protected void ClearAddGraph()
        {
            m_listNeedDisposeGrap.Clear();
        }

         /// <summary>
        /// 获取所有的梁边界直线
        /// </summary>
        protected ArrayList GetBeamLine()
        {
            ArrayList list = new ArrayList();
            // The whole document is scanned on each call, so the cost grows with entity count
            // times registered figures.
            foreach (vdFigure f in this.axvdpro.ActiveDocument.Entities)
            {
                if (IsBeamBorderLine(f))
                {
                    // The break after the first overlap adds an entity once, even when it overlaps
                    // several registered figures.
                    foreach(vdFigure ft in m_listNeedDisposeGrap)
                    {
                        if (DisposeCrossing.GraphSuperpose(ft, f))
                        {
                            list.Add(f);
                            break;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 获取所有的柱子
        /// </summary>
        protected ArrayList GetColumn()
        {
            ArrayList list = new ArrayList();
            // Unlike the other getters, this returns every column in the document regardless of
            // the registered figures.
            foreach (vdFigure f in axvdpro.ActiveDocument.Entities)
            {
                if (IsColumn(f))
                {
                    list.Add(f);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取所有的梁边线
        /// </summary>
        /// <returns>返回变更列表</returns>
        protected ArrayList GetBeamArc()
        {
            ArrayList list = new ArrayList();
            // Same overlap filtering as GetBeamLine, applied to beam border arcs.
            foreach (vdFigure f in this.axvdpro.ActiveDocument.Entities)
            {
                if (IsBeamBorderArc(f))
                {
                    foreach (vdFigure ft in m_listNeedDisposeGrap)
                    {
                        if (DisposeCrossing.GraphSuperpose(ft, f))
                        {
                            list.Add(f);
                            break;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 获取墙边线
        /// </summary>
        protected ArrayList GetWallLine()
        {
            ArrayList list = new ArrayList();
            // Same overlap filtering, applied to wall border lines.
            foreach (vdFigure f in this.axvdpro.ActiveDocument.Entities)
            {
                if (IsWallBorderLine(f))
                {
                    foreach (vdFigure ft in m_listNeedDisposeGrap)
                    {
                        if (DisposeCrossing.GraphSuperpose(ft, f))
                        {
                            list.Add(f);
                            break;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 获取墙圆弧
        /// </summary>
        protected ArrayList GetWallArc()
        {
            ArrayList list = new ArrayList();
            foreach (vdFigure f in this.axvdpro.ActiveDocument.Entities)
            {
                if (IsWallBorderArc(f))
                {
                    foreach (vdFigure ft in m_listNeedDisposeGrap)
                    {
                        if (DisposeCrossing.GraphSuperpose(ft, f))
                        {
                            list.Add(f);
                            break;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 梁墙柱修剪
        /// </summary>
        /// <param name="listNewAddedGraph">新增的需要修剪的对象</param>
        protected void ExcuteBeamWallColumnCross(ArrayList listNewAddedGraph)
        {
            // Registration must come before the getters because they filter against the registered
            // list.
            AddNewGraph(listNewAddedGraph);
            ArrayList beamLine = GetBeamLine();
            ArrayList beamArc = GetBeamArc();          
            ArrayList wallLine = GetWallLine();
            ArrayList wallArc = GetWallArc();
            ArrayList column = GetColumn();
            // AddRange extends the existing lists, so beamLine holds lines then arcs and wallLine
            // holds lines then arcs, giving ExcuteCross one beam list, one wall list and the
            // column list.
            beamLine.AddRange(beamArc);
            wallLine.AddRange(wallArc);
            DisposeCrossing.ExcuteCross(axvdpro, beamLine, wallLine, column);
        }
        #endregion
    }
}
