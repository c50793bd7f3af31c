/*
 * Defaults the look-at target to the root object when none is assigned.
 */
using UnityEngine;

public class AS_RagdollReplace : MonoBehaviour
{
    public GameObject LootAtObject;

    void Start()
    {
        if (LootAtObject == null)
        {
            LootAtObject = transform.root.gameObject;
        }
    }
}
