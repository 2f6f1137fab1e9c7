/*
 * Runs the level: a day/night cycle timed from Time.timeSinceLevelLoad, enemy and item spawning,
 * the shared food and wood stock, the campfire, the igloo's life, ambient light, music and the
 * HUD. Awake builds the spawn lists and sets up the first day. Update advances the turn clock,
 * spawns night enemies on a timer, fades the lights and flips the turn when time runs out. It also
 * starts the food and wood drain coroutines, whose flags let only one of each wait at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelManager : MonoBehaviour {
		
	public float duracaoDia;
	public float duracaoNoite;
	
	public GameObject ptSpawnInimigoDia;
	public GameObject ptSpawnInimigoNoite;
	public GameObject inimigoObj;
	public float tempoCriarInimigosNoite;
	
	//Players
	public GameObject playerHomem;
	public GameObject playerCachorro;
	
	//Itens
	public GameObject ptSpawnLenha;
	public GameObject ptSpawnComida;
	
	public GameObject itemLenha;
	public GameObject itemComida;
	
	public GameObject fogueira;
	
	public int qtdItensInstanciar;
	public int qtdMinItens;
	public int qtdReduzItensDia;
	public int qtdLenhaFogueiraNoite;
	public int qtdComidaDiaInteiro;
	public int qtdVidaIglu;
	
	//Sons
	public AudioClip[] vetAudio;
	/*0- Dia
	  1- Noite
	  2- Fogueira*/
	
	//Meshes
	public GameObject[] vetMeshes;
	
	//Materials
	public Material[] vetMaterialsDia;
	public Material[] vetMaterialsNoite;
	
	//GUI
	public GameObject spriteSol;
	public GameObject spriteLua;
	public UISlider sliderTempo;
	public UISlider sliderVida;
	public UILabel labelComida;
	public UILabel labelLenha;
	
	//Abaxa a cabeça
	public GameObject objCaoDormindo;
	
	public GameObject posCaoSpawn;
	public GameObject posHomemSpawn;
	
	[HideInInspector]
	public bool trocouPlayer;
	
	float _duracaoTurno;
	float _inicializaTempo;
	float _tempoTurno;
	bool _dia;	
	bool _estaCriandoInimigos;
	
	List<GameObject> _listPtSpawnInimigoDia;
	List<GameObject> _listPtSpawnInimigoNoite;
	List<GameObject> _listInimigos;
	
	List<GameObject> _listPtSpawnLenha;
	List<GameObject> _listPtSpawnComida;
	List<GameObject> _listItensCenario;
	/// <summary>
	/// Occupancy flags that line up index for index with the spawn point lists, so two items never
	/// share a point on the same day.
	/// </summary>
	List<bool> _listPosTemLenha;
	List<bool> _listPosTemComida;
	
	CameraManager _camera;
	AudioSource _audio;
	
	GameObject itensInstanciados;
	int _qtdComidaBase;
	int _qtdLenhaBase;
	bool _fogueiraAcesa;
	
	float _emQtoTempoReduzLenha;
	float _emQtoTempoReduzComida;
	
	//Luz da fogueira
	GameObject _luzFogueira;
	
	//Player
	Player _playerAtual;
	Homem _homem;
	Cachorro _cao;
	
	//valor das luzes
	float _valLuzes;
	
	//Controla se já descontou a comida/lenha
	bool _descontouComida;
	/// <summary>
	/// Each flag is true while its drain coroutine waits, so Update's per-frame starts do nothing
	/// in that time.
	/// </summary>
	bool _descontouLenha;
	
	int _vidaIglu;
	
	/// <summary>
	/// 	FUNÇÕES PADRÃO
	/// </summary>
	public bool EstaDia
	{ get {return _dia;}}
	
	public bool FogueiraAcesa
	{ get{ return _fogueiraAcesa;} }
	
	// Use this for initialization
	void Awake() 
	{
		_camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraManager>();
		_audio = _camera.GetComponent<AudioSource>();
		_listPtSpawnInimigoDia = new List<GameObject>();
		_listPtSpawnInimigoNoite = new List<GameObject>();
		_listInimigos = new List<GameObject>();
		_listPtSpawnLenha = new List<GameObject>();
		_listPtSpawnComida = new List<GameObject>();
		_listPosTemComida = new List<bool>();
		_listPosTemLenha = new List<bool>();
		_listItensCenario = new List<GameObject>();
		itensInstanciados = new GameObject();
		itensInstanciados.name = "Itens";
		
		//tempo para diminuir 1 pedaço de lenha da fogueira
		_emQtoTempoReduzLenha = duracaoNoite / qtdLenhaFogueiraNoite;
		_emQtoTempoReduzComida =(duracaoDia + duracaoNoite) / qtdComidaDiaInteiro;
		//iniciar comida para o dia não acabar o turno de primeira
		DeixarItens(qtdComidaDiaInteiro,0);		
		
		//Adiciona em uma lista os pontos de spawnar os inimigos
		foreach (Transform t in ptSpawnInimigoDia.transform)
		{
			_listPtSpawnInimigoDia.Add(t.gameObject);
		}
		
		//Adiciona em uma lista os pontos de spawnar os inimigos
		foreach (Transform t in ptSpawnInimigoNoite.transform)
		{
			_listPtSpawnInimigoNoite.Add(t.gameObject);
		}
		
		//Adiciona em uma lista os pontos de spawnar a lenha
		foreach (Transform t in ptSpawnLenha.transform)
		{
			_listPosTemLenha.Add(false);
			_listPtSpawnLenha.Add(t.gameObject);
		}
		
		//Adiciona em uma lista os pontos de spawnar a comida
		foreach (Transform t in ptSpawnComida.transform)
		{
			_listPosTemComida.Add(false);
			_listPtSpawnComida.Add(t.gameObject);
		}
		
		foreach (Transform t in fogueira.transform)
		{
			if (t.GetComponent<Light>())
			{
				// The fire's light is whichever child has a Light. Fogueira toggles it, so this
				// must run before the Fogueira(false) call below.
				_luzFogueira = t.gameObject;
			}
		}
		
		//inicializa tempo
		_dia = true;
		_duracaoTurno = duracaoDia;
		_inicializaTempo = Time.timeSinceLevelLoad;
		
		//primeiro instancia
		InstanciarInimigos();
		playerHomem.SetActive(true);
		playerCachorro.SetActive(false);
		_playerAtual = playerHomem.GetComponent<Player>();
		_camera.SetarPlayer();
		InstanciarItens();
		Fogueira(false);
		TocarSom(vetAudio[0],1f,true);
		_valLuzes = 0.43f;
		// _homem and _cao must be set before AlternarPlayer, which uses _cao, and before Update
		// reads _homem for the HUD.
		_homem = playerHomem.GetComponent<Homem>();
		_cao = playerCachorro.GetComponent<Cachorro>();
		// With _dia true, this shows the man, hides the dog and sets trocouPlayer.
		AlternarPlayer();
		
		TocarSom(vetAudio[2],1f,false);
		
		_vidaIglu = qtdVidaIglu;
		
		playerHomem.transform.position = posHomemSpawn.transform.position;
		playerCachorro.transform.position = posCaoSpawn.transform.position;
		objCaoDormindo.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Time elapsed in the current turn; TrocarDiaNoite resets the start point once this
		// reaches _duracaoTurno.
		_tempoTurno = Time.timeSinceLevelLoad - _inicializaTempo;
		
		if (!_dia && !_estaCriandoInimigos)
		{
			StartCoroutine(WaitCriarInimigos());
		}
		
		AlterarLuzes();
		
		if (_tempoTurno >= _duracaoTurno)
		{
			TrocarDiaNoite();
		}
		
		//Verifica duração da comida
		StartCoroutine(VerificarEnergiaComida());
				
		StartCoroutine(VerificarLenhaFogueira());
		
		AtualizarGUI();
	}
	
	public void AtualizarGUI()
	{
	
		float vidaAtual = 0;
		float vidaTotal = 1;
		
		if (_dia)
		{
			spriteSol.SetActive(true);
			spriteLua.SetActive(false);
			
			vidaAtual = _homem.GetVidaAtual;
			vidaTotal = _homem.vida;
		}
		else
		{
			spriteSol.SetActive(false);
			spriteLua.SetActive(true);
			vidaAtual = _vidaIglu;
			vidaTotal = qtdVidaIglu;
		}
		
		// Fraction of the turn remaining: 30 s into a 60 s turn gives 1 - 30/60 = 0.5.
		sliderTempo.value = 1 - 1f/_duracaoTurno*_tempoTurno;		
		
		labelComida.text = _qtdComidaBase.ToString();
		labelLenha.text = _qtdLenhaBase.ToString();
		
		// By day the bar shows the man's life, by night the igloo's; 3 of 5 gives 0.6.
		sliderVida.value = vidaAtual == 0 ? vidaAtual : vidaAtual/vidaTotal;
	}
	
	void AlterarLuzes()
	{
		float _transLuzes;
		if(_dia)
		{
			_transLuzes = 0;
			// Each frame closes a fraction 0.06/_duracaoTurno of the gap, which is 0.001 for a 60
			// s turn. Day fades toward 0 and night toward 0.63, starting from the value
			// TrocarDiaNoite sets.
			_valLuzes = Mathf.Lerp(_valLuzes, _transLuzes, 0.06f/_duracaoTurno);
		}
		else
		{
			_transLuzes = 0.63f;
			_valLuzes = Mathf.Lerp(_valLuzes, _transLuzes, 0.06f/_duracaoTurno);
		}
				
		RenderSettings.ambientLight = new Color(_valLuzes, _valLuzes, _valLuzes);
	}
	
	void TrocarDiaNoite()
	{
		// Every enemy is removed at each switch. Days respawn the full set at once, while nights
		// get enemies one at a time from WaitCriarInimigos.
		RemoverInimigos();
		_dia = !_dia;
		
		if (_dia)
		{
			_valLuzes = 0.63f;
			_duracaoTurno = duracaoDia;
			InstanciarInimigos();
			InstanciarItens();
			// A new day puts out the fire and spreads fresh items. The man returns to his spawn
			// point by day, the dog by night.
			Fogueira(false);
			TocarSom(vetAudio[0],1f,true);
			playerHomem.transform.position = posHomemSpawn.transform.position;
		}
		else 
		{
			_valLuzes = 0;
			_duracaoTurno = duracaoNoite;
			TocarSom(vetAudio[1],1f,true);
			playerCachorro.transform.position = posCaoSpawn.transform.position;
		}
		
		_inicializaTempo = Time.timeSinceLevelLoad;
		trocouPlayer = false;
		
		AlterarMateriaisMeshes();
	}
	
	public void RemoverInimigos(GameObject inimigo = null)
	{
		// Null, the default, clears every tracked enemy; otherwise only the given one goes, and it
		// must carry an Inimigo component.
		if (inimigo == null)
		{
			while (_listInimigos.Count > 0)
			{
				_listInimigos[0].GetComponent<Inimigo>().ParticulaDestroi();
				Destroy(_listInimigos[0]);
				_listInimigos.RemoveAt(0);
			}
		}
		else 
		{
			_listInimigos.Remove(inimigo);
			inimigo.GetComponent<Inimigo>().ParticulaDestroi();
			Destroy(inimigo);
		}
	}
	
	public void AlternarPlayer()
	{
		//Só troca para o cachorro se a fogueira estiver acesa ou o player home tiver com 0 itens
		if (_dia || (!_dia && (_fogueiraAcesa || _qtdLenhaBase == 0)))
		{
			trocouPlayer = true;
			playerHomem.SetActive(_dia);
			playerCachorro.SetActive(!_dia);
			_cao.partLatido.gameObject.SetActive(false);
			_cao.estaAtacando = false;
			// The food coroutine changes _playerAtual's speed, so this must follow the active
			// character.
			_playerAtual = _dia ? _homem as Player : _cao;
			objCaoDormindo.SetActive(_dia);
			_camera.SetarPlayer();
		}
	}		
	
	void InstanciarInimigos()
	{	
		GameObject temp;
		int posInstan;
		
		// By day, one enemy per day spawn point. By night, one enemy per call at a random night
		// point. All are parented to this object.
		if (_dia)
		{			
			for (int i = 0; i < _listPtSpawnInimigoDia.Count; i++)
			{
				temp = Instantiate(inimigoObj) as GameObject;
				temp.transform.position = _listPtSpawnInimigoDia[i].transform.position;
				temp.transform.eulerAngles = _listPtSpawnInimigoDia[i].transform.eulerAngles;
				_listInimigos.Add (temp);
				temp.transform.parent = transform;
			}
		}
		else 
		{
			posInstan = UnityEngine.Random.Range(0,_listPtSpawnInimigoNoite.Count);
			temp = Instantiate(inimigoObj) as GameObject;
			temp.transform.position = _listPtSpawnInimigoNoite[posInstan].transform.position;
			temp.transform.eulerAngles = _listPtSpawnInimigoNoite[posInstan].transform.eulerAngles;
			_listInimigos.Add (temp);
			temp.transform.parent = transform;
		}
	}
	
	public void TocarSom(AudioClip audio, float volume, bool loop)
	{
		// Looping clips replace the music on the camera's AudioSource; other clips play over it
		// once at the given volume.
		if (loop)
		{
			_audio.clip = audio;
			_audio.loop = true;
			_audio.Play();	
		}
		else 
		{
			_audio.PlayOneShot(audio,volume);
		}
	}
		
	void InstanciarItens()
	{
		int rnd = 0;
		int instanciados = 0;
		GameObject temp;
		
		//Destroir itens do cenario
		while (_listItensCenario.Count > 0)
		{
			Destroy(_listItensCenario[0]);
			_listItensCenario.RemoveAt(0);
		}
		
		for (int i = 0 ; i < _listPosTemComida.Count; i++)
		{			
			_listPosTemComida[i] = false;
		}
		for (int i = 0 ; i < _listPosTemLenha.Count; i++)
		{			
			_listPosTemLenha[i] = false;
		}
		
		// The count shrinks each day toward the minimum, and this applies before the first
		// placement too: with 10, min 4 and reduce 2, it goes 8, 6, 4, 4.
		qtdItensInstanciar = qtdItensInstanciar <= qtdMinItens ? qtdMinItens : qtdItensInstanciar - qtdReduzItensDia;
		
		// Each pass places one food and one wood, and the loop stops one short: 8 gives 7 passes.
		// Each point list needs at least that many points, because the picks retry until they find
		// a free one.
		while (qtdItensInstanciar  > instanciados + 1)
		{
			instanciados++;
			
			//Instanciar comida
			do{
				rnd = UnityEngine.Random.Range(0,_listPtSpawnComida.Count);
			}while(_listPosTemComida[rnd]);
				
			_listPosTemComida[rnd] = true;
			temp = Instantiate(itemComida) as GameObject;
			temp.transform.position = _listPtSpawnComida[rnd].transform.position;
			temp.transform.parent = itensInstanciados.transform;
			_listItensCenario.Add(temp);
						
			//Instanciar lenha
			do{
				rnd = UnityEngine.Random.Range(0,_listPtSpawnLenha.Count);
			}while(_listPosTemLenha[rnd]);
				
			_listPosTemLenha[rnd] = true;
			temp = Instantiate(itemLenha) as GameObject;
			temp.transform.position = _listPtSpawnLenha[rnd].transform.position;
			temp.transform.parent = itensInstanciados.transform;
			_listItensCenario.Add(temp);
		}
	}	
	
	IEnumerator WaitCriarInimigos()
	{
		// The flag stops Update from stacking waits, giving one enemy every
		// tempoCriarInimigosNoite seconds of night.
		_estaCriandoInimigos = true;
		yield return new WaitForSeconds(tempoCriarInimigosNoite);
		// The night may have ended during the wait, and the day's enemies are already in place.
		if (!_dia)
		{
			InstanciarInimigos();
		}
		_estaCriandoInimigos = false;
	}
	
	public void DeixarItens(int qtdComida, int qtdLenha)
	{
		// Zero or negative amounts are ignored, so this call never lowers the stock.
		if (qtdComida > 0)
		{
			_qtdComidaBase += qtdComida;
		}
		
		if (qtdLenha > 0)
		{
			_qtdLenhaBase += qtdLenha;
		}
	}
	
	public void Fogueira(bool acender)
	{	
		// Lighting needs wood in stock; any other call puts the fire out, and the light follows
		// the result.
		if (acender && _qtdLenhaBase > 0)
		{
			_fogueiraAcesa = true;
		}
		else
		{
			_fogueiraAcesa = false;
		}	
		
		_luzFogueira.SetActive(_fogueiraAcesa);
	}
	
	IEnumerator VerificarLenhaFogueira()
	{	
		// Burns one wood every _emQtoTempoReduzLenha seconds while the fire is lit; the flag keeps
		// the per-frame starts from overlapping.
		if (_fogueiraAcesa && !_descontouLenha && _qtdLenhaBase > 0)
		{
			_descontouLenha = true;
			yield return new WaitForSeconds(_emQtoTempoReduzLenha);
			_descontouLenha = false;
			// A new day may have put the fire out during the wait; only a burning fire spends wood.
			if (_fogueiraAcesa)
			{
				_qtdLenhaBase--;
			}
			// Running out of wood puts the fire out and clamps the stock at zero.
			if (_qtdLenhaBase <= 0)
			{
				Fogueira(false);
				_qtdLenhaBase = 0;
			}
		}	
	}
	
	IEnumerator VerificarEnergiaComida()
	{
		if (!_descontouComida && _qtdComidaBase > 0)
		{			
			_descontouComida = true;
			//Aumenta a velocidade
			_playerAtual.velocidade = _playerAtual.velocidadeMaxima;	
			
			yield return new WaitForSeconds(_emQtoTempoReduzComida);
			_descontouComida = false;
			_qtdComidaBase--;
			if (_qtdComidaBase <= 0)
			{
				_qtdComidaBase = 0;
				//Diminui a velocidade
				_playerAtual.velocidade = _playerAtual.velocidadeMinima;
			}
		}	
	}
	
	public void DanoIglu()
	{
		_vidaIglu--;
		if (_vidaIglu <= 0)
		{
			// A destroyed igloo ends the level the same way the man's death does, by loading scene
			// index 2.
			Application.LoadLevel(2);
		}
	}
	
	void AlterarMateriaisMeshes()
	{
		Material[] materiais;
		// Needs seven meshes and eleven materials in each set. Day and night use the same index
		// layout, so both branches must be edited together.
		if (_dia)
		{
			//cubo de baixo
			materiais = new Material[3];
			materiais[0] = vetMaterialsDia[0];
			materiais[1] = vetMaterialsDia[1];
			materiais[2] = vetMaterialsDia[2];
			vetMeshes[0].renderer.materials = materiais;
			//cubo de baixo verde
			materiais = new Material[1];
			materiais[0] = vetMaterialsDia[3];
			vetMeshes[1].renderer.materials = materiais;
			//cubo de baixo azul
			materiais = new Material[1];
			materiais[0] = vetMaterialsDia[4];
			vetMeshes[2].renderer.materials = materiais;
			//cubo cima
			materiais = new Material[2];
			materiais[0] = vetMaterialsDia[5];
			materiais[1] = vetMaterialsDia[6];
			vetMeshes[3].renderer.materials = materiais;
			//cubo cima verde
			materiais = new Material[2];
			materiais[0] = vetMaterialsDia[7];
			materiais[1] = vetMaterialsDia[8];
			vetMeshes[4].renderer.materials = materiais;
			//cubo cima verde - afogueria
			materiais = new Material[1];
			materiais[0] = vetMaterialsDia[9];
			vetMeshes[5].renderer.materials = materiais;
			//cubo cima verde - atras da fogueira
			materiais = new Material[1];
			materiais[0] = vetMaterialsDia[10];
			vetMeshes[6].renderer.materials = materiais;
		}
		else
		{
			//cubo de baixo
			materiais = new Material[3];
			materiais[0] = vetMaterialsNoite[0];
			materiais[1] = vetMaterialsNoite[1];
			materiais[2] = vetMaterialsNoite[2];
			vetMeshes[0].renderer.materials = materiais;
			//cubo de baixo verde
			materiais = new Material[1];
			materiais[0] = vetMaterialsNoite[3];
			vetMeshes[1].renderer.materials = materiais;
			//cubo de baixo azul
			materiais = new Material[1];
			materiais[0] = vetMaterialsNoite[4];
			vetMeshes[2].renderer.materials = materiais;
			//cubo cima
			materiais = new Material[2];
			materiais[0] = vetMaterialsNoite[5];
			materiais[1] = vetMaterialsNoite[6];
			vetMeshes[3].renderer.materials = materiais;
			//cubo cima verde
			materiais = new Material[2];
			materiais[0] = vetMaterialsNoite[7];
			materiais[1] = vetMaterialsNoite[8];
			vetMeshes[4].renderer.materials = materiais;
			//cubo cima verde
			materiais = new Material[1];
			materiais[0] = vetMaterialsNoite[9];
			vetMeshes[5].renderer.materials = materiais;
			//cubo cima verde - atras da fogueira
			materiais = new Material[1];
			materiais[0] = vetMaterialsNoite[10];
			vetMeshes[6].renderer.materials = materiais;
		}
	}
}
