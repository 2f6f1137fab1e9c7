using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base class for controllable characters; subclasses override the empty hooks for the action key,
/// damage, items and triggers.
/// </summary>
public class Player : MonoBehaviour {

	public float velocidadeMaxima;
	public float velocidadeMinima;
	public GameObject modelo;
	public AudioClip[] vetAudio;
	public AnimationClip[] vetAnim;

	[HideInInspector]
	public float velocidade;

	protected float rotModelo;
	protected LevelManager _levelMain;
	protected Animation _anim;
	protected bool _clicouUpDown;

	//Teclas seguradas no último frame fixo
	List<KeyCode> _teclasSeguradas = new List<KeyCode>();
	static readonly KeyCode[] _teclas = { KeyCode.Space, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };

	//Função que inicializa os valores
	public virtual void Start () {
		// Requires an object tagged "LevelMain" with a LevelManager in the scene, otherwise Start
		// throws.
		_levelMain = GameObject.FindGameObjectWithTag( "LevelMain" ).GetComponent<LevelManager>();
		velocidade = velocidadeMaxima;
		// Keeps the last child with an Animation component; with none, _anim stays null and
		// FixedUpdate throws.
		foreach ( Transform filho in transform ) {
			if ( filho.GetComponent<Animation>() ) {
				_anim = filho.GetComponent<Animation>();
			}
		}
		rotModelo = 0;
	}

	//função chamada em cada frame fixo do engine
	public virtual void FixedUpdate () {
		// Reset every step so a left or right key only adds a diagonal offset when up or down was
		// pressed in this same step.
		_clicouUpDown = false;

		//Verificando a tecla de ação
		if ( Input.GetKey( KeyCode.Space ) ) {
			AcaoPress();
		}
		else if ( SoltouTecla( KeyCode.Space ) ) {
			AcaoUp();
		}

		//Verificando o click na tecla para cima
		if ( Input.GetKey( KeyCode.UpArrow ) ) {			
			transform.Translate( Vector3.forward * Time.deltaTime * velocidade );
			rotModelo = 0.1f;
			_anim.clip = vetAnim[1];
			_anim.Play();
			_clicouUpDown = true;
		}

		//Verificando o click na tecla para baixo
		if ( Input.GetKey( KeyCode.DownArrow ) ) {		
			transform.Translate( Vector3.back * Time.deltaTime * velocidade );	
			rotModelo = 180;
			_anim.clip = vetAnim[1];
			_anim.Play();
			_clicouUpDown = true;
		}

		//Verificando o click na tecla para esquerda
		if ( Input.GetKey( KeyCode.LeftArrow ) ) {					
			transform.Translate( Vector3.left * Time.deltaTime * velocidade);
			// Combined with up (0.1) this gives -29.9; combined with down (180) it gives 210. The
			// 2 threshold tells the two apart.
			rotModelo = _clicouUpDown ? (((rotModelo < 2) ? (rotModelo - 30) : (rotModelo + 30))) : 270;
			_anim.clip = vetAnim[1];
			_anim.Play();
		}

		//Verificando o click na tecla para direita
		if ( Input.GetKey( KeyCode.RightArrow ) ) {					
			transform.Translate( Vector3.right * Time.deltaTime * velocidade );
			// Combined with up (0.1) this gives 30.1; combined with down (180) it gives 150. The
			// 10 threshold tells the two apart.
			rotModelo = _clicouUpDown ? ((rotModelo > 10) ? (rotModelo - 30) : (rotModelo + 30)) : 90;
			_anim.clip = vetAnim[1];
			_anim.Play();
		}

		//Verificando se alguma tecla de direção foi solta
		if ( SoltouTecla( KeyCode.UpArrow ) || SoltouTecla( KeyCode.DownArrow ) || SoltouTecla( KeyCode.LeftArrow ) || SoltouTecla( KeyCode.RightArrow ) ) {
			_anim.Stop();
		}

		//Voltando para a animação parada
		if ( !_anim.isPlaying ) {
			_anim.clip = vetAnim[0];
			_anim.Play();
		}
				
		// The root yaw is fixed at 270 each step, so movement stays in the same world directions
		// and only the model turns.
		transform.localEulerAngles = new Vector3( 0, 270, 0 );
		// Pushes the character down at a constant 5 units per second, acting as simple gravity.
		transform.Translate( Vector3.down * Time.deltaTime * 5 );
		modelo.transform.localEulerAngles = new Vector3( 0, rotModelo, 0 );		

		_teclasSeguradas.Clear();
		foreach ( KeyCode tecla in _teclas ) {
			if ( Input.GetKey( tecla ) ) {
				_teclasSeguradas.Add( tecla );
			}
		}
	}

	// Let go since the last fixed step; GetKeyUp lasts one rendered frame, which may run no fixed step.
	bool SoltouTecla( KeyCode tecla ) {
		return _teclasSeguradas.Contains( tecla ) && !Input.GetKey( tecla );
	}

	protected virtual void AcaoPress() {

	}

	protected virtual void AcaoUp() {

	}

	public virtual void TomarDano() {

	}

	public virtual void DeixarItens() {

	}

	public virtual void OnTriggerStay( Collider other ) {
		// The trocouPlayer flag keeps a stay in the area from swapping the character again on
		// every physics step.
		if ( other.tag.Equals( "AreaBase" ) && !_levelMain.trocouPlayer ) {
			_levelMain.AlternarPlayer();
		}
	}

	public virtual void OnTriggerEnter( Collider other ) {

	}

	public virtual void OnTriggerExit( Collider other ) {

	}

}
