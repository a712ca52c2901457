/*
 * Spawns a fixed set of enemies from prefab and anchor pairs, parents them under this object and
 * counts their deaths. onKilledAll fires once every spawned enemy has reported its death. Each
 * instance's DamageReceiver onDeath is wired to EnemyDestroyed. DestroyAll tears down the current
 * set and resets the death count, so InstanceAll can start a fresh round.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class EnemyInstancerTut : MonoBehaviour
{
    public InstancePos[] prefabsToInstance;

    public UnityEvent onKilledAll;

    protected List<GameObject> instances;

    protected int numInstanced;
    protected int numDestroyed;

    public void InstanceAll()
    {
        this.instances = new List<GameObject>();

        Transform transf = transform;

        for (int i = 0; i < this.prefabsToInstance.Length; i++)
        {
            GameObject instance         = this.prefabsToInstance[i].Instance();
            instance.transform.parent   = transf;
            this.instances.Add(instance);
            DamageReceiver dmg          = instance.GetComponent<DamageReceiver>();
            // Every prefab needs a DamageReceiver on its root, because the result is used
            // unchecked. Enabling the Unity death event is what lets onDeath reach EnemyDestroyed.
            dmg.sendUnityDeathEvent     = true;
            dmg.onDeath.AddListener(EnemyDestroyed);

        }

        this.numInstanced = this.instances.Count;
    }

    public void DestroyAll()
    {
        EnemyManager.Instance.DisableCameras();

        for (int i = 0; i < this.instances.Count; i++)
        {
            EnemyAI ai = instances[i].GetComponent<EnemyAI>();
            if(ai)
            {
                ai.Destroyed();
            }

            DamageReceiver rec = instances[i].GetComponent<DamageReceiver>();
            if (rec)
            {
                
                rec.DestroyObject();
            }

            else
            {
                Destroy(this.instances[i]);
            }
        }

        this.instances.Clear();
        // numInstanced is left as is here; the next InstanceAll recomputes it.
        this.numDestroyed = 0;
    }

    public void EnemyDestroyed()
    {
        this.numDestroyed++;
        // The test is >= rather than ==, so with 3 instanced enemies the third death and any later
        // one each invoke onKilledAll.
        if (this.numDestroyed >= this.numInstanced)
        {
            this.onKilledAll.Invoke();
        }
    }

    [System.Serializable]
    public class InstancePos
    {
        public Transform origimRef;
        public GameObject pref;

        public GameObject Instance()
        {
            return Instantiate(pref, origimRef.position, origimRef.rotation);
        }
    }
}
