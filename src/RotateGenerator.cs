using UnityEngine;

public class RotateGenerator : MonoBehaviour
{
    /// <summary>
    /// Added to the owner's spin_torque when this part joins a fleet.
    /// </summary>
    public float force = 300;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
