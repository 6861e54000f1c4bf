/*
 * A command that points the scene's SceneLoader at the chapter save named in ChapterName, clears
 * the current rules instance and only then starts the load.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Partner;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{

    public class ContinueGameFromChapter : MonoBehaviour, PRIBEVAN.Commands.IRun
    {
        [SerializeField, Chapter] private string ChapterName;
        
        public void Run()
        {
            var sceneLoader = Object.FindObjectOfType<SceneLoader>();
            sceneLoader.nameOfSaveToLoad = ChapterName;
            sceneLoader.typeOfSaveToLoad = SaveEntryType.CHAPTER;
            GameRules<MyChildRules>.Instance.Clear();
            
            sceneLoader.StartLoad(true);
        }
    }
}
