/*
 * Adds no members; gives LanguageFonts a separate component type.
 */
using UnityEngine;


public class LanguagesFontJP : LanguageFonts
{
}
