/*
 * Shows a printable visitor pass preview in a popup. The pass design ID and pass number come from
 * the query string. If no ID is given, the design flagged IsSelected in VisitorPassDesigner is
 * used. VPDesigner builds the preview table and returns the design's size as "height|width". The
 * size goes into hidden fields so the page's client side can read it. When no design is found, a
 * message is shown and the size falls back to 200 by 200.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FOAS.CodeLibrary;

namespace FOAS
{
    public partial class PopupPrint : basePage 
    {
        protected string TableValues = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            string strID = string.Empty;
            string strPassNo = string.Empty;

            int win_height = 0;
            int win_width = 0;

            try
            {

                if (Request["Print"] != null)
                {

                    hdnPrint.Value = Request["Print"].ToString();

                }

                if (Request["ID"] != null)
                {
                    strID = Request["ID"].ToString();
                }

                if (Request["PassNo"] != null)
                {
                    strPassNo = Request["PassNo"].ToString();
                }

                // An explicit ID in the query string takes priority over the selected default
                // design.
                if (string.IsNullOrEmpty(strID))
                {
                    strID = dataService.GetScalar(" Select ID from VisitorPassDesigner where IsSelected = True ");
                }

                if (strID != string.Empty)
                {
                    FOAS.admin.VPDesigner vpd = new FOAS.admin.VPDesigner();

                    Table tbl = vpd.ShowPreview(strPassNo, strID);
                    if (tbl != null)
                        divContent.Controls.Add(tbl);
                    else
                        lblError.Text = "No Data!";


                    string dim = vpd.GetTableDimension(strID);
                    // The dimension string is split as height first, then width. For example,
                    // "300|450" gives height 300 and width 450. A missing or non-numeric part
                    // throws, and the catch below shows the error.
                    string[] datsplit = dim.Split('|');
                    win_height = Convert.ToInt32(datsplit[0]);
                    win_width = Convert.ToInt32(datsplit[1]);

                    hdnWindowHeight.Value = win_height.ToString();
                    hdnWindowWidth.Value = win_width.ToString();
                }
                else
                {
                    lblError.Text = "No default Visitor Pass Selected!";
                    hdnWindowHeight.Value = "200";
                    hdnWindowWidth.Value = "200";
                }

            }
            catch (Exception ex)
            {
                // Any failure, including a bad dimension string, ends up only as this message; the
                // hidden size fields keep whatever they held.
                lblError.Text = ex.Message;
            }
        }
    }



    
}
