/*
 * Binds team records from ToCNData to a grid, a navigator and three text boxes through a shared
 * BindingSource, and saves edits via the same data object once preData has loaded them.
 */
using System.Windows.Forms;
using TinhGiaThanhSP.DataAccess;

namespace TinhGiaThanhSP.Controler
{
    public class ToCNControler
    {
        ToCNData todata = new ToCNData();
        public void preData(DataGridView dgv, BindingNavigator bdn, TextBox txt_IDTo, TextBox txt_TenTo, TextBox txt_ToTruong)
        {
            BindingSource bsrc = new BindingSource();

            bsrc.DataSource = todata.getDataTo();
            dgv.DataSource = bsrc;
            bdn.BindingSource = bsrc;
            txt_IDTo.DataBindings.Add("Text", bsrc, "IDTo");
            txt_TenTo.DataBindings.Add("Text", bsrc, "TenTo");
            txt_ToTruong.DataBindings.Add("Text", bsrc, "ToTruong");
        }
        public void Update()
        {
            todata.Update();
        }
    }
}
