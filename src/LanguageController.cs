using UnityEngine;

/// <summary>
/// English strings from Resources/Data/Strings. In the file "\n" stands for a new line and "\s"
/// for a space that must survive trimming.
/// </summary>
public class LanguageController : MonoBehaviour
{
    private const string STRINGS_FILE = "Data/Strings";
    private const string LANGUAGE_SECTION = "English";

    private INIParser strings = new INIParser();

    private void Awake()
    {
        strings.Open(Resources.Load<TextAsset>(STRINGS_FILE));
    }

    /// <summary>
    /// Rich text tags such as &lt;b&gt; are kept for the Text component to render.
    /// </summary>
    public string GetRichString(string stringId)
    {
        return GetStringWithNewLinesAndSpaces(stringId);
    }

    public string GetStringWithNewLinesAndSpaces(string stringId)
    {
        return GetStringWithSpaces(stringId).Replace("\\n", "\n");
    }

    public string GetStringWithSpaces(string stringId)
    {
        return strings.ReadValue(LANGUAGE_SECTION, stringId, stringId).Replace("\\s", " ");
    }
}
