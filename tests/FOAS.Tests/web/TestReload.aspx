<%@ Page Language="C#" %>
<%@ Import Namespace="FOAS.CodeLibrary" %>
<script runat="server">
    // Test-only, copied into the tests' own web root and never shipped: reloads the settings and
    // the ACL cache from the database, as admin/Settings does after a save, so that tests can set
    // Config and ACL rows with SQL.
    protected void Page_Load(object sender, EventArgs e)
    {
        FOASCommon.FOAS_AppStart();
        Response.Write("OK");
    }
</script>
