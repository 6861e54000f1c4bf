/*
 * Caches assets loaded from Resources in a static list of reference-counted entries keyed by path,
 * so repeated loads of one path share a single object. The load methods go through
 * GetResourceFromPath, which either raises the count of an existing entry or loads the asset and
 * adds a new entry with count one. The mark methods lower the count of the entry holding a given
 * object. Nothing is unloaded when a count reaches zero: such entries are released only when the
 * "Utility/PostChangeScene" event fires, so a path loaded again before then reuses its entry.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class SimpleResourceHandler : ManagedBehaviour
{
    /// <summary>
    /// One cached asset, its Resources path, and the number of users, counted as loads minus marks.
    /// </summary>
    public class ResourceReference
    {
        /// <summary>
        /// INTERNAL USE Do NOT modify this value manually
        /// </summary>
        public int ReferenceCount { get; private set; }
        public Object ReferenceObject;
        public string ResourcePath;

        /// <summary>
        /// Is there any reason to keep this in memory ?
        /// </summary>
        /// <returns>Is it safe to do a Unload (if nothing else needs this)</returns>
        public bool HasAnyReferences()
        {
            return ReferenceCount > 0;
        }

        public void IncreaseReference()
        {
            ReferenceCount++;
        }
        public void DecreaseReference()
        {
            // Clamped at zero, so marking an asset more often than it was loaded leaves the count
            // at zero instead of going negative.
            ReferenceCount = Mathf.Clamp(ReferenceCount - 1, 0, int.MaxValue);
        }
    }

    /// <summary>
    /// Shared by every instance and static caller and searched linearly by path or by object. The
    /// 50 is only the starting capacity.
    /// </summary>
    private static List<ResourceReference> _resourceReferences = new List<ResourceReference>(50);

    private static ResourceReference GetResourceFromPath<T>(string resourcePath, GameObject caller) where T : Object
    {
        if (string.IsNullOrEmpty(resourcePath))
        {
            Log.Error("ResourceHandler", "Trying to load resource with null path from object " + caller.name, caller);
            return null;             
        }
        
        var reference = FindReferenceByPath(resourcePath);

        if (reference != null)
        {
            // A cached entry is reused and counted again without touching Resources, even if it
            // was already marked down to zero but not yet unloaded.
            reference.IncreaseReference();
            return reference;
        }

        // On failure this returns null, nothing is added to the cache, and the caller gets null.
        var loadedResource = Resources.Load<T>(resourcePath);

        if (loadedResource == null)
        {
            Log.Error("ResourceHandler",
                "Unable to load resource at path " + resourcePath, caller);
            return null;
        }
            
        reference = new ResourceReference()
        {
            ResourcePath = resourcePath,
            ReferenceObject = loadedResource
        };
                
        reference.IncreaseReference();
        _resourceReferences.Add(reference);

        return reference;
    }

    private static ResourceReference FindReferenceByObject(Object objectToCheck)
    {
        for (int i = 0; i < _resourceReferences.Count; i++)
        {
            var currentReference = _resourceReferences[i];            
            
            // The comparison uses UnityEngine.Object equality, so it matches the exact asset
            // instance that a load returned.
            if (currentReference.ReferenceObject  == objectToCheck)
            {
                return currentReference;
            }
        }

        return null;
    }

    private static ResourceReference FindReferenceByPath(string resourcePath)
    {
        for (int i = 0; i < _resourceReferences.Count; i++)
        {
            var currentReference = _resourceReferences[i];            
            
            if (currentReference.ResourcePath  == resourcePath)
            {
                return currentReference;
            } 
        }

        return null;
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        // Deferred unloading depends on this event, so entries at zero stay in memory until a
        // scene change has completed.
        GameEventService.AddListener("Utility/PostChangeScene", OnPostSceneChange);
    }

    private void OnPostSceneChange()
    {
        UnloadAllMarkedResources();
    }

    public static void LoadSpriteForImage(Image image, string path)
    {
        if (image == null)
        {
            Log.Error("ResourceHandler", "Trying to load sprite with null image, path for sprite is " + path);
            return;            
        }
        
        var reference = GetResourceFromPath<Sprite>(path, image.gameObject);
                       
        if (reference == null)
        {
            Log.Error("ResourceHandler", string.Format("Was unable to find sprite for image object \"{0}\" from resource path \"{1}\"", image.gameObject.name, path));
            return;
        }

        // The image receives the cached Sprite. A later MarkSpriteForImageToUnload lowers the
        // count that this load raised.
        image.sprite = reference.ReferenceObject as Sprite;

    }
    
    public static T LoadAsset<T>(string path, GameObject caller) where T : Object
    {
        var reference = GetResourceFromPath<T>(path, caller);
                       
        if (reference == null)
        {
            Log.Error("ResourceHandler", string.Format("Was unable to find asset for object \"{0}\" from resource path \"{1}\"", caller.name, path));
            return null;
        }
        
        return reference.ReferenceObject as T;
    }
    
    public static Texture2D LoadTexture(string textureName, GameObject caller)
    {
        var reference = GetResourceFromPath<Texture2D>(textureName, caller);
                      
        if (reference == null)
        {
            Log.Error("ResourceHandler", string.Format("Was unable to find Texture2D for object \"{0}\" from resource path \"{1}\"", caller.name, textureName));
            return null;
        }

        return reference.ReferenceObject as Texture2D;
    }
    
    /// <summary>
    /// Mark the current sprite for the image to unload at next unload event, might not be immediate
    /// </summary>
    /// <param name="image">Image to mark the sprite </param>
    public static void MarkSpriteForImageToUnload(Image image)
    {
        if (image == null || image.sprite == null)
        {
            if (image == null)
            {
                Log.Error("ResourceHandler", "Trying to unload sprite with null image");
            }

            return;
        }
        
        // A sprite that was not loaded through this handler has no entry, so in that case only the
        // image is cleared.
        MarkAssetForUnload(image.sprite, image.gameObject);
        
        // Clearing the sprite keeps the image from showing an asset that may be unloaded at the
        // next scene change.
        image.sprite = null;
    }

    /// <summary>
    /// Mark the asset for unload at next unload event, might not be immediate
    /// </summary>
    /// <param name="objectToUnload">Object to mark for unloading</param>
    public static void MarkAssetForUnload(Object objectToUnload, GameObject caller)
    {
        if (objectToUnload == null)
        {
            return;
        }

        var reference = FindReferenceByObject(objectToUnload);

        reference?.DecreaseReference();
    }

    private static void UnloadAllMarkedResources()
    {
        // Walking backwards lets RemoveAt drop entries without skipping the next one.
        for (int i = _resourceReferences.Count - 1; i >= 0; i--)
        {
            if (_resourceReferences[i] == null)
            {
                _resourceReferences.RemoveAt(i);
                continue;
            }
            
            if (!_resourceReferences[i].HasAnyReferences())
            {
                // Only entries at zero are unloaded. For example, an asset loaded by two images
                // and marked once keeps a count of one and stays loaded.
                Resources.UnloadAsset(_resourceReferences[i].ReferenceObject);
                _resourceReferences.RemoveAt(i);
            }
        }
    }

    [ContextMenu("Print all Loaded Objects")]
    public void PrintAllLoadedObjects()
    {
        PrintAllLoadedObjectsInternal();
    }

    [ContextMenu("Unload all Loaded Objects")]
    public void UnloadAllReferences()
    {
        UnloadAllLoadedReferences();
    }

    public static List<ResourceReference> GetAllResourceReferences()
    {
        // Returns a new list over the same entries: callers can reorder or shrink it without
        // affecting the cache, but the entries themselves are shared.
        return new List<ResourceReference>(_resourceReferences);
    }

    private static void PrintAllLoadedObjectsInternal()
    {
        for (int i = _resourceReferences.Count - 1; i >= 0; i--)
        {
        }
    }
    
    private static void UnloadAllLoadedReferences()
    {
        for (int i = _resourceReferences.Count - 1; i >= 0; i--)
        {
            if (_resourceReferences[i] == null)
            {
                _resourceReferences.RemoveAt(i);
                continue;
            }

            // Unlike the scene-change pass, this releases every entry whatever its count and
            // empties the cache.
            Resources.UnloadAsset(_resourceReferences[i].ReferenceObject);
            _resourceReferences.RemoveAt(i);
        }
    }
}
