<%@ Page Language="C#" %>
<%@ Import Namespace="FOAS.CodeLibrary" %>
<script runat="server">
    // Test-only entry, copied into the tests' own web root and never shipped: it does what
    // Login does once the licence check has passed, so that tests begin behind the check.
    protected void Page_Load(object sender, EventArgs e)
    {
        // Reload the settings and the ACL cache as an application start does, so that rows a
        // test set with Site.Exec (Config, UserLogins, ACL) count from this entry on.
        FOASCommon.FOAS_AppStart();
        string id = Request["id"];
        string result = FOASCommon.LoginUser(id, UtilService.EncryptText(Request["pwd"]));
        if (result.Length > 0)
        {
            Response.Write(result);
            return;
        }
        FOASCommon.FOAS_SessionStart();
        try
        {
            new MailEscalations().MailEscalate();
        }
        catch (Exception ex)
        {
            ExceptionHandler.LogError(ex);
        }
        FormsAuthentication.RedirectFromLoginPage(id, false);
    }
</script>
