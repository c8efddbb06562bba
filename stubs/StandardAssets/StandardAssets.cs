// Stand-in for Unity's standard assets as the scripts use them (not their code): plain values,
// nothing is simulated.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public float sensitivityX = 15, sensitivityY = 15;
	public float rotationY;
}

public class CharacterMotorMovement
{
	public float maxForwardSpeed = 3, maxSidewaysSpeed = 3;
	public Vector3 velocity;
}

public class CharacterMotor : MonoBehaviour
{
	public bool grounded = true;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public void SetVelocity(Vector3 velocity) => movement.velocity = velocity;
}

public class FirstPersonControl : MonoBehaviour
{
	public Vector3 KnockBackVelocity;
}

public class Vignetting : MonoBehaviour
{
	public float intensity, chromaticAberration;
}
