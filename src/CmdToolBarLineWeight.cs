/*
 * Fills the toolbar line-weight combo box and applies the chosen weight. The list has 26 items:
 * ByLayer, ByBlock and 24 fixed weights from LineWeight. Each item shows a 32 by 16 bitmap of a
 * black bar that grows thicker with the weight. Execute maps the selected position back to a width
 * and writes it to each figure in the previous selection set, or to the active pen width when that
 * set is empty. The TextInitialize handler selects the item matching a reported weight, using the
 * same text format as the list.
 */
using System.Drawing;
using System.Windows.Forms;
using VDrawI5;
using BELSAZO.CAD.Config;
using BELSAZO.MAF.Base;
using BELSAZO.CAD.Messages;

namespace BELSAZO.CAD.Command
{
    public class CmdToolBarLineWeight : AbstractToolComboBoxDrawCmd
    {
        ImageList imageList = null;
		string[]  astrItems = null;

		public CmdToolBarLineWeight()
		{
			imageList = new ImageList();
            imageList.ImageSize = new Size( 32, 16 );
            Msg.msgToolComboBoxInit.TextInitialize += new BELSAZO.CAD.Messages.ToolComboBoxInitMessage.ToolComboBoxInitHandler(msgToolComboBoxInit_TextInitialize);
		}

		/// <summary>
		/// A negative weight clears the selection. Otherwise the text is formatted exactly as in
		/// CustomInitializeComboBoxItems, so 0.3 yields the same text as the 0.30 item and can
		/// match it.
		/// </summary>
		private void msgToolComboBoxInit_TextInitialize(object sender, ToolComboBoxInitEventArgs e)
		{
            if (e.LineWeight < 0)
            {
                SelectIndex = -1;
            }
            else
            {
                double nLineWeight = e.LineWeight;
                SetSelectItem(string.Format("{0:N2}", nLineWeight) + "mm");

            }

            
		}
        
		public override void CustomInitializeComboBoxItems()
		{
			// Clearing first keeps a repeated initialisation from adding a second set of images.
			imageList.Images.Clear();
			astrItems = new string[26];

            Bitmap bitmap;
            Graphics graphics;
            int nHeight;
            int nTop;

            int size = imageList.ImageSize.Width;
            bitmap = new Bitmap(size, imageList.ImageSize.Height);
            graphics = Graphics.FromImage(bitmap);
            nHeight = 1;
            // ByLayer and ByBlock get a 1-pixel bar; (16 - 1) / 2 places it at row 7.
            nTop = (imageList.ImageSize.Height - nHeight) / 2;
            graphics.FillRectangle(new SolidBrush(Color.Black), 0, nTop, imageList.ImageSize.Width, nHeight);
            imageList.Images.Add(bitmap);
            astrItems[0] = "ByLayer";

            size = imageList.ImageSize.Width;
            bitmap = new Bitmap(size, imageList.ImageSize.Height);
            graphics = Graphics.FromImage(bitmap);
            nHeight = 1;
            nTop = (imageList.ImageSize.Height - nHeight) / 2;
            graphics.FillRectangle(new SolidBrush(Color.Black), 0, nTop, imageList.ImageSize.Width, nHeight);
            imageList.Images.Add(bitmap);
            astrItems[1] = "ByBlock";
            
            for (int i = 0; i < 24; i++)
            {
                size = imageList.ImageSize.Width;
                bitmap = new Bitmap(size, imageList.ImageSize.Height);
                graphics = Graphics.FromImage(bitmap);
                double nLineWeight = LineWeight(i);
                // Heights scale so 2.11, the largest weight, fills the image: 0 gives 1 pixel at
                // row 7, 0.25 gives (int)1.9 + 1 = 2 pixels at row 7, and 2.11 gives 17 pixels
                // with nTop (16 - 17) / 2 = 0 by integer truncation.
                nHeight = (int)(imageList.ImageSize.Height * nLineWeight / 2.11) + 1;
                nTop = (imageList.ImageSize.Height - nHeight) / 2;
                graphics.FillRectangle(new SolidBrush(Color.Black), 0, nTop, imageList.ImageSize.Width, nHeight);
                imageList.Images.Add(bitmap);
                astrItems[i + 2] = string.Format("{0:N2}", nLineWeight) + "mm";
            }
			SetComboBoxItems( astrItems, imageList );
		}

		/// <summary>
		/// Maps positions 0 to 23 to ascending weights in millimetres; any other index, including a
		/// negative one, returns 0.0. List item i + 2 shows LineWeight(i).
		/// </summary>
		private double LineWeight(int index)
		{
            double nLineWeight = 0.0;
			switch ( index )
			{
				case 0:
                    nLineWeight = 0;
					break;
				case 1:
                    nLineWeight = 0.05;
					break;
				case 2:
                    nLineWeight = 0.09;
					break;
				case 3:
                    nLineWeight = 0.13;
					break;
				case 4:
                    nLineWeight = 0.15;
					break;
				case 5:
                    nLineWeight = 0.18;
					break;
				case 6:
                    nLineWeight = 0.20;
					break;
				case 7:
                    nLineWeight = 0.25;
					break;
				case 8:
                    nLineWeight = 0.30;
					break;
				case 9:
                    nLineWeight = 0.35;
					break;
				case 10:
                    nLineWeight = 0.40;
					break;
				case 11:
                    nLineWeight = 0.50;
					break;
				case 12:
                    nLineWeight = 0.53;
					break;
				case 13:
                    nLineWeight = 0.60;
					break;
				case 14:
                    nLineWeight = 0.70;
					break;
				case 15:
                    nLineWeight = 0.80;
					break;
				case 16:
                    nLineWeight = 0.90;
					break;
				case 17:
                    nLineWeight = 1.00;
					break;
				case 18:
                    nLineWeight = 1.06;
					break;
				case 19:
                    nLineWeight = 1.20;
					break;
				case 20:
                    nLineWeight = 1.40;
					break;
				case 21:
                    nLineWeight = 1.58;
					break;
				case 22:
                    nLineWeight = 2.00;
					break;
				case 23:
                    nLineWeight = 2.11;
					break;
			}

            return nLineWeight;
		}
		public override bool Execute()
		{
            double nLineWeight = 0;
            // ByLayer and ByBlock are sent as widths -1 and -2; other positions skip the two
            // leading items, so item 9 gives LineWeight(7) = 0.25.
            if (SelectIndex == 0)
            {
                nLineWeight = -1;
            }
            else if (SelectIndex == 1)
            {
                nLineWeight = -2;
            }
            else
            {
                int index = SelectIndex - 2;
                nLineWeight = LineWeight(index);
            }
            
			// An empty previous selection set changes the document's active pen width; otherwise
			// each figure is walked with Start and Next, set and invalidated.
			vdSelection ss = axvdpro.ActiveDocument.Selections.FindName( "VDRAW_PREVIOUS_SELSET" );
            if (ss.Count == 0)
            {
                axvdpro.ActiveDocument.ActivePenWidth = nLineWeight;
            }
            else
            { 
                vdFigure ff;
                ff = ss.Start;
                for (int i = 0; i < ss.Count; i++)
                {
                    ff.PenWidth = nLineWeight;
                    ff.Invalidate();
                    ff = ss.Next;
                }
            }
			return true;
		}
	}
}
