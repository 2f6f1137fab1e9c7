using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scenes that the engine would load: 0 the menu, 1 the game. Art is blank placeholders.
/// Up walks to -x, down to +x, left to -z and right to +z.
/// </summary>
public static class Cenas {

	//Partes da cena 1 que a tela mostra
	public static GameObject luzFogueira;
	public static GameObject temporizador;
	public static RadialMeshRenderer relogio;
	
	//### INICIO CENAS ###
	public static Menu Menu()
	{
		// Called before any Objeto, since every new GameObject adds itself to Engine.objects.
		Engine.Clear();
		Menu menu = Objeto("menu", null, Vector3.zero).AddComponent<Menu>();
		menu.objHelp = Objeto("help", null, Vector3.zero);
		menu.objCreditos = Objeto("creditos", null, Vector3.zero);
		return menu;
	}
	
	public static LevelManager Jogo()
	{
		Engine.Clear();
		
		GameObject camera = Objeto("camera", "MainCamera", new Vector3(8, 11, -10));
		camera.transform.eulerAngles = new Vector3(45, 0, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		// The camera starts 10 above and 10 behind the man's spawn at (8, 1, 0) and pitches 45
		// degrees, matching distancia (0, 10, -10), which the tests expect between camera and
		// player.
		camera.AddComponent<CameraManager>().distancia = new Vector3(0, 10, -10);
		
		//Cenário: o iglu no meio, a base à sua frente (+x)
		Caixa(Objeto("chao", "Chao", new Vector3(0, -0.5f, 0)), new Vector3(60, 1, 60), false);
		// Boxes are centred on their position: the floor, 1 thick at y -0.5, has its top at y 0,
		// so the 2-high igloo and base at y 1 rest on it.
		Caixa(Objeto("iglu", "Iglu", new Vector3(0, 1, 0)), new Vector3(4, 2, 4), false);
		// The base spans x 2 to 6; the man spawns at x 8, outside it, and the dog at x 4, inside.
		Caixa(Objeto("areaBase", "AreaBase", new Vector3(4, 1, 0)), new Vector3(4, 2, 4), true);
		Caixa(Objeto("obstaculo", "Obstaculo", new Vector3(-6, 1, 6)), new Vector3(2, 2, 2), false);
		// This box spans z 6.95 to 7.45 and overlaps the obstacle's z 5 to 7; the waypoint test
		// expects this one removed and the one at z -6 kept.
		Caixa(Objeto("waypoint", "Waypoint", new Vector3(-6, 1, 7.2f)), new Vector3(0.5f, 0.5f, 0.5f), true).gameObject.AddComponent<Waypoint>();
		Caixa(Objeto("waypoint", "Waypoint", new Vector3(-6, 1, -6)), new Vector3(0.5f, 0.5f, 0.5f), true).gameObject.AddComponent<Waypoint>();
		Pontos("pontoPatrulha", "PontoPatrulha", new Vector3(-14, 0.9f, 0), new Vector3(-10, 0.9f, -12), new Vector3(-10, 0.9f, 12));
		
		LevelManager level = Objeto("levelMain", "LevelMain", Vector3.zero).AddComponent<LevelManager>();
		level.duracaoDia = 60;
		level.duracaoNoite = 60;
		level.tempoCriarInimigosNoite = 8;
		level.qtdItensInstanciar = 5;
		level.qtdMinItens = 2;
		level.qtdReduzItensDia = 1;
		level.qtdLenhaFogueiraNoite = 3;
		level.qtdComidaDiaInteiro = 4;
		level.qtdVidaIglu = 5;
		// The level and tests compare assets by these names, such as musicaNoite on the screen
		// line.
		level.vetAudio = Arte<AudioClip>("musicaDia", "musicaNoite", "fogueira");
		// Spawn points are children left Untagged, so tag searches never count them; only the
		// parent goes to the level.
		level.ptSpawnInimigoDia = Pontos("spawnInimigoDia", null, new Vector3(-14, 3, -14), new Vector3(-14, 3, 14));
		level.ptSpawnInimigoNoite = Pontos("spawnInimigoNoite", null, new Vector3(-20, 3, 0), new Vector3(20, 3, -20), new Vector3(20, 3, 20));
		level.ptSpawnComida = Pontos("spawnComida", null, new Vector3(14, 0.5f, -4), new Vector3(14, 0.5f, 0), new Vector3(14, 0.5f, 4));
		level.ptSpawnLenha = Pontos("spawnLenha", null, new Vector3(4, 0.5f, -8), new Vector3(8, 0.5f, -8), new Vector3(12, 0.5f, -8));
		level.itemComida = ItemPrefab("comida", Item.EnumItens.COMIDA);
		level.itemLenha = ItemPrefab("lenha", Item.EnumItens.LENHA);
		
		//Inimigo
		GameObject inimigo = Objeto("inimigo", "Inimigo", Vector3.zero);
		Inimigo scriptInimigo = inimigo.AddComponent<Inimigo>();
		scriptInimigo.anguloVisao = 60;
		scriptInimigo.distanciaVisao = 8;
		scriptInimigo.tempoEsperaAtaque = 2;
		scriptInimigo.vetAudio = Arte<AudioClip>("perseguir", "ataque");
		scriptInimigo.vetAnim = Arte<AnimationClip>("esperando", "patrulhando", "perseguindo", "atacando");
		scriptInimigo.partHit = Objeto("partHit", null, Vector3.zero, inimigo);
		// Kept out of the enemy and made its own prefab; the bark test counts its PartDestroi
		// copies.
		scriptInimigo.partDestroi = Objeto("partDestroi", "PartDestroi", Vector3.zero);
		Engine.Prefab(scriptInimigo.partDestroi);
		inimigo.AddComponent<NavMeshAgent>().speed = 2;
		Caixa(inimigo, new Vector3(1, 2, 1), true);
		Objeto("modelo", null, Vector3.zero, inimigo).AddComponent<Animation>();
		Engine.Prefab(inimigo);
		level.inimigoObj = inimigo;
		
		//Fogueira à direita do homem (+z)
		level.fogueira = Objeto("fogueira", "Fogueira", new Vector3(8, 0.5f, 6));
		Caixa(level.fogueira, new Vector3(2, 1, 2), true);
		// Whether this light is active is what the screen line and tests read as the fire being
		// lit.
		luzFogueira = Objeto("luz", null, new Vector3(0, 1, 0), level.fogueira);
		luzFogueira.AddComponent<Light>();
		// Centred on the fire, this trigger spans x 4 to 12 and z 2 to 10; the fire test places
		// its enemy at (10, 1, 8).
		Caixa(Objeto("areaFogueira", "AreaFogueira", Vector3.zero, level.fogueira), new Vector3(8, 2, 8), true);
		
		//Players
		Homem homem = Jogador<Homem>("homem", 4, 2, Arte<AudioClip>("comida", "lenha", "acender"), "parado", "andando", "emocao");
		homem.vida = 3;
		homem.capMaxItens = 3;
		homem.tempoEsperaAcoes = 2;
		// The screen line prints the timer only while this object is active in hierarchy.
		temporizador = Objeto("temporizador", null, new Vector3(0, 2.5f, 0), homem.gameObject);
		GameObject radial = Objeto("radial", null, Vector3.zero, temporizador);
		radial.AddComponent<MeshFilter>();
		radial.AddComponent<MeshRenderer>();
		relogio = radial.AddComponent<RadialMeshRenderer>();
		Cachorro cao = Jogador<Cachorro>("cachorro", 5, 2.5f, Arte<AudioClip>("latido"), "parado", "andando");
		cao.partLatido = Objeto("partLatido", null, Vector3.zero, cao.gameObject).AddComponent<ParticleSystem>();
		// Hung 2.5 ahead of the dog's model, not its body, so the 3-deep box, covering local z 1
		// to 4, turns with the model.
		Caixa(Objeto("visaoCachorro", "VisaoCachorro", new Vector3(0, 0, 2.5f), cao.modelo), new Vector3(3, 2, 3), true);
		level.playerHomem = homem.gameObject;
		level.playerCachorro = cao.gameObject;
		// Moving up 0.6 s at speed 4 takes the man from x 8 to 5.6, inside the base's x 2 to 6.
		level.posHomemSpawn = Objeto("posHomemSpawn", null, new Vector3(8, 1, 0));
		level.posCaoSpawn = Objeto("posCaoSpawn", null, new Vector3(4, 1, 0));
		level.objCaoDormindo = Objeto("caoDormindo", null, new Vector3(4, 0.5f, 1));
		
		//Meshes e materiais
		level.vetMeshes = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			level.vetMeshes[i] = Objeto("cubo" + i, null, Vector3.zero);
			level.vetMeshes[i].AddComponent<MeshRenderer>();
		}
		// Names run dia0 to dia10 and noite0 to noite10.
		level.vetMaterialsDia = Arte<Material>(Enumerable.Range(0, 11).Select(i => "dia" + i).ToArray());
		level.vetMaterialsNoite = Arte<Material>(Enumerable.Range(0, 11).Select(i => "noite" + i).ToArray());
		
		//GUI
		level.spriteSol = Objeto("sol", null, Vector3.zero);
		level.spriteLua = Objeto("lua", null, Vector3.zero);
		level.sliderTempo = Objeto("sliderTempo", null, Vector3.zero).AddComponent<UISlider>();
		level.sliderVida = Objeto("sliderVida", null, Vector3.zero).AddComponent<UISlider>();
		level.labelComida = Objeto("labelComida", null, Vector3.zero).AddComponent<UILabel>();
		level.labelLenha = Objeto("labelLenha", null, Vector3.zero).AddComponent<UILabel>();
		return level;
	}
	
