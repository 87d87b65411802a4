<%@ Control Language="C#" ClassName="PopupHeader" %>
<%-- The LiveZilla support link is a stand-in: the live chat service is not part of this site. --%>
<script runat="server">
    public bool ShowLiveZillaSupport { get; set; } = true;
</script>
<div>Enterprise Web Admin<% if (this.ShowLiveZillaSupport) { %> | <a href="#">LiveZilla support</a><% } %></div>
