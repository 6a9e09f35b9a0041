using System;
using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts from a fresh engine, empty prefs and the game's scenes registered.
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> log = new List<string>();
        protected readonly Commands commands;

        protected GameTest()
        {
            Host.Reset();
            UnityEngine.Random.InitState(7);
            Host.log = log.Add;
            Scenes.RegisterAll();
            commands = new Commands(log.Add);
        }

        protected void Start(int scene = 0)
        {
            Host.LoadScene(scene);
            Host.Step();
        }

        protected void Do(params string[] lines)
        {
            foreach (var line in lines)
                commands.Run(line);
        }

        public void Dispose()
        {
            Host.Reset();
            Host.log = Console.WriteLine;
        }
    }
}
