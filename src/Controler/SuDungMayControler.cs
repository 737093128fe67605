/*
 * Binds machine usage records from SuDungMayData to a grid, a navigator and edit boxes through a
 * shared BindingSource, and saves edits through the same data object. predata must run before
 * Update.
 */
using System.Windows.Forms;
using TinhGiaThanhSP.DataAccess;

namespace TinhGiaThanhSP.Controler
{
    public class SuDungMayControler
    {
        SuDungMayData sdmdata = new SuDungMayData();
        public void predata(DataGridView dgv, BindingNavigator bdn, TextBox txt_IDSuDung, TextBox txt_IDMay, TextBox txt_SoLuong, TextBox txt_GioSuDung, DateTimePicker dtp_NgaySuDung, TextBox txt_ChiPhi)
        {
            BindingSource bsrc = new BindingSource();

            bsrc.DataSource = sdmdata.getsdmdata();
            dgv.DataSource = bsrc;
            bdn.BindingSource = bsrc;
            txt_IDSuDung.DataBindings.Add("Text", bsrc, "IDSuDung");
            txt_IDMay.DataBindings.Add("Text", bsrc, "IDMay");
            txt_SoLuong.DataBindings.Add("Text", bsrc, "SoLuong");
            txt_GioSuDung.DataBindings.Add("Text", bsrc, "GioSuDung");
            // The DateTimePicker is bound on Text, so the usage date passes through string
            // conversion both ways.
            dtp_NgaySuDung.DataBindings.Add("Text", bsrc, "NgaySuDung");
            txt_ChiPhi.DataBindings.Add("Text", bsrc, "ChiPhi");
        }
        public void Update()
        {
            sdmdata.Update();
        }
    }
}
