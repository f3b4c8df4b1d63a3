using UnityEngine;

public class Engine : MonoBehaviour
{
    /// <summary>
    /// Added to the owner's thrust_force when this part joins a fleet.
    /// </summary>
    public  float force = 30;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
