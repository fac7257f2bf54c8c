/*
 * One localized string: an id plus its text for each supported language.
 */
using System;

[Serializable]
public struct StringLang
{
    public string id;

    public string en;

    public string jp;

    public string zh_cn;

    public string zh_tw;
}
