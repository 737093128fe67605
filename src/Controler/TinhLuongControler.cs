/*
 * Binds payroll rows from TinhLuongData to a grid, a navigator and edit controls through one
 * BindingSource, and writes edits back through the same TinhLuongData instance. Load with preData
 * before calling Update.
 */
using System.Windows.Forms;
using TinhGiaThanhSP.DataAccess;

namespace TinhGiaThanhSP.Controler
{
    public class TinhLuongControler
    {
        TinhLuongData tldata = new TinhLuongData();
        public void preData(DataGridView dgv, BindingNavigator bdn, TextBox txt_IDNhanVien, TextBox txt_TenNhanVien, TextBox txt_NgayLamViec, TextBox txt_Luong, ComboBox cbb_Thang)
        {
            BindingSource bsrc = new BindingSource();

            bsrc.DataSource = tldata.getDataTinhLuong();
            dgv.DataSource = bsrc;
            bdn.BindingSource = bsrc;
            txt_IDNhanVien.DataBindings.Add("Text", bsrc, "IDNhanVien");
            txt_TenNhanVien.DataBindings.Add("Text", bsrc, "TenNhanVien");
            txt_NgayLamViec.DataBindings.Add("Text", bsrc, "NgayLamViec");
            txt_Luong.DataBindings.Add("Text", bsrc, "Luong");
            // The month combo box is bound on Text, so it shows the stored value even when that
            // value is not one of its items.
            cbb_Thang.DataBindings.Add("Text", bsrc, "Thang");
        }
        public void Update()
        {
            tldata.Update();
        }
    }
}
