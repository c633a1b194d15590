/*
 * Offsets drawing entities. It first gets a distance, either typed or measured between two picked
 * points, and then loops: select one entity, pick a side, and offset it by that distance, until
 * the user cancels. Typed text goes through InputDispose, which validates it for the current step
 * and reposts it to the drawing control. A typed distance sets bSetDis and posts a dummy point so
 * that Execute's first GetPoint returns. A named temporary selection holds the picked entity, and
 * both cancel paths in the loop remove it.
 */
using System;
using BELSAZO.CAD.Command;
using AxVDrawLib5;
using VDrawI5;
using BELSAZO.CAD;
using BELSAZO.CAD.Gui;

namespace BELSAZO.CAD.Command
{
	public class CmdModifyOffset : AbstractDrawCmd
	{
		const int nOFFSETMODE_NORMAL = 0;
		/// <summary>
		/// Matches case 9 in GetPrompt, used for the second-point prompt while measuring the
		/// distance.
		/// </summary>
		const int nSTEP_HOLD = 9;

		#region Member Variables

		int nOffsetMode;
		bool bMulti;
		bool bSetDis;
		/// <summary>
		/// Initialize does not reset this value, so the previous distance carries into the next run
		/// and is shown as the default.
		/// </summary>
		double dOffDistance;
		#endregion

		public CmdModifyOffset()
			: base()
		{
			dOffDistance = 0.0;
			strID = "Offset";
		}

		public override void Initialize()
		{
			nOffsetMode = nOFFSETMODE_NORMAL;
			bSetDis = false;
			bMulti = false;
			base.Initialize();
		}

		public override bool Execute()
		{
			// The current distance is shown with two decimals, so 2.5 appears as "<2.50>:".
			Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep) + string.Format(" <{0:N2}>:", dOffDistance));
			object itemPoint = axvdpro.Utility.GetPoint();
			if (null == itemPoint)
				return (false);

			// Without a typed distance, the picked point is the first of two; for example, (0,0)
			// and (3,4) give a distance of 5.
			if (!bSetDis)
			{
				Msg.msgPromptChange.OnPromptChange(GetPrompt(nSTEP_HOLD));
				object itemSide = axvdpro.Utility.GetLine(itemPoint);
				if (null == itemSide)
					return (false);

				dOffDistance = axvdpro.Utility.geomDistance(itemPoint, itemSide);
			}

            vdSelection mySelection = axvdpro.ActiveDocument.Selections.Add("SELSE_TEMP_CmdOffset");
			while (true)
			{
				this.nStep = 1;
				do
				{
                    Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
					itemPoint = axvdpro.Utility.GetPoint();
					if (null == itemPoint)
					{
						mySelection.RemoveAll();
                        axvdpro.ActiveDocument.Selections.RemoveItem(mySelection);
						Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(GetPrompt(nStep) + "\n");
						return (false);
					}

					// A pick on empty space adds nothing, so the prompt repeats until exactly one
					// entity is selected.
					if (mySelection.SelectAtPoint(itemPoint) == null) continue;
					mySelection.Start.HighLight = VdConstHighLight.VdbHighLighted;
					mySelection.Start.Invalidate();
				}
				while (1 != mySelection.Count);

				this.nStep = 2;
				Msg.msgPromptChange.OnPromptChange(GetPrompt(this.nStep));
				itemPoint = axvdpro.Utility.GetPoint();
				// Cancelling at the side step returns true, while cancelling at entity selection
				// returns false.
				if (null == itemPoint)
				{
					mySelection.Start.HighLight = VdConstHighLight.VdbNoHighLighted;
					mySelection.Start.Invalidate();
					mySelection.RemoveAll();
                    axvdpro.ActiveDocument.Selections.RemoveItem(mySelection);
                    Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(GetPrompt(nStep) + "\n");
					return (true);
				}
				// A zero distance skips the offset but still clears the highlight.
				if (0.0 != dOffDistance)
					axvdpro.CommandAction.CmdOffset(mySelection.Start, dOffDistance, itemPoint);

				mySelection.Start.HighLight = VdConstHighLight.VdbNoHighLighted;
				mySelection.Start.Invalidate();
				// Emptying the selection makes the next round's count check start from zero.
				mySelection.RemoveAll();
			}
		}

		public override void InputDispose(string strIn)
		{
			if (nStep == 0)
			{
				// Empty input accepts the displayed default distance; the posted point answers
				// Execute's pending GetPoint, so two-point measurement is skipped.
				if (strIn == string.Empty)
				{
					bSetDis = true;
					strIn = "0.0, 0.0";
					axvdpro.PostCommandString(strIn);
					return;
				}
				
				string strType = "Double";
				int nCheck = CheckRegEx(strIn, strType);
				// A number such as "12.5" becomes the distance and is replaced by a dummy point; a
				// position is reposted as the first measuring point.
				if (0 < nCheck)
				{
					dOffDistance = double.Parse(strIn);
					bSetDis = true;
					strIn = "0.0, 0.0";
				}
				else if (0 >= CheckRegEx(strIn, strType="Position"))
				{
					Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
						stringParserService.Parse("${res:CMD.Prompt.Offset.Need Distance Or Two Point Or Parameter}") + "\n");
					return;
				}
			}
			else if (1 == nStep)
			{
				// At the selection and side steps, only positions are accepted.
				string strType = "Position";
				int nCheck = CheckRegEx(strIn, strType);
				if (0 >= nCheck)
				{
					Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
						stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
					return;
				}
			}
			else if (2 == nStep)
			{
				string strType = "Position";
				int nCheck = CheckRegEx(strIn, strType);
				if (0 >= nCheck)
				{
					Msg.msgDisplayHistoricalInfo.OnDisplayHistoricalInfo(
						stringParserService.Parse("${res:CMD.Prompt.Invalid Point}") + "\n");
					return;
				}
			}
			axvdpro.PostCommandString(strIn);
		}

		/// <summary>
		/// Step numbers without a case return an empty prompt.
		/// </summary>
		protected override string GetPrompt(int nStepNo)
		{
			string strRtn = string.Empty;
			switch (nStepNo)
				{
					case 0:
						strRtn = stringParserService.Parse("${res:CMD.Prompt.Offset.Distance}");
						break;
					case 1:
						strRtn = stringParserService.Parse("${res:CMD.Prompt.Offset.Select entity to offset}");
						break;
					case 2:
						strRtn = stringParserService.Parse("${res:CMD.Prompt.Offset.Side to offset}");
						break;
					case 9:
						strRtn = stringParserService.Parse("${res:CMD.Prompt.Offset.Second point}");
						break;
				}
			
			return (strRtn);
		}
	}
}
