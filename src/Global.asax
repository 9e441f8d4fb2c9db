<%@ Application Codebehind="Global.asax.cs" Inherits="Com.ZenmeTro.M.WebStore.MvcApplication" Language="C#" %>
