using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.AddIns.Codons;

namespace BELSAZO.MAF.Base.Internal.Codons.ToolBars
{
    /// <summary>
    /// A toolbar combo box: items with an optional picture each. Run is called when the user
    /// picks an item, then ChangeItems; setting the items or the selection from code runs
    /// nothing.
    /// </summary>
    public abstract class AbstractComboBoxCommand : AbstractCommand
    {
        private ComboBox comboBox = new ComboBox();
        private List<Image> images = new List<Image>();
        private bool bSetting;

        protected AbstractComboBoxCommand()
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            comboBox.Width = 180;
            comboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
            comboBox.SelectedIndexChanged += delegate
            {
                if (!bSetting)
                {
                    Run();
                    ChangeItems();
                }
            };
        }

        /// <summary>
        /// The box, for the toolbar to show.
        /// </summary>
        public ComboBox ComboBox
        {
            get { return comboBox; }
        }

        /// <summary>
        /// Polled to bring the box in step with the command.
        /// </summary>
        public virtual void ChangeItems()
        {
        }

        /// <summary>
        /// Called once the toolbar holds the box.
        /// </summary>
        public virtual void InitializeComboBoxItems()
        {
        }

        /// <summary>
        /// The selected item; -1 for none.
        /// </summary>
        public int SelectIndex
        {
            get { return comboBox.SelectedIndex; }
            set
            {
                bSetting = true;
                comboBox.SelectedIndex = value;
                bSetting = false;
            }
        }

        /// <summary>
        /// The text of the selected item; setting it selects the item of that text, or none.
        /// </summary>
        public string ComboxText
        {
            get { return SelectIndex < 0 ? string.Empty : GetComboxItem(SelectIndex); }
            set { SelectIndex = comboBox.Items.IndexOf(value); }
        }

        public int GetComboxItemCount()
        {
            return comboBox.Items.Count;
        }

        public string GetComboxItem(int nIndex)
        {
            return (string)comboBox.Items[nIndex];
        }

        public void SetComboBoxItems(string[] astrItems)
        {
            SetComboBoxItems(astrItems, null);
        }

        /// <summary>
        /// Replaces the items; item i shows picture i of the list.
        /// </summary>
        public void SetComboBoxItems(string[] astrItems, ImageList imageList)
        {
            bSetting = true;
            comboBox.Items.Clear();
            images.Clear();
            foreach (string strItem in astrItems)
            {
                comboBox.Items.Add(strItem);
                images.Add(imageList != null && images.Count < imageList.Images.Count ? imageList.Images[images.Count] : null);
            }
            bSetting = false;
        }

        public void InsertComboBoxItems(string strItem, Image image, int nIndex)
        {
            bSetting = true;
            comboBox.Items.Insert(nIndex, strItem);
            images.Insert(nIndex, image);
            bSetting = false;
        }

        /// <summary>
        /// Selects the item of that text; false when there is none.
        /// </summary>
        public bool SetSelectItem(string strItem)
        {
            int nIndex = comboBox.Items.IndexOf(strItem);
            if (nIndex >= 0)
            {
                SelectIndex = nIndex;
            }
            return nIndex >= 0;
        }

        private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
            {
                return;
            }
            int nLeft = e.Bounds.Left + 2;
            Image image = images[e.Index];
            if (image != null)
            {
                e.Graphics.DrawImage(image, nLeft, e.Bounds.Top + (e.Bounds.Height - image.Height) / 2);
                nLeft += image.Width + 4;
            }
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(GetComboxItem(e.Index), e.Font, brush, nLeft, e.Bounds.Top + 1);
            }
            e.DrawFocusRectangle();
        }
    }
}
