/*
 * Binds transport records from VanChuyenData to a grid, a navigator and edit controls through one
 * BindingSource, and saves edits through the same data object. preData must come before Update,
 * which writes only the table it loaded.
 */
using TinhGiaThanhSP.DataAccess;
using System.Windows.Forms;

namespace TinhGiaThanhSP.Controler
{
    public class VanChuyenControler
    {
        VanChuyenData vcdata = new VanChuyenData();
        public void preData(DataGridView dgv, BindingNavigator bdn, TextBox txt_IDVanChuyen, TextBox txt_TenVanChuyen, DateTimePicker dtp_NgayVanChuyen, TextBox txt_PhiVanChuyen, TextBox txt_MoTa)
        {
            BindingSource bsrc = new BindingSource();

            bsrc.DataSource = vcdata.getDataVanChuyen();
            dgv.DataSource = bsrc;
            bdn.BindingSource = bsrc;
            txt_IDVanChuyen.DataBindings.Add("Text", bsrc, "IDVanChuyen");
            txt_TenVanChuyen.DataBindings.Add("Text", bsrc, "TenVanChuyen");
            // The transport date is bound through the picker's Text, so it is converted to and
            // from a string.
            dtp_NgayVanChuyen.DataBindings.Add("Text", bsrc, "NgayVanChuyen");
            txt_PhiVanChuyen.DataBindings.Add("Text", bsrc, "PhiVanChuyen");
            txt_MoTa.DataBindings.Add("Text", bsrc, "MoTa");
        }
        public void Update()
        {
            vcdata.Update();
        }
    }
}
