// Stand-in for the maker's IFS2008_Controls library (not available): the standard toolbar of the
// data-entry forms. Its buttons carry their field names as Name; the tbbtn*_Click events are the
// buttons' Click events.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public class IFS2008_ToolStrip_Standard : ToolStrip
    {
        public ToolStripButton tbbtnAdd = Button("tbbtnAdd", "Thêm mới"), tbbtnEdit = Button("tbbtnEdit", "Sửa"),
            tbbtnCopy = Button("tbbtnCopy", "Sao chép"), tbbtnCancel = Button("tbbtnCancel", "Khôi phục"),
            tbbtnSave = Button("tbbtnSave", "Lưu"), tbbtnDel = Button("tbbtnDel", "Xóa"),
            tbbtnRefresh = Button("tbbtnRefresh", "Làm mới"), tbbtnPrint = Button("tbbtnPrint", "In"),
            tbbtnSearch = Button("tbbtnSearch", "Tìm kiếm"), tbbtnExit = Button("tbbtnExit", "Thoát");
        public ToolStripSeparator sepaAdd = new ToolStripSeparator(), sepaEdit = new ToolStripSeparator(),
            sepaCopy = new ToolStripSeparator(), sepaCancel = new ToolStripSeparator(), sepaSave = new ToolStripSeparator(),
            sepaDel = new ToolStripSeparator(), sepaRefresh = new ToolStripSeparator();
        /// <summary>A drop-down a form fills and inserts into Items itself.</summary>
        public ToolStripDropDownButton tbDDbtn1 = new ToolStripDropDownButton { Name = "tbDDbtn1", Visible = false };
        public Hashtable htQuyen { get; set; }

        public IFS2008_ToolStrip_Standard()
        {
            Items.AddRange(new ToolStripItem[] { tbbtnAdd, sepaAdd, tbbtnEdit, sepaEdit, tbbtnCopy, sepaCopy, tbbtnCancel,
                sepaCancel, tbbtnSave, sepaSave, tbbtnDel, sepaDel, tbbtnRefresh, sepaRefresh, tbbtnPrint, tbbtnSearch, tbbtnExit });
        }

        static ToolStripButton Button(string name, string text)
        {
            return new ToolStripButton(text) { Name = name, TextImageRelation = TextImageRelation.ImageAboveText };
        }

        static void SetWidth(ToolStripItem item, int width)
        {
            item.AutoSize = false;
            item.Width = width;
        }

        public event EventHandler tbbtnAdd_Click { add { tbbtnAdd.Click += value; } remove { tbbtnAdd.Click -= value; } }
        public event EventHandler tbbtnEdit_Click { add { tbbtnEdit.Click += value; } remove { tbbtnEdit.Click -= value; } }
        public event EventHandler tbbtnCopy_Click { add { tbbtnCopy.Click += value; } remove { tbbtnCopy.Click -= value; } }
        public event EventHandler tbbtnCancel_Click { add { tbbtnCancel.Click += value; } remove { tbbtnCancel.Click -= value; } }
        public event EventHandler tbbtnSave_Click { add { tbbtnSave.Click += value; } remove { tbbtnSave.Click -= value; } }
        public event EventHandler tbbtnDel_Click { add { tbbtnDel.Click += value; } remove { tbbtnDel.Click -= value; } }
        public event EventHandler tbbtnRefresh_Click { add { tbbtnRefresh.Click += value; } remove { tbbtnRefresh.Click -= value; } }
        public event EventHandler tbbtnPrint_Click { add { tbbtnPrint.Click += value; } remove { tbbtnPrint.Click -= value; } }
        public event EventHandler tbbtnSearch_Click { add { tbbtnSearch.Click += value; } remove { tbbtnSearch.Click -= value; } }
        public event EventHandler tbbtnExit_Click { add { tbbtnExit.Click += value; } remove { tbbtnExit.Click -= value; } }

        public string tsbAddText { get => tbbtnAdd.Text; set => tbbtnAdd.Text = value; }
        public string tsbEditText { get => tbbtnEdit.Text; set => tbbtnEdit.Text = value; }
        public string tsbCopyText { get => tbbtnCopy.Text; set => tbbtnCopy.Text = value; }
        public string tsbCancelText { get => tbbtnCancel.Text; set => tbbtnCancel.Text = value; }
        public string tsbSaveText { get => tbbtnSave.Text; set => tbbtnSave.Text = value; }
        public string tsbDelText { get => tbbtnDel.Text; set => tbbtnDel.Text = value; }
        public string tsbRefreshText { get => tbbtnRefresh.Text; set => tbbtnRefresh.Text = value; }
        public string tsbPrintText { get => tbbtnPrint.Text; set => tbbtnPrint.Text = value; }
        public string tsbSearchText { get => tbbtnSearch.Text; set => tbbtnSearch.Text = value; }
        public string tsbExitText { get => tbbtnExit.Text; set => tbbtnExit.Text = value; }

        public Image tsbAddImage { get => tbbtnAdd.Image; set => tbbtnAdd.Image = value; }
        public Image tsbEditImage { get => tbbtnEdit.Image; set => tbbtnEdit.Image = value; }
        public Image tsbCopyImage { get => tbbtnCopy.Image; set => tbbtnCopy.Image = value; }
        public Image tsbCancelImage { get => tbbtnCancel.Image; set => tbbtnCancel.Image = value; }
        public Image tsbSaveImage { get => tbbtnSave.Image; set => tbbtnSave.Image = value; }
        public Image tsbDelImage { get => tbbtnDel.Image; set => tbbtnDel.Image = value; }
        public Image tsbRefreshImage { get => tbbtnRefresh.Image; set => tbbtnRefresh.Image = value; }
        public Image tsbPrintImage { get => tbbtnPrint.Image; set => tbbtnPrint.Image = value; }
        public Image tsbSearchImage { get => tbbtnSearch.Image; set => tbbtnSearch.Image = value; }
        public Image tsbExitImage { get => tbbtnExit.Image; set => tbbtnExit.Image = value; }

        public bool tsbAddEnable { get => tbbtnAdd.Enabled; set => tbbtnAdd.Enabled = value; }
        public bool tsbEditEnable { get => tbbtnEdit.Enabled; set => tbbtnEdit.Enabled = value; }
        public bool tsbCopyEnable { get => tbbtnCopy.Enabled; set => tbbtnCopy.Enabled = value; }
        public bool tsbCancelEnable { get => tbbtnCancel.Enabled; set => tbbtnCancel.Enabled = value; }
        public bool tsbSaveEnable { get => tbbtnSave.Enabled; set => tbbtnSave.Enabled = value; }
        public bool tsbDelEnable { get => tbbtnDel.Enabled; set => tbbtnDel.Enabled = value; }
        public bool tsbRefreshEnable { get => tbbtnRefresh.Enabled; set => tbbtnRefresh.Enabled = value; }
        public bool tsbPrintEnable { get => tbbtnPrint.Enabled; set => tbbtnPrint.Enabled = value; }
        public bool tsbSearchEnable { get => tbbtnSearch.Enabled; set => tbbtnSearch.Enabled = value; }
        public bool tsbExitEnable { get => tbbtnExit.Enabled; set => tbbtnExit.Enabled = value; }

        public int tsbAddWidth { get => tbbtnAdd.Width; set => SetWidth(tbbtnAdd, value); }
        public int tsbEditWidth { get => tbbtnEdit.Width; set => SetWidth(tbbtnEdit, value); }
        public int tsbCopyWidth { get => tbbtnCopy.Width; set => SetWidth(tbbtnCopy, value); }
        public int tsbCancelWidth { get => tbbtnCancel.Width; set => SetWidth(tbbtnCancel, value); }
        public int tsbSaveWidth { get => tbbtnSave.Width; set => SetWidth(tbbtnSave, value); }
        public int tsbDelWidth { get => tbbtnDel.Width; set => SetWidth(tbbtnDel, value); }
        public int tsbRefreshWidth { get => tbbtnRefresh.Width; set => SetWidth(tbbtnRefresh, value); }
        public int tsbPrintWidth { get => tbbtnPrint.Width; set => SetWidth(tbbtnPrint, value); }
        public int tsbSearchWidth { get => tbbtnSearch.Width; set => SetWidth(tbbtnSearch, value); }
        public int tsbExitWidth { get => tbbtnExit.Width; set => SetWidth(tbbtnExit, value); }

        public bool tsbAddVisible { get => tbbtnAdd.Visible; set => tbbtnAdd.Visible = value; }
        public bool tsbEditVisible { get => tbbtnEdit.Visible; set => tbbtnEdit.Visible = value; }
        public bool tsbCopyVisible { get => tbbtnCopy.Visible; set => tbbtnCopy.Visible = value; }
        public bool tsbCancelVisible { get => tbbtnCancel.Visible; set => tbbtnCancel.Visible = value; }
        public bool tsbSaveVisible { get => tbbtnSave.Visible; set => tbbtnSave.Visible = value; }
        public bool tsbDelVisible { get => tbbtnDel.Visible; set => tbbtnDel.Visible = value; }

        public bool sepaAddVisible { get => sepaAdd.Visible; set => sepaAdd.Visible = value; }
        public bool sepaEditVisible { get => sepaEdit.Visible; set => sepaEdit.Visible = value; }
        public bool sepaCopylVisible { get => sepaCopy.Visible; set => sepaCopy.Visible = value; }
        public bool sepaCancelVisible { get => sepaCancel.Visible; set => sepaCancel.Visible = value; }
        public bool sepaSaveVisible { get => sepaSave.Visible; set => sepaSave.Visible = value; }
        public bool sepaDelVisible { get => sepaDel.Visible; set => sepaDel.Visible = value; }
    }
}
