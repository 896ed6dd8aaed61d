/*
 * A Room with one extra field, a playerStart transform.
 */
using UnityEngine;

public class StartRoom : Room
{
    public Transform playerStart;
}
