/*
 * Runs a level as a state machine driven by GameStateChange messages. Each frame, depending on the
 * state, it counts down wave timers, spawns pooled platforms, enemies and items just past the
 * camera's right edge, and reports progress. Later it waits to wake the boss or to place the exit
 * portal. Platforms are spaced by tracking the last one spawned (spawnPosPlatform and
 * _lastPlatformActiveSize). A new platform is held back until the previous one's right end is on
 * screen and a per-wave delay has run out. PlayerDie freezes Update until PlayerReborn.
 */
using UnityEngine;
using CustomPool;
using CustomMessage;

namespace GameScripts
{
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// LevelRun counts down waves. BossBattle keeps spawning without waves. The two Wait states
        /// count down before the boss wakes or the portal appears. None spawns nothing.
        /// </summary>
        public enum LevelState
        {
            None,
            LevelRun,
            WaitSpawnBoss,
            BossBattle,
            WaitSpawnLevelPortal,
            TutorialMode
        }

        public Transform startGameSpawnPoint;
        public Transform tfLevelPortal;
        public GameObject prefabBoss;

        [Header("Inspector")]
        private float delayActiveTime = 2.5f;

        [Header("Offset Y Spawn Platform (RED Dot)")]
        public float postYSpawnPlatform;
        [Header("Range Offset Y Spawn Item (Yellow Dot)")]
        public Vector2 rangePosYSpawnItem;
        [Header("ItemSetting")]
        [Header("GroupItemSetting")]
        public GroupItemSetting[] listGroupItemSetting;
        [Header("SpecialItemSetting")]
        public SpecialItemSetting specialItemSetting;

        [Header("WaveSetting")]
        public WaveSetting[] listWaveSetting;

        /// <summary>
        /// Stays false until the first platform spawns, so wave time and progress do not advance
        /// before that.
        /// </summary>
        private bool _isLevelStarted;
        /// <summary>
        /// PlayerDie clears this and PlayerReborn sets it again; while it is false, Update returns
        /// at once.
        /// </summary>
        private bool _isLevelActive = true;
        private float _currentDelayActiveTime;
        private int _waveSettingIndex;

        private float _delaySpawnBoss = 5;
        private float _currentDelaySpawnBoss;

        private float _delaySpawnLevelPortal = 5;
        private float _currentDelaySpawnLevelPortal;

        private bool _isCanSpawnSpecialItem;

        private Transform m_Cam;
        private float offsetSpawnX = 5;
        private float camSizeX;

        /// <summary>
        /// Counts down only while the gap check in SpawnPlatformChecking passes, so it measures
        /// time after the previous platform's end has come on screen.
        /// </summary>
        private float _currentDelaySpawnPlatform;
        /// <summary>
        /// Width of the platform spawned most recently. Added to spawnPosPlatform.x it gives that
        /// platform's right end, which every gap check compares with a camera edge.
        /// </summary>
        private float _lastPlatformActiveSize;
        private Vector3 spawnPosItem = Vector3.zero;
        private Vector3 spawnPosPlatform = Vector3.zero;

        private float _currentLevelDuration;
        private float _totalLevelDuration;

