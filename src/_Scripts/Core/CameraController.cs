/*
 * Single camera rig that survives scene loads and follows the player horizontally at an offset. It
 * reacts to game-state broadcasts with overlay fades, the bonus background, follow on/off and
 * offset tweens. Shakes are DOTween position shakes on the main camera's transform, paired with
 * sound and device vibration. Event shakes keep a remaining-time counter so vibration can be
 * paused and resumed. Start needs GameController.instance.player, and DestroyObject is the only
 * place the state listener is removed.
 */
using UnityEngine;
using DG.Tweening;
using CustomMessage;

namespace GameScripts
{
    public class CameraController : MonoBehaviour
    {
        public SoundPlay soundPlay;

        public Renderer bonusBG;

        public SpriteRenderer sprRdOverlay;

        public static CameraController instance
        {
            get;
            set;
        }

        private int _efxEvironmentIndex;
        private float originOffsetX;
        private Transform camTransform;
        private Transform m_Transform;
        private Transform playerTrans;
        private Vector3 target;
        private float currentOffsetX;
        private float originOrthographicSize;
        private Tweener shakeOnHitTweener;
        private Tweener shakeOnEventTweener;
        private Tweener offsetChangeTweener;
        private float _durationShakeEventTime;
        private bool isFollowing = false;
        private float strengthShake = 0.25f;
        private float durationShake = 0.5f;
        private int vibratoOnShake = 15;


        private void Awake()
        {
            // A second instance destroys itself at once, so only the first survives across loads.
            if (instance)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            m_Transform = transform;
            camTransform = Camera.main.transform;
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void Start()
        {
            ResetValue();
            // GameController.instance and its player must already exist when Start runs.
            playerTrans = GameController.instance.player.transform;
        }

        void LateUpdate()
        {
            // Counts down the remaining event-shake time that ContinueVibrationShakeEvent uses to
            // rebuild vibration.
            if (_durationShakeEventTime > 0)
            {
                _durationShakeEventTime -= Time.deltaTime;
            }

            if (isFollowing && playerTrans != null)
            {
                // Only x tracks the player; y and z keep the rig's own height and depth.
                target.x = playerTrans.position.x + currentOffsetX;
                target.y = m_Transform.position.y;
                target.z = m_Transform.position.z;

                // The lerp factor is gameSpeed times deltaTime. With gameSpeed 5 at 60 fps it is
                // about 0.083, so roughly 8% of the gap closes each frame. A higher speed follows
                // tighter, and a factor of 1 or more snaps straight to the target.
                m_Transform.position = Vector3.Lerp(m_Transform.position, target, GameController.instance.gameSpeed * Time.deltaTime);
            }
        }

        public void DestroyObject()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
            instance = null;
            Destroy(gameObject);
        }

