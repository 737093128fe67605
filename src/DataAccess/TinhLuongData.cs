/*
 * Loads table TinhLuong into a provider held for this object's lifetime and hands it out, so
 * Update later saves edits made to that table.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace TinhGiaThanhSP.DataAccess
{
    public class TinhLuongData
    {
        private SqlDataProvider _prov = new SqlDataProvider();
        public DataTable getDataTinhLuong()
        {
            SqlCommand cmd = new SqlCommand("select * from TinhLuong");
            _prov.Load(cmd);
            return _prov;
        }
        public void Update()
        {
            _prov.Update();
        }
    }
}
