/*
 * Runs survival mode as a loop of waves. Awake flattens every container's waves into one list.
 * Start hooks the current SurvivalMission's events and feeds each spawned object into the mission
 * as a target. Each wave waits its timeToSpawn, spawns and announces itself. When the mission
 * reports it cleared, a score window appears after three seconds, and closing it starts the next
 * wave or finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Survival
{
    public class SurvivalManager : MonoBehaviour
    {

        public static SurvivalManager instance;

        public WaveGroup waveGroup;

        /// <summary>
        /// Flattened in container order, then in each container's own order; currentWave indexes
        /// into it.
        /// </summary>
        List<Wave> waves;

        public Spawner airSpawner;

        public UnityEvent onNewWave;

        public UnityEvent onWaveCleared;

        public UnityEvent onLastStand;

        public UnityEvent onFinished;

        public ScoreWindow scoreWnd;

        public GameObject scoreObj;

        public GameObject waveProgressObj;

        public Text currentEnemiesText;
        public Text currentWaveText;

        int currentEnemies;
        int currentKilled;

        bool isEndless;

        int currentWave;

        public static SurvivalManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Valid only while currentWave is below waves.Count, which stops holding after the last
        /// wave.
        /// </summary>
        public Wave CurrenWave
        {
            get
            {
                return waves[currentWave];
            }
        }

        public int CurrentWaveIndex
        {
            get
            {
                return currentWave;
            }
        }

        public int TotalWaves
        {
            get
            {
                return waves.Count;
            }
        }

        void Awake()
        {
            waves = new List<Wave>();
            WaveContainer[] wContainers = waveGroup.waveContainers;
            for(int i = 0;i < wContainers.Length; i++)
            {
                waves.AddRange(wContainers[i].waves);
            }

           
        }

        void Start()
        {
            Debug.Log("Start");
            // The current mission must be a SurvivalMission, because the result of the as-cast is
            // used unchecked.
            SurvivalMission mission = (MissionManager.Instance.CurrentMission as SurvivalMission);
            mission.onBeginMission.AddListener(Begin);
            mission.onCleared.AddListener(WaveCleared);

            mission.onEnemyAdded.AddListener(EnemyAdded);
            mission.onEnemyKilled.AddListener(EnemyKilled);

            // Each spawned object becomes a mission target, which raises onEnemyAdded and
            // increments currentEnemies.
            airSpawner.onSpawned.AddListener(mission.AddTargetGameObject);

            this.isEndless = mission.isEndeless;
            UpdateEnemiesStatus();
        }

        public void Begin()
        {
            NewWave();
        }

        void NewWave()
        {
            Debug.Log("New Wave");

            // Reset before the spawn coroutine runs, so the enemies it adds count toward the new
            // wave.
            this.currentEnemies = 0;
            this.currentKilled = 0;

            StartCoroutine("ExecutingNewWave");

            UpdateWaveStats();

        }

        IEnumerator ExecutingNewWave()
        {
            Wave wave = waves[currentWave];

            yield return new WaitForSeconds(wave.timeToSpawn);
            airSpawner.Spawn(wave);

            yield return new WaitForSeconds(0.5f);
            
            if( this.onNewWave != null)
            {
                this.onNewWave.Invoke();
            }

            // With 5 waves, onLastStand also fires after spawning the wave at index 4.
            if( this.currentWave == (this.waves.Count - 1))
            {
                if (this.onLastStand != null)
                {
                    this.onLastStand.Invoke();
                }
            }
        }


        /// <summary>
        /// Reached when the score window closes; once currentWave equals waves.Count, Finished runs
        /// instead.
        /// </summary>
        public void NextWave()
        {
            this.currentWave++;
            if (currentWave < waves.Count)
            {
                NewWave();
            }
            else
            {
                Finished();
            }
        }

        void UpdateEnemiesStatus()
        {
            this.scoreObj.SetActive(true);
            // Shows kills over enemies added this wave, e.g. 3/8.
            this.currentEnemiesText.text =  string.Concat(this.currentKilled,"/",this.currentEnemies);
        }

        void UpdateWaveStats()
        {
            this.waveProgressObj.SetActive(true);
            // One-based, two-digit values: index 0 of 12 waves shows 01/12.
            this.currentWaveText.text = string.Format("{0}/{1}", (currentWave+1).ToString("D2"), waves.Count.ToString("D2"));
        }

        void EnemyKilled()
        {
            this.currentKilled++;
            UpdateEnemiesStatus();
        }

        void EnemyAdded()
        {
            this.currentEnemies++;
            UpdateEnemiesStatus();
        }

        public void WaveCleared()
        {
            StartCoroutine("WaveClearedMessage");
        }

        void Finished()
        {
            if(this.onFinished != null)
            {
                this.onFinished.Invoke();
            }

            GameController.Instance.MissionCompleted();

            Debug.Log("Finished");

        }

        IEnumerator WaveClearedMessage()
        {
            yield return new WaitForSeconds(3f);

            this.scoreObj.SetActive(false);
            this.waveProgressObj.SetActive(false);


            GameController.Instance.SetActiveEventSystem(true);

            string title        = string.Empty;
            string leftblk      = string.Empty;
            string rightblk     = string.Empty;

            title = string.Format("Wave {0} / {1} {2}", (currentWave + 1), waves.Count, Localization.GlobalStr("SUR_WV_CLEARED"));
            leftblk = Localization.GlobalStr("ING_TOT_KILL");
            leftblk += ("\n" + Localization.GlobalStr("ING_REM_ARMOUR"));

            // TotalEnemies sums each entry's cached count, so it matches what the spawner used.
            rightblk = rightblk + CurrenWave.TotalEnemies;
            rightblk += ("\n" + (int)AirplaneMotion.Instance.LifePercent + "%");

            if(this.onWaveCleared != null)
            {
                this.onWaveCleared.Invoke();
            }

            // Closing the window calls BackFromWaveMessage, which unpauses and advances the wave.
            this.scoreWnd.Show(title, leftblk, rightblk, BackFromWaveMessage);
            
        }

        void BackFromWaveMessage()
        {
            GameController.Instance.Unpause();
            NextWave();
        }
    }
}
