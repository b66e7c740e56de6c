/*
 * Holds one drawn-line point with its creation time, position, scale and break flag.
 */
using UnityEngine;

public class Point
{
    public float timeCreated;
    public Vector3 position;
    public bool lineBreak;

    public float scale;
}
