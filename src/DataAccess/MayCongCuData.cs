/*
 * Loads table MayCongCu into a provider kept for this object's lifetime and returns it as a
 * DataTable, so Update saves edits made to it.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace TinhGiaThanhSP.DataAccess
{
    public class MayCongCuData
    {
        private SqlDataProvider _prov = new SqlDataProvider();
        public DataTable getmccData()
        {
            SqlCommand cmd = new SqlCommand("select * from MayCongCu");
            _prov.Load(cmd);
            return _prov;
        }
        public void Update()
        {
            _prov.Update();
        }
    }
}
