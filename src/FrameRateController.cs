/*
 * Fakes a falling frame rate as dust zones are touched. Each SlowFrames call lowers the FPS shown
 * in this object's Text and freezes the player, all dust particles, the waving grass and the
 * leaves. Update then waits lagTime times the number of zones hit so far before unfreezing and
 * replaying only the activated dust. When every zone under Dust_Zones has been hit, it also
 * notifies the outro UI of a found bug.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameRateController : MonoBehaviour
{
    int frameRate = 60;

    public int numDust;

    float lagTime;
    float lagTimer;
    int lagCounter;

    bool lagging;

    public float longestLag = 2f;

    int lagEffect;

    Transform dustZones;

    FPSController player;

    Terrain terrain;

    ParticleSystem leaves;

	// Use this for initialization
	void Start ()
    {
        player = GameObject.FindWithTag("player").transform.GetComponent<FPSController>();

        dustZones = GameObject.Find("Dust_Zones").transform;
        numDust = dustZones.childCount;
        // With 4 zones and longestLag 2, lagTime is 0.5 and lagEffect is 15, so the fourth hit
        // shows FPS:0 and freezes for 2 seconds; lagEffect uses integer division, so 7 zones give
        // 8 and the last hit shows FPS:4.
        lagTime = longestLag / numDust;
        lagEffect = 60 / numDust;
        terrain = GameObject.Find("Terrain").transform.GetComponent<Terrain>();
        leaves = GameObject.Find("Leaves").transform.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (lagging)
        {
            Lag();
        }
        else
        {
            
        }
	}

    public void SlowFrames()
    {
        frameRate -= lagEffect;
        transform.GetComponent<Text>().text = "FPS:" + frameRate;
        lagging = true;
        lagCounter += 1;
        if (lagCounter >= numDust)
        {
            FreezeFrame();
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
        else
        {
            FreezeFrame();
        }
    }

    void FreezeFrame()
    {
        player.LockMovementAndRotation(true);
        print("pausing");
        foreach (Transform t in dustZones)
        {
            t.GetComponent<ParticleSystem>().Pause();
        }
        terrain.terrainData.wavingGrassStrength = 0;
        leaves.Pause();
    }

    void ReleaseFrame()
    {
        print("playing");
        player.LockMovementAndRotation(false);
        foreach (Transform t in dustZones)
        {
            if (t.GetComponent<Dust>().activated)
            {
                t.GetComponent<ParticleSystem>().Play();
            }
        }
        terrain.terrainData.wavingGrassStrength = 0.5f;
        leaves.Play();
    }

    void Lag()
    {
        lagTimer += Time.deltaTime;
        // lagTimer resets only on release, so a hit during a freeze keeps the running time while
        // the threshold grows with lagCounter.
        if (lagTimer < lagTime * lagCounter)
        {
            
        }
        else
        {
            lagTimer = 0;
            lagging = false;
            ReleaseFrame();
        }
    }
}
