using System.Collections;
using CustomMessage;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameScripts
{
    public class GameController : MonoBehaviour
    {
        #region Properties

        public static GameController instance { get; set; }

        public bool isStartLevel { get; set; }
        public int level { get; set; }
        public float gameSpeed { get; set; }
        public float metterRun { get; set; }

        public int combo
        {
            get { return _combo; }
            set
            {
                _combo = value;
                if (_combo > comboCount)
                {
                    comboCount = _combo;
                }

                if (_combo > 0)
                {
                    GamePlayUIController.instance.pnlGamePlay.SetCombo(_combo);
                }
            }
        }

        public int comboCount { get; set; }
        public int coinCount { get; set; }

        public int totalCollectedCoin
        {
            get { return _isDoubleCoin ? coinCount * 2 : coinCount; }
        }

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
        // One per PlayerName, in its order: the hero's player with the skill objects it drives.
        public GameObject[] playerPrefabs;
        // The tutorial zone teaches running and jumping for this distance; then the shop's step comes.
        public float tutorialDistance = 200f;

        private int _combo;
        private bool _isRunning;
        private bool _isSwitchStage;
        private bool _isExitGame;
        private bool _isCoinBanked;
        // The double reward as the run began: one bought at game over pays its extra coins itself.
        private bool _isDoubleCoin;
        private PlayerName _playingCharacter;

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            if (instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);

            isStartLevel = true;
            _playingCharacter = GameManager.instance.playingCharacter;
            player = Instantiate(playerPrefabs[(int)_playingCharacter], transform).GetComponentInChildren<PlayerController>();
            ResetValue();

            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private void Update()
        {
            if (_isRunning)
            {
                metterRun += player.currentSpeed * Time.deltaTime;
                if (GameManager.instance.tutorialStep == TutorialStep.GamePlay && metterRun >= tutorialDistance)
                {
                    GameManager.instance.tutorialStep = TutorialStep.OpenShop;
                }
            }
        }

        #endregion

        #region Public Method

        public int GetTotalScore()
        {
            return unitKillCount * GameConstant.scorePerUnitKill
                   + comboCount * GameConstant.scorePerCombo
                   + (int)metterRun * GameConstant.scorePerMetterRun
                   + trapKillCount * GameConstant.scorePerTrapDestroy
                   + bossKillCount * GameConstant.scorePerBossKill;
        }

        public void RestartGame()
        {
            // Another hero (one to try): this run's objects go and Zone1's GameController makes that hero's player.
            if (_playingCharacter != GameManager.instance.playingCharacter)
            {
                RemoveRun();
                SceneManager.LoadScene((int)ScenesName.Zone1);
                return;
            }

            SaveRunData();
            ResetValue();
            level = 0;
            isStartLevel = true;
            Time.timeScale = 1f;

            MessageManager.Broadcast(MessageName.GameStateChange, GameState.GameRestart);
            GamePlayUIController.instance.ResetValue();
            SceneManager.LoadScene((int)ScenesName.Zone1);
        }

        // Back to the main menu through the loading scene; once that is loaded, the run's objects go.
        public void ExitGame()
        {
            _isExitGame = true;
            LoadingScene.LoadScene((int)ScenesName.MainMenu);
        }

        public void EndGame()
        {
            GameManager.instance.tryCharacter = PlayerName.Raven;
            RemoveRun();
        }

        #endregion

        #region Private Method

        private void ResetValue()
        {
            gameSpeed = GameConstant.startGameSpeed;
            metterRun = 0;
            _combo = 0;
            comboCount = 0;
            coinCount = 0;
            trapKillCount = 0;
            unitKillCount = 0;
            bossKillCount = 0;
            rebornCount = 0;
            rebornByCoin = 0;
            rebornByAds = 0;
            rebornBySoul = 0;
            _isRunning = false;
            _isCoinBanked = false;
            _isDoubleCoin = PlayerPrefManager.GetDoubleCoin();
        }

        // The run ends: its coins are banked and its objects go.
        private void RemoveRun()
        {
            SaveRunData();
            Time.timeScale = 1f;

            CameraController.instance.DestroyObject();
            GamePlayUIController.instance.DestroyObject();
            Destroy(gameObject);
        }

        // The player's death plays out, then PanelReborn offers to go on.
        private IEnumerator ShowPanelReborn()
        {
            yield return new WaitForSeconds(1f);
            GamePlayUIController.instance.pnlReborn.OnShow();
        }

        // The run's coins go to the player's coins once; the quests' progress is saved.
        private void SaveRunData()
        {
            if (!_isCoinBanked)
            {
                _isCoinBanked = true;
                PlayerPrefManager.SetCoin(PlayerPrefManager.GetCoin() + totalCollectedCoin);
            }

            QuestManager.instance.SaveData();
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameStart:
                    _isRunning = true;
                    break;
                case GameState.PlayerReborn:
                    _isRunning = true;
                    rebornCount++;
                    break;
                case GameState.PlayerDie:
                    _isRunning = false;
                    StartCoroutine(ShowPanelReborn());
                    break;
                case GameState.GameRestart:
                    _isRunning = false;
                    break;
                case GameState.SwitchStage:
                    _isSwitchStage = true;
                    break;
            }
        }

        // A portal took the player on: the zone loaded is the next level.
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (_isExitGame)
            {
                EndGame();
            }
            else if (_isSwitchStage)
            {
                _isSwitchStage = false;
                level++;
            }
        }

        #endregion
    }
}
