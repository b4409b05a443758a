using UnityEngine;
using UnityEngine.UI;

//Atributo necesario para la correcta ejecución
//Ya que, en caso de que el script no se incluya a un objeto con componente RelativeZeroMovement
//lo añadirá forzosamente.
[RequireComponent(typeof(RelativeZeroMovement))]
public class ShipAI : MonoBehaviour
{
    public BallMovement Ball;

    public RelativeZeroMovement Movement { get; private set; }
    private ShipMovement _playerMovement;
    
    #region Utility Attributes
    public Image LeftButton;
    public Image RightButton;
    public Text Title;
    #endregion

    //Inicialización de propiedades
    private void Awake()
    {
        Movement = GetComponent<RelativeZeroMovement>();
        _playerMovement = GetComponent<ShipMovement>();
        // The player script stays off so that two scripts never write AngularSpeed in the same
        // frame.
        _playerMovement.enabled = false;
    }

    private void Update()
    {
        // The difference is taken the shorter way round, from -180 to 180 however many turns either
        // angle has made, and folded into 0..1 of a half turn; the square root makes the ship
        // respond sharply even to small gaps.
        float angle = ((Ball.Movement.Angle - Movement.Angle) % 360 + 540) % 360 - 180;
        float direction = Mathf.Sign(angle);
        angle = Mathf.Abs(angle);
        angle /= 180f;
        float speed = direction * Mathf.Sqrt(angle);

        Movement.AngularSpeed = speed * 400;

        // Any input on the player's axis hands control over for good: the AI removes itself and
        // the UI hints light up.
        if (Input.GetAxis(_playerMovement.MovementInput) != 0)
        {
            Movement.AngularSpeed = 0;
            _playerMovement.enabled = true;
            Destroy(this);
            LeftButton.color = Color.white;
            RightButton.color = Color.white;
            Title.color = Color.white;
        }
    }
}
