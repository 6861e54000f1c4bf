/*
 * Closed, Serializable subclasses of the generic SerializableDictionary, all with string keys and
 * with string, bool, int or float values. They give non-generic types that Unity fields can
 * declare.
 */
using System;
using UnityEngine;

namespace PRIBEVAN
{
    [Serializable]
    public class StringPairDictionary : SerializableDictionary<string,string>
    {
        
    }

    [Serializable]
    public class StringBoolDictionary : SerializableDictionary<string,bool>
    {
        
    }
    
    [Serializable]
    public class StringIntDictionary : SerializableDictionary<string,int>
    {
        
    }

    [Serializable]
    public class StringFloatDictionary:SerializableDictionary<string,float>
    {
        
    }
}
