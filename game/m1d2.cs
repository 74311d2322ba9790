using UnityEngine;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// Stages 0 and 1 each spawn 2 enemies plus up to 2 top-ups (phaseFinal 2), and stage 2 spawns 1.
/// That is 4 + 4 + 1 = 9, matching killsTarget.
/// </summary>
public class m1d2 : LEVELCNTRL
{
    public override void Start()
    {
        // Set before base.Start so the kills label reads "Kills: 0/9".
        killsTarget = 9;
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
        // Only the first killsTarget (9) entries are assigned in the loop, and later entries keep
        // the default 0. Of the nine spawns, indices 1, 3, 6 and 8 drop 10.
        moneyGivers = new int[16]; // all zero elements to then assign values
        for(int i =0; i < killsTarget; i++)
        {
            if(i == 1 || i == 3 || i == 6 || i == 8 || i == 15)
            {
                moneyGivers[i] = 10;
            }
            else
            {
                moneyGivers[i] = 0;
            }
        }
        ManageEnemies();
    }

    protected override void ManageEnemies()
    {
   
        // With one enemy still alive, each death triggers a top-up until phase reaches phaseFinal.
        // Example for stage 0: 2 spawned, death leaves 1 and a top-up is added, death leaves 1 and
        // a top-up is added, then two more deaths, which is 4 enemies in all.
        if (enemiesNumb <= 0)
        {
         
            switch (stage)
            {
                case 0:
                    // waveFinal is 0 everywhere, so only wave 0 runs and startTime starts at 0.
                    startTime = 1;
                    if (wave == 0)
                    {          //Initialisations              
                        maxEnemies = 2;
                        maxEnemyTypes = 2;
                        phaseFinal = 2;
                        speedMin = 1.7f;
                        speedMax = 1.9f;
                        panicSpeedMin = 0;
                        panicSpeedMax = 0;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 0;
                    }
                    // The refresh lands before the first enemy, which spawns incr seconds after
                    // startTime.
                    StartCoroutine(GetSuitableLocs(startTime));
                    for (int i = 0; i < maxEnemies; i++ )
                    {
                        startTime += incr; 
                        StartCoroutine(CreateEnemy(Random.Range(0, 2), startTime, totEnemiesNumb, 1));
                        
                        totEnemiesNumb++;
                    }
                    // Counted before the delayed spawns appear, so a ManageEnemies call in between
                    // doesn't see zero and start another wave.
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
                        speedMin = 1.7f;
                        speedMax = 1.9f;
                        phaseFinal = 2;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 1;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Types 0 to 2 and weapon 1 or 2. Top-ups for this stage use only types 0
                        // and 1.
                        StartCoroutine(CreateEnemy(Random.Range(0, 3), startTime, totEnemiesNumb, Random.Range(1,3)));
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
                        speedMin = 2f;
                        speedMax = 2f;
                        // A single enemy with phaseFinal 0, so the stage gets no top-up.
                        phaseFinal = 0;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 2;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Type 3 or 4 with a stick.
                        StartCoroutine(CreateEnemy(Random.Range(3, 5), startTime, totEnemiesNumb, 1));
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
                // Reached once the stage 2 enemy is gone, after 9 spawns in total.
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
