<%@ Page Language="C#" AutoEventWireup="false" Inherits="FOAS.signOut" %>
