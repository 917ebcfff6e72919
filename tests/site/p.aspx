<%@ Page Language="C#" %>
<script runat="server">
    void Page_Load(object sender, EventArgs e)
    {
        switch (Request.QueryString["job"])
        {
            case "ip": Response.Write(CommonClass.GetIP()); break;
            case "user":
                if (Request.QueryString["uid"] != null) Session["Uid"] = Request.QueryString["uid"];
                Response.Write(CommonClass.GetLoginUser(this)); break;
            case "cache":
                Response.Write(CommonClass.UseCache("t", new System.Data.DataTable("first")).TableName);
                Response.Write(CommonClass.UseCache("t", new System.Data.DataTable("second")).TableName); break;
            case "select":
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Columns.Add("id");
                dt.Rows.Add("1");
                CommonClass.BindHSDDL(dt, new HtmlSelect(), "name", "id"); break;
            case "alert": CommonClass.ShowMessage("a1"); break;
            case "script": CommonClass.ShowMessage("a2", this); break;
            case "meg": CommonClass.ShowMeg("a3", this); break;
        }
    }
</script>
<form runat="server"><asp:ScriptManager runat="server" /></form>
