<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
    DataTable Table(string columns, params string[] rows)
    {
        DataTable dt = new DataTable();
        foreach (string c in columns.Split(',')) dt.Columns.Add(c);
        foreach (string r in rows) dt.Rows.Add(r.Split(','));
        return dt;
    }
    DataTable Students()
    {
        return Table("name,class,member", "张三,1,1", "李四,1,0", "王五,2,1");
    }
    void Page_Load(object sender, EventArgs e)
    {
        user.InnerText = "用户：" + CommonClass.GetLoginUser(this) + "　IP：" + CommonClass.GetIP();
        if (!IsPostBack)
        {
            CommonClass.BindHSDDL(Table("id,title", "1,一班", "2,二班"), ddlClass, "title", "id");
            CommonClass.SetRadio(rbYes, rbNo, true);
            CommonClass.BindDatas(gv, Students());
        }
    }
    void Search(object sender, EventArgs e)
    {
        string member = CommonClass.VerdictRadio(rbYes, rbNo);
        string where = CommonClass.AddStr("name", txtName.Value, "1") + CommonClass.AddStr("class", ddlClass.Value, "0") + CommonClass.AddStr("member", member, "2") + "1=1";
        condition.InnerText = where + "　" + CommonClass.AddSelConditionStr("姓名", txtName.Value, "1", txtName.Value)
            + CommonClass.AddSelConditionStr("班级", ddlClass.Items[ddlClass.SelectedIndex].Text, "0", ddlClass.Value)
            + CommonClass.AddSelConditionStr("团员", rbYes.Checked ? "是" : "否", "2", member);
        DataTable found = new DataView(Students(), where, "", DataViewRowState.CurrentRows).ToTable();
        CommonClass.ShowMessage("找到 " + found.Rows.Count + " 条记录");
        CommonClass.BindDatas(gv, found);
    }
</script>
<html><head><meta charset="utf-8" /><title>CommonClass</title></head><body><form runat="server">
    <p id="user" runat="server" />
    姓名 <input id="txtName" runat="server" /> 班级 <select id="ddlClass" runat="server" />
    团员 <input type="radio" id="rbYes" name="member" runat="server" />是 <input type="radio" id="rbNo" name="member" runat="server" />否
    <asp:Button Text="查询" OnClick="Search" runat="server" />
    <p id="condition" runat="server" />
    <asp:GridView ID="gv" AutoGenerateColumns="false" runat="server"><Columns>
        <asp:BoundField DataField="name" HeaderText="姓名" /><asp:BoundField DataField="class" HeaderText="班级" /><asp:BoundField DataField="member" HeaderText="团员" />
    </Columns></asp:GridView>
</form></body></html>
