namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Gives the serializer the tools use to keep named data sets.
    /// </summary>
    public class DataSerializationManager
    {
        static DataSerializationManager _instance;
        readonly DataSerializer _serializer = new DataSerializer();

        public static DataSerializationManager Instance
        {
            get { return _instance ?? (_instance = new DataSerializationManager()); }
        }

        public DataSerializer GetSerializer()
        {
            return _serializer;
        }
    }
}
