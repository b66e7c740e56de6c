/*
 * Builds the track in segments. Each wave places the landscape 1500 units further along z and sets
 * its ground's height limits from that wave's table entries. It then generates every mountain mesh
 * under the segment, followed by the ground's physics. Update adds the next segment once the
 * player passes a threshold and removes the segment before it.
 */
using UnityEngine;

public class LevelDirector : MonoBehaviour {


	static LevelDirector _instance;
    public Object landscape;
    GameObject landscapeGo;
    GameObject previousLandscapeGo;
    public int currentWave;
    public Transform player;
    public int[] maxHeights;
    public int[] maxDiffs;

    public static LevelDirector Instance
    {
        get
        {
            return(_instance);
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

	void Start () {

        player = GameObject.FindGameObjectWithTag("Player").transform;
        GenerateNewData();
	}
	

	void Update () {
        // After Start, wave 1 gives a threshold of 1000. Passing it places a segment at z 1500 and
        // makes wave 2, whose threshold is 2000 + 500 = 2500.
        if(player.position.z > (currentWave * 1000) + ((currentWave - 1) * 500))
        {
            GenerateNewData();
        }

        // This threshold is 500 less; for wave 2, the segment at z 0 is removed once the player
        // passes z 2000.
        if(player.position.z > (currentWave * 1000) + ((currentWave - 1) * 500) - 500 && previousLandscapeGo != null)
        {
            Destroy(previousLandscapeGo);
        }
	}

    void GenerateNewData()
    {
        if(currentWave != 0)
        {
            previousLandscapeGo = landscapeGo;
        }
        landscapeGo = (GameObject)Instantiate(landscape, new Vector3(0, 0, currentWave * 1500), Quaternion.identity);

        currentWave++;

        BackgroundMountain ground = landscapeGo.transform.FindChild("Ground").GetComponent<BackgroundMountain>();
        ground.maxHeight = maxHeights[Mathf.Min(currentWave, maxHeights.Length - 1)];
        // Each lookup is limited by its own array's length.
        ground.maxDiff = maxDiffs[Mathf.Min(currentWave, maxDiffs.Length - 1)];

        foreach(BackgroundMountain mount in landscapeGo.GetComponentsInChildren<BackgroundMountain>())
        {
            mount.GenerateMesh();
        }

        ground.GetComponent<PhysicsBlock>().Generate();
    }
}
