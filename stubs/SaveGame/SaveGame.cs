// Stand-in for BayatGames' Save Game Free: JSON files under persistentDataPath, AES-encrypted with a password when Encode is on.
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        public static bool Encode;
        public static string EncodePassword = "";
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

        static byte[] Key(string password, byte[] salt) =>
            Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);

        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

        public static void Save<T>(string identifier, T obj)
        {
            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] data = JsonSerializer.SerializeToUtf8Bytes(obj, options);
            if (Encode)
            {
                byte[] salt = RandomNumberGenerator.GetBytes(16);
                using Aes aes = Aes.Create();
                aes.Key = Key(EncodePassword, salt);
                data = salt.Concat(aes.IV).Concat(aes.EncryptCbc(data, aes.IV)).ToArray();
            }
            File.WriteAllBytes(path, data);
        }

        public static T Load<T>(string identifier, T defaultValue, string encodePassword)
        {
            string path = PathOf(identifier);
            if (!File.Exists(path))
            {
                return defaultValue;
            }
            byte[] data = File.ReadAllBytes(path);
            if (Encode)
            {
                using Aes aes = Aes.Create();
                aes.Key = Key(encodePassword, data[..16]);
                data = aes.DecryptCbc(data[32..], data[16..32]);
            }
            return JsonSerializer.Deserialize<T>(data, options);
        }
    }
}
