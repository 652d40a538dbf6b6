<%@ Application Inherits="FOAS.Global" Language="C#" %>
