/*
 * Builds the MAUI app. It sets App as the root, turns on the Telerik controls, and registers eight
 * data services and the SolicitarVehiculo page in the dependency container, which then builds them
 * with their dependencies.
 */
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Services;
using Telerik.Maui;

namespace MelnoRen;

public static class MauiProgram
{
	/// <summary>
	/// The start that the platform calls: the app, Telerik, the services the request page takes and the page.
	/// </summary>
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.UseTelerik();

		// Transient registration creates a new instance on every resolution, so none of these
		// services keeps state between the pages that request it.
		builder.Services.AddTransient<ILoginConductor, LoginConductorService>();
		builder.Services.AddTransient<IIpssService, IpssService>();
		builder.Services.AddTransient<IServicioDatosAdicionalesService, ServicioDatosAdicionalesService>();
		builder.Services.AddTransient<IConductorVehiculoService, ConductorVehiculoService>();
		builder.Services.AddTransient<IProfesionesService, ProfesionesService>();
		builder.Services.AddTransient<IUsuarioPasajeroPorDocumentoService, UsuarioPasajeroPorDocumentoService>();
		builder.Services.AddTransient<IProgramaService, ProgramaService>();
		builder.Services.AddTransient<IServiciosMidenexTurnosService, ServiciosMidenexTurnosService>();
		// Only a page resolved from the container gets these services injected; a page created
		// with new does not.
		builder.Services.AddTransient<SolicitarVehiculo>();

		return builder.Build();
	}
}
