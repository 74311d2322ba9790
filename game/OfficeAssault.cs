using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Office level. Stages spawn 2, 2 and 1 enemies, which is 5 in total and matches killsTarget.
/// </summary>
public class OfficeAssault : LEVELCNTRL
{

    public override void Start()
    {
        // Set before base.Start so the kills label reads "Kills: 0/5".
        killsTarget = 5;
        base.Start();
        ammoProb = 10;
        stage = 0; //Set the starting "Stage" of spawning enemies. current stage
        wave = 0;
        phaseFinal = 5; //finishing wave/round value
        finalStage = 99;
        maxEnemies = 1;
        waveFinal = 2;
        speedAdj = true;
        maxEscapes = 0;
        healthMultiplier = 1;
        // 400 is 20 units. 99999 is about 316 units.
        minSpawnDistanceSqr = 400;
        maxSpawnDistanceSqr = 99999;

        // Group spawns are kept between 60 and 100 units from the player.
        minGroupSpawnDistSqr = 3600; // the minimum distance from the player that the group spawns can be. 
        maxGroupSpawnDistSqr = 10000;// max distance from player that group spawns can be.

        speedMin = 1;//set min and max movement speeds
        speedMax = 1;

        panicSpeedMin = 1;//set max and min panic speeds
        panicSpeedMax = 1;

        minIdle = 1;// the bounds for random idling time (long)
        maxIdle = 0;
        sightRangeMin = 1200; // the bounds for a random range of sight.
        sightRangeMax = 1200;
        escapeProb = 999999; // probability that zombie will attempt to escape one in
        fightProb = 1; // probability that zombie will attempt to fight.
        huntProb = 1; // probability that zombie will hunt player if he/she is close.
        retaliationRad = 900;
        waveTxt.text = "Day " + PlayerPrefs.GetInt("curLevel");
        waveObj.SetActive(true);
        // Entry n is the money dropped by the nth spawned enemy (totEnemiesNumb). Indices 2 and 4,
        // the third and fifth enemies, drop 10. With 5 entries, no more than 5 enemies may be
        // spawned.
        moneyGivers = new int[]{ 0, 0, 10, 0, 10 };
        ManageEnemies();
    }

    protected override void ManageEnemies()
    {

        // A new wave starts only when every enemy of the previous wave is gone. Otherwise this may
        // add a single top-up enemy.
        if (enemiesNumb <= 0)
        {

            switch (stage)
            {
                case 0:
                    // waveFinal is 0, so each stage only ever runs wave 0. startTime is reset to 0
                    // there, and enemies arrive at 0.5 s and 1.0 s.
                    startTime = 1;
                    if (wave == 0)
                    {          //Initialisations              
                        maxEnemies = 2;
                        maxEnemyTypes = 2;
                        phaseFinal = 0;
                        speedMin = 1;
                        speedMax = 1.4f;
                        panicSpeedMin = 0;
                        panicSpeedMax = 0;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 0;
                    }
                    // The location refresh runs at startTime, before the first CreateEnemy at
                    // startTime plus incr.
                    StartCoroutine(GetSuitableLocs(startTime));
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // The integer Random.Range excludes its upper bound, so the type is 0 or
                        // 1. Weapon 1 is the stick.
                        StartCoroutine(CreateEnemy(Random.Range(0, 2), startTime, totEnemiesNumb, 1));

                        totEnemiesNumb++;
                    }
                    // Counted now, before the delayed spawns appear, so a ManageEnemies call in
                    // between doesn't see zero and start another wave.
                    enemiesNumb += maxEnemies; // Increment the number of enemies overall

                    phase = 0;//reinitialise the phase as this is a new wave
                    if (wave == waveFinal)//if wave is the last, 
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;
                    break;

                case 1://stage2
                    startTime = 0.5f;
                    if (wave == 0)
                    {

                        maxEnemies = 2;
                        speedMin = 1;
                        speedMax = 1.4f;
                        phaseFinal = 0;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 1;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Weapon 1 or 2: a stick or a knife.
                        StartCoroutine(CreateEnemy(Random.Range(0, 2), startTime, totEnemiesNumb, Random.Range(1, 3)));
                        totEnemiesNumb++;
                    }
                    enemiesNumb += maxEnemies; // Increment the number of enemies overall

                    phase = 0;//reinitialise the phase as this is a new wave
                    if (wave == waveFinal)//if wave is the last, 
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;
                    break;
                case 2:
                    startTime = 2;
                    if (wave == 0)
                    {

                        maxEnemies = 1;
                        speedMin = 1.5f;
                        speedMax = 2f;
                        // Stage 2 spawns a single enemy, so its death brings enemiesNumb to zero
                        // and the level ends without a top-up.
                        phaseFinal = 1;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 2;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(3, startTime, totEnemiesNumb, 1));
                        totEnemiesNumb++;
                    }

                    enemiesNumb += maxEnemies; // Increment the number of enemies overall

                    phase = 0;//reinitialise the phase as this is a new wave
                    if (wave == waveFinal)//if wave is the last, 
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;
                    break;
                // Reached once the stage 2 enemy is gone.
                case 3:
                    waveTxt.text = "Level Completed";
                    waveObj.SetActive(true);
                    SetLevelCompleted();
                    break;

            }
        }
        else if (phase != phaseFinal && stage < finalStage)
        {
            // Refreshed immediately because the top-up spawn has no delay.
            GetSuitableLocs();

            // Only enemyType 0 and 1 have a top-up spawn.
            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(Random.Range(0, 2), 0, totEnemiesNumb, 1));
                    totEnemiesNumb++;
                    break;
                case 1:
                    StartCoroutine(CreateEnemy(Random.Range(0, 2), 0, totEnemiesNumb, Random.Range(1, 3)));
                    totEnemiesNumb++;
                    break;               
                default:
                    break;
            }
            enemiesNumb++;// Increment the number of enemies overall
            phase++;
        }
    }

}
