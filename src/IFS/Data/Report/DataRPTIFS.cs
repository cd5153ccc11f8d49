using System;
using System.Data;
using System.Collections.Generic;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using IFS2008_Controls;
using Npgsql;

namespace IFS.Data.Report
{
    public class DataRPTIFS
    {
        #region Field
        private DataSet _ds;
        private DataTable _dtDetail;

        private Dictionary<string, object> _params;
        private Dictionary<string, object> _paramsHT;

        private ReportDocument _doc;
        #endregion


        #region Properties
        public string FileNameRPT
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public DataSet DataSetRPT
        {
            get { return _ds; }
            set { _ds = value; }
        }

        public DataTable DataTableDetail
        {
            get { return _dtDetail; }
            set { _dtDetail = value; }
        }

        public Dictionary<string, object> Params
        {
            get { return _params; }
            set { _params = value; }
        }

        public Dictionary<string, object> ParamsHT
        {
            get { return _paramsHT; }
            set { _paramsHT = value; }
        }

        public ReportDocument ReportDocument
        {
            get
            {
                return _doc;
            }
            set
            {
                _doc = value;
            }
        }
        #endregion

        #region Constructor
        private string _fileName = "";
        /// <summary>
        /// Creates _params, _paramsHT and _doc; the DataTable and DataSet constructors call it
        /// first.
        /// </summary>
        public DataRPTIFS()
        {
            _params = new Dictionary<string, object>();
            _paramsHT = new Dictionary<string, object>();

            _doc = new ReportDocument();
        }

        public DataRPTIFS(System.Data.DataTable dt) : this()
        {
            this._dtDetail = dt;
        }

        public DataRPTIFS(System.Data.DataSet ds) : this()
        {
            this._ds = ds;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Trả ra True nếu load file thành công, ngược lại thì trả ra là False
        /// </summary>
        public bool LoadFile(string fileName, IFS2008_CrystalReportViewer crystalReportViewer1)
        {
            try
            {
                _doc.Load(fileName);
                crystalReportViewer1.GetAllParamCurrentFile(_doc);
            }
            catch (System.IO.FileNotFoundException)
            {
                alert.showDialog("File Not Found !" + fileName.ToUpper());
                return false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                alert.showDialog("File Not Found !" + fileName.ToUpper());
                return false;
            }
            catch (Exception ex)
            {
                if (ex.Message == "Load report failed.")
                    alert.showDialog("Không tìm thấy File chứng từ" + System.Environment.NewLine + fileName);
                else
                    alert.showDialog(ex.Message);
                return false;
            }

            // The paper orientation is reset after a successful load so the printer default is
            // used instead of the one saved in the layout.
            _doc.PrintOptions.PaperOrientation = PaperOrientation.DefaultPaperOrientation;

            ParameterFields paramFields = this.GetParameterFields(crystalReportViewer1);


            crystalReportViewer1.CheckNotSetValueForParam();
            crystalReportViewer1.ParameterFieldInfo = paramFields;



            // SO_LUONG_VT and SO_TIEN_VT are added to the detail table once; a second LoadFile
            // on the same table refills them.
            if (_dtDetail != null)
            {
                //Tạo athêm cột
                if (!_dtDetail.Columns.Contains("SO_LUONG_VT"))
                {
                    _dtDetail.Columns.Add("SO_LUONG_VT", typeof(decimal));
                    _dtDetail.Columns.Add("SO_TIEN_VT", typeof(decimal));
                }

                foreach (DataRow row in _dtDetail.Rows)
                {
                    // Blank rows (those that pad a printed page) stay blank.
                    if (row.IsNull("SO_LUONG")) continue;
                    // An empty or non-numeric value counts as 0.
                    row["SO_LUONG_VT"] = ConvertIFS.ToDecimal(row["SO_LUONG"]);
                    // SO_TIEN_VT copies the unit price column DON_GIA1 as it stands and does not
                    // multiply it by the quantity.
                    row["SO_TIEN_VT"] = ConvertIFS.ToDecimal(row["DON_GIA1"]);
                }
                _doc.SetDataSource(_dtDetail);
            }

            crystalReportViewer1.ReportSource = _doc;
            return true;
        }

        public bool LoadFile(IFS2008_CrystalReportViewer crystalReportViewer1)
        {
            return this.LoadFile(_fileName, crystalReportViewer1);
        }

        /// <summary>
        /// arrColName là mảng tên các cột muốn set thành decimal.
        /// Tham khảo sử dụng có thể xem đơn giao hàng nhiều đợt
        /// </summary>
        public void ConvertToDecimal(ref DataTable dt, string[] arrColName)
        {
            decimal num = 0;
            foreach (DataRow row in dt.Rows)
            {
                foreach (string s in arrColName)
                {
                    // Separators are stripped from the text before the conversion. The converted
                    // decimal is then written back into the same column, so that column must
                    // accept a decimal value.
                    num = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row[s].ToString()));
                    row[s] = num;
                }
            }
        }