        private LevelState _currentState = LevelState.None;
        /// <summary>
        /// Assigning the current value does nothing. Otherwise OnExitState runs for the old state
        /// before OnEnterState stores and sets up the new one, so the Wait timers restart only on a
        /// real change.
        /// </summary>
        public LevelState currentState
        {
            get => _currentState;

            set
            {
                if (_currentState == value)
                {
                    return;
                }

                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        private void OnEnterState(LevelState enterState)
        {
            _currentState = enterState;

            switch (enterState)
            {
                case LevelState.WaitSpawnBoss:
                    {
                        // Restarting at the full delay also lets Update spot the first waiting
                        // frame by exact equality, which is when the camera shake is triggered.
                        _currentDelaySpawnBoss = _delaySpawnBoss;
                    }
                    break;

                case LevelState.WaitSpawnLevelPortal:
                    {
                        _currentDelaySpawnLevelPortal = _delaySpawnLevelPortal;
                    }
                    break;
            }
        }

        private void OnExitState(LevelState exitState)
        {
            switch (exitState)
            {
            }
        }

        private void Awake()
        {
            // Subscribing in Awake means the handler is in place before Start broadcasts
            // GameStart, which this same object reacts to.
            MessageManager.AddListener<GameState>
            (
                MessageName.GameStateChange,
                OnGameStateChange
            );

            m_Cam = Camera.main.transform;
            camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
            Instantiate(prefabBoss);
            Analytics.LogSceneName(null);
        }

        private void Start()
        {
            ResetValue();

            // The player and the first gap check both start at startGameSpawnPoint. Since
            // _lastPlatformActiveSize is zero, the first platform is due as soon as that point is
            // left of the screen's right edge.
            GameController.instance.player.transform.position = startGameSpawnPoint.position;
            spawnPosPlatform = startGameSpawnPoint.position;

            if (GameController.instance.isStartLevel == true)
            {
                GameController.instance.isStartLevel = false;
                MessageManager.Broadcast(MessageName.GameStateChange, GameState.GameStart);
            }

            // Levels after the first do not enter LevelRun on GameStart. They run at speed 9 until
            // ComeOutPortal applies the first wave's speed and starts LevelRun.
            if (GameController.instance.level > 0)
            {
                GameController.instance.gameSpeed = 9;
                MessageManager.Broadcast(MessageName.GameStateChange, GameState.ComeInPortal);
            }
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>
            (
                MessageName.GameStateChange,
                OnGameStateChange
            );
        }

        private void Update()
        {
            if (_isLevelActive == false)
            {
                return;
            }

            switch (_currentState)
            {
                case LevelState.TutorialMode:
                    {

                        // The delayActiveTime grace period of 2.5 s runs before any spawning, in
                        // both TutorialMode and LevelRun.
                        if (_currentDelayActiveTime > 0)
                        {
                            _currentDelayActiveTime -= Time.deltaTime;
                            return;
                        }

                        SpawnPlatformChecking();
                        SpawnSpecialItemChecking();
                        SpawnItemChecking();

                        _currentLevelDuration += Time.deltaTime;
                        // Tutorial progress is reported as level 0, and no wave ends the tutorial.
                        // The state moves to the portal wait only when the tutorial step leaves
                        // GamePlay.
                        GamePlayUIController.instance.pnlGamePlay.ReportProgress(0, _currentLevelDuration / _totalLevelDuration);

                        if (GameManager.instance.tutorialStep != TutorialStep.GamePlay)
                        {
                            currentState = LevelState.WaitSpawnLevelPortal;
                        }
                    }
                    break;
                case LevelState.LevelRun:
                    {
                        if (_currentDelayActiveTime > 0)
                        {
                            _currentDelayActiveTime -= Time.deltaTime;
                            return;
                        }

                        WaveChecking();
                        SpawnPlatformChecking();
                        SpawnSpecialItemChecking();
                        SpawnItemChecking();
                    }
                    break;
                case LevelState.BossBattle:
                    {
                        SpawnPlatformChecking();
                        SpawnSpecialItemChecking();
                        SpawnItemChecking();
                    }
                    break;
                case LevelState.WaitSpawnBoss:
                    {
                        // Waits until the last platform's right end has passed the screen's left
                        // edge, meaning the final platform has scrolled out of view.
                        if (spawnPosPlatform.x + _lastPlatformActiveSize < m_Cam.position.x - camSizeX)
                        {
                            // True only on the first waiting frame, before the first subtraction,
                            // so the shake fires once.
                            if (_currentDelaySpawnBoss == _delaySpawnBoss)
                            {
                                CameraController.instance.ShakeOnEvent(10f);
                            }

                            _currentDelaySpawnBoss -= Time.deltaTime;
                            if (_currentDelaySpawnBoss <= 0)
                            {
                                MessageManager.Broadcast(MessageName.GameStateChange, GameState.AwakeBoss);
                                // None stops all spawning. The same AwakeBoss message also reaches
                                // OnGameStateChange, which sets None as well.
                                this.currentState = LevelState.None;
                            }
                        }
                    }
                    break;
                case LevelState.WaitSpawnLevelPortal:
                    {
                        // Unlike the boss wait, this needs only the last platform's right end to
                        // be on screen, then counts down 5 s before placing the portal.
                        if (spawnPosPlatform.x + _lastPlatformActiveSize < m_Cam.position.x + camSizeX)
                        {
                            _currentDelaySpawnLevelPortal -= Time.deltaTime;
                            if (_currentDelaySpawnLevelPortal <= 0)
                            {
                                SpawnLevelPortal();
                                this.currentState = LevelState.None;
                            }
                        }
                    }
                    break;
            }
        }

        private void WaveChecking()
        {
            // Progress is elapsed time over the wave durations summed in ResetValue. For example,
            // 15 s of a 30 s total reports 0.5.
            if (_isLevelStarted)
            {
                listWaveSetting[_waveSettingIndex].currentWaveDuration -= Time.deltaTime;

                _currentLevelDuration += Time.deltaTime;
                GamePlayUIController.instance.pnlGamePlay.ReportProgress(GameController.instance.level, _currentLevelDuration / _totalLevelDuration);
            }

            // When the current wave runs out, the next wave's speed is applied and its timer
            // starts counting on the next frame. After the last wave, the level waits for the
            // boss.
            if (listWaveSetting[_waveSettingIndex].currentWaveDuration <= 0)
            {
                if (_waveSettingIndex < listWaveSetting.Length - 1)
                {
                    _waveSettingIndex++;
                    GameController.instance.gameSpeed = listWaveSetting[_waveSettingIndex].gameSpeed;
                }
                else
                {
                    this.currentState = LevelState.WaitSpawnBoss;
                }
            }
        }

        private void SpawnPlatformChecking()
        {
            // Nothing spawns until the previous platform's right end is left of the screen's right
            // edge.
            if (spawnPosPlatform.x + _lastPlatformActiveSize < m_Cam.position.x + camSizeX)
            {
                // A pending special item takes this slot instead of a platform, and the platform
                // delay is not counted down on that frame.
                if (_isCanSpawnSpecialItem)
                {
                    SpawnSpecialItem();
                }
                else
                {
                    if (_currentDelaySpawnPlatform > 0)
                    {
                        _currentDelaySpawnPlatform -= Time.deltaTime;
                        return;
                    }

                    SpawnPlatform();
                }
            }
        }

        public void SpawnPlatform()
        {
            _isLevelStarted = true;
            // The delay is re-rolled on every call, including the early returns below where no
            // platform is placed. So a failed attempt still waits a full gap before retrying.
            _currentDelaySpawnPlatform = listWaveSetting[_waveSettingIndex].delaySpawnPlatform;
            if (listWaveSetting[_waveSettingIndex].listPlatform == null)
            {
                return;
            }

            // Starts at a random slot and walks forward with wrap-around, looking for a platform
            // not already in use. It examines at most ten slots; if all of them are active, no
            // platform is spawned.
            int index = Random.Range(0, listWaveSetting[_waveSettingIndex].listPlatform.Length);

            int spawnCheckTimes = 10;
            while (listWaveSetting[_waveSettingIndex].listPlatform[index].isActivePlatform && (spawnCheckTimes > 0))
            {
                index++;
                if (index >= listWaveSetting[_waveSettingIndex].listPlatform.Length)
                {
                    index = 0;
                }

                spawnCheckTimes--;
                if (spawnCheckTimes <= 0)
                {
                    return;
                }
            }

            // New platforms appear offsetSpawnX beyond the screen's right edge at the fixed height
            // postYSpawnPlatform, and spawnPosPlatform keeps that spot for the gap checks.
            spawnPosPlatform.Set(m_Cam.position.x + camSizeX + offsetSpawnX, postYSpawnPlatform, 0);
            listWaveSetting[_waveSettingIndex].listPlatform[index].Spawn(spawnPosPlatform);
            _lastPlatformActiveSize = listWaveSetting[_waveSettingIndex].listPlatform[index].platformSizeX;
            SpawnEnemy(listWaveSetting[_waveSettingIndex], listWaveSetting[_waveSettingIndex].listPlatform[index].gameObject);
        }

        // The wave's enemies on the platform just spawned (SpawnEnemyOnPlatform places them).
        private void SpawnEnemy(WaveSetting wave, GameObject platform)
        {
            if (wave.listEnemy == null || wave.listEnemy.Length == 0)
            {
                return;
            }

            PoolKey enemyType = wave.listEnemy[Random.Range(0, wave.listEnemy.Length)];
            // The platform object is sent so that only that platform's SpawnEnemyOnPlatform
            // reacts. One random enemy type is used for the whole platform.
            MessageManager.Broadcast(MessageName.SpawnEnemy, platform, enemyType, wave.maxEnemyOnPlatform);
        }

        private void SpawnSpecialItemChecking()
        {
            // While a special item is pending, its timer is held, so at most one special item
            // waits at a time.
            if (_isCanSpawnSpecialItem == true)
            {
                return;
            }

            specialItemSetting.currentDelaySpawnSpecialItem -= Time.deltaTime;

            if (specialItemSetting.currentDelaySpawnSpecialItem <= 0)
            {
                specialItemSetting.GetDelaySpawnSpecialItem();
                _isCanSpawnSpecialItem = true;
            }
        }

        private void SpawnSpecialItem()
        {
            _isCanSpawnSpecialItem = false;

            // The SoulBox sits at platform height just past the right edge, in the slot a platform
            // would otherwise have taken.
            spawnPosItem.Set(m_Cam.position.x + camSizeX + offsetSpawnX, postYSpawnPlatform, 0);
            PoolManager.GetPool(PoolName.PoolItem).Spawn(PoolKey.SoulBox, spawnPosItem, true);
        }

        private void SpawnItemChecking()
        {
            // Each item group has its own timer, so several groups can spawn in the same frame.
            for (int i = 0; i < listGroupItemSetting.Length; i++)
            {
                listGroupItemSetting[i].currentDelaySpawnItem -= Time.deltaTime;

                if (listGroupItemSetting[i].currentDelaySpawnItem <= 0)
                {
                    listGroupItemSetting[i].GetDelaySpawnItem();
                    SpawnItem(listGroupItemSetting[i].poolKey);
                }
            }
        }

        private void SpawnItem(PoolKey item)
        {
            // Items share the platforms' x but take a random height within rangePosYSpawnItem.
            spawnPosItem.Set(m_Cam.position.x + camSizeX + offsetSpawnX, Random.Range(rangePosYSpawnItem.x, rangePosYSpawnItem.y), 0f);

            PoolManager.GetPool(PoolName.PoolItem).Spawn(item, spawnPosItem, true);
        }

        private void SpawnLevelPortal()
        {
            // Only x changes; the portal keeps the height and depth it already has.
            tfLevelPortal.position = new Vector3(m_Cam.position.x + camSizeX + offsetSpawnX, tfLevelPortal.position.y, tfLevelPortal.position.z);
            tfLevelPortal.gameObject.SetActive(true);
        }

        private void ResetValue()
        {
            _isLevelActive = true;
            _isLevelStarted = false;
            // On the first call the state is already None, so the setter returns without running
            // any enter or exit handler.
            currentState = LevelState.None;
            _waveSettingIndex = 0;
            _currentDelayActiveTime = delayActiveTime;

            _lastPlatformActiveSize = 0;
            _currentDelaySpawnPlatform = 0;

            _totalLevelDuration = 0f;
            _currentLevelDuration = 0f;
            // Each wave's duration is computed here and summed. For example, wave lengths 100 and
            // 200 with a speed constant of 10 give 10 s and 20 s, 30 s in total.
            for (int i = 0; i < listWaveSetting.Length; i++)
            {
                listWaveSetting[i].GetWaveDuration();
                _totalLevelDuration += listWaveSetting[i].currentWaveDuration;
            }

            for (int i = 0; i < listGroupItemSetting.Length; i++)
            {
                listGroupItemSetting[i].GetDelaySpawnItem();
            }
            specialItemSetting.GetDelaySpawnSpecialItem();

            GamePlayUIController.instance.pnlGamePlay.ReportProgress(GameController.instance.level, 0);
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameStart:
                    {
                        // GameStart enters TutorialMode during the tutorial and LevelRun only on
                        // level 0; other levels wait for ComeOutPortal.
                        if (GameManager.instance.tutorialStep == TutorialStep.GamePlay)
                        {
                            currentState = LevelState.TutorialMode;
                        }
                        else if (GameController.instance.level == 0)
                        {
                            currentState = LevelState.LevelRun;
                        }
                    }
                    break;

                case GameState.GameRestart:
                    {
                        this.currentState = LevelState.None;
                    }
                    break;

                case GameState.StartBossBattle:
                    {
                        this.currentState = LevelState.BossBattle;
                    }
                    break;

                case GameState.AwakeBoss:
                    {
                        this.currentState = LevelState.None;
                    }
                    break;

                case GameState.KilledBoss:
                    {
                        this.currentState = LevelState.None;
                    }
                    break;

                case GameState.BossExplose:
                    {
                        this.currentState = LevelState.WaitSpawnLevelPortal;
                    }
                    break;

                case GameState.GameEnd:
                    {
                        this.currentState = LevelState.WaitSpawnLevelPortal;
                    }
                    break;

                case GameState.PlayerReborn:
                    {
                        _isLevelActive = true;
                    }
                    break;

                case GameState.PlayerDie:
                    {
                        _isLevelActive = false;
                    }
                    break;

                case GameState.ComeOutPortal:
                    {
                        // The wave index stays where ResetValue left it, so the run restarts from
                        // the first wave's speed.
                        GameController.instance.gameSpeed = listWaveSetting[0].gameSpeed;

                        this.currentState = LevelState.LevelRun;
                    }
                    break;
            }
        }
    }
}
