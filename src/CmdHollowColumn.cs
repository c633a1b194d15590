/*
 * Sets each entity in the previous selection set to the "hollow" column type through
 * operateColumn. It prompts for a selection first when the set is empty and clears each entity's
 * highlight before the change.
 */
using AxVDrawLib5;
using VDrawI5;

namespace BELSAZO.CAD.Command
{
	/// <summary>
	/// [柱工具栏][柱类别][空心柱]
	/// 
	/// 选择柱图元，设置为空心柱
	/// 
	/// </summary>
	class CmdHollowColumn : AbstractColumnSelect
	{
		public CmdHollowColumn()
		{
			this.strID = "ZHKX";
			// The type string passed to operateColumn for each selected entity.
			this.oType = "hollow";
		}

		public override bool Execute()
		{
            vdSelection ss = this.axvdpro.ActiveDocument.Selections.FindName("VDRAW_PREVIOUS_SELSET");

            if (ss.Count == 0 && !Select())
            {
                return false;
            }

            foreach (vdFigure fig in ss)
            {
                fig.HighLight = VdConstHighLight.VD_NODEHIGHLIGHT;
            }

            foreach (vdFigure ent in ss)
            {
                this.operateColumn(ent, oType);
            }
            // Returns true even if the set is still empty, because the loops then do nothing.
            return true;
        }
	}
}
