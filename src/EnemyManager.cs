/*
 * Drives all registered enemy planes and path followers from one object: planes move every frame,
 * followers step in the physics loop, and plane states run on a slower fixed-interval coroutine.
 * The manager is created on first access to Instance, which also builds the lists and starts that
 * coroutine, so objects can register without placing a manager in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

    private static EnemyManager instance;
    public static EnemyManager Instance {
        get {
            //So we don't need to add "EnemyManager" as a game object
            if (instance == null) {
                GameObject go = new GameObject("EnemyManager");
                instance = go.AddComponent<EnemyManager>();
                // Starter must run here, since Add would otherwise hit null lists.
                instance.Starter();
            }
            return instance;
        }
    }

    public List<AirplaneAI> airplanesAI;
    public List<PathFollower> followers;
    /// <summary>
    /// Tick length in seconds for the state coroutine; it is also passed as dt, so each state tick
    /// sees 0.1 whatever time really passed.
    /// </summary>
    private float interval = 0.1f;

    private void Starter() {
        airplanesAI = new List<AirplaneAI>();
        followers = new List<PathFollower>();
        StartCoroutine("LazyUpdate");
    }

    public void Add(AirplaneAI ai) {
        airplanesAI.Add(ai);
    }

    public void Remove(AirplaneAI ai) {
        airplanesAI.Remove(ai);
    }

    public void Add(PathFollower follower) {
        followers.Add(follower);
    }

    public void Remove(PathFollower follower) {
        followers.Remove(follower);
    }

    /// <summary>
    /// Stops only the state ticks; Update and FixedUpdate keep moving planes and followers.
    /// </summary>
    public void Stop() {
        StopCoroutine("LazyUpdate");
    }
    
    void Update() {
        float dt = Time.deltaTime;
        for (int i = 0; i < airplanesAI.Count; i ++) {
            // Destroyed entries stay in the list and are only logged; Remove is the only way an
            // entry leaves.
            if (airplanesAI[i] != null) {
                airplanesAI[i].OnUpdate(dt);
            }
            else {
                Debug.Log("Dirty Airplane AI memory");
            }
        }
    }

    void FixedUpdate () {
        float dt = Time.fixedDeltaTime;
        for (int i = 0; i < followers.Count; i ++) {
            if (followers[i] != null) {
                followers[i].OnUpdate(dt);
            }
            else {
                Debug.Log("Dirty FollowerMemory");
            }
        }
    }

    IEnumerator LazyUpdate () {
        while (true) {
            yield return new WaitForSeconds(interval);
            for (int i = 0; i < airplanesAI.Count; i ++) {
                    airplanesAI[i].LazyUpdate(interval);
            }
        }
    }

    public void DisableCameras()
    {
        foreach (var ai in airplanesAI)
        {
            // Unity's bool conversion skips destroyed planes and missing controllers.
            if (ai && ai.controller)
            {
                ai.controller.DeactivateCamera();
            }
        }
    }
}
