// Stand-in for the app's backends, alone: dotnet run --project stubs/Api -- http://127.0.0.1:5139
var api = MelnoRen.Stubs.Api.ApiSimulada.Crear(args.Length > 0 ? args[0] : "http://127.0.0.1:5139");
api.Run();
