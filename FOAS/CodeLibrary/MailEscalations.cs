/*
 * Sends escalation emails for overdue gate-pass materials and for calls not yet mailed, plus
 * asset-movement notices for one gate pass, and records each sent mail in MailEscalationHistory.
 * MailEscalate is the entry point: it reads on/off switches, runs the daily, weekly and monthly
 * material steps for outgoing and then incoming items, and finally the call mails. Each material
 * step reads a SubTypes row whose Name holds the last period it ran for. It then queries overdue
 * rows sorted by recipient and passes them to GenerateMtrlMail, which sends one mail per run of
 * rows with the same SentTo address. On success the step writes the current period back. All
 * methods share the instance fields below (query text, recipient, HTML parts, gate-pass list), so
 * calls on one instance must not overlap, and each mail path clears MsgContent and the lists after
 * sending.
 */
using System;
using System.Data;
using System.Configuration;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web.Configuration;
using System.Configuration;



namespace FOAS.CodeLibrary
{
    /// <summary>
    /// Every method works through the instance fields, so one object carries state from query to
    /// mail body to history insert, and some of that state carries over from one call to the next.
    /// </summary>
    public class MailEscalations
    {
        /// <summary>
        /// Reused for every status check, data query, history insert and flag update, and
        /// overwritten before each use.
        /// </summary>
        private string sSQL = string.Empty;
        /// <summary>
        /// Recipient of the mail being built. In the grouping loops it holds the address of the
        /// group whose rows are being collected.
        /// </summary>
        private string SendTo = string.Empty; // To mail address
        private string MsgTitle = string.Empty; // Mail title
        /// <summary>
        /// HTML from the doctype up to the opening of the body. In GenerateMtrlMail it also holds
        /// the title, the table opening and the column header row.
        /// </summary>
        private string MsgHeader = string.Empty; //Header part and colums values
        /// <summary>
        /// HTML rows or paragraphs collected for the current recipient. It is appended to and must
        /// be empty when a new recipient starts.
        /// </summary>
        private string MsgContent = string.Empty; //Each row content
        private string CallIDs = string.Empty;
        /// <summary>
        /// Gate-pass numbers of the current group, each followed by a comma (for example "G1,G2,").
        /// The subject uses it without the last comma; the history row stores it as is.
        /// </summary>
        private string GpNos = string.Empty;
        /// <summary>
        /// Read from the settings before each batch and passed whole to MailAddressCollection.Add,
        /// which accepts several comma-separated addresses.
        /// </summary>
        private string CCList = string.Empty;
        private string BCCList = string.Empty;

        /// <summary>
        /// From, To and mail are rebuilt for every message sent.
        /// </summary>
        MailAddress From;
        MailAddress To;
        MailMessage mail;

        // Table header FONT STYLEs
        private string headerStyle = "FONT-SIZE: 11px; COLOR: #000000; font-weight:Bold; FONT-FAMILY: Tahoma, Arial, Verdana; TEXT-DECORATION: none";
        /// <summary>
        /// Used for bold labels and column headers; it is the same text as headerStyle.
        /// </summary>
        private string tableHeaderStyle = "FONT-SIZE: 11px; COLOR: #000000; font-weight:Bold; FONT-FAMILY: Tahoma, Arial, Verdana; TEXT-DECORATION: none";
        /// <summary>
        /// Same font as the header styles without bold, used for data values.
        /// </summary>
        private string bodyStyle = "FONT-SIZE: 11px; COLOR: #000000; FONT-FAMILY: Tahoma, Arial, Verdana; TEXT-DECORATION: none";

        // Mail footer
        private string sMessageFooter = string.Empty;
        /// <summary>
        /// Called at the start of MailEscalate and GenerateCallMail to fill sMessageFooter. The
        /// other mail paths use whatever value it already holds, which is an empty string on a new
        /// instance.
        /// </summary>
        private string GetMessageFooter()
        {
            return "<br/>";
        }

        // Doubles single quotes for use inside a SQL string literal
        private static string SqlText(string value)
        {
            // Null becomes an empty string, and O'Brien becomes O''Brien, so the value stays
            // inside its quoted SQL literal. Every text value written into history inserts goes
            // through this or the same Replace.
            return value == null ? string.Empty : value.Replace("'", "''");
        }



