#region  namespaces...
using System;
using System.Web;
using System.Web.UI.WebControls;
using FOAS.CodeLibrary;
#endregion

namespace FOAS.admin
{

    public class Logos : CodeLibrary.basePage
    {
        /// <summary>
        /// Module key used for the tooltips and for every GetUserAccess check on this page.
        /// </summary>
        const string MODULE_NAME = "Logo";
        protected string AccessMessage = string.Empty;
        protected _controls.MetaHeader FOASMetaHeader;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected _controls.Header FOASHeader;
        protected _controls.AccessError FOASAccessError;
        protected _controls.AdminMenu FOASAdminMenu;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divMain;
        protected System.Web.UI.HtmlControls.HtmlTable Table1;
        protected System.Web.UI.WebControls.Image imgCompanyLogo;
        protected System.Web.UI.WebControls.FileUpload fluCompanyLogo;
        protected Button btnClearCompLogo;

        protected System.Web.UI.HtmlControls.HtmlTableRow trVBLogo1;
        protected System.Web.UI.HtmlControls.HtmlTableRow trVBLogo2;
        protected System.Web.UI.HtmlControls.HtmlTableRow trVBLogo3;
        protected System.Web.UI.WebControls.Image imgBadgeLogo;
        protected System.Web.UI.HtmlControls.HtmlTableRow trVBLogo4;
        protected System.Web.UI.WebControls.FileUpload fluBadgeLogo;
        protected Button btnClearBadgeLogo;

        protected System.Web.UI.WebControls.Button btnUpload;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.WebControls.Label lblError;
        protected _controls.Footer FOASFooter;

        #region  Eventhandlers
        protected void Page_Load(System.Object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
           
            CodeLibrary.FOASCommon.ToolTip(MODULE_NAME, Table1);
            // Denial of E or V hides the whole main block and returns before any image is loaded.
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "E");
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            //............Additional Settings
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "V");
            if (AccessMessage != "")
            {
                divMain.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
                return;
            }
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U");
            if (AccessMessage != "")
            {
                btnUpload.Visible = false;
                btnCancel.Visible = false;
                btnClearCompLogo.Visible = false;
                btnClearBadgeLogo.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
            }
            AccessMessage = CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I");
            if (AccessMessage != "")
            {
                btnUpload.Visible = false;
                btnCancel.Visible = false;
                btnClearCompLogo.Visible = false;
                btnClearBadgeLogo.Visible = false;
                FOASAccessError.ErrorMessage = AccessMessage;
            }

