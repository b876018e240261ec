/*
 * Covers the birth-date and sex fields of person panels. The RC image button fills them from the
 * typed RC. A typed date is stored as yyyy-MM-dd and shown as dd.MM.yyyy. An empty or malformed RC
 * leaves both fields untouched.
 */
using Xunit;

namespace SubjectDirectory.Tests;

[Collection("site")]
public class PersonTests(Site site)
{
    private const string D = "SubjectDetail$";

    [Fact]
    public void RcButtonFillsBirthDateAndSexThatSaveStores()
    {
        int id = site.WorkDb.AddSubject("LocalFO", "1-RC", "Nová", "ACTIVE", "Surname", "Nová", "Forename", "Eva");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        // The image: prefix makes Post send the button's click coordinates, which is how an image
        // button press reaches the server.
        browser.Post("image:" + D + "LocalFO$RCImageButton", (D + "LocalFO$RCTextBox", "855120/1234"));
        // Right after the button the date appears without leading zeros; after save the stored
        // date is re-rendered zero-padded.
        Assert.Equal("20.1.1985", browser.Value(D + "LocalFO$BirthDateTextBox"));
        Assert.Equal("F", browser.Selected(D + "LocalFO$SexDropDownList"));

        browser.Post("SaveButton");
        Assert.Equal("1985-01-20", site.WorkDb.Value(id, "BirthDate"));
        Assert.Equal("F", site.WorkDb.Value(id, "Sex"));
        Assert.Equal("20.01.1985", browser.Value(D + "LocalFO$BirthDateTextBox"));

        int unknown = site.WorkDb.AddSubject("Unknown", "1-RC2", "X", "ACTIVE");
        // Reuses the same session for a subject of type Unknown, whose panel has its own RC
        // button.
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + unknown);
        browser.Post("image:" + D + "Unknown$RCImageButton", (D + "Unknown$RCTextBox", "905512/1234"));
        Assert.Equal("12.5.1990", browser.Value(D + "Unknown$BirthDateTextBox"));
        Assert.Equal("F", browser.Selected(D + "Unknown$SexDropDownList"));
    }

    [Theory]
    [InlineData("ForeignFO", "Country", "GB")]
    [InlineData("Unknown", "RC", "800101/1234")]
    public void TypedBirthDateIsStoredAndShownAgain(string type, string code, string value)
    {
        // Surname and Forename are stored for both types, plus the attribute given by the theory
        // row.
        int id = site.WorkDb.AddSubject(type, "1-BD" + type, "X", "ACTIVE", "Surname", "Smith", "Forename", "John", code, value);
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        // The date is typed as d.M.yyyy without leading zeros.
        browser.Post("SaveButton", (D + type + "$BirthDateTextBox", "5.3.1980"));

        Assert.Equal("1980-03-05", site.WorkDb.Value(id, "BirthDate"));
        Assert.Equal("05.03.1980", browser.Value(D + type + "$BirthDateTextBox"));
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        Assert.Equal("05.03.1980", browser.Value(D + type + "$BirthDateTextBox"));
    }

    [Theory]
    [InlineData("", "Není vyplněno rodné číslo.")]
    [InlineData("85x", "Rodné číslo není ve správném formátu.")]
    public void RejectedRcFillsNothing(string rc, string message)
    {
        int id = site.WorkDb.AddSubject("LocalFO", "1-RCBAD", "X", "ACTIVE");
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);

        browser.Post("image:" + D + "LocalFO$RCImageButton", (D + "LocalFO$RCTextBox", rc));

        Assert.Contains(message, browser.Page);
        Assert.Equal("", browser.Value(D + "LocalFO$BirthDateTextBox"));
        // NONE is the sex list's selected value when nothing has been filled.
        Assert.Equal("NONE", browser.Selected(D + "LocalFO$SexDropDownList"));
    }
}
