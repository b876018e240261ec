/*
 * Checks saving through each subject type's panel and the rules that stop a save. Invalid fields
 * block the whole save, warnings hold it until the ignore box is ticked, and some errors stay even
 * with warnings ignored. Stored attributes that did not change must keep their database rows.
 */
using Xunit;

namespace SubjectDirectory.Tests;

[Collection("site")]
public class SaveTests(Site site)
{
    private const string D = "SubjectDetail$";

    /// <summary>
    /// Stored attributes, the fields changed (field=value) and the attributes then stored
    /// (code=value); the first stored attribute is left unchanged and must not be rewritten.
    /// </summary>
    [Theory]
    [InlineData("Bank", "IC=12345678", "TradenameTextBox=Banka Nová;LegalFormDropDownList=101;RCTextBox=800101/1234", "Tradename=Banka Nová;LegalForm=101;RC=800101/1234")]
    [InlineData("LocalPO", "IC=12345678", "TradenameTextBox=Firma Nová;LegalFormDropDownList=101", "Tradename=Firma Nová;LegalForm=101")]
    [InlineData("ForeignPO", "IC=X-1", "TradenameTextBox=Foreign Ltd;CountryDropDownList=DE", "Tradename=Foreign Ltd;Country=DE")]
    [InlineData("LocalFO", "RC=800101/1234;Forename=Jan", "SurnameTextBox=Novák;SexDropDownList=M", "Surname=Novák;Sex=M")]
    [InlineData("ForeignFO", "Forename=John;Country=GB;BirthDate=1970-02-03", "SurnameTextBox=Smith;TitleBeforeTextBox=Dr.", "Surname=Smith;TitleBefore=Dr.")]
    [InlineData("Unknown", "RC=800101/1234;Forename=Jan;Surname=Dvořák", "TitleAfterTextBox=Ph.D.;BirthPlaceTextBox=Brno", "TitleAfter=Ph.D.;BirthPlace=Brno")]
    public void EachPanelSavesItsChangedFields(string type, string stored, string changes, string expected)
    {
        // Splitting on both separators turns the stored pairs into the flat code, value list
        // AddSubject takes: "RC=800101/1234;Forename=Jan" becomes RC, 800101/1234, Forename, Jan.
        int id = site.WorkDb.AddSubject(type, "1-" + type, type, "ACTIVE", stored.Split(';', '=').ToArray());
        // The text before the first '=' is the first stored code, in that example RC.
        string unchanged = stored.Split('=')[0];
        // Keeps the row Id, so a rewrite that replaced the row would show up as a different Id.
        object unchangedRow = site.WorkDb.Attribute(id, unchanged)[0][0];
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        // Each change field=value becomes a post of that value to the control named
        // SubjectDetail$, then the type, then $ and the field.
        browser.Post("SaveButton", changes.Split(';').Select(change => (D + type + "$" + change.Split('=')[0], change.Split('=')[1])).ToArray());

        Assert.DoesNotContain("<li>", browser.Page);
        foreach (string pair in expected.Split(';'))
            Assert.Equal(pair.Split('=')[1], site.WorkDb.Value(id, pair.Split('=')[0]));
        // One row with the same Id means the unchanged attribute was neither duplicated nor
        // replaced.
        Assert.Single(site.WorkDb.Attribute(id, unchanged));
        Assert.Equal(unchangedRow, site.WorkDb.Attribute(id, unchanged)[0][0]);
        browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        foreach (string change in changes.Split(';'))
        {
            string name = D + type + "$" + change.Split('=')[0];
            // A changed field may be a text box or a list, so the input's value is used, or the
            // selected option if there is no input.
            Assert.Equal(change.Split('=')[1], browser.Value(name) ?? browser.Selected(name));
        }
    }

