/*
 * Moves an object back and forth along one axis with sine-shaped speed, by transform or by
 * Rigidbody2D velocity. The other axis moves at its constant m_Velocity component. Each half cycle
 * lasts gliderDuration, then the direction flips.
 */
using UnityEngine;

public class PingPongMovement : MonoBehaviour 
{
	public enum MoveDirection{Horizontal, Vertical}

	public bool useRigidbody2D;

	public MoveDirection moveDirection;

	public float gliderDuration = 1f;

	private int _direction = 1;

	public Vector2 m_Velocity;

	float _gliderProgress;
	
	private Rigidbody2D m_Rigidbody2D;

	private Transform m_Transform;

	private Vector3 _nextPos;

	private Vector2 _currentVelocity;

	void Awake()
	{
		if(useRigidbody2D)
		{
			m_Rigidbody2D = GetComponent<Rigidbody2D>();
		}
		m_Transform = transform;
		_gliderProgress = 0;
		_direction = 1;
	}

	void Update () 
	{
		if(moveDirection == MoveDirection.Vertical)
		{
			// Speed follows sin(3.14·t/d): zero at each end of a half cycle and full m_Velocity at
			// its middle. For example, d = 1 and t = 0.5 gives full speed.
			_currentVelocity.Set(m_Velocity.x, m_Velocity.y * _direction * Mathf.Sin(3.14f * _gliderProgress / gliderDuration));
		}
		else
		{
			_currentVelocity.Set(m_Velocity.x * _direction * Mathf.Sin(3.14f * _gliderProgress / gliderDuration), m_Velocity.y);
		}
		_gliderProgress += Time.deltaTime;
		// When a half cycle ends, progress resets and _direction changes sign, so the next half
		// cycle runs the other way.
		if(_gliderProgress >=  gliderDuration)
		{
			_gliderProgress = 0;
			_direction *= -1;
		}
		if(!useRigidbody2D)
		{
			_nextPos.Set(m_Transform.position.x + _currentVelocity.x * Time.deltaTime, m_Transform.position.y + _currentVelocity.y * Time.deltaTime, m_Transform.position.z);
			m_Transform.position = _nextPos;
		}
		else
			m_Rigidbody2D.velocity = _currentVelocity;
	}
}
