using System;
using System.Collections.Generic;
using CustomMessage;
using CustomPool;
using GameScripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BuildTests : GameTest
    {
        [Fact]
        public void Scene0ReadsBackTheSavedTutorialStepAndHeroAndKeepsTheManagersAcrossLoads()
        {
            PlayerPrefs.SetInt("tutorialStep", (int)TutorialStep.Completed);
            PlayerPrefs.SetInt("currentPlayer", (int)PlayerName.Thor);
            Start();

            var manager = GameManager.instance;
            Assert.Equal(TutorialStep.Completed, manager.tutorialStep);
            Assert.Equal(PlayerName.Thor, manager.playingCharacter);

            Host.LoadScene(0);
            Host.Step();
            Assert.Same(manager, GameManager.instance);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        }

        [Fact]
        public void MessageManagerCallsTheListenersOfTheNameAndTypesUntilRemoved()
        {
            var heard = new List<string>();
            Action<GameState> onState = s => heard.Add("state " + s);
            Action<int> onSpeed = v => heard.Add("speed " + v);
            MessageManager.AddListener(MessageName.GameStateChange, onState);
            MessageManager.AddListener(MessageName.GameSpeedChange, onSpeed);

            MessageManager.Broadcast(MessageName.GameStateChange, GameState.GameStart);
            MessageManager.RemoveListener(MessageName.GameStateChange, onState);
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.GameEnd);
            MessageManager.Broadcast(MessageName.GameSpeedChange, 7);
            MessageManager.RemoveListener(MessageName.GameSpeedChange, onSpeed);

            Assert.Equal(new[] { "state GameStart", "speed 7" }, heard);
        }

        [Fact]
        public void APoolReusesTheCopyThatWasDespawned()
        {
            Host.RegisterScene(20, "PoolScene", () =>
            {
                var prefab = Host.MakePrefab(new GameObject("SoulBox"));
                var manager = new GameObject("Pools").AddComponent<PoolManager>();
                manager.listPoolPrefab.Add(new PoolManager.PoolPrefab { poolName = PoolName.PoolItem, poolKey = PoolKey.SoulBox, prefab = prefab });
            });
            Host.LoadScene(20);
            var pool = PoolManager.GetPool(PoolName.PoolItem);

            var first = pool.Spawn(PoolKey.SoulBox, new Vector3(1, 2, 0), true);
            MessageManager.Broadcast(MessageName.PoolGameObjectDespawn, PoolKey.SoulBox, first);
            Assert.False(first.gameObject.activeSelf);
            var second = pool.Spawn(PoolKey.SoulBox, new Vector3(5, 0, 0), true);

            Assert.Same(first, second);
            Assert.True(second.gameObject.activeSelf);
            Assert.Equal(new Vector3(5, 0, 0), second.position);
            Assert.NotSame(first, pool.Spawn(PoolKey.SoulBox, Vector3.zero, true));
        }
    }
}
