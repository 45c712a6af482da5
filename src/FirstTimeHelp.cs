/*
 * On the first race ever, shows the help and records a saved flag; every later race hides it at
 * once.
 */
using UnityEngine;

public class FirstTimeHelp : MonoBehaviour
{
    private const string ShownKey = "FirstTimeHelpShown";

    /// <summary>Shown only on the first race ever.</summary>
    public void Init()
    {
        bool first = PlayerPrefs.GetInt(ShownKey, 0) == 0;
        gameObject.SetActive(first);
        if (first)
        {
            // The flag is written and saved when the help appears, not when it is closed, so
            // quitting mid-race still counts it as shown.
            PlayerPrefs.SetInt(ShownKey, 1);
            PlayerPrefs.Save();
        }
    }

    private void CloseAction()
    {
        gameObject.SetActive(false);
    }
}
