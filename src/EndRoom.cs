/*
 * A Room subtype adding no members; only its type differs from Room.
 */
using UnityEngine;

public class EndRoom : Room
{
   
}
