/*
 * Reads and writes an object as JSON text with LitJson; saving first creates the file's folder, so
 * a new path needs no setup.
 */
using System.IO;
using LitJson;

namespace com.sytelor
{
    public static class FileUtility
    {
        public static T LoadObjectFromJsonFile<T>(string path)
        {
            return JsonMapper.ToObject<T>(File.ReadAllText(path));
        }

        public static void SaveObjectToJsonFile<T>(string path, T obj)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonMapper.ToJson(obj));
        }
    }
}
