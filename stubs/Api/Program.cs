// Stand-in for the product's own servers, which cannot be had here: its web API (the routes that
// ApiConnectService, UserConsentApiService and LogExternalService call, and the document files
// they point to) and its mail server (netDumbster, keeping what it receives; GET /mail lists it).
// Data lives in memory, seeded from seed.json. Start:
//   dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080 --smtp-port 2525
TortaTra.Mobile.PRO.Stubs.Api.StubServer.Create(args).Run();