    [Fact]
    public void WarningsHoldTheSaveUntilTheIgnoreBoxIsTicked()
    {
        int id = site.WorkDb.AddSubject("LocalPO", "1-WARN", "Warn", "ACTIVE", "IC", "12345678", "Tradename", "Warn", "LegalForm", "112");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        // The ignore box is rendered only once warnings have been shown.
        Assert.Null(browser.Input("IgnoreWarningCheckBox"));

        browser.Post("SaveButton", (D + "LocalPO$RCTextBox", "800101/1234"));
        // Warnings carry a [warning] prefix, and the RC is not stored while they stand.
        Assert.Contains("<li>[warning] Je vyplněno rodné číslo, ale právní forma neodpovídá fyzické osobě.</li>", browser.Page);
        Assert.Contains("<li>[warning] Není vybrán rejstříkový soud.</li>", browser.Page);
        Assert.NotNull(browser.Input("IgnoreWarningCheckBox"));
        Assert.Null(site.WorkDb.Value(id, "RC"));

        // Fields() posts the page as re-rendered, which still holds the typed RC, so ticking the
        // box alone repeats the save.
        browser.Post("SaveButton", ("IgnoreWarningCheckBox", "on"));
        Assert.DoesNotContain("<li>", browser.Page);
        Assert.Equal("800101/1234", site.WorkDb.Value(id, "RC"));
    }

    [Fact]
    public void BankErrorStaysWithWarningsIgnored()
    {
        int id = site.WorkDb.AddSubject("Bank", "1-BANKERR", "Bank", "ACTIVE", "IC", "12345678", "Tradename", "Bank");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        browser.Post("SaveButton", (D + "Bank$LegalFormDropDownList", "102"));
        // A message without the [warning] prefix is an error, which the ignore box does not lift.
        Assert.Contains("<li>Není vyplněno rodné číslo.</li>", browser.Page);

        browser.Post("SaveButton", ("IgnoreWarningCheckBox", "on"));

        Assert.Contains("<li>Není vyplněno rodné číslo.</li>", browser.Page);
        Assert.Contains("<li>[warning] Není vyplněno číslo spisové značky.</li>", browser.Page);
        // LegalForm had no stored row and the save was refused, so Value finds none.
        Assert.Null(site.WorkDb.Value(id, "LegalForm"));
    }

    [Fact]
    public void InvalidFieldsStopTheSave()
    {
        int id = site.WorkDb.AddSubject("LocalPO", "1-VALID", "Valid", "ACTIVE", "IC", "12345678", "Tradename", "Valid", "LegalForm", "101");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        browser.Post("SaveButton", (D + "LocalPO$ICTextBox", "12ab"), (D + "LocalPO$TradenameTextBox", ""));

        Assert.Contains("IČ není ve správném formátu.", browser.Page);
        Assert.Contains("Není vyplněn obchodní název.", browser.Page);
        Assert.Equal("12345678", site.WorkDb.Value(id, "IC"));
        Assert.Equal("Valid", site.WorkDb.Value(id, "Tradename"));

        // IC is now valid but the RC is not, and the IC still is not stored: one invalid field
        // refuses every change.
        browser.Post("SaveButton", (D + "LocalPO$ICTextBox", "87654321"), (D + "LocalPO$TradenameTextBox", "Valid"), (D + "LocalPO$RCTextBox", "85x"));
        Assert.Contains("Rodné číslo není ve správném formátu.", browser.Page);
        Assert.Equal("12345678", site.WorkDb.Value(id, "IC"));

        int person = site.WorkDb.AddSubject("LocalFO", "1-VALIDFO", "Valid", "ACTIVE", "RC", "800101/1234", "Surname", "Valid", "Forename", "Jan");
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + person);
        // A date in yyyy-MM-dd form fails the format check, and a well-formed but impossible date
        // fails the validity check.
        browser.Post("SaveButton", (D + "LocalFO$BirthDateTextBox", "1980-03-05"));
        Assert.Contains("Datum narození není ve správném formátu.", browser.Page);
        Assert.Null(site.WorkDb.Value(person, "BirthDate"));
        browser.Post("SaveButton", (D + "LocalFO$BirthDateTextBox", "31.2.1980"));
        Assert.Contains("Datum narození není platné.", browser.Page);
        Assert.Null(site.WorkDb.Value(person, "BirthDate"));
    }
}
