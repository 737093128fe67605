-- Schema of the TinhGiaThanhSP database (SQL Server; the stand-in in stubs/ runs it too).
CREATE TABLE MayCongCu (
    IDMay NVARCHAR(50) NOT NULL PRIMARY KEY,
    TenMay NVARCHAR(255),
    NgayMua DATETIME,
    TuoiTho INT,
    GiaThanh FLOAT,
    NgayBDSuDung DATETIME
);
CREATE TABLE NhanVien (
    IDNhanVien NVARCHAR(50) NOT NULL PRIMARY KEY,
    TenNhanVien NVARCHAR(255),
    DiaChi NVARCHAR(255),
    GioiTinh NVARCHAR(10),
    SDT NVARCHAR(20),
    Luong FLOAT,
    NgaySinh DATETIME,
    ToCN NVARCHAR(50)
);
CREATE TABLE SuDungMay (
    IDSuDung NVARCHAR(50) NOT NULL PRIMARY KEY,
    IDMay NVARCHAR(50),
    SoLuong INT,
    GioSuDung FLOAT,
    NgaySuDung DATETIME,
    ChiPhi FLOAT
);
CREATE TABLE TinhLuong (
    IDNhanVien NVARCHAR(50) NOT NULL,
    TenNhanVien NVARCHAR(255),
    NgayLamViec INT,
    Luong FLOAT,
    Thang INT NOT NULL,
    PRIMARY KEY (IDNhanVien, Thang)
);
CREATE TABLE [To] (
    IDTo NVARCHAR(50) NOT NULL PRIMARY KEY,
    TenTo NVARCHAR(255),
    ToTruong NVARCHAR(255)
);
CREATE TABLE VanChuyen (
    IDVanChuyen NVARCHAR(50) NOT NULL PRIMARY KEY,
    TenVanChuyen NVARCHAR(255),
    NgayVanChuyen DATETIME,
    PhiVanChuyen FLOAT,
    MoTa NVARCHAR(1000)
);
CREATE TABLE NguyenLieu (
    IDNguyenLieu NVARCHAR(50) NOT NULL PRIMARY KEY,
    TenNguyenLieu NVARCHAR(255)
);
CREATE TABLE ChiTietPhieuNhap (
    IDPhieu NVARCHAR(50) NOT NULL,
    TenPhieu NVARCHAR(255),
    IDNguyenLieu NVARCHAR(50) NOT NULL,
    TenNguyenLieu NVARCHAR(255),
    SoLuong FLOAT,
    DonGia FLOAT,
    ThanhTien FLOAT,
    NgayLap DATETIME,
    PRIMARY KEY (IDPhieu, IDNguyenLieu)
);
INSERT INTO NguyenLieu (IDNguyenLieu, TenNguyenLieu) VALUES (N'NL01', N'Thép tấm');
INSERT INTO NguyenLieu (IDNguyenLieu, TenNguyenLieu) VALUES (N'NL02', N'Gỗ thông');
INSERT INTO NguyenLieu (IDNguyenLieu, TenNguyenLieu) VALUES (N'NL03', N'Sơn chống gỉ');
INSERT INTO NguyenLieu (IDNguyenLieu, TenNguyenLieu) VALUES (N'NL04', N'Bu lông');
