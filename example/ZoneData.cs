// What the zone scenes' inspectors and the heroes' skeletons hold, kept as JSON under
// src/Resources/ (Zones/<zone>, Heroes/<hero>, Quests) and read through Resources.Load.
using System;
using System.Collections.Generic;
using GameScripts;
using UnityEngine;

namespace Example
{
    // A zone: its LevelManager values, its platforms, its music and where its portal leads.
    public class ZoneData : ScriptableObject
    {
        public string music;
        public bool isTutorial;
        public int nextZone;
        public float bonusZoneLength;
        public float postYSpawnPlatform;
        public Vector2 rangePosYSpawnItem;
        public GroupItemSetting[] listGroupItemSetting;
        public SpecialItemSetting specialItemSetting;
        public WaveSetting[] listWaveSetting;
        public PlatformData[] platforms;
    }

    [Serializable]
    public class PlatformData
    {
        public float width;
        public Vector2[] coins;
        public Vector3[] enemies;
    }

    // A hero's jump and the animations of its exported skeleton.
    public class HeroData : ScriptableObject
    {
        public float jumpVelocity;
        public float doubleJumpVelocity;
        public AnimationData[] animations;
        public string[] baseAttackAnimationName;
        public string[] deathAnimationName;
    }

    [Serializable]
    public class AnimationData
    {
        public string name;
        public float duration;
        public TimedEvent[] events = new TimedEvent[0];
    }

    [Serializable]
    public class TimedEvent
    {
        public string name;
        public float time;
    }

    // QuestManager's quests and totals.
    public class QuestData : ScriptableObject
    {
        public List<PropertyTotalValueTracking> listTotalValueTracking;
        public List<Quest> listQuest;
    }
}
