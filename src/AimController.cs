/*
 * Unity component that only exposes an inspector-settable integer, blowRadius.
 */
using UnityEngine;

public class AimController : MonoBehaviour {
    public int blowRadius;
}
