using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class DefineSymbolsList
{
    [SerializeField]
    private List<string> m_list = new List<string>();

    public string DefineSymbols
    {
        get { 
#if UNITY_EDITOR
            m_list.Sort(); //Ordery by alphabétical order
#endif
            return string.Join(";", m_list) + ";";
        }
    }
}
