/*
 * Runs against a site copy configured with the work database disconnected: the subject page must
 * show the notice, a disabled type list and no name field, and save must answer normally without
 * writing.
 */
using System.Net;
using Xunit;

namespace SubjectDirectory.Tests;

public class DisconnectedTests(DisconnectedSite site) : IClassFixture<DisconnectedSite>
{
    [Fact]
    public void DisconnectedPageShowsNoticeAndSaveWritesNothing()
    {
        int id = site.WorkDb.AddSubject("LocalPO", "1-OFF", "Off", "ACTIVE", "IC", "12345678");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        Assert.Equal(HttpStatusCode.OK, browser.Status);
        Assert.Contains("Pracovní databáze je odpojena.", browser.Page);
        Assert.Contains("<select disabled=\"disabled\" name=\"SubjectDetail$SubjectTypeDropDownList\"", browser.Page);
        Assert.Null(browser.Value("SubjectDetail$NameTextBox"));

        browser.Post("SaveButton");

        Assert.Equal(HttpStatusCode.OK, browser.Status);
        Assert.DoesNotContain("<li>", browser.Page);
        // AddSubject wrote exactly one subject and one attribute, so counts of one show that the
        // save stored nothing.
        Assert.Single(site.WorkDb.Query("SELECT * FROM SubjectAttribute"));
        Assert.Single(site.WorkDb.Query("SELECT * FROM Subject"));
    }
}
