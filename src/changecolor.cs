/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class changecolor : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
