/// <summary>
/// Scene names of the places in the house that the game's sounds and states refer to.
/// </summary>
public static class Places
{
    public const string LivingRoom = "LivingRoom";
    public const string KitchenTable = "KitchenTable";
    public const string BedroomCloset = "BedroomCloset";
    public const string BathroomTub = "BathroomTub";
    public const string BedroomBed = "BedroomBed";
}
