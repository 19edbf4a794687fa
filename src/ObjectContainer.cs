/*
 * Exposes one inspector-assigned child GameObject reference.
 */
using UnityEngine;

public class ObjectContainer : MonoBehaviour
{
    public GameObject ChildController;
}
