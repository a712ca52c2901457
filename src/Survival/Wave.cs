/*
 * Serializable description of one survival wave: a spawn delay and entries, each with a prefab, a
 * spawn-point kind and a min/max count. An entry draws its count once and keeps it, so
 * TotalEnemies and the spawner agree.
 */
using System;
using UnityEngine;

namespace Survival
{
    [Serializable]
    public class Wave
    {
        public enum SpawnPosition {AIR, AIR_LOW, GROUND}

        public float timeToSpawn;

        public WavePref[] wavePrefs;

        public AvtMessage message;

        public int TotalEnemies
        {
            get
            {
                if(this.wavePrefs == null || this.wavePrefs.Length == 0)
                {
                    return 0;
                }

                int ret = 0;
                for(int i = 0; i < this.wavePrefs.Length; i++)
                {
                    ret += this.wavePrefs[i].GetRandomizedAmmount();
                }
                return ret;
            }

        }

        [Serializable]
        public class WavePref
        {
            public GameObject prefab;
            public SpawnPosition spawnPosition;
            public int min;
            public int max;
            int ammount = -1;

            public int GetRandomizedAmmount()
            {
                if (ammount == -1)
                {
                    // Unity's int Range excludes max, so min 2 and max 5 give 2, 3 or 4. The value
                    // -1 marks a count that has not been drawn yet.
                    ammount = UnityEngine.Random.Range(min, max);
                }
                return ammount;
            }

            public GameObject GetPrefab()
            {
                return prefab;
            }
        }

    }
}
