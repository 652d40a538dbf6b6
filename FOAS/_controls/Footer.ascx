<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOAS._controls.Footer" %>
<%-- Renders <tr> rows: place it inside a <table>, in the same naming container as FOASHeader. --%>
<%= TdValues %>
