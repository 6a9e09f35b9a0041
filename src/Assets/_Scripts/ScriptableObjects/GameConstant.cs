/*
 * Holds game-wide tuning numbers: reborn costs, health upgrade prices, score values, effect
 * durations and layer ids. It also has one helper that turns a timer in seconds into
 * minutes:seconds text. Every member is static, so scripts read them without an instance.
 */
using UnityEngine;

namespace GameScripts
{
    public static class GameConstant
    {
        public readonly static int[] rebornCoin = { 500, 2000, 5000, 5000, 5000, 5000, 5000, 5000, 5000, 5000 };
        public readonly static int[] rebornSoul = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

        public static int GetCurrentPriceUpgradeHealth(int currentHealth)
        {
            // Price depends on the health tier. Below 10 costs 3000, 10 to 19 costs 5000, and 20
            // or more costs 10000. For example, currentHealth 15 returns 5000.
            if (currentHealth < 10)
                return 3000;
            else if (currentHealth < 20)
                return 5000;
            else
                return 10000;
        }

        public const int maxRebornNumber = 100;
        public const int maxRebornByCoin = 1;
        public const int maxRebornByAds = 1;
        public const int coinPerGem = 20;
        public const float gameSpeedForCalWaveTime = 7f;
        public const float startGameSpeed = 5f;

        public const int originChar0Health = 5;
        public const int originChar1Health = 9;
        public const int originChar2Health = 11;
        public const int originChar3Health = 13;
        public const int originChar4Health = 15;
        public const int maxHealth = 30;

        /*Score number*/
        public const int scorePerUnitKill = 10;
        public const int scorePerCombo = 10;
        public const int scorePerMetterRun = 1;
        public const int scorePerTrapDestroy = 10;
        public const int scorePerBossKill = 100;
        public const int soulBoxHealthRestore = 2;

        public const float magnetEffectDuration = 15f;
        public const float protectByItemDuration = 8f;

        #region Layers

        // Physics layers (the value is the layer index: mask = 1 << value).
        public enum Layer
        {
            Enemy = 9,
            Player = 10,
            Obstacle = 11,
            Portal = 12
        }

        // Sorting layers (the value is the sorting layer's unique id).
        public enum SortingLayers
        {
            MediumFront = -1361175411
        }

        #endregion

        public static string ConvertTime(float timer)
        {
            // A negative timer is shown as 00:00 instead of negative digits.
            if (timer < 0)
            {
                timer = 0;
            }
            var minutes = Mathf.Floor(timer / 60f);
            var seconds = Mathf.Floor(timer % 60f);
            // For example, 125.7 gives minutes 2 and seconds floor(5.7) = 5, so the text is
            // "02:05". "#00" pads minutes to at least two digits but allows more, so 6000 becomes
            // "100:00".
            return string.Format("{0:#00}:{1:00}", minutes, seconds);
        }
    }
}
