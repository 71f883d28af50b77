/*
 * Replaces an object's text at startup when the device language is Russian, Arabic, French,
 * Vietnamese or Portuguese and the matching field is filled in. The text goes to a TextMesh, or to
 * a UI Text when canvass is set.
 */
using System;
using UnityEngine;

public class translateLanguages : MonoBehaviour
{
    public string rus;
    public string Oman;
    public string France;
    public string Vietnam;
    public string Brazil;

    public bool canvass;

    private void Awake()
    {
        // Only one language can match, so at most one of the checks below sets the text.
        SystemLanguage language = Application.systemLanguage;
        string text = "";

        if(language == SystemLanguage.Russian)
        {
            if (rus != "")
            {
                text = rus;
            }
        }
        if (language == SystemLanguage.Arabic)
        {
            if (Oman != "")
            {
                text = Oman;
            }
        }
        if (language == SystemLanguage.French)
        {
            if (France != "")
            {
                text = France;
            }
        }
        if (language == SystemLanguage.Vietnamese)
        {
            if (Vietnam != "")
            {
                text = Vietnam;
            }
        }
        if (language == SystemLanguage.Portuguese)
        {
            if (Brazil != "")
            {
                text = Brazil;
            }
        }

        // When no translation applies, the text already on the component stays unchanged,
        // including its line-break markers.
        if(text != "")
        {
            if (!canvass)
            {
                gameObject.GetComponent<TextMesh>().text = text;

                TextMesh mesh = gameObject.GetComponent<TextMesh>();
                // A literal backslash followed by n, as typed in the Inspector, becomes a real
                // line break, and so does each "*".
                var txt = mesh.text.Replace("\\n", "\n");
                txt = txt.Replace("*", "\n");
                mesh.text = txt;
            }
            else
            {
                // With canvass set, the object must have a UI Text component rather than a
                // TextMesh.
                gameObject.GetComponent<UnityEngine.UI.Text>().text = text;

                UnityEngine.UI.Text mesh = gameObject.GetComponent<UnityEngine.UI.Text>();
                var txt = mesh.text.Replace("\\n", "\n");
                txt = txt.Replace("*", "\n");
                mesh.text = txt;
            }
        }
    }
}
