/*
 * Queues actions from any thread and runs them on Unity's main thread, once per frame, through one
 * persistent singleton. DispatchInUnityThread only appends under _waitingLock. Update moves the
 * batch into _toDo under the same lock and runs it outside the lock, so a slow action never blocks
 * threads that are queueing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Fancy.Mob.Internal{
    /// <summary>
    /// Unity 线程的派发器。
    /// </summary>
    public class UnityThreadDispatcher : MonoBehaviour{
        private static UnityThreadDispatcher s_instance;

        public static UnityThreadDispatcher Instance{
            get {
                if (s_instance == null){
                    Init();
                }

                return s_instance;
            }
        }

        public static void Init(){
            if (s_instance == null && Application.isPlaying){
                var go = new GameObject("FancyUnityThreadDispatcher");
                s_instance = go.AddComponent<UnityThreadDispatcher>();
                DontDestroyOnLoad(go);
            }
        }

        /// <summary>
        /// Instance or Init must have run on the main thread first, since this reads s_instance
        /// directly.
        /// </summary>
        public static void DispatchInUnityThread(Action action){
            lock (s_instance._waitingLock){
                s_instance._waiting.Add(action);
            }
        }

        // lock queue
        private readonly object _waitingLock = new object();
        private List<Action> _waiting = new List<Action>();

        // dispatch queue
        private List<Action> _toDo = new List<Action>();

        private void Update(){
            lock (_waitingLock){
                _toDo.AddRange(_waiting);
                _waiting.Clear();
            }

            var count = _toDo.Count;
            if (count > 0){
                // Actions queued while this loop runs land in _waiting and run next frame; one
                // that throws is logged and the rest still run.
                for (int i = 0; i < count; i++){
                    try{
                        _toDo[i].Invoke();
                    }catch (Exception e){
                        Debug.LogError("Invoke action exception: " + e);
                    }
                }

                _toDo.Clear();
            }
        }
    }
}