        /// <summary>
        /// Sets the footer first so both material and call mails end with it.
        /// </summary>
        public void MailEscalate()
        {
            //To Get Mail footer
            sMessageFooter = GetMessageFooter();
            // An exception from any step ends the run, and the steps after it are skipped for this
            // run.
            try
            {
                //Check whether to generate mails for material escalation
                if (FOASCommon.GetApplicationVarValue("reg_materials/enable_mail_escalations") != "False")
                {
                    // Each switch is compared with the exact text "False". Any other value, such
                    // as "false" or an empty string, leaves the step enabled.
                    if (FOASCommon.GetApplicationVarValue("reg_materials/enable_daily_escalations_out") != "False")
                    {
                        // Each step checks its own SubTypes period record, so calling MailEscalate
                        // again in the same day, week or month skips steps already recorded as
                        // sent.
                        MtrlDailyMails_Out();
                    }
                    if (FOASCommon.GetApplicationVarValue("reg_materials/enable_weekly_escalations_out") != "False")
                    {
                        MtrlWeeklyMails_Out();
                    }
                    if (FOASCommon.GetApplicationVarValue("reg_materials/enable_monthly_escalations_out") != "False")
                    {
                        MtrlMonthlyMails_Out();
                    }

                    // Incoming steps run after all outgoing steps and use their own period codes,
                    // so an outgoing run never marks an incoming period as done.
                    if (FOASCommon.GetApplicationVarValue("reg_materials/enable_daily_escalations_in") != "False")
                    {
                        MtrlDailyMails_In();
                    }
                    if (FOASCommon.GetApplicationVarValue("reg_materials/enable_weekly_escalations_in") != "False")
                    {
                        MtrlWeeklyMails_In();
                    }
                    if (FOASCommon.GetApplicationVarValue("reg_materials/enable_monthly_escalations_in") != "False")
                    {
                        MtrlMonthlyMails_In();
                    }
                }

                //Generate Call escalation mails
                GenerateCallMail();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends two lists of overdue incoming items: one grouped by authorizer, then one grouped
        /// by the person who took them. Today is marked as done if either list was sent.
        /// </summary>
        public void MtrlDailyMails_In()
        {
            bool mailSent = false;
            //To ensure that daily entry is not repeated, write the status in SubTypes table
            //In SubTypes table 'Name' is used to store the last entered date
            sSQL = " Select iif((Code='" + FOASCommon.ST_CODE_MEM_IN_DAILY + "' and [Name]=Day(Now()) & '/' & Month(Now()) & '/' & Year(Now())), 'Y','N') as [Status] ";
            // Status is 'Y' only when the stored Name equals today written as day/month/year
            // without leading zeros. For day 5 of month 3 that is "5/3/" followed by the year,
            // which is the same form the update at the end writes.
            sSQL = sSQL + " From SubTypes Where Code='" + FOASCommon.ST_CODE_MEM_IN_DAILY + "'";

            // Any result other than "N" skips the whole method, including the date update.
            if (dataService.GetScalar(sSQL) == "N")
            {
                // MsgTitle is the field. GenerateMtrlMail takes it as a parameter of the same
                // name, which is what it reads.
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Authorizer</span><span style='" + tableHeaderStyle + "'></span></p>";
                //Prepare normal mail to Items taken by and return date is lessthan todays date
                sSQL = " Select vmq.gpno as [GP No]";
                // The selected columns become the mail table's columns in this order. GP No must
                // stay first because GenerateMtrlMail reads column 0 as the gate-pass number.
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received,vmq.Qtypend as Pending, ltrim(trim(e.Name) & ' ' & trim(e.LastName)) as [Taken By]";
                sSQL += " , St.Name as Department, iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // SentTo must stay the last column: GenerateMtrlMail leaves out the last column
                // from both the header and the cells and uses it only for grouping. mailid2 is
                // used only when mailid1 is an empty string.
                sSQL += " , iif(emp.mailid1='', emp.mailid2, emp.mailid1) as SentTo";
                sSQL += " from (((vwMaterialQty_In vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                // Only rows past their due date that are not return entries are listed.
                sSQL += " where m.DueDt < date() and m.isreturnentry=False ";
                sSQL += " group by vmq.gpno, vmq.mtrldesc, vmq.qtysent, vmq.qtyrec, vmq.Qtypend, e.name, e.lastname, emp.mailid1, emp.mailid2"; 
                // Ordering by the authorizer's address columns keeps each recipient's rows
                // together, which the grouping in GenerateMtrlMail relies on; scattered rows would
                // produce several mails to one person.
                sSQL += " , st.name, m.gpdt, m.duedt order by emp.mailid1, emp.mailid2";

                // The Count check before each call matters because GenerateMtrlMail reads Rows[0];
                // on an empty table that read fails and it returns false.
                DataTable dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // True means GenerateMtrlMail finished without an exception, even if every
                    // group had an empty address and nothing was sent.
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        mailSent = true;
                    }
                }

                //Prepare mail to the person who has taken the items
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Taken By</span><span style='" + tableHeaderStyle + "'></span></p>";

                sSQL = " Select vmq.gpno as [GP No]";
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received, vmq.Qtypend as Pending ";
                // Shows the authorizer's name here, because this list goes to the taker and the
                // taker's name would be redundant.
                sSQL += " , ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) as Authorizer, St.Name as Department";
                sSQL += " , iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // The address now comes from the taker (e), so the grouping and the ORDER BY below
                // switch to e's address columns.
                sSQL += " , iif(e.mailid1='', e.mailid2, e.mailid1) as SentTo";
                sSQL += " from (((vwMaterialQty_In vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                sSQL += " where m.DueDt < date() and m.isreturnentry=False ";
                sSQL += " group by vmq.gpno, vmq.mtrldesc, vmq.qtysent, vmq.qtyrec, vmq.Qtypend, emp.name, emp.lastname, e.mailid1, e.mailid2";
                sSQL += " , st.name, m.gpdt, m.duedt order by e.mailid1,e.mailid2";

                // Reuses dt; the first table is no longer needed once its mails are sent.
                dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        mailSent = true;
                    }
                }
                // If both queries return no rows, today is not recorded, so the next run on the
                // same day queries again.
                if (mailSent)
                {
                    // Writes today in the same day/month/year form the status query compares with;
                    // if either expression changes, both must change together.
                    sSQL = "Update SubTypes Set Name=Day(Now()) & '/' & Month(Now()) & '/' & Year(Now()) Where Code='" + FOASCommon.ST_CODE_MEM_IN_DAILY + "'";
                    dataService.ExecCommand(sSQL);
                }
            }
        }

        /// <summary>
        /// Sends one weekly list of overdue incoming items to each department address. The period
        /// is stored in Name as week/year, for example "12/" followed by the year for week 12.
        /// </summary>
        public void MtrlWeeklyMails_In()
        {
            sSQL = " Select iif((Code='" + FOASCommon.ST_CODE_MEM_IN_WEEKLY + "' ";
            // The text before the slash is compared with the current week number from
            // datepart('ww') …
            sSQL += " and datepart('ww', Now())=Left([Name], instr([Name],'/')-1) ";
            // … and the text after the slash with the current year; both must match for 'Y'.
            sSQL += " and year(Now())=Mid([Name], instr([Name],'/')+1,len([Name]))), 'Y', 'N') as [Status] ";
            sSQL = sSQL + " from subtypes Where Code='" + FOASCommon.ST_CODE_MEM_IN_WEEKLY + "'";

            if (dataService.GetScalar(sSQL) == "N")
            {
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                // This list is labelled for department heads; recipients come from the
                // department's SubTypes row.
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Department Head</span><span style='" + tableHeaderStyle + "'></span></p>";
                //Prepare normal mail to Items taken by and return date is lessthan todays date
                sSQL = " Select vmq.gpno as [GP No]";
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received, vmq.Qtypend as Pending";
                sSQL += " , ltrim(trim(e.Name) & ' ' & trim(e.LastName)) as TakenBy"; 
                sSQL += " , ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) as Authorizer, St.Name as Department";
                sSQL += " , iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // The department row's MailID is the recipient; it is still the last column, as
                // GenerateMtrlMail requires.
                sSQL += " , st.MailID as SentTo";
                sSQL += " from (((vwMaterialQty_In vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                sSQL += " where m.DueDt < date() and m.isreturnentry=False ";
                sSQL += " group by vmq.gpno ,vmq.mtrldesc, vmq.qtysent, vmq.qtyrec, vmq.Qtypend, e.name, e.lastname, emp.name, emp.lastname";
                // Ordered by the department address so each department's rows are adjacent for
                // grouping.
                sSQL += " , st.name, m.gpdt, m.duedt, st.mailid order by st.mailid";

                DataTable dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // The week is recorded only when rows existed and GenerateMtrlMail returned
                    // true; an empty result or a failure leaves the week open for the next run.
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        // Written as week/year to match the comparison made by the status query
                        // above.
                        sSQL = "Update SubTypes Set Name=datepart('ww', Now()) & '/' & Year(Now())";
                        sSQL = sSQL + " Where Code='" + FOASCommon.ST_CODE_MEM_IN_WEEKLY + "'";
                        dataService.ExecCommand(sSQL);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the weekly incoming step, but the period stored in Name is month/year, for
        /// example "3/" followed by the year for the third month.
        /// </summary>
        public void MtrlMonthlyMails_In()
        {
            sSQL = " Select iif((Code='" + FOASCommon.ST_CODE_MEM_IN_MONTHLY + "' ";
            // The month number before the slash is compared with Month(Now()).
            sSQL += " and Month(Now())=Left([Name], instr([Name],'/')-1) ";
            sSQL += " and year(Now())=Mid([Name], instr([Name],'/')+1,len([Name]))), 'Y', 'N') as [Status] ";
            sSQL = sSQL + " from subtypes Where Code='" + FOASCommon.ST_CODE_MEM_IN_MONTHLY + "'";

            if (dataService.GetScalar(sSQL) == "N")
            {
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Department Head</span><span style='" + tableHeaderStyle + "'></span></p>";
                //Prepare normal mail to Items taken by and return date is lessthan todays date
                sSQL = " Select vmq.gpno as [GP No]";
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received, vmq.Qtypend as Pending";
                sSQL += " , ltrim(trim(e.Name) & ' ' & trim(e.LastName)) as [Taken By] ";
                sSQL += " , ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) as Authorizer, St.Name as Department";
                sSQL += " , iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // Department address as the last column, used only for grouping and sending.
                sSQL += " , st.MailID as SentTo";
                sSQL += " from (((vwMaterialQty_In vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                sSQL += " where m.DueDt < date() and m.isreturnentry=False ";
                sSQL += " group by vmq.gpno, vmq.mtrldesc, vmq.qtysent, vmq.qtyrec, vmq.Qtypend, e.name, e.lastname, emp.name, emp.lastname";
                // Sorted by department address for the grouping in GenerateMtrlMail.
                sSQL += " , st.name, m.gpdt, m.duedt, st.mailid order by st.mailid";

                DataTable dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        // The month/year form here must match the status query's parsing of Name.
                        sSQL = "Update SubTypes Set Name=Month(Now()) & '/' & Year(Now()) Where Code='" + FOASCommon.ST_CODE_MEM_IN_MONTHLY + "'";
                        dataService.ExecCommand(sSQL);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MtrlDailyMails_In for outgoing items: reads vwMaterialQty_Out and records its
        /// own daily code, so incoming and outgoing days are tracked separately.
        /// </summary>
        public void MtrlDailyMails_Out()
        {
            bool mailSent = false;
            //To ensure that daily entry is not repeated, write the status in SubTypes table
            //In SubTypes table 'Name' is used to store the last entered date
            sSQL = " Select iif((Code='" + FOASCommon.ST_CODE_MEM_OUT_DAILY + "' and [Name]=Day(Now()) & '/' & Month(Now()) & '/' & Year(Now())), 'Y','N') as [Status] ";
            sSQL = sSQL + " From SubTypes Where Code='" + FOASCommon.ST_CODE_MEM_OUT_DAILY + "'";

            if (dataService.GetScalar(sSQL) == "N")
            {
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Authorizer</span><span style='" + tableHeaderStyle + "'></span></p>";
                //Prepare normal mail to Items went out and return date is lessthan todays date
                sSQL = " Select vmq.gpno as [GP No]";
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received,vmq.Qtypend as Pending";
                sSQL += " , ltrim(trim(e.Name) & ' ' & trim(e.LastName)) as [Taken By]";
                sSQL += " , St.Name as Department, iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // Authorizer's address, preferring mailid1 unless it is an empty string; it stays
                // the last column.
                sSQL += " , iif(emp.mailid1='', emp.mailid2, emp.mailid1) as SentTo";
                // Outgoing quantities come from the _Out view; the joins and filters are otherwise
                // the same as the incoming query.
                sSQL += " from (((vwMaterialQty_Out vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                sSQL += " where m.DueDt < date() and m.isreturnentry=False ";
                sSQL += " group by vmq.gpno,vmq.mtrldesc,vmq.qtysent,vmq.qtyrec,vmq.Qtypend,e.name,e.lastname,emp.mailid1,emp.mailid2";
                sSQL += " ,st.name,m.gpdt,m.duedt order by emp.mailid1,emp.mailid2";

                DataTable dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // A success here alone is enough to record the day, even if the taker list
                    // below fails.
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        mailSent = true;
                    }
                }

                //Prepare mail to the person who has taken the outgoing materials
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Taken By</span><span style='" + tableHeaderStyle + "'></span></p>";

                sSQL = " Select vmq.gpno as [GP No]";
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received, vmq.Qtypend as Pending";
                sSQL += " , ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) as Authorizer, St.Name as Department";
                sSQL += " , iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // The second list goes to the taker, so the address switches to e.
                sSQL += " , iif(e.mailid1='', e.mailid2, e.mailid1) as SentTo";
                sSQL += " from (((vwMaterialQty_Out vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                sSQL += " where m.DueDt < date() and m.isreturnentry=False ";
                sSQL += " group by vmq.gpno,vmq.mtrldesc,vmq.qtysent,vmq.qtyrec,vmq.Qtypend,emp.Name,emp.LastName";
                sSQL += " ,st.name,m.gpdt,m.duedt,e.mailid1,e.mailid2 order by e.mailid1,e.mailid2";

                // Second query for the same day; its result only affects mailSent if it succeeds.
                dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        mailSent = true;
                    }
                }
                // Recorded only if at least one of the two lists was mailed.
                if (mailSent)
                {
                    // Uses the same day/month/year form as the status query.
                    sSQL = "Update SubTypes Set Name=Day(Now()) & '/' & Month(Now()) & '/' & Year(Now()) Where Code='" + FOASCommon.ST_CODE_MEM_OUT_DAILY + "'";
                    dataService.ExecCommand(sSQL);
                }
            }
        }

        /// <summary>
        /// Weekly outgoing list to each department address, tracked under its own week/year code.
        /// </summary>
        public void MtrlWeeklyMails_Out()
        {
            sSQL = " Select iif((Code='" + FOASCommon.ST_CODE_MEM_OUT_WEEKLY + "' ";
            sSQL += " and datepart('ww', Now())=Left([Name], instr([Name],'/')-1) ";
            sSQL += " and year(Now())=Mid([Name], instr([Name],'/')+1,len([Name]))), 'Y', 'N') as [Status] ";
            sSQL = sSQL + " from subtypes Where Code='" + FOASCommon.ST_CODE_MEM_OUT_WEEKLY + "'";

            if (dataService.GetScalar(sSQL) == "N")
            {
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Department Head</span><span style='" + tableHeaderStyle + "'></span></p>";
                //Prepare normal mail to Items went out and return date is lessthan todays date
                sSQL = " Select vmq.gpno as [GP No]";
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received, vmq.Qtypend as Pending";
                sSQL += " , ltrim(trim(e.Name) & ' ' & trim(e.LastName)) as TakenBy,";
                sSQL += " ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) as Authorizer, St.Name as Department";
                sSQL += " , iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // Department address, last column, used for grouping only.
                sSQL += " , st.MailID as SentTo";
                sSQL += " from (((vwMaterialQty_Out vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                sSQL += " where m.DueDt < date() and m.isreturnentry=False";
                sSQL += " group by vmq.gpno,vmq.mtrldesc, vmq.qtysent, vmq.qtyrec, vmq.Qtypend, e.name, e.lastname";
                // The ORDER BY on the department address is what makes each department's rows
                // contiguous.
                sSQL += " , emp.Name, emp.LastName, st.name, m.gpdt, m.duedt, st.mailid order by st.mailid";

                DataTable dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // On a false result the week is left unrecorded, and the whole list is tried
                    // again on the next run.
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        sSQL = "Update SubTypes Set Name=datepart('ww', Now()) & '/' & Year(Now())";
                        sSQL = sSQL + " Where Code='" + FOASCommon.ST_CODE_MEM_OUT_WEEKLY + "'";
                        dataService.ExecCommand(sSQL);
                    }
                }
            }
        }

        /// <summary>
        /// Monthly outgoing list to department addresses, tracked as month/year under its own code.
        /// </summary>
        public void MtrlMonthlyMails_Out()
        {
            //Mail to Department who has sent materials for outgoing
            sSQL = " Select iif((Code='" + FOASCommon.ST_CODE_MEM_OUT_MONTHLY + "' ";
            sSQL += " and Month(Now())=Left([Name], instr([Name],'/')-1) ";
            sSQL += " and year(Now())=Mid([Name], instr([Name],'/')+1,len([Name]))), 'Y', 'N') as [Status] ";
            sSQL = sSQL + " from subtypes Where Code='" + FOASCommon.ST_CODE_MEM_OUT_MONTHLY + "'";

            if (dataService.GetScalar(sSQL) == "N")
            {
                MsgTitle = "<p><span style='" + headerStyle + "'>Material Escalation Report as on </span><span style='" + tableHeaderStyle + "'>" + System.DateTime.Now.ToString("dd/MM/yyyy") + "</span></p>";
                MsgTitle = MsgTitle + "<p><span style='" + headerStyle + "'>Department Head</span><span style='" + tableHeaderStyle + "'></span></p>";
                //Prepare normal mail to Items went out and return date is lessthan todays date
                sSQL = " Select vmq.gpno as [GP No]";
                sSQL += " , vmq.mtrldesc as Material, vmq.qtysent as Sent, vmq.qtyrec as Received, vmq.Qtypend as Pending";
                sSQL += " , ltrim(trim(e.Name) & ' ' & trim(e.LastName)) as [Taken By]";
                sSQL += " , ltrim(trim(emp.Name) & ' ' & trim(emp.LastName)) as Authorizer, St.Name as Department";
                sSQL += " , iif(IsNull(m.gpdt), '', (Day(m.gpdt) & '/' & Month(m.gpdt) & '/' & Year(m.gpdt))) as [GP Date]";
                sSQL += " , iif(IsNull(m.duedt), '', (Day(m.duedt) & '/' & Month(m.duedt) & '/' & Year(m.duedt))) as [Due Date]";
                // Department address, last column.
                sSQL += " , st.MailID as SentTo";
                sSQL += " from (((vwMaterialQty_Out vmq";
                sSQL += " inner join materialregister m on m.gpno=vmq.gpno) ";
                sSQL += " left join Employees e on e.code=m.takenbycode) ";
                sSQL += " left join Employees emp on emp.code=m.authorizedbycode) ";
                sSQL += " inner join SubTypes St on st.id=m.deptid";
                sSQL += " where m.DueDt < date() and m.isreturnentry=False ";
                sSQL += " group by vmq.gpno, vmq.mtrldesc, vmq.qtysent, vmq.qtyrec, vmq.Qtypend, e.name, e.lastname";
                sSQL += " , emp.name, emp.lastname, st.name, m.gpdt, m.duedt, st.mailid order by st.mailid";

                DataTable dt = dataService.GetDataTable(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // The month is recorded only after a true result from GenerateMtrlMail.
                    if (GenerateMtrlMail(dt, MsgTitle))
                    {
                        sSQL = "Update SubTypes Set Name=Month(Now()) & '/' & Year(Now()) Where Code='" + FOASCommon.ST_CODE_MEM_OUT_MONTHLY + "'";
                        dataService.ExecCommand(sSQL);
                    }
                }
            }
        }

        /// <summary>
        /// With an empty ID, every call not yet mailed is processed.
        /// </summary>
        public void GenerateCallMail()
        {
            GenerateCallMail(string.Empty);
        }

        /// <summary>
        /// Returns false when the switch is "False", when a given ID is not a number, when no row
        /// matches, or when a send fails. Otherwise returns true, even if no row had a usable
        /// address.
        /// </summary>
        public bool GenerateCallMail(string sCallID)
        {
            //Check whether to generate call mails
            if (FOASCommon.GetApplicationVarValue("reg_calls/enable_call_escalations") == "False") return false;

            //To Get Mail footer
            sMessageFooter = GetMessageFooter();
            // Builds Call Time as day/month/year, then the time of day cut from the DateTime's
            // text.
            sSQL = " Select c.ID, iif(isnull(c.[DateTime]), '', ";
            sSQL += " (Day(c.[DateTime]) & '/' & Month(c.[DateTime]) & '/' & Year(c.[DateTime]) & ' ' & ";
            // Takes the text after the first space and drops its last six characters. For
            // "10:15:30 AM" (11 characters) that keeps 5, giving "10:15".
            sSQL += " mid(c.[DateTime], instr(c.[DateTime], ' ') + 1, len(c.[DateTime]) - (instr(c.[DateTime], ' ') + 6)) ";
            // The last two characters (the AM/PM marker in that example) are appended back, giving
            // "10:15 AM".
            sSQL += " & ' ' & right(c.[DateTime],2))) as [Call Time], ";
            sSQL += " iif(isnull(c.CallFrom), '', c.CallFrom) as [Call From], iif(isnull(c.CallSubject), '', c.CallSubject) as [Call Subject], ";
            sSQL += " iif(isnull(c.CallInfo), '', c.CallInfo) as [Call Information], iif(isnull(c.AttendedBy), '', c.AttendedBy) as [Attended By], ";
            // Call For shows the linked employee's name when callforid is set, otherwise the
            // free-text callfor. callforid and both mail columns feed getMailID.
            sSQL += " iif(isnull(c.callforid), c.callfor, ltrim(rtrim(E.Name) & ' ' & rtrim(E.LastName))) as [Call For], callforid, e.mailid1 as Mailid1,e.mailid2 as MailID2 ";
            sSQL += " from callsregister c ";
            sSQL += " Left Join Employees E on E.ID=c.callforID ";
            // Only calls whose IsItemMailed is False or Null; setting it after a send keeps each
            // call from being mailed twice.
            sSQL += " where (c.IsItemMailed=False or isnull(c.IsItemMailed)) ";

            //Restrict to a single call when an ID is given
            if (sCallID != string.Empty)
            {
                // Only a parsed number is appended, so the SQL gets digits and not the raw text;
                // for example " 42" becomes 42.
                long callId;
                // A value that does not parse returns false without querying.
                if (!long.TryParse(sCallID, out callId)) return false;
                sSQL = sSQL + " and c.ID=" + callId;
            }

            DataTable dt = dataService.GetDataTable(sSQL);
            if (dt.Rows.Count > 0)
            {
                // The header is built once and shared by every call mail in this batch; call mails
                // use paragraphs and no table.
                MsgHeader = "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">";
                MsgHeader += "<html>";
                MsgHeader += "<head>";
                MsgHeader += "<meta http-equiv=\"Content-Type\"";
                MsgHeader += "content=\"text/html; charset=iso-8859-1\">";
                MsgHeader += "<title> Front Office : Call Escalation</title>";
                MsgHeader += "</head>";
                MsgHeader += "<body>";

                // The same CC and BCC lists go on every call mail in the batch.
                CCList = FOASCommon.GetApplicationVarValue("reg_calls/mail_cc_list");
                BCCList = FOASCommon.GetApplicationVarValue("reg_calls/mail_bcc_list");
                // Each call row produces its own mail; rows are not grouped by recipient here.
                foreach (DataRow dr in dt.Rows)
                {
                    //Get the Mail id of person from whom we take the call
                    SendTo = getMailID(dr);

                    //Generate and Send only if SendTo address is found
                    if (SendTo != "")
                    {
                        // Creating the address and adding CC and BCC happen outside the try below,
                        // so a malformed address throws out of the method instead of returning
                        // false.
                        To = new MailAddress(SendTo);
                        From = new MailAddress(FOASCommon.GetApplicationVarValue("reg_calls/mail_fromaddress")); 
                        mail = new MailMessage(From, To);

                        if (CCList.Trim().Length > 0)
                        {
                            mail.CC.Add(CCList);
                        }

                        if (BCCList.Trim().Length > 0)
                        {
                            mail.Bcc.Add(BCCList);
                        }

                        // Every value is HTML-encoded before it goes into the body. The first line
                        // names the person the call was for.
                        MsgContent = MsgContent + "<p><span style='" + headerStyle + "'>Call Registered for " + HttpUtility.HtmlEncode(dr["Call For"].ToString()) + "</span></p><br>";
                        MsgContent = MsgContent + "<p><span style='" + tableHeaderStyle + "'>Date Time : </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["Call Time"].ToString()) + "</span></p>";
                        MsgContent = MsgContent + "<p><span style='" + tableHeaderStyle + "'>Call From : </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["Call From"].ToString()) + "</span></p>";
                        MsgContent = MsgContent + "<p><span style='" + tableHeaderStyle + "'>Subject : </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["Call Subject"].ToString()) + "</span></p>";
                        MsgContent = MsgContent + "<p><span style='" + tableHeaderStyle + "'>Call Info : </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["Call Information"].ToString()) + "</span></p>";
                        MsgContent = MsgContent + "<p><span style='" + tableHeaderStyle + "'>Attended By : </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["Attended By"].ToString()) + "</span></p>";

                        // The mail is complete here: shared header, this call's paragraphs, footer
                        // and closing tags.
                        mail.Body = MsgHeader + MsgContent + sMessageFooter + "</body></html>";
                        mail.Subject = "Front Office - Call Escalation Mail ";
                        mail.IsBodyHtml = true;
                        // Only the SMTP send is inside this try.
                        try
                        {
                            SmtpClient smtp = new SmtpClient(FOASCommon.GetApplicationVarValue("system/smtpclientname"));
                            smtp.Send(mail);
                        }
                        catch (Exception ex)
                        {
                            // The error is logged and the method returns false at once. This row
                            // and any later rows keep IsItemMailed unset, so the next run picks
                            // them up.
                            ExceptionHandler.LogError(ex); 
                            return false;
                        }

                        // The history row links to the call through CallRegisterIDs, which holds
                        // this row's ID.
                        sSQL = " Insert into MailEscalationHistory(DT,[To],CC,BCC,Subject,Body,CallRegisterIDs) values";
                        sSQL = sSQL + "(now(),'" + SqlText(SendTo) + "','" + SqlText(CCList) + "','" + SqlText(BCCList) + "'";
                        // The body's quotes are doubled the same way SqlText does. The ID is a
                        // number taken from the row, so it is not quoted.
                        sSQL += ",'" + SqlText(mail.Subject) + "','" + mail.Body.Replace("'", "''") + "'," + dr["ID"].ToString() + ");";

                        dataService.ExecCommand(sSQL, true);
                        // The flag is set only after the send and the history insert. If the
                        // insert throws, the call stays unmailed and is sent again on a later run.
                        sSQL = " Update CallsRegister set ";
                        sSQL = sSQL + " IsItemMailed=True ";
                        sSQL = sSQL + " where id= " + dr["ID"].ToString();

                        dataService.ExecCommand(sSQL, true);
                        // Cleared so the next call's mail starts with only its own paragraphs.
                        MsgContent = "";
                    }
                }
                // Reached when rows were found and every address-bearing row sent, including the
                // case where no row had an address.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects rows sorted so that equal SentTo values are adjacent, with GP No as the first
        /// column and SentTo as the last. Sends one mail per run of equal addresses. Returns false
        /// on any exception, by which point earlier groups may already have been sent and logged.
        /// </summary>
        private bool GenerateMtrlMail(DataTable dt, string MsgTitle)
        {
            MsgHeader = "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">";
            MsgHeader += "<html>";
            MsgHeader += "<head>";
            MsgHeader += "<meta http-equiv=\"Content-Type\"";
            MsgHeader += "content=\"text/html; charset=iso-8859-1\">";
            MsgHeader += "<title> Front Office : Material Escalation Report</title>";
            MsgHeader += "</head>";
            // The title passed in goes right after the body tag, above the table that opens on the
            // next line.
            MsgHeader += "<body><BR>" + MsgTitle;
            MsgHeader += "<table align='Center' cellpadding='2' cellspacing='0' width='100%' border='1' ><tr>";

            try
            {
                DataColumnCollection colmns = dt.Columns; // To get Table headets
                // Stops one short of the last column, so SentTo never becomes a header. The
                // 10-column daily queries give 9 header cells.
                for (int i = 0; i < colmns.Count - 1; i++)
                {
                    MsgHeader = MsgHeader + "<td><span style='" + tableHeaderStyle + "'>&nbsp;" + colmns[i].ColumnName + "</span></td>";
                }
                MsgHeader += "</tr>";

                // CC and BCC come from the material settings, not the call settings.
                CCList = FOASCommon.GetApplicationVarValue("reg_materials/mail_cc_list");
                BCCList = FOASCommon.GetApplicationVarValue("reg_materials/mail_bcc_list");
                // Starting with the first row's address means the first row never triggers a send;
                // the first mail goes out when the address first changes.
                SendTo = dt.Rows[0]["SentTo"].ToString();
                
                foreach (DataRow dr in dt.Rows)
                {
                    //When the recipient address changes, the collected rows are sent to the previous recipient
                    if (SendTo.ToLower().Trim() != dr["SentTo"].ToString().ToLower().Trim())
                    {
                        // A group with an empty address is dropped: its rows are cleared without
                        // any mail being sent.
                        if (SendTo != "")
                        {
                            To = new MailAddress(SendTo);
                            From = new MailAddress(FOASCommon.GetApplicationVarValue("reg_materials/mail_fromaddress"));
                            mail = new MailMessage(From, To);

                            if (CCList.Trim().Length > 0)
                            {
                                mail.CC.Add(CCList);
                            }

                            if (BCCList.Trim().Length > 0)
                            {
                                mail.Bcc.Add(BCCList);
                            }
                            mail.Body = MsgHeader + MsgContent + sMessageFooter + "</body></html>";
                            // Removes the trailing comma from the list, so "G1,G2," becomes
                            // "G1,G2".
                            mail.Subject = "Front Office: Material Escalation Report:" + GpNos.Substring(0, GpNos.Length - 1);
                            mail.IsBodyHtml = true;

                            SmtpClient smtp = new SmtpClient(FOASCommon.GetApplicationVarValue("system/smtpclientname"));
                            // A send failure here jumps to the catch, so this group gets no
                            // history row and later groups are not sent.
                            smtp.Send(mail);

                            // GpNos keeps its trailing comma in the history row.
                            sSQL = "insert into MailEscalationHistory(DT,[To],CC,BCC,Subject,Body,GpNos) values(now(),'" + SqlText(SendTo) + "','" + SqlText(CCList) + "','" + SqlText(BCCList) + "','" + SqlText(mail.Subject) + "','" + mail.Body.Replace("'", "''") + "','" + SqlText(GpNos) + "')";
                            dataService.ExecCommand(sSQL, true);
                        }
                        // Starts the new group with this row's address and empty content.
                        SendTo = dr["SentTo"].ToString();
                        MsgContent = "";
                        GpNos = "";
                    }
                    MsgContent = MsgContent + "<tr>";
                    // Each gate-pass number is listed once per group, even when one pass has
                    // several material rows.
                    if (!GpNos.Contains(dr.ItemArray[0].ToString()))
                    {
                        GpNos = GpNos + dr.ItemArray[0].ToString() + ",";

                    }
                    // One cell per column except the last, so the SentTo address is not shown in
                    // the table.
                    for (int i = 0; i < dr.ItemArray.Length - 1; i++)
                    {
                        if (dr.ItemArray[i].GetType().Name == "DateTime")
                        {
                            MsgContent = MsgContent + "<td><span style='" + bodyStyle + "'>&nbsp;" + HttpUtility.HtmlEncode(dr.ItemArray[i].ToString());
                        }
                        else
                        {
                            MsgContent = MsgContent + "<td><span style='" + bodyStyle + "'>&nbsp;" + HttpUtility.HtmlEncode(dr.ItemArray[i].ToString());
                        }
                    }
                    // The span and cell closing tags come once per row, after all the cells.
                    MsgContent = MsgContent + "</span></td>";
                    MsgContent = MsgContent + "</tr>";
                }

                //The mail should also be sent to the last row also because the Auth address would not have changed and was not sent
                if (SendTo != "" && MsgContent != "")
                {
                    // The final group is sent here only if it has an address and rows, because no
                    // later row can trigger its send inside the loop.
                    To = new MailAddress(SendTo);
                    From = new MailAddress(FOASCommon.GetApplicationVarValue("reg_materials/mail_fromaddress"));
                    mail = new MailMessage(From, To);

                    if (CCList.Trim().Length > 0)
                    {
                        mail.CC.Add(CCList);
                    }

                    if (BCCList.Trim().Length > 0)
                    {
                        mail.Bcc.Add(BCCList);
                    }

                    // This body closes the table opened in MsgHeader before ending the document.
                    mail.Body = MsgHeader + MsgContent + sMessageFooter + "</table></body></html>";
                    // Same subject form as in the loop: the group's gate-pass numbers without the
                    // trailing comma.
                    mail.Subject = "Front Office: Material Escalation Report:" + GpNos.Substring(0, GpNos.Length - 1);
                    mail.IsBodyHtml = true;

                    SmtpClient smtp = new SmtpClient(FOASCommon.GetApplicationVarValue("system/smtpclientname"));
                    smtp.Send(mail);

                    sSQL = "insert into MailEscalationHistory(DT,[To],CC,BCC,Subject,Body,GpNos) values(now(),'" + SqlText(SendTo) + "','" + SqlText(CCList) + "','" + SqlText(BCCList) + "','" + SqlText(mail.Subject) + "','" + mail.Body.Replace("'", "''") + "','" + SqlText(GpNos) + "')";
                    // History is written after the send, so a failed send leaves no record for
                    // this group.
                    dataService.ExecCommand(sSQL, true);
                    SendTo = "";
                    MsgContent = "";
                    GpNos = "";
                }
                // Cleared again for the case where the last group had an empty address. Without
                // this, its rows and numbers would stay in the fields and be added to the next
                // call on this instance.
                MsgContent = "";
                GpNos = "";
                // True even when every group had an empty address and nothing was sent.
                return true;
            }
            catch
            {
                // For the weekly and monthly callers a false result leaves the period unrecorded,
                // so the next run sends again, including any groups mailed before the failure.
                return false;
            }
        }

        /// <summary>
        /// Picks the recipient for a call row: the linked employee's mailid1, then mailid2; if
        /// there is no link, the Call For text when it is a whole address; otherwise an empty
        /// string, which makes the caller skip the row.
        /// </summary>
        private string getMailID(DataRow dr)
        {
            // Stays empty unless one of the branches below finds an address.
            string mailID = string.Empty;
            // The pattern is anchored, so only text that is a single address as a whole passes,
            // and that text is used as the address.
            RegexStringValidator eMailString = new RegexStringValidator(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            //To send call escalation mail to agency employee of related department
            string callFor = dr["Call for"].ToString().Trim();

            // If Call is mapped to a particular Employee record in the Company
            // then take out email address only from Employee parameters
            if (dr["Callforid"].ToString() != "")
            {
                // A Null callforid reads as an empty string through ToString, so only linked calls
                // get here. A linked employee with neither mail column set gets an empty address,
                // and the Call For text is not tried.
                if (!string.IsNullOrEmpty(dr["Mailid1"].ToString()))
                {
                    mailID = dr["Mailid1"].ToString();
                }
                else if (!string.IsNullOrEmpty(dr["Mailid2"].ToString()))
                {
                    // mailid2 is used only when mailid1 is Null or empty.
                    mailID = dr["Mailid2"].ToString();
                }
            }
            // Else if call is not mapped to a particular employee record
            // check whether the call is taken for an agency employee or dept
            // if agency employee email address can be collected as it is.
            else if (!string.IsNullOrEmpty(dr["Call for"].ToString()))
            {
                try
                {
                    // Validate throws when the trimmed text does not match the pattern, so text
                    // such as "Sales Dept" falls to the catch and gives an empty address.
                    eMailString.Validate(callFor);
                    mailID = callFor;
                }
                // eMail address can not be obtained from any where because 
                // it is not avaialable in employee parameters and 
                // even otherwise it is not email address
                catch
                {
                    mailID = "";
                }
            }
            // If no email id is available no need to send mail
            else
            {
                // Neither a linked employee nor any Call For text, so there is no one to mail.
                mailID = "";
            }
            // The returned address is not checked again; a mailid1 or mailid2 value is used as
            // stored.
            return mailID;
        }


        /// <summary>
        /// For one gate pass, sends each asset owner a notice listing the moved materials they own.
        /// Rows are grouped by owner address in the same way as GenerateMtrlMail. Any exception is
        /// rethrown, by which point earlier owners may already have been mailed.
        /// </summary>
        public void GenerateMtrlAssetMail(string gpNo)
        {
            // Rows of the material and asset table for the current owner. It is built separately
            // from MsgContent, which holds the intro text.
            string sMsgTable = string.Empty;
            // The asset owner's address taken from the current row.
            string OwnerMailID = string.Empty;

            //Check whether to generate asset movement mails
            if (FOASCommon.GetApplicationVarValue("reg_materials/enable_asset_movement_mail") != "False")
            {
                // GPDt is turned into day/month/year text here, so the mail shows it as stored
                // text and not as a DateTime.
                sSQL = " Select MR.GPNo, (Day(MR.GPDt) & '/' & Month(MR.GPDt) & '/' & Year(MR.GPDt)) as GPDt, ";
                sSQL += " M.AssetID, M.Description, ltrim(trim(Emp.Name) & ' ' & trim(Emp.LastName)) as [Taken By], ";
                sSQL += " ltrim(trim(Employee.Name) & ' ' & trim(Employee.LastName)) as  [Authorizer], ";
                sSQL += " ltrim(trim(E.Name) & ' ' & trim(E.LastName)) as [Asset Owner], ";
                // The owner's address, with mailid2 used only when mailid1 is an empty string. It
                // is the grouping key.
                sSQL += " iif(E.MailID1='', E.MailID2, E.MailID1) as SentTo ";
                sSQL += " from ((((MaterialRegister MR ";
                sSQL += " left join MaterialRegisterDetail MRD on MR.ID=MRD.EID) ";
                sSQL += " left join Materials M on M.ID=MRD.MtrlID) ";
                sSQL += " left join Employees E on E.ID=M.AssetOwner) ";
                sSQL += " left join Employees Emp on Emp.Code=MR.TakenByCode) ";
                sSQL += " left join Employees Employee on Employee.Code=MR.AuthorizedByCode ";
                // The gate-pass number is escaped with SqlText because it is caller-supplied text.
                sSQL = sSQL + " Where MR.GPNo='" + SqlText(gpNo) + "' and MR.ISReturnEntry = False ";
                // Rows whose owner has neither mail column set are left out, so they never reach
                // the grouping.
                sSQL += " and (E.MailID1 is not null or E.MailID2 is not null) ";
                // Ordering by the owner's address columns keeps each owner's rows together.
                sSQL += " Order By E.MailID1, E.MailID2 ";

                try
                {
                    DataTable dt = dataService.GetDataTable(sSQL);
                    if (dt.Rows.Count > 0)
                    {
                        MsgHeader = "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">";
                        MsgHeader += "<html>";
                        MsgHeader += "<head>";
                        MsgHeader += "<meta http-equiv=\"Content-Type\"";
                        MsgHeader += "content=\"text/html; charset=iso-8859-1\">";
                        MsgHeader += "<title> Front Office : Material Asset Mail Escalation</title>";
                        MsgHeader += "</head>";
                        MsgHeader += "<body>";

                        CCList = FOASCommon.GetApplicationVarValue("reg_materials/mail_cc_list");
                        BCCList = FOASCommon.GetApplicationVarValue("reg_materials/mail_bcc_list");
                        // As in GenerateMtrlMail, the first row's address is taken first, so the
                        // first row never triggers a send.
                        SendTo = dt.Rows[0]["SentTo"].ToString();
                        foreach (DataRow dr in dt.Rows)
                        {                            
                            // OwnerMailID holds the asset owner's address for this row, not
                            // the authorizer.
                            OwnerMailID = dr["SentTo"].ToString();
                            //When the recipient address changes, the collected rows are sent to the previous recipient
                            if (SendTo.ToLower().Trim() != OwnerMailID.ToLower().Trim())
                            {
                                // An empty previous address drops that group without sending.
                                if (SendTo != "")
                                {
                                    To = new MailAddress(SendTo);
                                    From = new MailAddress(FOASCommon.GetApplicationVarValue("reg_calls/mail_fromaddress"));
                                    mail = new MailMessage(From, To);

                                    if (CCList.Trim().Length > 0)
                                    {
                                        mail.CC.Add(CCList);
                                    }

                                    if (BCCList.Trim().Length > 0)
                                    {
                                        mail.Bcc.Add(BCCList);
                                    }

                                    // Body order: header, intro with the table opening, the
                                    // collected table rows, then the footer.
                                    mail.Body = MsgHeader + MsgContent + sMsgTable + sMessageFooter + "</body></html>";
                                    mail.Subject = "Front Office: Asset Moved";
                                    mail.IsBodyHtml = true;

                                    SmtpClient smtp = new SmtpClient(FOASCommon.GetApplicationVarValue("system/smtpclientname"));
                                    smtp.Send(mail);

                                    // History for asset mails stores the gate-pass number passed
                                    // in, not a collected list.
                                    sSQL = " Insert into MailEscalationHistory(DT,[To],CC,BCC,Subject,Body,GpNos) values";
                                    sSQL = sSQL + "(Now(),'" + SqlText(SendTo) + "','" + SqlText(CCList) + "','" + SqlText(BCCList) + "'";
                                    sSQL += ",'" + SqlText(mail.Subject) + "','" + mail.Body.Replace("'", "''") + "',";
                                    sSQL += "'" + SqlText(gpNo) + "')";
                                    dataService.ExecCommand(sSQL, true);
                                }
                                // The new owner's group starts empty.
                                SendTo = dr["SentTo"].ToString();
                                MsgContent = "";
                                sMsgTable = "";
                            }
                            // MsgContent is reassigned and not appended on every row, so it always
                            // holds the intro built from the latest row. All rows share the one
                            // gate pass, so the GP number and date repeat unchanged.
                            MsgContent = "<span style='" + headerStyle + "'>Information Mail</span>";

                            MsgContent = MsgContent + "<br/><br/><span style='" + bodyStyle + "'>The following Materials have been moved.</span>";
                            MsgContent = MsgContent + "<br/><br/><span style='" + tableHeaderStyle + "'>Ref : GP No. </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["GPNo"].ToString()) + "</span>";
                            MsgContent = MsgContent + "<span style='" + tableHeaderStyle + "'>  Dated  </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["GPDt"].ToString()) + "</span>";
                            // The Authorizer and Taken By lines are added only when the joined
                            // names are non-empty.
                            if (dr["Authorizer"].ToString() != string.Empty)
                            {
                                MsgContent = MsgContent + "<br/><span style='" + tableHeaderStyle + "'>Authorizer : </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["Authorizer"].ToString()) + "</span>";
                            }
                            if (dr["Taken By"].ToString() != string.Empty)
                            {
                                MsgContent = MsgContent + "<br/><span style='" + tableHeaderStyle + "'>Taken By : </span><span style='" + bodyStyle + "'>" + HttpUtility.HtmlEncode(dr["Taken By"].ToString()) + "</span>";
                            }
                            // Opens the table whose header row follows; the final send closes it.
                            MsgContent += "<br/><br/><table align='left' cellpadding='2' cellspacing='0' width='550' border='1' ><tr>";
                            MsgContent = MsgContent + "<td><span style='" + tableHeaderStyle + "'>&nbsp;Material Description</span></td>";
                            MsgContent = MsgContent + "<td><span style='" + tableHeaderStyle + "'>&nbsp;Asset ID</span></td></tr>";
                            // After the group check above, SendTo equals this row's address, so
                            // every row adds its material and asset ID line to the table.
                            if (OwnerMailID.ToLower().Trim() == SendTo.ToLower().Trim())
                            {
                                sMsgTable = sMsgTable + "<tr>";
                                sMsgTable = sMsgTable + "<td width='350'><span style='" + bodyStyle + "'>&nbsp;" + HttpUtility.HtmlEncode(dr["Description"].ToString()) + "</span></td>";
                                sMsgTable = sMsgTable + "<td width='200'><span style='" + bodyStyle + "'>&nbsp;" + HttpUtility.HtmlEncode(dr["AssetID"].ToString()) + "</span></td>";
                                sMsgTable += "</tr>";
                            }
                        }

                        //Send the mail for the last recipient
                        if (SendTo != "" && sMsgTable != "")
                        {
                            // The last owner group is sent here, since no later row triggers it.
                            // At least one table row exists whenever any row was processed.
                            To = new MailAddress(SendTo);
                            From = new MailAddress(FOASCommon.GetApplicationVarValue("reg_materials/mail_fromaddress"));
                            mail = new MailMessage(From, To);

                            if (CCList.Trim().Length > 0)
                            {
                                mail.CC.Add(CCList);
                            }

                            if (BCCList.Trim().Length > 0)
                            {
                                mail.Bcc.Add(BCCList);
                            }

                            // The final body closes the table opened in MsgContent.
                            mail.Body = MsgHeader + MsgContent + sMsgTable + sMessageFooter + "</table></body></html>";
                            mail.Subject = "Front Office: Asset Moved";
                            mail.IsBodyHtml = true;

                            SmtpClient smtp = new SmtpClient(FOASCommon.GetApplicationVarValue("system/smtpclientname"));
                            smtp.Send(mail);

                            // Same history row as in the loop, keyed by the gate-pass number
                            // passed in.
                            sSQL = "insert into MailEscalationHistory(DT,[To],CC,BCC,Subject,Body,GpNos) values(Now(),'" + SqlText(SendTo) + "','" + SqlText(CCList) + "','" + SqlText(BCCList) + "','" + SqlText(mail.Subject) + "','" + mail.Body.Replace("'", "''") + "','" + SqlText(gpNo) + "')";
                            dataService.ExecCommand(sSQL, true);
                            // These fields are cleared so a later call on this instance starts
                            // with no leftover recipient or content.
                            SendTo = "";
                            sMsgTable = "";
                            MsgContent = "";
                            OwnerMailID = "";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows to the caller; no history row is written for a group whose send
                    // failed.
                    throw ex;
                }
            }
        }
    }
}
