/*
 * Combo-box toolbar command that runs a fixed PreExecute, Execute, AfterExecute sequence and
 * passes a pending selection to the base combo box. Subclasses override the virtual hooks. A
 * failed PreExecute and the default AfterExecute both end in Initialize, so per-run state is reset
 * either way. ChangeItems copies CurrentSelectedIndex into SelectIndex only when it differs from
 * the last applied index or bChangeItems forces it.
 */
using System.Windows.Forms;
using BELSAZO.MAF.Base;

namespace BELSAZO.CAD.Command
{
    /// <summary>
    /// 组合框工具栏命令基类
    /// </summary>
    public class AbstractToolComboBoxCmd : BELSAZO.MAF.Base.Internal.Codons.ToolBars.AbstractComboBoxCommand
    {
        #region 成员变量

        // 记录旧的下标
        private int nOldSelectedIndex;
        // 记录当前的下标
        private int nCurrentSelectedIndex;

        // 记录是否需要改变
        protected bool bChangeItems;

        #endregion

        public AbstractToolComboBoxCmd()
        {
            nOldSelectedIndex = 0;//初始配置读取在子类中实现
            bChangeItems = false;
        }

        public int OldSelectedIndex
        {
            get
            {
                return nOldSelectedIndex;
            }
            set
            {
                nOldSelectedIndex = value;
            }
        }

        public int CurrentSelectedIndex
        {
            get
            {
                return nCurrentSelectedIndex;
            }
            set
            {
                nCurrentSelectedIndex = value;
            }
        }

        //提供的默认实现方案,子类不需要覆盖父类的此方法
        public override void Run()
        {
            // A false PreExecute skips Execute and AfterExecute but still calls Initialize, so
            // anything a subclass set while checking is cleared before the next run.
            if ( !PreExecute() )
            {
                Initialize();
                return;
            }

            // The bool returned by Execute is not read here; AfterExecute runs whether Execute
            // succeeded or not.
            Execute();

            AfterExecute();
        }

        /// <summary>
        /// 根下拉菜单项变化的判断
        /// </summary>
        public override void ChangeItems()
        {
            // Example: old index 0 and current index 2 set SelectIndex to 2 and make old 2, so a
            // second call does nothing until the index or bChangeItems changes again.
            if ( ( nOldSelectedIndex != nCurrentSelectedIndex ) || bChangeItems )
            {
                bChangeItems = false;
                base.SelectIndex = nCurrentSelectedIndex;
                nOldSelectedIndex = nCurrentSelectedIndex;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Initialize()
        {
        }

        public virtual bool Execute()
        {
            // The default reports failure, but Run does not look at the result.
            return false;
        }

        public virtual bool PreExecute()
        {
            return true;
        }

        public virtual void AfterExecute()
        {
            Initialize();
        }
    }
}
