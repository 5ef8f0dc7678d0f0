/*
 * Declares a Unity PropertyAttribute that holds the name of a source field and two flags. Editor
 * code reads it through Unity's property-drawer mechanism, and the constructors only store the
 * values they are given.
 */
using UnityEngine;
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property |
   System.AttributeTargets.Class | System.AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    public string ConditionalSourceField = "";
    /// <summary>
    /// No constructor sets ConditionalSourceField2, so it stays an empty string unless a named
    /// argument sets it in the attribute usage.
    /// </summary>
    public string ConditionalSourceField2 = "";
	
	
    public bool HideInInspector = false;
    public bool Inverse = false;
    public ConditionalHideAttribute(string conditionalSourceField)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = false;
        this.Inverse = false;
    }
	
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = false;
    }
    //含反相操作的判断
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = inverse;
    }
}
