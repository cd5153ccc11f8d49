// Stand-in for the maker's IFS2008_Controls library (not available): the base form of the
// data-entry windows, with the session's data access objects.
using IFS2008_DataAccess;

namespace IFS2008_Controls
{
    public class frmCNCT : frmParent
    {
        protected CGetData m_getData;
        protected CUpdateData m_updateData;

        /// <summary>True while the form is the active child of its MDI window.</summary>
        protected bool isActive
        {
            get { return MdiParent != null && MdiParent.ActiveMdiChild == this; }
        }

        public frmCNCT()
        {
            m_getData = new CGetData(m_strCon);
            m_updateData = new CUpdateData(m_strCon);
        }
    }
}
