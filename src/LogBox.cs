/*
 * Keeps keyed debug values in a dictionary and redraws all of them as GUI labels, one per 14-pixel
 * row, whenever any value is added or updated.
 */
using Tobii.EyeTracking;
using UnityEngine;
using System.Collections.Generic;

public static class LogBox
{

    private static Dictionary<string, object> logbox = new Dictionary<string, object>();

    public static void AddStream(string key, object value)
    {
        // Add or update the logbox.
        if (!logbox.ContainsKey(key))
        {
            logbox.Add(key, value);
        }
        else
        {
            logbox[key] = value;
        }
        // GUI.Label only draws during an OnGUI pass, so AddStream must be called from an OnGUI
        // handler for the labels to appear.
        print();
    }

    private static void print()
    {
        int line = 0;
        foreach (KeyValuePair<string, object> entry in logbox)
        {
            GUI.Label(new Rect(0, line * 14, 500, 100), entry.Key + "\t:\t" + entry.Value);
            line++;
        }
    }




}
