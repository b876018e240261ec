/*
 * Drives the identifier and attribute grids of a subject page through add, delete and save, and
 * checks both the rendered rows and the rows left in the work database. Grid edits stay pending
 * until save, with row classes ending in _new or _del. A saved delete keeps the database row with
 * IsValid 0. The site is shared by the whole collection, so each test stores its own subject with
 * its own code.
 */
using Xunit;

namespace SubjectDirectory.Tests;

[Collection("site")]
public class GridTests(Site site)
{
    /// <summary>
    /// Name prefixes of the controls inside the identifier grid (I) and the attribute grid (A).
    /// </summary>
    private const string I = "SubjectDetail$SubjectIdentifier$";
    private const string A = "SubjectDetail$SubjectAttribute$";

    [Fact]
    public void IdentifiersAreAddedDeletedAndStoredOnSave()
    {
        int id = site.WorkDb.AddSubject("ForeignPO", "1-IDS", "Ids", "ACTIVE", "Tradename", "Ids", "Country", "DE", "SubjectIdentifier.TIGER", "4242");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        browser.Post(I + "AddButton", (I + "SystemDropDownList", "SubjectIdentifier.SIEBEL"), (I + "IdentifierTextBox", "bad value"));
        Assert.Contains("Identifikátor není ve správném formátu.", browser.Page);
        Assert.Null(browser.Row("SIEBEL"));

        browser.Post(I + "AddButton", (I + "SystemDropDownList", "SubjectIdentifier.SIEBEL"), (I + "IdentifierTextBox", "1-NEW42"));
        Assert.EndsWith("_new", browser.RowClass("SIEBEL"));

        // Delete$0 targets the first grid row, the stored identifier, since the pending new row is
        // listed after it.
        browser.Post(I + "SubjectIdentifierGrid|Delete$0");
        Assert.EndsWith("_del", browser.RowClass("TIGER"));
        // A row marked for deletion still shows its value, followed by an empty cell.
        Assert.Contains("<td>4242</td><td></td>", browser.Row("TIGER"));

        browser.Post("SaveButton");
        // A new Browser has a new cookie container, so the reload starts a fresh session and reads
        // only what save stored.
        browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        Assert.Contains("<td>1-NEW42</td>", browser.Row("SIEBEL"));
        Assert.Null(browser.Row("TIGER"));
        var tiger = site.WorkDb.Attribute(id, "SubjectIdentifier.TIGER").Single();
        // SQLite returns integers as long, hence 0L; a ValidTo text is expected on the invalidated
        // row.
        Assert.Equal(0L, tiger[2]);
        Assert.NotNull(tiger[3] as string);
    }

    [Fact]
    public void TabsOfOneSessionKeepTheirOwnSubjects()
    {
        int first = site.WorkDb.AddSubject("ForeignPO", "1-TAB1", "Tab1", "ACTIVE", "Tradename", "Tab1", "Country", "DE", "SubjectIdentifier.TIGER", "1111");
        int second = site.WorkDb.AddSubject("ForeignPO", "1-TAB2", "Tab2", "ACTIVE", "Tradename", "Tab2", "Country", "DE", "SubjectIdentifier.TIGER", "2222");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + first);
        // Tab shares the cookies but keeps its own page, so the server holds two pages of one
        // session with different subjects.
        browser.Tab().Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + second);

        // This post comes from the first tab's page, so it must act on the first subject even
        // though the second was loaded later.
        browser.Post(I + "SubjectIdentifierGrid|Delete$0");
        Assert.Contains("<td>1111</td>", browser.Row("TIGER"));

        browser.Post("SaveButton", ("SubjectDetail$ForeignPO$TradenameTextBox", "Tab1 New"));
        Assert.Equal("Tab1 New", site.WorkDb.Value(first, "Tradename"));
        Assert.Null(site.WorkDb.Value(first, "SubjectIdentifier.TIGER"));
        Assert.Equal("Tab2", site.WorkDb.Value(second, "Tradename"));
        Assert.Equal("2222", site.WorkDb.Value(second, "SubjectIdentifier.TIGER"));
    }

    [Fact]
    public void AttributesAreAddedDeletedAndStoredOnSave()
    {
        int id = site.WorkDb.AddSubject("ForeignPO", "1-ATTR", "Attr", "ACTIVE", "Tradename", "Attr", "Country", "DE", "Subsegment", "Large");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        Assert.NotNull(browser.Row("Subsegment"));

        browser.Post(A + "AddButton", (A + "AttributeDropDownList", "Segment"), (A + "ValueTextBox", "SME"));
        Assert.EndsWith("_new", browser.RowClass("Segment"));

        browser.Post(A + "AddButton", (A + "AttributeDropDownList", "IC"), (A + "ValueTextBox", "abc"));
        Assert.Contains("Hodnota není ve správném formátu.", browser.Page);
        Assert.Null(browser.Row("IČ"));

        // The grid lists the attributes as stored: Tradename, Country, Subsegment, then Segment.
        browser.Post(A + "SubjectAttributeGrid|Delete$2");
        Assert.EndsWith("_del", browser.RowClass("Subsegment"));

        browser.Post("SaveButton");
        Assert.Null(browser.Row("Subsegment"));
        browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        Assert.Equal("SME", browser.Value("SubjectDetail$SegmentTextBox"));
        // Value gives an empty string when the input is rendered without a value attribute, and
        // null only when there is no such input.
        Assert.Equal("", browser.Value("SubjectDetail$SubsegmentTextBox"));
        Assert.Null(browser.Row("Subsegment"));
        Assert.Equal("SME", site.WorkDb.Value(id, "Segment"));
        Assert.Equal(0L, site.WorkDb.Attribute(id, "Subsegment").Single()[2]);
    }
}
