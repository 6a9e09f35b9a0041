/*
 * Rotates the object each frame by speed degrees per second per axis, by default -50 about Z.
 */
using UnityEngine;

public class TransformAutoRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3(0, 0, -50);
    private Transform m_Transform;

    private void Awake()
    {
        this.m_Transform = this.transform;
    }

    private void Update()
    {
        this.m_Transform.Rotate(speed * Time.deltaTime);
    }
}
