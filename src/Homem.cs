/*
 * Controls the man: holding the action button inside an item or campfire trigger fills a radial
 * timer, and once it has been held for tempoEsperaAcoes seconds the item is collected or the fire
 * is lit. Trigger enter and exit flags pick which action AcaoPress runs. VerificaDuracaoAcao keeps
 * the shared start time, and AcaoUp resets it, so releasing the button restarts the count.
 * Collected items go straight to the level stock, and losing all life loads scene index 2.
 */
using UnityEngine;

public class Homem : Player {

	public float tempoEsperaAcoes;
	public int capMaxItens;
	/// <summary>
	/// Starting life; Start copies it into _vidaAtual, and the level HUD reads it as the health
	/// bar's total.
	/// </summary>
	public int vida;
	
	float _inicializaTempo;
	float _duracaoAcao;
	bool _iniciouAcao = false;
	bool _estaAreaItem;
	bool _estaAreaFogueira;
	int capLenha;
	int capComida;
	
	Item.EnumItens _tipoItemColetando;
	
	
	GameObject _objItemColetando;
	GameObject _temporizador;
	RadialMeshRenderer _radMeshRenderer;
	
	int _vidaAtual;
	public int GetVidaAtual
	{ get{ return _vidaAtual;}}
	
	//### INICIO FUNÇÕES PADRÃO ###
	public override void Start () 
	{
		base.Start();
		
		capLenha = 0;
		capComida = 0;
		
		// Requires a child named "temporizador". The renderer comes from that child's own
		// children, and if there are several, the last one iterated wins.
		foreach (Transform t in transform)
		{
			if (t.name.Equals("temporizador"))
			{
				_temporizador = t.gameObject;
				
				foreach (Transform radMeshRenderer in _temporizador.transform)
				{					
					_radMeshRenderer = radMeshRenderer.GetComponent<RadialMeshRenderer>();
				}
			}
		}
		
		_temporizador.SetActive(false);
		
		_vidaAtual = vida;
	}
	
	public override void FixedUpdate () 
	{
		base.FixedUpdate();
	}
	//### FINAL FUNÇÕES PADRÃO ###
	
	//### INICIO FUNÇÕES PERSONALIZADA FILE ###		
	protected override void AcaoPress()
	{
		base.AcaoPress();
		
		if (_estaAreaItem)
		{
			// Checks capacity against what is carried. A collected item is handed over at once
			// through DeixarItens, so these counts return to zero after each pickup.
			if (capMaxItens > capLenha + capComida)
			{
				VerificaDuracaoAcao();
				
				if (_duracaoAcao >= tempoEsperaAcoes)
				{
					_estaAreaItem = false;
					if (_tipoItemColetando == Item.EnumItens.COMIDA)
					{
						capComida++;
						_levelMain.TocarSom(vetAudio[0],1f,false);
					}
					else
					{
						capLenha++;
						_levelMain.TocarSom(vetAudio[1],1f,false);
					}
					
					Destroy (_objItemColetando);
					_temporizador.SetActive(false);
					DeixarItens();
				}	
			}				
		}
		else if (_estaAreaFogueira)
		{
			VerificaDuracaoAcao();
			if (_duracaoAcao >= tempoEsperaAcoes)
			{
				// Cleared so the fire is not lit and its sound played again while the button is still
				// held; lighting only succeeds if the level has wood in stock.
				_estaAreaFogueira = false;
				_levelMain.Fogueira(true);
				_temporizador.SetActive(false);
				_levelMain.TocarSom(vetAudio[2],1f,false);
			}
		}
	}
	
	void VerificaDuracaoAcao()
	{
		if (!_iniciouAcao)
		{
			_temporizador.SetActive(true);
			_iniciouAcao = true;
			_inicializaTempo = Time.timeSinceLevelLoad;
		}
		
		_duracaoAcao = Time.timeSinceLevelLoad - _inicializaTempo;
		// Fill fraction of the timer: with tempoEsperaAcoes 2 and 0.5 s held, 1/2*0.5 = 0.25.
		_radMeshRenderer.ratio = 1f/tempoEsperaAcoes*_duracaoAcao;
		
		// _objItemColetando holds the item or fire set on trigger entry, so the man turns toward
		// whichever he is working on.
		transform.LookAt(_objItemColetando.transform);
		//Tocar animacao de emosao
		_anim.clip = vetAnim[2];
		_anim.Play();
	}
	
	protected override void AcaoUp()
	{
		base.AcaoUp();
		
		_iniciouAcao = false;
		_temporizador.SetActive(false);
		_inicializaTempo = Time.timeSinceLevelLoad;
		//Parar animacao de emosao
		_anim.Stop();
	}
	
	public override void TomarDano ()
	{
		base.TomarDano ();
		_vidaAtual--;
		if (_vidaAtual <= 0)
		{
			Application.LoadLevel(2);
		}
	}
	
	public override void DeixarItens ()
	{
		base.DeixarItens ();
		_levelMain.DeixarItens(capComida,capLenha);
		capComida = 0;
		capLenha = 0;
	}
		
	
	public override void OnTriggerStay(Collider other)
	{
		base.OnTriggerStay(other);
	}	
	
	public override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);
		
		if (other.tag.Equals("Item"))
		{
			_estaAreaItem = true;
			// Clearing this restarts the timer, so a new target does not inherit time held on a
			// previous one.
			_iniciouAcao = false;
			_objItemColetando = other.gameObject;
			_tipoItemColetando = other.gameObject.GetComponent<Item>().tipo;
		}
		else if (other.tag.Equals("Fogueira"))
		{
			_estaAreaFogueira = true;
			_iniciouAcao = false;
			_objItemColetando = other.gameObject;
		}
	}
	
	public override void OnTriggerExit(Collider other)
	{
		base.OnTriggerExit(other);
		
		if (other.tag.Equals("Item"))
		{
			_estaAreaItem = false;
			_temporizador.SetActive(false);
			_anim.Stop();
		}
		else if (other.tag.Equals("Fogueira"))
		{
			_estaAreaFogueira = false;
			_temporizador.SetActive(false);
			_anim.Stop();
		}
	}
	//### FINAL FUNÇÕES PERSONALIZADA FILE ###	
}
