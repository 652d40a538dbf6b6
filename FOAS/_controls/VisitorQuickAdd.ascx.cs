/*
 * Quick-add visitor control whose working behaviour covers only the photo area. On first load it
 * shows or hides the image cells according to the reg_visitors/enable_image_capture setting and
 * sets the no-image picture, and the clear button restores that picture; the remaining handlers
 * are empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FOAS.CodeLibrary;
using System.Data.SqlClient;

namespace FOAS._controls
{
    public partial class VisitorQuickAdd : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // Key Return the Value Either 0 OR 1 Only
                string varEnable_image_capture = FOASCommon.GetApplicationVarValue("reg_visitors/enable_image_capture");
                // Any value other than "0", including empty text, turns image capture on.
                bool blnImageCapture = varEnable_image_capture != "0";
                // Set the Visibity of the Image Tables
                this.tdImageHolder.Visible = blnImageCapture;
                this.tdImageCaption.Visible = blnImageCapture;

                // set the No Image URL
                this.imgVisitor.ImageUrl = FOASCommon.GetNoImageURL();
            }
        }
        protected void Page_Command(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {

        }

        protected void btnGetImage_Click(object sender, EventArgs e)
        {
        }

        protected void btnClearImage_Click(object sender, EventArgs e)
        {
            // Sets the same placeholder image that the first load uses.
            this.imgVisitor.ImageUrl = FOASCommon.GetNoImageURL();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
        }
    }
}
