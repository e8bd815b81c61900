<%@ WebService Language="C#" Class="WS_SERVER_CLIENTE.Service1" %>
