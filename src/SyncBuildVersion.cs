/*
 * On Awake, writes "v" followed by major.medior.minor, a space and the version text. For example,
 * 1, 2, 3 and "beta" give "v1.2.3 beta".
 */
using TMPro;
using UnityEngine;

using _jalbeRen.TACoreUtils.Build;

public class SyncBuildVersion : MonoBehaviour
{
    [SerializeField]
    public BuildSettings2AS buildSettings;

    [SerializeField]
    public TextMeshProUGUI buildText;
    
    void Awake()
    {
        buildText.text = "v"+ buildSettings.m_version.m_majorVersion + "." + buildSettings.m_version.m_mediorVersion + "." + buildSettings.m_version.m_minorVersion + " " + buildSettings.m_version.m_version_text; //Sync Text build
    }
}
