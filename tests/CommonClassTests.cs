/*
 * Tests the CommonClass helpers in two ways: most build controls and DataTables in memory and call
 * the static methods directly, while page-dependent checks go through Host. Host creates one
 * ASP.NET application host over a "site" folder next to the test binaries, sends each query to
 * p.aspx there, and returns the rendered response text. The host is created on the first call and
 * reused, so every page-based test runs in the same application domain. Each request adds a fixed
 * X-Forwarded-For header, and a Via header only when one is passed, so the IP test can compare
 * direct requests with proxied ones.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Xunit;

//在真实的ASP.NET应用程序域中请求测试页面
public class Host : MarshalByRefObject
{
    /// <summary>
    /// Stays null until the first Get, then holds a proxy to the instance living in the ASP.NET
    /// domain.
    /// </summary>
    static Host host;

    public static string Get(string query, string via = null)
    {
        if (host == null)
        {
            // The new application domain loads assemblies from the site's bin folder, so every DLL
            // beside the tests is copied there first, overwriting older copies.
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(dll, Path.Combine(site, "bin", Path.GetFileName(dll)), true);
            // Host derives from MarshalByRefObject, so the returned object is a cross-domain proxy
            // and Process runs inside the hosted application.
            host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
        }
        return host.Process(query, via);
    }

    public string Process(string query, string via)
    {
        // The response body is written into this writer while ProcessRequest runs, then returned
        // as one string.
        StringWriter output = new StringWriter();
        HttpRuntime.ProcessRequest(new Request(query, output, via));
        return output.ToString();
    }

    class Request : SimpleWorkerRequest
    {
        string via;

        /// <summary>
        /// Every request targets p.aspx at the application root, with the query string as given.
        /// </summary>
        public Request(string query, TextWriter output, string via) : base("p.aspx", query, output)
        {
            this.via = via;
        }
        public override string GetKnownRequestHeader(int index)
        {
            // When via is null, the Via header is reported as null, which is how a direct request
            // is simulated.
            return index == HeaderVia ? via : base.GetKnownRequestHeader(index);
        }
        public override string[][] GetUnknownRequestHeaders()
        {
            // This header is sent on every request; the GetIP test expects it to be used only when
            // Via is also present.
            return new[] { new[] { "X-Forwarded-For", "10.0.0.7" } };
        }
    }
}

public class CommonClassTests
{
    /// <summary>
    /// Builds string columns "id" and "name", with ids counting from 1; for example Table("a", "b")
    /// gives rows (1, a) and (2, b), and Table() gives an empty table.
    /// </summary>
    static DataTable Table(params string[] names)
    {
        DataTable dt = new DataTable();
        dt.Columns.Add("id");
        dt.Columns.Add("name");
        for (int i = 0; i < names.Length; i++)
            dt.Rows.Add((i + 1).ToString(), names[i]);
        return dt;
    }

    [Fact]
    public void BindDatasShowsRowsOrOneSpanningNoRecordRow()
    {
        GridView gv = new GridView { AutoGenerateColumns = false };
        gv.Columns.Add(new BoundField { DataField = "id" });
        gv.Columns.Add(new BoundField { DataField = "name" });
        CommonClass.BindDatas(gv, Table("张三", "李四"));
        Assert.Equal(2, gv.Rows.Count);
        Assert.Equal("李四", gv.Rows[1].Cells[1].Text);

        // An empty table yields a single row whose only cell spans both declared columns and
        // carries the centred placeholder text.
        CommonClass.BindDatas(gv, Table());
        Assert.Single(gv.Rows);
        Assert.Single(gv.Rows[0].Cells);
        TableCell cell = gv.Rows[0].Cells[0];
        Assert.Equal(2, cell.ColumnSpan);
        Assert.Equal("没有记录！", cell.Text);
        Assert.Equal("center", cell.Style["text-align"]);

        // Null data leaves the grid with no rows at all.
        CommonClass.BindDatas(gv, null);
        Assert.Empty(gv.Rows);
    }

    [Fact]
    public void RadioPairIsSetAndRead()
    {
        HtmlInputRadioButton rb1 = new HtmlInputRadioButton(), rb2 = new HtmlInputRadioButton();
        // With neither button checked, the result is an empty string rather than "0".
        Assert.Equal("", CommonClass.VerdictRadio(rb1, rb2));
        CommonClass.SetRadio(rb1, rb2, true);
        Assert.True(rb1.Checked && !rb2.Checked);
        Assert.Equal("1", CommonClass.VerdictRadio(rb1, rb2));
        CommonClass.SetRadio(rb1, rb2, false);
        Assert.True(!rb1.Checked && rb2.Checked);
        Assert.Equal("0", CommonClass.VerdictRadio(rb1, rb2));
    }

    [Fact]
    public void BindHSDDLPutsPleaseChooseFirst()
    {
        HtmlSelect hs = new HtmlSelect();
        // The placeholder item with value "0" comes first, followed by one item per row, using
        // "name" as the text and "id" as the value.
        CommonClass.BindHSDDL(Table("张三"), hs, "name", "id");
        Assert.Equal(new[] { "--请选择--", "张三" }, new[] { hs.Items[0].Text, hs.Items[1].Text });
        Assert.Equal(new[] { "0", "1" }, new[] { hs.Items[0].Value, hs.Items[1].Value });
    }

    [Fact]
    public void BindHSDDLAlertsWhenTheFieldIsMissing()
    {
        // The pattern requires the alert script at the very start of the output, with the field
        // name inside the message.
        Assert.Matches("^<script>alert\\(\".*name.*\"\\)</script>\n", Host.Get("job=select"));
    }

    [Fact]
    public void GetIPTakesForwardedForOnlyBehindAProxy()
    {
        Assert.StartsWith("127.0.0.1\n", Host.Get("job=ip"));
        Assert.StartsWith("10.0.0.7\n", Host.Get("job=ip", "1.1 proxy"));
    }

    [Fact]
    public void AddStrBuildsEachKindOfCondition()
    {
        // Type "1" builds a LIKE condition and doubles quotes, so O'Neil becomes O''Neil; an empty
        // value gives "".
        Assert.Equal("name like '%O''Neil%' and  ", CommonClass.AddStr("name", "O'Neil", "1"));
        Assert.Equal("", CommonClass.AddStr("name", "", "1"));
        Assert.Equal("sex= '1' and  ", CommonClass.AddStr("sex", "1", "0"));
        Assert.Equal("", CommonClass.AddStr("sex", "0", "0"));
        // Type "3" splits at "$": both sides give BETWEEN, only the left gives ">", only the right
        // gives "<", and a bare "$" gives "".
        Assert.Equal("d between  '2020' and '2021' and  ", CommonClass.AddStr("d", "2020$2021", "3"));
        Assert.Equal("d> '2020' and  ", CommonClass.AddStr("d", "2020$", "3"));
        Assert.Equal("d< '2021' and  ", CommonClass.AddStr("d", "$2021", "3"));
        Assert.Equal("", CommonClass.AddStr("d", "$", "3"));
        Assert.Equal("id= 'a''b' and  ", CommonClass.AddStr("id", "a'b", "2"));
        Assert.Equal("", CommonClass.AddStr("id", "", "2"));
    }

    [Fact]
    public void AddSelConditionStrCaptionsOnlyGivenText()
    {
        // The fourth argument decides whether a caption appears; under type "0", a value of "0" is
        // skipped.
        Assert.Equal("姓名:张三    ", CommonClass.AddSelConditionStr("姓名", "张三", "1", "张三"));
        Assert.Equal("", CommonClass.AddSelConditionStr("姓名", "", "1", ""));
        Assert.Equal("", CommonClass.AddSelConditionStr("性别", "男", "0", "0"));
        Assert.Equal("性别:女    ", CommonClass.AddSelConditionStr("性别", "女", "0", "1"));
        Assert.Equal("", CommonClass.AddSelConditionStr("班级", "", "2", ""));
    }

    [Fact]
    public void GetLoginUserReadsTheSession()
    {
        // Without uid in the query the page prints 0; with uid=42 it prints 42.
        Assert.StartsWith("0\n", Host.Get("job=user"));
        Assert.StartsWith("42\n", Host.Get("job=user&uid=42"));
    }

    [Fact]
    public void AlertsReachThePage()
    {
        Assert.StartsWith("<script>alert(\"a1\")</script>\n", Host.Get("job=alert"));
        Assert.Contains("<script>alert(\"a2\")</script>", Host.Get("job=script"));
        Assert.Contains("<script>alert(\"a3\")</script>", Host.Get("job=meg"));
    }

    [Fact]
    public void FormatsShowTheFirstChoiceForZero()
    {
        // Code "0" maps to the first choice of all three formatters and "1" to the second.
        Assert.Equal("男是初中", CommonClass.FormatSexShow("0") + CommonClass.FormatShow("0") + CommonClass.FormatStudySegmentShow("0"));
        Assert.Equal("女否高中", CommonClass.FormatSexShow("1") + CommonClass.FormatShow("1") + CommonClass.FormatStudySegmentShow("1"));
    }

    [Fact]
    public void UseCacheReturnsTheFirstTableStored()
    {
        // Two reads both return "first", showing the second stored table did not replace the
        // cached one.
        Assert.StartsWith("firstfirst\n", Host.Get("job=cache"));
    }

    [Fact]
    public void GzipRoundTrips()
    {
        byte[] data = System.Text.Encoding.UTF8.GetBytes("没有记录！没有记录！");
        byte[] zipped = CommonClass.Compress(data);
        // 0x1f 0x8b is the gzip magic header, so Compress must produce the gzip format and not a
        // raw deflate stream.
        Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { zipped[0], zipped[1] });
        Assert.Equal(data, CommonClass.Decompress(zipped));
    }
}
