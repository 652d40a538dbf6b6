<%@ WebService Language="C#" Class="FOAS.WebServices.wsFOAS" %>
