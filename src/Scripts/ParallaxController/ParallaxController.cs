/*
 * Drives every ParallaxFollower from the main camera. Start hands each follower the camera
 * transform. LateUpdate runs after the frame's Update calls, shifts each layer by the camera's
 * movement and then recycles its pieces. ResetPosition puts every layer back at its start.
 */
using UnityEngine;

namespace GameScripts
{
    public class ParallaxController : MonoBehaviour
    {
        private Transform followTransform;

        public ParallaxFollower[] followers = null;

        void Start()
        {
            followTransform = Camera.main.transform;
            for (int i = 0; i < followers.Length; i++)
            {
                followers[i].Init(followTransform);
            }
        }

        public void ResetPosition()
        {
            for (int i = 0; i < followers.Length; i++)
            {
                followers[i].ResetPos();
            }
        }

        void LateUpdate()
        {
            if (!followTransform) return;
            for (int i = 0; i < followers.Length; i++)
            {
                followers[i].Following();
                followers[i].MovePosition();
            }
        }
    }
}
