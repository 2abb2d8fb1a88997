<%@ Application Codebehind="Global.asax.cs" Inherits="ws.Global" Language="C#" %>
