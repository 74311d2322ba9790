/*
 * Abstract base for level controllers: derived levels override ManageEnemies to schedule spawns by
 * stage, wave and phase, and this class supplies the shared machinery. Start caches the
 * Respawn-tagged locations and the UI texts. OnEnable hooks RelayEvents, so enemy deaths, escapes
 * and civilian deaths update counters and text, end the game, or call ManageEnemies for the next
 * batch. Spawning runs in two steps: GetSuitableLocs or SetSpawnPoint fills suitableLocs and
 * spawnLoc, then delayed CreateEnemy coroutines read them to take a pooled zombie and configure
 * its AIScript. enemiesNumb, phase and stage are shared between the event handlers and the derived
 * ManageEnemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static AIScript;


public abstract class LEVELCNTRL : MonoBehaviour
{
    public bool isCity;
    public int levelNmbr;
    public GameObject[] grouplocs;
    [HideInInspector]
    public int ammoProb = 9;
    [HideInInspector] 
    public int finalStage = 10;
    protected int maxEnemies = 4;
    protected int enemyType = -1;
    /// <summary>
    /// Together with maxSpawnDistanceSqr, this keeps spawn points between 30 units (900) and about
    /// 77.5 units (6000) away.
    /// </summary>
    protected int minSpawnDistanceSqr = 900; //the minimum distance from the player that the spawns can be
    protected int minGroupSpawnDistSqr = 900; //the minimum distance from the player that the group spawns can be
    protected int maxSpawnDistanceSqr = 6000; //Actually maxDist squared
    protected int maxGroupSpawnDistSqr = 6000;// max distance from player that group spawns can be. SQUARED.
    protected float speedMin = 1;//set min and max movement speeds
    protected float speedMax = 2;
    protected float panicSpeedMin = 1;//set max and min panic speeds
    protected float panicSpeedMax = 2;
    protected float minIdle = 3;// the bounds for random idling time (long)
    protected float maxIdle = 7;//
    protected float healthMultiplier = 1;
    /// <summary>
    /// These are passed to SetRangeOfSightSqr, so they are squared: 400 to 900 means 20 to 30
    /// units.
    /// </summary>
    protected int sightRangeMin = 400; // the bounds for a random range of sight.
    protected int sightRangeMax = 900; //
    protected int escapeProb = 99999; // probability that zombie will attempt to escape one in
    protected int fightProb = 2; // probability that zombie will attempt to fight.
    protected int huntProb = 2; // probability that zombie will hunt player if he/she is close.
    protected int retaliationRad = 100; //a zombie will not attempt to react if player is outside this radius. SQUARED.
    protected float incr = 0.5f;//an increment for a starttime variable for spawning enemies. prevents spawns overlapping each other.
    public bool giveAmmo = true;
    public int giveAmmoDeaths = 8;
    public bool giveGrens = true;
    protected curGun weapon = curGun.none;
    [HideInInspector]
    public float getPlayerMult = 2f;
    [HideInInspector]
    public float getFriendMult = 1.5f;
    protected GameObject[] _locs;// locations to spawn around player
    /// <summary>
    /// After GetSuitableLocs it holds indices into _locs; after SetSpawnPoint with a negative
    /// argument it holds indices into grouplocs. CreateEnemy reads it only while no spawn point is
    /// set.
    /// </summary>
    protected List<int> suitableLocs;//list of locs that are suitable based on distancing
    protected GameObject enemy;// enemy var
    public GameObject wpSet; //the waypoints holder
    protected Text killsTxt;
    protected Text civEscNumb;
    [HideInInspector]
    public int kills;
    [HideInInspector]
    public int guyKills;
    [HideInInspector]
    public int girlKills;
    [HideInInspector]
    public int phaseFinal;
    [HideInInspector]
    public int waveFinal;
    [HideInInspector]
    public int maxEscapes;
    [HideInInspector]
    public int escaped;
    [HideInInspector]
    public int civs;
    [HideInInspector]
    public int civDied;
    [HideInInspector]
    public int shotsFired;
    [HideInInspector]
    public int shotsMissed;
    [HideInInspector]
    public int shotsHit;
    [HideInInspector]
    public int enemiesMax;
    /// <summary>
    /// The derived ManageEnemies advances these counters. The base handlers read stage for the
    /// banner and treat phase 0 with no enemies left as the moment to show it.
    /// </summary>
    public int stage;
    public int phase;
    public int wave;
    protected int i;
    protected int[] sign;
    /// <summary>
    /// Positions in suitableLocs, not in _locs, of the last two random spawns. Both start at 0, so
    /// the first pick avoids index 0 while other entries exist.
    /// </summary>
    protected int lastLoc;
    protected int secLastLoc;
    /// <summary>
    /// Index of the chosen location, into _locs or grouplocs depending on which method set it.
    /// </summary>
    protected int spawnLoc;
    /// <summary>
    /// Counts enemies alive or scheduled. The handlers here lower it on each death or escape, and
    /// derived levels raise it when they schedule spawns.
    /// </summary>
    public int enemiesNumb;
    protected int maxEnemyTypes;// used when lots of enemy types
    public Transform player;
    protected int newLoc;// to get a random loc from the suitableLocs list
    protected int toEndStage;
    protected Text stagetxt;
    protected Text round;
    protected GameManager gm;
    [HideInInspector]
    public int hitHead;
    [HideInInspector]
    public int guyHitHead;
    [HideInInspector]
    public int girlHitHead;
    [HideInInspector]
    public int hitLArm;
    [HideInInspector]
    public int hitRArm;
    [HideInInspector]
    public int hitAbs;
    [HideInInspector]
    public int hitLLeg;
    [HideInInspector]
    public int hitRLeg;
    protected int killsTarget;
    protected bool speedAdj;
    protected GameObject canvas;
    /// <summary>
    /// CreateEnemy adds each spawned enemy, and the event handler removes it on death or escape.
    /// </summary>
    public List<GameObject> enemiesList; //holds the current enemies
    public Transform[] friends;
    public Transform friend;
    private bool spawnPointSet = false; //is the spawn point set?
    protected float startTime;
    private Vector3 vec;//used to spawn nearby to the spawnpoint.
   
    public int currentWP;
    public GameObject[] weapons;
    public GameObject waveObj;
    [HideInInspector]
    public TextMeshProUGUI waveTxt;
    [HideInInspector]
    public int enemyDeaths;
    protected TextMeshProUGUI killStats;
    protected Text killsit;
    /// <summary>
    /// Running count of scheduled enemies. Derived levels pass it as CreateEnemy's numb, so it
    /// indexes moneyGivers.
    /// </summary>
    protected int totEnemiesNumb;
    /// <summary>
    /// Money per enemy by spawn order. Its length must exceed every numb passed to CreateEnemy, or
    /// the lookup there throws.
    /// </summary>
    protected int[] moneyGivers;

    /// <summary>
    /// Caches scene references by tag and by object name. Derived levels tune the spawn fields
    /// after calling this.
    /// </summary>
    public virtual void Start()
    {
        // The order of this array fixes the meaning of the indices stored in suitableLocs and
        // spawnLoc.
        _locs = GameObject.FindGameObjectsWithTag("Respawn");//gets the array of location objects around player

        gm = GetComponent<GameManager>();

        // One less than the CivilianMngr target count. With 5 targets, civs is 4 and the fourth
        // civilian death ends the game.
        civs = gm.GetComponent<CivilianMngr>()._targets.Count - 1;
        // Merges the active layer-16 objects into a static batch rooted at the TREES object.
        StaticBatchingUtility.Combine(GetStaticObjects(), GameObject.Find("TREES"));
      

        if (friends.Length > 0)
        {
            // When set, GetSuitableLocs measures the spawn distance band from this friend instead
            // of the player.
            friend = friends[0].GetComponent<Transform>();
        }
      
        suitableLocs = new List<int>(); //instantialte the list

        // The wave label stays hidden until a derived level fills it in and shows it.
        waveTxt = waveObj.GetComponent<TextMeshProUGUI>();
        waveObj.SetActive(false);
        killsit = GameObject.Find("killsit").GetComponent<Text>();
        civEscNumb = GameObject.Find("civEscNumb").GetComponent<Text>();
        stagetxt = GameObject.Find("stagetxt").GetComponent<Text>();
        round = GameObject.Find("round").GetComponent<Text>();
        // killsTarget is read here, so derived levels assign it before calling base.Start.
        killsit.text = "Kills: " + kills + "/" + killsTarget;

    }
    /// <summary>
    /// Subscribed while enabled and removed in OnDisable with the same handlers, so events stop
    /// reaching a disabled controller.
    /// </summary>
    private void OnEnable()
    {
        RelayEvents.EnemyRemoved += CheckForEvents;
        RelayEvents.CivilianDied += CivDiedEvent;
    }

    private void OnDisable()
    {
        RelayEvents.EnemyRemoved -= CheckForEvents;
        RelayEvents.CivilianDied -= CivDiedEvent;
    }

    /// <summary>
    /// Scans all active GameObjects and returns those on layer 16, or null when there are none.
    /// </summary>
    GameObject[] GetStaticObjects()
    {
        GameObject[] activeGameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        List<GameObject> statics = new List<GameObject>();
        for (int i = 0, length = activeGameObjects.Length; i < length; i++)
        {
            if (activeGameObjects[i].layer == 16)
                statics.Add(activeGameObjects[i]);
        }
        if (statics.Count == 0)
            return null;
        else
            return statics.ToArray();
    }
    
    /// <summary>
    /// t is the removed enemy, and killer is not read. A death raises the kill count and text and
    /// asks ManageEnemies for more at once. An escape counts toward maxEscapes and ends the game
    /// when the count reaches it, e.g. with maxEscapes 3 the third escape calls GameOver, and with
    /// 0 the first one does.
    /// </summary>
    protected virtual void CheckForEvents(RelayEvents.CurrentEvent currEvent, Transform t, int killer)//used so we can remove the enemy from the enemiesList list.
    {
        if (currEvent == RelayEvents.CurrentEvent.EnemyDied)
        {
            kills++;
            enemiesNumb--;
            // List.Remove does nothing if the object is not in the list, so a repeated event
            // leaves the list as is but still changes the counters.
            enemiesList.Remove(t.gameObject);
            enemyDeaths++;
            ManageEnemies();
            killsit.text = "Kills: " + kills + "/" + killsTarget;
        }
        else if (currEvent == RelayEvents.CurrentEvent.EnemyEscaped)
        {
            enemiesNumb--;
            enemiesList.Remove(t.gameObject);
            escaped++;
            if (escaped >= maxEscapes)
            {
                gm.GameOver();
            }
            else if (enemiesNumb == 0 && phase == 0)
            {
                // When the last enemy escapes at phase 0, the stage banner starts after 2 seconds
                // and the next batch is requested after 5. Otherwise ManageEnemies is invoked with
                // no delay.
                Invoke("DisplayNextStage", 2);
                Invoke("ManageEnemies", 5);
            }
            else
                Invoke("ManageEnemies", 0);
            civEscNumb.text = escaped + "/" + maxEscapes;
        }
    }
    /// <summary>
    /// Same branching as the escape path: a banner and a delayed batch when nothing is left at
    /// phase 0, otherwise an immediate ManageEnemies.
    /// </summary>
    protected virtual void CheckEnemiesKilled()
    {
        if (enemiesNumb == 0 && phase == 0)
        {
            Invoke("DisplayNextStage", 2);
            Invoke("ManageEnemies", 5);
        }
        else
            Invoke("ManageEnemies", 0);
    }
    /// <summary>
    /// Does nothing after a game over. Otherwise it reports completion and keeps
    /// FirstMonthCompleted at the highest curLevel finished, e.g. a stored 3 and curLevel 5 give 5,
    /// while curLevel 2 leaves 3.
    /// </summary>
    protected void SetLevelCompleted()
    {
            if (GetComponent<GameManager>().gameover)
                return;

            gm.LevelCompleted();


            if (PlayerPrefs.HasKey("FirstMonthCompleted"))
            {
                if (PlayerPrefs.GetInt("FirstMonthCompleted") < PlayerPrefs.GetInt("curLevel"))
                {
                    PlayerPrefs.SetInt("FirstMonthCompleted", PlayerPrefs.GetInt("curLevel"));
                }
            }
            else
            {
                PlayerPrefs.SetInt("FirstMonthCompleted", PlayerPrefs.GetInt("curLevel"));
            }
    }
    /// <summary>
    /// Public entry that lets other objects request the next spawn step.
    /// </summary>
    public void FriendSetEnemies()
    {
        ManageEnemies();
    }
    /// <summary>
    /// Counts civilian deaths against civs; t is not read.
    /// </summary>
    protected virtual void CivDiedEvent(Transform t)
    {
        civDied++;
        if (civDied >= civs)
        {
            gm.GameOver();
        }
    }
    /// <summary>
    /// Counts a hit and tallies it by body part index 0 to 5. Any other index counts only in
    /// shotsHit.
    /// </summary>
    protected void EnemyHitEvent(Transform t, int i)
    {
        shotsHit++;
        switch (i)
        {
            case 0:
                hitHead++;
                break;
            case 1:
                hitLArm++;
                break;
            case 2:
                hitRArm++;
                break;
            case 3:
                hitAbs++;
                break;
            case 4:
                hitLLeg++;
                break;
            case 5:
                hitRLeg++;
                break;
            default:
                break;
        }
    }
    protected void IncreaseKills()
    {
        killsTxt.text = kills + "";
    }

    /// <summary>
    /// Chooses one group location and moves the waypoint holder there, and does nothing if wpSet is
    /// unassigned. A negative spawni picks at random among grouplocs whose squared distance from
    /// the player lies strictly between minGroupSpawnDistSqr and maxGroupSpawnDistSqr. A
    /// non-negative spawni is used as the index directly, so it must be a valid grouplocs index.
    /// </summary>
    protected void SetSpawnPoint(int spawni)
    {
        if (wpSet)
        {
            if (spawni < 0)
            {
                suitableLocs.Clear();


                for (int i = 0; i < grouplocs.Length; i++)
                {
                    if ((grouplocs[i].transform.position - player.position).sqrMagnitude > minGroupSpawnDistSqr)
                    {
                        if ((grouplocs[i].transform.position - player.position).sqrMagnitude < maxGroupSpawnDistSqr)
                        {
                            suitableLocs.Add(i);
                        }

                    }
                }
                // If no group location falls in the band, any of them may be picked. With an empty
                // grouplocs, Random.Range(0, 0) returns 0 and the position step below is skipped.
                if (suitableLocs.Count == 0)
                {
                    spawnLoc = Random.Range(0, grouplocs.Length); //overlap this value in other strategies
                }
                else
                {

                    newLoc = Random.Range(0, suitableLocs.Count);
                    spawnLoc = suitableLocs[newLoc];//overlapping

                }
                if (grouplocs.Length > 0) wpSet.transform.position = grouplocs[spawnLoc].transform.position; //set the spawn position to the waypoint of the chosen location and rotation to location
            }
            else
            {
                newLoc = spawni;
                spawnLoc = spawni;
                wpSet.transform.position = grouplocs[newLoc].transform.position; //set the spawn position to the waypoint of the chosen location and rotation to location
            }

            wpSet.SetActive(true);
            // While this is set, CreateEnemy places every enemy around grouplocs[spawnLoc] (_locs[spawnLoc]
            // when there are no group locations) and ignores suitableLocs.
            spawnPointSet = true;
        }
    }
    /// <summary>
    /// Hides the waypoint holder and returns CreateEnemy to picking from suitableLocs.
    /// </summary>
    protected void DeSetSpawnPoint()
    {
        wpSet.SetActive(false);
        spawnPointSet = false;
    }
    /// <summary>
    /// Called through Invoke by its name string, so renaming it stops those calls.
    /// </summary>
    void DisplayNextStage()
    {
        StartCoroutine(StageShow(stage));
    }
    /// <summary>
    /// Shows the completed-stage banner for 4 seconds, then updates the round label. The stage
    /// value is captured when the coroutine starts.
    /// </summary>
    protected IEnumerator StageShow(int stage)//visually display when stages change
    {
        stagetxt.gameObject.SetActive(true);
        stagetxt.text = "STAGE " + stage + " COMPLETED";
        yield return new WaitForSeconds(4);
        stagetxt.gameObject.SetActive(false);
        round.text = "Round " + stage;
    }
    /// <summary>
    /// Waits time seconds, then rebuilds suitableLocs the same way as the method below. Derived
    /// levels start it with a delay smaller than their CreateEnemy delays, so the list is ready
    /// when enemies pick from it.
    /// </summary>
    protected IEnumerator GetSuitableLocs(float time)
    {
        yield return new WaitForSeconds(time);
        suitableLocs.Clear();
        // With a friend, the band is measured from the friend, and locations within 10 units of
        // the player (squared 100) are also dropped. All bounds are exclusive.
        if (friend)
        {

            for (int i = 0; i < _locs.Length; i++)
            {
                if ((_locs[i].transform.position - friend.position).sqrMagnitude > minSpawnDistanceSqr)
                {
                    if ((_locs[i].transform.position - friend.position).sqrMagnitude < maxSpawnDistanceSqr)
                    {
                        if ((_locs[i].transform.position - player.position).sqrMagnitude > 100f)
                        {     
                                //to prevent spawns on top of player                       
                            suitableLocs.Add(i);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < _locs.Length; i++)
            {
                if ((_locs[i].transform.position - player.position).sqrMagnitude > minSpawnDistanceSqr)
                {
                    if ((_locs[i].transform.position - player.position).sqrMagnitude < maxSpawnDistanceSqr)
                    {                   
                            suitableLocs.Add(i); 
                    }
                    
                }
            }
        }
        // Index 0 keeps CreateEnemy's pick valid when nothing qualifies, as long as _locs holds at
        // least one location.
        if (suitableLocs.Count == 0)
        {
            suitableLocs.Add(0); //if the list is empty set it to 0.
        }

    }
    /// <summary>
    /// Immediate form of the coroutine above with the same filter, used before spawns created with
    /// no delay.
    /// </summary>
    protected void GetSuitableLocs()
    {
        suitableLocs.Clear();
        if (friend)
        {

            for (int i = 0; i < _locs.Length; i++)
            {
                if ((_locs[i].transform.position - friend.position).sqrMagnitude > minSpawnDistanceSqr)
                {
                    if ((_locs[i].transform.position - friend.position).sqrMagnitude < maxSpawnDistanceSqr)
                    {
                        if ((_locs[i].transform.position - player.position).sqrMagnitude > 100f)
                        {
                            //to prevent spawns on top of player                       
                            suitableLocs.Add(i);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < _locs.Length; i++)
            {
                if ((_locs[i].transform.position - player.position).sqrMagnitude > minSpawnDistanceSqr)
                {
                    if ((_locs[i].transform.position - player.position).sqrMagnitude < maxSpawnDistanceSqr)
                    {
                        suitableLocs.Add(i);
                    }

                }
            }
        }
        if (suitableLocs.Count == 0)
        {
            suitableLocs.Add(0); //if the list is empty set it to 0.
        }
    }

    /// <summary>
    /// Waits delay seconds, places a pooled zombie of the given type, registers it with enemiesList
    /// and the Radar, then configures its AIScript from this level's fields. numb selects the
    /// moneyGivers entry. weap 1 to 5 give melee weapons, 6 an AK and 666 a rocket; any other value
    /// sets no weapon. For the two guns, a zero weapspeed, shootRange or accuracy keeps the AI's
    /// existing value.
    /// </summary>
    protected IEnumerator CreateEnemy(int type, float delay, int numb = 0, int weap = 0, float weapspeed = 0, float shootRange = 0, int accuracy = 0)//create an instance of an enemy for duration of method.
    {
        yield return new WaitForSeconds(delay);
        GameObject newEnemy;
        if (!spawnPointSet)
        {
            // Rerolls up to 30 times to avoid the last two suitableLocs positions. With only one
            // or two entries, no other choice may exist, so the loop ends at the cap with the
            // warning and a recent location is reused.
            newLoc = Random.Range(0, suitableLocs.Count); // shuffle suitable loc
            int i = 0;
            while (newLoc == lastLoc || newLoc == secLastLoc)
            {
                newLoc = Random.Range(0, suitableLocs.Count);
                i++;
                if (i > 30)
                {
                    Debug.LogWarning("Suitable spawn not found.");
                    break;
                }
            }//makes sure doesnt spawn in the same place twice in a row
            // Shifts the history so the next spawn avoids both this pick and the one before it.
            secLastLoc = lastLoc;
            lastLoc = newLoc;
            spawnLoc = suitableLocs[newLoc];
            newEnemy = ObjectPoolController.Instance.GiveZombie(_locs[spawnLoc].transform.position, _locs[spawnLoc].transform.rotation, type);
        }
        else
        {
           
            // Offset of up to 3 units on X and Z plus 1 up, e.g. (1.2, 1, -2.5), so a group does
            // not stack on one point.
            vec = (Vector3.right * Random.Range(-3f, 3f)) + (Vector3.forward * Random.Range(-3f, 3f)) + Vector3.up;
            if(grouplocs.Length > 0)
            {
                    newEnemy = ObjectPoolController.Instance.GiveZombie(grouplocs[spawnLoc].transform.position + vec, grouplocs[spawnLoc].transform.rotation, type);
            }
            else
            {
                newEnemy = ObjectPoolController.Instance.GiveZombie(_locs[spawnLoc].transform.position + vec, _locs[spawnLoc].transform.rotation, type);
            }

        }


        enemiesList.Add(newEnemy);
        Radar.Instance.GotNewEnemy(newEnemy);
        AIScript ai = newEnemy.GetComponent<AIScript>();
        ai.giveMoney = moneyGivers[numb];
        // Set first so a gun's nonzero weapspeed can override it with a fixed speed.
        ai.SetPanicSpeed(panicSpeedMin, panicSpeedMax);
        ai.SetHealth(healthMultiplier);
        if (weap == 1)
        {
            ai.SetMelee(meleeWeps.stick);
        }
        else if (weap == 2)
        {
            ai.SetMelee(meleeWeps.knife);
        }
        else if (weap == 3)
        {
            ai.SetMelee(meleeWeps.bat);
        }
        else if (weap == 4)
        {
            ai.SetMelee(meleeWeps.doubleknife);
        }
        else if (weap == 5)
        {
            ai.SetMelee(meleeWeps.sledge);
        }
        else if (weap == 6)
        {
            ai.SetGun(curGun.ak47);
            ai.SetMelee(meleeWeps.ak);
            if(weapspeed != 0)
            {
                ai.SetPanicSpeed(weapspeed, weapspeed);
            }
            if(shootRange != 0)
            {
                ai.shootMaxRange = shootRange;
            }
            if (accuracy != 0)
            {
                ai.accuracy = accuracy;
            }
        }
        else if (weap == 666)
        {
            ai.SetGun(curGun.rocket);
            if (weapspeed != 0)
            {
                ai.SetPanicSpeed(weapspeed, weapspeed);
            }
            if (shootRange != 0)
            {
                ai.shootMaxRange = shootRange;
            }
            if (accuracy != 0)
            {
                ai.accuracy = accuracy;
            }
        }
        ai.SetRangeOfSightSqr(sightRangeMin, sightRangeMax);
        ai.SetEscapeProbability(escapeProb);
        ai.SetFightProbability(fightProb);
        ai.SetRetaliationRAdiusSqr(retaliationRad);
        ai.SetIdleTime(minIdle, maxIdle);
        // Movement speed is a random float between speedMin and speedMax, and the current kill
        // count is passed along.
        ai.OnCreate(Random.Range(speedMin, speedMax), kills);
        ai.SetFollowPlayer(huntProb);
    }
    protected IEnumerator SetMovement(GameObject newE)
    {
        yield return new WaitForSeconds(0.2f);
    }
    /// <summary>
    /// The base versions do nothing. Derived levels override ManageEnemies, and the calls by name
    /// through Invoke reach the override.
    /// </summary>
    protected virtual void ManageEnemies(){}
    public virtual void TriggerManageEnemies() { }

    public virtual void WaypointReached() { }
}
