/*
 * Declares a parameterless rule attribute for screens and a property attribute that can carry an
 * enum name.
 */
using PRIBEVAN;
using Partner;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class ScreenAttribute : RuleAttribute { }
    
    public class EnumFlagAttribute : PropertyAttribute
    {
        public string enumName;
 
        public EnumFlagAttribute() { }
        public EnumFlagAttribute(string name)
        {
            enumName = name;
        }
    }
}
