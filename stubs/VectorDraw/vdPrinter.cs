// Stand-in for the third-party drawing control VectorDraw (namespaces VDrawI5 and AxVDrawLib5).
// Not the real product: a small plain implementation of the members the program calls.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace VDrawI5
{
    /// <summary>
    /// Prints the drawing's extents fitted to the page, black on white.
    /// </summary>
    public class vdPrinter
    {
        private vdDocument document;

        internal vdPrinter(vdDocument doc)
        {
            document = doc;
        }

        /// <summary>
        /// Shows the print preview dialog, or, with no printer installed (which that dialog
        /// needs), a picture of an A4 landscape page in a plain window of the same title.
        /// </summary>
        public void Preview()
        {
            using (PrintDocument print = new PrintDocument())
            {
                print.PrintPage += PrintPage;
                if (print.PrinterSettings.IsValid)
                {
                    using (PrintPreviewDialog dialog = new PrintPreviewDialog())
                    {
                        dialog.Document = print;
                        dialog.ShowDialog();
                    }
                    return;
                }
                using (Bitmap page = new Bitmap(1169, 827))
                using (Graphics graphics = Graphics.FromImage(page))
                using (Form form = new Form())
                using (PictureBox picture = new PictureBox())
                {
                    graphics.Clear(Color.White);
                    PrintPage(print, new PrintPageEventArgs(graphics, new Rectangle(50, 50, 1069, 727), new Rectangle(Point.Empty, page.Size), null));
                    picture.Image = page;
                    picture.SizeMode = PictureBoxSizeMode.Zoom;
                    picture.Dock = DockStyle.Fill;
                    form.Text = "Print preview";
                    form.ClientSize = new Size(600, 424);
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.Controls.Add(picture);
                    form.ShowDialog();
                }
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            double[] box = document.Owner.Extents();
            Rectangle page = e.MarginBounds;
            double scale = box == null ? 1 : Math.Min(page.Width / Math.Max(box[2] - box[0], 1e-9), page.Height / Math.Max(box[3] - box[1], 1e-9));
            e.Graphics.TranslateTransform(page.X, page.Y);
            vdRender render = box == null ? null : new vdRender(e.Graphics, document, (box[0] + box[2]) / 2, (box[1] + box[3]) / 2, scale, page.Width, page.Height, Color.Black);
            if (render != null)
            {
                document.Owner.PaintEntities(render);
            }
        }
    }
}
