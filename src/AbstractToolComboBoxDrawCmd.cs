/*
 * Gives toolbar combo-box commands access to the drawing control of the active window.
 * InitializeComboBoxItems subscribes once to the workbench's active-window-changed event. On each
 * window change the handler clears the combo text and calls CustomInitializeComboBoxItems, so
 * subclasses can rebuild their items for the new document. PreExecute checks that the active view
 * is editable and is a VDrawControl, and that an item is selected. It stores that control's VDraw
 * in the static axvdpro, which Execute in subclasses relies on. AfterExecute gives keyboard focus
 * back to the drawing control.
 */
#region "using section"
using System;
using System.Windows.Forms;
using BELSAZO.MAF.AbstractGUI;
using AxVDrawLib5;
using BELSAZO.DrawLib.ViewControl;

namespace BELSAZO.CAD.Command
{
    public class AbstractToolComboBoxDrawCmd : Command.AbstractToolComboBoxCmd
    {
        /// <summary>
        /// Static, so one value is shared by this class and every subclass; it is set by a
        /// successful PreExecute and reset to null by Initialize.
        /// </summary>
        protected static AxVDraw axvdpro = null;
        /// <summary>
        /// Per-instance flag that keeps the window-changed handler from being attached more than
        /// once.
        /// </summary>
        bool bAddActiveWorkbenchWindowChangedEvent;

        public AbstractToolComboBoxDrawCmd()
        {
            bAddActiveWorkbenchWindowChangedEvent = false;
        }

        public override void Initialize()
        {
            axvdpro = null;
            base.Initialize();
        }

        public override void InitializeComboBoxItems()
        {
            base.InitializeComboBoxItems();
            try
            {
                // InitializeComboBoxItems can run several times; without this flag each call would
                // add another handler, and every window change would refill the items that many
                // times.
                if (!bAddActiveWorkbenchWindowChangedEvent)
                {
                    WorkbenchSingleton.Workbench.ActiveWorkbenchWindowChanged +=
                        new EventHandler(Workbench_ActiveWorkbenchWindowChanged);
                    bAddActiveWorkbenchWindowChangedEvent = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Empty by default; subclasses fill their items here, and it runs on every active-window
        /// change.
        /// </summary>
        public virtual void CustomInitializeComboBoxItems()
        { 
        }

        //活动的Workbench窗口改变：重新初始化界面的初始化下拉列表
        //此函数的原理是：当新建、打开图形文件时，会产生Workbench活动窗口改变的事件
        void Workbench_ActiveWorkbenchWindowChanged(object sender, EventArgs e)
        {
            // The text is cleared before the refill so the previous document's choice is not left
            // showing.
            base.ComboxText = string.Empty;
            CustomInitializeComboBoxItems();
        }

        public override bool PreExecute()
        {
            try
            {
                IBaseViewContent activeView = null;
                if (WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow != null)
                {
                    activeView = WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent;
                }
                // The type test is exact, so a control derived from VDrawControl is rejected as
                // well.
                if (activeView == null
                    || !activeView.CanEdit()
                    || activeView.Control.GetType() != typeof(VDrawControl))
                {
                    return false;
                }

                axvdpro = ((VDrawControl)activeView.Control).VDraw;
                // A negative index means no item is chosen; the command is refused even though
                // axvdpro has already been updated.
                if (base.SelectIndex < 0)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            if (axvdpro == null)
            {
                return false;
            }

            base.PreExecute();
            return true;
        }

        public override void AfterExecute()
        {
            IBaseViewContent activeView = null;
            if (WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow != null)
            {
                activeView = WorkbenchSingleton.Workbench.WorkbenchLayout.ActiveWorkbenchwindow.ActiveViewContent;
            }
            if (activeView == null
                || !activeView.CanEdit()
                || activeView.Control.GetType() != typeof(VDrawControl))
            {
                return;
            }

            ((VDrawControl)activeView.Control).Focus();
            base.AfterExecute();
        }
    }
}
#endregion "using structions"
