/*
 * Spawns a wave by instantiating each entry's randomized count of its prefab. Spawn points are
 * taken round-robin from the array that matches the entry's position kind, and each position can
 * be jittered. Every new object goes to onSpawned, and finishedSpawning fires after the whole
 * wave. The three cursors persist, so the next wave resumes where the last one stopped in each
 * array.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Survival
{
    /// <summary>
    /// A concrete serializable subclass, so an event carrying a GameObject can be wired in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class GameObjectSpawned : UnityEvent<GameObject>
    {

    }

    public class Spawner : MonoBehaviour
    {
        public Transform[] airSpawnPoints;

        public Transform[] lowAltitudeSpawnPoints;

        public Transform[] growndSpawnPoints;

        int airSpwnIndx = 0;
        int lowAltSpwnIndx = 0;
        int groundSpwnIndx = 0;

        public bool randomizeOffset = true;

        /// <summary>
        /// Half-width of the jitter per axis: 300 moves a spawn up to 300 units along x, y and z
        /// independently.
        /// </summary>
        public float randomRate = 300f;

        public GameObjectSpawned onSpawned;

        public UnityEvent finishedSpawning;

        public void Spawn(Wave wave)
        {
            Wave.WavePref[] prefs = wave.wavePrefs;
            for( int i = 0; i < prefs.Length; i++ )
            {
                SpawnWavePref(prefs[i]);
            }

            if(this.finishedSpawning != null)
            {
                this.finishedSpawning.Invoke();
            }
        }

        void SpawnWavePref( Wave.WavePref wavePref )
        {
            // The count is cached in WavePref after its first draw, so this loop bound stays
            // fixed.
            for( int i = 0; i < wavePref.GetRandomizedAmmount(); i++)
            {
                Transform spawnPoint = GetNextSpawnPoint(wavePref.spawnPosition);
                SpawnNext(wavePref.GetPrefab(), spawnPoint);
            }
        }

        void SpawnNext(GameObject pref, Transform transf)
        {
            Vector3 pos = transf.position;
            if (this.randomizeOffset)
            {
                pos = new Vector3(pos.x + UnityEngine.Random.Range(-randomRate, randomRate),
                                 pos.y + UnityEngine.Random.Range(-randomRate, randomRate),
                                 pos.z + UnityEngine.Random.Range(-randomRate, randomRate));
            }
            GameObject go = Instantiate(pref, pos, transf.rotation);

            if(this.onSpawned != null)
            {
                this.onSpawned.Invoke(go);
            }
        }

        /// <summary>
        /// Returns the current point and then advances that kind's cursor, wrapping to 0 at the
        /// end. With 3 air points, successive calls give 0, 1, 2, 0. Each array that is used must
        /// be non-empty.
        /// </summary>
        Transform GetNextSpawnPoint(Wave.SpawnPosition spwnPos)
        {
            Transform ret = null;
            switch (spwnPos)
            {
                case Wave.SpawnPosition.AIR:
                    ret = airSpawnPoints[airSpwnIndx];
                    airSpwnIndx++;
                    airSpwnIndx = airSpwnIndx >= airSpawnPoints.Length ? 0 : airSpwnIndx;
                    break;

                case Wave.SpawnPosition.AIR_LOW:
                    ret = lowAltitudeSpawnPoints[lowAltSpwnIndx];
                    lowAltSpwnIndx++;
                    lowAltSpwnIndx = lowAltSpwnIndx >= lowAltitudeSpawnPoints.Length ? 0 : lowAltSpwnIndx;
                    break;

                case Wave.SpawnPosition.GROUND:
                    ret = growndSpawnPoints[groundSpwnIndx];
                    groundSpwnIndx++;
                    groundSpwnIndx = groundSpwnIndx >= growndSpawnPoints.Length ? 0 : groundSpwnIndx;
                    break;
            }
            return ret;
        }

    }
}
