using System;
using System.Collections.Generic;
using CustomMessage;
using GameScripts;
using Xunit;

namespace Tests
{
    public class BuildTests : GameTest
    {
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

    }
}
