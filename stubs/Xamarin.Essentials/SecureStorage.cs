// Stand-in for Xamarin.Essentials' SecureStorage (the served package only throws here): keys and values in a JSON file of the host's data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Platform.DataDirectory, "securestorage.json");

        public static Task<string> GetAsync(string key)
        {
            lock (gate)
            {
                return Task.FromResult(Read().TryGetValue(key, out var value) ? value : null);
            }
        }

        /// <summary>
        /// A null value is stored here; Xamarin.Essentials' SetAsync throws ArgumentNullException
        /// for a null key or value.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            lock (gate)
            {
                var values = Read();
                values[key] = value;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
            return Task.CompletedTask;
        }

        public static void RemoveAll()
        {
            lock (gate)
            {
                File.Delete(FilePath);
            }
        }

        static Dictionary<string, string> Read() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
    }
}
