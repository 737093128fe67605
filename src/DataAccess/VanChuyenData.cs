/*
 * Loads table VanChuyen into one provider held for this object's lifetime and returns it as a
 * DataTable, so Update later saves edits made to it.
 */
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace TinhGiaThanhSP.DataAccess
{
    public class VanChuyenData
    {
        private SqlDataProvider _prov = new SqlDataProvider();
        public DataTable getDataVanChuyen()
        {
            SqlCommand cmd = new SqlCommand("select * from VanChuyen");
            _prov.Load(cmd);
            return _prov;
        }
        public void Update()
        {
            _prov.Update();
        }
    }
}
