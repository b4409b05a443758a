using UnityEngine;

//Atributo necesario para la correcta ejecución
//Ya que, en caso de que el script no se incluya a un objeto con componente RelativeZeroMovement
//lo añadirá forzosamente.
[RequireComponent(typeof(RelativeZeroMovement))]
public class ShipMovement : MonoBehaviour
{
	public RelativeZeroMovement Movement { get; private set; }

	//Atributos en los que se guardará la tecla apretada
	public string MovementInput;

	//Inicializa RelativeZeroMovement
	private void Awake()
	{
		Movement = GetComponent<RelativeZeroMovement>();
	}

	//En cada frame actualiza la velocidad en base al input actual
	private void Update()
	{
		// Axis Input [-1, 1] * Velocidad Angular
		Movement.AngularSpeed = Input.GetAxis(MovementInput) * 400;
	}

	private void OnCollisionEnter(Collision collision)
	{
		// It plays on any collision, ball or otherwise.
		GetComponent<AudioSource>().Play();
	}
}
