/*
 * Site copies the repository's src tree to a temporary directory, starts it through start.sh on
 * its own port and waits until it answers. Browser plays one user's session, with cookies and form
 * posts built from the returned HTML. Db reads and writes the copy's SQLite files directly. Tests
 * get a Site through the site collection, or a DisconnectedSite as a class fixture, store subjects
 * with Db, drive pages with Browser and check both. Dispose stops the process tree.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

namespace SubjectDirectory.Tests;

/// <summary>
/// A copy of the built site with fresh databases, started with the README's start.sh.
/// </summary>
public class Site : IDisposable
{
    /// <summary>
    /// Found once per run by walking up from the test binaries to the directory holding start.sh.
    /// </summary>
    public static readonly string Repo = FindRepo();
    public string Root { get; }
    public string Url { get; }
    public Db WorkDb { get; }
    public Db ExternalDb { get; }
    private readonly Process process;

    /// <summary>
    /// Each kind of site has its own port, 18180 here and 18190 for DisconnectedSite, so two copies
    /// never share one.
    /// </summary>
    public Site() : this(18180, false) { }

    protected Site(int port, bool disconnected)
    {
        Root = Directory.CreateTempSubdirectory("site").FullName;
        // Copy leaves out obj and any .db or .log file, so the copy starts without the
        // repository's databases or log.
        Copy(Path.Combine(Repo, "src"), Root);
        // HostPage.aspx comes from the test build output, not from src.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "HostPage.aspx"), Path.Combine(Root, "HostPage.aspx"));
        if (disconnected)
        {
            string config = Path.Combine(Root, "web.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"WorkDBDisconnected\" value=\"false\"", "key=\"WorkDBDisconnected\" value=\"true\""));
        }
        Url = $"http://127.0.0.1:{port}/";
        var start = new ProcessStartInfo("bash", Path.Combine(Repo, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        // The copy's folder and the port are passed to start.sh in these variables.
        start.Environment["SITE"] = Root;
        start.Environment["PORT"] = port.ToString();
        process = Process.Start(start);
        // Empty handlers with asynchronous reading keep draining the redirected output, so the
        // child cannot block on a full pipe.
        process.OutputDataReceived += (s, e) => { };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        WorkDb = new Db(Path.Combine(Root, "App_Data", "SubjectDirectory.db"));
        ExternalDb = new Db(Path.Combine(Root, "App_Data", "External.db"));
        // The first request compiles the markup; the page without a subject answers with an error.
        var deadline = DateTime.Now.AddMinutes(4);
        // Get returns an empty page while the server refuses connections, so polling goes on;
        // odpojena appears in the disconnected site's notice.
        while (new Browser(Url).Get("Web/DisplaySubjectDetail.aspx") is var page && !page.Contains("ActualSubject == null") && !page.Contains("odpojena"))
        {
            // Fails when four minutes pass or start.sh exits before either marker appears.
            Assert.True(DateTime.Now < deadline && !process.HasExited, "the site did not start");
            Thread.Sleep(1000);
        }
    }

    public Browser Browser() => new Browser(Url);

    public void Dispose()
    {
        // Kill(true) ends the whole process tree, including any children of the bash process.
        process.Kill(true);
        process.WaitForExit();
    }

    private static void Copy(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string relative = Path.GetRelativePath(from, file);
            // Paths are relative to src, so StartsWith("obj") skips the top-level obj folder and
            // anything else whose path begins with those letters.
            if (relative.StartsWith("obj") || relative.EndsWith(".db") || relative.EndsWith(".log"))
                continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(to, relative)));
            File.Copy(file, Path.Combine(to, relative));
        }
    }

    private static string FindRepo()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start.sh")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }
}

public class DisconnectedSite : Site
{
    public DisconnectedSite() : base(18190, true) { }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>
/// One user's session with the site: gets pages and posts their forms back as a browser does.
/// </summary>
public class Browser
{
    private readonly HttpClient client;
    private Uri address;
    public string Page { get; private set; }
    public HttpStatusCode Status { get; private set; }

    public Browser(string url)
    {
        // The cookie container keeps the session cookie between requests, and tabs made by Tab
        // share it.
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(url) };
    }

    private Browser(HttpClient client) => this.client = client;

    /// <summary>Another tab of the same session.</summary>
    public Browser Tab() => new Browser(client);

    public string Get(string path)
    {
        // address is remembered so that Post can resolve the form's action relative to the page it
        // came from.
        address = new Uri(client.BaseAddress, path);
        try
        {
            return Read(client.GetAsync(address).Result);
        }
        catch (AggregateException)
        {
            // A failed request, such as a refused connection while the site starts, leaves an
            // empty Page and the previous Status.
            return Page = "";
        }
    }

    /// <summary>
    /// Posts the form with its current values, the changes, and the button pressed: a submit
    /// button's name, an image button's name with "image:" before it, or a postback target with
    /// its argument after "|".
    /// </summary>
    public string Post(string button, params (string Name, string Value)[] changes)
    {
        // Starts from what the current page would submit, then overrides that with the given
        // changes.
        var fields = Fields();
        foreach (var change in changes)
            fields[change.Name] = change.Value;
        if (button.StartsWith("image:"))
        {
            // Browsers send an image button as its click coordinates, name.x and name.y, and the
            // server reads the press from them.
            fields[button[6..] + ".x"] = "1";
            fields[button[6..] + ".y"] = "1";
        }
        else if (button.Contains('|'))
        {
            // For "SubjectDetail$SubjectTypeDropDownList|" the target is the list and the argument
            // is empty.
            fields["__EVENTTARGET"] = button.Split('|')[0];
            fields["__EVENTARGUMENT"] = button.Split('|')[1];
        }
        else if (button != "")
            fields[button] = "x";
        // The action is HTML-decoded, since &amp; may stand in its query, then resolved against
        // the current address; if no form is found, it resolves to the current address.
        address = new Uri(address, WebUtility.HtmlDecode(Regex.Match(Page, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value));
        return Read(client.PostAsync(address, new FormUrlEncodedContent(fields)).Result);
    }

    private string Read(HttpResponseMessage response)
    {
        Status = response.StatusCode;
        // Error statuses are read too, so the text of a 500 page can be checked.
        return Page = response.Content.ReadAsStringAsync().Result;
    }

    private Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string> { ["__EVENTTARGET"] = "", ["__EVENTARGUMENT"] = "" };
        foreach (Match input in Regex.Matches(Page, "<input[^>]*>"))
        {
            string type = Attribute(input.Value, "type") ?? "text";
            string name = Attribute(input.Value, "name");
            // As a browser does, leaves out unnamed inputs, submit and image buttons, unchecked
            // boxes and disabled inputs; a checked box without a value sends on.
            if (name != null && type != "submit" && type != "image" && (type != "checkbox" || input.Value.Contains("checked")) && !input.Value.Contains("disabled"))
                fields[name] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match select in Regex.Matches(Page, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            // A list is posted only when it is enabled and one option is rendered as selected, in
            // that exact attribute order.
            if (!select.Value.StartsWith("<select disabled") && option.Success)
                fields[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
        }
        return fields;
    }

    private static string Attribute(string tag, string name)
    {
        var match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    /// <summary>The input of that name as rendered, or null.</summary>
    public string Input(string name) => Regex.Match(Page, "<input[^>]* name=\"" + Regex.Escape(name) + "\"[^>]*>") is { Success: true } m ? m.Value : null;

    /// <summary>
    /// Empty string for an input without a value attribute, null when no such input exists.
    /// </summary>
    public string Value(string name) => Input(name) is string tag ? Attribute(tag, "value") ?? "" : null;

    /// <summary>The value of the selected option of that list, or null.</summary>
    public string Selected(string name)
    {
        var select = Regex.Match(Page, "<select[^>]* name=\"" + Regex.Escape(name) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
        var option = Regex.Match(select.Groups[1].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
        return option.Success ? WebUtility.HtmlDecode(option.Groups[1].Value) : null;
    }

    /// <summary>The class of the grid row that shows the text, or null.</summary>
    public string RowClass(string text) => Row(text) is string row ? Attribute(row, "class") : null;

    /// <summary>The grid row that shows the text, or null.</summary>
    public string Row(string text)
    {
        // The row's first cell must equal the text exactly, and the lazy match ends at that row's
        // own closing tag.
        var row = Regex.Match(Page, "<tr class=\"[^\"]*\">\\s*<td>" + Regex.Escape(text) + "</td>.*?</tr>", RegexOptions.Singleline);
        return row.Success ? row.Value : null;
    }

    public string Text => WebUtility.HtmlDecode(Page);
}

/// <summary>
/// A SQLite database of the site copy.
/// </summary>
public class Db(string path)
{
    public List<object[]> Query(string sql, params object[] values)
    {
        // A connection per call means nothing is held open between the test and the site's own
        // access.
        using var connection = new SqliteConnection("Data Source=" + path);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
        using var reader = command.ExecuteReader();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>Stores a subject with attributes given as code, value, code, value...</summary>
    public int AddSubject(string type, string code, string name, string status, params string[] attributes)
    {
        // RETURNING Id gives the new subject's id, and StatusDate is the same for every stored
        // subject.
        int id = Convert.ToInt32(Query("INSERT INTO Subject (Code, Name, Status, StatusDate, SubjectTypeCode) VALUES (@p0, @p1, @p2, '2024-05-01 10:00:00', @p3) RETURNING Id", code, name, status, type)[0][0]);
        for (int i = 0; i < attributes.Length; i += 2)
            Query("INSERT INTO SubjectAttribute (SubjectId, AttributeId, Value) SELECT @p0, Id, @p1 FROM Attribute WHERE Code = @p2", id, attributes[i + 1], attributes[i]);
        return id;
    }

    /// <summary>The subject's rows of that attribute: Id, Value, IsValid, ValidTo.</summary>
    public List<object[]> Attribute(int subjectId, string code) =>
        Query("SELECT sa.Id, sa.Value, sa.IsValid, sa.ValidTo FROM SubjectAttribute sa JOIN Attribute a ON a.Id = sa.AttributeId WHERE sa.SubjectId = @p0 AND a.Code = @p1 ORDER BY sa.Id", subjectId, code);

    /// <summary>The subject's valid value of that attribute, or null.</summary>
    public string Value(int subjectId, string code) => Attribute(subjectId, code).Where(row => (long)row[2] == 1).Select(row => (string)row[1]).FirstOrDefault();
}
