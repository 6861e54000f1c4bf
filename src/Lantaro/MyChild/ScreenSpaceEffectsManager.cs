using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Start and Update are empty, so this component currently does nothing.
    /// </summary>
    public class ScreenSpaceEffectsManager : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
         
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
