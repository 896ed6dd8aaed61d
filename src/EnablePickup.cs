using UnityEngine;

public class EnablePickup : MonoBehaviour
{
    [Header("Spawn chance 1 to ...")]
    public int pickupSpawnChance = 5;
    // Start is called before the first frame update
    void Start()
    {
        
        // Integer range 1..N gives a 1 in N chance; default 5 gives 20%.
        if(Random.Range(1,pickupSpawnChance+1) == 1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

}
