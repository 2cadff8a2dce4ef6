/*
 * Destroys its GameObject three seconds after it starts; Update does nothing.
 */
using UnityEngine;

public class bloodDelete : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 3f);
    }

    void Update()
    {
        
    }
}
