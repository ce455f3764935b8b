/*
 * Holds a bullet's damage and hit force, editable in the Inspector.
 */
using UnityEngine;

public class ActionBullet : MonoBehaviour
{
    public int Damage = 100;
    public int HitForce = 3000;
}
