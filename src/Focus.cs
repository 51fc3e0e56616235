/*
 * Carries one public GameObject reference, horsnap, and no behaviour.
 */
using UnityEngine;

public class Focus : MonoBehaviour
{
    public GameObject horsnap;
}