        /// <summary>
        /// CHi su dung cho ra MA => Ten
        /// </summary>
        /// <param name="CotduocThayDoi">Cột set lại</param>
        /// <param name="cotSS">Cột của _dtDetail chứa Mã</param>
        /// <param name="tbName">Tên bảng lấy tham chiếu set lại</param>
        /// <param name="cotLayDulieu_Ma">Cột mã của bảng tham chiếu</param>
        /// <param name="cotLayDulieu_Ten">Cột tên => set cho cột cần thay đổi</param>
        public void SetValueForCol(string CotduocThayDoi, string cotSS, string tbName, string cotLayDulieu_Ma, string cotLayDulieu_Ten)
        {
            /*Tạo cột*/
            if (this._dtDetail != null && !this._dtDetail.Columns.Contains(CotduocThayDoi))
                this._dtDetail.Columns.Add(CotduocThayDoi, typeof(string));

            NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon);

            try
            {
                // Identifiers are double-quoted with embedded quotes doubled, so names keep their
                // case in PostgreSQL and cannot end the quoted identifier.
                string sql = "SELECT \"" + cotLayDulieu_Ma.Replace("\"", "\"\"") + "\",\"" + cotLayDulieu_Ten.Replace("\"", "\"\"") + "\" FROM \"" + tbName.Replace("\"", "\"\"") + "\"";
                conn.Open();

                NpgsqlDataAdapter da = new NpgsqlDataAdapter(sql, conn);
                DataTable dt = new DataTable();
                da.Fill(dt);



                // Every reference row is checked against every detail row. When a code appears
                // more than once in the reference table, the last matching row's name wins.
                foreach (DataRow drThamChieu in dt.Rows)
                {
                    foreach (DataRow dr in this._dtDetail.Rows)
                    {
                        // Equals compares boxed values, so the code and the compared column must
                        // have the same CLR type. For example, an int 5 never matches a long 5 or
                        // the string "5".
                        if (drThamChieu[cotLayDulieu_Ma].Equals(dr[cotSS]))
                        {
                            dr[CotduocThayDoi] = drThamChieu[cotLayDulieu_Ten];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Close runs only for an opened connection. The adapter and the connection are
                // never disposed.
                if ((conn != null) && conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }


        /// <summary>
        /// Tính tổng của cột mà m muốn.
        /// </summary>
        public decimal TinhTong(DataTable dt, string colName)
        {
            decimal result = 0;
            decimal a = 0;
            foreach (DataRow dr in dt.Rows)
            {
                a = ConvertIFS.ToDecimal(dr[colName].ToString());
                // Like ConvertToDecimal, this overwrites each cell of the column with its
                // converted value, so summing also changes the table. An empty table gives 0.
                dr[colName] = a;

                result += a;
            }
            return result;
        } 
        #endregion

        #region Private Methods

        /// <summary>
        /// Tạo danh sách tham số cho report từ Params và ParamsHT.
        /// </summary>
        private ParameterFields GetParameterFields(IFS2008_CrystalReportViewer crystalReportViewer1)
        {
            ParameterFields pfs = new ParameterFields();
            // Params are added before ParamsHT, and the same order is kept when a name appears in
            // both.
            foreach (var item in this._params.Keys)
            {
                crystalReportViewer1.addParam(item, this._params[item], ref pfs);
            }
            foreach (var items in this._paramsHT.Keys)
            {
                crystalReportViewer1.addParam(items, this._paramsHT[items], ref pfs);
            }
            return pfs;
        }
        #endregion
    }
}
