using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui
{
    /// <summary>
    /// Base of the parameter dialogs: labelled controls in a two-column table, then the buttons.
    /// InitializeLanguage sets every text from ${res:DIALOG.&lt;dialog name&gt;.&lt;item&gt;}; a combo
    /// box item i comes from ${res:DIALOG.&lt;dialog name&gt;.&lt;item&gt;.i}.
    /// </summary>
    public class ParameterDlg : Form
    {
        protected StringParserService stringParserService;
        private string strDialogName;
        private TableLayoutPanel table;
        private FlowLayoutPanel buttonPanel;
        private List<KeyValuePair<Control, string>> listTextItems = new List<KeyValuePair<Control, string>>();

        public ParameterDlg(StringParserService stringParserService, string strDialogName)
        {
            this.stringParserService = stringParserService;
            this.strDialogName = strDialogName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Padding = new Padding(6);
            buttonPanel = new FlowLayoutPanel();
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.AutoSize = true;
            buttonPanel.WrapContents = false;
            buttonPanel.Anchor = AnchorStyles.Right;
            buttonPanel.Padding = new Padding(6);
            TableLayoutPanel root = new TableLayoutPanel();
            root.ColumnCount = 1;
            root.AutoSize = true;
            root.Controls.Add(table);
            root.Controls.Add(buttonPanel);
            Controls.Add(root);
        }

        /// <summary>
        /// The service that InitializeLanguage takes the texts from.
        /// </summary>
        public StringParserService StringService
        {
            set { stringParserService = value; }
        }

        /// <summary>
        /// Sets the title and all texts from the resources.
        /// </summary>
        public virtual void InitializeLanguage()
        {
            SetTexts("Title");
        }

        /// <summary>
        /// Sets all texts; the title from the item strTitleItem.
        /// </summary>
        protected void SetTexts(string strTitleItem)
        {
            Text = GetText(strTitleItem);
            foreach (KeyValuePair<Control, string> item in listTextItems)
            {
                ComboBox comboBox = item.Key as ComboBox;
                if (comboBox == null)
                {
                    item.Key.Text = stringParserService.Parse("${res:" + item.Value + "}");
                    continue;
                }
                int nSelected = comboBox.SelectedIndex;
                for (int i = 0; i < comboBox.Items.Count; i++)
                {
                    comboBox.Items[i] = stringParserService.Parse("${res:" + item.Value + "." + i + "}");
                }
                comboBox.SelectedIndex = nSelected;
            }
        }

        protected string GetText(string strItem)
        {
            return stringParserService.Parse("${res:" + GetKey(strItem) + "}");
        }

        private string GetKey(string strItem)
        {
            return "DIALOG." + strDialogName + "." + strItem;
        }

        /// <summary>
        /// Lays the rows out side by side in nPairs pairs of columns, for long dialogs.
        /// </summary>
        protected void SetColumnPairs(int nPairs)
        {
            table.ColumnCount = 2 * nPairs;
        }

        /// <summary>
        /// Adds a row: a label named by strItem, then the control, which fills the second column
        /// and is named strItem.
        /// </summary>
        protected T AddRow<T>(string strItem, T control) where T : Control
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            listTextItems.Add(new KeyValuePair<Control, string>(label, GetKey(strItem)));
            control.Name = strItem;
            control.Dock = DockStyle.Fill;
            table.Controls.Add(label);
            table.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Adds a control with no label in front; its own text comes from strItem.
        /// </summary>
        protected T AddWide<T>(string strItem, T control) where T : Control
        {
            if (strItem != null)
            {
                listTextItems.Add(new KeyValuePair<Control, string>(control, GetKey(strItem)));
            }
            table.Controls.Add(new Label());
            table.Controls.Add(control);
            return control;
        }

        protected TextBox AddTextBox(string strItem, string strText)
        {
            TextBox textBox = new TextBox();
            textBox.Text = strText;
            textBox.Width = 160;
            return AddRow(strItem, textBox);
        }

        protected CheckBox AddCheckBox(string strItem, bool bChecked)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.AutoSize = true;
            checkBox.Checked = bChecked;
            return AddWide(strItem, checkBox);
        }

        protected ComboBox AddComboBox(string strItem, int nItems, int nSelected)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            for (int i = 0; i < nItems; i++)
            {
                comboBox.Items.Add(i.ToString());
            }
            comboBox.SelectedIndex = nSelected;
            listTextItems.Add(new KeyValuePair<Control, string>(comboBox, GetKey(strItem)));
            return AddRow(strItem, comboBox);
        }

        /// <summary>
        /// Adds a button to the button row at the bottom; with a result other than None it closes
        /// the dialog with that result. strKey is the full resource key and the button's name.
        /// </summary>
        protected Button AddButton(string strKey, DialogResult result, EventHandler click)
        {
            Button button = new Button();
            button.Name = strKey;
            button.AutoSize = true;
            button.DialogResult = result;
            if (click != null)
            {
                button.Click += click;
            }
            listTextItems.Add(new KeyValuePair<Control, string>(button, strKey));
            buttonPanel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Adds Cancel and OK; OK takes Enter and Cancel takes Esc.
        /// </summary>
        protected void AddOKCancel()
        {
            CancelButton = AddButton("DIALOG.Button.Cancel", DialogResult.Cancel, null);
            AcceptButton = AddButton("DIALOG.Button.OK", DialogResult.OK, null);
        }

        /// <summary>
        /// The number in the box, or 0 while the box holds no number.
        /// </summary>
        protected static double ToDouble(TextBox textBox)
        {
            double value;
            double.TryParse(textBox.Text, out value);
            return value;
        }

        /// <summary>
        /// The point "x,y,z" in the box; missing or unreadable coordinates are 0.
        /// </summary>
        protected static double[] ToPoint(TextBox textBox)
        {
            double[] point = new double[3];
            string[] astrParts = textBox.Text.Split(',');
            for (int i = 0; i < astrParts.Length && i < 3; i++)
            {
                double.TryParse(astrParts[i], out point[i]);
            }
            return point;
        }

        protected static string PointText(double[] point)
        {
            return point[0] + "," + point[1] + "," + (point.Length > 2 ? point[2] : 0);
        }

        protected static int ToInt(TextBox textBox)
        {
            int value;
            int.TryParse(textBox.Text, out value);
            return value;
        }
    }
}
