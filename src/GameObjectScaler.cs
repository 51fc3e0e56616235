/*
 * Defines a Unity component whose Start and Update callbacks are empty and do nothing.
 */
using UnityEngine;

public class GameObjectScaler : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
