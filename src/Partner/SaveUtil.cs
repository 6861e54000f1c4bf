using PRIBEVAN.Storage;

namespace Partner
{
    /// <summary>
    /// Turns save data into text and back, in the same form as the rules.
    /// </summary>
    public static class SaveUtil
    {
        public static string Serialize<T>(T data, StorageFormat format = StorageFormat.Json)
        {
            return StorageSerializer.Serialize(data);
        }

        public static T Deserialize<T>(string text, StorageFormat format = StorageFormat.Json)
        {
            return StorageSerializer.Deserialize<T>(text);
        }
    }
}
