// Stand-in for the Reporter in-game log viewer: collects the log lines it is sent and draws the latest few with GUI.Label.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    const int linesShown = 5;
    const float lineHeight = 20f;

    private readonly List<string> lines = new List<string>();

    void OnEnable()
    {
        Application.logMessageReceived += OnLogMessageReceived;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= OnLogMessageReceived;
    }

    void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        lines.Add(type + ": " + condition);
        // Only the lines that can be drawn are kept.
        if (lines.Count > linesShown)
        {
            lines.RemoveAt(0);
        }
    }

    public void OnGUIDraw()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            GUI.Label(new Rect(10f, 10f + i * lineHeight, 800f, lineHeight), lines[i]);
        }
    }
}
