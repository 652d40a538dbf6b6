<%@ Page Language="C#" %>
<%@ Import Namespace="FOAS.CodeLibrary" %>
<script runat="server">
    // Test-only, never shipped: reloads the settings and the access rights that the application
    // caches at its start, after a test changed them in the database.
    protected void Page_Load(object sender, EventArgs e)
    {
        FOASCommon.FOAS_AppStart();
        Response.Write("reloaded");
    }
</script>
