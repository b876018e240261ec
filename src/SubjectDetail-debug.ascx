<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="SubjectDetail-debug.ascx.cs" Inherits="SubjectDirectory.WebUserControl.SubjectDetail" %>
<%@ Register Src="~/SubjectDetailSubjectIdentifier.ascx" TagPrefix="sd" TagName="SubjectIdentifier" %>
<%@ Register Src="~/SubjectAttributeResidenceAddress.ascx" TagPrefix="sd" TagName="ResidenceAddress" %>
<%@ Register Src="~/SubjectAttributeIdentityDocument.ascx" TagPrefix="sd" TagName="IdentityDocument" %>
<%@ Register Src="~/SubjectDetailBeneficialOwner.ascx" TagPrefix="sd" TagName="BeneficialOwner" %>
<%@ Register Src="~/SubjectDetailSubjectAttribute.ascx" TagPrefix="sd" TagName="SubjectAttribute" %>
<table>
    <tr>
        <td>Typ subjektu</td>
        <td>
            <fw:DropDownList ID="SubjectTypeDropDownList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SubjectTypeDropDownList_SelectedIndexChanged">
                <asp:ListItem Value="" Text="" />
                <asp:ListItem Value="Bank" Text="Banka" />
                <asp:ListItem Value="LocalPO" Text="Tuzemská právnická osoba" />
                <asp:ListItem Value="ForeignPO" Text="Zahraniční právnická osoba" />
                <asp:ListItem Value="LocalFO" Text="Tuzemská fyzická osoba" />
                <asp:ListItem Value="ForeignFO" Text="Zahraniční fyzická osoba" />
                <asp:ListItem Value="Unknown" Text="Neznámý" />
            </fw:DropDownList>
        </td>
    </tr>
</table>
<asp:Panel ID="WorkDBDisconnectedPanel" runat="server" Visible="false">
    <p>Pracovní databáze je odpojena. Údaje subjektu nelze načíst ani uložit.</p>
</asp:Panel>
<asp:Panel ID="SubjectDetailPanel" runat="server" Visible="false">
    <table>
        <tr>
            <td>Název</td>
            <td colspan="3"><fw:TextBox ID="NameTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Kód</td>
            <td>
                <fw:TextBox ID="CodeTextBox" runat="server" ReadOnly="true" />
                <asp:ImageButton ID="RefreshButton" runat="server" ImageUrl="~/refresh.gif" AlternateText="Obnovit z CRM" OnClick="RefreshButton_Click" CausesValidation="false" />
            </td>
            <td>Kótovaná na burze</td>
            <td><fw:TextBox ID="QuotedTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Stav</td>
            <td><fw:TextBox ID="StatusTextBox" runat="server" ReadOnly="true" /></td>
            <td>Datum stavu</td>
            <td><fw:TextBox ID="StatusDateTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Registr smluv</td>
            <td><fw:TextBox ID="ContractsRegisterTextBox" runat="server" ReadOnly="true" /></td>
            <td>Stínové bankovnictví</td>
            <td><fw:TextBox ID="SbeTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Segment</td>
            <td><fw:TextBox ID="SegmentTextBox" runat="server" ReadOnly="true" /></td>
            <td>Subsegment</td>
            <td><fw:TextBox ID="SubsegmentTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Ratingový model</td>
            <td><fw:TextBox ID="RatingModelTextBox" runat="server" ReadOnly="true" /></td>
            <td>Schválený rating</td>
            <td><fw:TextBox ID="ApprovedRatingTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Datum schválení</td>
            <td><fw:TextBox ID="ApprovalDateTextBox" runat="server" ReadOnly="true" /></td>
            <td>Typ klienta</td>
            <td><fw:TextBox ID="CustomerTypeTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>TIGER</td>
            <td><fw:TextBox ID="CocunutTextBox" runat="server" ReadOnly="true" /></td>
            <td>LEI</td>
            <td><fw:TextBox ID="LEITextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>E-mail</td>
            <td><fw:TextBox ID="EmailAddressTextBox" runat="server" ReadOnly="true" /></td>
            <td>Pevná linka</td>
            <td><fw:TextBox ID="LandlineNumberTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Mobil</td>
            <td><fw:TextBox ID="MobileNumberTextBox" runat="server" ReadOnly="true" /></td>
            <td>Fax</td>
            <td><fw:TextBox ID="FaxNumberTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>PAM</td>
            <td><fw:TextBox ID="PAMTextBox" runat="server" ReadOnly="true" /></td>
            <td>Útvar PAM</td>
            <td><fw:TextBox ID="PAMUnitTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>PAM banky</td>
            <td><fw:TextBox ID="PAMRBCZTextBox" runat="server" ReadOnly="true" /></td>
            <td>Klient GAMS</td>
            <td><fw:TextBox ID="GAMSKlientTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Země rizika</td>
            <td>
                <fw:DropDownList ID="CountryOfRiskDropDownList" runat="server" ReadOnly="true" AppendDataBoundItems="true" DataTextField="Name" DataValueField="Code">
                    <asp:ListItem Value="NONE" Text="" />
                </fw:DropDownList>
            </td>
            <td>Stav úvěrového rizika</td>
            <td>
                <fw:DropDownList ID="CRSStatusDropDownList" runat="server" ReadOnly="true" AppendDataBoundItems="true" DataTextField="Name" DataValueField="Code">
                    <asp:ListItem Value="NONE" Text="" />
                </fw:DropDownList>
            </td>
        </tr>
        <tr>
            <td>Péče – obchod</td>
            <td><fw:TextBox ID="PrimaryCareBusinessTextBox" runat="server" ReadOnly="true" /></td>
            <td>Péče – rizikový analytik</td>
            <td><fw:TextBox ID="PrimaryCareRiskAnalystTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>Péče – risk manažer</td>
            <td colspan="3"><fw:TextBox ID="PrimaryCareRiskManagerTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
    </table>
    <asp:PlaceHolder ID="SubjectTypePanelPlaceHolder" runat="server" />
    <h3>Identifikátory</h3>
    <sd:SubjectIdentifier ID="SubjectIdentifier" runat="server" />
    <h3>Adresa sídla / bydliště</h3>
    <sd:ResidenceAddress ID="ResidenceAddress" runat="server" />
    <h3>Doklady totožnosti</h3>
    <sd:IdentityDocument ID="IdentityDocument" runat="server" />
    <h3>Skuteční majitelé</h3>
    <sd:BeneficialOwner ID="BeneficialOwner" runat="server" />
    <h3>Atributy</h3>
    <sd:SubjectAttribute ID="SubjectAttribute" runat="server" />
</asp:Panel>
