/*
 * Serializable data for one level: objects, start and end points, and progress flags.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
    public GameObject level;
    public Transform start;
    public Transform end;
    public bool levelUnlocked;
    public bool isComplete;
    public LineRenderer lineRenderer;
}
