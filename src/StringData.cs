using UnityEngine;

/// <summary>
/// A table of texts in each language, looked up by id.
/// </summary>
public class StringData : ScriptableObject
{
    public StringLang[] data;
}
