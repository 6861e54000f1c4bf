/*
 * Keeps an Image showing the sprite assigned to the current value of the global "Season" property,
 * and updates it whenever that property changes. On game load it checks that the property exists,
 * subscribes PropertyChanged and applies the current value at once. PropertyChanged maps the
 * season to one of four inspector sprites, and ChangeImage assigns that sprite.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class SeasonImageSwapper : ManagedBehaviour
{
    public Image image;

    [SerializeField] private Sprite _autumnSprite;
    [SerializeField] private Sprite _springSprite;
    [SerializeField] private Sprite _summerSprite;
    [SerializeField] private Sprite _winterSprite;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        if (!GlobalProperties.Contains("Season"))
        {
            Log.Error("Panel", "ConditionalPanel " + gameObject.name + " has invalid property Season");
            return;
        }

        GlobalProperties.Register("Season", PropertyChanged);
        // Applying the current value right away makes the image correct before any change event
        // fires.
        PropertyChanged(GlobalProperties.Instance["Season"]);
    }

    private void PropertyChanged(GameProperty property)
    {
        var season = property.Get<Lantaro.MyChild.Season>();

        switch (season)
        {
            case Lantaro.MyChild.Season.Summer:
                ChangeImage(_summerSprite);
                break;
            case Lantaro.MyChild.Season.Autumn:
                ChangeImage(_autumnSprite);
                break;
            case Lantaro.MyChild.Season.Winter:
                ChangeImage(_winterSprite);
                break;
            case Lantaro.MyChild.Season.Spring:
                ChangeImage(_springSprite);
                break;
            default:
                Log.Error("Season has for some reason an unknown value of " + season);
                break;
        }
    }

    public void ChangeImage(Sprite newImage)
    {
        // Falls back to the Image on this GameObject when none was assigned in the inspector.
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        
        image.sprite = newImage;
    }
}
