using System;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Base of the wall and beam dialogs, which a command shows again for each of its runs.
    /// Closing the dialog hides it and raises eventAbort, so that the command stops waiting for
    /// input.
    /// </summary>
    public class MemberByAxisDlg : ModelessParameterDlg
    {
        public delegate void AbortEventHandler(object sender, EventArgs e);
        public event AbortEventHandler eventAbort;

        public MemberByAxisDlg(StringParserService stringParserService, string strDialogName)
            : base(stringParserService, strDialogName)
        {
            AddButton("DIALOG.Button.Close", DialogResult.None, delegate { Close(); });
        }

        /// <summary>
        /// Sets the texts, with the title of the mode, such as "WallByAxis" or "BeamByLine".
        /// </summary>
        public void InitializeLanguage(string strMode)
        {
            SetTexts(strMode);
        }

        /// <summary>
        /// The user's close only hides the dialog, which the command shows again later.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            e.Cancel = true;
            Hide();
            if (eventAbort != null)
            {
                eventAbort(this, EventArgs.Empty);
            }
        }
    }
}
