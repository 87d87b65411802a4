<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmResendActivation.aspx.cs" Inherits="EndUser_frmResendActivation" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/UserControls/PopupHeader.ascx" %>
<!DOCTYPE html>
<html>
<head><title><%= TITLE_RESENDACTIVATION %></title></head>
<body>
<form id="frmResendActivation" runat="server">
<uc:PopupHeader ID="PopupHeader1" runat="server" />
<h2><%= TITLE_RESENDACTIVATION %></h2>
<div id="divResendActivation" runat="server">
<p>Login Id <asp:TextBox ID="txtLoginId" runat="server" MaxLength="10" /></p>
<p>Email Id <asp:TextBox ID="txtEmailId" runat="server" MaxLength="100" />
<asp:RegularExpressionValidator ID="revEmail" runat="server" ControlToValidate="txtEmailId" Display="None" EnableClientScript="false"
 ErrorMessage="Please enter a valid Email Id." ValidationExpression="\s*[0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9}\s*" />
<asp:CustomValidator ID="cvUserDetails" runat="server" Display="None" OnServerValidate="ValidateUserDetails" /></p>
<p><img src="<%= strJpegImagePath %>" alt="Code" />
<asp:ImageButton ID="imgbtn_RefreshCaptcha" runat="server" ImageUrl="~/Images/refresh.png" AlternateText="Refresh" CausesValidation="false" OnClick="imgbtn_RefreshCaptcha_Click" /></p>
<p>Code <asp:TextBox ID="txtCode" runat="server" MaxLength="6" />
<asp:Label ID="lblCaptchaError" runat="server" Visible="false" /></p>
<asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
<asp:Button ID="btnClear" runat="server" Text="Clear" CausesValidation="false" OnClick="btnClear_Click" />
</div>
<div id="divSuccessMsg" runat="server"><asp:Label ID="lblLogonMsg" runat="server" /></div>
</form>
</body>
</html>
