// Stand-in for the player's hand and eyes on the UI: the host's commands "click", "toggle" and "show"
// (part of the host API, Host).
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

namespace UnityEngine
{
    public static partial class Host
    {
        // Presses the Button of the first active object of that name whose Button is enabled and interactable.
        // Returns whether a button was pressed.
        public static bool Click(string name)
        {
            foreach (GameObject go in FindAll(name))
            {
                if (!go.activeInHierarchy)
                    continue;
                Button button = go.GetComponent<Button>();
                if (button == null || !button.enabled || !button.interactable)
                    continue;
                // As the event system does, an exception in a listener is logged and the game goes on.
                try { button.onClick.Invoke(); }
                catch (System.Exception e) { Engine.Report(e, button, "onClick"); }
                return true;
            }
            return false;
        }

        // Sets isOn of the Toggle of the first active object of that name whose Toggle is enabled and
        // interactable (a change calls its onValueChanged). Returns whether such a toggle was found.
        public static bool SetToggle(string name, bool on)
        {
            foreach (GameObject go in FindAll(name))
            {
                if (!go.activeInHierarchy)
                    continue;
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle == null || !toggle.enabled || !toggle.interactable)
                    continue;
                try { toggle.isOn = on; }
                catch (System.Exception e) { Engine.Report(e, toggle, "onValueChanged"); }
                return true;
            }
            return false;
        }

        // One line: the object's name, "active" or "inactive", and the texts (Text, TMP_Text, TextMesh) on it
        // and its children joined with " | ". The first active object of that name is shown, else the first one.
        public static string Show(string name)
        {
            List<GameObject> found = FindAll(name);
            if (found.Count == 0)
                return name + " not found";
            GameObject go = found.Find(g => g.activeInHierarchy) ?? found[0];

            List<string> texts = new List<string>();
            foreach (Component c in go.transform.GetComponentsInChildren<Component>())
            {
                if (c is Text text)
                    texts.Add(text.text);
                else if (c is TMP_Text tmp)
                    texts.Add(tmp.text);
                else if (c is TextMesh mesh)
                    texts.Add(mesh.text);
            }

            string line = go.name + " " + (go.activeInHierarchy ? "active" : "inactive");
            if (texts.Count > 0)
                line += ": " + string.Join(" | ", texts);
            return line;
        }
    }
}
