/*
 * This is an inspector-serializable entry pairing a UI target with its English, Russian and
 * Ukranian strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LanguageModel
{
    public string ObjectName;
    public Text TextComponent;
    public GameObject GameObject;

    public string English;
    public string Russian;
    public string Ukranian;
}
