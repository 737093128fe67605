/*
 * Loads the team table into a provider kept by this object and returns it, so Update saves edits
 * made to it.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace TinhGiaThanhSP.DataAccess
{
    public class ToCNData
    {
        private SqlDataProvider _prov = new SqlDataProvider();
        public DataTable getDataTo()
        {
            // The table name is bracketed because TO is a reserved word in T-SQL.
            SqlCommand cmd = new SqlCommand("select * from [To]");
            _prov.Load(cmd);
            return _prov;
        }
        public void Update()
        {
            _prov.Update();
        }
    }
}
