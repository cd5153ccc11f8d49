/*
 * Base form for the VTHH editing forms, built on frmCNCT. It keeps a list of detail-line keys
 * waiting to be deleted, opens other forms by name as MDI children through reflection, and wraps
 * the user32 key-press call. Keys collected in _deletedPR_KEYs are deleted only when
 * DeleteRemovedLines runs, which also empties the list. OpenFormByName builds the full type name
 * from the prefix stored in frmParent.m_htAllForms for that form name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Npgsql;
using IFS2008_Controls;
using IFS2008_Util;
using System.Runtime.InteropServices;


namespace VTHH
{
    public class frmCNCT_VTHH_Parent : frmCNCT
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Keys of stored detail lines removed while a voucher is edited; they are deleted only
        /// once the voucher is saved, so Cancel keeps them.
        /// </summary>
        protected List<object> _deletedPR_KEYs = new List<object>();

        /// <summary>
        /// Deletes the stored lines removed while editing, with their SLGOC rows, after the
        /// voucher has been saved.
        /// </summary>
        protected void DeleteRemovedLines()
        {
            foreach (object key in _deletedPR_KEYs)
            {
                // Each key goes through CUtil.removeSepaNumber and is converted to Int32 before it
                // is used in both filters. The HDON_NX row and the SLGOC rows that point to it
                // through HDNX_ID are therefore removed together.
                m_updateData.Delete("HDON_NX", " \"PR_KEY\"=" + IFS.ConvertIFS.ToInt32(CUtil.removeSepaNumber(key.ToString())) + " ");
                m_updateData.Delete("SLGOC", " \"HDNX_ID\"=" + IFS.ConvertIFS.ToInt32(CUtil.removeSepaNumber(key.ToString())) + " ");
            }
            // Clearing the list stops a later save from sending the same deletes again.
            _deletedPR_KEYs.Clear();
        }

        public frmCNCT_VTHH_Parent()
        {
            InitializeComponent();
        }

        public static void OpenFormByName(string strFormName, Form fmain)
        {
            try
            {
                // The type is resolved as "<m_htAllForms value>.<form name>" and built with its
                // parameterless constructor. A missing entry, an unknown type or a constructor
                // that throws all land in the catch, which shows the error alert.
                Form frm = (Form)Type.GetType(frmParent.m_htAllForms[strFormName].ToString() + "." + strFormName).GetConstructor(new Type[] { }).Invoke(null);
                // Only a false result from checkForm attaches the new form to fmain and shows it;
                // on true nothing is shown here.
                if (!CSupportMethod.checkForm(frm, fmain))
                {
                    frm.MdiParent = fmain;
                    frm.Show();
                }
            }
            catch (Exception)
            {
                alert.showDialog("Có lỗi xảy ra, không thể mở form này", alertStyle.Error);
            }
        }

        public static void OpenFormByName(string strFormName, string strParam, Form fmain)
        {
            try
            {
                Form frm = (Form)Type.GetType(frmParent.m_htAllForms[strFormName].ToString() + "." + strFormName).GetConstructor(new Type[] { }).Invoke(null);
                if (!CSupportMethod.checkForm(frm, fmain, strParam))
                {
                    frm.MdiParent = fmain;
                    // strParam is passed to checkForm and also stored in Tag, so the opened form
                    // can read it after Show.
                    frm.Tag = strParam;
                    frm.Show();
                }
            }
            catch (Exception)
            {
                alert.showDialog("Có lỗi xảy ra, không thể mở form này", alertStyle.Error);
            }
        }

        /// <summary>keybd_event flag: the key is released.</summary>
        public const uint KEYEVENTF_KEYUP = 0x2;

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void user32_keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>Sends a key press through user32; where there is no user32 (Mono on Linux) nothing is sent.</summary>
        public static void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo)
        {
            try { user32_keybd_event(bVk, bScan, dwFlags, dwExtraInfo); }
            catch (TypeLoadException) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only the base size and name; derived forms such as frmCNCT_VTHH_SCTC add their own
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmCNCT_VTHH_Parent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(787, 439);
            this.Name = "frmCNCT_VTHH_Parent";
            this.Text = "frmCNCT_VTHH_Parent";
            this.ResumeLayout(false);
        }
    }
}
