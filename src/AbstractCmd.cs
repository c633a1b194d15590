/*
 * Runs the command life cycle for the CAD editor. Run first decides how a new command coexists
 * with the one in CmdMgr.CurCmd, then calls PreExecute, Execute and AfterExecute in that order.
 * PreExecute makes the command current and marks a VDraw job as running. AfterExecute resets the
 * prompt through Initialize and moves the current command into CmdMgr.PreCmd. The bTerminate and
 * bJoin flags are how one command's Run ends another command or nests inside it, so subclass
 * overrides must call the base versions to keep this bookkeeping.
 */
using System;

using System.Windows.Forms;
using AxVDrawLib5;
using BELSAZO.MAF.Base.Services.StatusBar;
using BELSAZO.MAF.AddInSystem.Services;
using BELSAZO.MAF.AddInSystem.AddIns.Codons;
using BELSAZO.MAF.AbstractGUI;
using BELSAZO.MAF.Base;
using BELSAZO.CAD.Gui;


namespace BELSAZO.CAD.Command
{
    public class AbstractCmd : AbstractCommand, ICADCmd
    {
        /// <summary>
        /// Both services are resolved once, when the type is first used, and every command shares
        /// them. The parser expands ${res:...} keys into prompt text.
        /// </summary>
        protected static IStatusBarService statusService =
        (IStatusBarService)ServiceManager.Services.GetService(typeof(IStatusBarService));
        protected static StringParserService stringParserService =
            (StringParserService)ServiceManager.Services.GetService(typeof(StringParserService));

        protected string strID ;
        protected bool isEnabled;
        /// <summary>
        /// Another command's Run sets this when it ends this command. Run then skips AfterExecute,
        /// because that command has already called it.
        /// </summary>
        protected bool bTerminate;		// 取消 / 完成 / 结束
        /// <summary>
        /// True when another command was current as this one started, whether or not that command
        /// was ended. When it is true, Run leaves Common.bVDrawJobProcessing set after Execute.
        /// </summary>
        protected bool bJoin;			// 参加
        protected bool bEscKeyDown;		// Esc按键正在按下
        public virtual bool EscKeyDown
        {
            get { return bEscKeyDown; }
            set { bEscKeyDown = value; }
        }

        public bool IsTerminate
        {
            get { return bTerminate; }
            set { bTerminate = value; }
        }

        public string CmdID
        {
            get { return strID.ToLower(); }
        }

        public AbstractCmd()
        {
            strID = string.Empty;
            isEnabled = true;
            bTerminate = false;
        }

        private bool IsTransparent(string strCmdID)
        {
            // Matches full type names, which is what a command's default ToString returns. Any
            // name not listed returns false.
            switch (strCmdID)
            {
                case "BELSAZO.CAD.Command.CmdDrawPolyLine":
                    return true;

                case "BELSAZO.CAD.Command.CmdModifyBreak":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyCopy":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyErase":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyExplode":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyExtend":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyFillet":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyInsertBlock":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyMakeBlock":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyMirror":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyMove":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyOffset":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyRotate":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyScale":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyStretch":
                    return true;
                case "BELSAZO.CAD.Command.CmdModifyTrim":
                    return true;

                case "BELSAZO.CAD.Command.CmdAxisDelete":
                    return true;
                default:
                    return false;
            }
        }

        public override void Run()
		{
			bTerminate = false;
			bJoin = false;

			// 当前有命令正在执行，退出当前命令
			if (CmdMgr.CurCmd != null)
			{
				// Commands are compared by ToString, so two instances of the same class count as
				// the same command.
				if (CmdMgr.CurCmd.ToString() == this.ToString())	// 相同的命令，返回
              	{
                   	Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.The Same Command Is Running}")+"\n");
                   	return;
              	}
				else
				{	// 判断正在执行的命令是否为透明命令， 如：pline里面调用pan, zoom命令, 如果不是,清空命令对象显示
					// Example: with CmdModifyMove running, a command not in the list leaves it
					// alive and nests inside it. CmdModifyCopy, or any command started over an
					// unlisted one, ends the current command first.
					if(!IsTransparent(CmdMgr.CurCmd.ToString()) || IsTransparent(this.ToString()))
					{						
						CmdMgr.Instance.DefaultVDrawCmd("Esc");		// 1, 2
						CmdMgr.CurCmd.IsTerminate = true;
						CmdMgr.CurCmd.AfterExecute();				// 3
					}
					bJoin = true;
				}
			}

			// A failed PreExecute still resets the prompt and input through Initialize, but
			// Execute and AfterExecute are skipped.
			if (PreExecute() == false)
			{ 
				Initialize();
				return;
			}

			Execute();

			// Only a top-level command clears the job flag; a nested command leaves the outer
			// command's flag in place.
			if( bJoin == false)
			   Common.bVDrawJobProcessing = false;

			if (bTerminate == false)
			   AfterExecute();
        }

        public virtual void Initialize()
        {
            string defaultCommandPrompt = AbstractCmd.stringParserService.Parse("${res:CMD.Prompt.Default}");
            Msg.msgPromptChange.OnPromptChange(defaultCommandPrompt);
            Msg.msgTextInChange.OnTextInChange(string.Empty);
            Common.bCancel = false;
            bEscKeyDown = false;
        }
        public virtual bool Execute() { return false; }
        public virtual bool PreExecute()
        {
            // Overrides call this first, so the command is current and in the history before any
            // subclass check can fail.
            CmdMgr.CurCmd = this;
            CmdMgr.Instance.AddCmdToHistory();
            Common.bVDrawJobProcessing = true;
            Msg.msgTextInOutdated.OnTextInOutdated(strID);
            Msg.msgTextInChange.OnTextInChange(string.Empty);
            return true;
        }
        public virtual void AfterExecute()
        {
            Initialize();
            // Moves whichever command CmdMgr.CurCmd holds into PreCmd, so the next Run sees no
            // running command.
            if (CmdMgr.CurCmd != null)
            {
                CmdMgr.PreCmd = CmdMgr.CurCmd;
                CmdMgr.CurCmd = null;
            }
        }

        public virtual string ConvertPrompt(string strPrompt)
        {
            return string.Empty;
        }

        public virtual void PreInputDispose() { }
        public virtual void InputDispose(string strIn) { }
    }

}
