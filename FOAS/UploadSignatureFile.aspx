<%@ Page Language="C#" AutoEventWireup="true" Inherits="FOAS.registers.UploadSignatureFile" %>
