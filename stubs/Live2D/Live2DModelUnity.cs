// Stands in for the Live2D Cubism 2 SDK's Live2DModelUnity: the model's texture slots; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace live2d
{
    public class Live2DModelUnity
    {
        const int DrawInRenderObject = 0;
        readonly Dictionary<int, Texture2D> _textures = new Dictionary<int, Texture2D>();

        public void setTexture(int textureNo, Texture2D texture) => _textures[textureNo] = texture;

        public void releaseModelTextureNo(int no) => _textures.Remove(no);

        /// <summary>0: drawn from OnRenderObject, 1: from Update.</summary>
        public int getRenderMode() => DrawInRenderObject;
    }
}
