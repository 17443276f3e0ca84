<%@ Application Inherits="ASP.global_asax" ClassName="UserPreferencesApplication" Language="C#" %>