	//Roda os frames de tantos segundos, até um outro level ser pedido
	public static void Rodar(float segundos)
	{
		// With a 0.02 s step, 1.1 s runs 55 frames and Time.deltaTime runs exactly one; zero or
		// negative seconds run none. A request for another level stops it early.
		for (int i = 0; i < System.Math.Round(segundos / Time.deltaTime) && Engine.LevelRequested < 0; i++)
		{
			Engine.Frame();
		}
	}
	//### FINAL CENAS ###
	
	//### INICIO FUNÇÕES DE MONTAGEM ###
	static GameObject Objeto(string nome, string tag, Vector3 pos, GameObject pai = null)
	{
		GameObject g = new GameObject();
		g.name = nome;
		// A null tag keeps the default Untagged.
		g.tag = tag ?? g.tag;
		if (pai != null)
		{
			// Parent first: the parent setter keeps world position, so setting pos before it would
			// keep pos as a world position under a parent away from the origin.
			g.transform.parent = pai.transform;
		}
		g.transform.localPosition = pos;
		return g;
	}
	
	static Collider Caixa(GameObject g, Vector3 tamanho, bool gatilho)
	{
		Collider c = g.AddComponent<Collider>();
		c.size = tamanho;
		c.isTrigger = gatilho;
		return c;
	}
	
