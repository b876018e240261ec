/*
 * Loads subjects through HostPage.aspx, which the fixture copies into the site. Checks how its
 * query string picks the subject and sets the panels read-only, disabled or without refresh.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace SubjectDirectory.Tests;

[Collection("site")]
public class HostPageTests(Site site)
{
    private const string D = "SubjectDetail$";

    [Fact]
    public void LoadSubjectFindsTheSubjectByEachKindOfSource()
    {
        int id = site.WorkDb.AddSubject("ForeignPO", "1-HOST", "Host Ltd", "ACTIVE", "SubjectIdentifier.SIEBEL", "1-HOST99", "SubjectIdentifier.TIGER", "909090");
        // An empty Source takes Id as the subject id, an identifier code as Source matches Id
        // against that identifier, and LOCAL needs System to name the identifier system.
        foreach (string query in new[] { "Source=&Id=" + id, "Source=SubjectIdentifier.SIEBEL&Id=1-HOST99", "Source=LOCAL&Id=909090&System=TIGER" })
        {
            var browser = site.Browser();
            browser.Get("HostPage.aspx?" + query);
            Assert.Equal("Host Ltd", browser.Value(D + "NameTextBox"));
        }

        var local = site.Browser();
        local.Get("HostPage.aspx?Source=LOCAL&Id=909090");
        // Without System the page fails with an ArgumentException that names ExternalSystem, and
        // Read keeps that error page as Page.
        Assert.Equal(HttpStatusCode.InternalServerError, local.Status);
        Assert.Contains("ArgumentException", local.Page);
        Assert.Contains("ExternalSystem", local.Page);
    }

    [Fact]
    public void ReadOnlyDisabledAndNoRefreshSettingsReachThePanels()
    {
        int id = site.WorkDb.AddSubject("ForeignPO", "1-SET", "Set", "ACTIVE", "Tradename", "Set", "IC", "X1", "Country", "DE", "SubjectIdentifier.TIGER", "5151");
        var browser = site.Browser();
        browser.Get("HostPage.aspx?Source=&Id=" + id + "&ReadOnly=1");
        // Picks every text input and select tag whose markup mentions ForeignPO, that is, the
        // fields of that panel.
        var fields = Regex.Matches(browser.Page, "<(input type=\"text\"|select)[^>]*ForeignPO[^>]*>").Select(match => match.Value).ToList();
        Assert.Equal(3, fields.Count);
        Assert.All(fields, field => Assert.Matches("readonly=|disabled=", field));
        Assert.DoesNotContain("SubjectIdentifierInputTable", browser.Page);
        Assert.Contains("RefreshButton", browser.Page);

        // EditButton lifts the read-only state within the same session and brings back the
        // identifier input table.
        browser.Post("EditButton");
        fields = Regex.Matches(browser.Page, "<(input type=\"text\"|select)[^>]*ForeignPO[^>]*>").Select(match => match.Value).ToList();
        Assert.Equal(3, fields.Count);
        Assert.All(fields, field => Assert.DoesNotMatch("readonly=|disabled=", field));
        Assert.Contains("SubjectIdentifierInputTable", browser.Page);

        int unknown = site.WorkDb.AddSubject("Unknown", "1-SETU", "Set", "ACTIVE", "BirthPlace", "Brno");
        browser = site.Browser();
        browser.Get("HostPage.aspx?Source=&Id=" + unknown + "&ReadOnly=1");
        Assert.Contains("readonly=", browser.Input(D + "Unknown$BirthPlaceTextBox"));

        browser = site.Browser();
        // Enabled=0 disables the fields and turns the identifier rows read-only with an empty last
        // cell, and DisableRefresh=1 drops the refresh button.
        browser.Get("HostPage.aspx?Source=&Id=" + id + "&Enabled=0&DisableRefresh=1");
        fields = Regex.Matches(browser.Page, "<(input type=\"text\"|select)[^>]*ForeignPO[^>]*>").Select(match => match.Value).ToList();
        Assert.All(fields, field => Assert.Contains("disabled=\"disabled\"", field));
        Assert.EndsWith("_readonly", browser.RowClass("TIGER"));
        Assert.Contains("<td>5151</td><td></td>", browser.Row("TIGER"));
        Assert.DoesNotContain("RefreshButton", browser.Page);

        browser.Post("SaveButton");
        // On a disabled page save only reports not saved, and the stored tradename stays as added.
        Assert.Contains(">not saved<", browser.Page);
        Assert.Equal("Set", site.WorkDb.Value(id, "Tradename"));
    }
}
