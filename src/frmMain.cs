/*
 * Opens the program's screens from a main window that stacks one button per name in ManHinh, top
 * to bottom. Clicking a button calls Mo with that name and shows the form it returns, so each
 * click opens a new, separate window. Mo gives the receipt-slip name its own form. Any other name
 * gets a frmBang, the labelled fields for that screen added through Them, and a controller that
 * receives the grid, the navigator and those fields. The form's Luu is set to that controller's
 * Update, so the Lưu item saves through it.
 */
using System.Windows.Forms;
using TinhGiaThanhSP.Controler;

namespace TinhGiaThanhSP
{
    /// <summary>
    /// Main window: one button per screen of the program.
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>
        /// Mo matches these exact strings. A name changed here but not in Mo's cases opens a
        /// frmBang with no fields and no controller.
        /// </summary>
        public static readonly string[] ManHinh = { "Máy công cụ", "Nhân viên", "Sử dụng máy", "Tính lương", "Tổ công nhân", "Vận chuyển", "Phiếu nhập nguyên liệu" };

        public frmMain()
        {
            Text = "Tính giá thành sản phẩm";
            FlowLayoutPanel pnl = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(20) };
            foreach (string ten in ManHinh)
            {
                Button btn = new Button { Text = ten, Width = 240, Height = 32 };
                // Each foreach pass has its own ten, so each button's handler keeps its own screen
                // name.
                btn.Click += (s, e) => Mo(ten).Show();
                pnl.Controls.Add(btn);
            }
            Controls.Add(pnl);
            ClientSize = new System.Drawing.Size(290, 330);
        }

        /// <summary>
        /// Builds the screen named ten, with its controller bound to it.
        /// </summary>
        public Form Mo(string ten)
        {
            // The slip is a separate form type, not a frmBang, so it gets no fields from Them and
            // no Luu.
            if (ten == "Phiếu nhập nguyên liệu")
                return new ChiTietPhieuNhap();
            frmBang f = new frmBang(ten);
            switch (ten)
            {
                case "Máy công cụ":
                    MayCongCuControler mcc = new MayCongCuControler();
                    // Arguments are evaluated left to right, so this order sets both the fields'
                    // order on the panel and which controller parameter each field fills. The
                    // fields exist before the form loads, as frmBang's OnLoad requires.
                    mcc.preData(f.dgv, f.bdn, f.Them<TextBox>("ID máy"), f.Them<TextBox>("Tên máy"), f.Them<DateTimePicker>("Ngày mua"), f.Them<TextBox>("Tuổi thọ"), f.Them<TextBox>("Giá thành"), f.Them<DateTimePicker>("Ngày BĐ sử dụng"));
                    f.Luu = mcc.Update;
                    break;
                case "Nhân viên":
                    NhanVienControler nv = new NhanVienControler();
                    // The gender field is a ComboBox offering just the two values given after its
                    // label.
                    nv.preData(f.dgv, f.bdn, f.Them<TextBox>("ID nhân viên"), f.Them<TextBox>("Tên nhân viên"), f.Them<TextBox>("Địa chỉ"), f.Them<ComboBox>("Giới tính", "Nam", "Nữ"), f.Them<TextBox>("SĐT"), f.Them<TextBox>("Lương"), f.Them<DateTimePicker>("Ngày sinh"), f.Them<TextBox>("Tổ CN"));
                    f.Luu = nv.Update;
                    break;
                case "Sử dụng máy":
                    SuDungMayControler sdm = new SuDungMayControler();
                    sdm.predata(f.dgv, f.bdn, f.Them<TextBox>("ID sử dụng"), f.Them<TextBox>("ID máy"), f.Them<TextBox>("Số lượng"), f.Them<TextBox>("Giờ sử dụng"), f.Them<DateTimePicker>("Ngày sử dụng"), f.Them<TextBox>("Chi phí"));
                    f.Luu = sdm.Update;
                    break;
                case "Tính lương":
                    TinhLuongControler tl = new TinhLuongControler();
                    // The month field offers the strings 1 to 12 as its items.
                    tl.preData(f.dgv, f.bdn, f.Them<TextBox>("ID nhân viên"), f.Them<TextBox>("Tên nhân viên"), f.Them<TextBox>("Ngày làm việc"), f.Them<TextBox>("Lương"), f.Them<ComboBox>("Tháng", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12"));
                    f.Luu = tl.Update;
                    break;
                case "Tổ công nhân":
                    ToCNControler to = new ToCNControler();
                    to.preData(f.dgv, f.bdn, f.Them<TextBox>("ID tổ"), f.Them<TextBox>("Tên tổ"), f.Them<TextBox>("Tổ trưởng"));
                    f.Luu = to.Update;
                    break;
                case "Vận chuyển":
                    VanChuyenControler vc = new VanChuyenControler();
                    vc.preData(f.dgv, f.bdn, f.Them<TextBox>("ID vận chuyển"), f.Them<TextBox>("Tên vận chuyển"), f.Them<DateTimePicker>("Ngày vận chuyển"), f.Them<TextBox>("Phí vận chuyển"), f.Them<TextBox>("Mô tả"));
                    f.Luu = vc.Update;
                    break;
            }
            return f;
        }
    }
}
