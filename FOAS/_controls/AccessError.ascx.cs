/*
 * Shows an access error message inside a table, or hides the table when no message is set. The
 * message can be set at any time through ErrorMessage, and Page_Load then decides visibility and
 * extra filler height from the stored text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace FOAS._controls
{
    public partial class AccessError : System.Web.UI.UserControl
    {
        protected string _sErrorMessage = string.Empty;
        protected bool _bAutoAdjustHeight = true;

        public string ErrorMessage
    {
            get { return _sErrorMessage; }
            // The label is updated right away, so a message set after Page_Load still shows.
            set { _sErrorMessage = value; lblMsg.Text = _sErrorMessage; }
        }

        /// <summary>
        /// Used to automatically increase the height of the table so that the error message is in the centre
        /// </summary>
        public bool bAutoAdjustHeight
        {
            get { return _bAutoAdjustHeight; }
            set { _bAutoAdjustHeight = value; }
        }

    protected void Page_Load(object sender, EventArgs e)
    {
            // A message of only spaces counts as empty and hides the whole error table.
            if (_sErrorMessage.Trim().Length == 0)
            {
                tblError.Visible = false;
            }
            else
            {
                lblMsg.Text = _sErrorMessage;

                // Only the module-access message adds the 400px filler, and only while auto height
                // is on.
                if (_bAutoAdjustHeight && _sErrorMessage.Contains("You do not have access to this Module"))
                {
                    tblErrorFiller.Height = "400px";
                }                
            }
        }
    }
}
