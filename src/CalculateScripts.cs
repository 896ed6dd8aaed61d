using UnityEngine;

public class CalculateScripts : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        // Logs how many active EnemyScript objects exist when the scene starts.
        Debug.Log(FindObjectsOfType<EnemyScript>().Length);
    }
}
