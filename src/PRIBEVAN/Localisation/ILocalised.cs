namespace PRIBEVAN.Localisation
{
    /// <summary>
    /// Something whose text is the localisation of LocalisationKey.
    /// </summary>
    public interface ILocalised
    {
        string LocalisationKey { get; }
    }
}
