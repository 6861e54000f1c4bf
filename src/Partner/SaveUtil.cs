using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace Partner
{
    /// <summary>
    /// Turns save data into text and back, in the same form as the rules. The data is written as
    /// what it is, so a query over a list reads back as a list.
    /// </summary>
    public static class SaveUtil
    {
        public static string Serialize<T>(T data, StorageFormat format = StorageFormat.Json)
        {
            return JsonConvert.SerializeObject(data, StorageSerializer.Settings);
        }

        public static T Deserialize<T>(string text, StorageFormat format = StorageFormat.Json)
        {
            return StorageSerializer.Deserialize<T>(text);
        }
    }
}
