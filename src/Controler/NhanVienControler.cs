/*
 * Shows employee records from NhanVienData in a grid, a navigator and field controls that share
 * one BindingSource, and persists edits through the same NhanVienData instance. preData has to be
 * called first, since Update saves only what preData loaded.
 */
using System.Windows.Forms;
using TinhGiaThanhSP.DataAccess;

namespace TinhGiaThanhSP.Controler
{
    public class NhanVienControler
    {
        NhanVienData nvdata = new NhanVienData();
        public void preData(DataGridView dgv, BindingNavigator bdn, TextBox txt_IDNhanVien, TextBox txt_TenNhanVien, TextBox txt_DiaChi, ComboBox cbb_GioiTinh, TextBox txt_SDT, TextBox txt_Luong, DateTimePicker dtp_NgaySinh, TextBox txt_ToCN)
        {
            BindingSource bsrc = new BindingSource();

            bsrc.DataSource = nvdata.getDataNV();
            dgv.DataSource = bsrc;
            bdn.BindingSource = bsrc;
            txt_IDNhanVien.DataBindings.Add("Text", bsrc, "IDNhanVien");
            txt_TenNhanVien.DataBindings.Add("Text", bsrc, "TenNhanVien");
            txt_DiaChi.DataBindings.Add("Text", bsrc, "DiaChi");
            // The gender combo box is bound through its Text, so the stored value appears as typed
            // text and need not be one of its items.
            cbb_GioiTinh.DataBindings.Add("Text", bsrc, "GioiTinh");
            txt_SDT.DataBindings.Add("Text", bsrc, "SDT");
            txt_Luong.DataBindings.Add("Text", bsrc, "Luong");
            dtp_NgaySinh.DataBindings.Add("Text", bsrc, "NgaySinh");
            txt_ToCN.DataBindings.Add("Text", bsrc, "ToCN");
        }
        public void Update()
        {
            nvdata.Update();
        }
    }
}
