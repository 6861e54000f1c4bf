/*
 * Flickers an Image through a list of sprites at random, and never shows the same index twice in a
 * row when there are at least two sprites. OnEnable schedules the first switch after a random
 * delay. Update accumulates time only once the dialogue service has loaded, then picks a new
 * sprite every SwitchImageTime.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class ShadowEffect : ManagedBehaviour
{
    public Sprite[] ImageList;
    public float SwitchImageTime = 0.1f;
    private float _nextSwitchTime;
    private Image _image;
    
    private int _nextImage;
    private float _currentTime = 0;
    private int _currentImage;

    protected override void OnAwake()
    {
        base.OnAwake();
        _image = GetComponent<Image>();  
    }
    
    private void OnEnable()
    {
        // The first switch lands between SwitchImageTime and SwitchImageTime + 0.2 after the time
        // accumulated so far.
        GetRandomStartTime(SwitchImageTime, SwitchImageTime + 0.2f);
    }

    void Update()
    {
        if(!Singleton<DialogueService>.Instance.IsLoaded)
            return;
        
        if(ImageList == null || ImageList.Length == 0 || _image == null)
            return;

        _currentTime += Time.deltaTime;
        
        if(_currentTime<_nextSwitchTime)
            return;
        
        _nextImage = Random.Range(0, ImageList.Length);
        
        if (_nextImage == _currentImage)
        {
            // Random.Range(0, 2) yields 0 or 1, which chooses a step down or up by one index with
            // wrap-around. For example, with four sprites and index 0 repeated, 0 gives 3 and 1
            // gives 1.
            _nextImage = BreakSameRandom(Random.Range(0, 2));
        }
        _image.sprite = ImageList[_nextImage];
        _currentImage = _nextImage;
        GetNextUpdateTime();
    }

    private void GetNextUpdateTime()
    {
        _nextSwitchTime = _currentTime + SwitchImageTime;
    }
    private void GetRandomStartTime(float min,float max)
    {
        _nextSwitchTime = _currentTime + Random.Range(min,max);
    }
    
    private int BreakSameRandom(int flag)
    {   
        if (flag == 0)
        {
            if (_nextImage > 0)
            {
                return _nextImage - 1;
            }
            return ImageList.Length-1;
        }
        else
        {
            if (_nextImage < ImageList.Length - 1)
            {
                return _nextImage + 1;
            }
            return 0;
        }
    }
}
