/*
 * Scrolls a UI image's texture sideways by moving the material's _MainTex offset every frame. The
 * image gets its own copy of the material, the chosen direction sets the sign of the speed, and
 * the per-frame work waits until ServiceManager reports it is loaded.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild;

public class ImageScroll : ManagedBehaviour
{
    public enum Direction
    {
        MoveRight,
        MoveLeft
    }

    public float scrollSpeed = 0.5f;
    public Image sourceImage;
    public Material _material;
    private float _currentOffSet;
    [SerializeField] private Direction _direction;
    private float _scrollingSpeed;
    private Vector2 _originalOffset;


    public void MoveRight()
    {
        SetDirection(Direction.MoveRight);
    }
    
    public void MoveLeft()
    {
        SetDirection(Direction.MoveLeft);
    }

    public void SetDirection(Direction direction)
    {
        _direction = direction;
        // MoveLeft gives a positive speed and MoveRight a negative one. With scrollSpeed 0.5
        // moving left, the offset rises 0.5 per second.
        if (_direction == Direction.MoveLeft)
            _scrollingSpeed = scrollSpeed;
        else
            _scrollingSpeed = -scrollSpeed;
    }
    
    protected override void OnAwake()
    {
        if (sourceImage == null)
        {
            Log.Error("ImageScroll doesn't have source image. Fix this to prevent source material being modified", gameObject);
        }
        else
        {
            // Copying the material means offset changes touch only this image and not the shared
            // material asset.
            _material = new Material(_material);
            sourceImage.material = _material;
        }
        // Starts with the speed that matches the serialized _direction.
        SetDirection(_direction);
    }

    private new void OnEnable()
    {
        if(!Singleton<ServiceManager>.Instance.IsLoaded) return;
        // Scrolling restarts from offset zero each time the component is enabled.
        _currentOffSet = 0;
        _originalOffset = _material.GetTextureOffset("_MainTex");
        _material.SetTextureOffset("_MainTex", new Vector2(0,0));
    }

    void Update()
    {
        if(!Singleton<ServiceManager>.Instance.IsLoaded) return;
        _currentOffSet += _scrollingSpeed * Time.deltaTime;
        // Keeps a rising offset below 1. For example, 1.02 becomes 0.02; a whole-number shift
        // leaves the texture looking the same.
        if(_currentOffSet > 1)
        {
            _currentOffSet -= 1;
        }
        _material.SetTextureOffset("_MainTex", new Vector2(_currentOffSet, 0));
    }
}
