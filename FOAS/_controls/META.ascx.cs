using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace FOAS._controls
{
    /// <summary>
    /// This user control is the FOAS Meta Headers Control
    /// </summary>
    public class MetaHeader : System.Web.UI.UserControl
    {
        /// <summary>
        /// This event handler is called whenever the control is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
