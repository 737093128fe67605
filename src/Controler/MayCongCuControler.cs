/*
 * Binds machine and tool records from MayCongCuData to a grid, a navigator and edit controls
 * through one BindingSource, and saves edits back through the same data object. preData must run
 * before Update, because Update writes the table that preData loaded.
 */
using System.Windows.Forms;
using TinhGiaThanhSP.DataAccess;

namespace TinhGiaThanhSP.Controler
{
    public class MayCongCuControler
    {
        MayCongCuData mccdata = new MayCongCuData();
        /// <summary>
        /// All the controls share one BindingSource, so moving in the grid or navigator moves the
        /// bound fields too. Calling this twice binds the same Text properties again, which
        /// WinForms rejects with an exception.
        /// </summary>
        public void preData(DataGridView dgv, BindingNavigator bdn, TextBox txt_IDMay, TextBox txt_TenMay, DateTimePicker dtp_NgayMua, TextBox txt_TuoiTho, TextBox txt_GiaThanh, DateTimePicker dtp_NgayBDSuDung)
        {
            BindingSource bsrc = new BindingSource();

            bsrc.DataSource = mccdata.getmccData();
            dgv.DataSource = bsrc;
            bdn.BindingSource = bsrc;
            txt_IDMay.DataBindings.Add("Text", bsrc, "IDMay");
            txt_TenMay.DataBindings.Add("Text", bsrc, "TenMay");
            dtp_NgayMua.DataBindings.Add("Text", bsrc, "NgayMua");
            txt_GiaThanh.DataBindings.Add("Text", bsrc, "GiaThanh");
            txt_TuoiTho.DataBindings.Add("Text", bsrc, "TuoiTho");
            dtp_NgayBDSuDung.DataBindings.Add("Text", bsrc, "NgayBDSuDung");
        }
        public void Update()
        {
            mccdata.Update();
        }
    }
}
