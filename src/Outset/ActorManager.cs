/*
 * Lazily created singleton that tracks every registered ActionController twice: in lists keyed by
 * GROUP_ID, and in a map from each of its colliders back to the actor. Its constructor subscribes
 * to the "ActorCount" and "OnLeaveGame" events; the latter empties both maps and the local-player
 * reference through Clear. Other code registers actors as they appear, queries groups or colliders
 * during play, and broadcasts messages to every tracked actor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Outset
{
    public class ActorManager
    {
        private ActionController _localPlayer;
        private static ActorManager _instance;

        private Dictionary<GROUP_ID, List<ActionController>> _actorDict = new Dictionary<GROUP_ID, List<ActionController>>();
        private Dictionary<Collider, ActionController> _actorDictByCol = new Dictionary<Collider, ActionController>();

        /// <summary>
        /// Private, so the only instance comes from Instance; event handlers are registered here
        /// once for each instance created.
        /// </summary>
        private ActorManager()
        {
            EventDispatcher.RegEvent("ActorCount", GetActorCount);
            EventDispatcher.RegEvent("OnLeaveGame", OnLeaveGame);
        }

        public ActionController LocalPlayer
        {
            get { return _localPlayer; }
        }

        //获取所有的对象信息
        public Dictionary<GROUP_ID, List<ActionController>> AllActorsDict
        {
            get { return _actorDict; }
        }

        public static ActorManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActorManager();
                }

                return _instance;
            }
        }

        ~ActorManager()
        {
            _instance = null;
            EventDispatcher.UnRegEvent("ActorCount", GetActorCount);
            EventDispatcher.UnRegEvent("OnLeaveGame", OnLeaveGame);
        }

        private object[] OnLeaveGame(bool needCallBack, object[] options)
        {
            Clear();
            return null;
        }

        //Clear
        public void Clear()
        {
            _localPlayer = null;
            _actorDictByCol.Clear();
            _actorDict.Clear();
        }

        /// <summary>
        /// 获取某个阵营下所有的玩家
        /// </summary>
        public List<ActionController> GetEnemyBysID(GROUP_ID groupID)
        {
            // For AllPlayers, builds a new list of Player then LocalPlayer actors and returns null
            // if both are empty or absent. For any other id it returns the stored list itself, so
            // changes made by the caller alter the registry. An unknown id gives null, while a
            // group that exists but has emptied gives an empty list.
            if (_actorDict != null)
            {
                // 获取所有的玩家
                if (groupID == GROUP_ID.AllPlayers)
                {
                    List<ActionController> retList = new List<ActionController>();
                    if (_actorDict.ContainsKey(GROUP_ID.Player) && _actorDict[GROUP_ID.Player] != null)
                    {
                        for (int i = 0; i < _actorDict[GROUP_ID.Player].Count; i++)
                        {
                            retList.Add(_actorDict[GROUP_ID.Player][i]);
                        }
                    }
                    if (_actorDict.ContainsKey(GROUP_ID.LocalPlayer) && _actorDict[GROUP_ID.LocalPlayer] != null)
                    {
                        for (int i = 0; i < _actorDict[GROUP_ID.LocalPlayer].Count; i++)
                        {
                            retList.Add(_actorDict[GROUP_ID.LocalPlayer][i]);
                        }
                    }
                    if(retList.Count == 0)
                    {
                        return null;
                    }
                    return retList;
                }
                else
                {
                    if (!_actorDict.ContainsKey(groupID))
                    {
                        return null;
                    }
                    return _actorDict[groupID];
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the group's list on first use and appends without a duplicate check, so
        /// registering twice puts the actor in the list twice. A LocalPlayer registration replaces
        /// _localPlayer, so the last one wins.
        /// </summary>
        public void RegisterActor(ActionController actor, GROUP_ID groupID)
        {
            if (!_actorDict.ContainsKey(groupID))
            {
                _actorDict[groupID] = new List<ActionController>();
            }
            _actorDict[groupID].Add(actor);

            if (groupID == GROUP_ID.LocalPlayer)
            {
                _localPlayer = actor;
            }

            for (int i = 0; i < actor._colliders.Length; i++)
            {
                // A collider already mapped keeps its first owner; later actors sharing that
                // collider are not added for it.
                if (!_actorDictByCol.ContainsKey(actor._colliders[i]))
                {
                    _actorDictByCol.Add(actor._colliders[i], actor);
                }
            }
        }

        /// <summary>
        /// Removes one occurrence from the group list only; the actor's collider entries and the
        /// _localPlayer reference stay until Clear.
        /// </summary>
        public void UnRegisterActor(ActionController actor, GROUP_ID groupID)
        {
            List<ActionController> listActor = null;
            if (_actorDict.TryGetValue(groupID, out listActor))
            {
                listActor.Remove(actor);
            }
        }

        /// <summary>
        /// Calls Send on every actor in every group with the same arguments; an actor listed twice
        /// receives the message twice.
        /// </summary>
        public void Broadcast(string msgName, System.Object[] attach)
        {
            foreach (KeyValuePair<GROUP_ID, List<ActionController>> pair in _actorDict)
            {
                //判断阵营, 目前发送给所有对象
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    pair.Value[i].Send(msgName, attach);
                }
            }
        }

        /// <summary>
        /// Event handler that reads a GROUP_ID from options[0] and answers with a one-element array
        /// holding that group's count, or 0 for a group never registered.
        /// </summary>
        private object[] GetActorCount(bool needCallBack, object[] options)
        {
            GROUP_ID groupID = (GROUP_ID)options[0];
            int count = 0;
            List<ActionController> list = null;
            if (_actorDict != null)
            {
                if (_actorDict.TryGetValue(groupID, out list))
                {
                    count = list.Count;
                }
            }
            return new object[]{count};
        }

        //通过碰撞器查找ActorController
        public ActionController GetActorByCollider(Collider col)
        {
            if (_actorDictByCol != null)
            {
                if (_actorDictByCol.ContainsKey(col))
                {
                    return _actorDictByCol[col];
                }
            }
            return null;
        }

        //是否同队
        public bool IsTeamMate(ActionController ac1, ActionController ac2)
        {
            // Compares the groups stored on each actor's AIAgent, not the groups they were
            // registered under. Enemy pairs only with Enemy, and LocalPlayer and Lansquenet pair
            // with each other and with themselves. Every other group, Player included, is never a
            // teammate, even of its own kind.
            bool ret = false;
            GROUP_ID id1 = ac1.AIAgent._groupId;
            GROUP_ID id2 = ac2.AIAgent._groupId;
            switch (id1)
            { 
            case GROUP_ID.Enemy:
                {
                    if (id2 == GROUP_ID.Enemy)
                    {
                        ret = true;
                    }
                }
                break;
            case GROUP_ID.LocalPlayer:
                {
                    if (id2 == GROUP_ID.LocalPlayer || id2 == GROUP_ID.Lansquenet)
                    {
                        ret = true;
                    }
                }
                break;
            case GROUP_ID.Lansquenet:
                {
                    if (id2 == GROUP_ID.LocalPlayer || id2 == GROUP_ID.Lansquenet)
                    {
                        ret = true;
                    }
                }
                break;
            case GROUP_ID.OfflinePlayer:
                break;
            case GROUP_ID.AllPlayers:
                break;
            case GROUP_ID.Hostage:
                break;
            default:
                break;
            }

            return ret;
        }
    }
}
