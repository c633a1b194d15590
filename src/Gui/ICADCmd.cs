namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// A command as the command line and CmdMgr see it.
    /// </summary>
    public interface ICADCmd
    {
        string CmdID { get; }

        bool IsTerminate { get; set; }

        void Run();

        void AfterExecute();

        string ConvertPrompt(string strPrompt);

        void InputDispose(string strIn);
    }
}
