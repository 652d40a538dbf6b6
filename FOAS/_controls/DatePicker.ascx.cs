/*
 * Shows a date text box and a calendar button, with the display pattern taken from the user's date
 * format stored in Session["DTFormat"]. On each load, Page_Load adds key-press filtering and a tab
 * index to the text box and sets the button caption from an application variable. It then turns
 * the .NET format pattern into a %-style pattern in IFormat, plus a "12" or "24" hour flag in
 * TFormat. DisplayTime picks between the date-and-time mapping and the date-only mapping.
 * DisplayTime and TabIndex are read inside Page_Load, so they must be set before it runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FOAS.CodeLibrary;

namespace FOAS._controls
{
    public class DatePicker : System.Web.UI.UserControl
    {
        protected HtmlInputText txtDate;
        protected HtmlInputButton btnShowCal;
        private bool _DisplayTime;
        private String _DateValue = String.Empty;
        private Int32 _TabIndex = 1;
        private String _ToolTip = String.Empty;
        protected string IFormat;
        protected string ShowTime = "true";
        protected string TFormat;

        /// <summary>
        /// Reads and writes the text box value directly, trimming on set; assigning null throws
        /// because Trim is called on it.
        /// </summary>
        public string DateValue
        {
            set
            {
                txtDate.Value = value.Trim();
            }
            get
            {
                return txtDate.Value;
            }
        }

        public Boolean DisplayTime
        {
            get
            {
                return _DisplayTime;
            }
            set
            {
                _DisplayTime = value;
            }
        }

        public string ToolTip
        {
            get
            {
                return _ToolTip;
            }
            set
            {
                txtDate.Attributes.Add("tooltiptext", value);
            }
        }

        public int TabIndex
        {
            get
            {
                return _TabIndex;
            }
            set
            {
                _TabIndex = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            //Get User Date Format
            string userDateformat = Session["DTFormat"].ToString();
            // Add attributes to the input text box
            txtDate.Attributes.Add("onkeypress", "javascript:return isDate(event)");
            // The emitted tab index comes from _TabIndex, which is 1 unless TabIndex was set
            // before load.
            txtDate.Attributes.Add("tabindex", _TabIndex.ToString());

            btnShowCal.Value = FOASCommon.GetApplicationVarValue("system/date_picker_button_text");

            // Only the four exact patterns below are mapped; any other session format leaves
            // IFormat and TFormat null while ShowTime is still "true".
            if (_DisplayTime)
            {
                switch (userDateformat)
                {
                    // Example: "dd/MM/yyyy hh:mm tt" (hh with tt is a 12-hour clock with AM/PM)
                    // becomes "%d/%m/%Y %I:%M %P" with TFormat "12", whereas HH patterns map to %H
                    // and "24".
                    case "dd/MM/yyyy hh:mm tt":
                        IFormat = "%d/%m/%Y %I:%M %P";
                        TFormat = "12";
                        break;
                    case "dd/MM/yyyy HH:mm":
                        IFormat = "%d/%m/%Y %H:%M";
                        TFormat = "24";
                        break;
                    case "MM/dd/yyyy hh:mm tt":
                        IFormat = "%m/%d/%Y %I:%M %P";
                        TFormat = "12";
                        break;
                    case "MM/dd/yyyy HH:mm":
                        IFormat = "%m/%d/%Y %H:%M";
                        TFormat = "24";
                        break;
                }
                ShowTime = "true";
            }
            else
            {

                // The date-only mapping matches by substring, so both time variants of a format
                // give the same date pattern; day-first is tested before month-first, and a format
                // matching neither leaves IFormat null.
                if (userDateformat.Contains("dd/MM/yyyy"))
                {
                    IFormat = "%d/%m/%Y";
                }
                else if (userDateformat.Contains("MM/dd/yyyy"))
                {
                    IFormat = "%m/%d/%Y";

                }
                ShowTime = "false";
            }


            // When time is hidden, the title shows the first ten characters, e.g. "MM/dd/yyyy
            // HH:mm" becomes "MM/dd/yyyy"; a format shorter than ten characters makes Substring
            // throw.
            if (ShowTime.ToLower() == "false")
                txtDate.Attributes.Add("title", userDateformat.Substring(0, 10));
            else
                txtDate.Attributes.Add("title", userDateformat);
        }


    }
}
