/*
 * Integration tests that open the subject detail page through a browser from the shared "site"
 * fixture and check what it renders. One test stores subjects in the work database and a
 * beneficial owner in the external database, then reads field values, dropdown selections and
 * table rows from the page. The other checks the error responses for a non-numeric or missing
 * SubjectId.
 */
using System.Net;
using Xunit;

namespace SubjectDirectory.Tests;

[Collection("site")]
public class ViewTests(Site site)
{
    /// <summary>
    /// Prefix of the detail form's control names, so each lookup joins it with a control's own
    /// name, such as D + "NameTextBox".
    /// </summary>
    private const string D = "SubjectDetail$";

    [Fact]
    public void ShowsStoredSubjectWithItsPanelsAndGrids()
    {
        // After type, code, name and status, AddSubject takes name/value pairs; IdentityDocument
        // is given twice, and the test expects both documents as separate rows.
        int id = site.WorkDb.AddSubject("LocalPO", "1-VIEW", "Alfa s.r.o.", "INACTIVE",
            "Segment", "Corporate", "GAMS", "Y", "ContractsRegister", "N", "CountryOfRisk", "DE", "CreditRiskStatus", "WATCH",
            "PrimaryCare.Business", "<Employee><Code>E1</Code><Name>Jan Novák</Name></Employee>",
            "PrimaryCare.RiskAnalyst", "<Employee><Name>Eva Malá</Name></Employee>",
            "IC", "12345678", "LegalForm", "112", "SubjectIdentifier.TIGER", "4711",
            "ResidenceAddress", "<Address><Street>Hlavní</Street><City>Praha</City><CountryCode>CZ</CountryCode></Address>",
            "IdentityDocument", "<Document><Type>OP</Type><Number>111</Number><Primary>false</Primary></Document>",
            "IdentityDocument", "<Document><Type>PAS</Type><Number>222</Number><Primary>true</Primary></Document>");
        // The beneficial owner is keyed by the new subject id, and the page is expected to list it
        // as a row.
        site.ExternalDb.Query("INSERT INTO BeneficialOwner VALUES (@p0, 'SD', 7, 'Petr Malý', '800101/1234')", id);
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        Assert.Equal(HttpStatusCode.OK, browser.Status);
        Assert.Equal("Alfa s.r.o.", browser.Value(D + "NameTextBox"));
        Assert.Equal("1-VIEW", browser.Value(D + "CodeTextBox"));
        // The stored code INACTIVE is shown as a localized label, and the next check expects it in
        // red.
        Assert.Equal("Neaktivní", browser.Value(D + "StatusTextBox"));
        Assert.Contains("color:Red", browser.Input(D + "StatusTextBox"));
        Assert.Equal("01.05.2024 10:00:00", browser.Value(D + "StatusDateTextBox"));
        Assert.Equal("Corporate", browser.Value(D + "SegmentTextBox"));
        Assert.Equal("4711", browser.Value(D + "CocunutTextBox"));
        Assert.Equal("Ano", browser.Value(D + "GAMSKlientTextBox"));
        Assert.Equal("Ne", browser.Value(D + "ContractsRegisterTextBox"));
        // No value was stored for this field, so the box is empty.
        Assert.Equal("", browser.Value(D + "SbeTextBox"));
        Assert.Equal("DE", browser.Selected(D + "CountryOfRiskDropDownList"));
        Assert.Equal("WATCH", browser.Selected(D + "CRSStatusDropDownList"));
        // An employee with a Code is shown as "Code - Name"; the analyst has no Code, so only the
        // name appears.
        Assert.Equal("E1 - Jan Novák", browser.Value(D + "PrimaryCareBusinessTextBox"));
        Assert.Equal("Eva Malá", browser.Value(D + "PrimaryCareRiskAnalystTextBox"));
        Assert.Equal("LocalPO", browser.Selected(D + "SubjectTypeDropDownList"));
        Assert.Equal("12345678", browser.Value(D + "LocalPO$ICTextBox"));
        Assert.Equal("112", browser.Selected(D + "LocalPO$LegalFormDropDownList"));
        // Only the panel for the selected subject type is rendered, so the inputs of other types
        // are absent and Input returns null.
        Assert.Null(browser.Input(D + "Bank$ICTextBox"));
        Assert.Null(browser.Input(D + "LocalFO$RCTextBox"));
        Assert.NotNull(browser.Row("TIGER"));
        Assert.Equal("Hlavní", browser.Value(D + "ResidenceAddress$StreetTextBox"));
        Assert.Equal("CZ", browser.Selected(D + "ResidenceAddress$CountryDropDownList"));
        // Only the document stored with Primary true gets a row class ending in _sel.
        Assert.EndsWith("_sel", browser.RowClass("PAS"));
        Assert.DoesNotContain("_sel", browser.RowClass("OP"));
        Assert.NotNull(browser.Row("Petr Malý"));

        // A subject with no extra attributes checks the defaults: an ACTIVE label that is not red,
        // NONE for country of risk and empty grid cells rendered as &nbsp;.
        int other = site.WorkDb.AddSubject("Bank", "1-VIEW2", "Banka a.s.", "ACTIVE");
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + other);
        Assert.Equal("Aktivní", browser.Value(D + "StatusTextBox"));
        Assert.DoesNotContain("color:Red", browser.Input(D + "StatusTextBox"));
        Assert.Equal("NONE", browser.Selected(D + "CountryOfRiskDropDownList"));
        Assert.Contains("<td>&nbsp;</td><td>&nbsp;</td>", browser.Page);
    }

    [Fact]
    public void WrongSubjectIdAndMissingSubjectGiveErrors()
    {
        var browser = site.Browser();
        // A non-numeric id is expected to fail with a 500 whose page names FormatException.
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=abc");
        Assert.Equal(HttpStatusCode.InternalServerError, browser.Status);
        Assert.Contains("FormatException", browser.Page);

        // A missing SubjectId is requested from two separate browsers, and only the second
        // response is checked.
        site.Browser().Get("Web/DisplaySubjectDetail.aspx");
        browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx");
        Assert.Equal(HttpStatusCode.InternalServerError, browser.Status);
        Assert.Contains("ActualSubject == null", browser.Page);
    }
}
