/*
 * Unity component whose one method hides its game object by deactivating it.
 */
using UnityEngine;

public class BlastController : MonoBehaviour {
    void DestroyGameObject()
    {
        this.gameObject.SetActive(false);
    }
}
