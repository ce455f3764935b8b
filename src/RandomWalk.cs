using UnityEngine;

// The enemy prefab's own wandering. GeneratePoints switches it off on every enemy it spawns, and
// nothing in this code leaves it on, so it is the bare component.
public class RandomWalk : MonoBehaviour
{
}
