/*
 * Once the game has loaded, copies three dialogue text timing settings from global properties into
 * the DialogueImplementation on the same GameObject.
 */
using PRIBEVAN;
using RTLTMPro;
using UnityEngine;

[RequireComponent(typeof(DialogueImplementation))]
public class SetDialogueTextDelayFromProperties : ManagedBehaviour
{
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        var dialogueImplementation = GetComponent<DialogueImplementation>();

        // RequireComponent adds the component in the editor, but the lookup is still checked, so a
        // missing component only logs an error.
        if (dialogueImplementation == null)
        {
            Log.Error("Dialogue", "Unable to set dialogue text delay since there was no DialogueImplementation", gameObject);
            return;
        }

        // The second argument of each Get is the default. With the defaults, the sped-up delay of
        // 0.015 per character is half the initial 0.030.
        var textDelayPerCharacter = GlobalProperties.Get("InitialTextDelayPerCharacter", 0.030f);
        var spedUpTextDelayPerCharacter = GlobalProperties.Get("SpedUpTextDelayPerCharacter", 0.015f);
        var showAllInstantly = GlobalProperties.Get("ShowAllTextInstantlyOnDialoguePress", false);
        
        dialogueImplementation.SetTextDelaySettings(textDelayPerCharacter, spedUpTextDelayPerCharacter,
            showAllInstantly);

    }
}
