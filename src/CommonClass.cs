/*
 * Static helpers for ASP.NET Web Forms pages: binding GridView and HtmlSelect controls, reading
 * and setting paired radio buttons, building search-condition SQL fragments with matching display
 * text, reading the client IP and session user, emitting alert scripts, caching DataTables, and
 * gzip compression of byte arrays. The class keeps no state of its own, and the methods that read
 * HttpContext.Current need an active request. BindHSDDL and the condition builders fit together:
 * the prompt item BindHSDDL inserts has value "0", which AddStr and AddSelConditionStr treat as no
 * filter when id is "0".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data;
using System.Data.SqlClient;
using System.IO.Compression;
using System.IO;

public class CommonClass
{
        //功能：给gv绑定数据
    public static void BindDatas(GridView gv, DataTable dt)
    {
        
        // A null table goes down this branch too, so only a non-null empty table gets the
        // placeholder row.
        if (dt == null||dt.Rows .Count !=0)
        {
            
            gv.DataSource = dt;
            gv.DataBind();
        }
        else {
            dt.Rows.Clear();
            // Binding a table with one blank row makes the grid render a row whose cells can be
            // replaced.
            dt.Rows.Add(dt.NewRow());
            gv.DataSource = dt;
            gv.DataBind();

            // The blank row's cells are swapped for one cell spanning every column that shows the
            // message, centred.
            gv.Rows[0].Cells.Clear();
            gv.Rows[0].Cells.Add(new TableCell());
            gv.Rows[0].Cells[0].ColumnSpan = gv.Columns.Count;
            gv.Rows[0].Cells[0].Text = "没有记录！";
            gv.Rows[0].Cells[0].Style.Add("text-align", "center");
          }
    }
    //判断htmlinputradiobutton 单选按钮是否选中
    public static string VerdictRadio(HtmlInputRadioButton rb1, HtmlInputRadioButton rb2)
    {
        try
        {
            // If both buttons are checked, the first wins and "1" is returned; if neither is
            // checked, the result is "".
            if (rb1.Checked == true)
            {
                return "1";
            }
            else if (rb2.Checked == true)
            {
                return "0";
            }
            else
            {
                return "";
            }
        }
        catch
        {
            throw;
        }
    }
    //对htmlinputradiobutton 单选按钮绑定数据
    public static void SetRadio(HtmlInputRadioButton rb1, HtmlInputRadioButton rb2, bool selectRadio)
    {
        try
        {
            // True checks the first button and false checks the second, the inverse of
            // VerdictRadio's "1"/"0" mapping.
            if (selectRadio == true)
            {
                rb1.Checked = true;
                rb2.Checked = false;
            }
            else if (selectRadio == false)
            {
                rb1.Checked = false;
                rb2.Checked = true;
            }
            else
            {
                rb1.Checked = false;
                rb1.Checked = false;
            }
        }
        catch
        {
            throw;
        }
    }
    //对控件htmlselect进行数据绑定
    public static void BindHSDDL(System.Data.DataTable dt, HtmlSelect hs, string textField, string valueField)
    {
        try
        {

            hs.DataSource = dt;
            hs.DataTextField = textField;
            hs.DataValueField = valueField;
            hs.DataBind();

            //对全部项的绑定
            ListItem ls = new ListItem("--请选择--", "0");

            // The prompt is inserted after DataBind, because binding rebuilds the item list and
            // would drop an item added earlier.
            hs.Items.Insert(0, ls);

        }
        catch (Exception ex)
        {
            // A binding failure is not rethrown; the exception message is written into the
            // response as an alert script.
            HttpContext.Current.Response.Write("<script>alert(\"" + ex.Message + "\")</script>");
        }
    }
    //获取客户端IP地址
    public static string  GetIP()
    {

        string ip = null;
        // The forwarded-for value is used only when the request carries both the Via and
        // X-Forwarded-For headers; otherwise the socket's remote address is returned.
        if ( HttpContext.Current.Request.ServerVariables["HTTP_VIA"] != null&& HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
            ip =  HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];

        else
            ip =  HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString();

        return ip;

    }
    //转义sql字符串中的单引号
    private static string EscapeSql(string value)
    {
        // Doubling each single quote keeps a value inside its quoted literal, e.g. it's becomes
        // it''s; null stays null.
        return value == null ? null : value.Replace("'", "''");
    }
    //构造组合sql语句
    public static string AddStr(string sqlField, string txtField, string id)
    {
        string str = "";
        // Each non-empty fragment ends with " and  " so several calls can be concatenated, e.g.
        // AddStr("Name","ab","1") gives "Name like '%ab%' and  ".
        if (id == "1")
        {
            if (txtField != "")
            {
                str = sqlField + " like '%" + EscapeSql(txtField) + "%'";
                str += " and  ";
            }
        }
        else if (id == "0")
        {
            // "0" is the value of the prompt item BindHSDDL inserts, so it means no filter here.
            if (txtField != "0")
            {
                str = sqlField + "= '" + EscapeSql(txtField) + "'";
                str += " and  ";
            }
        }
        else if (id == "3")//id=='3' 是面对日期的特殊判断
        {
            // txtField must contain '$' as in "2010$2012", or indexing [1] throws; "2010$" gives
            // the exclusive "> '2010'" and "$2012" gives "< '2012'".
            string yearStart = txtField.Split('$')[0];
            string yearEnd = txtField.Split('$')[1];
            if (yearStart != "" && yearEnd != "")
            {
                str = sqlField + " between  '" + EscapeSql(yearStart) + "' and '" + EscapeSql(yearEnd) + "'";
                str += " and  ";
            }
            else if (yearStart != "" && yearEnd == "")
            {
                str = sqlField + "> '" + EscapeSql(yearStart) + "'";
                str += " and  ";
            }
            else if (yearStart == "" && yearEnd != "")
            {
                str = sqlField + "< '" + EscapeSql(yearEnd) + "'";
                str += " and  ";
            }
        }
        else
            if (txtField != "")
            {
                str = sqlField + "= '" + EscapeSql(txtField) + "'";
                str += " and  ";
            }

        return str;

    }
    //构造组合查询条件加数据字典显示字符串
    public static string AddSelConditionStr(string showFieldText, string showValue, string id, string txtField)
    {
        string str = "";

        // The skip rules mirror AddStr, so the label "Name:ab    " (four trailing spaces) appears
        // only when a filter fragment is produced; id "3" falls to the last branch.
        if (id == "1")
        {
            if (txtField != "")
            {
                str = showFieldText + ":" + showValue + "    ";
            }
        }
        else if (id == "0")
        {
            if (txtField != "0")
            {
                str = showFieldText + ":" + showValue + "    ";
            }
        }
        else
            if (txtField != "")
            {
                str = showFieldText + ":" + showValue + "    ";
            }
        
        return str;
    }
    //获取登录用户
    public static int GetLoginUser(Page p)
    {
      

        if (HttpContext.Current.Session["Uid"] != null)
        {
            // A session value that is not numeric makes Convert.ToInt32 throw; a missing one
            // yields 0.
            return Convert.ToInt32(HttpContext.Current.Session["Uid"]);
        }
        else {
            return  0;
        }
    }

    public static void ShowMessage(string say)
    {
        // Writes the script straight into the response output.
        HttpContext.Current.Response.Write("<script>alert(\"" + say + "\")</script>");
    }
    public static void ShowMessage(string say, Page p)
    {
        // Registering through ScriptManager lets the alert run after a partial-page postback.
        ScriptManager.RegisterStartupScript(p, typeof(Page), "", "<script>alert(\"" + say + "\")</script>", false);
    }
    public static void ShowMeg(string say, Page p)
    {
        // Uses the page's own startup-script registration instead of ScriptManager.
        p.RegisterStartupScript("", "<script>alert(\"" + say + "\")</script>");
    }
    public static string FormatSexShow(string s)
    {
        // Only "0" maps to the first label; any other value, including null, gets the second.
        if (s == "0")
        {
            return "男";
        }
        else
        {
            return "女";
        }
    }
    public static string FormatStudySegmentShow(string s)
    {
        if (s == "0")
        {
            return "初中";
        }
        else
        {
            return "高中";
        }
    }
    public static string FormatShow(string s)
    {
        if (s == "0")
        {
            return "是";
        }
        else
        {
            return "否";
        }
    }
    public static DataTable UseCache(string cacheName, DataTable dt)
    {
        // When the name is cached, the cached table is returned and the dt argument is ignored.
        if (HttpContext.Current.Cache[cacheName] != null)
        {
            return (DataTable)HttpContext.Current.Cache[cacheName];
        }
        else
        {
            // The entry expires one day after insertion, with no sliding renewal.
            System.Web.HttpRuntime.Cache.Insert(cacheName, dt, null, DateTime.Now.AddDays(1), System.Web.Caching.Cache.NoSlidingExpiration);
            return dt;
        }
    }
    #region -- 数据压缩 --


    #region Compress 压缩数据 返回压缩后的数据

    /// <summary>
                   /// 压缩数据
                   /// </summary>
                   /// <param name="data">需要压缩的Byte数组</param>
                   /// <returns></returns>
    public static byte[] Compress(byte[] data)
    {
        MemoryStream ms = new MemoryStream();
        // leaveOpen is true so ms can still be read after the gzip stream is closed.
        System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(ms, CompressionMode.Compress, true);
        zipStream.Write(data, 0, data.Length);
        // Closing flushes the final compressed block and gzip footer, so it must come before
        // ToArray.
        zipStream.Close();
        return ms.ToArray();
    }

    #endregion

    #region Decompress 解压数据

    /// <summary>
    /// 解压数据
    /// </summary>
    /// <param name="data">压缩过的数据</param>
    /// <returns></returns>
    public static byte[] Decompress(byte[] data)
    {
        MemoryStream streamIn = new MemoryStream();
        streamIn.Write(data, 0, data.Length);
        // Rewinding is needed because the write leaves the position at the end, where the gzip
        // reader would find no data.
        streamIn.Position = 0;

        System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(streamIn, CompressionMode.Decompress, true);
        MemoryStream streamOut = new MemoryStream();
        byte[] buffer = new byte[1024];

        while (true)
        {
            int read = zipStream.Read(buffer, 0, buffer.Length);
            // Reads 1024-byte chunks until Read returns 0 at the end of the decompressed data.
            if (read <= 0)
                break;
            streamOut.Write(buffer, 0, read);
        }
        zipStream.Close();
        return streamOut.ToArray();
    }
    #endregion
    #endregion    
}
