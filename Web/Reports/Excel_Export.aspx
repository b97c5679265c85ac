<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Excel_Export.aspx.cs" Inherits="Reports_Excel_Export" %>
