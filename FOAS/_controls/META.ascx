<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.MetaHeader" %>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<meta http-equiv="Pragma" content="no-cache" />
<meta http-equiv="Expires" content="-1" />
<link rel="stylesheet" type="text/css" href="<%= ResolveUrl("~/themes/foas.new/foas.css") %>" />
<script type="text/javascript">var FOAS_ROOT = '<%= ResolveUrl("~/") %>';</script>
<script type="text/javascript" src="<%= ResolveUrl("~/include/scripts/foas.js") %>"></script>
<script type="text/javascript" src="<%= ResolveUrl("~/include/scripts/calendar.js") %>"></script>
