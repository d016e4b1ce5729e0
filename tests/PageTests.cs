/*
 * Integration tests that drive the running site over HTTP. One HttpClient keeps the session
 * cookie, and the field page holds the last HTML returned. SignIn follows the sign-in redirect, so
 * page starts as the first render. Post rebuilds the WebForms form from that HTML, overrides the
 * given fields, posts back, and replaces page. Assertions check the rendered markup: client id
 * cells, option lists, dates relative to today that match the sample data, and error texts. Sql
 * changes the database partway through a test.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Drives the page that ./start.sh serves, on its sample data.
public class PageTests
{
    /// <summary>
    /// The CookieContainer keeps the ASP.NET session cookie, so the signed-in user carries over
    /// between calls. xUnit creates a new instance for each test, so every test signs in again.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    string page;

    /// <summary>
    /// Example: Day(-7) is the date a week ago in the page's dd-MM-yyyy layout.
    /// </summary>
    static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd-MM-yyyy");

    /// <summary>
    /// Admin "Y" signs in as ADMIN1 and anything else as C001, both in GRP1 of XP1.
    /// </summary>
    async Task SignIn(string admin) => page = await client.GetStringAsync("SignIn.axd?UserId=" + (admin == "Y" ? "ADMIN1" : "C001") + "&GroupId=GRP1&XPlazaGroupId=XP1&Admin=" + admin);

    async Task<HttpResponseMessage> Post(params string[] nameValues)
    {
        // Only hidden and text inputs are copied. No button is sent unless nameValues names one,
        // which makes it the postback source.
        var form = Regex.Matches(page, "<input[^>]*type=\"(hidden|text)\"[^>]*>").ToDictionary(m => Attr(m.Value, "name"), m => Attr(m.Value, "value"));
        foreach (Match m in Regex.Matches(page, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
            form[m.Groups[1].Value] = Regex.Match(m.Value, "<option (selected=\"selected\" )?value=\"([^\"]*)\"").Groups[2].Value;
        for (int i = 0; i < nameValues.Length; i += 2)
            form[nameValues[i]] = nameValues[i + 1];
        var response = await client.PostAsync("MF_frmClientWise.aspx", new FormUrlEncodedContent(form));
        page = await response.Content.ReadAsStringAsync();
        return response;
    }

    /// <summary>
    /// The value is HTML-decoded, so &amp;#39; posts back as an apostrophe. A missing attribute
    /// gives an empty string.
    /// </summary>
    static string Attr(string tag, string name) => WebUtility.HtmlDecode(Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value);

    /// <summary>
    /// Blocks until psql exits. The SQL sits inside single quotes on the shell line.
    /// </summary>
    static void Sql(string sql) => Process.Start("su", new[] { "postgres", "-c", "psql -q -d mf -c '" + sql + "'" })!.WaitForExit();

    /// <summary>
    /// Also matches cells hidden with a style, so a client search still yields one entry per row.
    /// </summary>
    string[] ClientCells() => Regex.Matches(page, "<td[^>]*>(C\\d+)</td>").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public async Task OpensAsClientAndAsAdmin()
    {
        await SignIn("N");
        Assert.Contains("<h2>Mutual Fund - My Dividends</h2>", page);
        // The From date defaults to seven days back and the To date to today.
        Assert.Contains("value=\"" + Day(-7) + "\" maxlength=\"10\" name=\"txtFromDate$txtDate\"", page);
        Assert.Contains("value=\"" + Day(0) + "\" maxlength=\"10\" name=\"txtToDate$txtDate\"", page);
        Assert.Matches("\"0\">All</option>\\s*<option value=\"A01\">Alpha Mutual Fund</option>\\s*<option value=\"B01\">Beta Mutual Fund</option>\\s*</select>", page);
        // Before searching, a client sees neither the Excel image nor the client id search.
        Assert.DoesNotContain("imgExcel", page);
        Assert.DoesNotContain("divClientId", page);

        await SignIn("Y");
        Assert.Contains("<h2>Mutual Fund - Client Wise</h2>", page);
        Assert.Matches("<div id=\"divClientId\">[\\s\\S]*\"GRP1\">GRP1</option>\\s*<option value=\"GRP2\">", page);
    }

    [Fact]
    public async Task ClientSearchGivesOwnRowsWithClientAndGroupHiddenAndPages()
    {
        await SignIn("N");
        await Post("btnSubmit", "Submit");
        Assert.Equal(Enumerable.Repeat("C001", 10), ClientCells());
        // Twenty hidden cells means two per row across ten rows: the hidden client and group
        // columns.
        Assert.Equal(20, Regex.Matches(page, "<td style=\"display:none;\">").Count);
        Assert.Contains("<th scope=\"col\">Scheme Name</th>", page);
        // For a payout row the units cell is empty, while reinvestment rows leave the amount empty
        // instead.
        Assert.Contains("<td>Div. Payout</td><td>" + Day(-1) + "</td><td>25.0000</td><td></td><td>75.25</td>", page);
        Assert.Contains("id=\"imgPrint\"", page);

        // The grid's Page$2 argument shows the remaining 2 of the 12 rows.
        await Post("__EVENTTARGET", "grdDividendHistory", "__EVENTARGUMENT", "Page$2");
        Assert.Equal(2, ClientCells().Length);
        Assert.Contains("<td>" + Day(-7) + "</td>", page);
    }

    [Fact]
    public async Task SearchFiltersByTypeAmcAndSchemeNameWithApostrophe()
    {
        await SignIn("N");
        // Matches only because apostrophes are doubled on both sides of the comparison.
        await Post("btnSubmit", "Submit", "ddlSelectType", "DR", "ddlAMCName", "A01", "txtSchemeName", "children's");
        Assert.Single(ClientCells());
        Assert.Contains("<td>Alpha Children&#39;s Fund</td><td>Dividend Reinvestment</td><td>" + Day(0) + "</td><td>21.8000</td><td>1.1468</td><td></td>", page);
    }

    [Fact]
    public async Task ClearResetsTheForm()
    {
        await SignIn("N");
        await Post("btnSubmit", "Submit", "txtSchemeName", "Beta", "txtFromDate$txtDate", "01-01-2020");
        await Post("btnClear", "Clear");
        Assert.Empty(ClientCells());
        Assert.DoesNotContain("imgExcel", page);
        Assert.Contains("name=\"txtSchemeName\" id=\"txtSchemeName\" />", page);
        // Both date boxes show today after Clear.
        Assert.Equal(2, Regex.Matches(page, "value=\"" + Day(0) + "\" maxlength").Count);
    }

    [Fact]
    public async Task ExcelHoldsEveryMatchingRowWithoutClientColumns()
    {
        await SignIn("N");
        await Post("btnSubmit", "Submit");
        // An image-button click is posted as its .x and .y coordinates.
        var response = await Post("imgExcel.x", "5", "imgExcel.y", "5");
        Assert.EndsWith(".xls", response.Content.Headers.ContentDisposition.FileName);
        // The export holds all 12 matching rows, not just the 10 on the grid's first page.
        Assert.Equal(12, Regex.Matches(page, "<td>(Alpha|Beta) Mutual Fund</td>").Count);
        Assert.DoesNotContain("C001", page);
        Assert.EndsWith("</table>\n</div>", page.TrimEnd());
    }

    [Fact]
    public async Task FailedSearchAndExportShowTheError()
    {
        await SignIn("N");
        await Post("btnSubmit", "Submit");
        // Renaming the table makes the next query fail, and finally renames it back for the other
        // tests.
        Sql("ALTER TABLE mf_dividend RENAME TO mf_off");
        try
        {
            await Post("btnSubmit", "Submit");
            Assert.Contains(">42P01: relation \"mf_dividend\" does not exist</span>", page);
            Assert.Empty(ClientCells());
            await Post("imgExcel.x", "5", "imgExcel.y", "5");
            Assert.Contains(">42P01: relation \"mf_dividend\" does not exist</span>", page);
        }
        finally
        {
            Sql("ALTER TABLE mf_off RENAME TO mf_dividend");
        }
    }

    [Fact]
    public async Task AdminSearchesByClientId()
    {
        await SignIn("Y");
        await Post("btnSubmit", "Submit");
        // With no client id, the admin gets rows for both clients C001 and C002.
        Assert.Equal(new[] { "C001", "C002" }, ClientCells().Distinct().Order());

        // An unknown client id shows the validation message and no rows.
        await Post("btnSubmit", "Submit", "ClientIdSearchUC$txtClientId", "X999");
        Assert.Contains(">Client Id does not exist in the selected Group Id.</span>", page);
        Assert.Empty(ClientCells());

        await Post("btnSubmit", "Submit", "ClientIdSearchUC$txtClientId", "C003");
        Assert.Equal(new[] { "C003" }, ClientCells());
        // Validation moved the group drop-down to GRP2, the group of C003.
        Assert.Contains("<option selected=\"selected\" value=\"GRP2\">", page);
    }
}
