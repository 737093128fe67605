using System;
using System.Globalization;
using System.Windows.Forms;

namespace TinhGiaThanhSP
{
    /// <summary>
    /// One table screen: the grid, the navigator with its Lưu item, and the labelled edit controls
    /// that a controller binds.
    /// </summary>
    public class frmBang : Form
    {
        static readonly string DinhDangNgay = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

        public DataGridView dgv = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        public BindingNavigator bdn = new BindingNavigator(true);
        public FlowLayoutPanel pnl = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 100 };
        public Action Luu;

        public frmBang(string ten)
        {
            Text = ten;
            ClientSize = new System.Drawing.Size(900, 520);
            Controls.Add(dgv);
            Controls.Add(bdn);
            bdn.AddNewItem.Click += (s, e) => bdn.BindingSource.MoveLast();
            // The navigator validates nothing before its items act, and a toolbar item takes no
            // focus: the focused field's value is written first, as leaving it would.
            bdn.ItemClicked += (s, e) =>
            {
                if (ActiveControl != null)
                    foreach (Binding b in ActiveControl.DataBindings)
                        b.WriteValue();
            };
            bdn.Items.Add(new ToolStripButton("Lưu", null, (s, e) =>
            {
                bdn.BindingSource.EndEdit();
                Luu();
                bdn.BindingSource.ResetBindings(false);
            }));
        }

        /// <summary>
        /// The fields join the form only here, so that their bindings show the first row after these
        /// handlers are on: a date goes to its picker in the picker's own format, also at midnight, an
        /// empty date shows as now, and an empty number field is written as NULL instead of holding
        /// the focus.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            foreach (Control c in pnl.Controls)
                foreach (Binding b in c.DataBindings)
                {
                    if (c is DateTimePicker)
                        b.Format += (s, ev) => ev.Value = (ev.Value as DateTime? ?? DateTime.Now).ToString(DinhDangNgay);
                    b.Parse += (s, ev) => { if ("".Equals(ev.Value) && ev.DesiredType.IsValueType) ev.Value = DBNull.Value; };
                }
            Controls.Add(pnl);
            base.OnLoad(e);
        }

        /// <summary>
        /// Adds a labelled control; a ComboBox gets the items given.
        /// </summary>
        public T Them<T>(string nhan, params object[] muc) where T : Control, new()
        {
            T c = new T { Width = 170 };
            if (c is ComboBox)
                (c as ComboBox).Items.AddRange(muc);
            if (c is DateTimePicker)
            {
                (c as DateTimePicker).Format = DateTimePickerFormat.Custom;
                (c as DateTimePicker).CustomFormat = DinhDangNgay;
            }
            pnl.Controls.Add(new Label { Text = nhan, Width = 110, TextAlign = System.Drawing.ContentAlignment.MiddleRight });
            pnl.Controls.Add(c);
            return c;
        }
    }
}
