using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// The run in progress: its player, speed, zone and score.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        #region Properties

        public static GameController instance { get; set; }

        public bool isStartLevel { get; set; }
        public int level { get; set; }
        public float gameSpeed { get; set; }
        public float metterRun { get; set; }

        public int combo { get; set; }
        public int comboCount { get; set; }
        public int coinCount { get; set; }
        public int totalCollectedCoin { get; set; }
        public int trapKillCount { get; set; }
        public int unitKillCount { get; set; }
        public int bossKillCount { get; set; }

        public int rebornCount { get; set; }
        public int rebornByCoin { get; set; }
        public int rebornByAds { get; set; }
        public int rebornBySoul { get; set; }

        #endregion

        #region Variables

        public PlayerController player;

        #endregion

        #region Public Method

        public int GetTotalScore()
        {
            return 0;
        }

        public void RestartGame()
        {
        }

        public void ExitGame()
        {
        }

        public void EndGame()
        {
        }

        #endregion
    }
}