        void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameStart:
                    isFollowing = true;
                    // Snaps to the player so the camera does not lerp in from its previous x.
                    m_Transform.position = new Vector3(playerTrans.position.x, m_Transform.position.y, m_Transform.position.z);
                    m_Transform.localEulerAngles = Vector3.zero;
                    break;
                case GameState.GameRestart:
                    isFollowing = true;
                    m_Transform.position = new Vector3(playerTrans.position.x, m_Transform.position.y, m_Transform.position.z);
                    ResetValue();
                    break;
                case GameState.PlayerDie:
                    if (shakeOnHitTweener != null)
                    {
                        shakeOnHitTweener.Kill();
                    }
                    m_Transform.localEulerAngles = Vector3.zero;
                    // On death the offset tweens to 2 over one second, and following stops only
                    // when that tween completes.
                    offsetChangeTweener = DOTween.To(() => currentOffsetX, v => currentOffsetX = v, 2f, 1f).OnComplete(() =>
                            {
                                isFollowing = false;
                            });
                    break;
                case GameState.PlayerReborn:
                    // Kills a pending death tween so its OnComplete cannot switch following off
                    // after reborn.
                    if (offsetChangeTweener != null)
                    {
                        offsetChangeTweener.Kill();
                    }
                    isFollowing = true;
                    offsetChangeTweener = DOTween.To(() => currentOffsetX, v => currentOffsetX = v, originOffsetX, 1f);
                    break;
                case GameState.SwitchStage:
                    sprRdOverlay.color = Color.clear;
                    // A fade to black over 0.25 s hides the stage switch. ComeInPortal starts from
                    // black and fades out over 1 s.
                    sprRdOverlay.DOColor(Color.black, 0.25f);
                    break;
                case GameState.ComeInPortal:
                    sprRdOverlay.color = Color.black;
                    sprRdOverlay.DOFade(0, 1f);
                    // sharedMaterial changes the material asset itself. ComeOutPortal leaves its
                    // alpha at 0, so it is reset to white here before showing.
                    bonusBG.sharedMaterial.color = Color.white;
                    bonusBG.transform.localScale = new Vector3(20f, 10f, 1f);
                    bonusBG.gameObject.SetActive(true);
                    isFollowing = true;
                    m_Transform.position = new Vector3(playerTrans.position.x, m_Transform.position.y, m_Transform.position.z);
                    m_Transform.localEulerAngles = Vector3.zero;
                    break;
                case GameState.ComeOutPortal:
                    // Squashes the background to zero height, then deactivates it. ComeInPortal
                    // restores the scale to (20, 10, 1).
                    bonusBG.transform.DOScaleY(0, 0.5f).OnComplete(() =>
                    {
                        bonusBG.gameObject.SetActive(false);
                    });
                    bonusBG.sharedMaterial.color = new Color(1f, 1f, 1f, 0.7f);
                    bonusBG.sharedMaterial.DOFade(0, 0.5f);
                    break;
                case GameState.BossExplose:
                    sprRdOverlay.color = Color.white;
                    sprRdOverlay.DOFade(0, 1f);
                    break;
                case GameState.AwakeBoss:
                    // The boss wake-up shakes for 10 s unless StartBossBattle stops it sooner.
                    ShakeOnEvent(10);
                    break;
                case GameState.StartBossBattle:
                    StopShakeOnEvent();
                    break;
                case GameState.ClearStage:
                    isFollowing = false;
                    break;
            }
        }

        void ResetValue()
        {
            if (offsetChangeTweener != null)
            {
                offsetChangeTweener.Kill();
            }
            if (shakeOnHitTweener != null)
            {
                shakeOnHitTweener.Kill();
                m_Transform.localEulerAngles = Vector3.zero;
            }

            StopShakeOnEvent();

            originOrthographicSize = 4.5f;
            Camera.main.orthographicSize = originOrthographicSize;

            if (Camera.main.aspect <= 1.5f)
            {
                // orthographicSize × aspect is half the visible width. At aspect 1.5 the offset is
                // 6.75 − 1.5 = 5.25. At 16:9 (≈1.778) it is 8.0 − 2 ≈ 6.0. The camera sits ahead
                // of the player, which keeps the player toward the left of the view.
                originOffsetX = originOrthographicSize * Camera.main.aspect - 1.5f;
            }
            else
            {
                originOffsetX = originOrthographicSize * Camera.main.aspect - 2f;
            }
            currentOffsetX = originOffsetX;

            m_Transform.localEulerAngles = Vector3.zero;
            sprRdOverlay.color = Color.clear;
            bonusBG.gameObject.SetActive(false);
        }

        public void ShakeOnHit()
        {
            if (shakeOnHitTweener != null)
            {
                shakeOnHitTweener.Kill();
                // Killing a shake mid-way leaves the camera displaced, so its local position is
                // restored to (0, 0, −10) before the new shake.
                camTransform.localPosition = Vector3.back * 10;
            }

            // Shakes for 0.5 s at strength 0.25 on x and y, with vibrato 15, randomness 90, no
            // snapping and fade-out on.
            shakeOnHitTweener = camTransform.DOShakePosition(durationShake, Vector2.one * strengthShake, vibratoOnShake, 90, false, true);

            Vibration.Vibrate(200);
        }

        public void ShakeOnEvent(float duration)
        {
            // Stops any earlier event shake, its sound and vibration first, so two event shakes
            // never stack.
            StopShakeOnEvent();
            _durationShakeEventTime = duration;

            // Loops slot 0 of soundPlay until StopShakeOnEvent stops it.
            soundPlay.Play(0, true);
            shakeOnEventTweener = camTransform.DOShakePosition(duration, Vector2.one * strengthShake, vibratoOnShake, 90, false, true);
            //manual vibration
            if (duration > 1f)
            {
                // Long shakes become a pattern with one 1000 ms entry per whole second; the
                // fraction is dropped. For example, 10 gives ten entries and 3.7 gives three.
                int secondCount = (int)duration;
                long[] milisecondPattern = new long[secondCount];
                for (int i = 0; i < milisecondPattern.Length; i++)
                {
                    milisecondPattern[i] = 1000;
                }
                Vibration.Vibrate(milisecondPattern, -1);
            }
            else
            {
                // Shakes of one second or less vibrate once for duration × 1000 ms; for example,
                // 0.4 gives 400.
                float milisecond = duration * 1000;
                Vibration.Vibrate((long)milisecond);
            }
        }

        public void StopShakeOnEvent()
        {
            // Zeroing the time makes ContinueVibrationShakeEvent do nothing after a stop.
            _durationShakeEventTime = 0;
            if (shakeOnEventTweener != null)
            {
                shakeOnEventTweener.Kill();
                camTransform.localPosition = Vector3.back * 10;
            }
            soundPlay.StopSound();
            // Cancel stops any vibration, including one started by ShakeOnHit.
            Vibration.Cancel();
        }

        public void PauseVibrationShakeEvent()
        {
            // Only cancels vibration. The remaining event time is kept so
            // ContinueVibrationShakeEvent can restart it.
            Vibration.Cancel();
        }

        public void ContinueVibrationShakeEvent()
        {
            // Rebuilds vibration for the remaining time, split as in ShakeOnEvent; for example,
            // 4.6 s left gives four 1000 ms entries.
            if (_durationShakeEventTime <= 0)
                return;
            //manual vibration
            if (_durationShakeEventTime > 1f)
            {
                int secondCount = (int)_durationShakeEventTime;
                long[] milisecondPattern = new long[secondCount];
                for (int i = 0; i < milisecondPattern.Length; i++)
                {
                    milisecondPattern[i] = 1000;
                }
                Vibration.Vibrate(milisecondPattern, -1);
            }
            else
            {
                float milisecond = _durationShakeEventTime * 1000;
                Vibration.Vibrate((long)milisecond);
            }
        }
    }
}
