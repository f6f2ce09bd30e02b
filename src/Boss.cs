using UnityEngine;

public class Boss : MonoBehaviour
{
    GameSpawner gamespawner;
    
    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start; GameSpawner activates it once all ten spawns have run.
        gameObject.SetActive(false);
    }
}
