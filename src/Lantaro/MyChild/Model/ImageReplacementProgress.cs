/*
 * Progress display that swaps the sprite on a UI Image instead of filling it. The sprite list is
 * split into equal bands up to a target percentage. SetProgress stores the current value and
 * UpdateProgress chooses the sprite. Reaching the target shows the last sprite, and UpdateImages
 * replaces the sprite list and releases the previous sprites.
 */
using PRIBEVAN;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model
{
	public class ImageReplacementProgress : AbstractPanel, IProgressController
	{

        [Header("Optional Command to trigger on each positive action towards the goal")]
        [SerializeField]
	    protected List<Sprite> Image;

        [SerializeField]
        private Image _fillImage;


        [Range(0.0f, 1.0f)]
        [SerializeField]
	    private float _targetPercentage;
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _currentPercentage;

	    public IEnumerable<Sprite> Images { get { return Image; } }

        protected override void OnAwake()
	    {
	        // An empty list disables the component before base.OnAwake, because every later step
	        // indexes into it.
	        if (Image.Count == 0)
	        {
	            Log.Error("Game", "Unable to run ImageReplacementProgress due to empty sprite list", this);
	            this.enabled = false;
	            return;
	        }

	        if (_fillImage == null)
	        {
	            _fillImage = GetComponent<Image>();
	        }
	        base.OnAwake();
	    }

        protected override void OnReset()
        {
            if (_fillImage == null)
            {
                _fillImage = gameObject.GetComponent<Image>();
            }
            _currentPercentage = 0;
            // Reset makes full progress mean 1.0 again.
            _targetPercentage = 1.0f;
        }

	    public void ForceReset()
        {
            if (_fillImage == null)
            {
                _fillImage = gameObject.GetComponent<Image>();
            }

            _fillImage.sprite = Image[0];

            _currentPercentage = 0;
            _targetPercentage = 1.0f;
        }

	    [ContextMenu("RunCalculation")]
        public void UpdateProgress()
        {
            // The float.Epsilon margin lets a value equal to the target count as complete.
            if (_currentPercentage >= _targetPercentage - float.Epsilon)
            {
                _fillImage.sprite = Image[Image.Count - 1];
                return;
            }

            int spriteIndex = 0;
            

            // Bands are the target split into Count - 1 parts. Example: 5 sprites with target 1.0
            // give 0.25, and current 0.6 passes 0.25 and 0.5, stops below 0.75, and picks index 2.
            float anInterval = _targetPercentage / (Image.Count - 1);

            float counter = anInterval;
            while (counter <= 1.0f )
            {
                if (_currentPercentage < counter)
                {
                    break;
                }

                spriteIndex++;
                counter += anInterval;

            }

            spriteIndex = Mathf.Clamp(0, spriteIndex, Image.Count - 2);

            _fillImage.sprite = Image[spriteIndex];
        }

	    public void UpdateImages(List<Sprite> newImages)
	    {
	        for (int i = 0; i < Image.Count; i++)
	        {
	            // Old sprites are handed to SimpleResourceHandler for unloading against this
	            // object before the list is cleared.
	            SimpleResourceHandler.MarkAssetForUnload(Image[i], gameObject);
	            Image[i] = null;
	        }
	        Image.Clear();
	        foreach (var sprite in newImages)
	        {
	            Image.Add(sprite);
	        }

	        // An empty newImages list leaves nothing at index 0 to show.
	        _fillImage.sprite = Image[0];
	    }
	    
        public float GetProgress()
        {
            return _currentPercentage;
        }

        public void SetProgress(float value)
        {
            _currentPercentage = value;

            UpdateProgress();
        }

        /// <summary>
        /// These overloads do nothing, so only the float overload changes progress.
        /// </summary>
        public void SetProgress(GameProperty floatProperty)
        {
        }

        public void SetProgress(IProgressController progression)
        {
        }
    }
}
