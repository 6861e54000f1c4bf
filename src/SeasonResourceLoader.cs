/*
 * Shows a per-season sprite like a direct sprite swap, but each season names a Resources asset
 * path that is loaded on demand through SimpleResourceHandler, so sprites for other seasons can be
 * released. OnGameLoaded subscribes to the global "Season" property and applies it immediately.
 * OnStart rewrites the four paths into Resources-relative form. ChangeImage releases the old
 * sprite before loading the new one.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class SeasonResourceLoader : ManagedBehaviour
{
    public Image image;

    [SerializeField] [AssetPath.Attribute(typeof(Sprite), false)] private string _autumnResource;
    [SerializeField] [AssetPath.Attribute(typeof(Sprite), false)]private string _springResource;
    [SerializeField] [AssetPath.Attribute(typeof(Sprite), false)]private string _summerResource;
    [SerializeField] [AssetPath.Attribute(typeof(Sprite), false)]private string _winterResource;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        if (!GlobalProperties.Contains("Season"))
        {
            Log.Error("Panel", "ConditionalPanel " + gameObject.name + " has invalid property Season");
            return;
        }

        GlobalProperties.Register("Season", PropertyChanged);
        PropertyChanged(GlobalProperties.Instance["Season"]);
    }

    protected override void OnStart()
    {
        base.OnStart();
        // The fields are overwritten in place, so from here on they hold the Resources-relative
        // form that LoadSpriteForImage passes to Resources.Load.
        _summerResource = AssetPath.ConvertToResourcesPath(_summerResource, false); 
        _autumnResource = AssetPath.ConvertToResourcesPath(_autumnResource, false); 
        _winterResource = AssetPath.ConvertToResourcesPath(_winterResource, false); 
        _springResource = AssetPath.ConvertToResourcesPath(_springResource, false); 
    }

    private void PropertyChanged(GameProperty property)
    {
        var season = property.Get<Lantaro.MyChild.Season>();

        switch (season)
        {
            case Lantaro.MyChild.Season.Summer:
                ChangeImage(_summerResource);
                break;
            case Lantaro.MyChild.Season.Autumn:
                ChangeImage(_autumnResource);
                break;
            case Lantaro.MyChild.Season.Winter:
                ChangeImage(_winterResource);
                break;
            case Lantaro.MyChild.Season.Spring:
                ChangeImage(_springResource);
                break;
            default:
                Log.Error("Season has for some reason an unknown value of " + season);
                break;
        }
    }

    public void ChangeImage(string newResource)
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        // Marking first lowers the reference count of the sprite now shown. If the new path names
        // the same asset, loading it raises the count back, so that asset is not unloaded at the
        // next scene change.
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
        
        SimpleResourceHandler.LoadSpriteForImage(image, newResource);
    }
}
