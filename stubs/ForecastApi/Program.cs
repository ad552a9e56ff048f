// Replacement for the app's forecast API server: answers GET /api/forecasts with the forecasts held
// in forecasts.json, on http://localhost:5080 (the app's Settings.BaseUrl).
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var app = WebApplication.Create(args);
var forecasts = Path.Combine(AppContext.BaseDirectory, "forecasts.json");
app.MapGet("/api/forecasts", () => Results.Text(File.ReadAllText(forecasts), "application/json"));
app.Run("http://localhost:5080");
