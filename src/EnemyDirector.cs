/*
 * Spawns troopers, jets and cars near the player on three separate timers. The current wave from
 * LevelDirector picks each kind's delay and batch size. Spawning stops while allowEnemies is
 * false, and other scripts reach this object through the static Instance that Awake sets.
 */
using UnityEngine;

public class EnemyDirector : MonoBehaviour {

	static EnemyDirector _instance;
    public Object trooper;
    public Object jet;
    public Object car;
    public float[] troopDelays;
    public float[] jetDelays;
    public float[] carDelays;
    public int[] troopCounts;
    public int[] jetCounts;
    public int[] carCounts;
    float jetTimer;
    float carTimer;
    float troopTimer;
    Transform target;
    public LayerMask layerMaskForPlacement;
    public bool allowEnemies;

    public static EnemyDirector Instance
    {
        get
        {
            return _instance;
        }
    }

    public void Awake()
    {
        _instance = this;
    }

    public void OnApplicationQuit()
    {
        _instance = null;
    }

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if(!allowEnemies)
        {
            return;
        }

        // The wave is capped by the length of jetCounts alone, so each delay and count array needs
        // at least that many entries; with 3 entries, wave 5 reads index 2.
        int level = Mathf.Min(LevelDirector.Instance.currentWave, jetCounts.Length - 1);

        jetTimer += Time.deltaTime;
        carTimer += Time.deltaTime;
        troopTimer += Time.deltaTime;

        if(troopTimer > troopDelays[level])
        {
            // Resetting to zero drops any time that ran past the delay.
            troopTimer = 0;

            for(int i = 0; i < troopCounts[level]; i++)
            {
                // Troopers appear only ahead of the player, 58 to 65 units further along z.
                float randomZ = target.position.z + Random.Range(58f, 65f);
                RaycastHit hit;
                // The ray drops from height 50 at x 0, reaches 100 units and hits only the
                // placement layers.
                Physics.Raycast(new Vector3(0, 50, randomZ), Vector3.down, out hit, 100f, layerMaskForPlacement.value);
                Instantiate(trooper, hit.point, Quaternion.identity);
            }
        }

        if(jetTimer > jetDelays[level])
        {
            jetTimer = 0;

            for(int i = 0; i < jetCounts[level]; i++)
            {
                
                bool fromRight = Random.Range(0f, 1f) < 0.5f;
                // A coin flip puts the enemy either ahead of the player facing back (yaw 180) or
                // behind the player facing forward.
                float randomZ = target.position.z + (Random.Range(58f, 65f) * (fromRight ? 1 : -1));
                Instantiate(jet, new Vector3(0, Random.Range(25f, 36f), randomZ), Quaternion.Euler(0, (fromRight ? 180 : 0), 0));
            }
        }

        if(carTimer > carDelays[level])
        {
            carTimer = 0;

            for(int i = 0; i < carCounts[level]; i++)
            {

                bool fromRight = Random.Range(0f, 1f) < 0.5f;
                float randomZ = target.position.z + (Random.Range(58f, 65f) * (fromRight ? 1 : -1));
                RaycastHit hit;
                Physics.Raycast(new Vector3(0, 50, randomZ), Vector3.down, out hit, 100f, layerMaskForPlacement.value);
                // Cars are lifted one unit above the ground point the ray hit.
                Instantiate(car, hit.point + Vector3.up, Quaternion.Euler(0, (fromRight ? 180 : 0), 0));
            }

        }

    }



}
