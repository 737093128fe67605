/*
 * A Windows Forms screen for editing the lines of a material receipt slip. On load it fills the
 * material combo box from table NguyenLieu, and picking a material copies its ID into a hidden
 * text box. The add, update and delete buttons only change an in-memory ListView whose eight
 * columns mirror the input fields, and TaoDong builds each row and works out its line total. Only
 * the save button touches the database: it loads the slip's stored rows from ChiTietPhieuNhap,
 * marks them deleted, appends the list's rows and writes both sets of changes back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using TinhGiaThanhSP.DataAccess;

namespace TinhGiaThanhSP
{
    public class ChiTietPhieuNhap : Form
    {
        public ChiTietPhieuNhap()
        {
            InitializeComponent();
        }

        private void ChiTietPhieuNhap_Load(object sender, EventArgs e)
        {
            // The provider serves as the combo box's data source and exposes Rows, so it behaves
            // as a table here.
            SqlDataProvider nguyenLieu = new SqlDataProvider();
            nguyenLieu.Load(new SqlCommand("select * from NguyenLieu"));
            // DisplayMember and ValueMember are set before DataSource, so the combo shows names
            // and its SelectedValue gives IDNguyenLieu from the first bind.
            txtTenNguyenLieu.DisplayMember = "TenNguyenLieu";
            txtTenNguyenLieu.ValueMember = "IDNguyenLieu";
            txtTenNguyenLieu.DataSource = nguyenLieu;
        }

        private void txtTenNguyenLieu_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Convert.ToString turns a null SelectedValue into an empty string, so the hidden ID
            // box is cleared rather than failing.
            txtIDNguyenLieu.Text = Convert.ToString(txtTenNguyenLieu.SelectedValue);
        }

        /// <summary>
        /// The fields as a list line, thành tiền = số lượng × đơn giá; null when either is not a number.
        /// </summary>
        private ListViewItem TaoDong()
        {
            double soLuong, donGia;
            if (!double.TryParse(txtSoLuong.Text, out soLuong) || !double.TryParse(txtDonGia.Text, out donGia))
            {
                MessageBox.Show("Số lượng và đơn giá phải là số.");
                return null;
            }
            // For example, 2.5 and 4000 give "10000", which is written to the hidden total box and
            // then copied into the row.
            txtThanhTien.Text = (soLuong * donGia).ToString();
            // The order of these eight values must match the SubItems indices read back on
            // selection and the column order of table ChiTietPhieuNhap, because the save adds rows
            // by position.
            return new ListViewItem(new[] { txtIDPhieu.Text, txtTenPhieu.Text, txtIDNguyenLieu.Text, txtTenNguyenLieu.Text, txtSoLuong.Text, txtDonGia.Text, txtThanhTien.Text, dtpNgayLap.Value.ToString() });
        }

        private void btnThemSanPham_Click(object sender, EventArgs e)
        {
            ListViewItem dong = TaoDong();
            if (dong != null)
                listView1.Items.Add(dong);
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
                return;
            ListViewItem dong = listView1.SelectedItems[0];
            txtIDPhieu.Text = dong.SubItems[0].Text;
            txtTenPhieu.Text = dong.SubItems[1].Text;
            // Setting the combo text can change its selection and fire the handler that overwrites
            // the ID, so the row's own ID is written after it.
            txtTenNguyenLieu.Text = dong.SubItems[3].Text;
            txtIDNguyenLieu.Text = dong.SubItems[2].Text;
            txtSoLuong.Text = dong.SubItems[4].Text;
            txtDonGia.Text = dong.SubItems[5].Text;
            txtThanhTien.Text = dong.SubItems[6].Text;
            // This parses the string that Value.ToString produced in TaoDong, so both steps rely
            // on the same current culture.
            dtpNgayLap.Value = DateTime.Parse(dong.SubItems[7].Text);
        }

        /// <summary>
        /// Does nothing when no row is selected or the numbers fail to parse. Otherwise it replaces
        /// the selected row in place with one rebuilt from the fields.
        /// </summary>
        private void btnCapNhat_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
                return;
            ListViewItem dong = TaoDong();
            if (dong != null)
                listView1.Items[listView1.SelectedIndices[0]] = dong;
        }

        private void btnXoaSanPham_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
                listView1.Items.Remove(listView1.SelectedItems[0]);
        }

        /// <summary>
        /// Replaces the slip's lines in table ChiTietPhieuNhap with the list's lines.
        /// </summary>
        private void btnLuuLai_Click(object sender, EventArgs e)
        {
            SqlDataProvider chiTiet = new SqlDataProvider();
            SqlCommand cmd = new SqlCommand("select * from ChiTietPhieuNhap where IDPhieu = @IDPhieu");
            cmd.Parameters.AddWithValue("@IDPhieu", txtIDPhieu.Text);
            // Only stored rows whose IDPhieu equals the text box at save time are loaded. List
            // rows with another slip ID are still added below.
            chiTiet.Load(cmd);
            foreach (DataRow row in chiTiet.Rows)
                row.Delete();
            foreach (ListViewItem dong in listView1.Items)
            {
                // Every cell goes in as text, including the total and the date string, so the
                // table's columns must accept these strings by position.
                object[] giaTri = new object[dong.SubItems.Count];
                for (int i = 0; i < giaTri.Length; i++)
                    giaTri[i] = dong.SubItems[i].Text;
                chiTiet.Rows.Add(giaTri);
            }
            chiTiet.Update();
            MessageBox.Show("Đã lưu phiếu nhập.");
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Dispose releases this container, but InitializeComponent never assigns it, so it stays
        /// null.
        /// </summary>
        private IContainer components = null;

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private ListView listView1;
        private TextBox txtTenPhieu;
        private TextBox txtIDPhieu;
        private TextBox txtSoLuong;
        private Label label6;
        private DateTimePicker dtpNgayLap;
        private TextBox txtIDNguyenLieu;
        private Label label7;
        private ComboBox txtTenNguyenLieu;
        private Label label8;
        private TextBox txtThanhTien;
        private Label label9;
        private TextBox txtDonGia;
        private Button btnThemSanPham;
        private Button btnCapNhat;
        private Button btnLuuLai;
        private Button btnXoaSanPham;
        private ColumnHeader idphieu;
        private ColumnHeader tenphieu;
        private ColumnHeader idnguyenlieu;
        private ColumnHeader tennguyenlieu;
        private ColumnHeader soluong;
        private ColumnHeader dongia;
        private ColumnHeader thanhtien;
        private ColumnHeader ngaylap;
        private Button btnThoat;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, keeps the material ID and total boxes hidden, and wires the load,
        /// selection and button handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.txtTenPhieu = new System.Windows.Forms.TextBox();
            this.txtIDPhieu = new System.Windows.Forms.TextBox();
            this.txtSoLuong = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.dtpNgayLap = new System.Windows.Forms.DateTimePicker();
            this.txtIDNguyenLieu = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTenNguyenLieu = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtThanhTien = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtDonGia = new System.Windows.Forms.TextBox();
            this.btnThemSanPham = new System.Windows.Forms.Button();
            this.btnCapNhat = new System.Windows.Forms.Button();
            this.btnLuuLai = new System.Windows.Forms.Button();
            this.btnXoaSanPham = new System.Windows.Forms.Button();
            this.idphieu = new System.Windows.Forms.ColumnHeader();
            this.tenphieu = new System.Windows.Forms.ColumnHeader();
            this.idnguyenlieu = new System.Windows.Forms.ColumnHeader();
            this.tennguyenlieu = new System.Windows.Forms.ColumnHeader();
            this.soluong = new System.Windows.Forms.ColumnHeader();
            this.dongia = new System.Windows.Forms.ColumnHeader();
            this.thanhtien = new System.Windows.Forms.ColumnHeader();
            this.ngaylap = new System.Windows.Forms.ColumnHeader();
            this.btnThoat = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(41, 106);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "ID Phiếu:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(324, 139);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "ID Nguyên liệu:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(41, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Tên Phiếu:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(581, 139);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Số lượng:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(41, 139);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(86, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Tên nguyên liệu:";
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.idphieu,
            this.tenphieu,
            this.idnguyenlieu,
            this.tennguyenlieu,
            this.soluong,
            this.dongia,
            this.thanhtien,
            this.ngaylap});
            this.listView1.Location = new System.Drawing.Point(12, 247);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(733, 215);
            this.listView1.TabIndex = 5;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // txtTenPhieu
            // 
            this.txtTenPhieu.Location = new System.Drawing.Point(124, 77);
            this.txtTenPhieu.Name = "txtTenPhieu";
            this.txtTenPhieu.Size = new System.Drawing.Size(191, 20);
            this.txtTenPhieu.TabIndex = 6;
            // 
            // txtIDPhieu
            // 
            this.txtIDPhieu.Location = new System.Drawing.Point(124, 106);
            this.txtIDPhieu.Name = "txtIDPhieu";
            this.txtIDPhieu.Size = new System.Drawing.Size(191, 20);
            this.txtIDPhieu.TabIndex = 7;
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.Location = new System.Drawing.Point(639, 136);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(92, 20);
            this.txtSoLuong.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(324, 106);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(52, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Ngày lập:";
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.Location = new System.Drawing.Point(395, 103);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new System.Drawing.Size(200, 20);
            this.dtpNgayLap.TabIndex = 11;
            // 
            // txtIDNguyenLieu
            // 
            this.txtIDNguyenLieu.Location = new System.Drawing.Point(413, 136);
            this.txtIDNguyenLieu.Name = "txtIDNguyenLieu";
            this.txtIDNguyenLieu.Size = new System.Drawing.Size(162, 20);
            this.txtIDNguyenLieu.TabIndex = 13;
            this.txtIDNguyenLieu.Visible = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Times New Roman", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.label7.Location = new System.Drawing.Point(232, 28);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(307, 31);
            this.label7.TabIndex = 14;
            this.label7.Text = "Phiếu Nhập Nguyên Liệu";
            // 
            // txtTenNguyenLieu
            // 
            this.txtTenNguyenLieu.FormattingEnabled = true;
            this.txtTenNguyenLieu.Location = new System.Drawing.Point(124, 136);
            this.txtTenNguyenLieu.Name = "txtTenNguyenLieu";
            this.txtTenNguyenLieu.Size = new System.Drawing.Size(191, 21);
            this.txtTenNguyenLieu.TabIndex = 15;
            this.txtTenNguyenLieu.SelectedIndexChanged += new System.EventHandler(this.txtTenNguyenLieu_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(41, 170);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "Đơn giá:";
            // 
            // txtThanhTien
            // 
            this.txtThanhTien.Location = new System.Drawing.Point(413, 167);
            this.txtThanhTien.Name = "txtThanhTien";
            this.txtThanhTien.Size = new System.Drawing.Size(191, 20);
            this.txtThanhTien.TabIndex = 18;
            this.txtThanhTien.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(324, 170);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(61, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Thành tiền:";
            // 
            // txtDonGia
            // 
            this.txtDonGia.Location = new System.Drawing.Point(124, 167);
            this.txtDonGia.Name = "txtDonGia";
            this.txtDonGia.Size = new System.Drawing.Size(191, 20);
            this.txtDonGia.TabIndex = 19;
            // 
            // btnThemSanPham
            // 
            this.btnThemSanPham.Location = new System.Drawing.Point(44, 207);
            this.btnThemSanPham.Name = "btnThemSanPham";
            this.btnThemSanPham.Size = new System.Drawing.Size(105, 34);
            this.btnThemSanPham.TabIndex = 20;
            this.btnThemSanPham.Text = "Thêm sản phẩm";
            this.btnThemSanPham.UseVisualStyleBackColor = true;
            this.btnThemSanPham.Click += new System.EventHandler(this.btnThemSanPham_Click);
            // 
            // btnCapNhat
            // 
            this.btnCapNhat.Location = new System.Drawing.Point(334, 207);
            this.btnCapNhat.Name = "btnCapNhat";
            this.btnCapNhat.Size = new System.Drawing.Size(105, 34);
            this.btnCapNhat.TabIndex = 21;
            this.btnCapNhat.Text = "Cập nhật";
            this.btnCapNhat.UseVisualStyleBackColor = true;
            this.btnCapNhat.Click += new System.EventHandler(this.btnCapNhat_Click);
            // 
            // btnLuuLai
            // 
            this.btnLuuLai.Location = new System.Drawing.Point(479, 207);
            this.btnLuuLai.Name = "btnLuuLai";
            this.btnLuuLai.Size = new System.Drawing.Size(105, 34);
            this.btnLuuLai.TabIndex = 22;
            this.btnLuuLai.Text = "Lưu lại";
            this.btnLuuLai.UseVisualStyleBackColor = true;
            this.btnLuuLai.Click += new System.EventHandler(this.btnLuuLai_Click);
            // 
            // btnXoaSanPham
            // 
            this.btnXoaSanPham.Location = new System.Drawing.Point(189, 207);
            this.btnXoaSanPham.Name = "btnXoaSanPham";
            this.btnXoaSanPham.Size = new System.Drawing.Size(105, 34);
            this.btnXoaSanPham.TabIndex = 23;
            this.btnXoaSanPham.Text = "Xóa sản phẩm";
            this.btnXoaSanPham.UseVisualStyleBackColor = true;
            this.btnXoaSanPham.Click += new System.EventHandler(this.btnXoaSanPham_Click);
            // 
            // idphieu
            // 
            this.idphieu.Text = "ID Phiếu";
            // 
            // tenphieu
            // 
            this.tenphieu.Text = "Tên phiếu";
            this.tenphieu.Width = 110;
            // 
            // idnguyenlieu
            // 
            this.idnguyenlieu.Text = "ID Nguyên liệu";
            this.idnguyenlieu.Width = 82;
            // 
            // tennguyenlieu
            // 
            this.tennguyenlieu.Text = "Tên nguyên liệu";
            this.tennguyenlieu.Width = 103;
            // 
            // soluong
            // 
            this.soluong.Text = "Số lượng";
            this.soluong.Width = 58;
            // 
            // dongia
            // 
            this.dongia.Text = "Đơn giá";
            this.dongia.Width = 53;
            // 
            // thanhtien
            // 
            this.thanhtien.Text = "Thành tiền";
            this.thanhtien.Width = 68;
            // 
            // ngaylap
            // 
            this.ngaylap.Text = "Ngày lập";
            this.ngaylap.Width = 201;
            // 
            // btnThoat
            // 
            this.btnThoat.Location = new System.Drawing.Point(624, 207);
            this.btnThoat.Name = "btnThoat";
            this.btnThoat.Size = new System.Drawing.Size(105, 34);
            this.btnThoat.TabIndex = 24;
            this.btnThoat.Text = "Thoát";
            this.btnThoat.UseVisualStyleBackColor = true;
            this.btnThoat.Click += new System.EventHandler(this.btnThoat_Click);
            // 
            // ChiTietPhieuNhap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 474);
            this.Controls.Add(this.btnThoat);
            this.Controls.Add(this.btnXoaSanPham);
            this.Controls.Add(this.btnLuuLai);
            this.Controls.Add(this.btnCapNhat);
            this.Controls.Add(this.btnThemSanPham);
            this.Controls.Add(this.txtDonGia);
            this.Controls.Add(this.txtThanhTien);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtTenNguyenLieu);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtIDNguyenLieu);
            this.Controls.Add(this.dtpNgayLap);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtSoLuong);
            this.Controls.Add(this.txtIDPhieu);
            this.Controls.Add(this.txtTenPhieu);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ChiTietPhieuNhap";
            this.Text = "Chi tiết phiếu nhập";
            this.Load += new System.EventHandler(this.ChiTietPhieuNhap_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
