<%@ Application Codebehind="Global.asax.cs" Inherits="GaltaRel.MvcApplication" Language="C#" %>
