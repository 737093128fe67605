/*
 * Drives the program's screens and data classes against the database that its connection string
 * names, the way a user would, and then reads back what was saved. Each run adds So to the keys it
 * writes, so rows left by earlier runs don't collide. Rows are saved through one instance and
 * checked through a fresh one, so each assertion sees the database and not a cached table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TinhGiaThanhSP.DataAccess;
using Xunit;

namespace TinhGiaThanhSP.Tests
{
    /// <summary>
    /// The jobs as the program joins them, against the SQL Server stand-in that tests/run.sh starts.
    /// </summary>
    public class ChuongTrinhTests
    {
        /// <summary>
        /// Masking with 0xFFFFFF keeps the low 24 bits, so So is never negative and has at most
        /// eight digits, 16777215 being the largest.
        /// </summary>
        static readonly string So = (Environment.TickCount & 0xFFFFFF).ToString();

        /// <summary>
        /// Closes the next message box once it shows; the returned array tells whether one showed.
        /// </summary>
        static bool[] DongThongBao()
        {
            // A one-element array lets the tick handler set the flag after this method has
            // returned. The caller reads it once the blocking click is over.
            bool[] thongBao = { false };
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The timer ticks inside the modal loop of whatever blocks the click. The first
                // open form with Modal set is the one that gets closed.
                Form hop = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (hop == null)
                    return;
                // Stopping first means one call closes at most one box, so each later box needs
                // its own DongThongBao.
                timer.Stop();
                thongBao[0] = true;
                hop.Close();
            };
            timer.Start();
            return thongBao;
        }

        /// <summary>
        /// Clicks a toolbar item as the mouse does: the toolbar's ItemClicked, then the item's Click.
        /// </summary>
        static void Bam(ToolStripItem item)
        {
            // OnItemClicked is protected, so it is invoked by reflection on the item's owning
            // toolstrip. This happens before PerformClick, so frmBang's handler writes the focused
            // field before the item's own Click runs.
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
            item.PerformClick();
        }

        /// <summary>
        /// Looks up a direct child by its Name. A control nested in another container isn't found,
        /// and an unknown name gives null.
        /// </summary>
        static T O<T>(Form f, string ten) where T : Control
        {
            return (T)f.Controls[ten];
        }

        [Fact]
        public void MainWindowOpensTheReceiptSlipFromItsEntry()
        {
            frmMain main = new frmMain();
            main.Show();
            // The check is relative to this count, so slips already open don't affect it.
            int daMo = Application.OpenForms.OfType<ChiTietPhieuNhap>().Count();
            main.Controls[0].Controls.Cast<Button>().Single(b => b.Text == "Phiếu nhập nguyên liệu").PerformClick();
            Assert.Equal(daMo + 1, Application.OpenForms.OfType<ChiTietPhieuNhap>().Count());
            Form phieu = Application.OpenForms.OfType<ChiTietPhieuNhap>().Last();
            Assert.Equal(4, O<ComboBox>(phieu, "txtTenNguyenLieu").Items.Count);
            phieu.Close();
            main.Close();
        }

        [Fact]
        public void DataClassSavesAddedChangedAndDeletedRows()
        {
            ToCNData data = new ToCNData();
            DataTable to = data.getDataTo();
            to.Rows.Add("T1" + So, "Tổ tiện", "An");
            to.Rows.Add("T2" + So, "Tổ phay", "Bình");
            data.Update();
            // After the first save, T1 is changed and T2 deleted, so the second save must send
            // both kinds of change.
            to.Rows.Cast<DataRow>().Single(r => (string)r["IDTo"] == "T1" + So)["ToTruong"] = "Chi";
            to.Rows.Cast<DataRow>().Single(r => (string)r["IDTo"] == "T2" + So).Delete();
            data.Update();

            // A fresh instance reloads from the database. T2 must be gone, and T1 must carry the
            // new leader, with its columns joined in order.
            DataRow[] lai = new ToCNData().getDataTo().Select("IDTo IN ('T1" + So + "', 'T2" + So + "')");
            Assert.Equal("T1" + So + " Tổ tiện Chi", string.Join(" ", lai.Single().ItemArray));
        }

        [Fact]
        public void DuplicateKeyMakesUpdateThrow()
        {
            VanChuyenData data = new VanChuyenData();
            data.getDataVanChuyen().Rows.Add("VC" + So, "Xe tải", new DateTime(2024, 1, 2), 150000.0, null);
            data.Update();
            VanChuyenData khac = new VanChuyenData();
            // This instance never loaded the first row, so it inserts the same key again.
            khac.getDataVanChuyen().Rows.Add("VC" + So, "Xe ben", null, null, null);
            SqlException loi = Assert.Throws<SqlException>(() => khac.Update());
            // 2627 is SQL Server's error number for a violated primary key or unique constraint.
            Assert.Equal(2627, loi.Number);
        }

        [Theory]
        [InlineData("Máy công cụ")]
        [InlineData("Nhân viên")]
        [InlineData("Sử dụng máy")]
        [InlineData("Tính lương")]
        [InlineData("Tổ công nhân")]
        [InlineData("Vận chuyển")]
        public void ScreenSavesARowTypedInItsFields(string ten)
        {
            frmBang bang = (frmBang)new frmMain().Mo(ten);
            bang.Show();
            int soDong = bang.bdn.BindingSource.Count;
            Control[] truong = bang.pnl.Controls.Cast<Control>().Where(c => !(c is Label)).ToArray();
            // Two rows are typed. On pass 0, every text field gets So plus 0, for example "1230".
            // On pass 1, only the first field gets "1231" and the rest stay empty, which frmBang
            // writes as NULL for value-type columns. The combos take the last item and then the
            // one before it, and the dates are 6 May and then 7 May.
            string[][] daGo = new string[2][];
            for (int lan = 0; lan < 2; lan++)
            {
                Bam(bang.bdn.AddNewItem);
                foreach (Control c in truong)
                {
                    if (c is ComboBox)
                        ((ComboBox)c).SelectedIndex = ((ComboBox)c).Items.Count - 1 - lan;
                    else if (c is DateTimePicker)
                        ((DateTimePicker)c).Value = new DateTime(2024, 5, 6 + lan);
                    else
                        c.Text = lan == 0 || c == truong[0] ? So + lan : "";
                    // The last field is only focused, not written. Its value reaches the row
                    // through the navigator's ItemClicked handler on the next item click, which is
                    // Add on pass 1 and Lưu after the loop.
                    if (c == truong.Last())
                        bang.ActiveControl = c;
                    else
                        c.DataBindings[0].WriteValue();
                }
                // The reopened screen must show these same texts once the same row is current.
                daGo[lan] = truong.Select(c => c.Text).ToArray();
            }
            Bam(bang.bdn.Items.Cast<ToolStripItem>().Single(i => i.Text == "Lưu"));
            bang.Close();

            frmBang lai = (frmBang)new frmMain().Mo(ten);
            lai.Show();
            BindingSource bs = lai.bdn.BindingSource;
            Assert.Equal(soDong + 2, bs.Count);
            for (int lan = 0; lan < 2; lan++)
            {
                // Find on the first column locates each typed row by its key, and setting Position
                // makes the bound fields show that row.
                bs.Position = bs.Find(((DataTable)bs.DataSource).Columns[0].ColumnName, So + lan);
                Assert.Equal(daGo[lan], lai.pnl.Controls.Cast<Control>().Where(c => !(c is Label)).Select(c => c.Text));
            }
            lai.Close();
        }

        [Fact]
        public void ReceiptSlipSavesItsCurrentLinesOnce()
        {
            Form phieu = new frmMain().Mo("Phiếu nhập nguyên liệu");
            phieu.Show();
            ComboBox nguyenLieu = O<ComboBox>(phieu, "txtTenNguyenLieu");
            ListView ds = O<ListView>(phieu, "listView1");
            O<TextBox>(phieu, "txtIDPhieu").Text = "PN" + So;
            O<TextBox>(phieu, "txtTenPhieu").Text = "Phiếu tháng 5";
            foreach (string[] dong in new[] { new[] { "0", "3", "2.5" }, new[] { "1", "4", "10" }, new[] { "2", "1", "7" } })
            {
                nguyenLieu.SelectedIndex = int.Parse(dong[0]);
                O<TextBox>(phieu, "txtSoLuong").Text = dong[1];
                O<TextBox>(phieu, "txtDonGia").Text = dong[2];
                O<Button>(phieu, "btnThemSanPham").PerformClick();
            }
            // The timer is armed before the click because the save blocks on its message box until
            // the timer closes it.
            bool[] thongBao = DongThongBao();
            O<Button>(phieu, "btnLuuLai").PerformClick();
            Assert.True(thongBao[0]);
            ds.Items[0].Selected = true;
            O<TextBox>(phieu, "txtSoLuong").Text = "6";
            O<Button>(phieu, "btnCapNhat").PerformClick();
            ds.Items[0].Selected = false;
            ds.Items[1].Selected = true;
            O<Button>(phieu, "btnXoaSanPham").PerformClick();
            // The second save must replace the slip's lines, not add them again.
            DongThongBao();
            O<Button>(phieu, "btnLuuLai").PerformClick();

            SqlDataProvider bang = new SqlDataProvider();
            SqlCommand cmd = new SqlCommand("select * from ChiTietPhieuNhap where IDPhieu = @IDPhieu order by IDNguyenLieu");
            cmd.Parameters.AddWithValue("@IDPhieu", "PN" + So);
            bang.Load(cmd);
            // Lines were NL01 3×2.5, NL02 4×10 and NL03 1×7. After the edit, NL01 is 6×2.5 = 15,
            // and NL02 is gone.
            Assert.Equal(new[] { "NL01 6 15", "NL03 1 7" }, bang.Rows.Cast<DataRow>().Select(r => r["IDNguyenLieu"] + " " + r["SoLuong"] + " " + r["ThanhTien"]));
            phieu.Close();
        }

        [Fact]
        public void ReceiptSlipAddsNoLineForANonNumericQuantity()
        {
            Form phieu = new frmMain().Mo("Phiếu nhập nguyên liệu");
            phieu.Show();
            // "ba" is not a number, so the add must show a message box and leave the list empty.
            O<TextBox>(phieu, "txtSoLuong").Text = "ba";
            O<TextBox>(phieu, "txtDonGia").Text = "10";
            bool[] thongBao = DongThongBao();
            O<Button>(phieu, "btnThemSanPham").PerformClick();
            Assert.Empty(O<ListView>(phieu, "listView1").Items);
            Assert.True(thongBao[0]);
            phieu.Close();
        }
    }
}
