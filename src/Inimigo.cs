/*
 * Drives one enemy: it falls until it touches a "Chao" trigger, then each frame Visao picks a
 * state and Update acts on it. By day it hunts a player it can see; at night it heads for its main
 * target. Touching that target's trigger switches to ATACAR, which deals one hit per
 * tempoEsperaAtaque. Update starts coroutines every frame, so each one guards itself with a flag
 * or by leaving its own state.
 */
using UnityEngine;
using System.Collections;
using System;

public class Inimigo : MonoBehaviour {
	
	public float anguloVisao;
	public float distanciaVisao;
	public float velocidade;
	public float tempoEsperaAtaque;
	
	//Sons
	public AudioClip[] vetAudio;
	/*0- Inicio perseguir
	  1- Ataque*/
	
	//Animações
	public AnimationClip[] vetAnim;
	/*0- Esperando
	  1- Patrulhando
	  2- Perseguindo
	  3- Atacando*/
	
	//Particulas
	public GameObject partHit;
	
	//Particulas
	public GameObject partDestroi;
	
	GameObject[] _pontosPatrulha;
	int _idPontoPatrulha;
	
	
	GameObject _objetivoPrincipal;
	
	/// <summary>
	/// NADA is a holding state; it keeps Aguardar from starting again on every frame while its
	/// one-second wait runs.
	/// </summary>
	MQEstados _estado;
	Vector3 _alvo;
	
	LevelManager _levelMain;
	GameObject _playerObj;
	Player _player;
	NavMeshAgent _agent;
	bool _verificouPlayer;
	bool _estaNoChao;
	bool _estaAtacando;
	bool _estaTocandoSom;
	
	protected Animation _anim;
	
	//### INICIO FUNÇÕES PADRÃO ###
	// Use this for initialization
	void Start () 
	{
		_levelMain = GameObject.FindGameObjectWithTag("LevelMain").GetComponent<LevelManager>();		
		_pontosPatrulha = GameObject.FindGameObjectsWithTag("PontoPatrulha");
		_estado = MQEstados.AGUARDAR;
		_idPontoPatrulha = -1;
		BuscaPlayer ();
		_verificouPlayer = false;
		_estaNoChao = false;
		_agent = GetComponent<NavMeshAgent>();	
		_estaAtacando = false;
		_estaTocandoSom = false;
		
		foreach (Transform part in transform)
		{
			if (part.GetComponent<Animation>())
			{
				_anim = part.GetComponent<Animation>();	
			}
		}
		partHit.SetActive(false);
	}
	
	void BuscaPlayer ()
	{
		_playerObj = GameObject.FindGameObjectWithTag("Player");
		_objetivoPrincipal = _levelMain.EstaDia ? _playerObj : GameObject.FindGameObjectWithTag("Iglu");
		_player = _playerObj.GetComponent<Player>();
		_verificouPlayer = true;
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if (_estaNoChao)
		{
			// LevelManager sets trocouPlayer when the active character changes. BuscaPlayer then
			// looks up the player and the main target again, only once, because it sets
			// _verificouPlayer.
			if (_levelMain.trocouPlayer && !_verificouPlayer)
			{
				BuscaPlayer();
			}
			
			Visao ();
			
			switch (_estado)
			{
				case MQEstados.PATRULHAR:
					Mover();
					break;
				case MQEstados.PERSEGUIR:
					StartCoroutine (WaitTocarSom(vetAudio[0]));
					Mover ();
					break;
				case MQEstados.AGUARDAR:
					StartCoroutine ( Aguardar() );
					break;
				case MQEstados.ATACAR:
					StartCoroutine (WaitTocarSom(vetAudio[1]));
					StartCoroutine (Atacar());
					break;
			}	
		}
		else
			transform.position = new Vector3(transform.position.x, 
				transform.position.y - (Time.deltaTime * 10), transform.position.z);
	}
	//### FINAL FUNÇÕES PADRÃO ###
	
	
	//### INICIO FUNÇÕES PERSONALIZADA FILE ###
	void Visao ()
	{				
		Debug.DrawLine(transform.position , _objetivoPrincipal.transform.position);
		
		if (_estado != MQEstados.ATACAR)
		{
			if (_levelMain.EstaDia)
			{			
				if (Vector3.Distance (transform.position , _objetivoPrincipal.transform.position) < distanciaVisao)
				{
					RaycastHit hit;
					// Vector3.Angle returns 0 to 180 degrees from forward, so anguloVisao is half
					// the cone: 45 gives a view 90 degrees wide.
					float ang = Vector3.Angle (_objetivoPrincipal.transform.position - transform.position ,transform.forward);
					
					// The line must hit a "Player"-tagged object first; any other collider in
					// between blocks the chase.
					if ( ang < anguloVisao && Physics.Linecast(transform.position , _objetivoPrincipal.transform.position , out hit) 
						&& hit.transform.tag.Equals("Player"))
					{
						_alvo = hit.transform.position;
						_estado = MQEstados.PERSEGUIR;
					}
				}
				else 
					if (_estado == MQEstados.PERSEGUIR)
					_estado = MQEstados.AGUARDAR;		
			}
			else
			{
				// At night sight is not checked, and the enemy heads for whatever main target
				// BuscaPlayer last chose.
				_alvo = _objetivoPrincipal.transform.position;
				_estado = MQEstados.PERSEGUIR;
			}
		}
	}
	
