/*
 * Persistent debug overlay that shows a Finish Race button, which calls
 * GameController.instance.RaceFinished(0), in every scene whose name contains neither Main nor
 * Loader. levelName starts as Loader, so the button stays hidden until a level loads.
 */
using UnityEngine;

public class DebugSkipRace : MonoBehaviour {
    Vector3 scale;
    float originalWidth = 400f;
    float originalHeight = 250f;

    string levelName = "Loader";

    public static bool DebugEnabled = false;

    void Awake()
    {
        DebugEnabled = true;
        DontDestroyOnLoad(this);
    }

    void OnLevelWasLoaded()
    {
        levelName = Application.loadedLevelName;
    }

    void OnGUI()
    {
        if (levelName.Contains("Main") || levelName.Contains("Loader"))
            return;

        // The GUI is scaled from a 400 by 250 layout, so an 800 by 500 screen doubles it. The
        // saved matrix is restored after drawing.
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        Matrix4x4 svMat = GUI.matrix; // save current matrix
        GUILayout.Space(30f);
        // substitute matrix - only GUI is affected
        GUILayout.BeginHorizontal();
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        if (GUILayout.Button("Finish Race")) 
        {
            GameController.instance.RaceFinished(0);
        }
        GUILayout.EndHorizontal();

        GUI.matrix = svMat; // restore matrix 
    }
}