            if (!IsPostBack)
            {
                SetFocus(fluCompanyLogo);
            }
            // This runs on every request, postbacks included, because Page_Load comes before the
            // button events. The handlers call it again after they change a setting.
            ShowExistingImages();
        }

        protected void btnUpload_Click(object sender, System.EventArgs e)
        {
            HttpPostedFile myFile = fluCompanyLogo.PostedFile;
            HttpPostedFile badgeFile = fluBadgeLogo.PostedFile;

            string sPath = string.Empty;
            string myFileName = string.Empty;
            string tmpFileName = string.Empty;
            int iFileSizeMax = 0;

            // Either file may be sent alone. The company logo is handled first, and its errors do
            // not stop the badge logo, whose errors return at once.
            if (myFile.ContentLength > 0 || badgeFile.ContentLength > 0)
            {
                // The maximum size is in kilobytes and is parsed once for both files; a
                // non-numeric setting makes Int32.Parse throw here.
                iFileSizeMax = Int32.Parse(FOASCommon.GetApplicationVarValue("system/upload_file_max_size"));
                sPath = Server.MapPath("..") + "\\include\\images\\";
                //------------------------------------------Company Logo
                if (myFile.ContentLength > 0)
                {
                    // Two checks must both pass: the browser-sent content type must start with
                    // image, and the file name check must accept the name.
                    if (myFile.ContentType.ToLower().Substring(0, 5) == "image" && FOASCommon.IsImageFileName(myFile.FileName))
                    {
                        // Integer division rounds the size down to whole kilobytes. With a limit
                        // of 100, a 103423-byte file gives 100 and is accepted, while a
                        // 103424-byte file gives 101 and is rejected.
                        if ((myFile.ContentLength / 1024) <= iFileSizeMax)
                        {
                            // Drops any client path up to the last backslash, then keeps only the
                            // text after the last dot: C:\pics\logo.png gives logo.png and then
                            // png. A name without a dot is kept whole, because LastIndexOf returns
                            // -1.
                            myFileName = myFile.FileName.Substring(myFile.FileName.LastIndexOf("\\") + 1);
                            myFileName = myFileName.Substring(myFileName.LastIndexOf(".") + 1);
                            tmpFileName = FOASCommon.GetRandomFileName(myFileName);
                            try
                            {
                                // The setting is updated only after SaveAs succeeds, so a failed
                                // write leaves the stored name unchanged.
                                myFile.SaveAs(sPath + tmpFileName);
                                CodeLibrary.FOASCommon.UpdateSystemSetting("CompanyLogo", tmpFileName);
                                ShowExistingImages();
                            }
                            catch (Exception ex)
                            {
                                lblError.Text = "Company Logo: Error uploading file to Server!<BR>" + ex.Message;
                            }
                        }
                        else
                        {
                            lblError.Text = "Company Logo: You are trying to upload a large file!<BR>The server has a file size restriction!<BR>This file cannot be uploaded!";
                        }
                    }
                    else
                    {
                        lblError.Text = "Company Logo: Please select a valid image file to upload (jpeg/gif,etc.)";
                    }
                }
                //------------------------------------------Badge Logo
                if (fluBadgeLogo.PostedFile.ContentLength > 0)
                {
                    if (badgeFile.ContentType.ToLower().Substring(0, 5) == "image" && FOASCommon.IsImageFileName(badgeFile.FileName))
                    {
                        if ((badgeFile.ContentLength / 1024) <= iFileSizeMax)
                        {
                            myFileName = badgeFile.FileName.Substring(badgeFile.FileName.LastIndexOf("\\") + 1);
                            myFileName = myFileName.Substring(myFileName.LastIndexOf(".") + 1);
                            tmpFileName = FOASCommon.GetRandomFileName(myFileName);
                            try
                            {
                                badgeFile.SaveAs(sPath + tmpFileName);
                                CodeLibrary.FOASCommon.UpdateSystemSetting("BadgeLogo", tmpFileName);
                                ShowExistingImages();
                            }
                            catch (Exception ex)
                            {
                                lblError.Text = "Badge Logo: Error uploading file to Server!<BR>" + ex.Message;
                            }
                        }
                        else
                        {
                            lblError.Text = "Badge Logo: You are trying to upload a large file!<BR>The server has a file size restriction!<BR>This file cannot be uploaded!";
                            return;
                        }
                    }
                    else
                    {
                        lblError.Text = "Badge Logo: Please select a valid image file to upload (jpeg/gif,etc.)";
                        return;
                    }
                }
            }
            else
            {
                lblError.Text = "Select atleast one file to upload!";
            }
        }

        #endregion
        /// <summary>
        /// Sets the preview controls from the names stored under system/companylogo and
        /// system/badgelogo and shrinks each image to fit its box. Any exception is swallowed and
        /// leaves the controls as they were.
        /// </summary>
        private void ShowExistingImages()
        {
            int iHeight = 0;
            int iWidth = 0;
            int iBadgeHeight = 0;
            int iBadgeWidth = 0;
            string imgStyle = string.Empty;

            try
            {
                string appPath = Server.MapPath("~") + "/include/images/" + CodeLibrary.FOASCommon.GetApplicationVarValue("system/companylogo");
                // A missing file skips the image and keeps its current URL. This includes an empty
                // stored name, which makes the path a folder, and File.Exists returns false for a
                // folder.
                if (System.IO.File.Exists(appPath))
                {
                    System.Drawing.Bitmap objImage;
                    objImage = new System.Drawing.Bitmap(appPath);
                    // Height and width are capped separately at 60 and 200. A 400 by 100 image is
                    // shown at 200 by 60, and a 150 by 40 image keeps its size.
                    if (objImage.Height > 60)
                    {
                        iHeight = 60;
                    }
                    else
                    {
                        iHeight = objImage.Height;
                    }
                    if (objImage.Width > 200)
                    {
                        iWidth = 200;
                    }
                    else
                    {
                        iWidth = objImage.Width;
                    }
                    imgCompanyLogo.ImageUrl = "..\\include\\images\\" + CodeLibrary.FOASCommon.GetApplicationVarValue("system/companylogo");
                    imgCompanyLogo.Height = iHeight;
                    imgCompanyLogo.Width = iWidth;
                    objImage = null;
                }

                appPath = Server.MapPath("~") + "/include/images/" + CodeLibrary.FOASCommon.GetApplicationVarValue("system/badgelogo");
                if (System.IO.File.Exists(appPath))
                {
                    System.Drawing.Bitmap objImage1;
                    objImage1 = new System.Drawing.Bitmap(appPath);
                    if (objImage1.Height > 60)
                    {
                        iBadgeHeight = 60;
                    }
                    else
                    {
                        iBadgeHeight = objImage1.Height;
                    }
                    // The badge box is 60 by 60, and again each side is capped on its own.
                    if (objImage1.Width > 60)
                    {
                        iBadgeWidth = 60;
                    }
                    else
                    {
                        iBadgeWidth = objImage1.Width;
                    }
                    imgBadgeLogo.ImageUrl = "..\\include\\images\\" + CodeLibrary.FOASCommon.GetApplicationVarValue("system/badgelogo");
                    imgBadgeLogo.Height = iBadgeHeight;
                    imgBadgeLogo.Width = iBadgeWidth;
                    objImage1 = null;
                }
            }
            catch
            { }
        }
        private static bool HasChangeRights()
        {
            return CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "U") == "" && CodeLibrary.FOASCommon.GetUserAccess(MODULE_NAME, "I") == "";
        }

        protected void btnClearCompLogo_Click(object sender, System.EventArgs e)
        {
            if (!HasChangeRights())
                return;
            // The URL is blanked here because ShowExistingImages leaves it untouched when no file
            // exists for the stored name.
            imgCompanyLogo.ImageUrl = string.Empty;
            CodeLibrary.FOASCommon.UpdateSystemSetting("CompanyLogo", string.Empty);
            ShowExistingImages();
        }

        protected void btnClearBadgeLogo_Click(object sender, System.EventArgs e)
        {
            if (!HasChangeRights())
                return;
            imgBadgeLogo.ImageUrl = string.Empty;
            CodeLibrary.FOASCommon.UpdateSystemSetting("BadgeLogo", string.Empty);
            ShowExistingImages();
        }

    }

}