	void Mover ()
	{	
		
		if (_estado == MQEstados.PATRULHAR)
		{
			_anim.clip = vetAnim[1];
			_anim.Play();
		}
		else
		{
			_anim.clip = vetAnim[2];
			_anim.Play();
		}
		
		_agent.SetDestination(_alvo);
		// Within 0.5 units of the target the enemy stops to wait, and Aguardar then picks a patrol
		// point.
		if (Vector3.Distance(transform.position , _alvo) < 0.5f)
		{
			_estado = MQEstados.AGUARDAR;
		}	
	}
	
	void SetarPatrulha()
	{	
		int rndAnterior = _idPontoPatrulha;
		int rnd;
		
		// Rerolls until the index differs from the last one, so two patrol targets in a row are
		// never the same. Once a point has been picked, this needs at least two points.
		do{
			rnd = UnityEngine.Random.Range(0,_pontosPatrulha.Length);
		}while(rnd == rndAnterior);
			
		_idPontoPatrulha = rnd;		
		
		_alvo = _pontosPatrulha[_idPontoPatrulha].transform.position;
	}
	
	IEnumerator WaitTocarSom(AudioClip som)
	{
		if (!_estaTocandoSom)
		{
			// The flag allows the sound at most once every two seconds, even though Update asks
			// for it on every frame of a chase or attack.
			_estaTocandoSom = true;
			_levelMain.TocarSom(som, 0.3f, false);
			yield return new WaitForSeconds(2f);
			_estaTocandoSom = false;
		}
	}
	
	IEnumerator Aguardar()
	{
		//Animacao
		_anim.clip = vetAnim[0];
		_anim.Play();
		
		_agent.Stop();
		// After the wait, patrol begins only if neither Visao nor a trigger has changed the state
		// in the meantime.
		_estado = MQEstados.NADA;
		yield return new WaitForSeconds(1);
		if (_estado == MQEstados.NADA)
		{
			SetarPatrulha();
			_estado = MQEstados.PATRULHAR;
		}
	}
	
	IEnumerator Atacar()
	{
		if (!_estaAtacando)
		{
			//Animacao
			_anim.clip = vetAnim[3];
			_anim.Play();			
			
			// The flag is set before the first yield, so the coroutines Update starts on later
			// ATACAR frames return at once. That leaves one hit per cooldown.
			_estaAtacando = true;
			_agent.Stop();
			transform.LookAt(_objetivoPrincipal.transform);
			if (!_levelMain.EstaDia)
			{
				_levelMain.DanoIglu();
			}
			else 
			{
				_player.TomarDano();
			}
			
			partHit.SetActive(true);
			yield return new WaitForSeconds(tempoEsperaAtaque);
			// Waits after the cooldown, so Visao can start a new chase or, with no one in sight, it
			// patrols again.
			_estado = MQEstados.AGUARDAR;
			_estaAtacando = false;
			partHit.SetActive(false);
		}		
	}
	
	public void OnTriggerStay(Collider other)
	{
		// The dog kills the enemy only while its attack flag is set, and a fire's area kills it
		// only while the fire burns; in both cases LevelManager removes and destroys it.
		if (other.tag.Equals("VisaoCachorro") && ((Cachorro)_player).GetAtacando)
		{
			_levelMain.RemoverInimigos(this.gameObject);
		}
		
		if (_levelMain.FogueiraAcesa && other.tag.Equals("AreaFogueira"))
		{
			_levelMain.RemoverInimigos(this.gameObject);
		}
		
		if (other.tag.Equals("Player") && _levelMain.EstaDia && _estado != MQEstados.ATACAR)
		{	
			
			_estado = MQEstados.ATACAR;
		}
		if (other.tag.Equals("Iglu") && !_levelMain.EstaDia && _estado != MQEstados.ATACAR )
		{	
			_estado = MQEstados.ATACAR;
		}
		if (other.tag.Equals("Chao") && !_estaNoChao)
		{
			_estaNoChao = true;
		}
	}
	
	public void ParticulaDestroi()
	{
		GameObject part = Instantiate(partDestroi) as GameObject;
		part.transform.position = transform.position;
	}
	
	enum MQEstados
	{
		NADA, PATRULHAR, PERSEGUIR,AGUARDAR, ATACAR
	}
	//### FINAL FUNÇÕES PERSONALIZADA FILE ###
}
