using VDrawI5;
using AxVDrawLib5;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// Summary description for CmdViewRegenAll.
	/// </summary>
	/// <example>在模块文件中添加
	/// <code>
	/// <CmdText Text="es" cmdClass="BELSAZO.CAD.Command.CmdViewRegenAll"/>
	/// </code>
	/// </example>
	public class CmdViewRegenAll : AbstractDrawCmd
	{
		/// <summary>
		/// 必须
		/// </summary>
		public CmdViewRegenAll( )
		{
			strID = "RegenAll";
		}

		/// <summary>
		/// 必须
		/// </summary>
        public override bool Execute()
        {
            // Regenerates every view, not just the active one, and always reports success.
            axvdpro.CommandAction.RegenAll();
            return true;
		}
	} //CmdViewRegenAll End
}
