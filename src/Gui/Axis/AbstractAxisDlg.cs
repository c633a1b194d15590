using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BELSAZO.MAF.AddInSystem.Services;

namespace BELSAZO.CAD.Gui.Axis
{
    /// <summary>
    /// Base of the axis grid dialogs: one table of rows "count, value" per page, the insertion
    /// offset, and the Measure button, which closes the dialog so that the command can measure
    /// an axis in the drawing and hand the result back through GetParaFromManual.
    /// </summary>
    public abstract class AbstractAxisDlg : ParameterDlg
    {
        private TabControl tabControl;
        private TextBox textBoxInsertX;
        private TextBox textBoxInsertY;

        /// <summary>True when the dialog was closed to measure in the drawing.</summary>
        public bool bMeasureInDrawing;

        protected AbstractAxisDlg(StringParserService stringParserService, string strDialogName)
            : base(stringParserService, strDialogName)
        {
            tabControl = AddWide(null, new TabControl());
            tabControl.Size = new Size(320, 200);
        }

        /// <summary>Offset of the grid origin from the picked point, model mm.</summary>
        public double dInsertX { get { return ToDouble(textBoxInsertX); } }
        public double dInsertY { get { return ToDouble(textBoxInsertY); } }

        /// <summary>The table that takes the measured rows.</summary>
        protected virtual DataGridView MeasuredGrid
        {
            get { return (DataGridView)tabControl.SelectedTab.Controls[0]; }
        }

        /// <summary>
        /// Adds the insertion offset boxes and the Measure, Cancel and OK buttons.
        /// </summary>
        protected void AddInsertAndButtons()
        {
            textBoxInsertX = AddTextBox("InsertX", "0");
            textBoxInsertY = AddTextBox("InsertY", "0");
            AddOKCancel();
            AddButton("DIALOG.Button.Measure", DialogResult.Cancel, delegate { bMeasureInDrawing = true; });
        }

        /// <summary>
        /// Adds a page with a table whose columns are named by astrColumns (resource items); the
        /// rows start with astrRows, each "count,value".
        /// </summary>
        protected DataGridView AddGridPage(string strItem, string[] astrColumns, string[] astrRows)
        {
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            foreach (string strColumn in astrColumns)
            {
                DataGridViewColumn column = strColumn == "IsDivide" ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                column.Name = strColumn;
                grid.Columns.Add(column);
            }
            foreach (string strRow in astrRows)
            {
                grid.Rows.Add(strRow.Split(','));
            }
            TabPage page = new TabPage();
            page.Name = strItem;
            page.Controls.Add(grid);
            tabControl.TabPages.Add(page);
            return grid;
        }

        public override void InitializeLanguage()
        {
            base.InitializeLanguage();
            foreach (TabPage page in tabControl.TabPages)
            {
                page.Text = GetText(page.Name);
                foreach (DataGridViewColumn column in ((DataGridView)page.Controls[0]).Columns)
                {
                    column.HeaderText = GetText(column.Name);
                }
            }
        }

        /// <summary>
        /// Replaces the rows of the measured table with the measured counts and spacings.
        /// </summary>
        public void GetParaFromManual(ArrayList listNum, ArrayList listValue)
        {
            MeasuredGrid.Rows.Clear();
            for (int i = 0; i < listNum.Count; i++)
            {
                MeasuredGrid.Rows.Add(listNum[i].ToString(), string.Format("{0:0.##}", listValue[i]));
            }
        }

        /// <summary>
        /// One column of the rows that hold a count above 0 and a number, each value boxed as
        /// type (int, double or bool).
        /// </summary>
        protected static ArrayList GetColumn(DataGridView grid, int nColumn, Type type)
        {
            ArrayList list = new ArrayList();
            foreach (DataGridViewRow row in grid.Rows)
            {
                int nNum;
                double dValue;
                if (row.IsNewRow || !int.TryParse(Convert.ToString(row.Cells[0].Value), out nNum) || nNum <= 0
                    || !double.TryParse(Convert.ToString(row.Cells[1].Value), out dValue))
                {
                    continue;
                }
                object cell = row.Cells[nColumn].Value;
                if (type == typeof(bool))
                {
                    list.Add(cell is bool && (bool)cell);
                }
                else
                {
                    double d = double.Parse(Convert.ToString(cell));
                    list.Add(type == typeof(int) ? (object)(int)d : d);
                }
            }
            return list;
        }

        /// <summary>
        /// Commits a cell still being edited, so the lists read after closing hold it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (TabPage page in tabControl.TabPages)
            {
                ((DataGridView)page.Controls[0]).EndEdit();
            }
            base.OnFormClosing(e);
        }
    }
}
