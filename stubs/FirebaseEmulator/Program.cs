/*
 * Local stand-in for the Firebase Auth and Realtime Database servers, for development and tests.
 * Start: dotnet run --project stubs/FirebaseEmulator -- --urls http://127.0.0.1:9000 [--seed file]
 * Then set FIREBASE_AUTH_EMULATOR_HOST and FIREBASE_DATABASE_EMULATOR_HOST to 127.0.0.1:9000.
 */
using FirebaseEmulator;
using Microsoft.AspNetCore.Builder;

var builder = WebApplication.CreateBuilder(args);
var app = EmulatorServer.Build(builder, builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
app.Run();
