using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TinhGiaThanhSP.DataAccess
{
    /// <summary>
    /// A table filled from the program's SQL Server database; it keeps its adapter so that
    /// Update writes back the rows added, changed and deleted since Load.
    /// </summary>
    public class SqlDataProvider : DataTable
    {
        private SqlDataAdapter _adapter;

        public void Load(SqlCommand cmd)
        {
            cmd.Connection = new SqlConnection(ConfigurationManager.ConnectionStrings["TinhGiaThanhSP"].ConnectionString);
            _adapter = new SqlDataAdapter(cmd);
            new SqlCommandBuilder(_adapter);
            _adapter.Fill(this);
        }

        public void Update()
        {
            _adapter.Update(this);
        }
    }
}
