using UnityEngine;

public class RelativeZeroMovement : MonoBehaviour
{
	//Propiedades encapsuladas de la rotación, la distancia y la velocidad angular
	public float OriginalAngle { get; private set; }
	public float Angle { get; private set; }

	public float OriginalDistance { get; private set; }
	public float Distance { get; private set; }
	
	public float LinealSpeed;
	public float AngularSpeed;

	public float OriginalLinealSpeed { get; set; }
	public float OriginalAngularSpeed { get; set; }
	public Vector3 OriginalPosition { get; set; }

	//Inicializa sus variables
	private void Awake()
	{
		Vector2 position = new Vector2(transform.position.x, transform.position.y);

		Distance = position.magnitude;
		OriginalDistance = Distance;
		// The angle is measured from +x in degrees, in the range (-180, 180].
		Angle = Vector2.SignedAngle(Vector2.right, position) % 360;
		OriginalAngle = Angle;
		// Snapshots taken here are what MovementReset goes back to, so the inspector values at
		// load time set the reset state.
		OriginalLinealSpeed = LinealSpeed;
		OriginalAngularSpeed = AngularSpeed;
		OriginalPosition = transform.position;
	}

	//Por cada frame se actualiza la nueva distancia y rotación en base 
	// a la anterior, sumado con la velocidad angular y lineal multiplicada por el tiempo que pasó entre el último frame y ahora
	// Creando el movimiento
	private void Update()
	{
		// Angle is never wrapped, so it can grow without bound; readers use % 360.
		Angle += AngularSpeed * Time.deltaTime;

		float x = Distance * Mathf.Cos(Angle * Mathf.Deg2Rad);
		float y = Distance * Mathf.Sin(Angle * Mathf.Deg2Rad);

		// x and y always lie on the circle of radius Distance; only z moves freely, with
		// LinealSpeed.
		transform.position = new Vector3(x,y,transform.position.z + LinealSpeed * Time.deltaTime);
		// The -270 offset turns the sprite so it faces the centre of the ring.
		transform.rotation = Quaternion.Euler(Vector3.forward * (Angle - 270));
	}

	//Reseteo de el movimiento
	public void MovementReset()
	{
		transform.position = OriginalPosition;
		Distance = OriginalDistance;
		Angle = OriginalAngle;
		LinealSpeed = OriginalLinealSpeed;
		AngularSpeed = OriginalAngularSpeed;
		transform.rotation = Quaternion.Euler(Vector3.forward * (Angle - 270));
	}
}
