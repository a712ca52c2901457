/*
 * Survival mission that reports progress through events. Setup raises onBeginMission, each added
 * target raises onEnemyAdded and each destroyed one raises onEnemyKilled. When the target list
 * becomes empty, onCleared is raised.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Survival
{
    public class SurvivalMission : Mission
    {
        public bool isEndeless;

        public UnityEvent onBeginMission;
        public UnityEvent onCleared;

        public UnityEvent onEnemyAdded;
        public UnityEvent onEnemyKilled;

        protected override void Setup()
        {
            if( this.onBeginMission != null)
            {
                this.onBeginMission.Invoke();
            }
        }

        public override void TargetDestroyed(DamageReceiver tgt)
        {
            this.enemiesKilled++;
            // Removed before the count check, so the kill that finishes a wave leaves 0 and fires
            // onCleared.
            this.targets.Remove(tgt);
            if (this.onEnemyKilled != null)
            {
                this.onEnemyKilled.Invoke();
            }

            if (this.targets.Count == 0)
            {
                Cleared();
            }
        }

        public void AddTarget( DamageReceiver tgt )
        {
            this.totalEnemies++;
            tgt.isMissionTarget = true;
            this.targets.Add(tgt);
            if(this.onEnemyAdded != null)
            {
                this.onEnemyAdded.Invoke();
            }
        }

        public void AddTargetGameObject( GameObject go )
        {
            DamageReceiver rcv = go.GetComponent<DamageReceiver>();
            if(rcv == null)
            {
                // Falls back to a child component; an object with neither passes null on to
                // AddTarget.
                rcv = go.GetComponentInChildren<DamageReceiver>();
            }
            AddTarget(rcv);
        }

        void Cleared()
        {
            if (this.onCleared != null)
            {
                this.onCleared.Invoke();
            }
        }

    }
}
