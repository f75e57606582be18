using System.Text.Json;

namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// JSON text to object and back, with the serializer's defaults.
    /// </summary>
    public static class JsonConversor
    {
        public static T JsonAClase<T>(string json) => JsonSerializer.Deserialize<T>(json);

        public static string ClaseAJson(object clase) => JsonSerializer.Serialize(clase);
    }
}