	static GameObject Pontos(string nome, string tag, params Vector3[] posicoes)
	{
		// The parent sits at the origin, so each child's local position is also its world
		// position. Children share the parent's name.
		GameObject pai = Objeto(nome, null, Vector3.zero);
		foreach (Vector3 pos in posicoes)
		{
			Objeto(nome, tag, pos, pai);
		}
		return pai;
	}
	
	static T[] Arte<T>(params string[] nomes) where T : Object, new()
	{
		// Each asset is a blank object carrying only its name.
		return nomes.Select(n => new T { name = n }).ToArray();
	}
	
	static GameObject ItemPrefab(string nome, Item.EnumItens tipo)
	{
		GameObject g = Objeto(nome, "Item", Vector3.zero);
		Caixa(g, new Vector3(1.5f, 1, 1.5f), true);
		g.AddComponent<Item>().tipo = tipo;
		Engine.Prefab(g);
		return g;
	}
	
	static T Jogador<T>(string nome, float maxima, float minima, AudioClip[] sons, params string[] anims) where T : Player, new()
	{
		GameObject g = Objeto(nome, "Player", Vector3.zero);
		// Yaw 270 turns the body's forward from +z to -x, the up arrow's direction.
		g.transform.eulerAngles = new Vector3(0, 270, 0);
		g.AddComponent<Rigidbody>();
		// Players get a solid box; enemies, items and areas are triggers.
		Caixa(g, new Vector3(1, 2, 1), false);
		T player = g.AddComponent<T>();
		player.velocidadeMaxima = maxima;
		player.velocidadeMinima = minima;
		player.vetAudio = sons;
		player.vetAnim = Arte<AnimationClip>(anims);
		player.modelo = Objeto("modelo", null, Vector3.zero, g);
		player.modelo.AddComponent<Animation>();
		return player;
	}
	//### FINAL FUNÇÕES DE MONTAGEM ###
}
