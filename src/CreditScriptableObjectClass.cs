/*
 * A serializable ScriptableObject asset holding a single text content field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable()]
public class CreditScriptableObjectClass : ScriptableObject
{
    public string content;
}
