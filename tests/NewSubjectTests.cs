/*
 * Opens the subject page with an id that has no subject and checks that it gives an empty form.
 * Then picks a type and saves it as a new subject, which is found again by its stored IC value and
 * reloaded.
 */
using System.Net;
using Xunit;

namespace SubjectDirectory.Tests;

[Collection("site")]
public class NewSubjectTests(Site site)
{
    private const string P = "SubjectDetail$LocalPO$";

    [Fact]
    public void UnknownIdGivesEmptyFormThatSavesNewSubject()
    {
        var browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=999999");
        Assert.Equal("", browser.Selected("SubjectDetail$SubjectTypeDropDownList"));
        Assert.DoesNotContain("SubjectDetailPanel", browser.Page);
        browser.Post("SaveButton");
        Assert.Equal(HttpStatusCode.OK, browser.Status);

        // The target with an empty argument after | raises the type list's own postback, which
        // renders the panel of the chosen type only.
        browser.Post("SubjectDetail$SubjectTypeDropDownList|", ("SubjectDetail$SubjectTypeDropDownList", "LocalPO"));
        Assert.NotNull(browser.Input(P + "ICTextBox"));
        Assert.Null(browser.Input("SubjectDetail$Bank$ICTextBox"));

        browser.Post("SaveButton", (P + "ICTextBox", "11223344"), (P + "TradenameTextBox", "Nová firma"), (P + "LegalFormDropDownList", "112"),
            (P + "RegistrationCourtDropDownList", "MSPH"), (P + "RegistrationFileCoverSectionTextBox", "C"), (P + "RegistrationFileCoverNumberTextBox", "12345"));

        Assert.DoesNotContain("<li>", browser.Page);
        // The new subject's id is not known to the test, so it is looked up through the attribute
        // row holding the posted IC value.
        int id = Convert.ToInt32(site.WorkDb.Query("SELECT SubjectId FROM SubjectAttribute WHERE Value = '11223344'").Single()[0]);
        Assert.Equal("LocalPO", site.WorkDb.Query("SELECT SubjectTypeCode FROM Subject WHERE Id = @p0", id)[0][0]);
        browser = site.Browser();
        browser.Get("Web/DisplaySubjectDetail.aspx?SubjectId=" + id);
        Assert.Equal("Nová firma", browser.Value(P + "TradenameTextBox"));
        Assert.Equal("MSPH", browser.Selected(P + "RegistrationCourtDropDownList"));
        Assert.Equal("12345", browser.Value(P + "RegistrationFileCoverNumberTextBox"));
    }
}
