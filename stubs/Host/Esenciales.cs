// Stand-ins for the parts of MAUI Essentials that throw on plain net10.0 (Preferences, DeviceInfo,
// Connectivity, MainThread). Their setters are internal, so the host puts them in place by reflection.
using System.Reflection;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace MelnoRen.Stubs.Host
{
    public class PreferenciasEnMemoria : IPreferences
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike MAUI's
        /// Preferences, which keep them in the platform's storage.
        /// </summary>
        readonly Dictionary<string, object> valores = new();

        static string Clave(string key, string sharedName) => (sharedName ?? "") + "|" + key;

        public bool ContainsKey(string key, string sharedName = null) => valores.ContainsKey(Clave(key, sharedName));

        public void Remove(string key, string sharedName = null) => valores.Remove(Clave(key, sharedName));

        public void Clear(string sharedName = null)
        {
            foreach (var clave in valores.Keys.Where(k => k.StartsWith((sharedName ?? "") + "|")).ToList())
            {
                valores.Remove(clave);
            }
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            if (value == null)
            {
                Remove(key, sharedName);
                return;
            }
            valores[Clave(key, sharedName)] = value;
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            if (!valores.TryGetValue(Clave(key, sharedName), out var valor))
            {
                return defaultValue;
            }
            return valor is T t ? t : (T)Convert.ChangeType(valor, typeof(T));
        }
    }

    class Dispositivo : IDeviceInfo
    {
        public string Model => "Headless";
        public string Manufacturer => "MelnoRen";
        public string Name => "Host";
        public string VersionString => "1.0";
        public Version Version => new(1, 0);
        /// <summary>
        /// Fixed values: always a virtual Android phone, whatever machine runs the host.
        /// </summary>
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    class Conectividad : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.Ethernet };
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        /// <summary>
        /// ConnectivityChanged is never raised and Internet access is always reported, where MAUI
        /// follows the real network.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    static class Esenciales
    {
        const BindingFlags Internos = BindingFlags.NonPublic | BindingFlags.Static;

        public static void Instalar(HiloPrincipal hilo)
        {
            typeof(Preferences).GetField("defaultImplementation", Internos).SetValue(null, new PreferenciasEnMemoria());
            typeof(DeviceInfo).GetMethod("SetCurrent", Internos).Invoke(null, new object[] { new Dispositivo() });
            typeof(Connectivity).GetMethod("SetCurrent", Internos).Invoke(null, new object[] { new Conectividad() });
            typeof(Microsoft.Maui.ApplicationModel.MainThread).GetMethod("SetCustomImplementation", Internos).Invoke(null, new object[]
            {
                new Func<bool>(() => Thread.CurrentThread == hilo.Hilo),
                new Action<Action>(accion => hilo.Dispatch(accion)),
            });
            Microsoft.Maui.Dispatching.DispatcherProvider.SetCurrent(hilo);
        }
    }
}
