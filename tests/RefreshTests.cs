/*
 * Tests the refresh button that takes the subject's record from the external database. Values
 * found there replace the name, segment and status and are written at once, and unsaved edits are
 * dropped. A missing record or a failing import leaves both the page and the database as they
 * were.
 */
using Xunit;

namespace SubjectDirectory.Tests;

[Collection("site")]
public class RefreshTests(Site site)
{
    private const string D = "SubjectDetail$";

    [Fact]
    public void RefreshTakesOverTheCrmRecord()
    {
        int id = site.WorkDb.AddSubject("ForeignPO", "1-CRM", "Old Name", "ACTIVE", "Tradename", "Old", "Country", "DE", "Segment", "Corporate", "LEI", "LEI-1");
        // The record is keyed by the identifier code and by an identifier equal to the subject
        // code given to AddSubject.
        site.ExternalDb.Query("INSERT INTO CrmRecord (IdentifierCode, Identifier, Name, Status) VALUES ('SubjectIdentifier.SIEBEL', '1-CRM', 'New Name', 'INACTIVE')");
        site.ExternalDb.Query("INSERT INTO CrmRecordAttribute SELECT Id, 'Segment', 'Retail' FROM CrmRecord WHERE Identifier = '1-CRM'");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        // The typed tradename is posted but never saved, so after the refresh the stored Old must
        // be shown again.
        browser.Post("image:" + D + "RefreshButton", (D + "ForeignPO$TradenameTextBox", "Unsaved"));

        Assert.Equal("New Name", browser.Value(D + "NameTextBox"));
        Assert.Equal("Retail", browser.Value(D + "SegmentTextBox"));
        Assert.Equal("Neaktivní", browser.Value(D + "StatusTextBox"));
        Assert.Equal("Old", browser.Value(D + "ForeignPO$TradenameTextBox"));
        // No save was pressed, so these checks show that the refresh itself writes the work
        // database.
        Assert.Equal("New Name", site.WorkDb.Query("SELECT Name FROM Subject WHERE Id = @p0", id)[0][0]);
        Assert.Equal("Retail", site.WorkDb.Value(id, "Segment"));
        Assert.Equal("Old", site.WorkDb.Value(id, "Tradename"));
        Assert.Contains("<td>Retail</td>", browser.Row("Segment"));

        // The attributes grid holds the refreshed subject's objects: Tradename, Country, Segment, LEI.
        browser.Post(D + "SubjectAttribute$SubjectAttributeGrid|Delete$3");
        browser.Post("SaveButton");
        Assert.Equal(0L, site.WorkDb.Attribute(id, "LEI").Single()[2]);
        browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        Assert.Equal("Retail", browser.Value(D + "SegmentTextBox"));
    }

    [Fact]
    public void NoRecordOrFailingImportChangesNothing()
    {
        int id = site.WorkDb.AddSubject("ForeignPO", "1-NOCRM", "Kept", "ACTIVE", "Tradename", "Kept", "Country", "DE");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        browser.Post("image:" + D + "RefreshButton");
        Assert.Equal("Kept", browser.Value(D + "NameTextBox"));
        Assert.Equal("Kept", site.WorkDb.Query("SELECT Name FROM Subject WHERE Id = @p0", id)[0][0]);

        // Renaming the table makes the import query fail; finally restores it because the external
        // database is shared by the whole collection.
        site.ExternalDb.Query("ALTER TABLE CrmRecord RENAME TO CrmRecordAway");
        try
        {
            browser.Post("image:" + D + "RefreshButton", (D + "ForeignPO$TradenameTextBox", "Typed"));
        }
        finally
        {
            site.ExternalDb.Query("ALTER TABLE CrmRecordAway RENAME TO CrmRecord");
        }
        Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
        Assert.Equal("Kept", browser.Value(D + "NameTextBox"));
        // Unlike a successful refresh, a failed one keeps the typed, unsaved value.
        Assert.Equal("Typed", browser.Value(D + "ForeignPO$TradenameTextBox"));
        // The import error is written to the site's log file in App_Data.
        Assert.Contains("no such table: CrmRecord", File.ReadAllText(Path.Combine(site.Root, "App_Data", "SubjectDirectory.log")));
    }
}
